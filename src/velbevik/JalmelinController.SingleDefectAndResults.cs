/*
 * Sets up, teaches and runs a per-character label defect check in HALCON, and merges the pass/fail
 * flags of the other inspection tools into one verdict. A Lable_Single_Defect holds 36 template
 * slots named 0-9 and A-Z. Int_Lable_Single_Defect_Parameter prepares these slots, a drawn
 * rectangle2 becomes the region of the selected slot, and jalmelin_Create_Incomplete_Area builds
 * that slot's shape and variation models. The Find methods check either the whole selected region
 * or OCR or barcode text one character at a time, and MapCharToIndex picks the slot for each
 * character. Iint_Results clears every tool's flag array, OK_NG_Total_Result combines the flags
 * into Total_Test_OK_NG, and Window_Display_Results shows that total.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using HalconDotNet;

using ImageControClass;
using DSELight;
using TcpIpPront1;
using DataVariables1;
using ACCESS;
using ImageVariableClass;

namespace velbevik
{
    public partial class JalmelinController : ImageControCs
    {
        /// <summary>
        /// Each delegate signature pairs a WinForms control with the value to apply to it: an int
        /// state for buttons, a string for labels and list boxes, and nothing for the list-box
        /// forms that take only the box.
        /// </summary>
        public delegate void Button_Delegate(Button m_Button, int colourState);
        
        public delegate void Button_Delegate2(Button m_Button, int enabledState);
        
        public delegate void Lable_delegate(Label m_Label, string str);
        
        public delegate void ListBox_delegate1(ListBox m_listbox, string str);
        
        public delegate void ListBox_delegate5(ListBox m_listbox);
        
        public delegate void ListBox_delegate7(ListBox m_listbox, string str);
        
        public delegate void ListBox_delegateTEX(ListBox m_listbox);
        
        public delegate void ListBox_delegate_LOG(ListBox m_listbox, string str);



        /// <summary>
        /// Prepares a Lable_Single_Defect for teaching by naming its slots, marking all of them as
        /// not taught, and giving each slot empty HALCON containers and default feature limits.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public void Int_Lable_Single_Defect_Parameter(Lable_Single_Defect mDataVariables, string mtextbox)
        {
            // Evaluates to 36, which is ten digit slots (0-9) plus 26 letter slots (A-Z). These
            // are the same 36 values that MapCharToIndex can return.
            mDataVariables.Count_Tool = 1 * 4 * 7 + 2 * 4;

            // Slots 0 to 9 are named after their own index. Every slot starts as not taught
            // (List_int_Set_OK 0) until jalmelin_Create_Incomplete_Area sets it to 1.
            for (int i = 0; i <= 9; i++)
            {
                mDataVariables.List_Set_Name[i] = i.ToString();
                mDataVariables.List_int_Set_OK[i] = 0;
            }
            string[] letters = new string[]{"A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z"};
            int letterIndex = 0;
            // The loop continues from slot 10 up to Count_Tool - 1 (35), so letterIndex runs
            // 0..25, slot 10 is "A" and slot 35 is "Z". Count_Tool must stay at most 36, or
            // letters[letterIndex] is read past its end.
            for (int i = 10; i <= mDataVariables.Count_Tool - 1; i++)
            {
                mDataVariables.List_Set_Name[i] = letters[letterIndex];
                letterIndex = letterIndex + 1;
                mDataVariables.List_int_Set_OK[i] = 0;
            }
            // A fresh rectangle2 supplies the starting values that
            // drawing_Lable_Single_Defect_Rec2_Template hands to the interactive drawing.
            mDataVariables.Rec2_Template_num1 = new mRectangle2();


            // Every slot up to Slots.Size gets new HALCON objects and tuples. Later ref calls and
            // Find_Defect_Label therefore receive an existing object even for slots that were
            // never taught.
            for (int i = 0; i < Slots.Size; i++)
            {
                mDataVariables.Rectangle[i] = new HObject();
                mDataVariables.hv_ShapeModelID1[i] = new HTuple();
                mDataVariables.hv_VarModelID[i] = new HTuple();
                mDataVariables.ho_ImageReduced[i] = new HObject();
            }
            // Both limits are passed unchanged to each Find_Defect_Label call in the Find methods
            // below.
            mDataVariables.Feature_Minimum = 5;
            mDataVariables.Feature_Maximum = 999999999999;
        }




        /// <summary>
        /// First teach step. Writes StrMessage in yellow at window row 12, column 32, then opens an
        /// interactive rectangle2 on the image. The drawing stays open, and its ID stays in
        /// Template_DrawID until Crate_Lable_Single_Defect_Roi_Region reads and clears it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public void Crate_Lable_Single_Defect_Region(HObject mMani_Image, HWindow WindowHandle, Lable_Single_Defect mDataVariables, string StrMessage)
        {
            disp_message(WindowHandle, StrMessage, "window", 12, 32, "yellow", "false");
            this.drawing_Lable_Single_Defect_Rec2_Template(mMani_Image, WindowHandle, mDataVariables);
        }




        /// <summary>
        /// Starts the drawing from the row, column, phi and two half-lengths held in
        /// Rec2_Template_num1, and writes the new drawing ID by ref into Template_DrawID.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public void drawing_Lable_Single_Defect_Rec2_Template(HObject mMani_Image, HWindow WindowHandle, Lable_Single_Defect mDataVariables)
        {
            create_drawing_object_rectangle2_user1(mMani_Image, WindowHandle, mDataVariables.Rec2_Template_num1.row1, mDataVariables.Rec2_Template_num1.column1, mDataVariables.Rec2_Template_num1.phi, mDataVariables.Rec2_Template_num1.length1, mDataVariables.Rec2_Template_num1.length2, "yellow", 1, ref mDataVariables.Template_DrawID);
        }





        /// <summary>
        /// Second teach step. Run it only after Crate_Lable_Single_Defect_Region has opened the
        /// drawing, because the work it forwards to needs Template_DrawID.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public void Crate_Lable_Single_Defect_Roi_Region(HObject mMani_Image, HWindow WindowHandle, Lable_Single_Defect mDataVariables, string StrMessage)
        {
            this.Get_Lable_Single_Defect_Template_rectangle1(mMani_Image, WindowHandle, mDataVariables);
        }






        /// <summary>
        /// Reads back the drawn rectangle2, turns it into a region stored under the selected slot,
        /// then removes the drawing object. Clearing comes last because the read needs
        /// Template_DrawID to still refer to the open drawing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public void Get_Lable_Single_Defect_Template_rectangle1(HObject mMani_Image, HWindow WindowHandle, Lable_Single_Defect mDataVariables)
        {
            int XL_Select_Tool = mDataVariables.Select_Tool;
            List<mRectangle2> rectangles = new List<mRectangle2>();
            // The new list is empty, so one entry is added. This gives index 0, seeded from
            // Rec2_Template_num1, for the read to fill.
            if (rectangles.Count < 1)
            {
                rectangles.Add(new mRectangle2());
            }
            rectangles[0] = mDataVariables.Rec2_Template_num1;
            Get_drawing_object_rectangle2_user1(mDataVariables.Template_DrawID, 0, ref rectangles);
            // The region lands in Rectangle[Select_Tool], and jalmelin_Create_Incomplete_Area
            // builds that slot's models from it. Teaching slot "A" therefore means Select_Tool is
            // 10.
            Rectangle2template(WindowHandle, rectangles, 0, ref mDataVariables.Rectangle[XL_Select_Tool]);
            Clear_drawing_object_user1(ref mDataVariables.Template_DrawID);
        }






        /// <summary>
        /// Teaches the selected slot. From the slot's region it builds the reduced image, the
        /// variation model and the shape model, and writes each by ref into that slot's arrays. The
        /// slot is marked 0 before the call and 1 only after it returns, so a failure leaves it
        /// marked as not taught and shows a message box instead of throwing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public void jalmelin_Create_Incomplete_Area(HObject mMani_Image, HWindow WindowHandle, Lable_Single_Defect mDataVariables)
        {
            try
            {
                int Choose_Tool = mDataVariables.Select_Tool;
                mDataVariables.List_int_Set_OK[Choose_Tool] = 0;
                // The outputs replace the empty objects and tuples that
                // Int_Lable_Single_Defect_Parameter placed in this slot.
                Create_Incomplete_Area(WindowHandle, mMani_Image, mDataVariables.Rectangle[Choose_Tool], ref mDataVariables.ho_ImageReduced[Choose_Tool], ref mDataVariables.hv_VarModelID[Choose_Tool], ref mDataVariables.hv_ShapeModelID1[Choose_Tool]);
                mDataVariables.List_int_Set_OK[Choose_Tool] = 1;
            }
            catch (Exception ef)
            {
                MessageBox.Show("Teach SoFT Problem ");
            }

        }




        /// <summary>
        /// Checks the whole region of the selected slot against that slot's own models and records
        /// the verdict in Test_OK_NG[0], where true means pass. The same region is passed as both
        /// the search region and the template region. Scores go into a new List_str_Score, and any
        /// exception is swallowed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public void jalmelin_Find_Defect_Label(HObject mMani_Image, HWindow WindowHandle, Lable_Single_Defect mDataVariables)
        {
            try
            {
                int Choose_Tool = mDataVariables.Select_Tool;
                // The verdict is preset to pass. Only Find_Defect_Label reporting pass_bool false
                // turns it to NG, and an exception leaves it at pass.
                mDataVariables.Test_OK_NG[0] = true;
                bool pass_bool = false;
                mDataVariables.List_str_Score = new List<string>();
                Find_Defect_Label(WindowHandle, mMani_Image, mDataVariables.Rectangle[Choose_Tool], mDataVariables.Rectangle[Choose_Tool], mDataVariables.hv_ShapeModelID1[Choose_Tool], mDataVariables.hv_VarModelID[Choose_Tool], mDataVariables.Feature_Minimum, mDataVariables.Feature_Maximum, ref mDataVariables.List_str_Score, ref pass_bool);
                if (pass_bool == false)
                {
                    mDataVariables.Test_OK_NG[0] = false;
                }
            }
            catch (Exception ef)
            {
            }
        }







        /// <summary>
        /// Checks each OCR-read character against the template taught for that character. Character
        /// i of hv_Out_OCR_01_0 is paired with region i+1 of ho_RegionDilation. Its slot comes from
        /// MapCharToIndex, and Find_Defect_Label runs with that slot's region and models.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public void jalmelin_Find_Defect_Label_2(HObject mMani_Image, HWindow WindowHandle, Lable_Single_Defect mDataVariables, OcrTool mDataVariables_OCR)
        {

            try
            {
                mDataVariables.Test_OK_NG[0] = true;
                HObject ho_Regions_Select = null;
                HOperatorSet.GenEmptyObj(out ho_Regions_Select);
                int temp_Count_Num = mDataVariables_OCR.Count_Num;
                string ocrText = (string)mDataVariables_OCR.hv_Out_OCR_01_0;
                int textLength = ocrText.Length;
                int slot = 0;
                mDataVariables.List_str_Score = new List<string>();
                // Only a read whose length equals Count_Num is checked. Otherwise no character is
                // tested, and Test_OK_NG[0] stays true with an empty List_str_Score. For example,
                // Count_Num 4 with text "12AB" checks four regions, while text "12A" checks none.
                if (textLength == temp_Count_Num)
                {
                    bool pass_bool = false;
                    bool anyPass = false;
                    // HALCON's SelectObj counts objects from 1, so regionIndex starts at 1 while
                    // the string index starts at 0.
                    int regionIndex = 1;
                    for (int index = 0; index <= ocrText.Length - 1; index++)
                    {
                        string character = ocrText[index].ToString();
                        this.MapCharToIndex(character, ref slot);
                        // The previous selection is disposed before SelectObj writes a new object
                        // into the same variable.
                        ho_Regions_Select.Dispose();
                        HOperatorSet.SelectObj(mDataVariables_OCR.ho_RegionDilation, out ho_Regions_Select, regionIndex);
                        // The selected OCR region is the search area, and the slot's taught
                        // rectangle and models give the expected appearance. Every call in the
                        // loop works on the same List_str_Score.
                        Find_Defect_Label(WindowHandle, mMani_Image, ho_Regions_Select, mDataVariables.Rectangle[slot], mDataVariables.hv_ShapeModelID1[slot], mDataVariables.hv_VarModelID[slot], mDataVariables.Feature_Minimum, mDataVariables.Feature_Maximum, ref mDataVariables.List_str_Score, ref pass_bool);
                        // anyPass becomes true once any call reports pass_bool true, and it
                        // never goes back to false. The verdict turns false only when no call
                        // reported a pass.
                        if (pass_bool == true)
                        {
                            anyPass = true;
                        }

                        regionIndex = regionIndex + 1;
                    }
                    if (anyPass == false)
                    {
                        mDataVariables.Test_OK_NG[0] = false;
                    }
                }
                // Runs whether or not the length matched and releases the last selected region.
                ho_Regions_Select.Dispose();
            }
            catch (Exception ef)
            {
            }
        }







        /// <summary>
        /// Performs the same per-character check as jalmelin_Find_Defect_Label_2, but the text
        /// comes from the barcode result Out_One_Code_Date, cut to its last Count_Num characters.
        /// The regions still come from the OCR tool's ho_RegionDilation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public void jalmelin_Find_Defect_Label_3(HObject mMani_Image, HWindow WindowHandle, Lable_Single_Defect mDataVariables, OcrTool mDataVariables_OCR, One_Code mDataVariables_Ome)
        {

            try
            {
                mDataVariables.Test_OK_NG[0] = true;
                HObject ho_Regions_Select = null;
                HOperatorSet.GenEmptyObj(out ho_Regions_Select);
                int temp_Count_Num = mDataVariables_OCR.Count_Num;
                string code = mDataVariables_Ome.Out_One_Code_Date;
                // Keeps only the last Count_Num characters of the decoded code. For example
                // "AB12345" (7) with Count_Num 5 removes 2 and leaves "12345". If the code is
                // shorter, extraChars is negative and Remove throws. The catch then leaves
                // Test_OK_NG[0] at true.
                int extraChars = code.Length - temp_Count_Num;
                string trimmedCode = code.Remove(0, extraChars);
                int temp_Count_OneCode = trimmedCode.Length;
                int slot = 0;
                mDataVariables.List_str_Score = new List<string>();
                // After a successful Remove the trimmed length equals Count_Num, so the loop runs.
                // With Count_Num 0 the trimmed code is empty, no region is checked, anyPass stays
                // false and Test_OK_NG[0] becomes false.
                if (temp_Count_OneCode == temp_Count_Num)
                {
                    bool pass_bool = false;
                    bool anyPass = false;
                    // Region 1 pairs with the first kept character. For "12345", the last
                    // character "5" is checked in region 5 against slot 5's models.
                    int regionIndex = 1;
                    for (int index = 0; index <= trimmedCode.Length - 1; index++)
                    {
                        string character = trimmedCode[index].ToString();
                        // Characters outside 0-9/A-Z reuse the previous slot, because
                        // MapCharToIndex leaves slot unchanged for them.
                        this.MapCharToIndex(character, ref slot);
                        ho_Regions_Select.Dispose();
                        HOperatorSet.SelectObj(mDataVariables_OCR.ho_RegionDilation, out ho_Regions_Select, regionIndex);
                        Find_Defect_Label(WindowHandle, mMani_Image, ho_Regions_Select, mDataVariables.Rectangle[slot], mDataVariables.hv_ShapeModelID1[slot], mDataVariables.hv_VarModelID[slot], mDataVariables.Feature_Minimum, mDataVariables.Feature_Maximum, ref mDataVariables.List_str_Score, ref pass_bool);
                        if (pass_bool == true)
                        {
                            anyPass = true;
                        }
                        regionIndex = regionIndex + 1;

                    }

                    if (anyPass == false)
                    {

                        mDataVariables.Test_OK_NG[0] = false;

                    }
                }
                ho_Regions_Select.Dispose();
            }
            catch (Exception ef)
            {
            }
        }






        /// <summary>
        /// Maps one character to its template slot: "0".."9" give 0..9 and "A".."Z" give 10..35.
        /// Only single upper-case characters match. Anything else returns without assigning, so slot
        /// keeps the value the caller already had (the previous character's slot, or 0 at the
        /// start).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private void MapCharToIndex(string character, ref int slot)
        {
            // The slot numbers match the names written by Int_Lable_Single_Defect_Parameter, so
            // List_Set_Name[slot] is the character itself.
            switch (character)
            {
                case "0":
                    {
                        slot = 0;
                        return;
                    }
                case "1":
                    {
                        slot = 1;
                        return;
                    }
                case "2":
                    {
                        slot = 2;
                        return;
                    }
                case "3":
                    {
                        slot = 3;
                        return;
                    }
                case "4":
                    {
                        slot = 4;
                        return;
                    }
                case "5":
                    {
                        slot = 5;
                        return;
                    }
                case "6":
                    {
                        slot = 6;
                        return;
                    }
                case "7":
                    {
                        slot = 7;
                        return;
                    }
                case "8":
                    {
                        slot = 8;
                        return;
                    }
                case "9":
                    {
                        slot = 9;
                        return;
                    }
                case "A":
                    {
                        slot = 10;
                        return;
                    }
                case "B":
                    {
                        slot = 11;
                        return;
                    }
                case "C":
                    {
                        slot = 12;
                        return;
                    }
                case "D":
                    {
                        slot = 13;
                        return;
                    }
                case "E":
                    {
                        slot = 14;
                        return;
                    }
                case "F":
                    {
                        slot = 15;
                        return;
                    }
                case "G":
                    {
                        slot = 16;
                        return;
                    }
                case "H":
                    {
                        slot = 17;
                        return;
                    }
                case "I":
                    {
                        slot = 18;
                        return;
                    }
                case "J":
                    {
                        slot = 19;
                        return;
                    }
                case "K":
                    {
                        slot = 20;
                        return;
                    }
                case "L":
                    {
                        slot = 21;
                        return;
                    }
                case "M":
                    {
                        slot = 22;
                        return;
                    }
                case "N":
                    {
                        slot = 23;
                        return;
                    }
                case "O":
                    {
                        slot = 24;
                        return;
                    }
                case "P":
                    {
                        slot = 25;
                        return;
                    }
                case "Q":
                    {
                        slot = 26;
                        return;
                    }
                case "R":
                    {
                        slot = 27;
                        return;
                    }
                case "S":
                    {
                        slot = 28;
                        return;
                    }
                case "T":
                    {
                        slot = 29;
                        return;
                    }
                case "U":
                    {
                        slot = 30;
                        return;
                    }
                case "V":
                    {
                        slot = 31;
                        return;
                    }
                case "W":
                    {
                        slot = 32;
                        return;
                    }
                case "X":
                    {
                        slot = 33;
                        return;
                    }
                case "Y":
                    {
                        slot = 34;
                        return;
                    }
                case "Z":
                    {
                        slot = 35;
                        return;
                    }
            }

        }










        /// <summary>
        /// Fits a circle to the points in hv_ROWS and hv_COWS and writes the centre and radius back
        /// by ref. The return value reports failure: false when R_Circle returned normally, true
        /// when it threw.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public bool jalmelin_R_Circle(HWindow WindowHandle, Shape_Matching mDataVariables)
        {
            try
            {
                R_Circle(WindowHandle, mDataVariables.hv_ROWS, mDataVariables.hv_COWS, ref mDataVariables.hv_RowCenter, ref mDataVariables.hv_ColCenter, ref mDataVariables.hv_Radius);
                return false;
            }
            catch (Exception ef)
            {

                return true;

            }
        }






        /// <summary>
        /// Combines the flags of nine tool groups into Total_Test_OK_NG. The total starts false and
        /// becomes true as soon as any checked entry is true. Entries at or beyond a tool's count
        /// are ignored. Test_Ncc_Result shows a true Ncc entry as NG, so a true total means at
        /// least one entry is flagged. The Lable_Single_Defect verdict is not part of this total.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public void OK_NG_Total_Result(DataVariables mDataVariables, Shape_Matching mShape_Matching, Shape_Matching mShape_Find, QR_Code mQR_Code, One_Code mOne_Code, Bolb mBolb, Measure_Pairs1D mMeasure_Pairs1D, Ncc_Matching mNcc_Matching, Measurement_Center mMeasurement_Center, Region_Circle mRegion_Circle)
        {
            mDataVariables.Total_Test_OK_NG = false;
            // Example: Count_Location_Tool 3 with flags {false, true, false} sets the total to
            // true at i = 1, and later loops can only keep it true.
            for (int i = 0; i <= mShape_Matching.Count_Location_Tool - 1; i++)
            {
                if (mShape_Matching.Location_Test_Ok_NG_Array[i] == true)
                {
                    mDataVariables.Total_Test_OK_NG = true;
                }
            }
            for (int i = 0; i <= mShape_Find.Count_Location_Tool - 1; i++)
            {
                if (mShape_Find.Location_Test_Ok_NG_Array[i] == true)
                {
                    mDataVariables.Total_Test_OK_NG = true;
                }
            }
            for (int i = 0; i <= mQR_Code.Count_QR_Code_Tool - 1; i++)
            {
                if (mQR_Code.P_str_List_QR_Code_Test_OK_NG[i] == true)
                {
                    mDataVariables.Total_Test_OK_NG = true;
                }
            }
            for (int i = 0; i <= mOne_Code.Count_One_Code_Tool - 1; i++)
            {
                if (mOne_Code.P_str_List_One_Code_Test_OK_NG[i] == true)
                {
                    mDataVariables.Total_Test_OK_NG = true;
                }
            }
            for (int i = 0; i <= mBolb.Count_Tool - 1; i++)
            {
                if (mBolb.Test_Ok_NG_Array[i] == true)
                {
                    mDataVariables.Total_Test_OK_NG = true;
                }
            }
            for (int i = 0; i <= mMeasure_Pairs1D.Count_Tool - 1; i++)
            {
                if (mMeasure_Pairs1D.Test_Ok_NG_Array[i] == true)
                {
                    mDataVariables.Total_Test_OK_NG = true;
                }
            }
            for (int i = 0; i <= mNcc_Matching.Count_Tool - 1; i++)
            {
                if (mNcc_Matching.Test_Ok_NG_Array[i] == true)
                {
                    mDataVariables.Total_Test_OK_NG = true;
                }
            }
            for (int i = 0; i <= mMeasurement_Center.Count_Tool - 1; i++)
            {
                if (mMeasurement_Center.Test_Ok_NG_Array[i] == true)
                {
                    mDataVariables.Total_Test_OK_NG = true;
                }
            }
            for (int i = 0; i <= mRegion_Circle.Count_Tool - 1; i++)
            {
                if (mRegion_Circle.Test_Ok_NG_Array[i] == true)
                {
                    mDataVariables.Total_Test_OK_NG = true;
                }
            }


        }







        /// <summary>
        /// Resets the total and every tool's flag array to false across all Slots.Size entries, not
        /// only the counted ones. Run it before each inspection, because OK_NG_Total_Result would
        /// otherwise read a true left over from the previous cycle.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public void Iint_Results(DataVariables mDataVariables, Shape_Matching mShape_Matching, Shape_Matching mShape_Find, QR_Code mQR_Code, One_Code mOne_Code, Bolb mBolb, Measure_Pairs1D mMeasure_Pairs1D, Ncc_Matching mNcc_Matching, Measurement_Center mMeasurement_Center, Region_Circle mRegion_Circle)
        {

            mDataVariables.Total_Test_OK_NG = false;
            for (int i = 0; i < Slots.Size; i++)
            {
                mShape_Matching.Location_Test_Ok_NG_Array[i] = false;
            }
            for (int i = 0; i < Slots.Size; i++)
            {
                mShape_Find.Location_Test_Ok_NG_Array[i] = false;
            }
            for (int i = 0; i < Slots.Size; i++)
            {
                mQR_Code.P_str_List_QR_Code_Test_OK_NG[i] = false;
            }
            for (int i = 0; i < Slots.Size; i++)
            {
                mOne_Code.P_str_List_One_Code_Test_OK_NG[i] = false;
            }
            for (int i = 0; i < Slots.Size; i++)
            {
                mBolb.Test_Ok_NG_Array[i] = false;
            }
            for (int i = 0; i < Slots.Size; i++)
            {
                mMeasure_Pairs1D.Test_Ok_NG_Array[i] = false;
            }
            for (int i = 0; i < Slots.Size; i++)
            {
                mNcc_Matching.Test_Ok_NG_Array[i] = false;
            }
            for (int i = 0; i < Slots.Size; i++)
            {
                mMeasurement_Center.Test_Ok_NG_Array[i] = false;
            }
            for (int i = 0; i < Slots.Size; i++)
            {
                mRegion_Circle.Test_Ok_NG_Array[i] = false;
            }

        }

        /// <summary>
        /// Writes one line for the selected Ncc tool to mListBox. A false flag reads " OK" and a
        /// true flag reads " NG". The tool number is shown 1-based, so Select_Tool 0 appears as 1.
        /// The score uses "0.##0", which keeps three decimals, so 0.9 gives "0.900" and 0.98765
        /// gives "0.988". Any exception, such as a Select_Tool outside List_Out_Scores, drops the
        /// line silently.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Test_Ncc_Result(Ncc_Matching mDataVariables, System.Windows.Forms.ListBox mListBox)
        {
            try
            {
                int Choose_Tool = mDataVariables.Select_Tool;
                string verdict;
                if (mDataVariables.Test_Ok_NG_Array[Choose_Tool] == false)
                {
                    verdict = " OK";
                }
                else
                {
                    verdict = " NG";
                }


                int toolNumber = Choose_Tool + 1;
                // The line reads the selected tool's score but the single Out_hv_Row/Column/Angle
                // values. It is written through the shared controller instance M_Jalmelin[0].
                string line = (string)(" 序号 :" + toolNumber.ToString() + "  分数值 : " + mDataVariables.List_Out_Scores[Choose_Tool].ToString("0.##0") + "  行坐标  : " + mDataVariables.Out_hv_Row + " 横坐标 : " + mDataVariables.Out_hv_Column + "   角度 : " + mDataVariables.Out_hv_Angle + "  结果 : " + verdict);
                JalmelinController.M_Jalmelin[0].ListBoxDelegate_Control(mListBox, line);
            }
            catch (Exception ex)
            {
            }



        }






        /// <summary>
        /// Computes the overall verdict and then draws it on the image. The order matters because
        /// Test_display_OK_NG reads Total_Test_OK_NG, which OK_NG_Total_Result has just set from
        /// the current flag arrays.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public void Window_Display_Results(HWindow m_hWindowHandle, HObject ho_Image, DataVariables mDataVariables, Shape_Matching mShape_Matching, Shape_Matching mShape_Find, QR_Code mQR_Code, One_Code mOne_Code, Bolb mBolb, Measure_Pairs1D mMeasure_Pairs1D, Ncc_Matching mNcc_Matching, Measurement_Center mMeasurement_Center, Region_Circle mRegion_Circle)
        {
            OK_NG_Total_Result(mDataVariables, mShape_Matching, mShape_Find, mQR_Code, mOne_Code, mBolb, mMeasure_Pairs1D, mNcc_Matching, mMeasurement_Center, mRegion_Circle);
            Test_display_OK_NG(m_hWindowHandle, ho_Image, mDataVariables.Total_Test_OK_NG);
        }
    }
}

/*
 * Handles indexed rectangles for a One_Code tool and creates a batch of data-code models.
 * Select_One_Code_Tool picks which rectangle is drawn and read back. That rectangle becomes a
 * region in P_str_List_One_Code_Rectangle, which FindBarCodeH4 later searches against that index's
 * expected data. Results are copied into the per-index output lists. Crea_Code_Mode separately
 * fills QR_Code_ModelID on a QR_Code object.
 */
using HalconDotNet;

using ImageControClass;
using ImageVariableClass;
using DataVariables1;
using System.Runtime.CompilerServices;
using System;

namespace velbevik
{
    public partial class JalmelinController : ImageControCs
    {

        #region :::::::::::::::::::::::::::::::::::::::::::::::::::::::
        #region :::::::::::::::::::::::  A3F0代碼處理::::::::::::::::::::::

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void drawing_One_Code_Rec2_Template(HObject mMani_Image, HWindow WindowHandle, One_Code mDataVariables)
        {
            // Every list access below uses this index, so it must lie within
            // One_Code_Rec2_Template_num1.
            int Select_One_Code_Tool = mDataVariables.Select_One_Code_Tool;

            create_drawing_object_rectangle2_user1(mMani_Image, WindowHandle,
                    mDataVariables.One_Code_Rec2_Template_num1[Select_One_Code_Tool].row1,
                    mDataVariables.One_Code_Rec2_Template_num1[Select_One_Code_Tool].column1,
                    mDataVariables.One_Code_Rec2_Template_num1[Select_One_Code_Tool].phi,
                    mDataVariables.One_Code_Rec2_Template_num1[Select_One_Code_Tool].length1,
                    mDataVariables.One_Code_Rec2_Template_num1[Select_One_Code_Tool].length2, "red", 1, ref mDataVariables.One_Code_Template_DrawID);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Get_One_Code_Template_rectangle1(HObject mMani_Image, HWindow WindowHandle, One_Code mDataVariables)
        {
            int Select_One_Code_Tool = mDataVariables.Select_One_Code_Tool;

            // The whole list goes by ref, and the helper updates the entry at Select_One_Code_Tool
            // from the drawing.
            Get_drawing_object_rectangle2_user1(mDataVariables.One_Code_Template_DrawID, Select_One_Code_Tool, ref mDataVariables.One_Code_Rec2_Template_num1);

            // Clearing before the region is built works because Rectangle2template reads the list,
            // not the drawing handle.
            Clear_drawing_object_user1(ref mDataVariables.One_Code_Template_DrawID);

            Rectangle2template(WindowHandle, mDataVariables.One_Code_Rec2_Template_num1, Select_One_Code_Tool, ref mDataVariables.One_Code_Rectangle);

            // One_Code_Rectangle is reassigned on every call; only the list entry keeps this
            // index's region.
            mDataVariables.P_str_List_One_Code_Rectangle[Select_One_Code_Tool] = mDataVariables.One_Code_Rectangle; ////把資訊放進List  陣列吧

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Find_One_Code(HObject mMani_Image, HWindow WindowHandle, One_Code mDataVariables)
        {
            try
            {
                int Select_One_Code_Tool = mDataVariables.Select_One_Code_Tool;

                // The label shows a one-based number: index 0 prints as 條碼編號1-通過.
                int toolNumber = Select_One_Code_Tool + 1;

                mDataVariables.P_str_List_One_Code_Test_OK_NG[Select_One_Code_Tool] = true;

                // The green label is drawn before the read, so it appears whatever the result.
                Disp_rectangle1N4(WindowHandle,
                    mDataVariables.P_str_List_One_Code_Rectangle[Select_One_Code_Tool],
                    "green",
                    "條碼編號" + toolNumber + "-通過");

                // Every index uses only hv_BarCodeHandle[0]. This index's expected data goes in,
                // and the read data and result come out into shared scratch fields.
                FindBarCodeH4(WindowHandle, mMani_Image,
                    mDataVariables.P_str_List_One_Code_Rectangle[Select_One_Code_Tool],
                    mDataVariables.hv_BarCodeHandle[0],
                    mDataVariables.P_str_List_Set_One_Code_Date[Select_One_Code_Tool],
                    out  mDataVariables.Out_One_Code_Date,
                    out  mDataVariables.One_Code_Test_OK_NG);

                mDataVariables.P_str_List_Out_One_Code_Date[Select_One_Code_Tool] = mDataVariables.Out_One_Code_Date;
                // The next line overwrites this false at once, so the stored flag is
                // One_Code_Test_OK_NG. The true set above remains only if an exception, which is
                // swallowed, comes first.
                mDataVariables.P_str_List_One_Code_Test_OK_NG[Select_One_Code_Tool] = false;
                mDataVariables.P_str_List_One_Code_Test_OK_NG[Select_One_Code_Tool] = mDataVariables.One_Code_Test_OK_NG;

            }
            catch (Exception)
            {

            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Crea_Code_Mode(QR_Code mDataVariables)
        {
            string[] Code_Name = {"1_datacode_model_-78_-64",
                                  "1_datacode_model-38_-24",
                                  "1_datacode_model-28_-14",
                                  "1_datacode_model92_106",
                                  "1_datacode_model98_112",
                                  "1_datacode_model108_126",
                                   "1_datacode_model18_32" };

            // One model per name; QR_Code_ModelID needs a slot for each.
            for (int i = 0; i < Code_Name.Length; i++)
            {
                // Every model gets the same ecc200 and dot_print arguments; only the name differs,
                // and index i selects both name and slot.
                CreateDataCode2dModelH(Code_Name[i],
                                      "ecc200",
                                       "dot_print", out mDataVariables.QR_Code_ModelID[i]);
            }
        }


        #endregion
        #endregion
    }
}

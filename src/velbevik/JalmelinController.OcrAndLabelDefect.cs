/*
 * Connects per-tool parameter objects (Ocr, Label_Defect, Image_Preprocessing) to image routines
 * on the base class, and stores light, form and camera settings in an INI file. Most wrappers
 * follow one pattern: read Select_Tool, set that tool's Test_Ok_NG_Array entry to true, call the
 * routine with that tool's list entries, write the result back into the same slot, then set the
 * flag to false. The Ocr per-tool lists are grown together by Int_Ocr_Parameter and shrunk
 * together by Delete_Ocr_Select, so index i means the same tool in every list. OCR learning fills
 * the shared ho_Reg_sort field, which the training and identification wrappers then read. The
 * label-defect calls run in order: set defaults, draw the rectangle, read it into
 * Defect_Rectangle, create the variation model, train, then test. Settings go to Static_Var.ini
 * through Global, and each read falls back to fixed defaults when it fails.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using HalconDotNet;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows.Forms;
using ImageControClass;
using DataVariables1;
using DSELight;
using ACCESS;
using TcpIpPront1;
using ImageVariableClass;
using Global1;
namespace velbevik
{
    public partial class JalmelinController : ImageControClass.ImageControCs
    {
        //图像预处理线性灰度拉伸
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void jalmelin_Image_Preprocessing_scale_Image(HObject mMani_Image, HWindow m_hWindowHandle, Image_Preprocessing mDataVariables)
        {
            // Any exception is swallowed. In that case Out_Image for the tool is not replaced, and
            // Test_Ok_NG_Array stays true because the reset at the end is skipped.
            try
            {
                // Select_Tool is the index used for every per-tool array below: Input_Image,
                // Out_Image, Mult, Add and Test_Ok_NG_Array.
                int Select_tool = mDataVariables.Select_Tool;//得到工具数

                HObject scaledImage = new HObject();
                HObject imageCopy = new HObject();
                // The copy, not mMani_Image itself, is stored as this tool's input and is the
                // image passed to the scaling routine.
                CopyImaget(mMani_Image, ref imageCopy);

                mDataVariables.Input_Image[Select_tool] = imageCopy;
                // The flag stays true while the scaling runs and is cleared only if
                // Image_Preprocessing_scale_Image returns without throwing.
                mDataVariables.Test_Ok_NG_Array[Select_tool] = true;
                scaledImage.Dispose();
                // The gain and offset come from this tool's own Mult and Add entries, so each
                // preprocessing tool can use different values. The result arrives through
                // scaledImage by ref.
                this.Image_Preprocessing_scale_Image(m_hWindowHandle, mDataVariables.Input_Image[Select_tool], mDataVariables.Mult[Select_tool], mDataVariables.Add[Select_tool], ref scaledImage);
                mDataVariables.Out_Image[Select_tool] = scaledImage;
                mDataVariables.Test_Ok_NG_Array[Select_tool] = false;


            }
            catch (Exception)
            {
            }


        }
        /// <summary>
        /// .综合跟踪执行函数 ----------OCR综合设置参数----------------------
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void Int_Ocr_Parameter(Ocr mDataVariables, string mTextbox)
        {


            // Count_Tool goes up by one, and each list below gets exactly one new entry at the
            // end. The new tool's index is therefore the old list length, so all lists must have
            // been equal in length before this call.
            mDataVariables.Count_Tool++;

            mDataVariables.List_Set_Name.Add(mTextbox);
            mDataVariables.List_Region.Add(new HObject());
            // Defaults for a new tool: standard 0 (learning without positioning, as Test_Ocr_Learn
            // reads it), score 1000 with lower limit 100, gray range 200..255, feature range
            // 500..999999999, width 13..200 and height 15..200. The learn calls pass the gray,
            // width and height limits to Find_Ocr_Learn.
            mDataVariables.List_Set_Standard.Add(0);
            mDataVariables.List_Select_Standard.Add(0);
            mDataVariables.P_str_List_Set_Test_Scores.Add(1000);
            mDataVariables.P_str_List_Set_Test_Scores_Lowerlimit.Add(100);
            mDataVariables.List_Set_Gray_level_Min.Add(200);
            mDataVariables.List_Set_Gray_level_Max.Add(255);
            mDataVariables.List_Set_Features_Min.Add(500);
            mDataVariables.List_Set_Features_Max.Add(999999999);
            mDataVariables.List_Set_Features_Widt_Min.Add(13);
            mDataVariables.List_Set_Features_Widt_Max.Add(200);
            mDataVariables.List_Set_Features_High_Min.Add(15);
            mDataVariables.List_Set_Features_High_Max.Add(200);

            // The per-tool OCR handle starts empty. Training, the classifier read and
            // identification read or replace it at the same index.
            mDataVariables.List_hv_OCRHandle.Add(new HTuple());
            // hv_OCRHandle is a single shared working field. The training and read wrappers fill
            // it by ref and then copy it into the selected tool's slot, so here it is only reset.
            mDataVariables.hv_OCRHandle = new HTuple();    //Ocr
            // The text-model slot also starts empty until jalmelin_Create_Ocr_Auto_OCRHandle fills it.
            mDataVariables.List_hv_TextModel.Add(new HTuple());
            mDataVariables.hv_hv_TextModel = new HTuple();
            // The library name starts empty. jalmelin_read_Ocr_class_mlp passes this tool's entry
            // to read_Ocr_class_mlp.
            mDataVariables.List_Set_Name_Library.Add("");

            // Character_Width and Character_Height are single fields, not per-tool lists. Each
            // added tool resets them to 8 and 10.
            mDataVariables.Character_Width = 8;
            mDataVariables.Character_Height = 10;
            // The angle and pretreatment settings start at 0, one entry per tool, like the other
            // lists.
            mDataVariables.List_Set_Calculating_Angle.Add(0);
            mDataVariables.List_Set_Pretreatment_Image.Add(0);
            mDataVariables.List_Select_Pretreatment_Image.Add(0);
        }
        //删除工具
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void Delete_Ocr_Select(Ocr mDataVariables)
        {
            // Count_Tool drops before any removal. Select_Tool must be a valid index in every
            // list, because List.RemoveAt throws ArgumentOutOfRangeException otherwise.
            mDataVariables.Count_Tool--;

            int Select_tool = mDataVariables.Select_Tool;

            // Removing at Select_tool shifts every later tool down by one. For example, deleting
            // index 1 of three tools makes the old index 2 become index 1 in every list, so these
            // lists must lose the same slot.
            mDataVariables.List_Set_Name.RemoveAt(Select_tool);
            mDataVariables.List_Region.RemoveAt(Select_tool);
            mDataVariables.List_Set_Standard.RemoveAt(Select_tool);
            mDataVariables.List_Select_Standard.RemoveAt(Select_tool);
            mDataVariables.P_str_List_Set_Test_Scores.RemoveAt(Select_tool);
            mDataVariables.P_str_List_Set_Test_Scores_Lowerlimit.RemoveAt(Select_tool);
            mDataVariables.List_Set_Gray_level_Min.RemoveAt(Select_tool);
            mDataVariables.List_Set_Gray_level_Max.RemoveAt(Select_tool);
            mDataVariables.List_Set_Features_Min.RemoveAt(Select_tool);
            mDataVariables.List_Set_Features_Max.RemoveAt(Select_tool);
            mDataVariables.List_Set_Features_Widt_Min.RemoveAt(Select_tool);
            mDataVariables.List_Set_Features_Widt_Max.RemoveAt(Select_tool);
            mDataVariables.List_Set_Features_High_Min.RemoveAt(Select_tool);
            mDataVariables.List_Set_Features_High_Max.RemoveAt(Select_tool);

            // Phth_Character_Name is a single shared field, so deleting any tool clears it for all
            // tools.
            mDataVariables.Phth_Character_Name = "";
            mDataVariables.List_Set_Name_Library.RemoveAt(Select_tool);
            mDataVariables.List_Set_Calculating_Angle.RemoveAt(Select_tool);
            mDataVariables.List_Set_Pretreatment_Image.RemoveAt(Select_tool);
            mDataVariables.List_Select_Pretreatment_Image.RemoveAt(Select_tool);
            // This removes the same set of lists that Int_Ocr_Parameter adds. Test_Ok_NG_Array,
            // hv_Confidence and Out_Ocr_Shr_Name are indexed by tool elsewhere in this class but
            // are not touched here.
            mDataVariables.List_hv_OCRHandle.RemoveAt(Select_tool);

            mDataVariables.List_hv_TextModel.RemoveAt(Select_tool);
        }

        //指定OCR区域
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void Get_Ocr_Region_D(HObject mMani_Image, HWindow WindowHandle, ImageVariableClass.Ocr mDataVariables, ImageVariableClass.Shape_Matching mShape_Matching, int SelectToo, int fontsize, string str_Message)
        {
            // The flag is set here but not cleared later in this method.
            int Select_tool = mDataVariables.Select_Tool;
            mDataVariables.Test_Ok_NG_Array[Select_tool] = true;
            // Rectangle2template_D builds the region from Rectangle1 into Region_Rectangle by ref.
            // SelectToo, not Select_Tool, is the index passed to it.
            this.Rectangle2template_D(WindowHandle, mDataVariables.Rectangle1, SelectToo, fontsize, str_Message, ref mDataVariables.Region_Rectangle);
            // The same HObject reference is stored as the tool's region. The learn and auto-OCR
            // calls later read it from List_Region.
            mDataVariables.List_Region[Select_tool] = mDataVariables.Region_Rectangle;
        }
        #region-----学习文本-----

        //学习文本
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void Test_Ocr_Learn(HObject mMani_Image, HWindow WindowHandle, ImageVariableClass.Ocr mDataVariables, ImageVariableClass.Shape_Matching mShape_Matching)
        {
            // Both learning paths also catch their own exceptions, so this outer catch mainly
            // covers the index and list reads done here.
            try
            {
                int Select_tool = mDataVariables.Select_Tool;
                mDataVariables.Test_Ok_NG_Array[Select_tool] = true;
                // List_Set_Standard 0 means learning without positioning. Any other value takes the
                // positioning path.
                if (mDataVariables.List_Set_Standard[Select_tool] == 0)//0:无形状学习
                {
                    // This uses the raw image with no alignment, so the region must already fit
                    // the part as it appears in mMani_Image.
                    this.Find_Ocr_No_Learn(mMani_Image, WindowHandle, mDataVariables, mShape_Matching);
                }
                else//1: 形状学习定位
                {
                    // This needs the shape-matching results, Location_Out_* and
                    // P_str_List_Affine_Rectangle, to be set before it is called.
                    this.Find_Ocr_Learn_Positioning(mMani_Image, WindowHandle, mDataVariables, mShape_Matching);
                }


            }
            catch (Exception)
            {
            }
        }
        //无定位学习
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void Find_Ocr_No_Learn(HObject mMani_Image, HWindow WindowHandle, ImageVariableClass.Ocr mDataVariables, ImageVariableClass.Shape_Matching mShape_Matching)
        {
            // Select_tool is read outside the try, so a failure here reaches the caller of this
            // method rather than being swallowed.
            int Select_tool = mDataVariables.Select_Tool;
            try
            {
                mDataVariables.Test_Ok_NG_Array[Select_tool] = true;
                //条件判断
                int Select_Standard = mDataVariables.List_Select_Standard[Select_tool];
                // Finds characters in this tool's region using its gray range and width and height
                // limits. The sorted character regions are written into the single shared
                // ho_Reg_sort field, which the training and identification wrappers then read.
                this.Find_Ocr_Learn(WindowHandle, mMani_Image, mDataVariables.List_Region[Select_tool], mDataVariables.List_Set_Gray_level_Min[Select_tool],
                    mDataVariables.List_Set_Gray_level_Max[Select_tool], mDataVariables.List_Set_Features_Widt_Min[Select_tool],
                    mDataVariables.List_Set_Features_Widt_Max[Select_tool], mDataVariables.List_Set_Features_High_Min[Select_tool],
                    mDataVariables.List_Set_Features_High_Max[Select_tool], ref mDataVariables.ho_Reg_sort);
                // Both the single Test_Ok_NG flag and the per-tool array entry set above are
                // cleared here.
                mDataVariables.Test_Ok_NG = false;
                mDataVariables.Test_Ok_NG_Array[Select_tool] = false;




            }
            catch (Exception)
            {

            }
        }
        //定位学习
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void Find_Ocr_Learn_Positioning(HObject mMani_Image, HWindow WindowHandle, ImageVariableClass.Ocr mDataVariables, ImageVariableClass.Shape_Matching mShape_Matching)
        {
            // Select_tool indexes the OCR lists. Select_Standard, read below, indexes the
            // Shape_Matching affine rectangle list instead.
            int Select_tool = mDataVariables.Select_Tool;
            try
            {
                mDataVariables.Test_Ok_NG_Array[Select_tool] = true;
                //条件判断
                int Select_Standard = mDataVariables.List_Select_Standard[Select_tool];

                // Aligns the image using the last shape-match row, column and angle. The result
                // goes into mShape_Matching.OutRectangle_AffineTrans, which is both a field of the
                // shape-matching object and the image for the next step.
                this.AffineTransFormation_Image(WindowHandle, mMani_Image, mShape_Matching.P_str_List_Affine_Rectangle[Select_Standard],
                    mMani_Image, mShape_Matching.Location_Out_hv_Row, mShape_Matching.Location_Out_hv_Column, mShape_Matching.Location_Out_hv_Angle, ref mShape_Matching.OutRectangle_AffineTrans);


                // This is the same learning call as the non-positioning path, with the same region
                // and limits, but it runs on the aligned image instead of mMani_Image.
                this.Find_Ocr_Learn(WindowHandle, mShape_Matching.OutRectangle_AffineTrans, mDataVariables.List_Region[Select_tool],
                    mDataVariables.List_Set_Gray_level_Min[Select_tool],
                    mDataVariables.List_Set_Gray_level_Max[Select_tool], mDataVariables.List_Set_Features_Widt_Min[Select_tool],
                    mDataVariables.List_Set_Features_Widt_Max[Select_tool], mDataVariables.List_Set_Features_High_Min[Select_tool],
                    mDataVariables.List_Set_Features_High_Max[Select_tool], ref mDataVariables.ho_Reg_sort);
                // As in the non-positioning path, both the single flag and the tool's array entry
                // are cleared only on success.
                mDataVariables.Test_Ok_NG = false;
                mDataVariables.Test_Ok_NG_Array[Select_tool] = false;

               

            }
            catch (Exception)
            {

            }
        }



        //自由调练字训练函数
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void jalmelin_Find_Ocr_Generate_Training_Files(HObject ho_Image, HWindow m_hWindowHandle, ImageVariableClass.Ocr mDataVariables)
        {
            try
            {
                int Select_tool = mDataVariables.Select_Tool;
                mDataVariables.Test_Ok_NG_Array[Select_tool] = true;
                // Trains from ho_Reg_sort, so a learn call must have filled it first. Learn_Chr
                // and Phth_Character_Name supply the character data, and the routine returns its
                // handle in the shared hv_OCRHandle by ref.
                this.Find_Ocr_Generate_Training_Files(m_hWindowHandle, ho_Image, mDataVariables.ho_Reg_sort, mDataVariables.Learn_Chr, mDataVariables.Phth_Character_Name,
                    ref mDataVariables.hv_OCRHandle);

                // The shared handle is copied into the tool's slot so that identification, which
                // reads List_hv_OCRHandle, uses it.
                mDataVariables.List_hv_OCRHandle[Select_tool] = mDataVariables.hv_OCRHandle;


                mDataVariables.Test_Ok_NG_Array[Select_tool] = false;

            }
            catch (Exception e)
            {

                // Unlike the preprocessing, learning and auto-OCR wrappers, this one shows the
                // error to the user. Test_Ok_NG_Array stays true because the reset is skipped.
                MessageBox.Show(e.Message);
            }





        }

        //自由调练字训练函数
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void jalmelin_Find_Ocr_Learn_trainf(HObject ho_Image, HWindow m_hWindowHandle, ImageVariableClass.Ocr mDataVariables)
        {
            try
            {
                int Select_tool = mDataVariables.Select_Tool;
                mDataVariables.Test_Ok_NG_Array[Select_tool] = true;
                // The inputs match jalmelin_Find_Ocr_Generate_Training_Files, and the new handle
                // likewise replaces both the shared field and the tool's slot.
                this.Find_Ocr_Learn_trainf(m_hWindowHandle, ho_Image, mDataVariables.ho_Reg_sort, mDataVariables.Learn_Chr, mDataVariables.Phth_Character_Name,
                    ref mDataVariables.hv_OCRHandle);

                mDataVariables.List_hv_OCRHandle[Select_tool] = mDataVariables.hv_OCRHandle;


                mDataVariables.Test_Ok_NG_Array[Select_tool] = false;

            }
            catch (Exception e)
            {

                MessageBox.Show(e.Message);
            }





        }
        //自由调字识别函数
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void jalmelin_Find_Ocr_Identify(HObject ho_Image, HWindow m_hWindowHandle, ImageVariableClass.Ocr mDataVariables)
        {
            try
            {
                int Select_tool = mDataVariables.Select_Tool;
                // Confidence 0 and an empty name are the starting values. They are stored for the
                // tool even if Find_Ocr_Identify returns without changing them.
                HTuple hv_Confidence = 0;
                string Out_Ocr_Shr_Name = "";
                mDataVariables.Test_Ok_NG_Array[Select_tool] = true;
                // This uses the handle stored in the tool's slot, not the shared hv_OCRHandle,
                // together with the character regions from the last learn call.
                this.Find_Ocr_Identify(m_hWindowHandle, ho_Image, mDataVariables.ho_Reg_sort, mDataVariables.List_hv_OCRHandle[Select_tool],
                    ref hv_Confidence, ref Out_Ocr_Shr_Name);
                // The results are kept per tool, so each tool's last confidence and text stay
                // available after another tool runs.
                mDataVariables.hv_Confidence[Select_tool] = hv_Confidence;
                mDataVariables.Out_Ocr_Shr_Name[Select_tool] = Out_Ocr_Shr_Name;

                mDataVariables.Test_Ok_NG_Array[Select_tool] = false;
            }
            catch (Exception e)
            {

                MessageBox.Show(e.Message);
            }
        }
        //自由调字读取文本分类器函数
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void jalmelin_read_Ocr_class_mlp(HObject ho_Image, HWindow m_hWindowHandle, ImageVariableClass.Ocr mDataVariables)
        {

            try
            {
                int Select_tool = mDataVariables.Select_Tool;
                mDataVariables.Test_Ok_NG_Array[Select_tool] = true;
                // Reads the classifier named by this tool's List_Set_Name_Library entry. The
                // loaded handle replaces both the shared field and the tool's slot, as the
                // training wrappers do.
                this.read_Ocr_class_mlp(m_hWindowHandle, ho_Image, mDataVariables.ho_Reg_sort,
                    mDataVariables.List_Set_Name_Library[Select_tool], ref mDataVariables.hv_OCRHandle);

                mDataVariables.List_hv_OCRHandle[Select_tool] = mDataVariables.hv_OCRHandle;

                mDataVariables.Test_Ok_NG_Array[Select_tool] = false;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        //遵循字符轮廓进行字符分割，并创建用于自动OCR文本检测的文本模型
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void jalmelin_Create_Ocr_Auto_OCRHandle(HObject ho_Image, HWindow m_hWindowHandle, ImageVariableClass.Ocr mDataVariables)
        {
            try
            {
                int Select_tool = mDataVariables.Select_Tool;
                mDataVariables.Test_Ok_NG_Array[Select_tool] = true;
                // Works on the tool's stored region and Phth_Character_Name rather than on
                // ho_Reg_sort, so no learn call is needed first.
                this.Create_Ocr_Auto_OCRHandle(m_hWindowHandle, ho_Image, mDataVariables.List_Region[Select_tool],
                    mDataVariables.Phth_Character_Name, ref mDataVariables.hv_hv_TextModel);

                // Stored per tool so that jalmelin_Find_Ocr_Auto_OCRHandle can find it by the same
                // index.
                mDataVariables.List_hv_TextModel[Select_tool] = mDataVariables.hv_hv_TextModel;



                mDataVariables.Test_Ok_NG_Array[Select_tool] = false;
            }
            catch (Exception)
            {
            }

        }
        //遵循字符轮廓进行字符分割，并查找自动OCR文本模型
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void jalmelin_Find_Ocr_Auto_OCRHandle(HObject ho_Image, HWindow m_hWindowHandle, ImageVariableClass.Ocr mDataVariables)
        {
            // Errors here are swallowed without a message, so confidence and text simply stay at
            // their previous values.
            try
            {
                int Select_tool = mDataVariables.Select_Tool;
                mDataVariables.Test_Ok_NG_Array[Select_tool] = true;
                HTuple Out_hv_Confidence = 0;
                string Out_Ocr_Shr_Name = "";
                // Needs this tool's text model from jalmelin_Create_Ocr_Auto_OCRHandle first.
                this.Find_Ocr_Auto_OCRHandle(m_hWindowHandle, ho_Image, mDataVariables.List_Region[Select_tool],
                    mDataVariables.List_hv_TextModel[Select_tool], ref Out_hv_Confidence, ref Out_Ocr_Shr_Name);
                // Results go into the same per-tool hv_Confidence and Out_Ocr_Shr_Name slots that
                // jalmelin_Find_Ocr_Identify writes. The later of the two calls decides what is
                // stored.
                mDataVariables.hv_Confidence[Select_tool] = Out_hv_Confidence;
                mDataVariables.Out_Ocr_Shr_Name[Select_tool] = Out_Ocr_Shr_Name;



                mDataVariables.Test_Ok_NG_Array[Select_tool] = false;
            }
            catch (Exception)
            {
            }


        }


        #endregion---学习文本--

        #region------标签缺陷检测---------
        /// <summary>
        /// Label_Defect holds one set of values rather than per-tool lists: each field is assigned
        /// a single value, so calling this again overwrites them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void Int_Label_Defect_Parameter(Label_Defect mDataVariables, string mtextbox)
        {


            mDataVariables.List_Set_Name = mtextbox;
            mDataVariables.List_int_Set_OK = 0;//真假OK标志位
            // The new rectangle seeds the interactive drawing in
            // drawing_Label_Defect_Rec2_Template.
            mDataVariables.Defect_Rec2_Template_num1 = new mRectangle2();
            // An empty model ID means jalmelin_create_defect_variation_model2 has not run yet.
            mDataVariables.hv_VariationModelID = new HTuple();
            mDataVariables.Defect_Rectangle = new HObject();
            // 20 and 99999999 are passed as the lower and upper limits to Defect_Test_Results3 in
            // gac_Defect_Test_Results3.
            mDataVariables.Set_Defect_Minimum = 20;
            mDataVariables.Set_Defect_Maxmum = 99999999;
        }

        //创建标签缺陷定义矩形
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void Crate_Label_Defect_Region(HObject mMani_Image, HWindow WindowHandle, ImageVariableClass.Label_Defect mDataVariables, string StrMessage)
        {
            // The prompt goes to WindowHandle even though the drawing itself goes to another
            // window.
            disp_message(WindowHandle, StrMessage, "image", 12, 32, 1, 15);
            // Drawing always happens in the window of M_Jalmelin[0], not in the WindowHandle argument.
            drawing_Label_Defect_Rec2_Template(mMani_Image, M_Jalmelin[0].m_Data.m_Set_WindowHandle, mDataVariables);
        }
        //矩形绘制形状
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void drawing_Label_Defect_Rec2_Template(HObject mMani_Image, HWindow WindowHandle, ImageVariableClass.Label_Defect mDataVariables)
        {
            // The current Defect_Rec2_Template_num1 values seed the rectangle the operator drags.
            //模板绘制
            this.create_drawing_object_rectangle2_user1(mMani_Image, WindowHandle, mDataVariables.Defect_Rec2_Template_num1.row1,
            mDataVariables.Defect_Rec2_Template_num1.column1, mDataVariables.Defect_Rec2_Template_num1.phi, mDataVariables.Defect_Rec2_Template_num1.length1,
            mDataVariables.Defect_Rec2_Template_num1.length2, 1, 1, ref mDataVariables.Defect_Template_DrawID);




        }
        //把绘制的矩形模板区域建立起来
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void Crate_Label_Defect_Roi_Region(HObject mMani_Image, HWindow WindowHandle, ImageVariableClass.Label_Defect mDataVariables, string StrMessage)
        {
            // StrMessage and mMani_Image's role are left to
            // Get_Label_Defect_ROI_Template_rectangle1. This method only forwards the call.
            Get_Label_Defect_ROI_Template_rectangle1(mMani_Image, WindowHandle, mDataVariables);
        }
        //把绘制的矩形模板区域返回ID,然后把矩形的参数传出来
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void Get_Label_Defect_ROI_Template_rectangle1(HObject mMani_Image, HWindow WindowHandle, ImageVariableClass.Label_Defect mDataVariables)
        {

            // Select_Defect_Tool is passed as the index to the read-back and region-building
            // calls.
            int Select_Defect_tool = mDataVariables.Select_Defect_Tool;

            // A one-entry list seeded with the current template rectangle gives the read-back
            // routine a list to fill by ref.
            List<ImageVariableClass.mRectangle2> rectangles = new List<ImageVariableClass.mRectangle2>();//设置方块传送值
            rectangles.Add(new mRectangle2());
            rectangles[0] = mDataVariables.Defect_Rec2_Template_num1;//设置

            // Reads the operator's final rectangle from the drawing object identified by
            // Defect_Template_DrawID.
            this.Get_drawing_object_rectangle2_user1(mDataVariables.Defect_Template_DrawID, Select_Defect_tool, ref rectangles);
            // Builds the rectangle region into Defect_Rectangle. The model creation, training and
            // test calls below all use that region.
            this.Rectangle2template(WindowHandle,
                       rectangles, Select_Defect_tool, ref mDataVariables.Defect_Rectangle);
            // The drawing object is cleared only after its values are read. Running this again
            // without redrawing means reading a cleared ID.
            this.Clear_drawing_object_user1(ref mDataVariables.Defect_Template_DrawID);   //获取值就关闭窗口
        }
        //变体比较学习模板
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void jalmelin_create_defect_variation_model2(HObject mMani_Image, HWindow WindowHandle, ImageVariableClass.Label_Defect mDataVariables)
        {
            // Must run after the ROI is set and before training or testing, because those calls
            // use hv_VariationModelID, which is created here from Defect_Rectangle.
            this.create_defect_variation_model2(mMani_Image,
                     mDataVariables.Defect_Rectangle, ref mDataVariables.hv_VariationModelID);



        }
        //变体比较学习一次
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void jalmelin_defect_train_variation_model(HObject mMani_Image, HWindow WindowHandle, ImageVariableClass.Label_Defect mDataVariables,
            ImageVariableClass.Shape_Matching mShape_Matching)
        {
            try
            {
                // Defect_Rectangle is passed as both region arguments, and the shape-match row,
                // column and angle place it on the current image. Each call adds this one image to
                // the model's training.
                this.defect_train_variation_model(mMani_Image, mDataVariables.Defect_Rectangle, mDataVariables.Defect_Rectangle,
                      mShape_Matching.Location_Out_hv_Row, mShape_Matching.Location_Out_hv_Column, mShape_Matching.Location_Out_hv_Angle, mDataVariables.hv_VariationModelID);
            }
            catch (Exception)
            {
                // A failure sets Defect_Test_OK_NG to true, the same value the test wrapper sets
                // in its own catch.
                mDataVariables.Defect_Test_OK_NG = true;
            }
        }
        //清理缺陷比较学习
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void jalmelin_clear_train_data_variation(ImageVariableClass.Label_Defect mDataVariables)
        {

            // Uses the model ID from jalmelin_create_defect_variation_model2 and has no error
            // handling, so an exception reaches the caller.
            this.clear_train_data_variation(mDataVariables.hv_VariationModelID);
        }
        //标签缺陷检测OK_NG
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void gac_Defect_Test_Results3(HObject mMani_Image, HWindow WindowHandle, ImageVariableClass.Label_Defect mDataVariables, ImageVariableClass.Shape_Matching mShape_Matching)
        {
            try
            {
                // The result is written straight into Defect_Test_OK_NG by ref. Set_Defect_Minimum
                // and Set_Defect_Maxmum are the limits set in Int_Label_Defect_Parameter.
                this.Defect_Test_Results3(WindowHandle, mMani_Image, mDataVariables.Defect_Rectangle, mDataVariables.Defect_Rectangle,
                    mShape_Matching.Location_Out_hv_Row, mShape_Matching.Location_Out_hv_Column, mShape_Matching.Location_Out_hv_Angle,
                      mDataVariables.hv_VariationModelID, mDataVariables.Set_Defect_Minimum, mDataVariables.Set_Defect_Maxmum, ref mDataVariables.Defect_Test_OK_NG);

            }
            catch (Exception)
            {

                // The catch sets the flag to true, overwriting any value from the failed call.
                mDataVariables.Defect_Test_OK_NG = true;

            }


        }

        #endregion-------标签缺陷检测---
        #region------灯光环形灯参数----------

        //灯光环形灯参数
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void Save_Light_parameterss(int CameraName, string Light_COM, int aisle1, int aisle2, int aisle3, int aisle4)
        {
            // Global.str and Global.strOne are shared static fields, overwritten on every save or
            // read. strOne is the file name without extension, so for a path ending in
            // \Data\Static_Var.ini the section is "Static_Var".
            Global.str = Global.gGetDataIniDirPath() + @"\Data\Static_Var.ini";
            Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);

            // Keys are the setting name followed by the camera number. For example, CameraName 2
            // gives "Light_COM2", and "Aisle1" gives "Aisle12".
            Global.WriteIni(Global.strOne, "Light_COM" + CameraName.ToString(), Light_COM.ToString(), Global.str);
            Global.WriteIni(Global.strOne, "Aisle1" + CameraName.ToString(), aisle1.ToString(), Global.str);
            Global.WriteIni(Global.strOne, "Aisle2" + CameraName.ToString(), aisle2.ToString(), Global.str);
            Global.WriteIni(Global.strOne, "Aisle3" + CameraName.ToString(), aisle3.ToString(), Global.str);
            Global.WriteIni(Global.strOne, "Aisle4" + CameraName.ToString(), aisle4.ToString(), Global.str);
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void Read_Light_parameters(int CameraName, out string Light_COM, out int aisle1, out int aisle2, out int aisle3, out int aisle4)
        {

            try
            {
                // The path and section are rebuilt the same way as in Save_Light_parameterss, so
                // reads find the keys that the saves wrote.
                Global.str = Global.gGetDataIniDirPath() + @"\Data\Static_Var.ini";
                Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);
                Light_COM = Global.ContentReader(Global.strOne, "Light_COM" + CameraName.ToString(), "");
                // If any value is not a valid integer, Convert.ToInt32 throws. The catch then
                // replaces all five outputs, including ones already read, with the defaults.
                aisle1 = Convert.ToInt32(Global.ContentReader(Global.strOne, "Aisle1" + CameraName.ToString(), ""));
                aisle2 = Convert.ToInt32(Global.ContentReader(Global.strOne, "Aisle2" + CameraName.ToString(), ""));
                aisle3 = Convert.ToInt32(Global.ContentReader(Global.strOne, "Aisle3" + CameraName.ToString(), ""));
                aisle4 = Convert.ToInt32(Global.ContentReader(Global.strOne, "Aisle4" + CameraName.ToString(), ""));
            }
            catch (Exception)
            {
                // Every out parameter is assigned here because the try may fail before assigning
                // some of them. The defaults are COM1 and 200 for each channel.
                Light_COM = "COM1";
                aisle1 = 200;
                aisle2 = 200;
                aisle3 = 200;
                aisle4 = 200;


            }



        }

        #endregion----灯光环形灯参数----
        //把界面窗口初始值保存
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void Save_Form_parameterss(int From_Iint)
        {
            Global.str = Global.gGetDataIniDirPath() + @"\Data\Static_Var.ini";
            Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);

            // There is one key, with no camera suffix, so only one value is kept for the whole
            // application.
            Global.WriteIni(Global.strOne, "From_Iint", From_Iint.ToString(), Global.str);

        }
        //--读取界面初始化值
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void Read_Form_parameters(out int From_Iint)
        {

            try
            {
                Global.str = Global.gGetDataIniDirPath() + @"\Data\Static_Var.ini";
                Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);
                // Convert.ToInt16 limits the value to -32768..32767. For example, "40000" throws
                // OverflowException and the catch returns 0.
                From_Iint = Convert.ToInt16(Global.ContentReader(Global.strOne, "From_Iint", ""));



            }
            catch (Exception)
            {

                From_Iint = 0;

            }

        }
        #region---------------------相机参数保存-------------------------------
        /// <summary>
        /// 相机参数
        /// </summary>
        /// <param name="CameraName">给相机命名镜面使用</param>
        /// <param name="Camera_Time_Exposure">相机曝光时间</param>
        /// <param name="Camera_Gain">相机增益</param>
        /// <param name="Camera_Trigger_No_Off">相机触发软件或者硬件</param>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void Save_camera_parameters(int CameraName, int Camera_Time_Exposure, int Camera_Gain, string Camera_Trigger_No_Off)
        {
            // This shares the file and section with the light and form settings, so all these keys
            // sit in one Static_Var section.
            Global.str = Global.gGetDataIniDirPath() + @"\Data\Static_Var.ini";
            Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);

           
            // Keys are suffixed by camera number as for the light settings. For example, camera 1
            // gives "Camera_Gain1".
            Global.WriteIni(Global.strOne, "Camera_Time_Exposure" + CameraName.ToString(), Camera_Time_Exposure.ToString(), Global.str);
            Global.WriteIni(Global.strOne, "Camera_Gain" + CameraName.ToString(), Camera_Gain.ToString(), Global.str);
            Global.WriteIni(Global.strOne, "Camera_Trigger_No_Off" + CameraName.ToString(), Camera_Trigger_No_Off, Global.str);
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public void Read_camera_parameters(int CameraName,  out int Camera_Time_Exposure, out int Camera_Gain, out string Camera_Trigger_No_Off)
        {
            try
            {
                Global.str = Global.gGetDataIniDirPath() + @"\Data\Static_Var.ini";
                Global.strOne = System.IO.Path.GetFileNameWithoutExtension(Global.str);
               
                // A failure on any of the three reads resets all three outputs to the defaults in
                // the catch, even values that were read correctly.
                Camera_Time_Exposure = Convert.ToInt32(Global.ContentReader(Global.strOne, "Camera_Time_Exposure" + CameraName.ToString(), ""));
                Camera_Gain = Convert.ToInt32(Global.ContentReader(Global.strOne, "Camera_Gain" + CameraName.ToString(), ""));
                Camera_Trigger_No_Off = Global.ContentReader(Global.strOne, "Camera_Trigger_No_Off" + CameraName.ToString(), "");


            }
            catch (Exception)
            {
                // The fallback values are exposure 1000 and gain 52, plus a fixed trigger-mode
                // string. All three are assigned so the out parameters are set on this path.
                Camera_Time_Exposure = 1000;
                Camera_Gain = 52;
                Camera_Trigger_No_Off = "软件1";


            }

        }

        #endregion---------------------相机参数保存-------------------------------
    }
}

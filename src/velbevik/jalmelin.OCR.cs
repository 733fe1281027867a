/*
 * Teaches and runs an OCR inspection region for an OcrTool. Int_OCR_Parameter resets the tool, and
 * Crate_OCR_Region lets the user draw a rotated rectangle. Crate_OCR_Roi_Region then reads the
 * drawing back into the Rectangle region and clears it. jalmelin_Ocr_Parameter_Update pushes the
 * stored character size and stroke width into hv_TextModel. Inspection calls Region_Defect on the
 * taught region, or on a copy shifted by the shape-matching pose, and stores the dilated region
 * and a count on the tool.
 */
using HalconDotNet;
using ImageControClass;
using ImageVariableClass;
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;

namespace velbevik
{
    public partial class JalmelinController : ImageControCs
    {
        #region OCR文字辨識相關程式常式

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Int_OCR_Parameter(OcrTool mDataVariables, string mtextbox)
        {
            // Incremented, not reset, so repeated calls on one object keep raising the count.
            mDataVariables.Count_Tool++;

            mDataVariables.List_Set_Name = mtextbox;

            mDataVariables.List_int_Set_OK = 0;

            mDataVariables.Rec2_Template_num1 = new mRectangle2();

            mDataVariables.Rectangle = new HObject();

            // Default size values in pixels, applied to the text model only when
            // jalmelin_Ocr_Parameter_Update runs.
            mDataVariables.char_width = 37;

            mDataVariables.char_height = 58;

            mDataVariables.stroke_width = 5.1;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Crate_OCR_Region(HObject mMani_Image, HWindow WindowHandle, OcrTool mDataVariables, string StrMessage)///Template選定矩型
        {
            disp_message(WindowHandle, StrMessage, "image", 12, 32, "red", "false");

            // The drawing goes to the window in M_Jalmelin[0], not the WindowHandle argument.
            drawing_OCR_Rec2_Template(mMani_Image, M_Jalmelin[0].m_Data.m_Set_WindowHandle, mDataVariables);

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void drawing_OCR_Rec2_Template(HObject mMani_Image, HWindow WindowHandle, OcrTool mDataVariables)
        {
            // Drawing starts at the stored Rec2_Template_num1 pose. The returned handle in
            // Template_DrawID is what Get_OCR_ROI_Template_rectangle1 later reads and clears.
            create_drawing_object_rectangle2_user1(mMani_Image, WindowHandle,
                    mDataVariables.Rec2_Template_num1.row1,
                    mDataVariables.Rec2_Template_num1.column1,
                    mDataVariables.Rec2_Template_num1.phi,
                    mDataVariables.Rec2_Template_num1.length1,
                    mDataVariables.Rec2_Template_num1.length2, "red", 1, ref mDataVariables.Template_DrawID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Crate_OCR_Roi_Region(HObject mMani_Image, HWindow WindowHandle, OcrTool mDataVariables, string StrMessage)
        {
            // StrMessage is ignored here; the OcrTool overload of Get_OCR_ROI_Template_rectangle1
            // does all the work.
            Get_OCR_ROI_Template_rectangle1(mMani_Image, WindowHandle, mDataVariables);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Get_OCR_ROI_Template_rectangle1(HObject mMani_Image, HWindow WindowHandle, OcrTool mDataVariables)
        {
            int Select_Tool = mDataVariables.Select_Tool;

            // Wrapped in a one-entry list for the list-based helpers. The read-back pose stays in
            // this local list and is not written back to Rec2_Template_num1 here.
            List<mRectangle2> List_Template = new List<mRectangle2>();
            List_Template.Add(new mRectangle2());
            List_Template[0] = mDataVariables.Rec2_Template_num1;//把檢測區放進去
            Get_drawing_object_rectangle2_user1(mDataVariables.Template_DrawID, Select_Tool, ref List_Template);//找出在畫面上搞的位置

            Rectangle2template(WindowHandle, List_Template, Select_Tool, ref mDataVariables.Rectangle);//秀出來

            // Clearing after the region is built is fine because Rectangle2template works from the
            // list, not from the drawing handle.
            Clear_drawing_object_user1(ref mDataVariables.Template_DrawID);//清除
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void jalmelin_Ocr_Parameter_Update(OcrTool mDataVariables)
        {
            // hv_TextModel goes by ref, so the helper can replace the model handle held on the
            // tool.
            Ocr_Parameter_Update(ref mDataVariables.hv_TextModel, mDataVariables.char_width, mDataVariables.char_height, mDataVariables.stroke_width);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void jalmelin_Find_Ocr(HObject mMani_Image, HWindow WindowHandle, OcrTool mDataVariables)
        {
            try
            {
                mDataVariables.Test_OK_NG = true;

                // Writes the dilated region and the count straight into the tool's fields through
                // out arguments.
                Region_Defect(WindowHandle, mMani_Image,
                    mDataVariables.Rectangle,
                    out mDataVariables.ho_RegionDilation,
                    out mDataVariables.Count_Num);

                // On a normal run the flag ends false whatever Count_Num comes back as. It stays
                // true only when Region_Defect throws, and that exception is swallowed.
                mDataVariables.Test_OK_NG = false;
            }
            catch (Exception)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void jalmelin_Find_Ocr_aff(HObject mMani_Image, HWindow WindowHandle, OcrTool mDataVariables, Shape_Matching mShape_Matching)
        {
            int Select_Location_Tool = mShape_Matching.Select_Location_Tool;

            try
            {
                mDataVariables.Test_OK_NG = true;

                // This is the same pose transform as the barcode _aff path. Its result goes into
                // the shared mShape_Matching.OutRectangle_AffineTrans, and that moved region, not
                // Rectangle, is what Region_Defect inspects below.
                AffineTransFormation(WindowHandle, mMani_Image,
                    mShape_Matching.P_str_List_Affine_Rectangle[0],
                    mDataVariables.Rectangle,
                                      mShape_Matching.Location_Out_hv_Row,
                                      mShape_Matching.Location_Out_hv_Column,
                                      mShape_Matching.Location_Out_hv_Angle,
                                      ref mShape_Matching.OutRectangle_AffineTrans);

                Region_Defect(WindowHandle, mMani_Image,
                    mShape_Matching.OutRectangle_AffineTrans,
                                      out mDataVariables.ho_RegionDilation,
                                      out mDataVariables.Count_Num);

                // As in jalmelin_Find_Ocr, false here only means the calls finished. True is left
                // only after an exception.
                mDataVariables.Test_OK_NG = false;
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}

/*
 * Sets up and runs one barcode-defect inspection region on the shared JalmelinController.
 * Int_Barcode_Defect_Parameter resets a Barcode_Defect object. The user then draws a rotated
 * rectangle, and Crate_Barcode_Defect_Roi_Region reads that drawing back into the Rectangle region
 * and removes it. Inspection runs Find_Barcode_Defect_One on that region directly, or in the _aff
 * variant on a copy moved by the current shape-matching pose.
 */
using HalconDotNet;

using ImageControClass;
using ImageVariableClass;
using DataVariables1;
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;

namespace velbevik
{
    public partial class JalmelinController : ImageControCs
    {

        #region Barcode缺陷檢測相關

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Int_Barcode_Defect_Parameter(Barcode_Defect mDataVariables, string mtextbox)
        {
            // Count_Tool is incremented, not reset, so each call on the same object raises it
            // while the fields below get fresh defaults.
            mDataVariables.Count_Tool++;

            mDataVariables.List_Set_Name = mtextbox;

            mDataVariables.List_int_Set_OK = 0;

            mDataVariables.Rec2_Template_num1 = new mRectangle2();

            mDataVariables.Rectangle = new HObject();

            // Both inspection methods pass these two bounds unchanged as the minimum and maximum
            // arguments of Find_Barcode_Defect_One.
            mDataVariables.Feature_Minimum = 5;

            mDataVariables.Feature_Maximum = 999999999999;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Crate_Barcode_Defect_Region(HObject mMani_Image, HWindow WindowHandle, Barcode_Defect mDataVariables, string StrMessage)///Template選定矩型
        {
            disp_message(WindowHandle, StrMessage, "image", 12, 32, "red", "false");

            // Must run before Crate_Barcode_Defect_Roi_Region, which reads and then clears the
            // drawing whose handle is stored in Template_DrawID here.
            drawing_Barcode_Defect_Rec2_Template(mMani_Image, WindowHandle, mDataVariables);

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void drawing_Barcode_Defect_Rec2_Template(HObject mMani_Image, HWindow WindowHandle, Barcode_Defect mDataVariables)
        {
            create_drawing_object_rectangle2_user1(mMani_Image, WindowHandle, 
                    mDataVariables.Rec2_Template_num1.row1,
                    mDataVariables.Rec2_Template_num1.column1,
                    mDataVariables.Rec2_Template_num1.phi,
                    mDataVariables.Rec2_Template_num1.length1,
                    mDataVariables.Rec2_Template_num1.length2, "red", 1, ref mDataVariables.Template_DrawID);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Crate_Barcode_Defect_Roi_Region(HObject mMani_Image, HWindow WindowHandle, Barcode_Defect mDataVariables, string StrMessage)
        {
            Get_OCR_ROI_Template_rectangle1(mMani_Image, WindowHandle, mDataVariables);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Get_OCR_ROI_Template_rectangle1(HObject mMani_Image, HWindow WindowHandle, Barcode_Defect mDataVariables)
        {
            int Select_Tool = mDataVariables.Select_Tool;

            // The helpers take a list and an index, so the single template is wrapped in a
            // one-entry list. The pose read back from the drawing lands in this local list, and
            // Rec2_Template_num1 is not reassigned from it here.
            List<mRectangle2> List_Template = new List<mRectangle2>();
            List_Template.Add(new mRectangle2());
            List_Template[0] = mDataVariables.Rec2_Template_num1;//把檢測區放進去
            Get_drawing_object_rectangle2_user1(mDataVariables.Template_DrawID, Select_Tool, ref List_Template);//找出在畫面上搞的位置

            Rectangle2template(WindowHandle, List_Template, Select_Tool, ref mDataVariables.Rectangle);//秀出來

            // Clearing can follow Rectangle2template because the region is built from the list,
            // not from the drawing. The handle goes by ref so the stored value can be reset.
            Clear_drawing_object_user1(ref mDataVariables.Template_DrawID);//清除
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void jalmelin_Barcode_Defect(HObject mMani_Image, HWindow WindowHandle, Barcode_Defect mDataVariables)
        {
            try
            {
                // The out argument below overwrites this preset true with the result. True
                // survives only if the call throws before writing it, and the exception is
                // swallowed.
                mDataVariables.Test_OK_NG = true;

                Find_Barcode_Defect_One(WindowHandle, mMani_Image,
                    mDataVariables.Rectangle,
                    mDataVariables.Feature_Minimum,
                    mDataVariables.Feature_Maximum,
                    out mDataVariables.Test_OK_NG);
            }
            catch (Exception)
            {
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void jalmelin_Barcode_Defect_aff(HObject mMani_Image, HWindow WindowHandle, Barcode_Defect mDataVariables, Shape_Matching mShape_Matching)
        {
            try
            {
                mDataVariables.Test_OK_NG = true;

                // Moves Rectangle by the pose that the last shape match left in the Location_Out
                // fields, with P_str_List_Affine_Rectangle[0] as the reference. The result goes
                // into mShape_Matching.OutRectangle_AffineTrans, which every _aff call shares and
                // overwrites.
                AffineTransFormation(WindowHandle, mMani_Image,
                    mShape_Matching.P_str_List_Affine_Rectangle[0],
                                      mDataVariables.Rectangle,
                                      mShape_Matching.Location_Out_hv_Row,
                                      mShape_Matching.Location_Out_hv_Column,
                                      mShape_Matching.Location_Out_hv_Angle,
                                      ref mShape_Matching.OutRectangle_AffineTrans);

                Find_Barcode_Defect_One(WindowHandle, mMani_Image,
                                  mShape_Matching.OutRectangle_AffineTrans,
                    mDataVariables.Feature_Minimum,
                    mDataVariables.Feature_Maximum,
                                                 out mDataVariables.Test_OK_NG);

            }
            catch (Exception)
            {

            }
        }

        #endregion

    }
}

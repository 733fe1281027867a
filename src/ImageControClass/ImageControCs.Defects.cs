// The base class's HALCON procedures for label defects: the variation model and the per-character defect check.
using System;
using System.Collections.Generic;
using HalconDotNet;

namespace ImageControClass
{
    public partial class ImageControCs
    {
        public void create_defect_variation_model2(HObject ho_Image, HObject ho_Defect_Rectangle, ref HTuple hv_VariationModelID)
        {
            throw new NotImplementedException();
        }

        public void defect_train_variation_model(HObject ho_Image, HObject ho_Region, HObject ho_RefRegion, HTuple hv_Row, HTuple hv_Column, HTuple hv_Angle, HTuple hv_VariationModelID)
        {
            throw new NotImplementedException();
        }

        public void clear_train_data_variation(HTuple hv_VariationModelID)
        {
            throw new NotImplementedException();
        }

        public void Defect_Test_Results3(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HObject ho_RefRegion, HTuple hv_Row, HTuple hv_Column, HTuple hv_Angle, HTuple hv_VariationModelID, HTuple hv_MinArea, HTuple hv_MaxArea, ref bool Test_OK_NG)
        {
            throw new NotImplementedException();
        }

        public void Create_Incomplete_Area(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Rectangle, ref HObject ho_ImageReduced, ref HTuple hv_VarModelID, ref HTuple hv_ShapeModelID1)
        {
            throw new NotImplementedException();
        }

        public void Find_Defect_Label(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_SearchRegion, HObject ho_Rectangle, HTuple hv_ShapeModelID, HTuple hv_VarModelID, HTuple hv_MinArea, HTuple hv_MaxArea, ref List<string> Scores, ref bool Test_OK_NG)
        {
            throw new NotImplementedException();
        }
    }
}

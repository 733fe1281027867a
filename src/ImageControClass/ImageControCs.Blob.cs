// The base class's HALCON procedures for blob tools, blob geometry and image-to-world conversion.
using System;
using System.Collections.Generic;
using HalconDotNet;

namespace ImageControClass
{
    public partial class ImageControCs
    {
        public void Find_Bolb(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_MinGray, HTuple hv_MaxGray, HTuple hv_MinArea, HTuple hv_MaxArea, ref HTuple hv_Score, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HObject ho_SelectedRegions)
        {
            throw new NotImplementedException();
        }

        public void Find_Bolb_3(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_MinGray, HTuple hv_MaxGray, HTuple hv_MinArea, HTuple hv_MaxArea, ref HTuple hv_Score, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HObject ho_SelectedRegions)
        {
            throw new NotImplementedException();
        }

        public void Find_Bolb_BU2(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_MinGray, HTuple hv_MaxGray, HTuple hv_MinArea, HTuple hv_MaxArea, ref HTuple hv_Score, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Pi, ref HObject ho_SelectedRegions)
        {
            throw new NotImplementedException();
        }

        public void Rec_Position(HWindow hv_WindowHandle, HObject ho_SelectedRegions, ref HTuple hv_Out_X1, ref HTuple hv_Out_Y1, ref HTuple hv_Out_X2, ref HTuple hv_Out_Y2, ref HTuple hv_Out_X3, ref HTuple hv_Out_Y3, ref HTuple hv_Out_X4, ref HTuple hv_Out_Y4, ref HTuple hv_Out1_AngleDeg, ref HTuple hv_Out2_AngleDeg, ref HTuple hv_Out_CoreRow, ref HTuple hv_Out_CoreColumn)
        {
            throw new NotImplementedException();
        }

        public void ImagePoints_ToWorld_Plane(HTuple hv_CameraParameters, HTuple hv_CameraPose, HTuple hv_Row, HTuple hv_Column, ref double X, ref double Y)
        {
            throw new NotImplementedException();
        }
    }
}

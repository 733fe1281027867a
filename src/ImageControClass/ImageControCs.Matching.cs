// The base class's HALCON procedures for shape and NCC matching.
using System;
using System.Collections.Generic;
using HalconDotNet;

namespace ImageControClass
{
    public partial class ImageControCs
    {
        public void CreateShapeModeXLD(HWindow hv_WindowHandle, HObject ho_Location_Union_Region_Thresold, HTuple hv_AngleStart, HTuple hv_AngleExtent, ref HTuple hv_ModelID)
        {
            throw new NotImplementedException();
        }

        public void CreateShapeMode3H(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, ref HTuple hv_ModelID)
        {
            throw new NotImplementedException();
        }

        public void FindShapeModelOut(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, HTuple hv_ModelID, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            throw new NotImplementedException();
        }

        public void FindShapeModelOut_xx(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_ImageReduced, HTuple hv_AngleStart, HTuple hv_AngleExtent, ref HTuple hv_ModelID, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            throw new NotImplementedException();
        }

        public void FindShapeModelOut_3(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, HTuple hv_ModelID, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            throw new NotImplementedException();
        }

        public void FindShapeModelOut_Count(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, HTuple hv_ModelID, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            throw new NotImplementedException();
        }

        public void FindShapeModelOut_Count_num1(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, HTuple hv_ModelID, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            throw new NotImplementedException();
        }

        public void Shape_Trans_Region_Affine(HWindow hv_WindowHandle, HObject ho_Location_Union_Region_Thresold, ref HObject ho_Location_Region3)
        {
            throw new NotImplementedException();
        }

        public void Create_Ncc_ModelH(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region_ModelID, HTuple hv_AngleStart, HTuple hv_AngleExtent, ref HTuple hv_ModelID)
        {
            throw new NotImplementedException();
        }

        public void Find_Ncc_ModelOut(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, HTuple hv_ModelID, HTuple hv_Set_Test_Scores, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            throw new NotImplementedException();
        }

        public void line_position_Alage(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_Row1, HTuple hv_Column1, HTuple hv_Row2, HTuple hv_Column2, ref HTuple hv_RowCenter, ref HTuple hv_ColCenter, ref HTuple hv_Angle)
        {
            throw new NotImplementedException();
        }

        public void Distance_PP(HWindow hv_WindowHandle, HTuple hv_Row, HTuple hv_Column, HTuple hv_Row2, HTuple hv_Column2, HTuple hv_K, ref HTuple hv_DXY, ref HTuple hv_DXY1)
        {
            throw new NotImplementedException();
        }

        public void R_Circle(HWindow hv_WindowHandle, HTuple hv_ROWS, HTuple hv_COWS, ref HTuple hv_RowCenter, ref HTuple hv_ColCenter, ref HTuple hv_Radius)
        {
            throw new NotImplementedException();
        }

        public void Calculating_Angle(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_Row, HTuple hv_Column, HTuple hv_Row2, HTuple hv_Column2, ref HTuple hv_AngleDeg)
        {
            throw new NotImplementedException();
        }
    }
}

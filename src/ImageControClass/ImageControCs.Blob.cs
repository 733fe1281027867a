// The base class's HALCON procedures for blob tools, blob geometry and image-to-world conversion.
using System;
using System.Collections.Generic;
using HalconDotNet;

namespace ImageControClass
{
    public partial class ImageControCs
    {
        // The parts of the region in the grey range whose area lies in the area range, joined into one
        // region; the score is its area, the position its centre of gravity, the angle its orientation.
        void select_blobs(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_MinGray, HTuple hv_MaxGray, HTuple hv_MinArea, HTuple hv_MaxArea, ref HTuple hv_Score, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HObject ho_SelectedRegions)
        {
            HObject ho_ImageReduced, ho_Threshold, ho_Connected, ho_Selected;
            HOperatorSet.ReduceDomain(ho_Image, ho_Region, out ho_ImageReduced);
            HOperatorSet.Threshold(ho_ImageReduced, out ho_Threshold, hv_MinGray, hv_MaxGray);
            HOperatorSet.Connection(ho_Threshold, out ho_Connected);
            HOperatorSet.SelectShape(ho_Connected, out ho_Selected, "area", "and", hv_MinArea, hv_MaxArea);
            ho_SelectedRegions.Dispose();
            HOperatorSet.Union1(ho_Selected, out ho_SelectedRegions);
            HOperatorSet.AreaCenter(ho_SelectedRegions, out hv_Score, out hv_Row, out hv_Column);
            HOperatorSet.OrientationRegion(ho_SelectedRegions, out hv_Angle);
            disp_region(hv_WindowHandle, ho_SelectedRegions, "red");
            ho_ImageReduced.Dispose();
            ho_Threshold.Dispose();
            ho_Connected.Dispose();
            ho_Selected.Dispose();
        }

        public void Find_Bolb(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_MinGray, HTuple hv_MaxGray, HTuple hv_MinArea, HTuple hv_MaxArea, ref HTuple hv_Score, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HObject ho_SelectedRegions)
        {
            select_blobs(hv_WindowHandle, ho_Image, ho_Region, hv_MinGray, hv_MaxGray, hv_MinArea, hv_MaxArea, ref hv_Score, ref hv_Row, ref hv_Column, ref hv_Angle, ref ho_SelectedRegions);
        }

        public void Find_Bolb_3(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_MinGray, HTuple hv_MaxGray, HTuple hv_MinArea, HTuple hv_MaxArea, ref HTuple hv_Score, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HObject ho_SelectedRegions)
        {
            select_blobs(hv_WindowHandle, ho_Image, ho_Region, hv_MinGray, hv_MaxGray, hv_MinArea, hv_MaxArea, ref hv_Score, ref hv_Row, ref hv_Column, ref hv_Angle, ref ho_SelectedRegions);
        }

        public void Find_Bolb_BU2(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_MinGray, HTuple hv_MaxGray, HTuple hv_MinArea, HTuple hv_MaxArea, ref HTuple hv_Score, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Pi, ref HObject ho_SelectedRegions)
        {
            select_blobs(hv_WindowHandle, ho_Image, ho_Region, hv_MinGray, hv_MaxGray, hv_MinArea, hv_MaxArea, ref hv_Score, ref hv_Row, ref hv_Column, ref hv_Pi, ref ho_SelectedRegions);
        }

        // The smallest enclosing rotated rectangle of the region: its corners (X row, Y column; for
        // Phi 0 top left, top right, bottom right, bottom left), the angle of its long side and the
        // region's orientation in degrees, and its centre.
        public void Rec_Position(HWindow hv_WindowHandle, HObject ho_SelectedRegions, ref HTuple hv_Out_X1, ref HTuple hv_Out_Y1, ref HTuple hv_Out_X2, ref HTuple hv_Out_Y2, ref HTuple hv_Out_X3, ref HTuple hv_Out_Y3, ref HTuple hv_Out_X4, ref HTuple hv_Out_Y4, ref HTuple hv_Out1_AngleDeg, ref HTuple hv_Out2_AngleDeg, ref HTuple hv_Out_CoreRow, ref HTuple hv_Out_CoreColumn)
        {
            HTuple hv_Row, hv_Column, hv_Phi, hv_Length1, hv_Length2, hv_Cos, hv_Sin, hv_Orientation;
            HOperatorSet.SmallestRectangle2(ho_SelectedRegions, out hv_Row, out hv_Column, out hv_Phi, out hv_Length1, out hv_Length2);
            HOperatorSet.OrientationRegion(ho_SelectedRegions, out hv_Orientation);
            HOperatorSet.TupleCos(hv_Phi, out hv_Cos);
            HOperatorSet.TupleSin(hv_Phi, out hv_Sin);
            hv_Out_X1 = hv_Row + hv_Length1 * hv_Sin - hv_Length2 * hv_Cos;
            hv_Out_Y1 = hv_Column - hv_Length1 * hv_Cos - hv_Length2 * hv_Sin;
            hv_Out_X2 = hv_Row - hv_Length1 * hv_Sin - hv_Length2 * hv_Cos;
            hv_Out_Y2 = hv_Column + hv_Length1 * hv_Cos - hv_Length2 * hv_Sin;
            hv_Out_X3 = hv_Row - hv_Length1 * hv_Sin + hv_Length2 * hv_Cos;
            hv_Out_Y3 = hv_Column + hv_Length1 * hv_Cos + hv_Length2 * hv_Sin;
            hv_Out_X4 = hv_Row + hv_Length1 * hv_Sin + hv_Length2 * hv_Cos;
            hv_Out_Y4 = hv_Column - hv_Length1 * hv_Cos + hv_Length2 * hv_Sin;
            hv_Out1_AngleDeg = hv_Phi.TupleDeg();
            hv_Out2_AngleDeg = hv_Orientation.TupleDeg();
            hv_Out_CoreRow = hv_Row;
            hv_Out_CoreColumn = hv_Column;
        }

        // The image point on the plane z=0 of the camera pose, in millimetres.
        public void ImagePoints_ToWorld_Plane(HTuple hv_CameraParameters, HTuple hv_CameraPose, HTuple hv_Row, HTuple hv_Column, ref double X, ref double Y)
        {
            HTuple hv_X, hv_Y;
            HOperatorSet.ImagePointsToWorldPlane(hv_CameraParameters, hv_CameraPose, hv_Row, hv_Column, "mm", out hv_X, out hv_Y);
            X = hv_X.D;
            Y = hv_Y.D;
        }
    }
}

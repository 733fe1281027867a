// The base class's HALCON procedures for shape and NCC matching.
using System;
using System.Collections.Generic;
using HalconDotNet;

namespace ImageControClass
{
    public partial class ImageControCs
    {
        // shape and NCC matching; the tools keep their angle ranges in degrees

        // Shows the model's contours at each found pose.
        void disp_matching_contours(HWindow hv_WindowHandle, HTuple hv_ModelID, HTuple hv_Row, HTuple hv_Column, HTuple hv_Angle)
        {
            HObject ho_ModelContours, ho_ContoursAffineTrans;
            HTuple hv_HomMat2D;
            HOperatorSet.GetShapeModelContours(out ho_ModelContours, hv_ModelID, 1);
            HOperatorSet.SetColor(hv_WindowHandle, "green");
            for (int hv_I = 0; hv_I < hv_Row.Length; hv_I++)
            {
                HOperatorSet.VectorAngleToRigid(0, 0, 0, hv_Row[hv_I], hv_Column[hv_I], hv_Angle[hv_I], out hv_HomMat2D);
                HOperatorSet.AffineTransContourXld(ho_ModelContours, out ho_ContoursAffineTrans, hv_HomMat2D);
                HOperatorSet.DispObj(ho_ContoursAffineTrans, hv_WindowHandle);
            }
        }

        // The matches of the shape model whose origin lies in the region, best first, with a score of at least 0.5
        // (the callers judge the tool's own limit); NumMatches 0 gives all.
        void find_shape_model_region(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, HTuple hv_ModelID, HTuple hv_NumMatches, out HTuple hv_Row, out HTuple hv_Column, out HTuple hv_Angle, out HTuple hv_Score)
        {
            HObject ho_ImageReduced;
            HOperatorSet.ReduceDomain(ho_Image, ho_Region, out ho_ImageReduced);
            HOperatorSet.FindShapeModel(ho_ImageReduced, hv_ModelID, hv_AngleStart.TupleRad(), hv_AngleExtent.TupleRad(), 0.5, hv_NumMatches, 0.5, "least_squares", 0, 0.9, out hv_Row, out hv_Column, out hv_Angle, out hv_Score);
            disp_matching_contours(hv_WindowHandle, hv_ModelID, hv_Row, hv_Column, hv_Angle);
            ho_ImageReduced.Dispose();
        }

        // The best match, or row, column, angle and score 0 when nothing is found.
        void find_shape_model_best(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, HTuple hv_ModelID, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            find_shape_model_region(hv_WindowHandle, ho_Image, ho_Region, hv_AngleStart, hv_AngleExtent, hv_ModelID, 1, out hv_Row, out hv_Column, out hv_Angle, out hv_Score);
            if (hv_Score.Length == 0)
            {
                hv_Row = 0; hv_Column = 0; hv_Angle = 0; hv_Score = 0;
            }
        }

        // A shape model from the region's border; its origin is the centre of the region's enclosing rectangle.
        public void CreateShapeModeXLD(HWindow hv_WindowHandle, HObject ho_Location_Union_Region_Thresold, HTuple hv_AngleStart, HTuple hv_AngleExtent, ref HTuple hv_ModelID)
        {
            HObject ho_Contours;
            HOperatorSet.GenContourRegionXld(ho_Location_Union_Region_Thresold, out ho_Contours, "border");
            HOperatorSet.CreateShapeModelXld(ho_Contours, "auto", hv_AngleStart.TupleRad(), hv_AngleExtent.TupleRad(), "auto", "auto", "ignore_local_polarity", 5, out hv_ModelID);
            HOperatorSet.SetColor(hv_WindowHandle, "green");
            HOperatorSet.DispObj(ho_Contours, hv_WindowHandle);
            ho_Contours.Dispose();
        }

        // A shape model from the image's edges inside the region; its origin is the region's centre of gravity.
        public void CreateShapeMode3H(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, ref HTuple hv_ModelID)
        {
            HObject ho_ImageReduced;
            HTuple hv_Area, hv_Row, hv_Column;
            HOperatorSet.ReduceDomain(ho_Image, ho_Region, out ho_ImageReduced);
            HOperatorSet.CreateShapeModel(ho_ImageReduced, "auto", hv_AngleStart.TupleRad(), hv_AngleExtent.TupleRad(), "auto", "auto", "use_polarity", 30, 10, out hv_ModelID);
            HOperatorSet.AreaCenter(ho_Region, out hv_Area, out hv_Row, out hv_Column);
            disp_matching_contours(hv_WindowHandle, hv_ModelID, hv_Row, hv_Column, 0);
            ho_ImageReduced.Dispose();
        }

        public void FindShapeModelOut(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, HTuple hv_ModelID, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            find_shape_model_best(hv_WindowHandle, ho_Image, ho_Region, hv_AngleStart, hv_AngleExtent, hv_ModelID, ref hv_Row, ref hv_Column, ref hv_Angle, ref hv_Score);
        }

        // Searches the reduced image's domain (the template's rectangle right after teaching).
        public void FindShapeModelOut_xx(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_ImageReduced, HTuple hv_AngleStart, HTuple hv_AngleExtent, ref HTuple hv_ModelID, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            find_shape_model_best(hv_WindowHandle, ho_Image, ho_ImageReduced, hv_AngleStart, hv_AngleExtent, hv_ModelID, ref hv_Row, ref hv_Column, ref hv_Angle, ref hv_Score);
        }

        // Searches a region moved with a reference tool, and shows that region.
        public void FindShapeModelOut_3(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, HTuple hv_ModelID, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            disp_region(hv_WindowHandle, ho_Region, "blue");
            find_shape_model_best(hv_WindowHandle, ho_Image, ho_Region, hv_AngleStart, hv_AngleExtent, hv_ModelID, ref hv_Row, ref hv_Column, ref hv_Angle, ref hv_Score);
        }

        // Every match, best first; empty tuples when nothing is found.
        public void FindShapeModelOut_Count(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, HTuple hv_ModelID, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            find_shape_model_region(hv_WindowHandle, ho_Image, ho_Region, hv_AngleStart, hv_AngleExtent, hv_ModelID, 0, out hv_Row, out hv_Column, out hv_Angle, out hv_Score);
        }

        public void FindShapeModelOut_Count_num1(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, HTuple hv_ModelID, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            disp_region(hv_WindowHandle, ho_Region, "blue");
            find_shape_model_best(hv_WindowHandle, ho_Image, ho_Region, hv_AngleStart, hv_AngleExtent, hv_ModelID, ref hv_Row, ref hv_Column, ref hv_Angle, ref hv_Score);
        }

        // The region's enclosing axis-parallel rectangle: its centre is the origin of a model made by CreateShapeModeXLD.
        public void Shape_Trans_Region_Affine(HWindow hv_WindowHandle, HObject ho_Location_Union_Region_Thresold, ref HObject ho_Location_Region3)
        {
            HTuple hv_Row1, hv_Column1, hv_Row2, hv_Column2;
            HOperatorSet.SmallestRectangle1(ho_Location_Union_Region_Thresold, out hv_Row1, out hv_Column1, out hv_Row2, out hv_Column2);
            HOperatorSet.GenRectangle1(out ho_Location_Region3, hv_Row1, hv_Column1, hv_Row2, hv_Column2);
            disp_region(hv_WindowHandle, ho_Location_Region3, "blue");
        }

        // An NCC model of the image's grey values inside the region; its origin is the region's centre of gravity.
        public void Create_Ncc_ModelH(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region_ModelID, HTuple hv_AngleStart, HTuple hv_AngleExtent, ref HTuple hv_ModelID)
        {
            HObject ho_ImageReduced;
            HOperatorSet.ReduceDomain(ho_Image, ho_Region_ModelID, out ho_ImageReduced);
            HOperatorSet.CreateNccModel(ho_ImageReduced, "auto", hv_AngleStart.TupleRad(), hv_AngleExtent.TupleRad(), "auto", "use_polarity", out hv_ModelID);
            disp_region(hv_WindowHandle, ho_Region_ModelID, "green");
            ho_ImageReduced.Dispose();
        }

        // The best match in the region at or above the minimum score, or row, column, angle and score 0.
        public void Find_Ncc_ModelOut(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_AngleStart, HTuple hv_AngleExtent, HTuple hv_ModelID, HTuple hv_Set_Test_Scores, ref HTuple hv_Row, ref HTuple hv_Column, ref HTuple hv_Angle, ref HTuple hv_Score)
        {
            HObject ho_ImageReduced, ho_ModelRegion, ho_RegionAffineTrans;
            HTuple hv_HomMat2D;
            HOperatorSet.ReduceDomain(ho_Image, ho_Region, out ho_ImageReduced);
            HOperatorSet.FindNccModel(ho_ImageReduced, hv_ModelID, hv_AngleStart.TupleRad(), hv_AngleExtent.TupleRad(), hv_Set_Test_Scores, 1, 0.5, "true", 0, out hv_Row, out hv_Column, out hv_Angle, out hv_Score);
            ho_ImageReduced.Dispose();
            if (hv_Score.Length == 0)
            {
                hv_Row = 0; hv_Column = 0; hv_Angle = 0; hv_Score = 0;
                return;
            }
            HOperatorSet.GetNccModelRegion(out ho_ModelRegion, hv_ModelID);
            HOperatorSet.VectorAngleToRigid(0, 0, 0, hv_Row, hv_Column, hv_Angle, out hv_HomMat2D);
            HOperatorSet.AffineTransRegion(ho_ModelRegion, out ho_RegionAffineTrans, hv_HomMat2D, "nearest_neighbor");
            disp_region(hv_WindowHandle, ho_RegionAffineTrans, "green");
        }

        // The centre of the line between two marks and its orientation (radians).
        public void line_position_Alage(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_Row1, HTuple hv_Column1, HTuple hv_Row2, HTuple hv_Column2, ref HTuple hv_RowCenter, ref HTuple hv_ColCenter, ref HTuple hv_Angle)
        {
            HObject ho_Line;
            hv_RowCenter = (hv_Row1 + hv_Row2) / 2.0;
            hv_ColCenter = (hv_Column1 + hv_Column2) / 2.0;
            HOperatorSet.LineOrientation(hv_Row1, hv_Column1, hv_Row2, hv_Column2, out hv_Angle);
            HOperatorSet.GenContourPolygonXld(out ho_Line, hv_Row1.TupleConcat(hv_Row2), hv_Column1.TupleConcat(hv_Column2));
            HOperatorSet.SetColor(hv_WindowHandle, "green");
            HOperatorSet.DispObj(ho_Line, hv_WindowHandle);
        }

        // The distances between two points along the column axis (DXY) and the row axis (DXY1), times K.
        public void Distance_PP(HWindow hv_WindowHandle, HTuple hv_Row, HTuple hv_Column, HTuple hv_Row2, HTuple hv_Column2, HTuple hv_K, ref HTuple hv_DXY, ref HTuple hv_DXY1)
        {
            HTuple hv_DistanceX, hv_DistanceY;
            HOperatorSet.DistancePp(hv_Row, hv_Column, hv_Row, hv_Column2, out hv_DistanceX);
            HOperatorSet.DistancePp(hv_Row, hv_Column, hv_Row2, hv_Column, out hv_DistanceY);
            hv_DXY = hv_DistanceX * hv_K;
            hv_DXY1 = hv_DistanceY * hv_K;
        }

        // The circle fitted through the points.
        public void R_Circle(HWindow hv_WindowHandle, HTuple hv_ROWS, HTuple hv_COWS, ref HTuple hv_RowCenter, ref HTuple hv_ColCenter, ref HTuple hv_Radius)
        {
            HObject ho_Contour, ho_Circle;
            HTuple hv_StartPhi, hv_EndPhi, hv_PointOrder;
            HOperatorSet.GenContourPolygonXld(out ho_Contour, hv_ROWS, hv_COWS);
            HOperatorSet.FitCircleContourXld(ho_Contour, "algebraic", -1, 0, 0, 3, 2, out hv_RowCenter, out hv_ColCenter, out hv_Radius, out hv_StartPhi, out hv_EndPhi, out hv_PointOrder);
            HOperatorSet.GenCircle(out ho_Circle, hv_RowCenter, hv_ColCenter, hv_Radius);
            disp_region(hv_WindowHandle, ho_Circle, "green");
        }

        // The angle of the line from the first to the second point against the column axis, in degrees.
        public void Calculating_Angle(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_Row, HTuple hv_Column, HTuple hv_Row2, HTuple hv_Column2, ref HTuple hv_AngleDeg)
        {
            HTuple hv_Angle;
            HOperatorSet.AngleLx(hv_Row, hv_Column, hv_Row2, hv_Column2, out hv_Angle);
            hv_AngleDeg = hv_Angle.TupleDeg();
        }
    }
}

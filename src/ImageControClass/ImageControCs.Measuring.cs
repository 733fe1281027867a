// The base class's HALCON procedures for measuring: measure pairs, the metrology centre and 2D distances.
using System;
using System.Collections.Generic;
using System.Linq;
using HalconDotNet;

namespace ImageControClass
{
    public partial class ImageControCs
    {
        // The station's metrology model: each centre or 2D tool is one object in it, so an alignment moves
        // them all with the part.
        HTuple hv_MetrologyModel = new HTuple();

        // Edge pairs in a measure rectangle along the region's main axis; their widths, scaled by K.
        // The measure is made from the region each time, so the handle passed in is not used.
        public void Measure_Pairs(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_MeasureHandle, HTuple hv_Sigma, HTuple hv_Threshold, HTuple hv_Transition, HTuple hv_Select, HObject ho_Region, HTuple hv_K, ref List<double> Distances)
        {
            HTuple hv_Width, hv_Height, hv_Row, hv_Column, hv_Phi, hv_Length1, hv_Length2;
            HTuple hv_RowEdgeFirst, hv_ColumnEdgeFirst, hv_AmplitudeFirst, hv_RowEdgeSecond, hv_ColumnEdgeSecond, hv_AmplitudeSecond;
            HTuple hv_IntraDistance, hv_InterDistance;
            // The measure handle is built from the image size, so the same region on a larger or
            // smaller image gives a handle for that image.
            HOperatorSet.GetImageSize(ho_Image, out hv_Width, out hv_Height);
            // SmallestRectangle2 gives the region's centre, main-axis angle Phi and half lengths,
            // so the measure runs along the region's longest side whatever its rotation.
            HOperatorSet.SmallestRectangle2(ho_Region, out hv_Row, out hv_Column, out hv_Phi, out hv_Length1, out hv_Length2);
            // The handle passed in is overwritten here, so a caller's handle comes back replaced
            // by this one.
            HOperatorSet.GenMeasureRectangle2(hv_Row, hv_Column, hv_Phi, hv_Length1, hv_Length2, hv_Width, hv_Height, "bilinear", out hv_MeasureHandle);
            HOperatorSet.MeasurePairs(ho_Image, hv_MeasureHandle, hv_Sigma, hv_Threshold, hv_Transition, hv_Select, out hv_RowEdgeFirst, out hv_ColumnEdgeFirst,
                out hv_AmplitudeFirst, out hv_RowEdgeSecond, out hv_ColumnEdgeSecond, out hv_AmplitudeSecond, out hv_IntraDistance, out hv_InterDistance);
            // The handle is closed as soon as the edges are read; nothing from it is kept between
            // calls.
            HOperatorSet.CloseMeasure(hv_MeasureHandle);
            disp_region(hv_WindowHandle, ho_Region, "green");
            // A new list replaces the caller's, so when no edge pair is found Distances comes back
            // empty.
            Distances = new List<double>();
            for (int hv_Index = 0; hv_Index < hv_IntraDistance.Length; hv_Index++)
            {
                // IntraDistance is the pixel distance between the two edges of one pair; with K as
                // a unit per pixel, 25 pixels times K 0.02 gives 0.50.
                double hv_Distance = hv_IntraDistance[hv_Index].D * hv_K.D;
                Distances.Add(hv_Distance);
                // Each width is written at its pair's first edge, rounded to two decimals.
                disp_message(hv_WindowHandle, hv_Distance.ToString("0.00"), "image", hv_RowEdgeFirst[hv_Index], hv_ColumnEdgeFirst[hv_Index], "green", "false");
            }
        }

        /// <summary>
        /// Creates the shared model only on the first call, when the tuple is still empty, and then
        /// sets the model's image size to this image on every call, so the objects added next are
        /// prepared for it.
        /// </summary>
        void metrology_model_for(HObject ho_Image)
        {
            HTuple hv_Width, hv_Height;
            if (hv_MetrologyModel.Length == 0)
                HOperatorSet.CreateMetrologyModel(out hv_MetrologyModel);
            HOperatorSet.GetImageSize(ho_Image, out hv_Width, out hv_Height);
            HOperatorSet.SetMetrologyModelImageSize(hv_MetrologyModel, hv_Width, hv_Height);
        }

        // A rectangle that the user draws becomes a metrology object of the model.
        public void Create_Measurementcenter2(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_MeasureLength1, HTuple hv_MeasureLength2, HTuple hv_MeasureSigma, HTuple hv_MeasureThreshold, out HTuple hv_MetrologyHandle, out HTuple hv_ArrayMetro1)
        {
            HTuple hv_Row, hv_Column, hv_Phi, hv_Length1, hv_Length2;
            HObject ho_Rectangle;
            // The image is shown before the drawing call, which waits until the user finishes the
            // rectangle, so the user draws over the current picture.
            HOperatorSet.DispObj(ho_Image, hv_WindowHandle);
            HOperatorSet.DrawRectangle2(hv_WindowHandle, out hv_Row, out hv_Column, out hv_Phi, out hv_Length1, out hv_Length2);
            // The model has to exist before an object can be added to it, so this call must come
            // before AddMetrologyObjectRectangle2Measure.
            metrology_model_for(ho_Image);
            // The two empty tuples pass no generic parameters, so the remaining measure settings
            // keep their defaults; ArrayMetro1 receives the new object's index in the model.
            HOperatorSet.AddMetrologyObjectRectangle2Measure(hv_MetrologyModel, hv_Row, hv_Column, hv_Phi, hv_Length1, hv_Length2,
                hv_MeasureLength1, hv_MeasureLength2, hv_MeasureSigma, hv_MeasureThreshold, new HTuple(), new HTuple(), out hv_ArrayMetro1);
            HOperatorSet.GenRectangle2(out ho_Rectangle, hv_Row, hv_Column, hv_Phi, hv_Length1, hv_Length2);
            disp_region(hv_WindowHandle, ho_Rectangle, "green");
            // The returned handle is the shared model itself, so the rectangles and lines from
            // both draw methods are objects of one model.
            hv_MetrologyHandle = hv_MetrologyModel;
        }

        // A line that the user draws becomes a metrology object of the model.
        public void Create_Measurementcenter3(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_MeasureLength1, HTuple hv_MeasureLength2, HTuple hv_MeasureSigma, HTuple hv_MeasureThreshold, out HTuple hv_MetrologyHandle, out HTuple hv_ArrayMetro1)
        {
            HTuple hv_Row1, hv_Column1, hv_Row2, hv_Column2;
            HOperatorSet.DispObj(ho_Image, hv_WindowHandle);
            HOperatorSet.DrawLine(hv_WindowHandle, out hv_Row1, out hv_Column1, out hv_Row2, out hv_Column2);
            metrology_model_for(ho_Image);
            // Same as for the rectangle: the line is added to the shared model and its index is
            // returned in ArrayMetro1.
            HOperatorSet.AddMetrologyObjectLineMeasure(hv_MetrologyModel, hv_Row1, hv_Column1, hv_Row2, hv_Column2,
                hv_MeasureLength1, hv_MeasureLength2, hv_MeasureSigma, hv_MeasureThreshold, new HTuple(), new HTuple(), out hv_ArrayMetro1);
            hv_MetrologyHandle = hv_MetrologyModel;
        }

        // Gives the metrology object hv_ArrayMetro1 of the model hv_MetrologyHandle new measure parameters.
        public void Create_Measurementcenter2_Ref(HTuple hv_Select_positive_negative, HTuple hv_Select_bicubic_bilinear_nearest_neighbor, HTuple hv_num_measures, HTuple hv_MeasureLength1, HTuple hv_MeasureLength2, HTuple hv_MeasureSigma, HTuple hv_MeasureThreshold, HTuple hv_measure_select, ref HTuple hv_MetrologyHandle, ref HTuple hv_ArrayMetro1)
        {
            // Names and values are paired by position, so the values below must follow this order;
            // an argument holding more than one value would shift every later pair.
            HTuple hv_ParamNames = new HTuple("measure_length1", "measure_length2", "measure_sigma", "measure_threshold",
                "measure_transition", "measure_interpolation", "num_measures", "measure_select");
            HTuple hv_ParamValues = hv_MeasureLength1.TupleConcat(hv_MeasureLength2).TupleConcat(hv_MeasureSigma).TupleConcat(hv_MeasureThreshold)
                .TupleConcat(hv_Select_positive_negative).TupleConcat(hv_Select_bicubic_bilinear_nearest_neighbor).TupleConcat(hv_num_measures).TupleConcat(hv_measure_select);
            HOperatorSet.SetMetrologyObjectParam(hv_MetrologyHandle, hv_ArrayMetro1, hv_ParamNames, hv_ParamValues);
        }

        // The centre of the reference region becomes the model's reference system.
        public void Measurementcenter_SetMetrologyModelParam(HObject ho_RefRegion, out HTuple hv_MetrologyHandle)
        {
            HTuple hv_Area, hv_Row, hv_Column;
            // AreaCenter gives the reference region's centre of gravity, which becomes the
            // reference origin at angle 0; later alignments are measured from this point.
            HOperatorSet.AreaCenter(ho_RefRegion, out hv_Area, out hv_Row, out hv_Column);
            HOperatorSet.SetMetrologyModelParam(hv_MetrologyModel, "reference_system", hv_Row.TupleConcat(hv_Column).TupleConcat(0));
            hv_MetrologyHandle = hv_MetrologyModel;
        }

        // Moves the model's reference system to the found pose of the part.
        public void Measurementcenter_AlignMetrologyModel(HTuple hv_Row, HTuple hv_Column, HTuple hv_Angle, out HTuple hv_MetrologyHandle)
        {
            // Every object of the model moves by the offset and rotation of the found pose from
            // the reference system, so the measures follow the part; the angle is in radians, as
            // the matching methods return it.
            HOperatorSet.AlignMetrologyModel(hv_MetrologyModel, hv_Row, hv_Column, hv_Angle);
            hv_MetrologyHandle = hv_MetrologyModel;
        }

        // The fitted rectangle's corners, centre and angle (degrees; Angle2 in radians), in world coordinates
        // when Set_Calibration is 1. Throws when no rectangle was found.
        public void MeasurementCcenter(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_CameraParameters, HTuple hv_CameraPose, HTuple hv_Set_Calibration, HTuple hv_MetrologyHandle, HTuple hv_ArrayMetro1, out List<double> Rows, out List<double> Columns, out double RowCenter, out double ColumnCenter, out double Angle, out double Angle2)
        {
            HTuple hv_Parameter, hv_Row, hv_Column;
            HObject ho_Contours, ho_Rectangle;
            // Applying runs every object of the model, but only the object ArrayMetro1 is read
            // below.
            HOperatorSet.ApplyMetrologyModel(ho_Image, hv_MetrologyHandle);
            // For a rectangle object all_param gives row, column, phi, length1 and length2, the
            // five values the check below requires.
            HOperatorSet.GetMetrologyObjectResult(hv_MetrologyHandle, hv_ArrayMetro1, "all", "result_type", "all_param", out hv_Parameter);
            // The measure regions are shown in yellow before the check, so they stay visible even
            // when no rectangle was fitted.
            HOperatorSet.GetMetrologyObjectMeasures(out ho_Contours, hv_MetrologyHandle, hv_ArrayMetro1, "all", out hv_Row, out hv_Column);
            disp_region(hv_WindowHandle, ho_Contours, "yellow");
            if (hv_Parameter.Length < 5)
                throw new HalconException("no rectangle found");
            double hv_RowC = hv_Parameter[0].D, hv_ColumnC = hv_Parameter[1].D, hv_Phi = hv_Parameter[2].D, hv_Length1 = hv_Parameter[3].D, hv_Length2 = hv_Parameter[4].D;
            HOperatorSet.GenRectangle2(out ho_Rectangle, hv_RowC, hv_ColumnC, hv_Phi, hv_Length1, hv_Length2);
            disp_region(hv_WindowHandle, ho_Rectangle, "green");
            // The sign pairs pick the four corners in turn; with Phi 0, centre (100, 200), Length1
            // 10 and Length2 5, index 0 gives row 95, column 190 and index 2 gives row 105, column
            // 210.
            double[] hv_Sign1 = { -1, 1, 1, -1 }, hv_Sign2 = { -1, -1, 1, 1 };
            Rows = new List<double>();
            Columns = new List<double>();
            // Five passes: indexes 0 to 3 are the corners and index 4 keeps the unmoved centre, so
            // the centre is converted to world coordinates the same way as the corners.
            for (int hv_Index = 0; hv_Index <= 4; hv_Index++)
            {
                double hv_RowP = hv_RowC, hv_ColumnP = hv_ColumnC;
                if (hv_Index < 4)
                {
                    hv_RowP += -hv_Sign1[hv_Index] * hv_Length1 * Math.Sin(hv_Phi) + hv_Sign2[hv_Index] * hv_Length2 * Math.Cos(hv_Phi);
                    hv_ColumnP += hv_Sign1[hv_Index] * hv_Length1 * Math.Cos(hv_Phi) + hv_Sign2[hv_Index] * hv_Length2 * Math.Sin(hv_Phi);
                }
                // When Set_Calibration is 1, each point goes to ImagePoints_ToWorld_Plane, which
                // writes its result back by ref into the same two variables.
                if (hv_Set_Calibration.I == 1)
                    ImagePoints_ToWorld_Plane(hv_CameraParameters, hv_CameraPose, hv_RowP, hv_ColumnP, ref hv_RowP, ref hv_ColumnP);
                Rows.Add(hv_RowP);
                Columns.Add(hv_ColumnP);
            }
            // The centre is taken from the fifth entry and removed, leaving four corners in each
            // list.
            RowCenter = Rows[4];
            ColumnCenter = Columns[4];
            Rows.RemoveAt(4);
            Columns.RemoveAt(4);
            // Angle is Phi in degrees, for example 0.5236 rad gives 30.00, while Angle2 keeps the
            // radians.
            Angle = hv_Phi * 180.0 / Math.PI;
            Angle2 = hv_Phi;
            // The label sits at the fitted centre in the image but shows the values after any
            // world conversion.
            disp_message(hv_WindowHandle, RowCenter.ToString("0.00") + ", " + ColumnCenter.ToString("0.00") + ", " + Angle.ToString("0.00"), "image", hv_RowC, hv_ColumnC, "green", "false");
        }

        // The fitted line (begin row, column, end row, column) and the mean of its edge points. Throws when
        // no line was found.
        public void Metrology_object_measures2D(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_MetrologyHandle, HTuple hv_ArrayMetro1, out HTuple hv_MetParameter, out double Array_Average_Row, out double Array_Average_Cow)
        {
            HTuple hv_Row, hv_Column;
            HObject ho_Contours;
            HOperatorSet.ApplyMetrologyModel(ho_Image, hv_MetrologyHandle);
            HOperatorSet.GetMetrologyObjectMeasures(out ho_Contours, hv_MetrologyHandle, hv_ArrayMetro1, "all", out hv_Row, out hv_Column);
            // For a line object all_param gives begin row, begin column, end row and end column,
            // hence the check for four values.
            HOperatorSet.GetMetrologyObjectResult(hv_MetrologyHandle, hv_ArrayMetro1, "all", "result_type", "all_param", out hv_MetParameter);
            disp_region(hv_WindowHandle, ho_Contours, "yellow");
            if (hv_MetParameter.Length < 4)
                throw new HalconException("no line found");
            // The average is taken over the measured edge points, not over the fitted line's end
            // points.
            Array_Average_Row = hv_Row.ToDArr().Average();
            Array_Average_Cow = hv_Column.ToDArr().Average();
            disp_message(hv_WindowHandle, Array_Average_Row.ToString("0.00") + ", " + Array_Average_Cow.ToString("0.00"), "image", Array_Average_Row, Array_Average_Cow, "green", "false");
        }

        // The distance from Line1's first point to Line2, scaled by K; NG (true) outside the limits.
        public void Distance_Sl_2D(HWindow hv_WindowHandle, HTuple hv_Line1, HTuple hv_Line2, HTuple hv_Index, HTuple hv_TextRow, HTuple hv_TextColumn, HTuple hv_K, HTuple hv_LowerLimit, HTuple hv_UpperLimit, ref HTuple hv_Distance, ref bool Test_OK_NG)
        {
            HTuple hv_DistancePl;
            // The distance is from Line1's begin point to the infinite line through Line2's two
            // points, so Line2's end points do not bound it.
            HOperatorSet.DistancePl(hv_Line1[0], hv_Line1[1], hv_Line2[0], hv_Line2[1], hv_Line2[2], hv_Line2[3], out hv_DistancePl);
            hv_Distance = hv_DistancePl * hv_K;
            // The limits are inclusive: with limits 1.00 and 1.50, a distance of 1.20 gives false
            // (OK) and 1.60 gives true (NG).
            Test_OK_NG = hv_Distance.D < hv_LowerLimit.D || hv_Distance.D > hv_UpperLimit.D;
            // The text is placed in window coordinates, so it stays put when the image is zoomed
            // or moved; red marks NG.
            disp_message(hv_WindowHandle, "D" + hv_Index.I + ": " + hv_Distance.D.ToString("0.00"), "window", hv_TextRow, hv_TextColumn, Test_OK_NG ? "red" : "green", "false");
        }
    }
}

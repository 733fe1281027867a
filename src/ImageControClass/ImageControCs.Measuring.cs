// The base class's HALCON procedures for measuring: measure pairs, the metrology centre and 2D distances.
using System;
using System.Collections.Generic;
using HalconDotNet;

namespace ImageControClass
{
    public partial class ImageControCs
    {
        public void Measure_Pairs(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_MeasureHandle, HTuple hv_Sigma, HTuple hv_Threshold, HTuple hv_Transition, HTuple hv_Select, HObject ho_Region, HTuple hv_K, ref List<double> Distances)
        {
            throw new NotImplementedException();
        }

        public void Create_Measurementcenter2(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_MeasureLength1, HTuple hv_MeasureLength2, HTuple hv_MeasureSigma, HTuple hv_MeasureThreshold, out HTuple hv_MetrologyHandle, out HTuple hv_ArrayMetro1)
        {
            throw new NotImplementedException();
        }

        public void Create_Measurementcenter3(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_MeasureLength1, HTuple hv_MeasureLength2, HTuple hv_MeasureSigma, HTuple hv_MeasureThreshold, out HTuple hv_MetrologyHandle, out HTuple hv_ArrayMetro1)
        {
            throw new NotImplementedException();
        }

        public void Create_Measurementcenter2_Ref(HTuple hv_Select_positive_negative, HTuple hv_Select_bicubic_bilinear_nearest_neighbor, HTuple hv_num_measures, HTuple hv_MeasureLength1, HTuple hv_MeasureLength2, HTuple hv_MeasureSigma, HTuple hv_MeasureThreshold, HTuple hv_measure_select, out HTuple hv_MetrologyHandle, out HTuple hv_ArrayMetro1)
        {
            throw new NotImplementedException();
        }

        public void Measurementcenter_SetMetrologyModelParam(HObject ho_RefRegion, out HTuple hv_MetrologyHandle)
        {
            throw new NotImplementedException();
        }

        public void Measurementcenter_AlignMetrologyModel(HTuple hv_Row, HTuple hv_Column, HTuple hv_Angle, out HTuple hv_MetrologyHandle)
        {
            throw new NotImplementedException();
        }

        public void MeasurementCcenter(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_CameraParameters, HTuple hv_CameraPose, HTuple hv_Set_Calibration, HTuple hv_MetrologyHandle, HTuple hv_ArrayMetro1, out List<double> Rows, out List<double> Columns, out double RowCenter, out double ColumnCenter, out double Angle, out double Angle2)
        {
            throw new NotImplementedException();
        }

        public void Metrology_object_measures2D(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_MetrologyHandle, HTuple hv_ArrayMetro1, out HTuple hv_MetParameter, out double Array_Average_Row, out double Array_Average_Cow)
        {
            throw new NotImplementedException();
        }

        public void Distance_Sl_2D(HWindow hv_WindowHandle, HTuple hv_Line1, HTuple hv_Line2, HTuple hv_Index, HTuple hv_TextRow, HTuple hv_TextColumn, HTuple hv_K, HTuple hv_LowerLimit, HTuple hv_UpperLimit, ref HTuple hv_Distance, ref bool Test_OK_NG)
        {
            throw new NotImplementedException();
        }
    }
}

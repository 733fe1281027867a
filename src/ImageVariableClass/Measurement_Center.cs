/*
 * Per-tool metrology handles and caliper settings (lengths, sigma and threshold) are kept in
 * parallel lists indexed by tool. The single hv_MetrologyHandle, hv_ArrayMetro1 and caliper
 * options hold one shared working set, and the per-slot arrays of length Slots.Size hold per-tool
 * results and average positions. The Out_ fields are one shared result: a centre, two angles and
 * four corner points.
 */
using System.Collections.Generic;
using HalconDotNet;

namespace ImageVariableClass
{
    // Metrology (measuring centre) tools: per-tool handles and caliper settings, last and per-tool results.
    public class Measurement_Center
    {
        public int Count_Tool = 0;
        public int Select_Tool = 0;
        public List<string> List_Set_Name = new List<string>();
        public List<HTuple> List_hv_MetrologyHandle = new List<HTuple>();
        public List<HTuple> List_hv_ArrayMetro1 = new List<HTuple>();
        public List<HTuple> List_MeasureLength1 = new List<HTuple>();
        public List<HTuple> List_MeasureLength2 = new List<HTuple>();
        public List<HTuple> List_MeasureSigma = new List<HTuple>();
        public List<HTuple> List_MeasureThreshold = new List<HTuple>();

        /// <summary>
        /// These defaults select all edge polarities, bilinear interpolation, 10 measures and all
        /// results.
        /// </summary>
        public HTuple Select_positive_negative = new HTuple("all");
        public HTuple Select_bicubic_bilinear_nearest_neighbor = new HTuple("bilinear");
        public HTuple num_measures = new HTuple(10);
        public HTuple measure_select = new HTuple("all");
        public HTuple hv_MetrologyHandle = new HTuple();
        public HTuple hv_ArrayMetro1 = new HTuple();

        public bool[] Test_Ok_NG_Array = new bool[Slots.Size];
        public bool Test_Ok_NG = false;
        /// <summary>
        /// The per-slot parameter tuples and the average row and column arrays share the Slots.Size
        /// indexing of Test_Ok_NG_Array.
        /// </summary>
        public HTuple[] hv_MetParameter = Slots.Tuples();
        public double[] Array_Average_Row = new double[Slots.Size];
        public double[] Array_Average_Cow = new double[Slots.Size];

        /// <summary>
        /// These start at 0, so until they are written they read as a result at the origin.
        /// </summary>
        public double Out_Row_Center = 0;
        public double Out_Column_Center = 0;
        public double Out_Angle = 0;
        public double Out_Angle2 = 0;
        public double Out_Row1 = 0;
        public double Out_Row2 = 0;
        public double Out_Row3 = 0;
        public double Out_Row4 = 0;
        public double Out_Column1 = 0;
        public double Out_Column2 = 0;
        public double Out_Column3 = 0;
        public double Out_Column4 = 0;
    }
}

/*
 * Keeps blob-tool settings in parallel lists, one entry per tool, so index i of every List_ field
 * and of the two score lists describes tool i. Entries therefore have to be added and removed in
 * all of them together. Per-slot results live in fixed arrays of length Slots.Size. The single
 * Out_ and hv_Out_ fields hold one result set shared by all tools.
 */
using System.Collections.Generic;
using HalconDotNet;

namespace ImageVariableClass
{
    // Blob tools: per-tool regions, grey and feature ranges and score limits, per-tool and shared results.
    public class Bolb
    {
        public int Count_Tool = 0;
        public int Select_Tool = 0;
        public List<string> List_Set_Name = new List<string>();
        public List<HObject> List_Region = new List<HObject>();
        public List<int> List_Set_Standard = new List<int>();
        public List<int> List_Select_Standard = new List<int>();
        /// <summary>
        /// These are the per-tool score and its lower limit, at the same tool index as the other
        /// lists.
        /// </summary>
        public List<double> P_str_List_Set_Test_Scores = new List<double>();
        public List<double> P_str_List_Set_Test_Scores_Lowerlimit = new List<double>();
        public List<HTuple> List_Set_Gray_level_Min = new List<HTuple>();
        public List<HTuple> List_Set_Gray_level_Max = new List<HTuple>();
        public List<HTuple> List_Set_Features_Min = new List<HTuple>();
        public List<HTuple> List_Set_Features_Max = new List<HTuple>();
        public List<int> List_Set_Calculating_Angle = new List<int>();

        /// <summary>
        /// These arrays have a fixed length of Slots.Size, independent of Count_Tool, so a tool
        /// index used with them must stay below Slots.Size.
        /// </summary>
        public bool[] Test_Ok_NG_Array = new bool[Slots.Size];
        public double[] P_str_List_Out_Scores = new double[Slots.Size];
        public HTuple[] Out_hv_Row = Slots.Tuples();
        public HTuple[] Out_hv_Column = Slots.Tuples();
        public bool Test_Ok_NG = false;

        /// <summary>
        /// The rectangle and its region are shared by all blob tools rather than kept per tool.
        /// </summary>
        public HTuple Rectangle1 = new HTuple();
        public HObject Region_Rectangle = new HObject();
        public HTuple Out_Test_Scores = new HTuple();
        public HTuple Out_hv_Angle = new HTuple();
        public HObject Out_ho_SelectedRegions = new HObject();

        /// <summary>
        /// Four corner coordinates, three angles in degrees and a core position, all held as one
        /// shared result set.
        /// </summary>
        public HTuple hv_Out_X1 = new HTuple();
        public HTuple hv_Out_Y1 = new HTuple();
        public HTuple hv_Out_X2 = new HTuple();
        public HTuple hv_Out_Y2 = new HTuple();
        public HTuple hv_Out_X3 = new HTuple();
        public HTuple hv_Out_Y3 = new HTuple();
        public HTuple hv_Out_X4 = new HTuple();
        public HTuple hv_Out_Y4 = new HTuple();
        public HTuple hv_Out1_AngleDeg = new HTuple();
        public HTuple hv_Out2_AngleDeg = new HTuple();
        public HTuple hv_Out3_AngleDeg = new HTuple();
        public HTuple hv_Out_CoreRow = new HTuple();
        public HTuple hv_Out_CoreColumn = new HTuple();
    }
}

/*
 * Keeps NCC matching settings in parallel lists indexed by tool: search area, template rectangle,
 * region, model handle, angle range, score threshold, grey and feature ranges, and an integer per
 * tool. Results per slot use arrays of length Slots.Size, and Total_OK_NG_Results gives one
 * overall verdict. Drawing handles, a single model handle and the Out_ pose and score hold one
 * working set shared by all tools.
 */
using System.Collections.Generic;
using HalconDotNet;

namespace ImageVariableClass
{
    // Grey-value (NCC) matching tools: per-tool regions, models and limits, shared last results.
    public class Ncc_Matching
    {
        public int Count_Tool = 0;
        public int Select_Tool = 0;
        public List<string> List_Set_Name = new List<string>();
        public List<int> List_int_Set_OK = new List<int>();
        public List<mRectangle1> Location_Rec1_Area = new List<mRectangle1>();
        public List<mRectangle2> Location_Rec2_Template_num1 = new List<mRectangle2>();
        public List<HObject> List_Region = new List<HObject>();
        public List<HTuple> List_ModelID = new List<HTuple>();
        public List<HObject> P_str_List_Affine_Rectangle = new List<HObject>();
        /// <summary>
        /// The angle start and extent are per tool; HALCON matching operators take them in radians.
        /// </summary>
        public List<HTuple> List_Angle_Start = new List<HTuple>();
        public List<HTuple> List_Angle_Extent = new List<HTuple>();
        public List<double> List_Set_Test_Scores = new List<double>();
        public List<HTuple> List_Set_Gray_level_Min = new List<HTuple>();
        public List<HTuple> List_Set_Gray_level_Max = new List<HTuple>();
        public List<HTuple> List_Set_Features_Min = new List<HTuple>();
        public List<HTuple> List_Set_Features_Max = new List<HTuple>();
        public List<int> P_str_List_Location_Light_Aisle1 = new List<int>();

        /// <summary>
        /// Indexed by tool, so every tool index must stay below Slots.Size regardless of how many
        /// tools the lists hold.
        /// </summary>
        public bool[] Test_Ok_NG_Array = new bool[Slots.Size];
        public double[] List_Out_Scores = new double[Slots.Size];
        public bool Total_OK_NG_Results = false;

        public HTuple Rectangle1 = new HTuple();
        public HObject Region_Rectangle = new HObject();
        public HObject Region_Area = new HObject();
        public HObject Region_ModelID = new HObject();
        /// <summary>
        /// These are the drawing handles for the search area and the template while they are being
        /// edited; they are shared by all tools.
        /// </summary>
        public HTuple Location_Area_DrawID = new HTuple();
        public HTuple Location_Template_DrawID = new HTuple();
        public HTuple hv_ModelID = new HTuple();

        /// <summary>
        /// The pose and score of a single match, shared by all tools; the angle uses the radian
        /// convention of the matching operators.
        /// </summary>
        public HTuple Out_hv_Row = new HTuple();
        public HTuple Out_hv_Column = new HTuple();
        public HTuple Out_hv_Angle = new HTuple();
        public HTuple Out_Test_Scores = new HTuple();
    }
}

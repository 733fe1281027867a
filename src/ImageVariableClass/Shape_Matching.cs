/*
 * Holds the state of shape-matching location tools as public fields, with no methods, so callers
 * must keep everything consistent. Settings sit in growable lists: rectangles, model handles,
 * angle ranges, grey limits, exposure, light and mark coordinates. Per-slot results sit in arrays
 * of Slots.Size entries. The last single result and working geometry are plain fields that hold
 * one value set at a time.
 */
using System.Collections.Generic;
using HalconDotNet;

namespace ImageVariableClass
{
    // Location tools found by shape matching: per-tool settings and models, shared last results.
    public class Shape_Matching
    {
        /// <summary>
        /// No code here ties this count to the length of any list.
        /// </summary>
        public int Count_Location_Tool = 0;
        public int Select_Location_Tool = 0;
        public List<string> List_Set_Name = new List<string>();
        public List<int> List_int_Set_OK = new List<int>();
        public List<mRectangle1> Location_Rec1_Area = new List<mRectangle1>();
        public List<mRectangle2> Location_Rec2_Template_num1 = new List<mRectangle2>();
        public List<HObject> P_str_List_Location_Rectangle = new List<HObject>();
        public List<HTuple> P_str_List_Location_ModelID = new List<HTuple>();
        public List<HObject> List_Location_Template_Region = new List<HObject>();
        public List<HObject> P_str_List_Affine_Rectangle = new List<HObject>();
        public List<HTuple> P_str_List_Location_Angle_Start = new List<HTuple>();
        public List<HTuple> P_str_List_Location_Angle_Extent = new List<HTuple>();
        public List<double> P_str_List_Location_Set_Test_Scores = new List<double>();
        public List<HTuple> P_str_List_Location_Set_Gray_level_Min = new List<HTuple>();
        public List<HTuple> P_str_List_Location_Set_Gray_level_Max = new List<HTuple>();
        public List<int> P_str_List_Location_Camera_exposure = new List<int>();
        public List<int> P_str_List_Location_Light_Aisle1 = new List<int>();
        public List<double> P_str_List_Location_Mark_X = new List<double>();
        public List<double> P_str_List_Location_Mark_Y = new List<double>();

        /// <summary>
        /// The flags start false, the scores start at 0, and the Row and Column slots start as
        /// empty HTuples. Any index of 100 or more throws.
        /// </summary>
        public bool[] Location_Test_Ok_NG_Array = new bool[Slots.Size];
        public double[] P_str_List_Location_Out_Test_Scores = new double[Slots.Size];
        public HTuple[] Location_Array_Out_hv_Row = Slots.Tuples();
        public HTuple[] Location_Array_Out_hv_Column = Slots.Tuples();

        public HTuple Rectangle1 = new HTuple();
        public HObject Location_Rectangle = new HObject();
        public HObject Location_Template_Rectangle = new HObject();
        public HObject Location_ho_ImageReduced = new HObject();
        public HObject Location_Union_Region_Thresold = new HObject();
        public HObject OutRectangle_AffineTrans = new HObject();
        public HTuple Location_Area_DrawID = new HTuple();
        public HTuple Location_Template_DrawID = new HTuple();
        public HTuple Location_hv_ModelID = new HTuple();
        public HTuple Brush_Size = new HTuple(10);

        /// <summary>
        /// Unlike the slot arrays above, these fields keep only one result, so each new write
        /// replaces the previous values.
        /// </summary>
        public HTuple Location_Out_hv_Row = new HTuple();
        public HTuple Location_Out_hv_Column = new HTuple();
        public HTuple Location_Out_hv_Angle = new HTuple();
        public HTuple Location_Out_Test_Scores = new HTuple();
        public HTuple HTuple_Location_Out_Test_Scores = new HTuple();
        public bool OK_NG = false;
        public double Out_Mark1_X = 0;
        public double Out_Mark1_Y = 0;
        public double Out_Mark1_Arage = 0;

        /// <summary>
        /// All of these start as empty tuples, so reading one before it is written gives length 0.
        /// </summary>
        public HTuple hv_out_RowCenter = new HTuple();
        public HTuple hv_Out_ColCenter = new HTuple();
        public HTuple Out_Lime_hv_Angle = new HTuple();
        public HTuple hv_ROWS = new HTuple();
        public HTuple hv_COWS = new HTuple();
        public HTuple hv_RowCenter = new HTuple();
        public HTuple hv_ColCenter = new HTuple();
        public HTuple hv_Radius = new HTuple();

        /// <summary>
        /// K starts as the one-element tuple 1.0, a double, while DXY and DXY1 start empty.
        /// </summary>
        public HTuple K = new HTuple(1.0);
        public HTuple DXY = new HTuple();
        public HTuple DXY1 = new HTuple();
        /// <summary>
        /// There are two lower and upper pairs, plain doubles rather than HTuples, each starting at
        /// lower 1 and upper 1000.
        /// </summary>
        public double List_Set_Upper_Limit = 1000;
        public double List_Set_Lower_Limit = 1;
        public double List_Set_Upper_Limit1 = 1000;
        public double List_Set_Lower_Limit1 = 1;
    }
}

/*
 * Keeps per-tool settings in parallel lists: region, handle, score limits, interpolation, sigma,
 * threshold, transition and selection. Index i of each list describes tool i. Results use arrays
 * of length Slots.Size, while Region_Rectangle, Count and the scale K, which defaults to 1.0, are
 * single values shared by all tools.
 */
using System.Collections.Generic;
using HalconDotNet;

namespace ImageVariableClass
{
    // 1D edge-pair measuring tools: per-tool regions, measure settings and limits, last pair scores.
    public class Measure_Pairs1D
    {
        public int Count_Tool = 0;
        public int Select_Tool = 0;
        public List<string> List_Set_Name = new List<string>();
        public List<HObject> List_Region = new List<HObject>();
        public List<HTuple> List_ModelID = new List<HTuple>();
        public List<double> List_Set_Scores_Upper_Limit = new List<double>();
        public List<double> List_Set_Scores_Lower_Limit = new List<double>();
        public List<HTuple> List_Interpolation_Type = new List<HTuple>();
        public List<HTuple> List_Sigma = new List<HTuple>();
        public List<HTuple> List_Threshold = new List<HTuple>();
        public List<HTuple> List_Transition = new List<HTuple>();
        public List<HTuple> List_Select = new List<HTuple>();

        /// <summary>
        /// Indexed by tool, so a tool index must stay below Slots.Size.
        /// </summary>
        public bool[] Test_Ok_NG_Array = new bool[Slots.Size];
        public double[] List_Out_Scores = new double[Slots.Size];
        public int Count = 0;

        public HObject Region_Rectangle = new HObject();
        public HTuple K = new HTuple(1.0);
    }
}

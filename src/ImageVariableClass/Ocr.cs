/*
 * Holds OCR tool state only as public fields, with no methods, so callers do all reading, writing
 * and keeping the lists in step. Settings sit in growable lists. Results sit in fixed arrays of
 * Slots.Size entries that Slots builds already filled. The single fields hold the values of one
 * tool at a time. No code here ties Count_Tool or Select_Tool to the length of any list.
 */
using System.Collections.Generic;
using HalconDotNet;

namespace ImageVariableClass
{
    // OCR tools with a trained classifier or a text model: per-tool settings and handles, per-tool results.
    public class Ocr
    {
        public int Count_Tool = 0;
        public int Select_Tool = 0;
        public List<string> List_Set_Name = new List<string>();
        public List<HObject> List_Region = new List<HObject>();
        public List<int> List_Set_Standard = new List<int>();
        public List<int> List_Select_Standard = new List<int>();
        /// <summary>
        /// Scores and their lower limits are plain doubles. The grey-level and feature limits below
        /// are HTuples, so one entry can carry several values.
        /// </summary>
        public List<double> P_str_List_Set_Test_Scores = new List<double>();
        public List<double> P_str_List_Set_Test_Scores_Lowerlimit = new List<double>();
        public List<HTuple> List_Set_Gray_level_Min = new List<HTuple>();
        public List<HTuple> List_Set_Gray_level_Max = new List<HTuple>();
        public List<HTuple> List_Set_Features_Min = new List<HTuple>();
        public List<HTuple> List_Set_Features_Max = new List<HTuple>();
        public List<HTuple> List_Set_Features_Widt_Min = new List<HTuple>();
        public List<HTuple> List_Set_Features_Widt_Max = new List<HTuple>();
        public List<HTuple> List_Set_Features_High_Min = new List<HTuple>();
        public List<HTuple> List_Set_Features_High_Max = new List<HTuple>();
        public List<HTuple> List_hv_OCRHandle = new List<HTuple>();
        public List<HTuple> List_hv_TextModel = new List<HTuple>();
        public List<string> List_Set_Name_Library = new List<string>();
        public List<int> List_Set_Calculating_Angle = new List<int>();
        public List<int> List_Set_Pretreatment_Image = new List<int>();
        public List<int> List_Select_Pretreatment_Image = new List<int>();

        /// <summary>
        /// There are 100 entries, all false at the start. An index at or above Slots.Size throws
        /// IndexOutOfRangeException, however long the lists grow.
        /// </summary>
        public bool[] Test_Ok_NG_Array = new bool[Slots.Size];
        /// <summary>
        /// Every slot already holds an empty HTuple, so reading a slot before a result is written
        /// gives a tuple of length 0, not null.
        /// </summary>
        public HTuple[] hv_Confidence = Slots.Tuples();
        public string[] Out_Ocr_Shr_Name = Slots.Strings();
        public bool Test_Ok_NG = false;

        public HTuple Rectangle1 = new HTuple();
        public HObject Region_Rectangle = new HObject();
        public HObject ho_Reg_sort = new HObject();
        public HTuple hv_OCRHandle = new HTuple();
        public HTuple hv_hv_TextModel = new HTuple();
        public HTuple Learn_Chr = new HTuple();
        public string Phth_Character_Name = "";
        /// <summary>
        /// These defaults (8 by 10) are separate from OcrTool's char_width and char_height (37 by
        /// 58).
        /// </summary>
        public int Character_Width = 8;
        public int Character_Height = 10;
    }
}

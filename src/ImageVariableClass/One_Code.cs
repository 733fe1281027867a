/*
 * Holds 1D barcode tool state as public fields, with no methods. Settings, regions and expected
 * texts sit in growable lists. Results and bar code handles sit in fixed arrays of Slots.Size
 * entries. Single fields hold one tool at a time. The arrays come filled from Slots, so until it
 * is written slot i holds false, "" or an empty HTuple.
 */
using System.Collections.Generic;
using HalconDotNet;

namespace ImageVariableClass
{
    // 1D barcode tools: per-tool regions and expected texts, the bar code model, per-tool results.
    public class One_Code
    {
        public int Count_One_Code_Tool = 0;
        public int Select_One_Code_Tool = 0;
        public List<string> List_Set_Name = new List<string>();
        public List<HObject> P_str_List_One_Code_Rectangle = new List<HObject>();
        public List<mRectangle2> One_Code_Rec2_Template_num1 = new List<mRectangle2>();
        public List<string> P_str_List_Set_One_Code_Date = new List<string>();

        public bool[] P_str_List_One_Code_Test_OK_NG = new bool[Slots.Size];
        public string[] P_str_List_Out_One_Code_Date = Slots.Strings();

        public HObject One_Code_Rectangle = new HObject();
        public HTuple One_Code_Template_DrawID = new HTuple();
        public HTuple hv_BarCodeModeType = new HTuple();
        public HTuple hv_BarCodeModeParam = new HTuple();
        /// <summary>
        /// There is one handle per slot, while hv_BarCodeModeType and hv_BarCodeModeParam are
        /// single tuples.
        /// </summary>
        public HTuple[] hv_BarCodeHandle = Slots.Tuples();
        public string Out_One_Code_Date = "";
        public bool One_Code_Test_OK_NG = false;
    }
}

/*
 * Holds QR and data code tool state in public fields, with no methods. Names, regions and
 * mRectangle2 rectangles sit in growable lists. Results and model handles sit in fixed arrays of
 * Slots.Size entries. Single fields hold one tool at a time.
 */
using System.Collections.Generic;
using HalconDotNet;

namespace ImageVariableClass
{
    // QR / data code tools: per-tool regions, the data code models, per-tool results.
    public class QR_Code
    {
        public int Count_QR_Code_Tool = 0;
        public int Select_QR_Code_Tool = 0;
        public List<string> List_Set_Name = new List<string>();
        public List<HObject> P_str_List_QR_Code_Rectangle = new List<HObject>();
        public List<mRectangle2> QR_Code_Rec2_Template_num1 = new List<mRectangle2>();

        public bool[] P_str_List_QR_Code_Test_OK_NG = new bool[Slots.Size];
        public string[] P_str_List_Out_QR_Code_Date = Slots.Strings();
        /// <summary>
        /// Each slot gets its own model handle, and every slot starts as an empty HTuple.
        /// </summary>
        public HTuple[] QR_Code_ModelID = Slots.Tuples();

        public HTuple Rectangle1 = new HTuple();
        public HObject QR_Code_Rectangle = new HObject();
        public HTuple QR_Code_Template_DrawID = new HTuple();
        public string Out_QR_Code_Date = "";
        public bool QR_Code_Test_OK_NG = false;
    }
}

/*
 * Per-slot data sit in fixed arrays of length Slots.Size, so slot i of the name, OK, rectangle,
 * reduced-image, model-handle and Test_OK_NG arrays all belong to one character. Only one drawing
 * handle and one template rectangle exist, shared by all slots, while List_str_Score is a growable
 * list.
 */
using System.Collections.Generic;
using HalconDotNet;

namespace ImageVariableClass
{
    // Per-character label defect: one taught slot per character (0-9, A-Z), feature limits and scores.
    public class Lable_Single_Defect
    {
        public int Count_Tool = 0;
        public int Select_Tool = 0;
        public string[] List_Set_Name = Slots.Strings();
        public int[] List_int_Set_OK = new int[Slots.Size];
        public mRectangle2 Rec2_Template_num1 = new mRectangle2();
        public HTuple Template_DrawID = new HTuple();
        public HObject[] Rectangle = Slots.Objects();
        public HObject[] ho_ImageReduced = Slots.Objects();
        public HTuple[] hv_ShapeModelID1 = Slots.Tuples();
        public HTuple[] hv_VarModelID = Slots.Tuples();
        public HTuple Feature_Minimum = new HTuple(5);
        public HTuple Feature_Maximum = new HTuple(999999999999L);
        public List<string> List_str_Score = new List<string>();
        public bool[] Test_OK_NG = new bool[Slots.Size];
    }
}

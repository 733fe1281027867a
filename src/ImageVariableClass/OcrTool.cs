/*
 * Holds one tool's state in public fields, with no lists or methods, so several tools need several
 * instances. char_width, char_height and stroke_width start as one-element HTuples of 37, 58 and
 * 5.1, the last a double.
 */
using HalconDotNet;

namespace ImageVariableClass
{
    // One character-region tool: its rectangle, text-model sizes and the character regions it finds.
    public class OcrTool
    {
        public int Count_Tool = 0;
        public int Select_Tool = 0;
        public string List_Set_Name = "";
        public int List_int_Set_OK = 0;
        public mRectangle2 Rec2_Template_num1 = new mRectangle2();
        public HObject Rectangle = new HObject();
        public HTuple Template_DrawID = new HTuple();
        public HTuple hv_TextModel = new HTuple();
        public HTuple char_width = new HTuple(37);
        public HTuple char_height = new HTuple(58);
        public HTuple stroke_width = new HTuple(5.1);
        public bool Test_OK_NG = false;
        public HObject ho_RegionDilation = new HObject();
        public int Count_Num = 0;
        public HTuple hv_Out_OCR_01_0 = new HTuple();
    }
}

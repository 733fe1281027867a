/*
 * Stores the settings and result of one barcode defect check: a taught oriented rectangle with its
 * region and drawing handle, a feature range of 5 to 999999999999 by default, and an OK/NG flag.
 */
using HalconDotNet;

namespace ImageVariableClass
{
    // One barcode-defect tool: its rectangle, feature limits and result.
    public class Barcode_Defect
    {
        public int Count_Tool = 0;
        public int Select_Tool = 0;
        public string List_Set_Name = "";
        public int List_int_Set_OK = 0;
        public mRectangle2 Rec2_Template_num1 = new mRectangle2();
        public HObject Rectangle = new HObject();
        public HTuple Template_DrawID = new HTuple();
        public HTuple Feature_Minimum = new HTuple(5);
        public HTuple Feature_Maximum = new HTuple(999999999999L);
        public bool Test_OK_NG = false;
    }
}

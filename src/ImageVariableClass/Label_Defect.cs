/*
 * Stores one label defect check: a taught oriented rectangle with its region and drawing handle, a
 * model handle, defect-size limits of 20 to 99999999 by default, and an OK/NG flag.
 */
using HalconDotNet;

namespace ImageVariableClass
{
    // One label-defect tool: its rectangle, variation model and defect-size limits.
    public class Label_Defect
    {
        public int Select_Defect_Tool = 0;
        public string List_Set_Name = "";
        public int List_int_Set_OK = 0;
        public mRectangle2 Defect_Rec2_Template_num1 = new mRectangle2();
        public HObject Defect_Rectangle = new HObject();
        public HTuple Defect_Template_DrawID = new HTuple();
        public HTuple hv_VariationModelID = new HTuple();
        public HTuple Set_Defect_Minimum = new HTuple(20);
        public HTuple Set_Defect_Maxmum = new HTuple(99999999);
        public bool Defect_Test_OK_NG = false;
    }
}

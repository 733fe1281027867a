using System.Collections.Generic;
using HalconDotNet;

namespace ImageVariableClass
{
    // Grey-level stretch tools: per-tool input and output images and scale factors.
    public class Image_Preprocessing
    {
        public int Count_Tool = 0;
        public int Select_Tool = 0;
        public List<HObject> Input_Image = new List<HObject>();
        public List<HObject> Out_Image = new List<HObject>();
        public List<HTuple> Mult = new List<HTuple>();
        public List<HTuple> Add = new List<HTuple>();
        public bool[] Test_Ok_NG_Array = new bool[Slots.Size];
    }
}

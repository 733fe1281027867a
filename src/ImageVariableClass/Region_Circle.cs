namespace ImageVariableClass
{
    // Circle region tools: only their count and per-tool results enter the overall result.
    public class Region_Circle
    {
        public int Count_Tool = 0;
        public bool[] Test_Ok_NG_Array = new bool[Slots.Size];
    }
}

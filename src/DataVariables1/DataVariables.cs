using HalconDotNet;

namespace DataVariables1
{
    // Station-wide display state: the drawing window, the overall result and per-tool message settings.
    public class DataVariables
    {
        public HWindow m_Set_WindowHandle;
        public bool Total_Test_OK_NG = false;
        public Set_Copy[] m_set_copy = New_Set_Copy();

        private static Set_Copy[] New_Set_Copy()
        {
            var sets = new Set_Copy[ImageVariableClass.Slots.Size];
            for (int i = 0; i < sets.Length; i++) sets[i] = new Set_Copy();
            return sets;
        }
    }

    // Message settings of one tool: m_set is the coordinate system disp_message uses.
    public class Set_Copy
    {
        public string m_set = "window";
    }
}

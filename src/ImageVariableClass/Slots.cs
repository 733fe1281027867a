/*
 * Builds the fixed-size arrays the tool classes use for per-slot results, creating every element
 * up front so that no slot is null. Each call returns a new array, so two instances of a tool
 * class never share slots.
 */
using HalconDotNet;

namespace ImageVariableClass
{
    // Fixed per-tool arrays: 100 slots (the count Iint_Results clears), every slot filled.
    internal static class Slots
    {
        public const int Size = 100;

        public static HTuple[] Tuples()
        {
            var slots = new HTuple[Size];
            for (int i = 0; i < Size; i++) slots[i] = new HTuple();
            return slots;
        }

        public static HObject[] Objects()
        {
            var slots = new HObject[Size];
            for (int i = 0; i < Size; i++) slots[i] = new HObject();
            return slots;
        }

        public static string[] Strings()
        {
            var slots = new string[Size];
            for (int i = 0; i < Size; i++) slots[i] = "";
            return slots;
        }
    }
}

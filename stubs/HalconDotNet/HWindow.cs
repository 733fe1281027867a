// Stand-in for MVTec HALCON's HalconDotNet.HWindow and HWindowControl: a window records what is shown
// on it as a grey canvas and a list of texts; a "buffer" window needs no display.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace HalconDotNet
{
    public class HWindow
    {
        internal readonly int Width, Height;
        internal readonly byte[] Canvas;
        internal readonly List<string> Texts = new List<string>();
        internal readonly HWindowControl Control;
        internal int PartRow1, PartCol1, PartRow2, PartCol2;

        public HWindow(int row, int column, int width, int height, HTuple fatherWindow, string mode, string machine)
            : this(width, height, null) { }

        internal HWindow(int width, int height, HWindowControl control)
        {
            Width = Math.Max(1, width); Height = Math.Max(1, height); Control = control;
            Canvas = new byte[Width * Height];
            PartRow2 = Height - 1; PartCol2 = Width - 1;
        }

        internal static HWindow Of(HTuple handle) =>
            handle.Length == 1 && handle.Values[0] is HWindow w ? w : throw new HOperatorException("invalid window handle");

        internal HImage Dump() => new HImage(Width, Height, (byte[])Canvas.Clone());
    }

    public class HWindowControl : UserControl
    {
        HWindow window;

        public HWindow HalconWindow => window ?? (window = new HWindow(Math.Max(1, Width), Math.Max(1, Height), this));
    }
}

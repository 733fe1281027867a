// Stand-in for MVTec HALCON's HalconDotNet.HWindow and HWindowControl: a window paints what is shown
// on it into an RGB canvas and keeps the texts; a "buffer" window needs no display and has no mouse. The
// control shows its window's canvas with the attached drawing objects over it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace HalconDotNet
{
    public partial class HWindow
    {
        internal readonly int Width, Height;
        internal readonly byte[][] Canvas;
        internal readonly List<string> Texts = new List<string>();
        internal readonly HWindowControl Control;
        internal int PartRow1, PartCol1, PartRow2, PartCol2;
        internal Color Color = Color.White;
        internal bool Fill = true;
        internal int FontSize = 12;
        internal readonly List<HDrawingObject> DrawingObjects = new List<HDrawingObject>();

        /// <summary>
        /// row, column, fatherWindow, mode and machine are ignored in this stub, so this always
        /// makes a display-less buffer with no control. HALCON instead opens the window at that
        /// position in the given father window, in the given mode, on the given machine.
        /// </summary>
        public HWindow(int row, int column, int width, int height, HTuple fatherWindow, string mode, string machine)
            : this(width, height, null) { }

        internal HWindow(int width, int height, HWindowControl control)
        {
            Width = Math.Max(1, width); Height = Math.Max(1, height); Control = control;
            Canvas = new[] { new byte[Width * Height], new byte[Width * Height], new byte[Width * Height] };
            PartRow2 = Height - 1; PartCol2 = Width - 1;
        }

        internal static HWindow Of(HTuple handle) =>
            handle.Length == 1 && handle.Values[0] is HWindow w ? w : throw new HOperatorException("invalid window handle");

        // The canvas with the outlines of the attached drawing objects over it.
        internal HImage Dump()
        {
            var image = new HImage(Width, Height, Canvas.Select(c => (byte[])c.Clone()).ToArray());
            foreach (HDrawingObject d in DrawingObjects.ToArray())
            {
                Color color = HOperatorSet.ColorOf(d.Params["color"].S);
                PaintPixels(image.Channels, d.Shape().Boundary(), (r, c) => color);
            }
            return image;
        }

        internal void Changed() => Control?.Repaint();

        double ScaleRow => Height / (double)(PartRow2 - PartRow1 + 1);
        double ScaleCol => Width / (double)(PartCol2 - PartCol1 + 1);

        internal (double Row, double Col) ToImage(int x, int y) => (PartRow1 + y / ScaleRow, PartCol1 + x / ScaleCol);
        internal double PixelSize => 1 / Math.Min(ScaleRow, ScaleCol);

        void Set(int wr, int wc, Color color, byte[][] canvas = null)
        {
            if (wr < 0 || wc < 0 || wr >= Height || wc >= Width) return;
            int i = wr * Width + wc;
            canvas = canvas ?? Canvas;
            canvas[0][i] = color.R; canvas[1][i] = color.G; canvas[2][i] = color.B;
        }

        // Paints image pixels (r, c) into the window cells of the canvas that the part maps them onto.
        void PaintPixels(byte[][] canvas, IEnumerable<(int Row, int Col)> pixels, Func<int, int, Color> colorAt)
        {
            double sr = ScaleRow, sc = ScaleCol;
            foreach (var (r, c) in pixels)
            {
                int r0 = (int)Math.Floor((r - PartRow1) * sr), r1 = Math.Max(r0 + 1, (int)Math.Floor((r + 1 - PartRow1) * sr));
                int c0 = (int)Math.Floor((c - PartCol1) * sc), c1 = Math.Max(c0 + 1, (int)Math.Floor((c + 1 - PartCol1) * sc));
                if (r1 <= 0 || c1 <= 0 || r0 >= Height || c0 >= Width) continue;
                Color color = colorAt(r, c);
                for (int wr = r0; wr < r1; wr++)
                    for (int wc = c0; wc < c1; wc++) Set(wr, wc, color, canvas);
            }
        }

        internal void Display(HIconic item)
        {
            if (item is HImage im)
            {
                byte[] red = im.Channels[0], green = im.Channels[Math.Min(1, im.Channels.Length - 1)], blue = im.Channels[im.Channels.Length - 1];
                PaintPixels(Canvas, im.Domain.Pixels, (r, c) => { int i = r * im.Width + c; return Color.FromArgb(red[i], green[i], blue[i]); });
            }
            else if (item is HXld xld)
                PaintPixels(Canvas, xld.Points.Select(p => ((int)Math.Round(p.Row), (int)Math.Round(p.Col))), (r, c) => Color);
            else
            {
                HRegion region = item.AsRegion();
                PaintPixels(Canvas, Fill ? region.Pixels : region.Boundary(), (r, c) => Color);
            }
            Changed();
        }

        internal void Text(string text, double row, double col, bool imageCoordinates, Color color, bool box)
        {
            Texts.Add(text);
            int wr = imageCoordinates ? (int)((row - PartRow1) * ScaleRow) : (int)row;
            int wc = imageCoordinates ? (int)((col - PartCol1) * ScaleCol) : (int)col;
            using (var font = new Font(FontFamily.GenericSansSerif, FontSize, GraphicsUnit.Pixel))
            using (var measure = new Bitmap(1, 1))
            {
                SizeF size;
                using (Graphics g = Graphics.FromImage(measure)) size = g.MeasureString(text, font);
                using (var bmp = new Bitmap(Math.Max(1, (int)Math.Ceiling(size.Width)), Math.Max(1, (int)Math.Ceiling(size.Height))))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.Black);
                        g.DrawString(text, font, Brushes.White, 0, 0);
                    }
                    for (int y = 0; y < bmp.Height; y++)
                        for (int x = 0; x < bmp.Width; x++)
                        {
                            int ink = bmp.GetPixel(x, y).R;
                            if (ink > 127) Set(wr + y, wc + x, color);
                            else if (box) Set(wr + y, wc + x, Color.LightGray);
                        }
                }
            }
            Changed();
        }

        internal (double Row, double Col, int Button) Mouse()
        {
            if (Control == null) throw new HOperatorException("no mouse in a buffer window");
            if (!Control.InvokeRequired) Application.DoEvents();
            var (x, y, button) = Control.MouseState();
            var (row, col) = ToImage(x, y);
            return (row, col, button);
        }

        // Waits for the user's mouse on the control showing this window.
        internal (double Row, double Col, int Button) WaitMouse(Func<int, bool> until)
        {
            while (true)
            {
                var m = Mouse();
                if (until(m.Button)) return m;
                System.Threading.Thread.Sleep(5);
            }
        }

        // A blocking draw: the given number of presses and releases of the left button, from the call on;
        // drawing objects stay where they are meanwhile.
        internal List<(double Row, double Col, int Button)> Strokes(int strokes)
        {
            if (Control == null) throw new HOperatorException("no mouse in a buffer window");
            Control.BeginDraw();
            try
            {
                var points = new List<(double Row, double Col, int Button)>();
                for (int i = 0; i < strokes; i++)
                {
                    points.Add(WaitMouse(b => b == 1));
                    points.Add(WaitMouse(b => b == 0));
                }
                return points;
            }
            finally { Control.Drawing = false; }
        }
    }

    public class HWindowControl : UserControl
    {
        HWindow window;
        (int X, int Y, int Button) mouse;
        readonly Queue<(int X, int Y, int Button)> presses = new Queue<(int X, int Y, int Button)>();
        internal volatile bool Drawing;
        HDrawingObject dragged;
        int handle;
        double pressRow, pressCol;
        Dictionary<string, HTuple> atPress;

        public HWindow HalconWindow => window ?? (window = new HWindow(Math.Max(1, Width), Math.Max(1, Height), this));

        // Each read takes the next press or release not yet read, so none is lost between two reads, then
        // the mouse as it is.
        internal (int X, int Y, int Button) MouseState()
        {
            lock (presses) return presses.Count > 0 ? presses.Dequeue() : mouse;
        }

        internal void BeginDraw()
        {
            Drawing = true;
            lock (presses) presses.Clear();
        }

        internal void Repaint()
        {
            if (InvokeRequired) BeginInvoke((Action)Invalidate);
            else Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (window != null)
                using (Bitmap bmp = window.Dump().ToBitmap(0)) e.Graphics.DrawImageUnscaled(bmp, 0, 0);
        }

        static int Code(MouseButtons b) => (b & MouseButtons.Left) != 0 ? 1 : (b & MouseButtons.Middle) != 0 ? 2 : (b & MouseButtons.Right) != 0 ? 4 : 0;

        void Track(MouseEventArgs e, int button, bool press)
        {
            lock (presses)
            {
                mouse = (e.X, e.Y, button);
                if (press) presses.Enqueue(mouse);
            }
        }

        // A left press on an attached drawing object, outside a blocking draw, grabs its handle or the whole shape.
        bool Grab(MouseEventArgs e)
        {
            if (window == null || Drawing || Code(e.Button) != 1) return false;
            (pressRow, pressCol) = window.ToImage(e.X, e.Y);
            for (int i = window.DrawingObjects.Count - 1; i >= 0 && dragged == null; i--)
            {
                HDrawingObject d = window.DrawingObjects[i];
                lock (d.Params)
                {
                    handle = d.Hit(pressRow, pressCol, 6 * window.PixelSize);
                    if (handle >= 0) { dragged = d; atPress = new Dictionary<string, HTuple>(d.Params); }
                }
            }
            return dragged != null;
        }

        void DragTo(MouseEventArgs e)
        {
            var (row, col) = window.ToImage(e.X, e.Y);
            lock (dragged.Params) dragged.Drag(handle, atPress, row - pressRow, col - pressCol);
            window.Changed();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (dragged != null) DragTo(e);
            else Track(e, Code(e.Button), false);
            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Grab(e)) Track(e, Code(e.Button), true);
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (dragged != null) { DragTo(e); dragged = null; }
            else Track(e, 0, true);
            base.OnMouseUp(e);
        }
    }
}

// Stand-in for MVTec HALCON's HalconDotNet.HOperatorSet: window output, the user's mouse, interactive
// drawing and drawing objects.
using System;
using System.Drawing;
using System.Linq;

namespace HalconDotNet
{
    public static partial class HOperatorSet
    {
        internal static Color ColorOf(string name)
        {
            if (name.StartsWith("#") && name.Length >= 7)
                return Color.FromArgb(Convert.ToInt32(name.Substring(1, 2), 16), Convert.ToInt32(name.Substring(3, 2), 16), Convert.ToInt32(name.Substring(5, 2), 16));
            Color color = name == "green" ? Color.Lime : Color.FromName(name.Replace(" ", ""));
            return color.IsKnownColor ? color : throw new HOperatorException("wrong color " + name);
        }

        public static void SetColor(HTuple windowHandle, HTuple color)
        {
            // Only the first colour is used; HALCON cycles through several given colours over the
            // objects displayed next.
            HWindow.Of(windowHandle).Color = ColorOf(color.ToSArr().First());
        }

        public static void SetDraw(HTuple windowHandle, HTuple mode)
        {
            HWindow.Of(windowHandle).Fill = mode.S == "fill" ? true : mode.S == "margin" ? false : throw new HOperatorException("wrong draw mode " + mode.S);
        }

        public static void SetPart(HTuple windowHandle, HTuple row1, HTuple column1, HTuple row2, HTuple column2)
        {
            HWindow w = HWindow.Of(windowHandle);
            w.PartRow1 = row1.I; w.PartCol1 = column1.I; w.PartRow2 = row2.I; w.PartCol2 = column2.I;
        }

        // Takes the size from a font name such as "mono-16" or "-Courier New-16-".
        public static void SetFont(HTuple windowHandle, HTuple font)
        {
            // Only the size is kept; the family and style in the name are ignored, unlike HALCON,
            // which changes the typeface as well.
            var digits = System.Text.RegularExpressions.Regex.Match(font.S, @"\d+");
            if (!digits.Success || int.Parse(digits.Value) < 1) throw new HOperatorException("wrong font " + font.S);
            HWindow.Of(windowHandle).FontSize = int.Parse(digits.Value);
        }

        public static void DispObj(HObject objectVal, HTuple windowHandle)
        {
            HWindow w = HWindow.Of(windowHandle);
            foreach (HIconic item in objectVal.Obj) w.Display(item);
        }

        public static void DispText(HTuple windowHandle, HTuple stringVal, HTuple coordSystem, HTuple row, HTuple column, HTuple color, HTuple genParamName, HTuple genParamValue)
        {
            HWindow w = HWindow.Of(windowHandle);
            bool box = true;
            // Generic parameters other than 'box' are ignored here, whereas HALCON also reads
            // others such as 'box_color' and 'shadow'.
            for (int i = 0; i < genParamName.Length; i++)
                if (genParamName[i].S == "box") box = genParamValue[i].O is string value ? value == "true" : throw new HOperatorException("wrong value of box");
            string[] lines = stringVal.ToSArr();
            for (int i = 0; i < lines.Length; i++)
                w.Text(lines[i], row.D + 16 * i, column.D, coordSystem.S == "image", ColorOf(color.ToSArr().First()), box);
        }

        public static void GetMposition(HTuple windowHandle, out HTuple row, out HTuple column, out HTuple button)
        {
            var m = HWindow.Of(windowHandle).Mouse();
            row = (int)Math.Round(m.Row); column = (int)Math.Round(m.Col); button = m.Button;
        }

        // The user presses the left button at one corner and releases it at the other.
        public static void DrawRectangle1(HTuple windowHandle, out HTuple row1, out HTuple column1, out HTuple row2, out HTuple column2)
        {
            var points = HWindow.Of(windowHandle).Strokes(1);
            var a = points[0];
            var b2 = points[1];
            row1 = Math.Min(a.Row, b2.Row); column1 = Math.Min(a.Col, b2.Col);
            row2 = Math.Max(a.Row, b2.Row); column2 = Math.Max(a.Col, b2.Col);
        }

        // A first stroke from the centre gives the direction and length1, a second click gives length2.
        public static void DrawRectangle2(HTuple windowHandle, out HTuple row, out HTuple column, out HTuple phi, out HTuple length1, out HTuple length2)
        {
            var points = HWindow.Of(windowHandle).Strokes(2);
            var centre = points[0];
            var end = points[1];
            var side = points[2];
            double angle = Math.Atan2(-(end.Row - centre.Row), end.Col - centre.Col);
            row = centre.Row; column = centre.Col; phi = angle;
            length1 = Math.Sqrt(Math.Pow(end.Row - centre.Row, 2) + Math.Pow(end.Col - centre.Col, 2));
            length2 = Math.Abs((side.Col - centre.Col) * Math.Sin(angle) + (side.Row - centre.Row) * Math.Cos(angle));
        }

        static HDrawingObject DrawingObject(HTuple drawID) =>
            drawID.Length == 1 && drawID.Values[0] is HDrawingObject d && !d.Cleared ? d : throw new HOperatorException("invalid drawing object");

        static HTuple NewDrawingObject(string type, string[] names, HTuple[] values)
        {
            var d = new HDrawingObject(type);
            for (int i = 0; i < names.Length; i++) d.Params[names[i]] = new HTuple(values[i]);
            d.Params["color"] = "yellow";
            d.Params["line_width"] = 1;
            return new HTuple(new object[] { d });
        }

        public static void CreateDrawingObjectRectangle1(HTuple row1, HTuple column1, HTuple row2, HTuple column2, out HTuple drawID)
        {
            drawID = NewDrawingObject("rectangle1", new[] { "row1", "column1", "row2", "column2" }, new[] { row1, column1, row2, column2 });
        }

        public static void CreateDrawingObjectRectangle2(HTuple row, HTuple column, HTuple phi, HTuple length1, HTuple length2, out HTuple drawID)
        {
            drawID = NewDrawingObject("rectangle2", new[] { "row", "column", "phi", "length1", "length2" }, new[] { row, column, phi, length1, length2 });
        }

        public static void SetDrawingObjectParams(HTuple drawID, HTuple genParamName, HTuple genParamValue)
        {
            HDrawingObject d = DrawingObject(drawID);
            for (int i = 0; i < genParamName.Length; i++)
            {
                string name = genParamName[i].S;
                if (!d.Params.ContainsKey(name)) throw new HOperatorException("wrong parameter " + name);
                if (name == "color") ColorOf(genParamValue[i].S);
                d.Params[name] = genParamValue[i];
            }
            d.Window?.Changed();
        }

        public static void GetDrawingObjectParams(HTuple drawID, HTuple genParamName, out HTuple genParamValue)
        {
            HDrawingObject d = DrawingObject(drawID);
            lock (d.Params) genParamValue = new HTuple(genParamName.ToSArr().Select(n => d.Params.TryGetValue(n, out HTuple v) ? v : throw new HOperatorException("wrong parameter " + n)).ToArray());
        }

        public static void AttachDrawingObjectToWindow(HTuple windowHandle, HTuple drawID)
        {
            HDrawingObject d = DrawingObject(drawID);
            HWindow w = HWindow.Of(windowHandle);
            d.Window = w;
            w.DrawingObjects.Add(d);
            w.Changed();
        }

        public static void ClearDrawingObject(HTuple drawID)
        {
            if (drawID.Length == 0) return;
            HDrawingObject d = DrawingObject(drawID);
            d.Window?.DrawingObjects.Remove(d);
            d.Window?.Changed();
            d.Cleared = true;
        }
    }
}

// Stand-in for a HALCON drawing object: a rectangle that a window shows over what it displays until it is
// cleared, and that the user moves and resizes with the left mouse button.
using System;
using System.Collections.Generic;

namespace HalconDotNet
{
    internal sealed class HDrawingObject
    {
        internal readonly string Type;
        internal readonly Dictionary<string, HTuple> Params = new Dictionary<string, HTuple>();
        internal HWindow Window;
        internal bool Cleared;
        internal HDrawingObject(string type) { Type = type; }

        const int Inside = 4;

        double P(string name) => Params[name].D;

        internal HRegion Shape()
        {
            HObject shape;
            if (Type == "rectangle1") HOperatorSet.GenRectangle1(out shape, Params["row1"], Params["column1"], Params["row2"], Params["column2"]);
            else HOperatorSet.GenRectangle2(out shape, Params["row"], Params["column"], Params["phi"], Params["length1"], Params["length2"]);
            return shape.Region();
        }

        // The handles: rectangle1's corners (row1, column1), (row1, column2), (row2, column1), (row2, column2);
        // rectangle2's ends of the main axis (phi's end first), then the ends of the second axis.
        (double Row, double Col)[] Handles()
        {
            if (Type == "rectangle1")
                return new[] { (P("row1"), P("column1")), (P("row1"), P("column2")), (P("row2"), P("column1")), (P("row2"), P("column2")) };
            double row = P("row"), col = P("column"), cos = Math.Cos(P("phi")), sin = Math.Sin(P("phi")), l1 = P("length1"), l2 = P("length2");
            return new[] { (row - sin * l1, col + cos * l1), (row + sin * l1, col - cos * l1), (row + cos * l2, col + sin * l2), (row - cos * l2, col - sin * l2) };
        }

        // The handle at (row, col), Inside, or -1.
        internal int Hit(double row, double col, double tolerance)
        {
            var handles = Handles();
            for (int i = 0; i < handles.Length; i++)
                if (Math.Abs(handles[i].Row - row) <= tolerance && Math.Abs(handles[i].Col - col) <= tolerance) return i;
            if (Type == "rectangle1")
                return row >= P("row1") && row <= P("row2") && col >= P("column1") && col <= P("column2") ? Inside : -1;
            double dr = row - P("row"), dc = col - P("column"), cos = Math.Cos(P("phi")), sin = Math.Sin(P("phi"));
            return Math.Abs(dc * cos - dr * sin) <= P("length1") && Math.Abs(dr * cos + dc * sin) <= P("length2") ? Inside : -1;
        }

        // Sets the parameters to those at the press, with the handle or the whole shape moved by (dr, dc).
        internal void Drag(int handle, Dictionary<string, HTuple> atPress, double dr, double dc)
        {
            foreach (var p in atPress) Params[p.Key] = p.Value;
            if (handle == Inside)
            {
                foreach (string name in Type == "rectangle1" ? new[] { "row1", "row2" } : new[] { "row" }) Params[name] = P(name) + dr;
                foreach (string name in Type == "rectangle1" ? new[] { "column1", "column2" } : new[] { "column" }) Params[name] = P(name) + dc;
                return;
            }
            var (hr, hc) = Handles()[handle];
            hr += dr; hc += dc;
            if (Type == "rectangle1")
            {
                double r = handle < 2 ? P("row2") : P("row1"), c = handle % 2 == 0 ? P("column2") : P("column1");
                Params["row1"] = Math.Min(r, hr); Params["row2"] = Math.Max(r, hr);
                Params["column1"] = Math.Min(c, hc); Params["column2"] = Math.Max(c, hc);
                return;
            }
            double er = hr - P("row"), ec = hc - P("column");
            if (handle < 2)
            {
                double phi = Math.Atan2(-er, ec) + (handle == 1 ? Math.PI : 0);
                Params["phi"] = phi > Math.PI ? phi - 2 * Math.PI : phi;
                Params["length1"] = Math.Sqrt(er * er + ec * ec);
            }
            else Params["length2"] = Math.Abs(er * Math.Cos(P("phi")) + ec * Math.Sin(P("phi")));
        }
    }
}

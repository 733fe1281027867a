// Stand-in for MVTec HALCON's HalconDotNet.HOperatorSet: 1D measuring (measure rectangles, edge pairs),
// 2D metrology models (rectangles and lines fitted to edges measured across them), point-to-line
// distances and drawing a line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HalconDotNet
{
    public static partial class HOperatorSet
    {
        public static void GenMeasureRectangle2(HTuple row, HTuple column, HTuple phi, HTuple length1, HTuple length2, HTuple width, HTuple height, HTuple interpolation, out HTuple measureHandle)
        {
            measureHandle = new HTuple(new object[] { new HMeasure(row.D, column.D, phi.D, length1.D, length2.D, width.I, height.I, interpolation.S) });
        }

        public static void CloseMeasure(HTuple measureHandle)
        {
            HMeasure.Of(measureHandle).Closed = true;
        }

        // Edge pairs along the measure: 'positive' pairs start dark to light, 'negative' light to dark, and
        // of several edges of the same polarity in a row the first one opens the pair.
        public static void MeasurePairs(HObject measureImage, HTuple measureHandle, HTuple sigma, HTuple threshold, HTuple transition, HTuple select,
            out HTuple rowEdgeFirst, out HTuple columnEdgeFirst, out HTuple amplitudeFirst, out HTuple rowEdgeSecond, out HTuple columnEdgeSecond,
            out HTuple amplitudeSecond, out HTuple intraDistance, out HTuple interDistance)
        {
            HMeasure measure = HMeasure.Of(measureHandle);
            string mode = HMeasure.Check(transition.S, "all", "positive", "negative"), which = HMeasure.Check(select.S, "all", "first", "last");
            var pairs = new List<(HMeasure.Edge First, HMeasure.Edge Second)>();
            HMeasure.Edge? open = null;
            foreach (HMeasure.Edge edge in measure.Edges(measureImage.Image(), sigma.D, threshold.D))
            {
                if (open == null)
                {
                    if (mode == "all" || (mode == "positive") == (edge.Amplitude > 0)) open = edge;
                }
                else if ((edge.Amplitude > 0) != (open.Value.Amplitude > 0))
                {
                    pairs.Add((open.Value, edge));
                    open = null;
                }
            }
            if (which != "all" && pairs.Count > 1) pairs = new List<(HMeasure.Edge, HMeasure.Edge)> { which == "first" ? pairs[0] : pairs[pairs.Count - 1] };
            rowEdgeFirst = new HTuple(); columnEdgeFirst = new HTuple(); amplitudeFirst = new HTuple();
            rowEdgeSecond = new HTuple(); columnEdgeSecond = new HTuple(); amplitudeSecond = new HTuple();
            intraDistance = new HTuple(); interDistance = new HTuple();
            for (int i = 0; i < pairs.Count; i++)
            {
                var (first, second) = pairs[i];
                var (r1, c1) = measure.At(first.T);
                var (r2, c2) = measure.At(second.T);
                rowEdgeFirst.Values.Add(r1); columnEdgeFirst.Values.Add(c1); amplitudeFirst.Values.Add(first.Amplitude);
                rowEdgeSecond.Values.Add(r2); columnEdgeSecond.Values.Add(c2); amplitudeSecond.Values.Add(second.Amplitude);
                intraDistance.Values.Add(second.T - first.T);
                if (i > 0) interDistance.Values.Add(first.T - pairs[i - 1].Second.T);
            }
        }

        public static void CreateMetrologyModel(out HTuple metrologyHandle)
        {
            metrologyHandle = new HTuple(new object[] { new HMetrologyModel() });
        }

        public static void SetMetrologyModelImageSize(HTuple metrologyHandle, HTuple width, HTuple height)
        {
            HMetrologyModel model = HMetrologyModel.Of(metrologyHandle);
            model.Width = width.I; model.Height = height.I;
        }

        public static void AddMetrologyObjectRectangle2Measure(HTuple metrologyHandle, HTuple row, HTuple column, HTuple phi, HTuple length1, HTuple length2,
            HTuple measureLength1, HTuple measureLength2, HTuple measureSigma, HTuple measureThreshold, HTuple genParamName, HTuple genParamValue, out HTuple index)
        {
            HMetrologyModel model = HMetrologyModel.Of(metrologyHandle);
            var (r, c) = model.Map(false, row.D, column.D);
            index = model.Add(new HMetrologyObject(false, new[] { r, c, phi.D - model.Turn, length1.D, length2.D }),
                measureLength1, measureLength2, measureSigma, measureThreshold, genParamName, genParamValue);
        }

        public static void AddMetrologyObjectLineMeasure(HTuple metrologyHandle, HTuple rowBegin, HTuple columnBegin, HTuple rowEnd, HTuple columnEnd,
            HTuple measureLength1, HTuple measureLength2, HTuple measureSigma, HTuple measureThreshold, HTuple genParamName, HTuple genParamValue, out HTuple index)
        {
            HMetrologyModel model = HMetrologyModel.Of(metrologyHandle);
            var (r1, c1) = model.Map(false, rowBegin.D, columnBegin.D);
            var (r2, c2) = model.Map(false, rowEnd.D, columnEnd.D);
            index = model.Add(new HMetrologyObject(true, new[] { r1, c1, r2, c2 }),
                measureLength1, measureLength2, measureSigma, measureThreshold, genParamName, genParamValue);
        }

        public static void SetMetrologyObjectParam(HTuple metrologyHandle, HTuple index, HTuple genParamName, HTuple genParamValue)
        {
            HMetrologyModel model = HMetrologyModel.Of(metrologyHandle);
            foreach (HMetrologyObject o in model.Select(index)) o.Set(genParamName, genParamValue);
        }

        // 'reference_system' [row, column, angle]: the objects keep their place in the image, now relative to it.
        public static void SetMetrologyModelParam(HTuple metrologyHandle, HTuple genParamName, HTuple genParamValue)
        {
            HMetrologyModel model = HMetrologyModel.Of(metrologyHandle);
            // Only 'reference_system' is accepted here and anything else throws, while HALCON also
            // takes other model parameters such as 'camera_param', 'plane_pose' and 'scale'.
            if (genParamName.S != "reference_system" || genParamValue.Length != 3) throw new HOperatorException("wrong metrology model parameter " + genParamName.ToString());
            double[] reference = genParamValue.ToDArr();
            foreach (HMetrologyObject o in model.Objects) o.Shape = o.Placed(model);
            model.Reference = reference;
            model.Alignment = (double[])reference.Clone();
        }

        // Rotates the model by Angle and moves its reference system to (Row, Column).
        public static void AlignMetrologyModel(HTuple metrologyHandle, HTuple row, HTuple column, HTuple angle)
        {
            HMetrologyModel.Of(metrologyHandle).Alignment = new[] { row.D, column.D, angle.D };
        }

        public static void ApplyMetrologyModel(HObject image, HTuple metrologyHandle)
        {
            HMetrologyModel model = HMetrologyModel.Of(metrologyHandle);
            HImage im = image.Image();
            foreach (HMetrologyObject o in model.Objects) o.Measure(model, im);
        }

        public static void GetMetrologyObjectResult(HTuple metrologyHandle, HTuple index, HTuple instance, HTuple genParamName, HTuple genParamValue, out HTuple parameter)
        {
            HMetrologyModel model = HMetrologyModel.Of(metrologyHandle);
            // The instance argument is ignored and only result_type 'all_param' works, while
            // HALCON picks results by instance and offers other result types such as 'score'.
            if (genParamName.S != "result_type" || genParamValue.S != "all_param") throw new HOperatorException("unsupported result type " + genParamValue.ToString());
            parameter = new HTuple(model.Select(index).SelectMany(o => o.Result).ToArray());
        }

        // The measure rectangles as contours and the edge points found in them.
        public static void GetMetrologyObjectMeasures(out HObject contours, HTuple metrologyHandle, HTuple index, HTuple transition, out HTuple row, out HTuple column)
        {
            HMetrologyModel model = HMetrologyModel.Of(metrologyHandle);
            string mode = HMeasure.Check(transition.S, "all", "positive", "negative");
            var objects = model.Select(index).ToList();
            contours = new HObject(objects.SelectMany(o => o.Measures).Select(m => (HIconic)m.Contour()));
            var points = objects.SelectMany(o => o.Points).Where(p => mode == "all" || (mode == "positive") == (p.Amplitude > 0)).ToList();
            row = new HTuple(points.Select(p => p.Row).ToArray());
            column = new HTuple(points.Select(p => p.Col).ToArray());
        }

        public static void DistancePl(HTuple row, HTuple column, HTuple row1, HTuple column1, HTuple row2, HTuple column2, out HTuple distance)
        {
            double At(HTuple t, int i) => t.ToDArr()[Math.Min(i, t.Length - 1)];
            distance = new HTuple();
            for (int i = 0; i < row.Length; i++)
            {
                double dr = At(row2, i) - At(row1, i), dc = At(column2, i) - At(column1, i), length = Math.Sqrt(dr * dr + dc * dc);
                double pr = At(row, i) - At(row1, i), pc = At(column, i) - At(column1, i);
                distance.Values.Add(length == 0 ? Math.Sqrt(pr * pr + pc * pc) : Math.Abs(pr * dc - pc * dr) / length);
            }
        }

        // The user presses the left button at the line's start and releases it at its end.
        public static void DrawLine(HTuple windowHandle, out HTuple row1, out HTuple column1, out HTuple row2, out HTuple column2)
        {
            var points = HWindow.Of(windowHandle).Strokes(1);
            var begin = points[0];
            var end = points[1];
            row1 = begin.Row; column1 = begin.Col; row2 = end.Row; column2 = end.Col;
        }
    }

    // A measure rectangle: the grey profile along its main axis (direction Phi), averaged across it.
    internal sealed class HMeasure
    {
        internal struct Edge
        {
            internal double T, Amplitude;
            internal Edge(double t, double amplitude) { T = t; Amplitude = amplitude; }
        }

        internal readonly double Row, Col, Phi, Length1, Length2;
        readonly int width, height;
        readonly bool bilinear;
        internal bool Closed;

        // Bicubic interpolation is sampled bilinearly.
        internal HMeasure(double row, double col, double phi, double length1, double length2, int width, int height, string interpolation)
        {
            Row = row; Col = col; Phi = phi; Length1 = length1; Length2 = length2; this.width = width; this.height = height;
            bilinear = Check(interpolation, "nearest_neighbor", "bilinear", "bicubic") != "nearest_neighbor";
        }

        internal static HMeasure Of(HTuple handle) =>
            handle.Length == 1 && handle.Values[0] is HMeasure m && !m.Closed ? m : throw new HOperatorException("invalid measure handle");

        internal static string Check(string value, params string[] allowed) =>
            allowed.Contains(value) ? value : throw new HOperatorException("wrong value " + value);

        internal (double Row, double Col) At(double t) => (Row - t * Math.Sin(Phi), Col + t * Math.Cos(Phi));

        double Sample(HImage im, double r, double c)
        {
            int h = Math.Min(height, im.Height), w = Math.Min(width, im.Width);
            if (r < 0 || c < 0 || r > h - 1 || c > w - 1) return double.NaN;
            if (!bilinear) return im[(int)Math.Floor(r + 0.5), (int)Math.Floor(c + 0.5)];
            int r0 = (int)Math.Floor(r), c0 = (int)Math.Floor(c), r1 = Math.Min(r0 + 1, h - 1), c1 = Math.Min(c0 + 1, w - 1);
            double fr = r - r0, fc = c - c0;
            return (1 - fr) * ((1 - fc) * im[r0, c0] + fc * im[r0, c1]) + fr * ((1 - fc) * im[r1, c0] + fc * im[r1, c1]);
        }

        // Extrema of the derivative of the Gaussian-smoothed profile whose magnitude reaches the threshold;
        // the amplitude is positive from dark to light. Profile positions outside the image are left out.
        internal List<Edge> Edges(HImage im, double sigma, double threshold)
        {
            int n1 = (int)Math.Ceiling(Length1 - 1e-9), n2 = (int)Math.Floor(Length2 + 1e-9);
            double sin = Math.Sin(Phi), cos = Math.Cos(Phi);
            var ts = new List<double>();
            var grey = new List<double>();
            for (int t = -n1; t <= n1; t++)
            {
                var values = Enumerable.Range(-n2, 2 * n2 + 1).Select(s => Sample(im, Row - t * sin + s * cos, Col + t * cos + s * sin))
                    .Where(v => !double.IsNaN(v)).ToList();
                if (values.Count == 0) continue;
                ts.Add(t);
                grey.Add(values.Average());
            }
            // A sigma of zero or less gives no smoothing in this stub, while HALCON rejects a
            // sigma below 0.4.
            int n = grey.Count, radius = sigma > 0 ? (int)Math.Ceiling(3 * sigma) : 0;
            double[] kernel = Enumerable.Range(-radius, 2 * radius + 1).Select(x => sigma > 0 ? Math.Exp(-x * x / (2 * sigma * sigma)) : 1).ToArray();
            double total = kernel.Sum();
            double[] smooth = Enumerable.Range(0, n).Select(i =>
                Enumerable.Range(-radius, 2 * radius + 1).Sum(j => kernel[j + radius] * grey[Math.Max(0, Math.Min(n - 1, i + j))]) / total).ToArray();
            var d = new double[n];
            for (int i = 1; i < n - 1; i++) d[i] = (smooth[i + 1] - smooth[i - 1]) / 2;
            var edges = new List<Edge>();
            for (int i = 1; i < n - 1; i++)
            {
                double a = Math.Abs(d[i]);
                if (a < threshold || a == 0 || a <= Math.Abs(d[i - 1]) || a < Math.Abs(d[i + 1])) continue;
                double curvature = d[i - 1] - 2 * d[i] + d[i + 1];
                double offset = curvature == 0 ? 0 : Math.Max(-0.5, Math.Min(0.5, (d[i - 1] - d[i + 1]) / (2 * curvature)));
                edges.Add(new Edge(ts[i] + offset, d[i]));
            }
            return edges;
        }

        internal HXld Contour()
        {
            double sin = Math.Sin(Phi), cos = Math.Cos(Phi);
            var corners = new[] { (-1, -1), (1, -1), (1, 1), (-1, 1), (-1, -1) }
                .Select(k => (Row - k.Item1 * Length1 * sin + k.Item2 * Length2 * cos, Col + k.Item1 * Length1 * cos + k.Item2 * Length2 * sin));
            return new HXld(corners);
        }
    }

    // A metrology model: objects kept relative to its reference system, placed in the image by its alignment.
    internal sealed class HMetrologyModel
    {
        internal int Width = 1, Height = 1;
        internal double[] Reference = new double[3], Alignment = new double[3];
        internal readonly List<HMetrologyObject> Objects = new List<HMetrologyObject>();

        internal static HMetrologyModel Of(HTuple handle) =>
            handle.Length == 1 && handle.Values[0] is HMetrologyModel m ? m : throw new HOperatorException("invalid metrology handle");

        internal double Turn => Alignment[2] - Reference[2];

        // From the model's place (reference system) to the image (alignment), or back.
        internal (double Row, double Col) Map(bool toImage, double row, double col)
        {
            double[] from = toImage ? Reference : Alignment, to = toImage ? Alignment : Reference;
            HOperatorSet.VectorAngleToRigid(from[0], from[1], from[2], to[0], to[1], to[2], out HTuple matrix);
            double[] m = matrix.ToDArr();
            return (m[0] * row + m[1] * col + m[2], m[3] * row + m[4] * col + m[5]);
        }

        internal HTuple Add(HMetrologyObject o, HTuple length1, HTuple length2, HTuple sigma, HTuple threshold, HTuple names, HTuple values)
        {
            o.Set(new HTuple("measure_length1", "measure_length2", "measure_sigma", "measure_threshold"),
                new HTuple(length1, length2, sigma, threshold));
            o.Set(names, values);
            Objects.Add(o);
            return Objects.Count - 1;
        }

        internal IEnumerable<HMetrologyObject> Select(HTuple index) =>
            index.Length == 1 && index.Values[0] is string s
                ? (s == "all" ? Objects : throw new HOperatorException("wrong index " + s))
                : index.ToIArr().Select(i => i >= 0 && i < Objects.Count ? Objects[i] : throw new HOperatorException("wrong metrology object index " + i)).ToList();
    }

    // A line (begin, end) or a rectangle2 (row, column, phi, length1, length2) with its measure parameters;
    // Apply measures across its edges and fits it to the edge points by least squares.
    internal sealed class HMetrologyObject
    {
        internal readonly bool IsLine;
        internal double[] Shape;
        readonly Dictionary<string, HTuple> parameters = new Dictionary<string, HTuple>
        {
            { "measure_transition", "all" }, { "measure_select", "all" }, { "measure_interpolation", "nearest_neighbor" },
            { "num_measures", 0 }, { "measure_distance", 10 }, { "min_score", 0.7 },
        };
        internal List<HMeasure> Measures = new List<HMeasure>();
        internal List<(double Row, double Col, double Amplitude)> Points = new List<(double, double, double)>();
        internal double[] Result = new double[0];

        internal HMetrologyObject(bool isLine, double[] shape) { IsLine = isLine; Shape = shape; }

        double this[string name] => parameters[name].D;

        internal void Set(HTuple names, HTuple values)
        {
            if (names.Length != values.Length) throw new HOperatorException("number of parameter names and values differ");
            for (int i = 0; i < names.Length; i++)
            {
                string name = names[i].S;
                HTuple value = values[i];
                // Names outside this list throw in this stub, though HALCON also takes object
                // parameters such as 'num_instances' and 'distance_threshold'.
                if (name == "measure_transition") HMeasure.Check(value.S, "all", "positive", "negative");
                else if (name == "measure_select") HMeasure.Check(value.S, "all", "first", "last");
                else if (name == "measure_interpolation") HMeasure.Check(value.S, "nearest_neighbor", "bilinear", "bicubic");
                else if (!new[] { "measure_length1", "measure_length2", "measure_sigma", "measure_threshold", "num_measures", "measure_distance", "min_score" }.Contains(name))
                    throw new HOperatorException("wrong metrology object parameter " + name);
                else value = value.D;
                parameters[name] = value;
            }
        }

        // The shape in image coordinates.
        internal double[] Placed(HMetrologyModel model)
        {
            if (IsLine)
            {
                var (r1, c1) = model.Map(true, Shape[0], Shape[1]);
                var (r2, c2) = model.Map(true, Shape[2], Shape[3]);
                return new[] { r1, c1, r2, c2 };
            }
            var (r, c) = model.Map(true, Shape[0], Shape[1]);
            return new[] { r, c, Shape[2] + model.Turn, Shape[3], Shape[4] };
        }

        // Sides as (begin, end, outward direction): a line measures towards its right, a rectangle outwards.
        List<(double R0, double C0, double R1, double C1, double Phi)> Sides(double[] s)
        {
            if (IsLine) return new List<(double, double, double, double, double)> { (s[0], s[1], s[2], s[3], Math.Atan2(-(s[2] - s[0]), s[3] - s[1]) - Math.PI / 2) };
            double ur = -Math.Sin(s[2]), uc = Math.Cos(s[2]), vr = uc, vc = -ur;
            (double, double) P(double a, double b) => (s[0] + a * s[3] * ur + b * s[4] * vr, s[1] + a * s[3] * uc + b * s[4] * vc);
            var corners = new[] { P(-1, 1), P(1, 1), P(1, -1), P(-1, -1) };
            return Enumerable.Range(0, 4).Select(k => (corners[k].Item1, corners[k].Item2, corners[(k + 1) % 4].Item1, corners[(k + 1) % 4].Item2, s[2] + (k - 1) * Math.PI / 2))
                .ToList();
        }

        // Each measure gives one edge point: with measure_select 'all' the edge nearest the object, else the
        // first or last. There is a result when at least min_score of the measures gave one.
        internal void Measure(HMetrologyModel model, HImage image)
        {
            double[] placed = Placed(model);
            var sides = Sides(placed);
            double perimeter = sides.Sum(d => Math.Sqrt(Math.Pow(d.R1 - d.R0, 2) + Math.Pow(d.C1 - d.C0, 2)));
            string transition = parameters["measure_transition"].S, select = parameters["measure_select"].S;
            Measures = new List<HMeasure>();
            Points = new List<(double, double, double)>();
            var bySide = sides.Select(d => new List<(double Row, double Col)>()).ToList();
            for (int k = 0; k < sides.Count; k++)
            {
                var d = sides[k];
                double length = Math.Sqrt(Math.Pow(d.R1 - d.R0, 2) + Math.Pow(d.C1 - d.C0, 2));
                int count = Math.Max(1, (int)Math.Round(this["num_measures"] > 0 ? this["num_measures"] * length / perimeter : length / this["measure_distance"]));
                for (int i = 0; i < count; i++)
                {
                    double f = (i + 0.5) / count;
                    var measure = new HMeasure(d.R0 + f * (d.R1 - d.R0), d.C0 + f * (d.C1 - d.C0), d.Phi, this["measure_length1"], this["measure_length2"],
                        model.Width, model.Height, parameters["measure_interpolation"].S);
                    Measures.Add(measure);
                    var edges = measure.Edges(image, this["measure_sigma"], this["measure_threshold"])
                        .Where(e => transition == "all" || (transition == "positive") == (e.Amplitude > 0)).ToList();
                    if (edges.Count == 0) continue;
                    HMeasure.Edge edge = select == "first" ? edges[0] : select == "last" ? edges[edges.Count - 1] : edges.OrderBy(e => Math.Abs(e.T)).First();
                    var (r, c) = measure.At(edge.T);
                    Points.Add((r, c, edge.Amplitude));
                    bySide[k].Add((r, c));
                }
            }
            bool scored = Points.Count >= this["min_score"] * Measures.Count;
            // This stub makes one least-squares fit and so at most one instance, while HALCON fits
            // with RANSAC and can return several instances.
            Result = !scored ? new double[0] : IsLine ? FitLine(bySide[0], placed) : FitRectangle(bySide, placed);
        }

        static (double Row, double Col, double Rr, double Rc, double Cc) Scatter(List<(double Row, double Col)> p)
        {
            double mr = p.Average(q => q.Row), mc = p.Average(q => q.Col);
            return (mr, mc, p.Sum(q => (q.Row - mr) * (q.Row - mr)), p.Sum(q => (q.Row - mr) * (q.Col - mc)), p.Sum(q => (q.Col - mc) * (q.Col - mc)));
        }

        // The least-squares line through the points, from the object's begin to its end projected onto it.
        static double[] FitLine(List<(double Row, double Col)> points, double[] s)
        {
            if (points.Count < 2) return new double[0];
            var m = Scatter(points);
            double theta = 0.5 * Math.Atan2(2 * m.Rc, m.Rr - m.Cc), dr = Math.Cos(theta), dc = Math.Sin(theta);
            double t1 = (s[0] - m.Row) * dr + (s[1] - m.Col) * dc, t2 = (s[2] - m.Row) * dr + (s[3] - m.Col) * dc;
            return new[] { m.Row + t1 * dr, m.Col + t1 * dc, m.Row + t2 * dr, m.Col + t2 * dc };
        }

        // Four sides with one orientation: the orientation that least squares the points' distances from
        // their side lines, then each side's offset as the mean of its points.
        static double[] FitRectangle(List<List<(double Row, double Col)>> sides, double[] s)
        {
            if (sides.Any(p => p.Count == 0)) return new double[0];
            double a = 0, b = 0, d = 0;
            for (int k = 0; k < 4; k++)
            {
                var m = Scatter(sides[k]);
                if (k % 2 == 0) { a += m.Rr; b += m.Rc; d += m.Cc; }
                else { a += m.Cc; b -= m.Rc; d += m.Rr; }
            }
            double vr = Math.Cos(s[2]), vc = Math.Sin(s[2]);
            if (a + d > 1e-9)
            {
                double theta = 0.5 * Math.Atan2(2 * b, a - d), nr = -Math.Sin(theta), nc = Math.Cos(theta);
                double sign = nr * vr + nc * vc >= 0 ? 1 : -1;
                vr = sign * nr; vc = sign * nc;
            }
            double ur = -vc, uc = vr;
            double Mean(int k, double pr, double pc) => sides[k].Average(p => p.Row * pr + p.Col * pc);
            double v0 = Mean(0, vr, vc), v2 = Mean(2, vr, vc), u1 = Mean(1, ur, uc), u3 = Mean(3, ur, uc);
            double cv = (v0 + v2) / 2, cu = (u1 + u3) / 2;
            return new[] { cv * vr + cu * ur, cv * vc + cu * uc, Math.Atan2(vc, vr), (u1 - u3) / 2, (v0 - v2) / 2 };
        }
    }
}

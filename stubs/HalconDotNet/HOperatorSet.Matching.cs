// Stand-in for MVTec HALCON's HalconDotNet.HOperatorSet: shape and NCC matching, contours and point geometry.
// A shape model keeps edge points around its origin with their edge directions and scores a pose by how well
// the image's edge directions agree there; an NCC model keeps the template's grey values around its origin and
// scores a pose by normalised cross-correlation. Both search every pixel of the image's domain at every angle
// step of the model's range, without pyramids, and then refine each match's angle between the steps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HalconDotNet
{
    internal sealed class HMatchModel
    {
        internal readonly bool Ncc;
        internal readonly string Metric;
        internal readonly double[] Rows, Cols, DirRows, DirCols, Grey;
        internal readonly double AngleStart, AngleExtent, AngleStep, MinContrast, Radius;
        internal readonly List<HXld> Contours;
        internal readonly HRegion Region;

        internal HMatchModel(bool ncc, string metric, List<(double Row, double Col, double DirRow, double DirCol, double Grey)> points,
            double angleStart, double angleExtent, HTuple angleStep, double minContrast, List<HXld> contours, HRegion region)
        {
            if (points.Count == 0) throw new HOperatorException("the template has no " + (ncc ? "pixels" : "edges"));
            Ncc = ncc; Metric = metric; MinContrast = minContrast; Contours = contours; Region = region;
            Rows = points.Select(p => p.Row).ToArray(); Cols = points.Select(p => p.Col).ToArray();
            DirRows = points.Select(p => p.DirRow).ToArray(); DirCols = points.Select(p => p.DirCol).ToArray();
            Grey = points.Select(p => p.Grey).ToArray();
            Radius = Math.Max(1, points.Max(p => Math.Sqrt(p.Row * p.Row + p.Col * p.Col)));
            AngleStart = angleStart; AngleExtent = Math.Max(0, angleExtent);
            AngleStep = angleStep.Length == 1 && !(angleStep.Values[0] is string) ? angleStep.D : Math.Atan(1 / Radius);
            if (AngleStep <= 0) throw new HOperatorException("angle step must be positive");
        }

        internal static HMatchModel Of(HTuple modelID, bool ncc) =>
            modelID != null && modelID.Length == 1 && modelID.Values[0] is HMatchModel m && m.Ncc == ncc
                ? m : throw new HOperatorException("invalid " + (ncc ? "NCC" : "shape") + " model");

        // The model's angle steps inside the asked range, on a grid through angle 0.
        List<double> Angles(double start, double extent)
        {
            double lo = Math.Max(start, AngleStart), hi = Math.Min(start + extent, AngleStart + AngleExtent);
            var angles = new List<double>();
            if (hi < lo - 1e-9) return angles;
            for (long k = (long)Math.Ceiling(lo / AngleStep - 1e-9); k * AngleStep <= hi + 1e-9; k++) angles.Add(k * AngleStep);
            if (angles.Count == 0) angles.Add(lo);
            return angles;
        }

        // Sobel gradient of the image, row and column parts.
        static (double[] Row, double[] Col) Sobel(HImage im)
        {
            int w = im.Width, h = im.Height;
            var gr = new double[w * h]; var gc = new double[w * h];
            Func<int, int, int> at = (r, c) => im[Math.Max(0, Math.Min(h - 1, r)), Math.Max(0, Math.Min(w - 1, c))];
            for (int r = 0; r < h; r++)
                for (int c = 0; c < w; c++)
                {
                    gr[r * w + c] = (at(r + 1, c - 1) + 2 * at(r + 1, c) + at(r + 1, c + 1) - at(r - 1, c - 1) - 2 * at(r - 1, c) - at(r - 1, c + 1)) / 4.0;
                    gc[r * w + c] = (at(r - 1, c + 1) + 2 * at(r, c + 1) + at(r + 1, c + 1) - at(r - 1, c - 1) - 2 * at(r, c - 1) - at(r + 1, c - 1)) / 4.0;
                }
            return (gr, gc);
        }

        // The gradient as unit directions, zero below the minimum contrast.
        static (double[] Row, double[] Col) Directions((double[] Row, double[] Col) g, double minContrast)
        {
            var gr = new double[g.Row.Length]; var gc = new double[g.Row.Length];
            for (int k = 0; k < gr.Length; k++)
            {
                double amp = Math.Sqrt(g.Row[k] * g.Row[k] + g.Col[k] * g.Col[k]);
                if (amp < minContrast || amp == 0) continue;
                gr[k] = g.Row[k] / amp; gc[k] = g.Col[k] / amp;
            }
            return (gr, gc);
        }

        internal static (double[] Row, double[] Col) Gradient(HImage im, double minContrast) => Directions(Sobel(im), minContrast);

        // The model turned by the angle: point offsets rounded half up to whole pixels (so that angle 0 keeps the
        // model's shape) and the turned edge directions.
        (int[] Dr, int[] Dc, double[] Ur, double[] Uc) Turn(double angle)
        {
            int n = Rows.Length;
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            var t = (new int[n], new int[n], new double[n], new double[n]);
            for (int i = 0; i < n; i++)
            {
                t.Item1[i] = (int)Math.Floor(cos * Rows[i] - sin * Cols[i] + 0.5); t.Item2[i] = (int)Math.Floor(sin * Rows[i] + cos * Cols[i] + 0.5);
                t.Item3[i] = cos * DirRows[i] - sin * DirCols[i]; t.Item4[i] = sin * DirRows[i] + cos * DirCols[i];
            }
            return t;
        }

        internal List<(double Row, double Col, double Angle, double Score)> Find(HImage im, double angleStart, double angleExtent,
            double minScore, int numMatches, double maxOverlap)
        {
            int w = im.Width, h = im.Height, n = Rows.Length;
            var sobel = Ncc ? (Row: null, Col: null) : Sobel(im);
            var (gr, gc) = Ncc ? (null, null) : Directions(sobel, MinContrast);
            byte[] grey = im.Gray;
            int[] template = Ncc ? Grey.Select(g => (int)Math.Round(g)).ToArray() : null;
            double sumT = Ncc ? template.Sum() : 0, sumT2 = Ncc ? template.Sum(t => (double)t * t) - sumT * sumT / n : 0;
            var best = new Dictionary<long, (double Score, double Angle)>();
            foreach (double angle in Angles(angleStart, angleExtent))
            {
                var turned = Turn(angle);
                int rMin = turned.Dr.Min(), rMax = turned.Dr.Max(), cMin = turned.Dc.Min(), cMax = turned.Dc.Max();
                var offsets = Enumerable.Range(0, n).Select(i => turned.Dr[i] * w + turned.Dc[i]).ToArray();
                foreach (HRun run in im.Domain.Runs)
                {
                    if (run.Row + rMin < 0 || run.Row + rMax >= h) continue;
                    int c0 = Math.Max(run.C0, -cMin), c1 = Math.Min(run.C1, w - 1 - cMax);
                    if (c1 < c0) continue;
                    for (int c = c0; c <= c1; c++)
                    {
                        double score = Ncc ? NccScore(grey, run.Row * w + c, offsets, template, sumT, sumT2) : ShapeScore(gr, gc, run.Row * w + c, offsets, turned.Ur, turned.Uc, minScore);
                        if (score < minScore) continue;
                        long key = HRegion.Key(run.Row, c);
                        if (!best.TryGetValue(key, out var old) || score > old.Score) best[key] = (score, angle);
                    }
                }
            }
            var found = new List<(double Row, double Col, double Angle, double Score)>();
            foreach (var m in best.OrderByDescending(e => e.Value.Score).ThenBy(e => e.Key))
            {
                double row = m.Key >> 32, col = (int)(m.Key & 0xffffffff);
                // Overlap is measured here between two discs of the model's radius; HALCON
                // compares the smallest enclosing rectangles of the model at the two matches.
                if (found.Any(f => Overlap(Math.Sqrt((f.Row - row) * (f.Row - row) + (f.Col - col) * (f.Col - col))) > maxOverlap)) continue;
                found.Add((row, col, m.Value.Angle, m.Value.Score));
                if (numMatches > 0 && found.Count == numMatches) break;
            }
            double lo = Math.Max(angleStart, AngleStart), hi = Math.Min(angleStart + angleExtent, AngleStart + AngleExtent), fine = AngleStep / 10;
            if (hi - lo < 1e-9 || w < 2 || h < 2) return found;

            bool local = Metric == "ignore_local_polarity", global = Metric == "ignore_global_polarity", either = Metric == "ignore_polarity";
            double[] image = Ncc ? grey.Select(g => (double)g).ToArray() : null;
            HashSet<long> domain = im.Domain.PixelSet();
            // The score with the model's points turned exactly and the image read between pixels (bilinear); -1
            // where the model leaves the image.
            double Exact(double angle, double row, double col)
            {
                double cos = Math.Cos(angle), sin = Math.Sin(angle), sum = 0, s = 0, s2 = 0, st = 0;
                for (int i = 0; i < n; i++)
                {
                    double r = row + cos * Rows[i] - sin * Cols[i], c = col + sin * Rows[i] + cos * Cols[i];
                    if (r < 0 || r > h - 1 || c < 0 || c > w - 1) return -1;
                    int r0 = Math.Min((int)r, h - 2), c0 = Math.Min((int)c, w - 2), k = r0 * w + c0;
                    double fr = r - r0, fc = c - c0;
                    double At(double[] f) => (1 - fr) * ((1 - fc) * f[k] + fc * f[k + 1]) + fr * ((1 - fc) * f[k + w] + fc * f[k + w + 1]);
                    if (Ncc)
                    {
                        double v = At(image);
                        s += v; s2 += v * v; st += template[i] * v;
                        continue;
                    }
                    double dr = At(sobel.Row), dc = At(sobel.Col), amp = Math.Sqrt(dr * dr + dc * dc);
                    double dot = amp < MinContrast ? 0 : ((cos * DirRows[i] - sin * DirCols[i]) * dr + (sin * DirRows[i] + cos * DirCols[i]) * dc) / amp;
                    sum += local ? Math.Abs(dot) : dot;
                }
                if (!Ncc) return (global ? Math.Abs(sum) : sum) / n;
                double var = s2 - s * s / n;
                if (var <= 1e-9 || sumT2 <= 1e-9) return 0;
                double ncc = (st - sumT * s / n) / Math.Sqrt(var * sumT2);
                return either ? Math.Abs(ncc) : ncc;
            }
            // The best placement at the angle with the origin on the domain within a pixel of the match, in steps.
            (double Row, double Col, double Angle, double Score) Place(double angle, (double Row, double Col, double Angle, double Score) f, double step)
            {
                var placed = (Row: f.Row, Col: f.Col, Angle: angle, Score: -2.0);
                for (double r = f.Row - 1; r <= f.Row + 1 + 1e-9; r += step)
                    for (double c = f.Col - 1; c <= f.Col + 1 + 1e-9; c += step)
                    {
                        if (!domain.Contains(HRegion.Key((int)Math.Floor(r + 0.5), (int)Math.Floor(c + 0.5)))) continue;
                        double score = Exact(angle, r, c);
                        if (score > placed.Score) placed = (r, c, angle, score);
                    }
                return placed;
            }
            // Each match's angle refined between the steps: the best of finer angles within two steps of it, with the
            // model also placed half a pixel aside, and a parabola through that angle's score and its neighbours'.
            // The match keeps a whole pixel, the best at that angle.
            for (int k = 0; k < found.Count; k++)
            {
                var profile = new List<(double Angle, double Score)>();
                for (int j = -20; j <= 20; j++)
                {
                    double angle = found[k].Angle + j * fine;
                    if (angle >= lo - 1e-9 && angle <= hi + 1e-9) profile.Add((angle, Place(angle, found[k], 0.5).Score));
                }
                double top = profile.Max(p => p.Score);
                int at = profile.FindIndex(p => p.Score == top);
                double refined = profile[at].Angle;
                if (at > 0 && at < profile.Count - 1)
                {
                    double a = profile[at - 1].Score, c = profile[at + 1].Score, curve = a - 2 * top + c;
                    if (curve < 0) refined += 0.5 * (a - c) / curve * fine;
                }
                found[k] = Place(Math.Max(lo, Math.Min(hi, refined)), found[k], 1);
            }
            return found.Where(f => f.Score >= minScore).OrderByDescending(f => f.Score).ToList();
        }

        // The share of the model's disc that a second disc at this distance covers.
        double Overlap(double d)
        {
            double r = Radius;
            if (d >= 2 * r) return 0;
            return (2 * r * r * Math.Acos(d / (2 * r)) - d / 2 * Math.Sqrt(4 * r * r - d * d)) / (Math.PI * r * r);
        }

        // Mean agreement of edge directions; stops once the minimum score can no longer be reached.
        double ShapeScore(double[] gr, double[] gc, int b, int[] offsets, double[] ur, double[] uc, double minScore)
        {
            int n = offsets.Length;
            bool local = Metric == "ignore_local_polarity", global = Metric == "ignore_global_polarity";
            double sum = 0, need = minScore * n;
            for (int i = 0; i < n; i++)
            {
                int k = b + offsets[i];
                double dot = ur[i] * gr[k] + uc[i] * gc[k];
                sum += local ? Math.Abs(dot) : dot;
                if ((global ? Math.Abs(sum) : sum) + (n - 1 - i) < need) return 0;
            }
            return (global ? Math.Abs(sum) : sum) / n;
        }

        double NccScore(byte[] grey, int b, int[] offsets, int[] template, double sumT, double sumT2)
        {
            int n = offsets.Length;
            long st = 0, s = 0, s2 = 0;
            for (int i = 0; i < n; i++)
            {
                int v = grey[b + offsets[i]];
                st += template[i] * v; s += v; s2 += v * v;
            }
            double var = s2 - (double)s * s / n;
            if (var <= 1e-9 || sumT2 <= 1e-9) return 0;
            double ncc = (st - sumT * s / n) / Math.Sqrt(var * sumT2);
            // Here only 'ignore_polarity' takes the magnitude, and 'ignore_global_polarity' keeps
            // the signed correlation; HALCON's NCC metrics are 'use_polarity' and
            // 'ignore_global_polarity', the latter ignoring the sign.
            return Metric == "ignore_polarity" ? Math.Abs(ncc) : ncc;
        }
    }

    public static partial class HOperatorSet
    {
        static HTuple MatchHandle(object handle) => new HTuple(new[] { handle });

        static double MatchNumber(HTuple t, double auto) => t.Length == 1 && !(t.Values[0] is string) ? t.D : auto;

        static void MatchResults(List<(double Row, double Col, double Angle, double Score)> found, out HTuple row, out HTuple column, out HTuple angle, out HTuple score)
        {
            row = new HTuple(found.Select(f => f.Row).ToArray()); column = new HTuple(found.Select(f => f.Col).ToArray());
            angle = new HTuple(found.Select(f => f.Angle).ToArray()); score = new HTuple(found.Select(f => f.Score).ToArray());
        }

        // Closed contours along the pixel borders of each region ('border'), clockwise on screen.
        public static void GenContourRegionXld(HObject regions, out HObject contours, HTuple mode)
        {
            // Only 'border' is accepted; HALCON also offers the modes 'center' and 'border_holes'.
            if (mode.S != "border") throw new HOperatorException("unsupported mode " + mode.S);
            var result = new List<HIconic>();
            foreach (HRegion region in regions.Regions)
            {
                HashSet<long> set = region.PixelSet();
                var next = new Dictionary<long, List<long>>();
                void Edge(int r0, int c0, int r1, int c1)
                {
                    long from = HRegion.Key(r0, c0);
                    if (!next.TryGetValue(from, out var list)) next[from] = list = new List<long>();
                    list.Add(HRegion.Key(r1, c1));
                }
                foreach (var (r, c) in region.Pixels)
                {
                    if (!set.Contains(HRegion.Key(r - 1, c))) Edge(r, c, r, c + 1);
                    if (!set.Contains(HRegion.Key(r, c + 1))) Edge(r, c + 1, r + 1, c + 1);
                    if (!set.Contains(HRegion.Key(r + 1, c))) Edge(r + 1, c + 1, r + 1, c);
                    if (!set.Contains(HRegion.Key(r, c - 1))) Edge(r + 1, c, r, c);
                }
                foreach (long start in next.Keys.OrderBy(k => k).ToList())
                    while (next[start].Count > 0)
                    {
                        var points = new List<(double, double)>();
                        long at = start;
                        do
                        {
                            points.Add(((at >> 32) - 0.5, (int)(at & 0xffffffff) - 0.5));
                            List<long> outs = next[at];
                            long to = outs[0];
                            outs.RemoveAt(0);
                            at = to;
                        } while (at != start);
                        points.Add(points[0]);
                        result.Add(new HXld(points));
                    }
            }
            contours = new HObject(result);
        }

        public static void GenContourPolygonXld(out HObject contour, HTuple row, HTuple col)
        {
            if (row.Length != col.Length) throw new HOperatorException("rows and columns differ in number");
            contour = new HObject(new HXld(Doubles(row).Zip(Doubles(col), (r, c) => (r, c))));
        }

        public static void AffineTransContourXld(HObject contours, out HObject contoursAffineTrans, HTuple homMat2D)
        {
            double[] m = homMat2D.ToDArr();
            contoursAffineTrans = new HObject(contours.Obj.Select(o => (HIconic)new HXld(((HXld)o).Points.Select(p => Apply(m, p.Row, p.Col)))));
        }

        // Model points: the contour points around the centre of their bounding box, directions normal to the contour
        // between the points two before and two after.
        public static void CreateShapeModelXld(HObject contours, HTuple numLevels, HTuple angleStart, HTuple angleExtent, HTuple angleStep,
            HTuple optimization, HTuple metric, HTuple minContrast, out HTuple modelID)
        {
            List<HXld> xlds = contours.Obj.Select(o => o as HXld ?? throw new HOperatorException("contours expected")).ToList();
            var all = xlds.SelectMany(x => x.Points).ToList();
            if (all.Count == 0) throw new HOperatorException("the contours have no points");
            double oRow = (all.Min(p => p.Row) + all.Max(p => p.Row)) / 2, oCol = (all.Min(p => p.Col) + all.Max(p => p.Col)) / 2;
            var points = new List<(double, double, double, double, double)>();
            foreach (HXld x in xlds)
            {
                var p = x.Points;
                bool closed = p.Count > 2 && p[0] == p[p.Count - 1];
                int count = closed ? p.Count - 1 : p.Count;
                for (int i = 0; i < count; i++)
                {
                    var before = p[closed ? (i - 2 + 2 * count) % count : Math.Max(0, i - 2)];
                    var after = p[closed ? (i + 2) % count : Math.Min(count - 1, i + 2)];
                    double tr = after.Row - before.Row, tc = after.Col - before.Col, len = Math.Sqrt(tr * tr + tc * tc);
                    if (len == 0) continue;
                    points.Add((p[i].Row - oRow, p[i].Col - oCol, -tc / len, tr / len, 0));
                }
            }
            double[] origin = { 1, 0, -oRow, 0, 1, -oCol };
            // numLevels and optimization are ignored, so no pyramid is built and no points are
            // left out, unlike HALCON.
            var model = new HMatchModel(false, metric.S, points, angleStart.D, angleExtent.D, angleStep, MatchNumber(minContrast, 10),
                xlds.Select(x => new HXld(x.Points.Select(q => Apply(origin, q.Row, q.Col)))).ToList(), null);
            modelID = MatchHandle(model);
        }

        // Model points: the template's domain pixels with an edge of at least the contrast, around the domain's centre of gravity.
        public static void CreateShapeModel(HObject template, HTuple numLevels, HTuple angleStart, HTuple angleExtent, HTuple angleStep,
            HTuple optimization, HTuple metric, HTuple contrast, HTuple minContrast, out HTuple modelID)
        {
            HImage im = template.Image();
            // A contrast of 'auto' or a tuple of hysteresis thresholds falls back to a fixed 30
            // here; HALCON determines 'auto' from the template and applies hysteresis for a tuple.
            // numLevels and optimization are ignored.
            var (gr, gc) = HMatchModel.Gradient(im, MatchNumber(contrast, 30));
            AreaCenter(template, out HTuple area, out HTuple oRow, out HTuple oCol);
            var points = im.Domain.Pixels.Where(p => gr[p.Row * im.Width + p.Col] != 0 || gc[p.Row * im.Width + p.Col] != 0)
                .Select(p => (p.Row - oRow.D, p.Col - oCol.D, gr[p.Row * im.Width + p.Col], gc[p.Row * im.Width + p.Col], 0.0)).ToList();
            // A minContrast of 'auto' becomes a fixed 10 here, where HALCON determines it
            // automatically.
            var model = new HMatchModel(false, metric.S, points, angleStart.D, angleExtent.D, angleStep, MatchNumber(minContrast, 10),
                new List<HXld> { new HXld(points.Select(p => (p.Item1, p.Item2))) }, null);
            modelID = MatchHandle(model);
        }

        public static void FindShapeModel(HObject image, HTuple modelID, HTuple angleStart, HTuple angleExtent, HTuple minScore, HTuple numMatches,
            HTuple maxOverlap, HTuple subPixel, HTuple numLevels, HTuple greediness, out HTuple row, out HTuple column, out HTuple angle, out HTuple score)
        {
            // numLevels, subPixel and greediness are ignored; rows and columns stay whole pixels
            // whatever subPixel asks, whereas HALCON refines them to subpixel accuracy in modes
            // such as 'least_squares'.
            var found = HMatchModel.Of(modelID, false).Find(image.Image(), angleStart.D, angleExtent.D, minScore.D, numMatches.I, maxOverlap.D);
            MatchResults(found, out row, out column, out angle, out score);
        }

        // The model's contours around its origin (0, 0).
        public static void GetShapeModelContours(out HObject modelContours, HTuple modelID, HTuple level)
        {
            // The level is ignored, so every level gives the same contours, whereas HALCON returns
            // the contours of the asked pyramid level.
            modelContours = new HObject(HMatchModel.Of(modelID, false).Contours);
        }

        // The template's grey values over its domain, around the domain's centre of gravity.
        public static void CreateNccModel(HObject template, HTuple numLevels, HTuple angleStart, HTuple angleExtent, HTuple angleStep,
            HTuple metric, out HTuple modelID)
        {
            HImage im = template.Image();
            AreaCenter(template, out HTuple area, out HTuple oRow, out HTuple oCol);
            var points = im.Domain.Pixels.Select(p => (p.Row - oRow.D, p.Col - oCol.D, 0.0, 0.0, (double)im[p.Row, p.Col])).ToList();
            double[] origin = { 1, 0, -oRow.D, 0, 1, -oCol.D };
            // numLevels is ignored; HALCON builds a pyramid with that many levels.
            var model = new HMatchModel(true, metric.S, points, angleStart.D, angleExtent.D, angleStep, 0, null, TransformRegion(im.Domain, origin));
            modelID = MatchHandle(model);
        }

        public static void FindNccModel(HObject image, HTuple modelID, HTuple angleStart, HTuple angleExtent, HTuple minScore, HTuple numMatches,
            HTuple maxOverlap, HTuple subPixel, HTuple numLevels, out HTuple row, out HTuple column, out HTuple angle, out HTuple score)
        {
            // numLevels and subPixel are ignored, so positions stay whole pixels even with
            // subPixel 'true', unlike HALCON.
            var found = HMatchModel.Of(modelID, true).Find(image.Image(), angleStart.D, angleExtent.D, minScore.D, numMatches.I, maxOverlap.D);
            MatchResults(found, out row, out column, out angle, out score);
        }

        // The template's domain around the model's origin (0, 0).
        public static void GetNccModelRegion(out HObject modelRegion, HTuple modelID)
        {
            modelRegion = new HObject(HMatchModel.Of(modelID, true).Region);
        }

        public static void DistancePp(HTuple row1, HTuple column1, HTuple row2, HTuple column2, out HTuple distance)
        {
            distance = EachPoints(row1, column1, row2, column2, (r1, c1, r2, c2) => Math.Sqrt((r2 - r1) * (r2 - r1) + (c2 - c1) * (c2 - c1)));
        }

        // The angle of the line from the first to the second point against the column axis, counter-clockwise, -pi..pi.
        public static void AngleLx(HTuple row1, HTuple column1, HTuple row2, HTuple column2, out HTuple angle)
        {
            angle = EachPoints(row1, column1, row2, column2, (r1, c1, r2, c2) => Math.Atan2(r1 - r2, c2 - c1));
        }

        // The orientation of a line, -pi/2..pi/2.
        public static void LineOrientation(HTuple rowBegin, HTuple colBegin, HTuple rowEnd, HTuple colEnd, out HTuple phi)
        {
            phi = EachPoints(rowBegin, colBegin, rowEnd, colEnd, (r1, c1, r2, c2) =>
            {
                double a = Math.Atan2(r1 - r2, c2 - c1);
                return a > Math.PI / 2 + 1e-12 ? a - Math.PI : a <= -Math.PI / 2 + 1e-12 ? a + Math.PI : a;
            });
        }

        static HTuple EachPoints(HTuple a, HTuple b, HTuple c, HTuple d, Func<double, double, double, double, double> f)
        {
            int n = a.Length;
            if (b.Length != n || c.Length != n || d.Length != n) throw new HOperatorException("tuples of different lengths");
            var r = new double[n];
            for (int i = 0; i < n; i++) r[i] = f(a[i].D, b[i].D, c[i].D, d[i].D);
            return new HTuple(r);
        }

        // An algebraic least-squares circle through the contour's points; the arc runs over all of them.
        public static void FitCircleContourXld(HObject contours, HTuple algorithm, HTuple maxNumPoints, HTuple maxClosureDist, HTuple clippingEndPoints,
            HTuple iterations, HTuple clippingFactor, out HTuple row, out HTuple column, out HTuple radius, out HTuple startPhi, out HTuple endPhi, out HTuple pointOrder)
        {
            // algorithm, maxNumPoints, maxClosureDist, clippingEndPoints, iterations and
            // clippingFactor are ignored, so every contour gets the plain algebraic fit; HALCON
            // also offers robust and geometric fits such as 'ahuber' and 'geotukey'.
            row = new HTuple(); column = new HTuple(); radius = new HTuple(); startPhi = new HTuple(); endPhi = new HTuple(); pointOrder = new HTuple();
            foreach (HIconic o in contours.Obj)
            {
                var p = (o as HXld ?? throw new HOperatorException("contours expected")).Points;
                if (p.Count < 3) throw new HOperatorException("a circle needs at least 3 points");
                // Solves r^2 + c^2 + a r + b c + e = 0 in the least-squares sense.
                double[,] m = new double[3, 4];
                foreach (var (r, c) in p)
                {
                    double[] v = { r, c, 1, -(r * r + c * c) };
                    for (int i = 0; i < 3; i++)
                        for (int j = 0; j < 4; j++) m[i, j] += v[i] * v[j];
                }
                double[] x = SolveCircle(m);
                double cr = -x[0] / 2, cc = -x[1] / 2, rad2 = cr * cr + cc * cc - x[2];
                if (rad2 <= 0) throw new HOperatorException("no circle fits the points");
                Func<(double Row, double Col), double> phi = q => Math.Atan2(cr - q.Row, q.Col - cc);
                double signedArea = 0;
                for (int i = 0; i + 1 < p.Count; i++) signedArea += (p[i].Col - cc) * (cr - p[i + 1].Row) - (p[i + 1].Col - cc) * (cr - p[i].Row);
                row.Values.Add(cr); column.Values.Add(cc); radius.Values.Add(Math.Sqrt(rad2));
                startPhi.Values.Add(phi(p[0])); endPhi.Values.Add(phi(p[p.Count - 1]));
                pointOrder.Values.Add(signedArea >= 0 ? "positive" : "negative");
            }
        }

        static double[] SolveCircle(double[,] m)
        {
            double norm = Enumerable.Range(0, 9).Max(i => Math.Abs(m[i / 3, i % 3]));
            for (int k = 0; k < 3; k++)
            {
                int pivot = Enumerable.Range(k, 3 - k).OrderByDescending(i => Math.Abs(m[i, k])).First();
                if (Math.Abs(m[pivot, k]) <= 1e-12 * norm) throw new HOperatorException("no circle fits the points");
                for (int j = 0; j < 4; j++) { double t = m[k, j]; m[k, j] = m[pivot, j]; m[pivot, j] = t; }
                for (int i = 0; i < 3; i++)
                {
                    if (i == k) continue;
                    double f = m[i, k] / m[k, k];
                    for (int j = 0; j < 4; j++) m[i, j] -= f * m[k, j];
                }
            }
            return new[] { m[0, 3] / m[0, 0], m[1, 3] / m[1, 1], m[2, 3] / m[2, 2] };
        }
    }
}

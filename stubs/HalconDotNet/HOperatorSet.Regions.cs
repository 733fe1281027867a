// Stand-in for MVTec HALCON's HalconDotNet.HOperatorSet: regions, grey images and rigid transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HalconDotNet
{
    public static partial class HOperatorSet
    {
        static IEnumerable<double> Doubles(HTuple t) => t.Values.Select(HTuple.ToD);

        public static void GenRectangle1(out HObject rectangle, HTuple row1, HTuple column1, HTuple row2, HTuple column2)
        {
            rectangle = new HObject(HRegion.Rectangle((int)Math.Round(row1.D), (int)Math.Round(column1.D),
                (int)Math.Round(row2.D), (int)Math.Round(column2.D)));
        }

        public static void GenRectangle2(out HObject rectangle, HTuple row, HTuple column, HTuple phi, HTuple length1, HTuple length2)
        {
            double r0 = row.D, c0 = column.D, cos = Math.Cos(phi.D), sin = Math.Sin(phi.D), l1 = length1.D, l2 = length2.D;
            double reach = Math.Sqrt(l1 * l1 + l2 * l2);
            var pixels = new List<(int, int)>();
            for (int r = (int)Math.Floor(r0 - reach); r <= (int)Math.Ceiling(r0 + reach); r++)
                for (int c = (int)Math.Floor(c0 - reach); c <= (int)Math.Ceiling(c0 + reach); c++)
                {
                    double u = (c - c0) * cos - (r - r0) * sin, v = (c - c0) * sin + (r - r0) * cos;
                    if (Math.Abs(u) <= l1 + 1e-9 && Math.Abs(v) <= l2 + 1e-9) pixels.Add((r, c));
                }
            rectangle = new HObject(HRegion.FromPixels(pixels));
        }

        public static void GenCircle(out HObject circle, HTuple row, HTuple column, HTuple radius)
        {
            double r0 = row.D, c0 = column.D, rad = radius.D;
            var pixels = new List<(int, int)>();
            for (int r = (int)Math.Floor(r0 - rad); r <= (int)Math.Ceiling(r0 + rad); r++)
                for (int c = (int)Math.Floor(c0 - rad); c <= (int)Math.Ceiling(c0 + rad); c++)
                    if ((r - r0) * (r - r0) + (c - c0) * (c - c0) <= rad * rad + 1e-9) pixels.Add((r, c));
            circle = new HObject(HRegion.FromPixels(pixels));
        }

        public static void Union1(HObject region, out HObject regionUnion)
        {
            regionUnion = new HObject(new HRegion(region.Regions.SelectMany(r => r.Runs)));
        }

        public static void Union2(HObject region1, HObject region2, out HObject regionUnion)
        {
            HRegion other = new HRegion(region2.Regions.SelectMany(r => r.Runs));
            regionUnion = new HObject(region1.Regions.Select(r => r.Union(other)));
        }

        public static void Difference(HObject region, HObject sub, out HObject regionDifference)
        {
            HRegion other = new HRegion(sub.Regions.SelectMany(r => r.Runs));
            regionDifference = new HObject(region.Regions.Select(r => r.Difference(other)));
        }

        public static void ConcatObj(HObject objects1, HObject objects2, out HObject objectsConcat)
        {
            objectsConcat = new HObject(objects1.Obj.Concat(objects2.Obj));
        }

        public static void CountObj(HObject objects, out HTuple number)
        {
            number = objects.CountObj();
        }

        public static void AreaCenter(HObject regions, out HTuple area, out HTuple row, out HTuple column)
        {
            area = new HTuple(); row = new HTuple(); column = new HTuple();
            foreach (HRegion r in regions.Regions)
            {
                long a = r.Area;
                area.Values.Add(a);
                row.Values.Add(a == 0 ? 0.0 : r.Pixels.Sum(p => (double)p.Row) / a);
                column.Values.Add(a == 0 ? 0.0 : r.Pixels.Sum(p => (double)p.Col) / a);
            }
        }

        public static void SmallestRectangle1(HObject regions, out HTuple row1, out HTuple column1, out HTuple row2, out HTuple column2)
        {
            row1 = new HTuple(); column1 = new HTuple(); row2 = new HTuple(); column2 = new HTuple();
            foreach (HRegion r in regions.Regions)
            {
                bool empty = r.Runs.Count == 0;
                row1.Values.Add(empty ? 0L : r.Runs.Min(x => x.Row)); column1.Values.Add(empty ? 0L : r.Runs.Min(x => x.C0));
                row2.Values.Add(empty ? 0L : r.Runs.Max(x => x.Row)); column2.Values.Add(empty ? 0L : r.Runs.Max(x => x.C1));
            }
        }

        public static void Threshold(HObject image, out HObject region, HTuple minGray, HTuple maxGray)
        {
            HImage im = image.Image();
            double min = minGray.D, max = maxGray.D;
            region = new HObject(HRegion.FromPixels(im.Domain.Pixels.Where(p => im[p.Row, p.Col] >= min && im[p.Row, p.Col] <= max)));
        }

        public static void Connection(HObject region, out HObject connectedRegions)
        {
            var parts = new List<HIconic>();
            foreach (HRegion r in region.Regions)
            {
                HashSet<long> left = r.PixelSet();
                foreach (var p in r.Pixels)
                {
                    if (!left.Remove(HRegion.Key(p.Row, p.Col))) continue;
                    var part = new List<(int, int)> { p };
                    var stack = new Stack<(int Row, int Col)>();
                    stack.Push(p);
                    while (stack.Count > 0)
                    {
                        var q = stack.Pop();
                        for (int dr = -1; dr <= 1; dr++)
                            for (int dc = -1; dc <= 1; dc++)
                                if (left.Remove(HRegion.Key(q.Row + dr, q.Col + dc)))
                                {
                                    part.Add((q.Row + dr, q.Col + dc));
                                    stack.Push((q.Row + dr, q.Col + dc));
                                }
                    }
                    parts.Add(HRegion.FromPixels(part));
                }
            }
            connectedRegions = new HObject(parts);
        }

        public static void SelectShape(HObject regions, out HObject selectedRegions, HTuple features, HTuple operation, HTuple min, HTuple max)
        {
            if (features.S != "area") throw new HOperatorException("unsupported feature " + features.S);
            double lo = min.D, hi = max.D;
            selectedRegions = new HObject(regions.Regions.Where(r => r.Area >= lo && r.Area <= hi));
        }

        public static void ReduceDomain(HObject image, HObject region, out HObject imageReduced)
        {
            HRegion domain = new HRegion(region.Regions.SelectMany(r => r.Runs));
            imageReduced = new HObject(image.Obj.Select(o => (HIconic)((HImage)o).WithDomain(domain.Intersection(((HImage)o).Domain))));
        }

        public static void GetImageSize(HObject image, out HTuple width, out HTuple height)
        {
            HImage im = image.Image();
            width = im.Width; height = im.Height;
        }

        public static void CopyImage(HObject image, out HObject dupImage)
        {
            HImage im = image.Image();
            dupImage = new HObject(new HImage(im.Width, im.Height, im.Channels.Select(c => (byte[])c.Clone()).ToArray(), im.Domain));
        }

        public static void ScaleImage(HObject image, out HObject imageScaled, HTuple mult, HTuple add)
        {
            HImage im = image.Image();
            double m = mult.D, a = add.D;
            byte[][] channels = im.Channels.Select(c => (byte[])c.Clone()).ToArray();
            foreach (var (r, c) in im.Domain.Pixels)
                foreach (byte[] ch in channels)
                    ch[r * im.Width + c] = (byte)Math.Max(0, Math.Min(255, Math.Round(ch[r * im.Width + c] * m + a)));
            imageScaled = new HObject(new HImage(im.Width, im.Height, channels, im.Domain));
        }

        public static void VectorAngleToRigid(HTuple row1, HTuple column1, HTuple angle1, HTuple row2, HTuple column2, HTuple angle2, out HTuple homMat2D)
        {
            double phi = angle2.D - angle1.D, cos = Math.Cos(phi), sin = Math.Sin(phi);
            double r1 = row1.D, c1 = column1.D;
            homMat2D = new HTuple(new[] { cos, -sin, row2.D - (cos * r1 - sin * c1), sin, cos, column2.D - (sin * r1 + cos * c1) });
        }

        static (double Row, double Col) Apply(double[] m, double row, double col) =>
            (m[0] * row + m[1] * col + m[2], m[3] * row + m[4] * col + m[5]);

        static double[] Invert(double[] m)
        {
            double det = m[0] * m[4] - m[1] * m[3];
            if (Math.Abs(det) < 1e-12) throw new HOperatorException("matrix is not invertible");
            double a = m[4] / det, b = -m[1] / det, d = -m[3] / det, e = m[0] / det;
            return new[] { a, b, -(a * m[2] + b * m[5]), d, e, -(d * m[2] + e * m[5]) };
        }

        // The pixels whose centres map back (by the inverse transform) into the region.
        static HRegion TransformRegion(HRegion region, double[] m)
        {
            if (region.Area == 0) return region;
            double[] inv = Invert(m);
            var corners = region.Runs.SelectMany(r => new[] { Apply(m, r.Row, r.C0), Apply(m, r.Row, r.C1) }).ToList();
            int rMin = (int)Math.Floor(corners.Min(p => p.Row)) - 1, rMax = (int)Math.Ceiling(corners.Max(p => p.Row)) + 1;
            int cMin = (int)Math.Floor(corners.Min(p => p.Col)) - 1, cMax = (int)Math.Ceiling(corners.Max(p => p.Col)) + 1;
            HashSet<long> set = region.PixelSet();
            var pixels = new List<(int, int)>();
            for (int r = rMin; r <= rMax; r++)
                for (int c = cMin; c <= cMax; c++)
                {
                    var (sr, sc) = Apply(inv, r, c);
                    if (set.Contains(HRegion.Key((int)Math.Floor(sr + 0.5), (int)Math.Floor(sc + 0.5)))) pixels.Add((r, c));
                }
            return HRegion.FromPixels(pixels);
        }

        public static void AffineTransRegion(HObject region, out HObject regionAffineTrans, HTuple homMat2D, HTuple interpolate)
        {
            double[] m = homMat2D.ToDArr();
            regionAffineTrans = new HObject(region.Regions.Select(r => (HIconic)TransformRegion(r, m)));
        }

        public static void AffineTransImage(HObject image, out HObject imageAffineTrans, HTuple homMat2D, HTuple interpolation, HTuple adaptImageSize)
        {
            HImage im = image.Image();
            double[] m = homMat2D.ToDArr(), inv = Invert(m);
            byte[][] channels = im.Channels.Select(c => new byte[c.Length]).ToArray();
            for (int r = 0; r < im.Height; r++)
                for (int c = 0; c < im.Width; c++)
                {
                    var (sr, sc) = Apply(inv, r, c);
                    int ir = (int)Math.Floor(sr + 0.5), ic = (int)Math.Floor(sc + 0.5);
                    if (ir < 0 || ic < 0 || ir >= im.Height || ic >= im.Width) continue;
                    for (int k = 0; k < channels.Length; k++) channels[k][r * im.Width + c] = im.Channels[k][ir * im.Width + ic];
                }
            imageAffineTrans = new HObject(new HImage(im.Width, im.Height, channels, TransformRegion(im.Domain, m).Clip(im.Width, im.Height)));
        }
    }
}

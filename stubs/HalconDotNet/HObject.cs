// Stand-in for MVTec HALCON's HalconDotNet.HObject: a tuple of iconic objects. Images are grey or RGB byte
// channels with a domain, regions are sorted pixel runs, contours are point lists.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HalconDotNet
{
    public class HObject : IDisposable
    {
        internal List<HIconic> Items;

        public HObject() { }
        internal HObject(IEnumerable<HIconic> items) { Items = items.ToList(); }
        internal HObject(HIconic item) : this(new[] { item }) { }

        public bool IsInitialized() => Items != null;
        public int CountObj() => Obj.Count;
        public void Dispose() { Items = null; }

        internal List<HIconic> Obj => Items ?? throw new HOperatorException("object is not initialized");
        internal HImage Image(int i = 0) => Obj.Count > i && Obj[i] is HImage im ? im : throw new HOperatorException("image expected");
        internal HRegion Region(int i = 0) => Obj.Count > i ? Obj[i].AsRegion() : throw new HOperatorException("region expected");
        internal IEnumerable<HRegion> Regions => Obj.Select(o => o.AsRegion());
    }

    internal abstract class HIconic
    {
        internal abstract HRegion AsRegion();
    }

    internal sealed partial class HImage : HIconic
    {
        internal readonly int Width, Height;
        internal readonly byte[][] Channels;
        internal HRegion Domain;

        internal HImage(int width, int height, byte[] gray = null, HRegion domain = null)
            : this(width, height, new[] { gray ?? new byte[width * height] }, domain) { }

        internal HImage(int width, int height, byte[][] channels, HRegion domain = null)
        {
            Width = width; Height = height; Channels = channels;
            Domain = domain ?? HRegion.Rectangle(0, 0, height - 1, width - 1);
        }

        internal byte[] Gray => Channels[0];
        internal byte this[int row, int col] => Gray[row * Width + col];
        internal HImage WithDomain(HRegion domain) => new HImage(Width, Height, Channels, domain.Clip(Width, Height));
        internal override HRegion AsRegion() => Domain;
    }

    internal struct HRun
    {
        internal int Row, C0, C1;
        internal HRun(int row, int c0, int c1) { Row = row; C0 = c0; C1 = c1; }
    }

    internal sealed partial class HRegion : HIconic
    {
        internal readonly List<HRun> Runs;

        internal HRegion(IEnumerable<HRun> runs) { Runs = Normalize(runs); }

        internal static HRegion Rectangle(int r1, int c1, int r2, int c2) =>
            new HRegion(Enumerable.Range(r1, Math.Max(0, r2 - r1 + 1)).Select(r => new HRun(r, c1, c2)));

        internal static HRegion FromPixels(IEnumerable<(int Row, int Col)> pixels) =>
            new HRegion(pixels.Select(p => new HRun(p.Row, p.Col, p.Col)));

        static List<HRun> Normalize(IEnumerable<HRun> runs)
        {
            var sorted = runs.Where(r => r.C1 >= r.C0).OrderBy(r => r.Row).ThenBy(r => r.C0).ToList();
            var result = new List<HRun>();
            foreach (HRun r in sorted)
            {
                if (result.Count > 0 && result[result.Count - 1].Row == r.Row && result[result.Count - 1].C1 >= r.C0 - 1)
                {
                    HRun last = result[result.Count - 1];
                    result[result.Count - 1] = new HRun(r.Row, last.C0, Math.Max(last.C1, r.C1));
                }
                else result.Add(r);
            }
            return result;
        }

        internal IEnumerable<(int Row, int Col)> Pixels =>
            Runs.SelectMany(r => Enumerable.Range(r.C0, r.C1 - r.C0 + 1).Select(c => (r.Row, c)));

        internal long Area => Runs.Sum(r => (long)(r.C1 - r.C0 + 1));

        internal HRegion Union(HRegion other) => new HRegion(Runs.Concat(other.Runs));

        internal HRegion Intersection(HRegion other)
        {
            var rows = other.Runs.ToLookup(r => r.Row);
            return new HRegion(Runs.SelectMany(a => rows[a.Row].Select(b => new HRun(a.Row, Math.Max(a.C0, b.C0), Math.Min(a.C1, b.C1)))));
        }

        internal HRegion Difference(HRegion other)
        {
            var rows = other.Runs.ToLookup(r => r.Row);
            var result = new List<HRun>();
            foreach (HRun a in Runs)
            {
                int start = a.C0;
                foreach (HRun b in rows[a.Row].Where(b => b.C1 >= a.C0 && b.C0 <= a.C1))
                {
                    if (b.C0 > start) result.Add(new HRun(a.Row, start, b.C0 - 1));
                    start = Math.Max(start, b.C1 + 1);
                }
                if (start <= a.C1) result.Add(new HRun(a.Row, start, a.C1));
            }
            return new HRegion(result);
        }

        internal HRegion Clip(int width, int height) => Intersection(Rectangle(0, 0, height - 1, width - 1));
        internal override HRegion AsRegion() => this;

        internal HashSet<long> PixelSet() => new HashSet<long>(Pixels.Select(p => Key(p.Row, p.Col)));
        internal static long Key(int row, int col) => ((long)row << 32) | (uint)col;

        internal IEnumerable<(int Row, int Col)> Boundary()
        {
            HashSet<long> set = PixelSet();
            return Pixels.Where(p => !set.Contains(Key(p.Row - 1, p.Col)) || !set.Contains(Key(p.Row + 1, p.Col))
                || !set.Contains(Key(p.Row, p.Col - 1)) || !set.Contains(Key(p.Row, p.Col + 1)));
        }
    }

    internal sealed class HXld : HIconic
    {
        internal readonly List<(double Row, double Col)> Points;
        internal HXld(IEnumerable<(double Row, double Col)> points) { Points = points.ToList(); }
        internal override HRegion AsRegion() => HRegion.FromPixels(Points.Select(p => ((int)Math.Round(p.Row), (int)Math.Round(p.Col))));
    }
}

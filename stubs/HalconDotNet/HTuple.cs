// Stand-in for MVTec HALCON's HalconDotNet.HTuple: a tuple of integers, doubles, strings and handles,
// with the conversions, arithmetic, comparisons and Tuple* members that the project calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace HalconDotNet
{
    public partial class HTuple
    {
        internal readonly List<object> Values;

        public HTuple() { Values = new List<object>(); }
        public HTuple(HTuple t) { Values = new List<object>(t.Values); }
        public HTuple(int v) : this() { Values.Add((long)v); }
        public HTuple(long v) : this() { Values.Add(v); }
        public HTuple(double v) : this() { Values.Add(v); }
        public HTuple(string v) : this() { Values.Add(v); }
        public HTuple(bool v) : this() { Values.Add(v ? 1L : 0L); }
        public HTuple(int[] v) : this() { foreach (int x in v) Values.Add((long)x); }
        public HTuple(double[] v) : this() { foreach (double x in v) Values.Add(x); }
        public HTuple(string[] v) : this() { Values.AddRange(v); }
        public HTuple(params HTuple[] parts) : this() { foreach (HTuple p in parts) Values.AddRange(p.Values); }
        internal HTuple(IEnumerable<object> values) { Values = values.Select(Norm).ToList(); }

        static object Norm(object v) => v is int i ? (long)i : v is bool b ? (b ? 1L : 0L) : v is float f ? (double)f : v;

        public int Length => Values.Count;

        public HTuple this[int index]
        {
            get { return new HTuple(new[] { Values[index] }); }
            set { while (Values.Count <= index) Values.Add(0L); Values[index] = value.Values[0]; }
        }

        public double D => ToD(Single());
        public int I => (int)ToL(Single());
        public long L => ToL(Single());
        public string S => Single() as string ?? throw new HTupleAccessException("tuple element is not a string");
        public object O => Single();

        public double[] ToDArr() => Values.Select(ToD).ToArray();
        public int[] ToIArr() => Values.Select(v => (int)ToL(v)).ToArray();
        public string[] ToSArr() => Values.Select(Str).ToArray();

        object Single()
        {
            if (Values.Count != 1) throw new HTupleAccessException("tuple has " + Values.Count + " elements, one expected");
            return Values[0];
        }

        internal static double ToD(object v)
        {
            if (v is double d) return d;
            if (v is long l) return l;
            throw new HTupleAccessException("tuple element is not a number");
        }

        internal static long ToL(object v)
        {
            if (v is long l) return l;
            if (v is double d) return (long)d;
            throw new HTupleAccessException("tuple element is not a number");
        }

        static string Str(object v)
        {
            if (v is double d) return d.ToString("0.######", CultureInfo.InvariantCulture);
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        public override string ToString() => Values.Count == 1 ? Str(Values[0]) : "[" + string.Join(",", Values.Select(Str)) + "]";

        public static implicit operator HTuple(int v) => new HTuple(v);
        public static implicit operator HTuple(long v) => new HTuple(v);
        public static implicit operator HTuple(double v) => new HTuple(v);
        public static implicit operator HTuple(string v) => new HTuple(v);
        public static implicit operator HTuple(bool v) => new HTuple(v);
        public static implicit operator HTuple(int[] v) => new HTuple(v);
        public static implicit operator HTuple(double[] v) => new HTuple(v);
        public static implicit operator HTuple(string[] v) => new HTuple(v);
        public static implicit operator HTuple(HWindow w) => new HTuple(new object[] { w });
        public static implicit operator int(HTuple t) => t.I;
        public static implicit operator long(HTuple t) => t.L;
        public static implicit operator double(HTuple t) => t.D;
        public static implicit operator string(HTuple t) => t.S;

        static HTuple Each(HTuple a, HTuple b, Func<object, object, object> op)
        {
            if (a.Length != b.Length && a.Length != 1 && b.Length != 1)
                throw new HTupleAccessException("tuples of different lengths");
            int n = a.Length == 0 || b.Length == 0 ? 0 : Math.Max(a.Length, b.Length);
            var r = new HTuple();
            for (int i = 0; i < n; i++)
                r.Values.Add(op(a.Values[a.Length == 1 ? 0 : i], b.Values[b.Length == 1 ? 0 : i]));
            return r;
        }

        static HTuple Each(HTuple a, HTuple b, Func<long, long, long> li, Func<double, double, double> di) =>
            Each(a, b, (x, y) => x is long lx && y is long ly ? li(lx, ly) : (object)di(ToD(x), ToD(y)));

        public static HTuple operator +(HTuple a, HTuple b) =>
            Each(a, b, (x, y) => x is string || y is string ? Str(x) + Str(y)
                : x is long lx && y is long ly ? lx + ly : (object)(ToD(x) + ToD(y)));
        public static HTuple operator -(HTuple a, HTuple b) => Each(a, b, (x, y) => x - y, (x, y) => x - y);
        public static HTuple operator *(HTuple a, HTuple b) => Each(a, b, (x, y) => x * y, (x, y) => x * y);
        public static HTuple operator /(HTuple a, HTuple b) => Each(a, b, (x, y) => x / y, (x, y) => x / y);
        public static HTuple operator -(HTuple a) => Each(a, 0, (x, y) => -x, (x, y) => -x);
        public static bool operator <(HTuple a, HTuple b) => Compare(a, b) < 0;
        public static bool operator >(HTuple a, HTuple b) => Compare(a, b) > 0;
        public static bool operator <=(HTuple a, HTuple b) => Compare(a, b) <= 0;
        public static bool operator >=(HTuple a, HTuple b) => Compare(a, b) >= 0;

        static int Compare(HTuple a, HTuple b)
        {
            for (int i = 0; i < Math.Min(a.Length, b.Length); i++)
            {
                object x = a.Values[i], y = b.Values[i];
                int c = x is string sx && y is string sy ? string.CompareOrdinal(sx, sy) : ToD(x).CompareTo(ToD(y));
                if (c != 0) return c;
            }
            return a.Length.CompareTo(b.Length);
        }

        public HTuple TupleLength() => new HTuple(Length);
        public HTuple TupleSelect(HTuple index) => new HTuple(index.Values.Select(i => Values[(int)ToL(i)]));
        public HTuple TupleConcat(HTuple t) => new HTuple(this, t);
        public HTuple TupleDeg() => new HTuple(Values.Select(v => (object)(ToD(v) * 180.0 / Math.PI)));
        public HTuple TupleRad() => new HTuple(Values.Select(v => (object)(ToD(v) * Math.PI / 180.0)));
        public HTuple TupleLess(HTuple t) => new HTuple(Compare(this, t) < 0);
    }

    public class HalconException : Exception
    {
        public HalconException(string message) : base(message) { }
    }

    public class HTupleAccessException : HalconException
    {
        public HTupleAccessException(string message) : base(message) { }
    }

    public class HOperatorException : HalconException
    {
        public HOperatorException(string message) : base(message) { }
    }
}

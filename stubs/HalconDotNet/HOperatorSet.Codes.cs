// Stand-in for MVTec HALCON's HalconDotNet.HOperatorSet: 2D data codes and 1D bar codes, read inside the
// image's domain by ZXing.Net, and the binary threshold, rectangle and morphology operators of the barcode
// defect check.
using System;
using System.Collections.Generic;
using System.Linq;
using ZXing;
using ZXing.Common;

namespace HalconDotNet
{
    // A 2D data code model or a bar code model: its symbol type and parameters until it is cleared.
    internal sealed class HCodeModel
    {
        internal readonly string SymbolType;
        internal readonly Dictionary<string, HTuple> Params = new Dictionary<string, HTuple>();
        internal bool Cleared;
        internal HCodeModel(string symbolType) { SymbolType = symbolType; }
    }

    public static partial class HOperatorSet
    {
        /// <summary>
        /// Only these two symbol types are known to this stub; HALCON's create_data_code_2d_model
        /// also accepts others, such as PDF417, Aztec Code and Micro QR Code.
        /// </summary>
        static readonly Dictionary<string, BarcodeFormat> dataCodeTypes = new Dictionary<string, BarcodeFormat>
        {
            { "Data Matrix ECC 200", BarcodeFormat.DATA_MATRIX }, { "QR Code", BarcodeFormat.QR_CODE },
        };

        /// <summary>
        /// Only these two parameters and their listed values are accepted here; HALCON's
        /// set_data_code_2d_param takes many more, such as polarity and symbol size.
        /// </summary>
        static readonly Dictionary<string, string[]> dataCodeParams = new Dictionary<string, string[]>
        {
            { "default_parameters", new[] { "standard_recognition", "enhanced_recognition", "maximum_recognition" } },
            { "module_gap", new[] { "no", "small", "big" } },
        };

        /// <summary>
        /// A subset of HALCON's bar code types; others, such as the EAN and UPC add-on variants,
        /// give an error in this stub.
        /// </summary>
        static readonly Dictionary<string, BarcodeFormat> barCodeTypes = new Dictionary<string, BarcodeFormat>
        {
            { "2/5 Interleaved", BarcodeFormat.ITF }, { "Codabar", BarcodeFormat.CODABAR }, { "Code 128", BarcodeFormat.CODE_128 },
            { "GS1-128", BarcodeFormat.CODE_128 }, { "Code 39", BarcodeFormat.CODE_39 }, { "Code 93", BarcodeFormat.CODE_93 },
            { "EAN-13", BarcodeFormat.EAN_13 }, { "EAN-8", BarcodeFormat.EAN_8 }, { "UPC-A", BarcodeFormat.UPC_A },
            { "UPC-E", BarcodeFormat.UPC_E }, { "MSI", BarcodeFormat.MSI }, { "PharmaCode", BarcodeFormat.PHARMA_CODE },
            { "GS1 DataBar Omnidir", BarcodeFormat.RSS_14 }, { "GS1 DataBar Expanded", BarcodeFormat.RSS_EXPANDED },
        };

        static HCodeModel CodeModel(HTuple handle, bool dataCode) =>
            handle.Length == 1 && handle.Values[0] is HCodeModel m && !m.Cleared && (m.SymbolType != null) == dataCode
                ? m : throw new HOperatorException(dataCode ? "invalid data code handle" : "invalid bar code handle");

        public static void CreateDataCode2dModel(HTuple symbolType, HTuple genParamName, HTuple genParamValue, out HTuple dataCodeHandle)
        {
            string type = symbolType.Length == 1 ? symbolType.Values[0] as string : null;
            if (type == null || !dataCodeTypes.ContainsKey(type)) throw new HOperatorException("wrong value of control parameter SymbolType: " + symbolType);
            dataCodeHandle = new HTuple(new object[] { new HCodeModel(type) });
            SetDataCode2dParam(dataCodeHandle, genParamName, genParamValue);
        }

        public static void SetDataCode2dParam(HTuple dataCodeHandle, HTuple genParamName, HTuple genParamValue)
        {
            HCodeModel model = CodeModel(dataCodeHandle, true);
            if (genParamName.Length != genParamValue.Length) throw new HOperatorException("number of parameter names and values differ");
            for (int i = 0; i < genParamName.Length; i++)
            {
                string name = genParamName[i].S, value = genParamValue[i].ToString();
                if (!dataCodeParams.TryGetValue(name, out string[] values) || !values.Contains(value))
                    throw new HOperatorException("wrong data code parameter " + name + " = " + value);
                model.Params[name] = value;
            }
        }

        // Reads at most one symbol of the model's type; its contour is the rectangle around the symbol.
        public static void FindDataCode2d(HObject image, out HObject symbolXLDs, HTuple dataCodeHandle, HTuple genParamName, HTuple genParamValue, out HTuple resultHandles, out HTuple decodedDataStrings)
        {
            HCodeModel model = CodeModel(dataCodeHandle, true);
            // Any search parameter throws in this stub, unlike HALCON, which accepts some, for
            // instance 'stop_after_result_num'.
            if (genParamName.Length > 0) throw new HOperatorException("unsupported search parameter " + genParamName);
            // The parameters stored in the model do not steer the search in this stub, while in
            // HALCON they change how symbols are looked for.
            var found = ReadCodes(image.Image(), new[] { dataCodeTypes[model.SymbolType] }, false);
            symbolXLDs = new HObject(found.Select(f => (HIconic)new HXld(Outline(f.Box))));
            resultHandles = new HTuple(found.Select((f, i) => (object)(long)i));
            decodedDataStrings = new HTuple(found.Select(f => (object)f.Text));
        }

        public static void CreateBarCodeModel(HTuple genParamName, HTuple genParamValue, out HTuple barCodeHandle)
        {
            if (genParamName.Length != genParamValue.Length) throw new HOperatorException("number of parameter names and values differ");
            var model = new HCodeModel(null);
            // Names and values are stored unchecked here; HALCON rejects an unknown bar code
            // parameter name.
            for (int i = 0; i < genParamName.Length; i++) model.Params[genParamName[i].S] = genParamValue[i];
            barCodeHandle = new HTuple(new object[] { model });
        }

        public static void ClearBarCodeModel(HTuple barCodeHandle)
        {
            CodeModel(barCodeHandle, false).Cleared = true;
        }

        // Reads every bar code of the given types ('auto': all); each region is the rectangle around its bars.
        public static void FindBarCode(HObject image, out HObject symbolRegions, HTuple barCodeHandle, HTuple codeType, out HTuple decodedDataStrings)
        {
            // Only the handle is checked; the model's parameters take no part in the search,
            // unlike in HALCON.
            CodeModel(barCodeHandle, false);
            string[] types = codeType.ToSArr();
            var formats = types.Length == 1 && types[0] == "auto" ? barCodeTypes.Values.Distinct().ToArray()
                : types.Select(t => barCodeTypes.TryGetValue(t, out BarcodeFormat f) ? f : throw new HOperatorException("wrong value of control parameter CodeType: " + t)).ToArray();
            var found = ReadCodes(image.Image(), formats, true);
            symbolRegions = new HObject(found.Select(f => (HIconic)HRegion.Rectangle(f.Box.R1, f.Box.C1, f.Box.R2, f.Box.C2)));
            decodedDataStrings = new HTuple(found.Select(f => (object)f.Text));
        }

        // The grey pixels of the domain's bounding box go to ZXing; pixels outside the domain count as white.
        // A symbol's box encloses the dark parts that reach into the polygon of ZXing's result points.
        static List<(string Text, (int R1, int C1, int R2, int C2) Box)> ReadCodes(HImage im, IList<BarcodeFormat> formats, bool all)
        {
            var found = new List<(string, (int, int, int, int))>();
            HRegion domain = im.Domain;
            if (domain.Area == 0) return found;
            int r1 = domain.Runs.Min(r => r.Row), r2 = domain.Runs.Max(r => r.Row), c1 = domain.Runs.Min(r => r.C0), c2 = domain.Runs.Max(r => r.C1);
            int w = c2 - c1 + 1, h = r2 - r1 + 1;
            byte[] grey = Enumerable.Repeat((byte)255, w * h).ToArray();
            foreach (var (r, c) in domain.Pixels) grey[(r - r1) * w + c - c1] = im[r, c];
            var reader = new BarcodeReaderGeneric { Options = new DecodingOptions { PossibleFormats = formats, TryHarder = true } };
            var source = new RGBLuminanceSource(grey, w, h, RGBLuminanceSource.BitmapFormat.Gray8);
            Result[] results = all ? reader.DecodeMultiple(source) ?? new Result[0] : new[] { reader.Decode(source) }.Where(x => x != null).ToArray();
            int mid = (grey.Min() + grey.Max()) / 2;
            foreach (Result result in results)
            {
                var points = result.ResultPoints.Where(p => p != null).Select(p => ((double)p.Y, (double)p.X)).ToList();
                found.Add((result.Text, Box(grey, w, h, mid, points, r1, c1)));
            }
            return found;
        }

        static (int, int, int, int) Box(byte[] grey, int w, int h, int mid, List<(double Row, double Col)> points, int row0, int col0)
        {
            var seen = new bool[w * h];
            var stack = new Stack<int>();
            for (int i = 0; i < w * h; i++)
                if (grey[i] < mid && Near(points, i / w, i % w)) { seen[i] = true; stack.Push(i); }
            int r1 = h, c1 = w, r2 = -1, c2 = -1;
            while (stack.Count > 0)
            {
                int i = stack.Pop(), r = i / w, c = i % w;
                r1 = Math.Min(r1, r); r2 = Math.Max(r2, r); c1 = Math.Min(c1, c); c2 = Math.Max(c2, c);
                for (int dr = -1; dr <= 1; dr++)
                    for (int dc = -1; dc <= 1; dc++)
                    {
                        int rr = r + dr, cc = c + dc, j = rr * w + cc;
                        if (rr < 0 || cc < 0 || rr >= h || cc >= w || seen[j] || grey[j] >= mid) continue;
                        seen[j] = true; stack.Push(j);
                    }
            }
            if (r2 < 0)
            {
                r1 = (int)points.Min(p => p.Row); r2 = (int)points.Max(p => p.Row);
                c1 = (int)points.Min(p => p.Col); c2 = (int)points.Max(p => p.Col);
            }
            return (r1 + row0, c1 + col0, r2 + row0, c2 + col0);
        }

        // Whether a pixel lies within a pixel of the convex polygon through the points.
        static bool Near(List<(double Row, double Col)> points, int r, int c)
        {
            double cr = points.Average(p => p.Row), cc = points.Average(p => p.Col);
            var ring = points.OrderBy(p => Math.Atan2(p.Row - cr, p.Col - cc)).ToList();
            bool inside = ring.Count >= 3;
            for (int k = 0; k < ring.Count; k++)
            {
                var a = ring[k]; var b = ring[(k + 1) % ring.Count];
                double dr = b.Row - a.Row, dc = b.Col - a.Col, len2 = dr * dr + dc * dc;
                double t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((r - a.Row) * dr + (c - a.Col) * dc) / len2));
                if (Math.Pow(r - a.Row - t * dr, 2) + Math.Pow(c - a.Col - t * dc, 2) <= 1.0) return true;
                if (dc * (r - a.Row) - dr * (c - a.Col) < 0) inside = false;
            }
            return inside;
        }

        static IEnumerable<(double, double)> Outline((int R1, int C1, int R2, int C2) box)
        {
            for (int c = box.C1; c < box.C2; c++) yield return (box.R1, c);
            for (int r = box.R1; r < box.R2; r++) yield return (r, box.C2);
            for (int c = box.C2; c > box.C1; c--) yield return (box.R2, c);
            for (int r = box.R2; r >= box.R1; r--) yield return (r, box.C1);
        }

        // 'max_separability': the threshold that best separates the domain's grey histogram into two classes;
        // 'dark' takes the grey values up to it, 'light' those above it.
        public static void BinaryThreshold(HObject image, out HObject region, HTuple method, HTuple lightDark, out HTuple usedThreshold)
        {
            // HALCON's binary_threshold also offers 'smooth_histo'; this stub throws for it.
            if (method.S != "max_separability") throw new HOperatorException("unsupported method " + method.S);
            if (lightDark.S != "dark" && lightDark.S != "light") throw new HOperatorException("wrong value of control parameter LightDark");
            HImage im = image.Image();
            var histogram = new long[256];
            foreach (var (r, c) in im.Domain.Pixels) histogram[im[r, c]]++;
            long total = histogram.Sum();
            double sum = Enumerable.Range(0, 256).Sum(g => (double)g * histogram[g]), sumDark = 0, best = -1;
            long dark = 0;
            int threshold = 0;
            for (int t = 0; t < 256; t++)
            {
                dark += histogram[t]; sumDark += t * histogram[t];
                if (dark == 0 || dark == total) continue;
                double meanDark = sumDark / dark, meanLight = (sum - sumDark) / (total - dark);
                double between = (double)dark * (total - dark) * (meanDark - meanLight) * (meanDark - meanLight);
                if (between > best) { best = between; threshold = t; }
            }
            if (best < 0) threshold = total == 0 ? 0 : Array.FindIndex(histogram, n => n > 0);
            bool wantDark = lightDark.S == "dark";
            region = new HObject(HRegion.FromPixels(im.Domain.Pixels.Where(p => im[p.Row, p.Col] <= threshold == wantDark)));
            usedThreshold = threshold;
        }

        // The rectangle of least area around each region's pixel centres (rotating calipers on the hull);
        // all 0 for an empty region.
        public static void SmallestRectangle2(HObject regions, out HTuple row, out HTuple column, out HTuple phi, out HTuple length1, out HTuple length2)
        {
            row = new HTuple(); column = new HTuple(); phi = new HTuple(); length1 = new HTuple(); length2 = new HTuple();
            foreach (HRegion region in regions.Regions)
            {
                if (region.Area == 0)
                {
                    row.Values.Add(0.0); column.Values.Add(0.0); phi.Values.Add(0.0); length1.Values.Add(0.0); length2.Values.Add(0.0);
                    continue;
                }
                var points = region.Runs.SelectMany(r => new[] { (Row: (double)r.Row, Col: (double)r.C0), (Row: (double)r.Row, Col: (double)r.C1) }).Distinct().ToList();
                var hull = Hull(points);
                var best = (Area: double.MaxValue, Row: 0.0, Col: 0.0, Phi: 0.0, L1: 0.0, L2: 0.0);
                var angles = hull.Count < 2 ? new List<double> { 0 }
                    : hull.Select((p, k) => Math.Atan2(-(hull[(k + 1) % hull.Count].Row - p.Row), hull[(k + 1) % hull.Count].Col - p.Col)).ToList();
                foreach (double a in angles)
                {
                    double cos = Math.Cos(a), sin = Math.Sin(a);
                    var u = hull.Select(p => p.Col * cos - p.Row * sin).ToList();
                    var v = hull.Select(p => p.Col * sin + p.Row * cos).ToList();
                    double lu = (u.Max() - u.Min()) / 2, lv = (v.Max() - v.Min()) / 2;
                    if (lu * lv >= best.Area - 1e-9 && best.Area != double.MaxValue) continue;
                    double mu = (u.Max() + u.Min()) / 2, mv = (v.Max() + v.Min()) / 2;
                    double centreRow = -mu * sin + mv * cos, centreCol = mu * cos + mv * sin;
                    double angle = lu >= lv ? a : a + Math.PI / 2;
                    while (angle > Math.PI / 2 + 1e-9) angle -= Math.PI;
                    while (angle <= -Math.PI / 2 + 1e-9) angle += Math.PI;
                    best = (lu * lv, centreRow, centreCol, angle, Math.Max(lu, lv), Math.Min(lu, lv));
                }
                row.Values.Add(best.Row); column.Values.Add(best.Col); phi.Values.Add(best.Phi);
                length1.Values.Add(best.L1); length2.Values.Add(best.L2);
            }
        }

        static List<(double Row, double Col)> Hull(List<(double Row, double Col)> points)
        {
            var sorted = points.OrderBy(p => p.Col).ThenBy(p => p.Row).ToList();
            if (sorted.Count < 3) return sorted;
            var hull = new List<(double Row, double Col)>();
            for (int pass = 0; pass < 2; pass++)
            {
                int start = hull.Count;
                foreach (var p in sorted)
                {
                    while (hull.Count >= start + 2)
                    {
                        var a = hull[hull.Count - 2]; var b = hull[hull.Count - 1];
                        if ((b.Col - a.Col) * (p.Row - a.Row) - (b.Row - a.Row) * (p.Col - a.Col) > 0) break;
                        hull.RemoveAt(hull.Count - 1);
                    }
                    hull.Add(p);
                }
                hull.RemoveAt(hull.Count - 1);
                sorted.Reverse();
            }
            return hull;
        }

        // The positions p with p + element inside the set.
        static HashSet<long> Erode(HashSet<long> set, List<(int Row, int Col)> element) =>
            new HashSet<long>(set.Select(k => Shift(k, (-element[0].Row, -element[0].Col))).Where(p => element.All(e => set.Contains(Shift(p, e)))));

        static HashSet<long> Dilate(HashSet<long> set, List<(int Row, int Col)> element) =>
            new HashSet<long>(set.SelectMany(k => element.Select(e => Shift(k, e))));

        static long Shift(long key, (int Row, int Col) e) => HRegion.Key((int)(key >> 32) + e.Row, (int)(uint)key + e.Col);

        static HRegion FromKeys(HashSet<long> set) => HRegion.FromPixels(set.Select(k => ((int)(k >> 32), (int)(uint)k)));

        // Erosion, then Minkowski addition: the union of the element's translations that fit in the region.
        public static void Opening(HObject region, HObject structElement, out HObject regionOpening)
        {
            var element = structElement.Region().Pixels.ToList();
            regionOpening = new HObject(region.Regions.Select(r => (HIconic)(element.Count == 0 ? r : FromKeys(Dilate(Erode(r.PixelSet(), element), element)))));
        }

        // Minkowski addition, then erosion.
        public static void Closing(HObject region, HObject structElement, out HObject regionClosing)
        {
            var element = structElement.Region().Pixels.ToList();
            regionClosing = new HObject(region.Regions.Select(r => (HIconic)(element.Count == 0 ? r : FromKeys(Erode(Dilate(r.PixelSet(), element), element)))));
        }
    }
}

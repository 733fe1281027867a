// Stand-in for MVTec HALCON's HalconDotNet.HOperatorSet: variation models (the ideal grey value and the
// allowed spread of each pixel, learnt from good images) and the Sobel edge amplitude.
using System;
using System.Linq;

namespace HalconDotNet
{
    // A variation model: the sums of the trained images, then the lower and upper grey-value bounds.
    internal sealed class HVariationModel
    {
        internal readonly int Width, Height;
        internal readonly bool Direct;
        internal double[] Sum, SumSquares;
        internal int Count;
        internal double[] Lower, Upper;
        internal bool Cleared;

        internal HVariationModel(int width, int height, bool direct)
        {
            Width = width; Height = height; Direct = direct;
            Sum = new double[width * height]; SumSquares = new double[width * height];
        }

        // Each pixel's band: from min(i - a, i - b*v) to max(i + a, i + b*v).
        internal void Prepare(Func<int, double> ideal, Func<int, double> variation, double abs, double var)
        {
            Lower = new double[Width * Height]; Upper = new double[Width * Height];
            for (int k = 0; k < Lower.Length; k++)
            {
                double i = ideal(k), v = variation(k);
                Lower[k] = Math.Min(i - abs, i - var * v);
                Upper[k] = Math.Max(i + abs, i + var * v);
            }
        }
    }

    public static partial class HOperatorSet
    {
        static HVariationModel VariationModel(HTuple modelID) =>
            modelID.Length == 1 && modelID.Values[0] is HVariationModel m && !m.Cleared ? m : throw new HOperatorException("invalid variation model");

        static HImage ModelSizedImage(HObject image, HVariationModel model)
        {
            HImage im = image.Image();
            return im.Width == model.Width && im.Height == model.Height ? im : throw new HOperatorException("image size differs from the variation model");
        }

        public static void CreateVariationModel(HTuple width, HTuple height, HTuple type, HTuple mode, out HTuple modelID)
        {
            // Only 'byte' models are accepted here; HALCON also supports 'int2' and 'uint2', and
            // the mode 'robust' besides 'standard' and 'direct'.
            if (type.S != "byte") throw new HOperatorException("unsupported image type " + type.S);
            if (mode.S != "standard" && mode.S != "direct") throw new HOperatorException("unsupported mode " + mode.S);
            if (width.I < 1 || height.I < 1) throw new HOperatorException("wrong model size");
            modelID = new HTuple(new object[] { new HVariationModel(width.I, height.I, mode.S == "direct") });
        }

        public static void TrainVariationModel(HObject images, HTuple modelID)
        {
            HVariationModel m = VariationModel(modelID);
            if (m.Direct || m.Sum == null) throw new HOperatorException("the variation model cannot be trained");
            foreach (HIconic item in images.Obj)
            {
                byte[] g = ModelSizedImage(new HObject(item), m).Gray;
                for (int k = 0; k < g.Length; k++) { m.Sum[k] += g[k]; m.SumSquares[k] += g[k] * (double)g[k]; }
                m.Count++;
            }
        }

        // The ideal image is the mean of the trained images, the variation their standard deviation.
        public static void PrepareVariationModel(HTuple modelID, HTuple absThreshold, HTuple varThreshold)
        {
            HVariationModel m = VariationModel(modelID);
            if (m.Direct || m.Sum == null || m.Count == 0) throw new HOperatorException("the variation model has no training data");
            double n = m.Count;
            // Each threshold is read as one value for both sides of the band, while HALCON also
            // takes two, separately for light and dark deviations.
            m.Prepare(k => m.Sum[k] / n, k => Math.Sqrt(Math.Max(0, m.SumSquares[k] / n - Math.Pow(m.Sum[k] / n, 2))), absThreshold.D, varThreshold.D);
        }

        public static void PrepareDirectVariationModel(HObject refImage, HObject varImage, HTuple modelID, HTuple absThreshold, HTuple varThreshold)
        {
            HVariationModel m = VariationModel(modelID);
            if (!m.Direct) throw new HOperatorException("the variation model is not of mode 'direct'");
            byte[] ideal = ModelSizedImage(refImage, m).Gray, variation = ModelSizedImage(varImage, m).Gray;
            m.Prepare(k => ideal[k], k => variation[k], absThreshold.D, varThreshold.D);
        }

        // The pixels of the image's domain whose grey value lies outside the model's band.
        public static void CompareVariationModel(HObject image, out HObject region, HTuple modelID)
        {
            HVariationModel m = VariationModel(modelID);
            if (m.Upper == null) throw new HOperatorException("the variation model is not prepared");
            HImage im = ModelSizedImage(image, m);
            region = new HObject(HRegion.FromPixels(im.Domain.Pixels.Where(p =>
            {
                int k = p.Row * im.Width + p.Col;
                return im.Gray[k] < m.Lower[k] || im.Gray[k] > m.Upper[k];
            })));
        }

        public static void ClearTrainDataVariationModel(HTuple modelID)
        {
            HVariationModel m = VariationModel(modelID);
            if (m.Upper == null) throw new HOperatorException("the variation model is not prepared");
            m.Sum = m.SumSquares = null;
        }

        public static void ClearVariationModel(HTuple modelID)
        {
            VariationModel(modelID).Cleared = true;
        }

        // 'sum_abs' of size 3: (|a| + |b|) / 4 with the Sobel masks a and b, the image mirrored at its border.
        public static void SobelAmp(HObject image, out HObject edgeAmplitude, HTuple filterType, HTuple size)
        {
            // HALCON's sobel_amp offers further filter types and mask sizes; this stub throws for
            // all but 'sum_abs' of size 3.
            if (filterType.S != "sum_abs" || size.I != 3) throw new HOperatorException("unsupported Sobel filter");
            HImage im = image.Image();
            int w = im.Width, h = im.Height;
            int At(int r, int c) => im[r < 0 ? -r : r >= h ? 2 * h - 2 - r : r, c < 0 ? -c : c >= w ? 2 * w - 2 - c : c];
            var amplitude = new byte[w * h];
            foreach (var (r, c) in im.Domain.Pixels)
            {
                int a = At(r - 1, c - 1) + 2 * At(r - 1, c) + At(r - 1, c + 1) - At(r + 1, c - 1) - 2 * At(r + 1, c) - At(r + 1, c + 1);
                int b = At(r - 1, c - 1) + 2 * At(r, c - 1) + At(r + 1, c - 1) - At(r - 1, c + 1) - 2 * At(r, c + 1) - At(r + 1, c + 1);
                amplitude[r * w + c] = (byte)Math.Min(255, (Math.Abs(a) + Math.Abs(b)) / 4);
            }
            edgeAmplitude = new HObject(new HImage(w, h, amplitude, im.Domain));
        }
    }
}

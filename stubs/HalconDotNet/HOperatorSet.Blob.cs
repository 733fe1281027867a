// Stand-in for MVTec HALCON's HalconDotNet.HOperatorSet: region orientation, tuple trigonometry and
// the image-to-world-plane transform of an area-scan camera.
using System;
using System.Linq;

namespace HalconDotNet
{
    public static partial class HOperatorSet
    {
        // The angle of the major axis of the region's second moments, turned by pi when the boundary
        // point farthest from the centre of gravity lies behind the centre along that axis; -pi <= Phi < pi.
        public static void OrientationRegion(HObject regions, out HTuple phi)
        {
            phi = new HTuple();
            foreach (HRegion region in regions.Regions)
            {
                long area = region.Area;
                if (area == 0) { phi.Values.Add(0.0); continue; }
                var pixels = region.Pixels.ToList();
                double rc = pixels.Average(p => (double)p.Row), cc = pixels.Average(p => (double)p.Col);
                double m20 = pixels.Average(p => (p.Row - rc) * (p.Row - rc)), m02 = pixels.Average(p => (p.Col - cc) * (p.Col - cc));
                double m11 = pixels.Average(p => (p.Row - rc) * (p.Col - cc));
                double angle = -0.5 * Math.Atan2(2 * m11, m02 - m20);
                if (angle <= -Math.PI / 2 + 1e-12) angle += Math.PI;
                var far = region.Boundary().OrderByDescending(p => (p.Row - rc) * (p.Row - rc) + (p.Col - cc) * (p.Col - cc)).First();
                if ((far.Col - cc) * Math.Cos(angle) - (far.Row - rc) * Math.Sin(angle) < -1e-9) angle += Math.PI;
                if (angle >= Math.PI) angle -= 2 * Math.PI;
                phi.Values.Add(angle);
            }
        }

        public static void TupleCos(HTuple t, out HTuple cos)
        {
            cos = new HTuple(t.Values.Select(v => (object)Math.Cos(HTuple.ToD(v))));
        }

        public static void TupleSin(HTuple t, out HTuple sin)
        {
            sin = new HTuple(t.Values.Select(v => (object)Math.Sin(HTuple.ToD(v))));
        }

        // CameraParam ['area_scan_division', Focus, Kappa, Sx, Sy, Cx, Cy, ImageWidth, ImageHeight] with
        // Focus > 0; WorldPose [X, Y, Z, Rx, Ry, Rz, 0] (metres, degrees; p_camera = Rx*Ry*Rz*p_world + T).
        // Each image point is undistorted, its ray intersected with the world plane z=0, and the point's
        // world x and y given in the unit Scale names (or in metres divided by a numeric Scale).
        public static void ImagePointsToWorldPlane(HTuple cameraParam, HTuple worldPose, HTuple rows, HTuple cols, HTuple scale, out HTuple x, out HTuple y)
        {
            if (cameraParam.Length != 9 || !(cameraParam.Values[0] is string model) || model != "area_scan_division")
                throw new HOperatorException("wrong camera parameters: area_scan_division expected");
            double[] cam = cameraParam.Values.Skip(1).Select(HTuple.ToD).ToArray();
            double focus = cam[0], kappa = cam[1], sx = cam[2], sy = cam[3], cx = cam[4], cy = cam[5];
            if (focus <= 0 || sx <= 0 || sy <= 0) throw new HOperatorException("wrong camera parameters");
            double[] pose = worldPose.ToDArr();
            if (pose.Length != 7 || pose[6] != 0) throw new HOperatorException("wrong pose: type 0 expected");
            double[,] rot = BlobGeometry.Multiply(BlobGeometry.Multiply(BlobGeometry.Rotation(0, pose[3]), BlobGeometry.Rotation(1, pose[4])), BlobGeometry.Rotation(2, pose[5]));
            double unit = scale.Values[0] is string name
                ? name == "m" ? 1 : name == "cm" ? 0.01 : name == "mm" ? 0.001 : name == "microns" || name == "um" || name == "µm" ? 1e-6
                    : throw new HOperatorException("wrong scale " + name)
                : scale.D;
            if (rows.Length != cols.Length) throw new HOperatorException("rows and cols differ in length");
            x = new HTuple(); y = new HTuple();
            for (int i = 0; i < rows.Length; i++)
            {
                double u = (HTuple.ToD(cols.Values[i]) - cx) * sx, v = (HTuple.ToD(rows.Values[i]) - cy) * sy;
                double k = 1 + kappa * (u * u + v * v);
                u /= k; v /= k;
                // T + x*R[:,0] + y*R[:,1] = lambda*(u, v, focus), solved by Cramer's rule.
                double[,] m = new double[3, 3];
                double[] d = { u, v, focus };
                for (int j = 0; j < 3; j++) { m[j, 0] = rot[j, 0]; m[j, 1] = rot[j, 1]; m[j, 2] = -d[j]; }
                double[] rhs = { -pose[0], -pose[1], -pose[2] };
                double det = BlobGeometry.Determinant(m);
                if (Math.Abs(det) < 1e-15) throw new HOperatorException("image point's ray is parallel to the world plane");
                x.Values.Add(BlobGeometry.Determinant(BlobGeometry.Replace(m, 0, rhs)) / det / unit);
                y.Values.Add(BlobGeometry.Determinant(BlobGeometry.Replace(m, 1, rhs)) / det / unit);
            }
        }
    }

    // 3x3 rotation matrices for the camera operator.
    internal static class BlobGeometry
    {
        internal static double[,] Rotation(int axis, double degrees)
        {
            double a = degrees * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
            return axis == 0 ? new[,] { { 1, 0, 0 }, { 0, c, -s }, { 0, s, c } }
                : axis == 1 ? new[,] { { c, 0, s }, { 0, 1, 0 }, { -s, 0, c } }
                : new[,] { { c, -s, 0 }, { s, c, 0 }, { 0, 0, 1 } };
        }

        internal static double[,] Multiply(double[,] a, double[,] b)
        {
            var r = new double[3, 3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    for (int k = 0; k < 3; k++) r[i, j] += a[i, k] * b[k, j];
            return r;
        }

        internal static double Determinant(double[,] m) =>
            m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1]) - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0])
            + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);

        internal static double[,] Replace(double[,] m, int column, double[] values)
        {
            var r = (double[,])m.Clone();
            for (int i = 0; i < 3; i++) r[i, column] = values[i];
            return r;
        }
    }
}

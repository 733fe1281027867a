using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using HalconDotNet;

namespace Security.Tests
{
    // Test images drawn with System.Drawing and read through read_image; pixels read back from files.
    static class Images
    {
        public static HObject Make(int width, int height, int background, Action<Graphics> draw = null)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (var bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.FromArgb(background, background, background));
                    draw?.Invoke(g);
                }
                bmp.Save(path, ImageFormat.Png);
            }
            HOperatorSet.ReadImage(out HObject image, path);
            File.Delete(path);
            return image;
        }

        public static Brush Grey(int value) => new SolidBrush(Color.FromArgb(value, value, value));

        public static Bitmap Load(string path)
        {
            using (var file = new Bitmap(path)) return new Bitmap(file);
        }

        public static Bitmap Pixels(HObject image)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            HOperatorSet.WriteImage(image, "png", 0, path);
            Bitmap bmp = Load(path);
            File.Delete(path);
            return bmp;
        }

        public static HWindow Window(int width, int height) => new HWindow(0, 0, width, height, 0, "buffer", "");
    }

    // The station's window control with a user's mouse, played from another thread after a pause in which the
    // station starts to wait for it: the button goes down at the first point, moves held to the second and goes up there, and so on.
    class UserWindow : HWindowControl
    {
        public Task Draw(MouseButtons button, params (int X, int Y)[] points) => Task.Run(() =>
        {
            for (int i = 0; i < points.Length; i++)
            {
                Thread.Sleep(i == 0 ? 300 : 50);
                var (x, y) = points[i];
                if (i % 2 == 0) OnMouseDown(new MouseEventArgs(button, 1, x, y, 0));
                else
                {
                    OnMouseMove(new MouseEventArgs(button, 0, x, y, 0));
                    OnMouseUp(new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
                }
            }
        });
    }
}

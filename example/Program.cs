/*
 * Runs one controller and one Shape_Matching tool through the library and prints each result.
 * Rectangle1 is set to a rotated box just before the teaching call and to an axis-aligned box just
 * before the search-region call, so each assignment must stay ahead of its call.
 */
using System;
using System.Drawing;
using System.IO;
using HalconDotNet;
using ImageVariableClass;
using velbevik;

// Uses the library as the station's forms do: creates the controller, binds a window, keeps a camera
// setting, adds a location tool, teaches it on an image and finds the part in a shifted copy.
static class Program
{
    [STAThread]
    static void Main()
    {
        var controller = new JalmelinController();
        JalmelinController.M_Jalmelin = new[] { controller };

        using (var windowControl = new HWindowControl { Width = 640, Height = 480 })
        {
            HWindow window = null;
            controller.Iint_Image_Set_Hwondow(windowControl, ref window);
            controller.m_Data.m_Set_WindowHandle = window;
            Console.WriteLine("window bound: " + (window != null));
        }

        // Camera 1 is stored with exposure 12000, gain 3 and trigger On, then read back for the
        // printout.
        controller.Save_camera_parameters(1, 12000, 3, "On");
        controller.Read_camera_parameters(1, out int exposure, out int gain, out string trigger);
        Console.WriteLine("camera 1: exposure " + exposure + ", gain " + gain + ", trigger " + trigger);

        var location = new Shape_Matching();
        controller.Int_Location_Parameter(location, "Mark");
        Console.WriteLine("location tools: " + location.Count_Location_Tool + ", first named " + location.List_Set_Name[0]
            + ", angle start " + location.P_str_List_Location_Angle_Start[0].ToString() + ", min score " + location.P_str_List_Location_Set_Test_Scores[0]);

        HWindow buffer = new HWindow(0, 0, 160, 120, 0, "buffer", "");
        // Centre (50, 50), angle 0 and half-lengths 30 and 20 cover columns 20 to 80 and rows 30
        // to 70, around the unshifted part.
        location.Rectangle1 = new HTuple(50.0, 50, 0, 30, 20);
        controller.Get_Location_Rectangle2_D(Part(0, 0), buffer, location, 0, 12, "template");
        // The corners are (10, 10) and (110, 150); the copy shifted by (15, 40) spans rows 50 to
        // 80 and columns 70 to 110, so its box centre moves to row 65, column 90.
        location.Rectangle1 = new HTuple(10.0, 10, 110, 150);
        controller.Get_Location_Rectangle1_D(buffer, location, 12, "search");
        controller.FindShapeModel(Part(15, 40), buffer, location);
        Console.WriteLine("part taught at row 50, column 50, found shifted by (15, 40) at row " + location.Location_Out_hv_Row.D
            + ", column " + location.Location_Out_hv_Column.D + ", angle " + location.Location_Out_hv_Angle.TupleDeg().D.ToString("0.0")
            + " deg, score " + location.Location_Out_Test_Scores.D.ToString("0.000") + ", NG " + location.Location_Test_Ok_NG_Array[0]);
    }

    // A grey image with an L-shaped part whose enclosing rectangle is centred at (50 + rows, 50 + columns).
    static HObject Part(int rows, int columns)
    {
        // ReadImage takes a file, so the bitmap passes through a uniquely named temporary PNG that
        // is deleted once read.
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
        using (var bmp = new Bitmap(160, 120))
        {
            using (Graphics g = Graphics.FromImage(bmp))
            using (var grey = new SolidBrush(Color.FromArgb(200, 200, 200)))
            {
                g.Clear(Color.Black);
                // The bar covers columns 30 to 70 and rows 35 to 44, and the leg covers columns 30
                // to 41 and rows 45 to 65; their joint box is centred at (50, 50) before the
                // shift.
                g.FillRectangle(grey, 30 + columns, 35 + rows, 41, 10);
                g.FillRectangle(grey, 30 + columns, 45 + rows, 12, 21);
            }
            bmp.Save(path, System.Drawing.Imaging.ImageFormat.Png);
        }
        HOperatorSet.ReadImage(out HObject image, path);
        File.Delete(path);
        return image;
    }
}

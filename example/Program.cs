using System;
using HalconDotNet;
using ImageVariableClass;
using velbevik;

// Uses the library as the station's forms do: creates the controller, binds a window, keeps a camera
// setting and adds a location tool.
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

        controller.Save_camera_parameters(1, 12000, 3, "On");
        controller.Read_camera_parameters(1, out int exposure, out int gain, out string trigger);
        Console.WriteLine("camera 1: exposure " + exposure + ", gain " + gain + ", trigger " + trigger);

        var location = new Shape_Matching();
        controller.Int_Location_Parameter(location, "Mark");
        Console.WriteLine("location tools: " + location.Count_Location_Tool + ", first named " + location.List_Set_Name[0]
            + ", angle start " + location.P_str_List_Location_Angle_Start[0].ToString() + ", min score " + location.P_str_List_Location_Set_Test_Scores[0]);
    }
}

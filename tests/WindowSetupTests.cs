/*
 * Checks that the station binds a HALCON window control and that its two sizing calls set the
 * global system image size.
 */
using HalconDotNet;
using Xunit;

namespace Security.Tests
{
    public class WindowSetupTests
    {
        [Fact]
        public void Binds_the_control_window_and_sets_the_image_size()
        {
            var controller = Station.New();
            using (var control = new HWindowControl { Width = 320, Height = 240 })
            {
                HWindow window = null;
                controller.Iint_Image_Set_Hwondow(control, ref window);
                // Same requires the exact object the control exposes.
                Assert.Same(control.HalconWindow, window);
            }

            controller.Iint_Image_System_Max();
            // These are process-wide HALCON settings, read back after each call.
            HOperatorSet.GetSystem("width", out HTuple width);
            HOperatorSet.GetSystem("height", out HTuple height);
            Assert.Equal(3856, width.I);
            Assert.Equal(2764, height.I);

            // Runs after the first sizing call, so it must overwrite 3856 by 2764.
            controller.Iint_Image_System_Max2();
            HOperatorSet.GetSystem("width", out width);
            HOperatorSet.GetSystem("height", out height);
            Assert.Equal(2592, width.I);
            Assert.Equal(1944, height.I);
        }
    }
}

/*
 * Checks that a port the test expects to be missing fails to open, and that power and level are
 * kept per channel. A later SetLight replaces a channel's level, closing channel 2 keeps its level
 * of 30, and untouched channel 3 stays off at 0.
 */
using Xunit;

namespace Security.Tests
{
    // Job 25: lighting through the light controller stand-in.
    public class LightTests
    {
        [Fact]
        public void A_missing_port_does_not_open_and_each_channel_keeps_its_power_and_level()
        {
            var c = Station.New();
            Assert.False(c.Int_Light_Erial_Open("COM97"));

            c.OpenPower(1);
            c.OpenPower(2);
            c.SetLight(1, 120);
            c.SetLight(2, 30);
            c.SetLight(1, 255);
            c.ClosePower(2);
            var light = c.LightController;
            Assert.Equal(new[] { true, false, false }, new[] { light.IsPowerOn(1), light.IsPowerOn(2), light.IsPowerOn(3) });
            Assert.Equal(new[] { 255, 30, 0 }, new[] { light.GetLight(1), light.GetLight(2), light.GetLight(3) });
        }
    }
}

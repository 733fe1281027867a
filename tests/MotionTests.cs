/*
 * Tests the controller's motion-card calls against the simulated card. Each test opens, resets and
 * configures the card through Opened, then checks the axis positions, status flags, homing states
 * and I/O bits that the calls leave behind. Prf and Flags wrap the out and ref reads so that
 * assertions compare values directly. The jog checks sleep for a few milliseconds, because a jog
 * keeps moving after its call returns.
 */
using System.Threading;
using ImageVariableClass;
using velbevik;
using Xunit;

namespace Security.Tests
{
    // Job 24: the motion card, through the simulated gts.mc card.
    public class MotionTests
    {
        static JalmelinController Opened()
        {
            var c = Station.New();
            // GT_Open must return 0. Reset, configuration and clearing of axis errors follow in
            // this order before any axis moves.
            Assert.Equal(0, c.GT_Open());
            c.GT_Rest();
            c.GT_Load_Config();
            c.GT_CLR_Axis_Err(1, 8);
            return c;
        }

        static double Prf(JalmelinController c, short axis) { c.GT_Get_Prf_Pos(axis, out double p); return p; }

        static Axis_Flag Flags(JalmelinController c, short axis)
        {
            var f = new Axis_Flag();
            c.Get_Axis_Flag(axis, ref f);
            return f;
        }

        [Fact]
        public void Steps_jogs_stops_and_reads_positions_back()
        {
            var c = Opened();
            // 12.5 mm on axis 1 converts to 1250 pulses, 100 per mm, as 1.5 mm on axis 4 gives
            // 150. The simulated card reaches the target at once, so GT_Get_Prf_Pos, the encoder
            // and the target all read 1250.
            c.Axis_Step(1, c.mmtopls(1, "12.5"), 2.5, 0.1, 0.1, 0);
            c.GT_GetEncPos(1, 1, out double enc);
            c.Gt_Get_Pos(1, out int target);
            Assert.Equal(new[] { 1250.0, 1250.0, 1250.0 }, new[] { Prf(c, 1), enc, target });
            Assert.Equal(new[] { 150, 0 }, new[] { c.mmtopls(4, "1.5"), c.mmtopls(5, "1.5") }); // only axes 1 to 4 convert

            // Axis 2 is switched on and given its band before it jogs. The flags then show both
            // motion and servo on.
            c.gGT_AxisOn(2);
            c.gGT_SetAxisBand(2, 5, 10);
            c.Jog_Add(2, 5, 0.1, 0.1);
            // The jog runs on after Jog_Add returns, so the test waits 30 ms before it reads a
            // position above 0.
            Thread.Sleep(30);
            Assert.True(Prf(c, 2) > 0);
            Assert.True(Flags(c, 2).bFlagMotion);
            Assert.True(Flags(c, 2).bFlagServoOn);
            c.Axis_Stop(2);
            double stopped = Prf(c, 2);
            // A position unchanged across 20 ms shows that the stop took effect.
            Thread.Sleep(20);
            Assert.Equal(stopped, Prf(c, 2));
            Assert.False(Flags(c, 2).bFlagMotion);
            Assert.Equal(1250.0, Prf(c, 1)); // the mask of axis 2 leaves axis 1 alone

            // Jogging the other way takes the position below where it stopped.
            c.Jog_Dec(2, 5, 0.1, 0.1);
            Thread.Sleep(30);
            Assert.True(Prf(c, 2) < stopped);
            // A handwheel takes the axis over: its jog stops.
            c.gGT_HandwheelInit();
            c.gGT_SetHandwheelStopDec(2, 1, 1);
            c.gGT_StartHandwheel(2, 9, 1, 1, 0, 0.1, 0.1, 50, 0);
            // Once the handwheel has taken axis 2 over, its position holds for 20 ms.
            double held = Prf(c, 2);
            Thread.Sleep(20);
            Assert.Equal(held, Prf(c, 2));
            c.gGT_EndHandwheel(2);

            // Axes 1 and 2 are both set to position 0.
            c.Gt_Axis_Zero_Posr(1, 2);
            Assert.Equal(new[] { 0.0, 0.0 }, new[] { Prf(c, 1), Prf(c, 2) });
            c.GT_Clos();
        }

        [Fact]
        public void Homing_ends_at_zero_and_reports_its_status()
        {
            var c = Opened();
            // Axis 1 is first moved 3000 pulses away, so ending at 0 shows a real return home.
            c.Axis_Step(1, 3000, 1, 0.1, 0.1, 0);
            // Axis_Org_Iint sets the homing status back to 0 before a homing run.
            c.Axis_Org_Iint();
            Assert.Equal(0, c.Org_End_Status(1));
            c.Axis_Org_Home(1, -100000, 0.1, 0.1, 0);
            Assert.Equal(1, c.Org_End_Status(1));
            Assert.Equal(0.0, Prf(c, 1));

            c.Axis_Step(3, 4000, 1, 0.1, 0.1, 0);
            // Axis 3 starts 4000 pulses away, and the other homing call also ends at 0 with status
            // 1 and the servo still on.
            c.Axis_Org_Go_Home(3, 20, -1, -100000, 5, 0.1, 0.1);
            Assert.Equal(1, c.Org_End_Go_Status(3));
            Assert.Equal(0.0, Prf(c, 3));
            Assert.True(Flags(c, 3).bFlagServoOn);

            // The second homing way is a plain move to the distance given.
            c.Axis_Org2_Home(4, 2000, 5, 0.1, 0.1);
            Assert.Equal(2000.0, Prf(c, 4));
        }

        [Fact]
        public void Io_bits_read_back_inverted_and_ports_past_15_are_ignored()
        {
            var c = Opened();
            int state = -1;
            // Writing 1 to bit 3 reads back as 0, and the untouched bit 4 reads 1: reads give the
            // inverse of the written level.
            Assert.Equal(0, c.GT_Set_IO(3, 1));
            Assert.Equal(0, c.GT_Get_IO(3, ref state, 12));
            Assert.Equal(0, state);
            Assert.Equal(0, c.GT_Get_IO(4, ref state, 12));
            Assert.Equal(1, state);
            c.GT_Set_IO(3, 0);
            c.GT_Get_IO(3, ref state, 12);
            Assert.Equal(1, state);
            state = -1;
            // Port 16 is ignored: both calls return 0 yet leave state at −1.
            Assert.Equal(0, c.GT_Set_IO(16, 1));
            Assert.Equal(0, c.GT_Get_IO(16, ref state, 12));
            Assert.Equal(-1, state);

            Assert.Equal(0, c.GT_Open_ExtMdl());
            c.GT_Load_ExtConfig();
            // The extension module behaves the same way. Bit 5 of module 2, written 1, reads 0;
            // the same bit on module 1 reads 1; and resetting the module brings it back to 1.
            Assert.Equal(0, c.GT_Set_Ext_IO(2, 5, 1));
            Assert.Equal(0, c.GT_Get_Ext_IO(2, 5, ref state));
            Assert.Equal(0, state);
            c.GT_Get_Ext_IO(1, 5, ref state);
            Assert.Equal(1, state);
            c.GT_Set_Ext_IO(2, 5, 1);
            c.GT_Rest_ExtMdl();
            c.GT_Get_Ext_IO(2, 5, ref state);
            Assert.Equal(1, state);
            state = -1;
            // Bit 16 on the module is ignored in the same way.
            Assert.Equal(0, c.GT_Set_Ext_IO(2, 16, 1));
            Assert.Equal(0, c.GT_Get_Ext_IO(2, 16, ref state));
            Assert.Equal(-1, state);
            c.GT_Colse_ExtMdl();
        }
    }
}

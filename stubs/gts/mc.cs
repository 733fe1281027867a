// Stand-in for the Googol GTS motion card library (gts.mc): a simulated card with 8 axes that keeps
// positions, velocities, profile modes, status bits and I/O bits, as the calls set and read them.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace gts
{
    public static class mc
    {
        public struct TJogPrm
        {
            public double acc;
            public double dec;
            public double smooth;
        }

        public struct TTrapPrm
        {
            public double acc;
            public double dec;
            public double velStart;
            public short smoothTime;
        }

        public struct THomePrm
        {
            public short mode;
            public short moveDir;
            public short indexDir;
            public short edge;
            public double velHigh;
            public double velLow;
            public double acc;
            public double dec;
            public int searchHomeDistance;
            public int searchIndexDistance;
            public int escapeStep;
        }

        public struct THomeStatus
        {
            public short run;
        }

        // Status bits as GT_GetSts reports them.
        const int StsAlarm = 2, StsError = 16, StsPosLimit = 32, StsNegLimit = 64, StsSmoothStop = 128,
            StsAbruptStop = 256, StsServoOn = 512, StsMotion = 1024;
        const int AxisCount = 8;
        const short ErrParam = 7;

        enum Mode { Trap, Jog, Handwheel }

        class Axis
        {
            public Mode mode;
            public double pos, vel, jogStart;
            public long jogStartMs;
            public bool jogging;
            public int target, status;
            public ushort homeSts;
            public short captureMode;
            public TJogPrm jog;
            public TTrapPrm trap;
            public THomePrm home;
        }

        static readonly object sync = new object();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static Axis[] axes = NewAxes();
        static Dictionary<int, int> di = new Dictionary<int, int>();
        static Dictionary<int, int> extIo = new Dictionary<int, int>();

        static Axis[] NewAxes()
        {
            var a = new Axis[AxisCount + 1];
            for (int i = 1; i <= AxisCount; i++) a[i] = new Axis();
            return a;
        }

        static bool Valid(int axis) => axis >= 1 && axis <= AxisCount;

        static uint Clock() => (uint)clock.ElapsedMilliseconds;

        // A jogging axis advances by vel pulses per ms since its start.
        static double Pos(Axis a) => a.jogging ? a.jogStart + a.vel * (clock.ElapsedMilliseconds - a.jogStartMs) : a.pos;

        static void Halt(Axis a)
        {
            a.pos = Pos(a);
            a.jogging = false;
            a.status &= ~StsMotion;
        }

        static short ForAxes(short axis, short count, Action<Axis> act)
        {
            lock (sync)
            {
                if (!Valid(axis) || count < 1 || !Valid(axis + count - 1)) return ErrParam;
                for (int i = axis; i < axis + count; i++) act(axes[i]);
                return 0;
            }
        }

        static short ForAxis(short axis, Action<Axis> act) => ForAxes(axis, 1, act);

        static short ForMask(int mask, Action<Axis> act)
        {
            lock (sync)
            {
                for (int i = 1; i <= AxisCount; i++)
                    if ((mask & (1 << (i - 1))) != 0) act(axes[i]);
                return 0;
            }
        }

        /// <summary>
        /// This stub ignores channel and param and returns 0 with no card present, whereas the GTS
        /// library fails when it cannot open the card.
        /// </summary>
        public static short GT_Open(short channel, short param) => 0;

        public static short GT_Close() => 0;

        public static short GT_Reset()
        {
            lock (sync)
            {
                axes = NewAxes();
                di = new Dictionary<int, int>();
                return 0;
            }
        }

        /// <summary>
        /// This stub does not read the file; the GTS library loads the axis configuration from it.
        /// </summary>
        public static short GT_LoadConfig(string file) => 0;

        public static short GT_ClrSts(short axis, short count) =>
            ForAxes(axis, count, a => a.status &= ~(StsAlarm | StsError | StsPosLimit | StsNegLimit | StsSmoothStop | StsAbruptStop));

        public static short GT_ZeroPos(short axis, short count) => ForAxes(axis, count, a =>
        {
            Halt(a);
            a.pos = 0;
            a.target = 0;
        });

        public static short GT_AxisOn(short axis) => ForAxis(axis, a => a.status |= StsServoOn);

        /// <summary>
        /// This stub ignores band and time; the GTS library uses them to judge when an axis has
        /// arrived.
        /// </summary>
        public static short GT_SetAxisBand(short axis, int band, int time) => ForAxis(axis, a => { });

        public static short GT_GetSts(short axis, out int pSts, short count, out uint pClock)
        {
            int s = 0;
            short rc = ForAxis(axis, a => s = a.status);
            pSts = s;
            pClock = Clock();
            return rc;
        }

        public static short GT_GetPrfPos(short axis, out double pValue, short count, out uint pClock)
        {
            double p = 0;
            short rc = ForAxis(axis, a => p = Pos(a));
            pValue = p;
            pClock = Clock();
            return rc;
        }

        /// <summary>
        /// This stub returns the profile position as the encoder position, so it never lags or
        /// differs from the commanded motion. The GTS library reads the axis encoder here.
        /// </summary>
        public static short GT_GetEncPos(short axis, out double pValue, short count, out uint pClock) =>
            GT_GetPrfPos(axis, out pValue, count, out pClock);

        public static short GT_GetPos(short axis, out int pPos)
        {
            int p = 0;
            short rc = ForAxis(axis, a => p = a.target);
            pPos = p;
            return rc;
        }

        public static short GT_PrfTrap(short axis) => ForAxis(axis, a =>
        {
            Halt(a);
            a.mode = Mode.Trap;
        });

        public static short GT_GetTrapPrm(short axis, out TTrapPrm pPrm)
        {
            var p = new TTrapPrm();
            short rc = ForAxis(axis, a => p = a.trap);
            pPrm = p;
            return rc;
        }

        public static short GT_SetTrapPrm(short axis, ref TTrapPrm pPrm)
        {
            var p = pPrm;
            return ForAxis(axis, a => a.trap = p);
        }

        public static short GT_PrfJog(short axis) => ForAxis(axis, a =>
        {
            Halt(a);
            a.mode = Mode.Jog;
        });

        public static short GT_SetJogPrm(short axis, ref TJogPrm pPrm)
        {
            var p = pPrm;
            return ForAxis(axis, a => a.jog = p);
        }

        public static short GT_SetVel(short axis, double vel) => ForAxis(axis, a => a.vel = vel);

        public static short GT_SetPos(short axis, int pos) => ForAxis(axis, a => a.target = pos);

        public static short GT_SetCaptureMode(short axis, short mode) => ForAxis(axis, a => a.captureMode = mode);

        // Trap axes arrive at their target at once; jog axes start moving with their velocity.
        public static short GT_Update(int mask) => ForMask(mask, a =>
        {
            if (a.mode == Mode.Trap)
            {
                Halt(a);
                a.pos = a.target;
            }
            else if (a.mode == Mode.Jog)
            {
                Halt(a);
                a.jogStart = a.pos;
                a.jogStartMs = clock.ElapsedMilliseconds;
                a.jogging = true;
                a.status |= StsMotion;
            }
        });

        /// <summary>
        /// This stub ignores option, so every stop is the same immediate halt, and neither the
        /// smooth-stop nor the abrupt-stop status bit is set. In the GTS library, option picks an
        /// abrupt or smooth stop for each axis.
        /// </summary>
        public static short GT_Stop(int mask, int option) => ForMask(mask, Halt);

        public static short GT_HomeInit() => ForAxes(1, AxisCount, a => a.homeSts = 0);

        // Homing completes at once and leaves the axis at 0.
        static void Homed(Axis a)
        {
            Halt(a);
            a.mode = Mode.Trap;
            a.pos = 0;
            a.target = 0;
            a.homeSts = 1;
        }

        public static short GT_Home(short axis, int pos, double vel, double acc, int offset) => ForAxis(axis, Homed);

        public static short GT_HomeSts(short axis, out ushort pStatus)
        {
            ushort s = 0;
            short rc = ForAxis(axis, a => s = a.homeSts);
            pStatus = s;
            return rc;
        }

        public static short GT_GetHomePrm(short axis, out THomePrm pPrm)
        {
            var p = new THomePrm();
            short rc = ForAxis(axis, a => p = a.home);
            pPrm = p;
            return rc;
        }

        public static short GT_GoHome(short axis, ref THomePrm pPrm)
        {
            var p = pPrm;
            return ForAxis(axis, a =>
            {
                a.home = p;
                Homed(a);
            });
        }

        public static short GT_GetHomeStatus(short axis, out THomeStatus pStatus)
        {
            // Homing never stays running here, so run reads 0 (finished).
            pStatus = new THomeStatus();
            return ForAxis(axis, a => { });
        }

        public static short GT_HandwheelInit() => 0;

        public static short GT_SetHandwheelStopDec(short slave, double decSmoothStop, double decAbruptStop) => ForAxis(slave, a => { });

        public static short GT_StartHandwheel(short slave, short master, short masterEven, short slaveEven, short intervalTime,
            double acc, double dec, double vel, short stopWaitTime) => ForAxis(slave, a =>
        {
            Halt(a);
            a.mode = Mode.Handwheel;
        });

        public static short GT_EndHandwheel(short slave) => ForAxis(slave, a =>
        {
            if (a.mode == Mode.Handwheel) a.mode = Mode.Trap;
        });

        // Digital bits loop back: what GT_SetDoBit sets in a type's word, GT_GetDi reads from that type.
        static short SetBit(Dictionary<int, int> words, int key, short index, bool on)
        {
            if (index < 0 || index > 31) return ErrParam;
            lock (sync)
            {
                words.TryGetValue(key, out int w);
                words[key] = on ? w | (1 << index) : w & ~(1 << index);
                return 0;
            }
        }

        static int Word(Dictionary<int, int> words, int key)
        {
            lock (sync)
            {
                words.TryGetValue(key, out int w);
                return w;
            }
        }

        public static short GT_SetDoBit(short doType, short doIndex, short value) => SetBit(di, doType, doIndex, value != 0);

        public static short GT_GetDi(short diType, out int pValue)
        {
            pValue = Word(di, diType);
            return 0;
        }

        public static short GT_OpenExtMdl(string pDllName) => 0;

        public static short GT_CloseExtMdl() => 0;

        public static short GT_ResetExtMdl()
        {
            lock (sync) extIo = new Dictionary<int, int>();
            return 0;
        }

        public static short GT_LoadExtConfig(string pFileName) => 0;

        public static short GT_SetExtIoBit(short mdl, short index, ushort value) => SetBit(extIo, mdl, index, value != 0);

        public static short GT_GetExtIoBit(short mdl, short index, out ushort pValue)
        {
            if (index < 0 || index > 31)
            {
                pValue = 0;
                return ErrParam;
            }
            pValue = (ushort)((Word(extIo, mdl) >> index) & 1);
            return 0;
        }
    }
}

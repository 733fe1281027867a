// Stand-in for the DSE light controller library (DSELight.DLightVerA): keeps power and level per channel
// and sends them as text commands over a real serial port when it is open.
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace DSELight
{
    public class LightPort
    {
        public SerialPort Sp = new SerialPort();

        public bool Open()
        {
            try
            {
                if (!Sp.IsOpen) Sp.Open();
                return Sp.IsOpen;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Send(string command)
        {
            if (Sp.IsOpen) Sp.Write(command + "\r\n");
        }
    }

    public class DLightVerA
    {
        public LightPort mLightSp = new LightPort();
        readonly Dictionary<int, bool> power = new Dictionary<int, bool>();
        readonly Dictionary<int, int> level = new Dictionary<int, int>();

        // Commands: "ON,ch", "OFF,ch", "SET,ch,level".
        public void OpenPower(int channel)
        {
            power[channel] = true;
            mLightSp.Send("ON," + channel);
        }

        public void ClosePower(int channel)
        {
            power[channel] = false;
            mLightSp.Send("OFF," + channel);
        }

        public void SetLight(int channel, int value)
        {
            level[channel] = value;
            mLightSp.Send("SET," + channel + "," + value);
        }

        public bool IsPowerOn(int channel) => power.TryGetValue(channel, out bool on) && on;

        public int GetLight(int channel) => level.TryGetValue(channel, out int v) ? v : 0;
    }
}

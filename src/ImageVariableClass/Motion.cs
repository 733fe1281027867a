namespace ImageVariableClass
{
    // Manual jog speeds of an axis.
    public class Motor_Speed
    {
        public double Low_speed = 1;
        public double Fast_speed = 1;
    }

    // One named position with its last test status and time, as listed in the grid.
    public class Motor_Pos
    {
        public string Name = "";
        public string Test_Status = "";
        public string Test_Time = "";
    }

    // Status bits of one axis of the motion card.
    public class Axis_Flag
    {
        public bool bFlagAlarm = false;
        public bool bFlagMError = false;
        public bool bFlagPosLimit = false;
        public bool bFlagNegLimit = false;
        public bool bFlagSmoothStop = false;
        public bool bFlagAbruptStop = false;
        public bool bFlagServoOn = false;
        public bool bFlagMotion = false;
        public bool bFlagMotion2 = false;
    }
}

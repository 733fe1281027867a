namespace ImageVariableClass
{
    // Axis-parallel rectangle given by its corners.
    public class mRectangle1
    {
        public double row1 = 0;
        public double column1 = 0;
        public double row2 = 0;
        public double column2 = 0;
    }

    // Oriented rectangle given by its centre, angle and half lengths.
    public class mRectangle2
    {
        public double row1 = 0;
        public double column1 = 0;
        public double phi = 0;
        public double length1 = 0;
        public double length2 = 0;
    }

    // A point in space (calibration and start positions).
    public class CPoint
    {
        public double x = 0;
        public double y = 0;
        public double z = 0;
    }
}

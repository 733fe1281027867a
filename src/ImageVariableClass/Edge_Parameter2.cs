/*
 * Holds two distance checks. K defaults to 1.0, each measurement's limits default to the range 1.0
 * to 1000.0, and each measurement has its own distance output and OK/NG flag.
 */
using HalconDotNet;

namespace ImageVariableClass
{
    // Two point-to-line distance checks: scale, limits, measured distances and results.
    public class Edge_Parameter2
    {
        public HTuple K = new HTuple(1.0);
        public HTuple Measurement1_Lower_Limit = new HTuple(1.0);
        public HTuple Measurement1_Upper_Limit = new HTuple(1000.0);
        public HTuple Measurement2_Lower_Limit = new HTuple(1.0);
        public HTuple Measurement2_Upper_Limit = new HTuple(1000.0);
        public HTuple Out_Measurement1_Distance = new HTuple();
        public HTuple Out_Measurement2_Distance = new HTuple();
        public bool Test1_OK_NG = false;
        public bool Test2_OK_NG = false;
    }
}

namespace ImageVariableClass
{
    // One log line with its time and display colour.
    public class OutputItem2
    {
        public string msg = "";
        public string time = "";
        public string color = "";
    }
}

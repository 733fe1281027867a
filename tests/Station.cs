using velbevik;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    // Creates the controller and fills M_Jalmelin, as the station's program does.
    static class Station
    {
        public static JalmelinController New()
        {
            var controller = new JalmelinController();
            JalmelinController.M_Jalmelin = new[] { controller };
            return controller;
        }
    }
}

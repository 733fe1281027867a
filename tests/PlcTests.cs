/*
 * Checks the controller's Keyence PLC link against KeyencePlcServer on a loopback port. xUnit
 * builds a new instance per test, so each test gets its own server and controller, and Dispose
 * closes the controller's connection and stops the server afterwards. The first test writes and
 * reads back 16-bit unsigned, 32-bit signed and 32-bit unsigned values. The second test covers a
 * refused connection, a refused write, and a bare listener that records the exact command bytes.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using PlcServer;
using velbevik;
using Xunit;

namespace Security.Tests
{
    // Job 22: the PLC link, against the PLC stand-in on a loopback port.
    public class PlcTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port; Connected reads the chosen one back from
        /// plc.Port.
        /// </summary>
        readonly KeyencePlcServer plc = new KeyencePlcServer(IPAddress.Loopback, 0);
        readonly JalmelinController c = Station.New();

        public PlcTests() { plc.Start(); }

        /// <summary>
        /// The link is closed before the server stops, so the server is not left holding an open
        /// client.
        /// </summary>
        public void Dispose() { c.Keyence_PLC_CLR_TCP(); plc.Stop(); }

        JalmelinController Connected()
        {
            bool ok = false;
            c.Keyence_PLC_Connect("127.0.0.1", plc.Port.ToString(), ref ok);
            Assert.True(ok);
            return c;
        }

        // The reply's last value keeps the CR of "\r\n" (the split leaves it out), so values are trimmed.
        static string[] Trimmed(string[] values) => values.Select(v => v.Trim()).ToArray();

        [Fact]
        public void Starts_writes_and_reads_back_each_register_kind_and_closes()
        {
            Connected();
            Assert.True(c.Keyence_PLC_Communication_Start());

            string[] rd = null;
            Assert.True(c.Keyence_PLC_Write_16_U("DM", 3, new[] { "1", "2", "65535" }));
            c.Keyence_PLC_Read_16_U("DM", 3, ref rd);
            Assert.Equal(new[] { "1", "2", "65535" }, Trimmed(rd));

            // -70000 is below the 16-bit range and 2147483647 is the largest int, so both only
            // round-trip as 32-bit signed values.
            Assert.True(c.Keyence_PLC_Write_32_D("EM", 2, new[] { "-70000", "2147483647" }));
            c.Keyence_PLC_Read_32_D("EM", 2, ref rd);
            Assert.Equal(new[] { "-70000", "2147483647" }, Trimmed(rd));

            // 4294967295 is the largest 32-bit unsigned value, one past what a signed read could
            // return.
            Assert.True(c.Keyence_PLC_Write_32_L("FM", 1, new[] { "4294967295" }));
            c.Keyence_PLC_Read_32_L("FM", 1, ref rd);
            Assert.Equal(new[] { "4294967295" }, Trimmed(rd));

            c.Keyence_PLC_CLR_TCP();
            // Once the link is cleared, the start command fails and a read gives an empty array
            // rather than null.
            Assert.False(c.Keyence_PLC_Communication_Start());
            c.Keyence_PLC_Read_16_U("DM", 3, ref rd);
            Assert.Empty(rd);
        }

        [Fact]
        public void Refused_commands_and_a_missing_plc_give_false()
        {
            // A listener that is started and then stopped leaves a port with nothing behind it, so
            // the connect is refused; ok starts true so the test shows that Connect sets it false.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            string port = ((IPEndPoint)closed.LocalEndpoint).Port.ToString();
            closed.Stop();
            bool ok = true;
            Assert.False(string.IsNullOrEmpty(c.Keyence_PLC_Connect("127.0.0.1", port, ref ok)));
            Assert.False(ok);
            Assert.False(c.Keyence_PLC_Communication_Start());

            Connected();
            string[] rd = null;
            // Only the first Num values are sent; a value the PLC refuses makes the whole write false and changes nothing.
            Assert.True(c.Keyence_PLC_Write_16_U("DM", 2, new[] { "5", "6", "7" }));
            Assert.False(c.Keyence_PLC_Write_16_U("DM", 2, new[] { "8", "x" }));
            c.Keyence_PLC_Read_16_U("DM", 3, ref rd);
            // The third register is still 0 because the first write sent only two values and the
            // refused write changed nothing.
            Assert.Equal(new[] { "5", "6", "0" }, Trimmed(rd));

            // A PLC that takes a command only with its carriage return, as the start command has it.
            var host = new TcpListener(IPAddress.Loopback, 0);
            host.Start();
            c.Keyence_PLC_Connect("127.0.0.1", ((IPEndPoint)host.LocalEndpoint).Port.ToString(), ref ok);
            using (TcpClient peer = host.AcceptTcpClient())
            {
                // The read blocks until a reply arrives, so it runs on another task while this
                // thread plays the PLC: it reads the command, then sends "9\r\n" so the read can
                // finish.
                var read = System.Threading.Tasks.Task.Run(() => c.Keyence_PLC_Read_16_U("DM", 1, ref rd));
                var command = new byte[32];
                Assert.Equal("RD,DM,1\r", System.Text.Encoding.ASCII.GetString(command, 0, peer.GetStream().Read(command, 0, 32)));
                peer.Client.Send(System.Text.Encoding.ASCII.GetBytes("9\r\n"));
                read.Wait();
            }
            host.Stop();
        }
    }
}

using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using velbevik;
using Xunit;

namespace Security.Tests
{
    // Job 23: the TCP link to a host, as client and as one-client server, on loopback; the test is the host.
    public class TcpTests
    {
        static TcpListener Listen()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            return l;
        }

        static int Port(TcpListener l) => ((IPEndPoint)l.LocalEndpoint).Port;

        static int FreePort()
        {
            var l = Listen();
            int port = Port(l);
            l.Stop();
            return port;
        }

        static TcpClient Accept(TcpListener l)
        {
            var accepted = l.AcceptTcpClientAsync();
            Assert.True(accepted.Wait(5000));
            accepted.Result.ReceiveTimeout = 5000;
            return accepted.Result;
        }

        static void Write(TcpClient peer, string text) => peer.GetStream().Write(Encoding.UTF8.GetBytes(text), 0, Encoding.UTF8.GetByteCount(text));

        // Reads until `length` bytes came, or "" at the end of the stream (the other side closed).
        static string Read(TcpClient peer, int length)
        {
            var buffer = new byte[length];
            int got = 0, n;
            while (got < length && (n = peer.GetStream().Read(buffer, got, length - got)) > 0) got += n;
            return Encoding.UTF8.GetString(buffer, 0, got);
        }

        [Fact]
        public void Talks_both_ways_as_client_and_as_server()
        {
            var c = Station.New();
            var host = Listen();
            bool ok = false;
            try
            {
                c.Connect("127.0.0.1", Port(host).ToString(), ref ok);
                Assert.True(ok);
                using (var peer = Accept(host))
                {
                    c.TCP_Send("hello");
                    Assert.Equal("hello", Read(peer, 5));
                    Write(peer, "answer");
                    Assert.Equal("answer", c.TCP_return_Message());
                    c.TCP_Out_Client_Message("out");
                    Assert.Equal("out", Read(peer, 3));
                    c.CLR_TCP();
                    Assert.Equal("", Read(peer, 1));
                }
            }
            finally { host.Stop(); }

            int port = FreePort();
            ok = false;
            var serving = Task.Run(() => c.Connect_TCP_Server(port.ToString(), ref ok));
            try
            {
                var clock = Stopwatch.StartNew();
                TcpClient client = null;
                while (client == null)
                {
                    var attempt = new TcpClient { ReceiveTimeout = 5000 };
                    try { attempt.Connect(IPAddress.Loopback, port); client = attempt; }
                    catch (SocketException)
                    {
                        attempt.Close();
                        Assert.True(clock.ElapsedMilliseconds < 5000, "the controller did not listen");
                        Thread.Sleep(20);
                    }
                }
                using (client)
                {
                    Assert.True(serving.Wait(5000));
                    Assert.True(ok);
                    Write(client, "up");
                    Assert.Equal("up", c.TCP_Input_Client_Message());
                    c.TCP_Out_Client_Message("down");
                    Assert.Equal("down", Read(client, 4));
                    c.CLR_TCP();
                    Assert.Equal("", Read(client, 1));
                }
            }
            finally { c.CLR_TCP(); }
        }

        [Fact]
        public void A_missing_host_a_quiet_host_and_a_taken_port_are_reported_without_blocking()
        {
            var c = Station.New();
            bool ok = true;
            Assert.False(string.IsNullOrEmpty(c.Connect("127.0.0.1", FreePort().ToString(), ref ok)));
            Assert.False(ok);
            Assert.Equal("", c.TCP_return_Message());
            c.TCP_Send("nobody");

            var host = Listen();
            try
            {
                c.Connect("127.0.0.1", Port(host).ToString(), ref ok);
                Assert.True(ok);
                using (var peer = Accept(host))
                {
                    // A quiet host gives "" after the receive timeout, and the link still works afterwards.
                    Assert.Equal("", c.TCP_return_Message());
                    Write(peer, "late");
                    Assert.Equal("late", c.TCP_return_Message());
                }
                // The host closed the link: reading gives "", and sending does not throw.
                Assert.Equal("", c.TCP_return_Message());
                c.TCP_Send("gone");

                // Serving on a port that is already taken fails at once instead of waiting for a client.
                ok = true;
                var serving = Task.Run(() => c.Connect_TCP_Server(Port(host).ToString(), ref ok));
                Assert.True(serving.Wait(5000));
                Assert.False(ok);
                Assert.Equal("", c.TCP_Input_Client_Message());
            }
            finally { host.Stop(); c.CLR_TCP(); }
        }
    }
}

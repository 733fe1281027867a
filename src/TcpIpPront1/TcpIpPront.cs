using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TcpIpPront1
{
    /// <summary>A TCP client link and a one-client TCP server, each sending and receiving UTF-8 text.</summary>
    public class TcpIpPront
    {
        private const int ConnectTimeoutMs = 3000;
        private const int ReceiveTimeoutMs = 3000;

        private TcpClient client;       // the link opened by Connect
        private TcpClient peer;         // the client taken by Connect_TCPServer
        private TcpListener listener;

        /// <summary>Connects to serverIP:serverPort, closing any earlier link; ConnectOkNg tells whether it succeeded.</summary>
        public string Connect(string serverIP, string serverPort, ref bool ConnectOkNg)
        {
            Close(ref client);
            ConnectOkNg = false;
            var link = new TcpClient { NoDelay = true, ReceiveTimeout = ReceiveTimeoutMs };
            try
            {
                IAsyncResult pending = link.BeginConnect(serverIP, int.Parse(serverPort), null, null);
                if (!pending.AsyncWaitHandle.WaitOne(ConnectTimeoutMs))
                    throw new TimeoutException("no answer within " + ConnectTimeoutMs + " ms");
                link.EndConnect(pending);
            }
            catch (Exception e)
            {
                link.Close();
                return "Connect to " + serverIP + ":" + serverPort + " failed: " + e.Message;
            }
            client = link;
            ConnectOkNg = true;
            return "Connected to " + serverIP + ":" + serverPort;
        }

        /// <summary>Listens on serverPort and waits for one client, then stops listening; ConnectOkNg tells whether a client was taken.</summary>
        public string Connect_TCPServer(string serverPort, ref bool ConnectOkNg)
        {
            Close(ref peer);
            ConnectOkNg = false;
            TcpListener server = null;
            try
            {
                server = new TcpListener(IPAddress.Any, int.Parse(serverPort));
                server.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                server.Start(1);
                listener = server;
                TcpClient taken = server.AcceptTcpClient();
                taken.NoDelay = true;
                taken.ReceiveTimeout = ReceiveTimeoutMs;
                peer = taken;
                ConnectOkNg = true;
                return "Client " + taken.Client.RemoteEndPoint + " connected on port " + serverPort;
            }
            catch (Exception e)
            {
                return "Listening on port " + serverPort + " failed: " + e.Message;
            }
            finally
            {
                server?.Stop();
                listener = null;
            }
        }

        /// <summary>Sends message over the link opened by Connect.</summary>
        public bool SendMsess_s(string message) { return Send(ref client, message); }

        /// <summary>Sends message to the client taken by Connect_TCPServer, or else over the link opened by Connect.</summary>
        public bool SendMsess(string message)
        {
            return peer != null ? Send(ref peer, message) : Send(ref client, message);
        }

        /// <summary>What one read on the link opened by Connect brings; "" when nothing came in time or there is no link.</summary>
        public string ReceiveMsg() { return Receive(ref client); }

        /// <summary>What one read from the client taken by Connect_TCPServer brings; "" when nothing came in time or there is no client.</summary>
        public string ReceiveMsgTCPServer() { return Receive(ref peer); }

        /// <summary>Closes the link, the taken client and a listener still waiting.</summary>
        public void CloseConnect()
        {
            Close(ref client);
            Close(ref peer);
            listener?.Stop();
        }

        private static bool Send(ref TcpClient link, string message)
        {
            TcpClient current = link;
            if (current == null || message == null) return false;
            try
            {
                byte[] data = Encoding.UTF8.GetBytes(message);
                current.Client.Send(data);
                return true;
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                Drop(ref link, current);
                return false;
            }
        }

        private static string Receive(ref TcpClient link)
        {
            TcpClient current = link;
            if (current == null) return "";
            try
            {
                var buffer = new byte[4096];
                int count = current.Client.Receive(buffer);
                if (count == 0) Drop(ref link, current);
                return Encoding.UTF8.GetString(buffer, 0, count);
            }
            catch (SocketException e) when (e.SocketErrorCode == SocketError.TimedOut || e.SocketErrorCode == SocketError.WouldBlock)
            {
                return "";
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                Drop(ref link, current);
                return "";
            }
        }

        /// <summary>Closes a broken link unless another call has replaced it meanwhile.</summary>
        private static void Drop(ref TcpClient link, TcpClient broken)
        {
            if (Interlocked.CompareExchange(ref link, null, broken) == broken) broken.Close();
        }

        private static void Close(ref TcpClient link)
        {
            link?.Close();
            link = null;
        }
    }
}

// Stand-in for the Keyence PLC's TCP link: a small server that answers "C1", "RD,type,n" and
// "WR,type,n,v1,...,vn" (each command being what one send carries) and keeps its registers while it runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PlcServer
{
    public class KeyencePlcServer
    {
        const int MaxCount = 1000;
        readonly TcpListener listener;
        readonly Dictionary<string, long[]> registers = new Dictionary<string, long[]>();
        readonly List<TcpClient> clients = new List<TcpClient>();
        volatile bool running;

        public KeyencePlcServer(IPAddress address, int port)
        {
            listener = new TcpListener(address, port);
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public void Start()
        {
            listener.Start();
            running = true;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            running = false;
            listener.Stop();
            lock (clients)
            {
                foreach (var c in clients) c.Close();
                clients.Clear();
            }
        }

        void AcceptLoop()
        {
            while (running)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                lock (clients) clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        void Serve(TcpClient client)
        {
            var buffer = new byte[4096];
            try
            {
                var stream = client.GetStream();
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    string command = Encoding.ASCII.GetString(buffer, 0, n).Trim('\r', '\n');
                    byte[] reply = Encoding.ASCII.GetBytes(Answer(command));
                    stream.Write(reply, 0, reply.Length);
                }
            }
            catch (Exception) { }
            finally
            {
                lock (clients) clients.Remove(client);
                client.Close();
            }
        }

        // E0: unknown command; E1: bad type, count or value.
        string Answer(string command)
        {
            if (command == "C1") return "C1OK\r\n";
            string[] f = command.Split(',');
            bool read = f[0] == "RD" && f.Length == 3, write = f[0] == "WR" && f.Length >= 4;
            if (!read && !write) return "E0\r\n";
            if (f[1].Length == 0 || !int.TryParse(f[2], NumberStyles.None, CultureInfo.InvariantCulture, out int count)
                || count < 1 || count > MaxCount || (write && f.Length != 3 + count))
                return "E1\r\n";
            lock (registers)
            {
                if (!registers.TryGetValue(f[1], out long[] regs)) registers[f[1]] = regs = new long[MaxCount];
                if (read)
                {
                    var values = new string[count];
                    for (int i = 0; i < count; i++) values[i] = regs[i].ToString(CultureInfo.InvariantCulture);
                    return string.Join(",", values) + "\r\n";
                }
                var parsed = new long[count];
                for (int i = 0; i < count; i++)
                    if (!long.TryParse(f[3 + i], NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out parsed[i]))
                        return "E1\r\n";
                Array.Copy(parsed, regs, count);
                return "OK\r\n";
            }
        }
    }
}

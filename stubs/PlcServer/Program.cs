// Stand-in for the Keyence PLC: starts KeyencePlcServer on the port given (default 8501) and runs until Ctrl+C.
using System;
using System.Net;
using System.Threading;

namespace PlcServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8501;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: PlcServer [port]");
                return 2;
            }
            var server = new KeyencePlcServer(IPAddress.Any, port);
            server.Start();
            Console.WriteLine("PLC stand-in listening on port " + server.Port);
            var quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            quit.WaitOne();
            server.Stop();
            return 0;
        }
    }
}

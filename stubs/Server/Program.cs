// Stand-in for the tours server (a server that can't be had): runs Server until Ctrl+C.
using System;
using System.Threading;

namespace ToursServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var text = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("TOURS_PORT");
            var port = int.TryParse(text, out var p) ? p : 5080;
            var server = new Server();
            server.Start(port);
            Console.WriteLine($"listening on http://127.0.0.1:{port}/");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (_, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.Wait();
            server.Stop();
        }
    }
}

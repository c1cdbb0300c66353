// Stand-in for the cloud: `dotnet run --project stubs/CloudServer [-- data-file]` serves the cloud
// on 127.0.0.1 (HTTP port 80, websocket port 8181) until Ctrl+C.
using System;

namespace CloudServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = CloudHost.Start(args.Length > 0 ? args[0] : null);
            Console.WriteLine($"Cloud stand-in: http://127.0.0.1:{CloudHost.HTTP_PORT}, ws://127.0.0.1:{CloudHost.WEBSOCKET_PORT}/{{sessionToken}}; Ctrl+C stops it.");

            host.WaitForShutdown();
            host.Stop();
        }
    }
}

// Stand-in for the cloud: `dotnet run --project stubs/CloudServer [-- data-file]` serves the cloud
// on 127.0.0.1 (HTTP port 80, websocket port 8181) until Ctrl+C, and runs the commands typed on its
// standard input, one per line (CloudHost.Command).
using System;
using System.Threading;

namespace CloudServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = CloudHost.Start(args.Length > 0 ? args[0] : null);
            Console.WriteLine($"Cloud stand-in: http://127.0.0.1:{CloudHost.HTTP_PORT}, ws://127.0.0.1:{CloudHost.WEBSOCKET_PORT}/{{sessionToken}}; Ctrl+C stops it.");
            Console.WriteLine(CloudHost.COMMANDS);
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    if (line.Trim().Length > 0)
                        Console.WriteLine(host.Command(line));
            }) { IsBackground = true, Name = "input" }.Start();

            host.WaitForShutdown();
            host.Stop();
        }
    }
}

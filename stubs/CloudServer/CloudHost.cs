// Stand-in for the cloud: starts and stops the cloud server, HTTP on 127.0.0.1:80 and the websocket
// on 127.0.0.1:8181, both working on one in-memory state, and runs the commands of its input.
using System;
using System.IO;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace CloudServer
{
    public class CloudHost
    {
        public const int HTTP_PORT = 80;
        public const int WEBSOCKET_PORT = 8181;
        public const string COMMANDS = "commands: alarm N, fault N, reset N (N: a station number), drop";

        private readonly CloudState _state;
        private readonly PanelSockets _panelSockets;
        private WebApplication _httpApp;
        private WebApplication _webSocketApp;

        private CloudHost(CloudState state)
        {
            _state = state;
            _panelSockets = new PanelSockets(state);
        }

        /// <summary>
        /// Starts both sides with the state read from the given data file (by default data.json beside the program).
        /// </summary>
        public static CloudHost Start(string dataFile = null)
        {
            var host = new CloudHost(CloudState.Load(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json")));

            host._httpApp = CreateApp(HTTP_PORT);
            ApiRoutes.Map(host._httpApp, host._state);
            host._httpApp.StartAsync().GetAwaiter().GetResult();
            host.StartWebSocket();

            return host;
        }

        /// <summary>
        /// Starts the websocket side (again); session tokens handed out before stay valid.
        /// </summary>
        public void StartWebSocket()
        {
            _webSocketApp = CreateApp(WEBSOCKET_PORT);
            _webSocketApp.Lifetime.ApplicationStopping.Register(() => _panelSockets.AbortAll());
            _webSocketApp.UseWebSockets();
            _webSocketApp.Map("/{sessionToken}", (HttpContext context, string sessionToken) => _panelSockets.HandleAsync(context, sessionToken));
            _webSocketApp.StartAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Stops the websocket side alone, dropping its open links; HTTP goes on.
        /// </summary>
        public void StopWebSocket()
        {
            _webSocketApp.StopAsync().GetAwaiter().GetResult();
            _webSocketApp.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs one command line of the cloud's input and tells what it did: "alarm N", "fault N",
        /// "reset N" (an event on the panel of the station with number N), "drop" (cuts every open
        /// websocket link, as a lost network does).
        /// </summary>
        public string Command(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 1 && words[0] == "drop")
                return $"drop: {_panelSockets.AbortAll()} link(s) cut";
            if (words.Length == 2 && (words[0] == "alarm" || words[0] == "fault" || words[0] == "reset"))
                return _panelSockets.Signal(words[0], words[1]) ?? $"? no station {words[1]}";
            return "? " + COMMANDS;
        }

        /// <summary>
        /// Returns when Ctrl+C or a termination signal has stopped the HTTP side.
        /// </summary>
        public void WaitForShutdown()
        {
            _httpApp.WaitForShutdownAsync().GetAwaiter().GetResult();
        }

        public void Stop()
        {
            StopWebSocket();
            _httpApp.StopAsync().GetAwaiter().GetResult();
            _httpApp.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        private static WebApplication CreateApp(int port)
        {
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port));
            // Links that are still open when a side stops are cut after this time.
            builder.Services.Configure<HostOptions>(options => options.ShutdownTimeout = TimeSpan.FromSeconds(2));
            builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);
            return builder.Build();
        }
    }
}

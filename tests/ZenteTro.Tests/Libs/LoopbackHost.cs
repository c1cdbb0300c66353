/*
 * Starts an ASP.NET Core server on the loopback address for tests and reports the address it got;
 * it can also hand out a port with no listener.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;

namespace ZenteTro.Tests.Libs
{
    /// <summary>
    /// Kestrel on 127.0.0.1 with a port the system picks; the test maps what it serves.
    /// </summary>
    internal static class LoopbackHost
    {
        public static async Task<WebApplication> StartAsync(Action<WebApplicationBuilder> configure, Action<WebApplication> map)
        {
            var builder = WebApplication.CreateSlimBuilder();
            // Port 0 lets the system choose a free port, so concurrent servers do not collide;
            // Address reads the real port after start.
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            // Removes the logging providers, so requests made by the tests write no log output.
            builder.Logging.ClearProviders();
            configure?.Invoke(builder);
            var app = builder.Build();
            map(app);
            await app.StartAsync();
            return app;
        }

        /// <summary>
        /// A port nothing listens on.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The port is read while the listener holds it and is released by Stop before it is
            // returned.
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static string Address(WebApplication app)
        {
            // Single holds because StartAsync binds exactly one URL; after start, that URL carries
            // the port the system chose.
            return app.Urls.Single();
        }
    }
}

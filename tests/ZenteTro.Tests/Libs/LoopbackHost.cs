using System;
using System.Linq;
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
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            builder.Logging.ClearProviders();
            configure?.Invoke(builder);
            var app = builder.Build();
            map(app);
            await app.StartAsync();
            return app;
        }

        public static string Address(WebApplication app, string scheme = "http")
        {
            return scheme + app.Urls.Single().Substring("http".Length);
        }
    }
}

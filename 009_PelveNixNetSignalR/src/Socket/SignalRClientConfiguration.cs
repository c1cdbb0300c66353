/*
 * Carries the hub URL and an optional path sent as a query value.
 */
using PelveNix.Net.Socket;

namespace PelveNix.Net.SignalR.Socket
{
    public class SignalRClientConfiguration : ISocketClientConfiguration
    {
        public string ConnectionString { get; set; }
        public string Path { get; set; }
    }
}

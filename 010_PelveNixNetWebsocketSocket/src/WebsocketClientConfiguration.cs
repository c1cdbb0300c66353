/*
 * Holds the connection string that WebsocketClient passes to the WebSocket constructor.
 */
using PelveNix.Net.Socket;

namespace PelveNix.Net.Websocket.Socket
{
    public class WebsocketClientConfiguration : ISocketClientConfiguration
    {
        public string ConnectionString { get; set; }
        public string Path { get; set; }
    }
}

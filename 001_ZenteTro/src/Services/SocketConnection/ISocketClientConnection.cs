using System;
using System.Threading.Tasks;
using CloudCore.WebSocket;

namespace ZenteTro.Services.SocketConnection
{
    /// <summary>
    /// The app's websocket to a station: connects to an address, sends messages, and reports its
    /// state.
    /// </summary>
    public interface ISocketClientConnection
    {
        event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

        EConnectionState ConnectionState { get; }

        Task ConnectAsync(string url);

        Task DisconnectAsync();

        Task SendMessageAsync(WsMessage message);
    }
}

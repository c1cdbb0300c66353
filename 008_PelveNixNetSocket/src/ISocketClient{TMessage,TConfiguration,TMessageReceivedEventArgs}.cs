/*
 * The most general client contract, generic over the message, configuration and event-data types.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PelveNix.Net.Socket
{
    /// <summary>
    /// TConfiguration is marked out because it appears only in the Configuration getter. A client
    /// with a derived configuration type can therefore be used where a base one is expected. The
    /// event data must derive from ClientMessageReceivedEventArgs&lt;TMessage&gt;, so handlers can
    /// always read Message.
    /// </summary>
    public interface ISocketClient<TMessage, out TConfiguration, TMessageReceivedEventArgs> : IDisposable
        where TConfiguration : ISocketClientConfiguration
        where TMessageReceivedEventArgs : ClientMessageReceivedEventArgs<TMessage>
    {
        event EventHandler Connected;

        event EventHandler<ClientDisconnectedEventArgs> Disconnected;

        event EventHandler<TMessageReceivedEventArgs> MessageReceived;

        TConfiguration Configuration { get; }

        bool IsConnected { get; }

        object UserState { get; set; }

        Task ConnectAsync(CancellationToken token);

        Task DisconnectAsync(CancellationToken token);

        Task SendMessageAsync(TMessage message);
    }
}

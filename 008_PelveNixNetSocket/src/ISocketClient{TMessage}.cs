/*
 * Client contract generic only over the message type. Its configuration is exposed as the base
 * interface, and its events carry ClientMessageReceivedEventArgs<TMessage>.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PelveNix.Net.Socket
{
    public interface ISocketClient<TMessage> : IDisposable
    {
        event EventHandler Connected;

        event EventHandler<ClientDisconnectedEventArgs> Disconnected;

        /// <summary>
        /// Handlers receive the base event data type, so a derived type with extra fields needs a
        /// cast to reach them.
        /// </summary>
        event EventHandler<ClientMessageReceivedEventArgs<TMessage>> MessageReceived;

        ISocketClientConfiguration Configuration { get; }

        bool IsConnected { get; }

        object UserState { get; set; }

        Task ConnectAsync(CancellationToken token);

        Task DisconnectAsync(CancellationToken token);

        Task SendMessageAsync(TMessage message);
    }
}

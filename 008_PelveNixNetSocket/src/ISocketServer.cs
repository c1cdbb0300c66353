/*
 * Server contract. It starts and stops with a cancellation token, sends to or aborts a connection
 * by its id, and lists current connection ids. Events report sessions opening and closing,
 * incoming messages and outgoing sends.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PelveNix.Net.Socket
{
    public interface ISocketServer : IDisposable
    {
        event EventHandler<SessionConnectedEventArgs> SessionConnected;

        event EventHandler<SessionClosedEventArgs> SessionClosed;

        event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>
        /// The event data derives from CancelEventArgs, so handlers get a Cancel flag for the
        /// outgoing message.
        /// </summary>
        event EventHandler<SendingMessageEventArgs> SendingMessage;

        ISocketServerConfiguration Configuration { get; }

        IEnumerable<string> Connections { get; }

        Task StartAsync(CancellationToken token);

        Task StopAsync(CancellationToken token);

        Task SendMessageAsync(string connectionId, string message);

        void AbortConnection(string connectionId);
    }
}

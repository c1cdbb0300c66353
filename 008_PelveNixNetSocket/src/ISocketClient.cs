/*
 * Client contract fixed to string messages. Connecting and disconnecting take a cancellation
 * token, sending is asynchronous, and connection changes and incoming text are reported through
 * events.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PelveNix.Net.Socket
{
    public interface ISocketClient : IDisposable
    {
        event EventHandler Connected;

        event EventHandler<ClientDisconnectedEventArgs> Disconnected;

        /// <summary>
        /// The event data type fixes the received message as a string.
        /// </summary>
        event EventHandler<ClientMessageReceivedEventArgs> MessageReceived;

        ISocketClientConfiguration Configuration { get; }

        bool IsConnected { get; }

        object UserState { get; set; }

        Task ConnectAsync(CancellationToken token);

        Task DisconnectAsync(CancellationToken token);

        Task SendMessageAsync(string message);
    }
}

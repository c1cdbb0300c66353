/*
 * Adapts a WebSocket4Net socket to ISocketClient by turning its Opened, MessageReceived, Closed
 * and Error events into Connected, MessageReceived and Disconnected events. ConnectAsync builds
 * the socket and waits on a TaskCompletionSource that one-shot Opened/Error handlers settle, while
 * permanent handlers keep IsConnected in step. Messages sent before the socket opens are queued
 * and flushed in order once Opened fires. A close or an error marks the client disconnected,
 * raises Disconnected, then unhooks and disposes the socket so a later ConnectAsync can build a
 * fresh one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PelveNix.Net.Socket;
using SuperSocket.ClientEngine;
using WebSocket4Net;

namespace PelveNix.Net.Websocket.Socket
{
    /// <summary>
    /// Wraps a WebSocket4Net socket; one socket per connection, created in ConnectAsync and
    /// released by CleanUp on close, error or a cancelled connect.
    /// </summary>
    public class WebsocketClient : ISocketClient
    {
        #region Member Variables

        /// <summary>
        /// Set by ConnectAsync and cleared by CleanUp; while it is set, ConnectAsync throws.
        /// </summary>
        private WebSocket _webSocket;
        /// <summary>
        /// Makes a second Dispose call skip the disconnect.
        /// </summary>
        private bool _disposed;

        #endregion

        #region Events

        public event EventHandler Connected;
        public event EventHandler<ClientDisconnectedEventArgs> Disconnected;
        public event EventHandler<ClientMessageReceivedEventArgs> MessageReceived;

        #endregion

        #region Constructors

        public WebsocketClient(ISocketClientConfiguration cfg, object userState = null)
        {
            Configuration = cfg ?? throw new ArgumentNullException(nameof(cfg));
            UserState = userState;
        }

        /// <summary>
        /// Passes false, so the finalizer only marks the object disposed and never tries to close
        /// the socket.
        /// </summary>
        ~WebsocketClient()
        {
            Dispose(false);
        }

        #endregion

        #region IDisposable Implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true, this blocks until DisconnectAsync finishes.
        /// </summary>
        private async void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    DisconnectAsync(CancellationToken.None).GetAwaiter().GetResult();
                }
            }

            _disposed = true;
        }

        #endregion

        #region Properties

        /// <inheritdoc />
        public ISocketClientConfiguration Configuration { get; }

        /// <inheritdoc />
        public bool IsConnected { get; private set; }

        /// <inheritdoc />
        public object UserState { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Throws if already connected or if an earlier socket has not been cleaned up yet. The
        /// task completes when Opened fires, faults with the socket's error, or is cancelled by the
        /// token.
        /// </summary>
        public async Task ConnectAsync(CancellationToken token)
        {
            if (IsConnected)
            {
                throw new InvalidOperationException("Your session is already connected");
            }

            if (_webSocket != null)
            {
                throw new InvalidOperationException("Inconsistend connection state");
            }

            // The permanent handlers are attached before the one-shot ones, so on Opened the queue
            // is drained and Connected raised before the connect task is completed.
            _webSocket = new WebSocket(Configuration.ConnectionString);
            _webSocket.Opened += WebSocketOnOpened;
            _webSocket.MessageReceived += WebSocketOnMessageReceived;
            _webSocket.Closed += WebSocketOnClosed;
            _webSocket.Error += WebSocketOnError;

            var tcs = new TaskCompletionSource<bool>();
            EventHandler opened = null;
            EventHandler<ErrorEventArgs> error = null;
            // Each one-shot handler unhooks itself and its partner, so whichever event comes first
            // settles the task. TrySet* is used because cancellation may already have settled it.
            opened = (sender, e) => {
                var w = (WebSocket)sender;
                w.Opened -= opened;
                w.Error -= error;
                tcs.TrySetResult(true);
            };
            error = (sender, e) =>
            {
                var w = (WebSocket) sender;
                w.Opened -= opened;
                w.Error -= error;
                tcs.TrySetException(e.Exception);
            };

            _webSocket.Opened += opened;
            _webSocket.Error += error;

            _webSocket.Open();
            // A failed open faults this task and also raises Disconnected through
            // WebSocketOnError. A cancelled token cancels it and releases the socket still connecting.
            using (token.Register(() => { CleanUp(); tcs.TrySetCanceled(token); }))
                await tcs.Task;
        }

        public async Task DisconnectAsync(CancellationToken token)
        {
            // When no socket exists, the method returns at once.
            if (_webSocket != null)
            {
                var tcs = new TaskCompletionSource<bool>();
                EventHandler closed = null;
                EventHandler<ErrorEventArgs> error = null;
                closed = (sender, e) => {
                    var w = (WebSocket)sender;
                    w.Closed -= closed;
                    w.Error -= error;
                    tcs.SetResult(true);
                };
                error = (sender, e) =>
                {
                    var w = (WebSocket)sender;
                    w.Error -= error;
                    w.Closed -= closed;
                    tcs.SetException(e.Exception);
                };

                // These run after the permanent Closed handler, so Disconnected is raised and the
                // socket released before this task completes.
                _webSocket.Closed += closed;
                _webSocket.Error += error;

                _webSocket.Close();
                await tcs.Task;
            }

        }

        /// <summary>
        /// Holds messages sent while disconnected. The same lock covers the IsConnected check, so a
        /// message cannot be queued after the drain in WebSocketOnOpened has finished.
        /// </summary>
        private readonly Queue<string> _sendingQueue = new Queue<string>();
        /// <summary>
        /// While disconnected, the message is queued and the task completes at once. Once
        /// connected, it is handed to the socket without waiting for it to be sent. Example: sends
        /// A, B and C before open go out as A, B, C when Opened fires.
        /// </summary>
        public async Task SendMessageAsync(string message)
        {
            lock (_sendingQueue)
            {
                if (!IsConnected)
                {
                    _sendingQueue.Enqueue(message);
                    return;
                }
            }

            _webSocket?.Send(message);
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Unhooks the permanent handlers before disposing, so the old socket raises no more events
        /// on this client. Clearing the field lets ConnectAsync create a new socket. Does nothing
        /// when the field is already null.
        /// </summary>
        private void CleanUp()
        {
            if (_webSocket != null)
            {
                _webSocket.Opened -= WebSocketOnOpened;
                _webSocket.MessageReceived -= WebSocketOnMessageReceived;
                _webSocket.Closed -= WebSocketOnClosed;
                _webSocket.Error -= WebSocketOnError;

                _webSocket.Dispose();
                _webSocket = null;
            }
        }

        #endregion

        #region Events Handling

        private void WebSocketOnOpened(object sender, EventArgs args)
        {
            // Set before draining so SendMessageAsync sends directly instead of re-queuing, which
            // would loop forever; the lock holds back other senders until the backlog is sent.
            lock (_sendingQueue)
            {
                IsConnected = true;
                while (_sendingQueue.Count > 0)
                {
                    // The nested SendMessageAsync takes the same lock on the same thread, which
                    // Monitor allows.
                    SendMessageAsync(_sendingQueue.Dequeue()).GetAwaiter().GetResult();
                }
            }
            // Raised after the lock is released, once the whole backlog has been handed to the
            // socket.
            OnConnected();
        }

        private void WebSocketOnMessageReceived(object sender, WebSocket4Net.MessageReceivedEventArgs args)
        {
            var msgArgs = new ClientMessageReceivedEventArgs
            {
                Message = args.Message
            };
            OnMessageReceived(msgArgs);
        }

        private void WebSocketOnClosed(object sender, EventArgs args)
        {
            // Cleared before Disconnected so subscribers see the client as disconnected. CleanUp
            // runs afterwards.
            IsConnected = false;
            OnDisconnected(new ClientDisconnectedEventArgs());
            CleanUp();
        }

        private void WebSocketOnError(object sender, ErrorEventArgs args)
        {
            IsConnected = false;
            // The socket's exception is passed on, so subscribers can tell an error from a normal
            // close.
            OnDisconnected(new ClientDisconnectedEventArgs{Exception = args.Exception});
            CleanUp();
        }

        #endregion

        #region Event Handlers

        private void OnConnected()
        {
            Connected?.Invoke(this, EventArgs.Empty);
        }

        private void OnDisconnected(ClientDisconnectedEventArgs args)
        {
            Disconnected?.Invoke(this, args);
        }

        private void OnMessageReceived(ClientMessageReceivedEventArgs args)
        {
            MessageReceived?.Invoke(this, args);
        }

        #endregion
    }
}

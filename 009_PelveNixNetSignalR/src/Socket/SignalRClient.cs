/*
 * Wraps a SignalR hub connection behind the socket client interface. ConnectAsync first tears down
 * any existing connection and checks with a raw TCP connection that the host can be reached. It
 * then builds a new hub connection, routes incoming calls on the shared method name to
 * MessageReceived, starts it and raises Connected. DisconnectAsync removes that handler, stops and
 * disposes the connection and clears it. When the hub connection closes, the Closed callback
 * clears IsConnected and raises Disconnected.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PelveNix.Net.Socket;

namespace PelveNix.Net.SignalR.Socket
{
    public class SignalRClient : ISocketClient
    {
        /// <summary>
        /// Null until ConnectAsync builds it and again after DisconnectAsync disposes it.
        /// </summary>
        private HubConnection _hubConnection;
        /// <summary>
        /// True only while DisconnectAsync runs, so an overlapping call returns at once.
        /// </summary>
        private volatile bool _isShuttingDown;
        private bool _disposed;

        public SignalRClient(ISocketClientConfiguration cfg, object userState = null)
        {
            Configuration = cfg ?? throw new ArgumentNullException(nameof(cfg));
            UserState = userState;
        }

        ~SignalRClient()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit Dispose path disconnects; the finalizer passes false and leaves the
        /// hub connection alone.
        /// </summary>
        private async void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing) DisconnectAsync(System.Threading.CancellationToken.None).GetAwaiter().GetResult();
            }

            _disposed = true;
        }

        public event EventHandler Connected;
        public event EventHandler<ClientDisconnectedEventArgs> Disconnected;
        public event EventHandler<ClientMessageReceivedEventArgs> MessageReceived;

        public ISocketClientConfiguration Configuration { get; }

        public bool IsConnected { get; private set; }

        public object UserState { get; set; }

        public async Task ConnectAsync(System.Threading.CancellationToken token)
        {
            // The old connection is stopped and disposed first, so its handler and Closed
            // subscription don't outlive it.
            if (_hubConnection != null)
            {
                await DisconnectAsync(token);
            }

            _isShuttingDown = false;

            // Throws before any hub connection is built if the host doesn't answer within five
            // seconds.
            EnsureConnectivity(new Uri(Configuration.ConnectionString));

            _hubConnection = new HubConnectionBuilder()
                .WithUrl(
                    string.IsNullOrEmpty(Configuration.Path) ? Configuration.ConnectionString : $"{Configuration.ConnectionString}?path={Configuration.Path}")
                .Build();

            // The connection waits up to seven days without hearing from the server before
            // treating it as lost.
            _hubConnection.ServerTimeout = TimeSpan.FromDays(7);

            _hubConnection.Closed += HubConnectionOnClosed;

            // Only the first argument of each server call is used, turned into text with ToString.
            _hubConnection.On(Constants.SIGNALR_SERVER_METHOD_NAME, new Type[] { typeof(object) }, (objects) =>
            {
                OnMessageReceived(new ClientMessageReceivedEventArgs()
                {
                    Message = objects[0].ToString()
                });
                return Task.CompletedTask;
            });

            await _hubConnection.StartAsync(token);

            // Set only after StartAsync succeeds; reset when the connection stops or closes.
            IsConnected = true;

            OnConnected();
        }

        public async Task DisconnectAsync(System.Threading.CancellationToken token)
        {
            if (_isShuttingDown)
            {
                return;
            }

            _isShuttingDown = true;

            try
            {
                if (_hubConnection != null)
                {
                    // Removed before stopping, so messages arriving during shutdown no longer
                    // raise MessageReceived.
                    _hubConnection.Remove(Constants.SIGNALR_SERVER_METHOD_NAME); 

                    await _hubConnection.StopAsync(token);
                    IsConnected = false;

                    _hubConnection.Closed -= HubConnectionOnClosed;

                    await _hubConnection.DisposeAsync();

                    _hubConnection = null;
                }
            }
            finally
            {
                // Reset even when stopping or disposing throws, so a later DisconnectAsync isn't
                // skipped.
                _isShuttingDown = false;
            }
        }

        /// <summary>
        /// Before connecting or after disconnecting, the message is dropped and a completed task
        /// returned.
        /// </summary>
        public Task SendMessageAsync(string message)
        {
            if (_hubConnection == null)
            {
                return Task.CompletedTask;
            }

            return _hubConnection.SendCoreAsync(Constants.SIGNALR_SERVER_METHOD_NAME, new object[] { message });
        }

        private void EnsureConnectivity(Uri uri)
        {
            var host = uri.Host;
            var port = uri.Port;

            using var socket = new global::System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            var asyncResult = socket.BeginConnect(host, port, null, null);
            var connected = asyncResult.AsyncWaitHandle.WaitOne(5 * 1000);
            if (!connected)
            {
                throw new Exception(string.Format("Unable to connect to {0} on port {1}", host, port));
            }

            // Rethrows a failure, such as a refused connection, that finished within the timeout.
            socket.EndConnect(asyncResult);
        }

        /// <summary>
        /// The exception passed in goes on to Disconnected subscribers unchanged.
        /// </summary>
        private Task HubConnectionOnClosed(Exception ex)
        {
            IsConnected = false;
            OnDisconnected(new ClientDisconnectedEventArgs() { Exception = ex });
            return Task.CompletedTask;
        }

        protected virtual void OnConnected()
        {
            Connected?.Invoke(this, new EventArgs());
        }

        protected virtual void OnDisconnected(ClientDisconnectedEventArgs e)
        {
            Disconnected?.Invoke(this, e);
        }

        protected virtual void OnMessageReceived(ClientMessageReceivedEventArgs e)
        {
            MessageReceived?.Invoke(this, e);
        }
    }
}

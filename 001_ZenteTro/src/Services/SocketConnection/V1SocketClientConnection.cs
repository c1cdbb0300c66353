using System;
using System.Threading;
using System.Threading.Tasks;
using CloudCore.WebSocket;
using GalaSoft.MvvmLight.Messaging;
using PelveNix.Mobile.Cloud.WebSocket.Message.Common;
using ZenteTro.Models;

namespace ZenteTro.Services.SocketConnection
{
    /// <summary>
    /// Joins LANLALORWebsocketClient and MessageDistributor: received messages go to the messenger,
    /// a lost link is connected again, a link that misses two keep-alives counts as lost, and a
    /// refused session token ends the connection. State changes are raised through the dispatcher.
    /// </summary>
    public class V1SocketClientConnection : ISocketClientConnection
    {
        /// <summary>
        /// Milliseconds between a lost link and the next attempt.
        /// </summary>
        private const int RECONNECT_DELAY = 2000;

        private readonly Action<Action> _dispatcherAction;
        private readonly LANLALORWebsocketClient _client;
        private readonly MessageDistributor _messageDistributor;
        private readonly object _stateLock = new object();
        private EConnectionState _connectionState = EConnectionState.Disconnected;
        private int _reconnectionAttempt;
        private CancellationTokenSource _reconnectTokenSource;
        private Timer _keepAliveTimer;
        private TimeSpan _keepAliveInterval;
        private DateTime _lastKeepAlive;

        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

        public EConnectionState ConnectionState => _connectionState;

        public V1SocketClientConnection(Action<Action> dispatcherAction, IMessenger messenger)
        {
            _dispatcherAction = dispatcherAction;
            _client = new LANLALORWebsocketClient(dispatcherAction);
            _messageDistributor = new MessageDistributor(messenger);

            _client.WsMessageReceived += HandleWsMessageReceived;
            _client.WsError += HandleWsError;

            messenger.Register<ConnectionConfirmationMessage>(this, OnConnectionConfirmationMessage);
            messenger.Register<KeepAliveMessage>(this, OnKeepAliveMessage);
            messenger.Register<ConnectionDeniedMessage>(this, OnConnectionDeniedMessage);
        }

        /// <summary>
        /// A connection that cannot be opened is retried like a lost one.
        /// </summary>
        public async Task ConnectAsync(string url)
        {
            _reconnectTokenSource?.Cancel();
            _client.ShouldReconnect = true;
            _reconnectionAttempt = 0;
            SetState(EConnectionState.Connecting);

            await _client.Connect(url);

            // A denial or a failure may have been handled meanwhile; those states stay.
            if (_client.IsConnected)
                SetState(EConnectionState.Connected, EConnectionState.Connecting);
        }

        public async Task DisconnectAsync()
        {
            _client.ShouldReconnect = false;
            _reconnectTokenSource?.Cancel();
            StopKeepAliveWatchdog();
            // Disconnect waits for the receive loop to close the socket, so it runs off the
            // caller's thread.
            await Task.Run(() => _client.Disconnect());
            SetState(EConnectionState.Disconnected);
        }

        public Task SendMessageAsync(WsMessage message)
        {
            return _client.SendMessageAsync(message);
        }

        private void HandleWsMessageReceived(WsMessage message)
        {
            try
            {
                _messageDistributor.DistributeMessage(message);
            }
            catch (Exception)
            {
                // A payload that does not fit its message type is dropped.
            }
        }

        /// <summary>
        /// The receive loop reports a socket that is not open; errors of a running reconnection
        /// belong to its attempts, and after a disconnect or a denial nothing is restored.
        /// </summary>
        private void HandleWsError(Exception exception)
        {
            if (!_client.ShouldReconnect)
                return;

            var state = _connectionState;
            if (state == EConnectionState.WaitingToReconnect || state == EConnectionState.Reconnecting)
                return;

            Reconnect();
        }

        private async void Reconnect()
        {
            StopKeepAliveWatchdog();
            var tokenSource = new CancellationTokenSource();
            _reconnectTokenSource = tokenSource;

            while (true)
            {
                _reconnectionAttempt++;
                SetState(EConnectionState.WaitingToReconnect);
                try
                {
                    await Task.Delay(RECONNECT_DELAY, tokenSource.Token);
                }
                catch (OperationCanceledException)
                {
                    return;
                }

                SetState(EConnectionState.Reconnecting);
                await _client.Connect(_client.Address);
                if (tokenSource.IsCancellationRequested)
                    return;

                if (_client.IsConnected)
                {
                    SetState(EConnectionState.Connected, EConnectionState.Reconnecting);
                    _reconnectionAttempt = 0;
                    return;
                }
            }
        }

        private void OnConnectionDeniedMessage(ConnectionDeniedMessage message)
        {
            _client.ShouldReconnect = false;
            _reconnectTokenSource?.Cancel();
            StopKeepAliveWatchdog();
            SetState(EConnectionState.ErrorInvalidToken);
            Task.Run(() => _client.Disconnect(false));
        }

        /// <summary>
        /// The keep-alive interval is in seconds; with keep-alive off no watchdog runs.
        /// </summary>
        private void OnConnectionConfirmationMessage(ConnectionConfirmationMessage message)
        {
            StopKeepAliveWatchdog();
            if (!message.KeepAliveEnabled || message.KeepAliveInterval <= 0)
                return;

            _keepAliveInterval = TimeSpan.FromSeconds(message.KeepAliveInterval);
            _lastKeepAlive = DateTime.UtcNow;
            _keepAliveTimer = new Timer(CheckKeepAlive, null, _keepAliveInterval, _keepAliveInterval);
        }

        private void OnKeepAliveMessage(KeepAliveMessage message)
        {
            _lastKeepAlive = DateTime.UtcNow;
        }

        /// <summary>
        /// Runs on a timer thread. Cancelling the receive loop aborts the socket, so a link that
        /// has gone silent is dropped without waiting for the server.
        /// </summary>
        private void CheckKeepAlive(object state)
        {
            if (_connectionState != EConnectionState.Connected || DateTime.UtcNow - _lastKeepAlive <= _keepAliveInterval + _keepAliveInterval)
                return;

            StopKeepAliveWatchdog();
            _client.Disconnect(false);
            if (_client.ShouldReconnect)
                Reconnect();
        }

        private void StopKeepAliveWatchdog()
        {
            _keepAliveTimer?.Dispose();
            _keepAliveTimer = null;
        }

        /// <summary>
        /// With expectedState given, the state only changes from that state.
        /// </summary>
        private void SetState(EConnectionState state, EConnectionState? expectedState = null)
        {
            EConnectionState oldState;
            int reconnectionAttempt;
            lock (_stateLock)
            {
                if (expectedState.HasValue && _connectionState != expectedState.Value)
                    return;

                if (_connectionState == state)
                    return;

                oldState = _connectionState;
                _connectionState = state;
                reconnectionAttempt = _reconnectionAttempt;
            }

            var handler = ConnectionStateChanged;
            if (handler != null)
            {
                var args = new ConnectionStateChangedEventArgs(state, oldState, reconnectionAttempt);
                _dispatcherAction(() => handler(this, args));
            }
        }
    }
}

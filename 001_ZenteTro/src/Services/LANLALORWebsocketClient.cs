/*
 * Keeps one WebSocket connection open and turns its traffic into WsMessage objects. InitWebSocket
 * connects a new ClientWebSocket and starts a background loop. The loop reads text frames, joins
 * them into whole messages and passes each parsed message to OnMessageReceived.
 * SendMessageToServer writes serialized messages one at a time. The loop runs until the current
 * token is cancelled, either by DisconnectWebSocket, by a later InitWebSocket, or by
 * ConnectionError once the socket leaves the Open state; it then closes the socket and sets the
 * reset event that waiters block on. Exceptions while connecting, receiving and sending are caught
 * and dropped.
 */
using PelveNix.Mobile.Cloud.WebSocket;
using PelveNix.Mobile.I18n;
using PelveNix.Mobile.Storage;
using at.pelvenix.pharao.cloud.wsclient.Message.Common;
using CloudCore.WebSocket;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenteTro.Services
{
    public class LANLALORWebsocketClient : WebSocketClientBase
    {
        /// <summary>
        /// Runs every raised event handler; the three Raise overrides pass their handlers to it
        /// instead of invoking them directly.
        /// </summary>
        private readonly Action<Action> _dispatcherAction;

        /// <summary>
        /// Replaced on each InitWebSocket and set to null by ConnectionError and
        /// DisconnectWebSocket, so readers of it check for null.
        /// </summary>
        private ClientWebSocket _client;

        /// <summary>
        /// Cancelling it ends the receive loop and aborts pending receives and sends on the current
        /// socket; InitWebSocket creates a new one for each connection.
        /// </summary>
        private CancellationTokenSource _connectionTokenSource;

        /// <summary>
        /// Reset when a receive loop starts and set when it finishes, so a waiter knows the old
        /// socket has been closed.
        /// </summary>
        private readonly ManualResetEvent _disconnectResetEvent;

        /// <summary>
        /// True while a receive loop runs; InitWebSocket and DisconnectWebSocket read it to decide
        /// whether to wait for the loop with no timeout.
        /// </summary>
        private bool _isReceivingTaskRunning;

        /// <summary>
        /// Lets one holder at a time connect, close or clear the socket.
        /// </summary>
        private readonly SemaphoreSlim _clientSemaphore;

        private readonly object _sendLock = new object();

        public string Address { get; private set; }
        public bool ShouldReconnect { get; set; }

        public LANLALORWebsocketClient(Action<Action> dispatcherAction)
        {
            _disconnectResetEvent = new ManualResetEvent(false);
            _clientSemaphore = new SemaphoreSlim(1);

            _dispatcherAction = dispatcherAction;
        }

        /// <summary>
        /// Returns whether the new socket is Open. A failed connect is caught and gives false, but
        /// the receive loop is still started; the loop then finds the socket not Open and reports
        /// it through ConnectionError and OnError.
        /// </summary>
        protected override async Task<bool> InitWebSocket(string address)
        {
            Address = address;
            try
            {
                // A loop still running on the previous socket is ended first, so it cannot go on
                // reading the new one.
                if (_isReceivingTaskRunning)
                {
                    _connectionTokenSource.Cancel();
                    _disconnectResetEvent.WaitOne();
                }

                // Held across closing the old socket and connecting the new one, so loop teardown
                // and DisconnectWebSocket cannot swap the socket in between.
                _clientSemaphore.Wait();
                if (_client != null && _client.State == WebSocketState.Open)
                {
                    await _client.CloseAsync(WebSocketCloseStatus.Empty, "Closed due to user request.", _connectionTokenSource.Token);
                }

                // A fresh source is needed because the previous one may already be cancelled.
                _connectionTokenSource = new CancellationTokenSource();
                _client = new ClientWebSocket();

                await _client.ConnectAsync(new Uri(address), _connectionTokenSource.Token);

                IsConnected = _client.State == WebSocketState.Open;
                if (IsConnected)
                    SendQueuedMessages();
            }
            catch (Exception)
            {
            }
            finally
            {
                _clientSemaphore.Release();
            }

            // StartNew with an async lambda returns a task that completes at the lambda's first
            // await, so this await returns while the loop keeps running in the background.
            await Task.Factory.StartNew(async () =>
            {
                _isReceivingTaskRunning = true;
                _disconnectResetEvent.Reset();
                // Each pass reads one whole message. When the socket is no longer Open,
                // ConnectionError cancels the token, so the continue ends the loop.
                while (!_connectionTokenSource.IsCancellationRequested)
                {
                    try
                    {
                        if (_client.State != WebSocketState.Open)
                        {
                            ConnectionError();
                            continue;
                        }
                        await ReadMessage();
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception)
                    {
                    }
                }
                _isReceivingTaskRunning = false;
                try
                {
                    _clientSemaphore.Wait();
                    // A close is tried in every state where a close handshake can still be sent or
                    // finished; _client is null here when ConnectionError ended the loop.
                    if (_client?.State == WebSocketState.Open || _client?.State == WebSocketState.CloseReceived || _client?.State == WebSocketState.CloseSent)
                    {
                        await _client.CloseAsync(WebSocketCloseStatus.NormalClosure, "Closed by Disconnect", CancellationToken.None);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Signals DisconnectWebSocket that the loop has finished, also when the close
                    // failed.
                    _disconnectResetEvent.Set();
                    _clientSemaphore.Release();
                }
            }, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            // Checked for null again because the loop may already have run ConnectionError and
            // cleared _client.
            return _client != null && _client.State == WebSocketState.Open;
        }

        /// <summary>
        /// Reads into a 4 KB buffer until a frame carries EndOfMessage, then parses the joined text
        /// once. For example, a 10000-byte message received as 4096, 4096 and 1808 bytes is
        /// appended three times and deserialized once.
        /// </summary>
        private async Task ReadMessage()
        {
            WebSocketReceiveResult result = null;
            StringBuilder sb = new StringBuilder();
            Decoder decoder = Encoding.UTF8.GetDecoder();

            var buffer = new ArraySegment<byte>(new byte[1024 * 4]);

            do
            {
                try
                {
                    // Stops reading when the socket is cleared, closed or cancelled; any text
                    // gathered so far is still parsed below.
                    if (_client == null || _client.State != WebSocketState.Open || _connectionTokenSource.IsCancellationRequested) { break; }
                    result = await _client?.ReceiveAsync(buffer, _connectionTokenSource.Token);

                    // A close or binary frame ends the read at once, and its bytes are not
                    // appended.
                    if (result.MessageType != WebSocketMessageType.Text)
                    {
                        break;
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception)
                {
                }
                // result is still null when the first receive threw, so the loop condition tries
                // again, and the check at the top then stops on a closed or cancelled socket.
                if (result != null)
                {
                    // buffer.Offset is 0 for this segment, so this copies the first result.Count
                    // bytes received.
                    byte[] messageBytes = buffer.Skip(buffer.Offset).Take(result.Count).ToArray();
                    // The decoder keeps the start of a multi-byte UTF-8 character that straddles
                    // two frames until its end arrives.
                    char[] messageChunk = new char[decoder.GetCharCount(messageBytes, 0, messageBytes.Length)];
                    decoder.GetChars(messageBytes, 0, messageBytes.Length, messageChunk, 0);
                    sb.Append(messageChunk);
                }

            } while (result == null || !result.EndOfMessage);

            var json = sb.ToString();
            try
            {
                // Text that fails to parse, including an empty string from a read that stopped
                // early, is dropped either by the catch or by the null check.
                WsMessage wsMessage = WsMessageSerializer.DeserializeWsMessage(json);
                if (wsMessage != null)
                {
                    OnMessageReceived(wsMessage);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called from the receive loop. It cancels the token so the loop ends, and waits up to the
        /// full 100 ms because the loop has not set the event yet. It then raises OnError and marks
        /// the client disconnected.
        /// </summary>
        private void ConnectionError()
        {
            _connectionTokenSource?.Cancel();

            _disconnectResetEvent.WaitOne(TimeSpan.FromMilliseconds(100));

            OnError(new Exception());

            _client = null;

            IsConnected = false;
        }

        /// <summary>
        /// Drops the message without error when not connected or when serialization gives null or
        /// empty text. SendAsync is waited on synchronously, so the caller blocks until the frame
        /// is written.
        /// </summary>
        protected override void SendMessageToServer(WsMessage wsMessage)
        {
            string json = WsMessageSerializer.SerializeWsMessage(wsMessage);
            if (!CanSendMessage(json))
            {
                return;
            }

            byte[] messageBytes = Encoding.UTF8.GetBytes(json);

            var sendBuffer = new ArraySegment<byte>(messageBytes);

            try
            {
                // One send at a time, as the socket takes no second send while one is pending; send
                // errors end in this catch.
                lock (_sendLock)
                {
                    if (_client != null && _client.State == WebSocketState.Open)
                    {
                        // Wait wraps a send failure in an AggregateException, which the catch
                        // below also takes.
                        _client.SendAsync(sendBuffer, WebSocketMessageType.Text, true, _connectionTokenSource.Token).Wait();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private bool CanSendMessage(string message)
        {
            return IsConnected && !string.IsNullOrEmpty(message);
        }

        /// <summary>
        /// Returns without raising OnDisconnected when there is no socket. Otherwise it cancels the
        /// loop, waits for the loop to close the socket, clears the client under the semaphore,
        /// then raises OnDisconnected with the base class's ClientIsClosingConnection value.
        /// </summary>
        protected override void DisconnectWebSocket()
        {
            if (_client == null)
            {
                return;
            }
            try
            {
                _connectionTokenSource?.Cancel();
                if (_isReceivingTaskRunning)
                {
                    // Waits with no timeout, as the loop always reaches the Set line.
                    _disconnectResetEvent.WaitOne();
                }
                else
                {
                    // With no loop running the event may stay unset, so this wait is capped at 100
                    // ms.
                    _disconnectResetEvent.WaitOne(TimeSpan.FromMilliseconds(100));
                }

                IsConnected = false;
                _clientSemaphore.Wait();
                _client = null;
            }
            finally
            {
                _clientSemaphore.Release();
            }

            OnDisconnected(ClientIsClosingConnection);
        }

        /// <summary>
        /// This override and the two below hand each handler to the dispatcher delegate, so
        /// listeners run wherever that delegate runs them.
        /// </summary>
        protected override void RaiseMessageReceivedHandler(Action handler)
        {
            _dispatcherAction.Invoke(handler);
        }

        protected override void RaiseDisconnectedHandler(Action handler)
        {
            _dispatcherAction.Invoke(handler);
        }

        protected override void RaiseErrorHandler(Action handler)
        {
            _dispatcherAction.Invoke(handler);
        }
    }
}

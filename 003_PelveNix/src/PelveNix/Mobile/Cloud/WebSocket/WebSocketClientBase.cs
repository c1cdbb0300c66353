using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CloudCore.WebSocket;
using at.pelvenix.pharao.cloud.wsclient.Message.Common;

namespace PelveNix.Mobile.Cloud.WebSocket {

	/// <summary>
	/// Message received event for WebSocket Client
	/// </summary>
	/// <param name="wsmessage">wsmessage received by WebSocket Client</param>
	public delegate void WebSocketClientMessageReceivedHandler(WsMessage wsmessage);

	/// <summary>
	/// Disconnected event for WebSocket Client.
	/// </summary>
	/// <param name="closedByClient">True if the connection was closed by the client, else false.</param>
	public delegate void WebSocketClientDisconnectedHandler(bool closedByClient);

	/// <summary>
	/// Error event for WebSocket Client.
	/// </summary>
	/// <param name="exception">Exception received by WebSocket Client</param>
	public delegate void WebSocketClientErrorHandler(Exception exception);

	/// <summary>
	/// Common behavior for the WebSocket client
	/// </summary>
	public abstract class WebSocketClientBase {
		/// <summary>
		/// Holds messages sent before the link is open; drained when it opens.
		/// </summary>
		private readonly Queue<WsMessage> _sendingQueue;

		/// <summary>
		/// Remembers whether the client closed the link itself, so the disconnect event can report
		/// it.
		/// </summary>
		protected bool ClientIsClosingConnection;

		public bool IsConnected { get; protected set; }
		public event WebSocketClientMessageReceivedHandler WsMessageReceived;
		public event WebSocketClientDisconnectedHandler WsDisconnected;
		public event WebSocketClientErrorHandler WsError;

		protected WebSocketClientBase() {
			_sendingQueue = new Queue<WsMessage>();
		}

		#region Base Behavior for sending/receiving messages

		/// <summary>
		/// Copies the handler first, so a concurrent unsubscribe cannot null it between the check
		/// and the call.
		/// </summary>
		protected virtual void OnMessageReceived(WsMessage wsmessage) {
			var handler = WsMessageReceived;
			if( handler != null ) {
				RaiseMessageReceivedHandler(() => handler(wsmessage));
			}
		}

		protected virtual void OnDisconnected(bool closedByClient) {
			var handler = WsDisconnected;
			if( handler != null ) {
				RaiseDisconnectedHandler(() => handler(closedByClient));
			}
		}

		protected virtual void OnError(Exception exception) {
			var handler = WsError;
			if( handler != null ) {
				RaiseErrorHandler(() => handler(exception));
			}
		}
		#endregion

		#region Connect/Disconnect
		/// <summary>
		/// Connect to a WebSocket server
		/// </summary>
		/// <param name="address">WebSocket server address to connect to. i.e. ws://domain:port</param>
		public async Task Connect(string address) {
			// Reset even on the early return, so a later drop is not reported as client-closed.
			ClientIsClosingConnection = false;

			// Are we already connected?
			if( IsConnected ) {
				// Probably an issue with the UI, so just exit here to avoid creating new connections
				return;
			}

			// The implementation here returns false at once; IsConnected becomes true only when
			// the opened event fires.
			IsConnected = await InitWebSocket(address);
		}

		/// <summary>
		/// Disconnect from WebSocket server
		/// </summary>
		public void Disconnect(bool closingByUser = true) {
			// Passing false makes the resulting disconnect event report a close not made by the
			// client.
			ClientIsClosingConnection = closingByUser;
			DisconnectWebSocket();
		}
		#endregion

		#region Sending
		public void SendMessage(object payload) {
			SendMessage(WsMessageSerializer.CreateWsMessage(payload));
		}

		public void SendMessage(WsMessage wsMessageToSend) {
			if( wsMessageToSend == null ) {
				return;
			}

			// While offline, messages are queued instead of dropped and are sent in order once
			// connected; until the queue is drained, new ones go behind it.
			lock( _sendingQueue ) {
				if( IsConnected == false || _sendingQueue.Count > 0 ) {
					_sendingQueue.Enqueue(wsMessageToSend);
					return;
				}
			}

			SendMessageToServer(wsMessageToSend);
		}

		/// <summary>
		/// Runs on the thread pool; the queue is locked, so calls racing with the drain keep their
		/// order.
		/// </summary>
		public Task SendMessageAsync(WsMessage wsMessageToSend) {
			return Task.Factory.StartNew(() => SendMessage(wsMessageToSend));
		}

		/// <summary>
		/// Sends in FIFO order and empties the queue.
		/// </summary>
		protected void SendQueuedMessages() {
			lock( _sendingQueue ) {
				while( _sendingQueue.Count > 0 ) {
					SendMessageToServer(_sendingQueue.Dequeue());
				}
			}
		}
		#endregion

		#region Abstracts
		protected abstract void RaiseMessageReceivedHandler(Action handler);
		protected abstract void RaiseDisconnectedHandler(Action handler);
		protected abstract void RaiseErrorHandler(Action handler);
		protected abstract Task<bool> InitWebSocket(string address);
		protected abstract void DisconnectWebSocket();
		protected abstract void SendMessageToServer(WsMessage wsMessage);
		#endregion
	}

}

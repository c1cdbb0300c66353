/*
 * Implements the abstract websocket client on a WebSocket4Net socket. Connect calls InitWebSocket,
 * which opens a fresh socket and returns false. IsConnected stays false until the Opened event
 * sets it and drains the queued sends. Incoming frames are decoded by WsMessageSerializer and,
 * like close and error events, reach subscribers through the dispatcher action passed to the
 * constructor.
 */
using System;

using WebSocket4Net;
using SuperSocket.ClientEngine;
using System.Threading.Tasks;
using CloudCore.WebSocket;
using at.pelvenix.pharao.cloud.wsclient.Message.Common;

namespace PelveNix.Mobile.Cloud.WebSocket
{
	/// <summary>
	/// Implementation of an WebSocket client for Xamarin.
	/// WebSocket Engine depends on: http://websocket4net.codeplex.com/
	/// </summary>
	public class XamarinWebsocketClient : WebSocketClientBase
	{
		/// <summary>
		/// Runs every event callback this client raises; the constructor's caller chooses where and
		/// when.
		/// </summary>
		private readonly Action<Action> _dispatcherAction;
		private WebSocket4Net.WebSocket _webSocket;

		public XamarinWebsocketClient(Action<Action> dispatcherAction)
		{
			_dispatcherAction = dispatcherAction;
		}

		#region Implementation Event Handler WebSocket4Net
		private void WebSocketOnOpened(object sender, EventArgs e)
		{
			// Set before draining, so sends arriving meanwhile see a non-empty queue and line up
			// behind it, which keeps their order.
			IsConnected = true;
			SendQueuedMessages();
		}

		private void WebSocketOnMessageReceived(object sender, MessageReceivedEventArgs e)
		{
			try
			{
				var wsMessage = WsMessageSerializer.DeserializeWsMessage(e.Message);
				// Frames that fail to parse still arrive here with IsValid false and reach
				// subscribers.
				if (wsMessage == null) return;

				OnMessageReceived(wsMessage);
			}
			catch(Exception ex)
			{
				// Reports decoding failures as error events, and also subscriber exceptions when
				// the dispatcher runs them inline.
				OnError(ex);
			}
		}

		private void WebSocketOnClosed(object sender, EventArgs e)
		{
			// Nulling the field makes the disconnect report happen once per socket.
			// ClientIsClosingConnection tells subscribers whether Disconnect asked for the close.
			if (_webSocket != null)
			{
				_webSocket = null;
				IsConnected = false;
				OnDisconnected(ClientIsClosingConnection);
			}
		}

		private void WebSocketOnError(object sender, ErrorEventArgs eventArgs)
		{
			OnError(eventArgs.Exception);
		}
		#endregion

		#region Abstract Implementations
		protected override void RaiseMessageReceivedHandler(Action handler)
		{
			_dispatcherAction(handler);
		}

		protected override void RaiseDisconnectedHandler(Action handler)
		{
			_dispatcherAction(handler);
		}

		protected override void RaiseErrorHandler(Action handler)
		{
			_dispatcherAction(handler);
		}

		/// <summary>
		/// Closes an open or still connecting previous socket, whose events no longer reach this
		/// client, then opens a new one and returns before it connects.
		/// </summary>
		protected override async Task<bool> InitWebSocket(string address)
		{
			if (_webSocket != null)
			{
				_webSocket.Opened -= WebSocketOnOpened;
				_webSocket.MessageReceived -= WebSocketOnMessageReceived;
				_webSocket.Closed -= WebSocketOnClosed;
				_webSocket.Error -= WebSocketOnError;
				if (_webSocket.State == WebSocketState.Open)
				{
					_webSocket.Close(1000, "Closed due to user request.");
				}
				else if (_webSocket.State == WebSocketState.Connecting)
				{
					// A close would not stop a socket still connecting from opening; disposing does.
					_webSocket.Dispose();
				}
			}

			_webSocket = new WebSocket4Net.WebSocket(address);
			_webSocket.Opened += WebSocketOnOpened;
			_webSocket.MessageReceived += WebSocketOnMessageReceived;
			_webSocket.Closed += WebSocketOnClosed;
			_webSocket.Error += WebSocketOnError;
			_webSocket.Open();

			return false;
		}

		protected override void DisconnectWebSocket()
		{
			if (_webSocket != null)
			{
				_webSocket.Close(1000, "Close requested by user.");
			}
		}

		protected override void SendMessageToServer(WsMessage wsMessage)
		{
			// Once a close has nulled the socket, this silently drops the frame.
			_webSocket?.Send(WsMessageSerializer.SerializeWsMessage(wsMessage));
		}
		#endregion
	}
}

/*
 * Event arguments that wrap one received WsMessage for internal subscribers.
 */
using System;
using CloudCore.WebSocket;

namespace PelveNix.Mobile.Cloud.Socket
{
    public class InternalClientMessageReceivedEventArgs : EventArgs
    {
        public WsMessage Message { get; set; }
    }
}

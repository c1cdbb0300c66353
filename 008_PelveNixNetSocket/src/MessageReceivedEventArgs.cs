/*
 * Event data pairing a connection id with the received message text.
 */
using System;

namespace PelveNix.Net.Socket
{
    public class MessageReceivedEventArgs: EventArgs
    {
        public string ConnectionId { get; set; }
        public string Message { get; set; }
    }
}

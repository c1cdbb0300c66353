/*
 * Event data for a closed session: its connection id and an exception.
 */
using System;

namespace PelveNix.Net.Socket
{
    public class SessionClosedEventArgs: EventArgs
    {
        public string ConnectionId { get; set; }
        public Exception Exception { get; set; }
    }
}

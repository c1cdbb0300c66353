/*
 * Event data for a new session: its connection id and path.
 */
using System;

namespace PelveNix.Net.Socket
{
    public class SessionConnectedEventArgs: EventArgs
    {
        public string ConnectionId { get; set; }
        public string Path { get; set; }
    }
}

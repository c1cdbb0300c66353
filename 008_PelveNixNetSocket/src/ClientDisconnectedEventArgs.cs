/*
 * Event data for a client's Disconnected event, holding an Exception property.
 */
using System;

namespace PelveNix.Net.Socket
{
    public class ClientDisconnectedEventArgs: EventArgs
    {
        public Exception Exception { get; set; }
    }
}

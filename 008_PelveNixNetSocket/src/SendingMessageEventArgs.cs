/*
 * An outgoing message and its connection id; handlers can set Cancel.
 */
using System.ComponentModel;

namespace PelveNix.Net.Socket
{
    public class SendingMessageEventArgs: CancelEventArgs
    {
        public string ConnectionId { get; set; }
        public string Message { get; set; }
    }
}

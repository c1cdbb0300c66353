/*
 * Event data for received client messages: a generic base holds the message, with a string form
 * and an object form.
 */
using System;

namespace PelveNix.Net.Socket
{
    public class ClientMessageReceivedEventArgs<TMessage> : EventArgs
    {
        public TMessage Message { get; set; }
    }

    /// <summary>
    /// The object form adds a message id plus sender and receiver names alongside the payload.
    /// </summary>
    public class MessageClientMessageReceivedEventArgs : ClientMessageReceivedEventArgs<object>
    {
        public Guid MessageId { get; set; }
        public string Receiver { get; set; }
        public string Sender { get; set; }
    }
    public class ClientMessageReceivedEventArgs : ClientMessageReceivedEventArgs<string> { }
}

/*
 * Generic base for payloads that carry a sequence of model items.
 */
using System.Collections.Generic;

namespace PelveNix.Mobile.Cloud.WebSocket.Message
{
    public abstract class AdminDataMessage<TModel>
    {
        public IEnumerable<TModel> Items { get; set; }
    }
}

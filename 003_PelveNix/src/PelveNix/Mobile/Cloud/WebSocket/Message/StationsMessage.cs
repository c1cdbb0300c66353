/*
 * Payload carrying a sequence of Station items through AdminDataMessage.
 */
using PelveNix.Mobile.Cloud.WebSocket.Models;

namespace PelveNix.Mobile.Cloud.WebSocket.Message
{
    public class StationsMessage : AdminDataMessage<Station>
    {
    }
}

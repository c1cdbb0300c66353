/*
 * Empty payload; once serialized, only its type name and {} remain.
 */
namespace PelveNix.Mobile.Cloud.WebSocket.Message
{
    public class GetSystemInfoMessage
    {
    }
}

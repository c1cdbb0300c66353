/*
 * Message payload type carrying only the identifier of an established session.
 */
namespace CloudCore.WebSocket.Messaging
{
    public class SessionEstablishedMessage
    {
        public string SessionId { get; set; }
    }
}

/*
 * Holds one websocket frame as API version, payload type name and JSON payload text. Both
 * constructors leave IsValid false; only a successful parse by the serializer sets it true.
 */
namespace CloudCore.WebSocket
{
    public sealed class WsMessage
    {
        public bool IsValid { get; set; }

        public string Payload { get; set; }

        public string MessageType { get; set; }

        public int ApiVersion { get; set; }

        public WsMessage()
        {
            ApiVersion = 0;
            MessageType = "";
            Payload = "";
            IsValid = false;
        }

        public WsMessage(int apiVersion, string messageType, string payload)
        {
            ApiVersion = apiVersion;
            MessageType = messageType;
            Payload = payload;
            IsValid = false;
        }
    }
}

using System;

namespace PelveNix.Mobile.Cloud.WebSocket.Message
{
    /// <summary>
    /// Used to send an Mobile-internal message of an error
    /// </summary>
    public class WsErrorMessage
    {
        public Exception Exception { get; set; }

        public WsErrorMessage(Exception ex)
        {
            Exception = ex;
        }
    }
}

using System;

namespace PelveNix.Mobile.Cloud.WebSocket.Message.Common
{
    /// <summary>
    /// general response message for API => Mobile
    /// (when result is not of a common message type, e.g. list of reports)
    /// </summary>
    public class WsStatusMessage
    {
        /// <summary>
        /// Plain backing field; the property adds no logic.
        /// </summary>
        private Guid? _requestId;

        /// <summary>
        /// Status and error codes default to -1, meaning not set.
        /// </summary>
        public int StatusCode { get; set; }
        public string StatusText { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorText { get; set; }

        /// <summary>
        /// implicitly generated attributes, used for
        /// proper message/dialogs linking and response handling
        /// </summary>
        public Guid? RequestId {
            get { return _requestId; }
            set { _requestId = value; }
        }

        public WsStatusMessage()
        {
            StatusCode = -1;
            ErrorCode = -1;
            ErrorText = "";
            StatusText = "";
        }
    }
}

/*
 * Holds the hub method name the client both listens on and sends to.
 */
namespace PelveNix.Net.SignalR
{
    public class Constants
    {
        public const string SIGNALR_SERVER_METHOD_NAME = "Message";
    }
}

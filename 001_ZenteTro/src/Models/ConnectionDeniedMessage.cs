namespace ZenteTro.Models
{
    /// <summary>
    /// Messenger message: the cloud refused the session token of the websocket.
    /// </summary>
    public class ConnectionDeniedMessage
    {
    }
}

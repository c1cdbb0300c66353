namespace ZenteTro.Models
{
    /// <summary>
    /// Messenger message: the cloud's keep-alive arrived.
    /// </summary>
    public class KeepAliveMessage
    {
    }
}

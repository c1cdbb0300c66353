namespace ZenteTro.Storage.Models
{
    /// <summary>
    /// Keys of the AppConnections rows (stored as the name).
    /// </summary>
    public enum AppConnectionId
    {
        LiveConnection
    }
}

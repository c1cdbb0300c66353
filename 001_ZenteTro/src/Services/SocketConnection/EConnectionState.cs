namespace ZenteTro.Services.SocketConnection
{
    /// <summary>
    /// State of the station websocket. A lost link goes WaitingToReconnect and Reconnecting until
    /// it is Connected again; a refused session token ends in ErrorInvalidToken. Faulted, Failed
    /// and Terminated count as faulted for listeners.
    /// </summary>
    public enum EConnectionState
    {
        Disconnected,
        Connecting,
        Connected,
        WaitingToReconnect,
        Reconnecting,
        ErrorInvalidToken,
        Faulted,
        Failed,
        Terminated
    }
}

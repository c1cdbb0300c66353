/*
 * Reports a connection state change with the new state, the previous state and a reconnection
 * attempt number. The three flags read only the new state; Connected counts both as IsConnected
 * and as ShouldBeConnected.
 */
using System;

namespace ZenteTro.Services.SocketConnection
{
    public class ConnectionStateChangedEventArgs : EventArgs
    {
        public EConnectionState State { get; }
        public EConnectionState OldState { get; }
        public int ReconnectionAttempt { get; }

        public bool IsConnected => State == EConnectionState.Connected;
        public bool ShouldBeConnected => State == EConnectionState.Connected || State == EConnectionState.WaitingToReconnect || State == EConnectionState.Reconnecting;
        /// <summary>
        /// Disconnected counts as faulted here, so a plain disconnect also sets IsFaulted.
        /// </summary>
        public bool IsFaulted => State == EConnectionState.Faulted || State == EConnectionState.Failed || State == EConnectionState.Terminated || State == EConnectionState.Disconnected;

        public ConnectionStateChangedEventArgs(EConnectionState state, EConnectionState oldState, int reconnectionAttempt)
        {
            State = state;
            OldState = oldState;
            ReconnectionAttempt = reconnectionAttempt;
        }
    }
}

/*
 * Callbacks a hub gets per connection id: incoming text, a newly established connection with its
 * user state, and a closed connection with an exception.
 */
using System;

namespace PelveNix.Net.Socket
{
    public interface IHubCommunicator
    {
        void OnMessage(string connectionId, string message);

        void OnConnectionEstablished(string connectionId, object userState);

        void OnConnectionClosed(string connectionId, Exception exception);
    }
}

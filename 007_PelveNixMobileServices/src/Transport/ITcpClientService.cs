/*
 * Declares an event-driven TCP client: Connect by IP and port, Send byte arrays, Disconnect and
 * read IsConnected, while the events report connection changes, incoming bytes through
 * DataReceivedEventArgs and failures through ErrorEventArgs.
 */
using System;

namespace PelveNix.Mobile.Services.Transport
{
    /// <summary>
    /// Connected and Disconnected pass plain EventArgs, with no payload.
    /// </summary>
    public delegate void ConnectedEventHandler(object sender, EventArgs e);
    public delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs e);
    public delegate void DisconnectedEventHandler(object sender, EventArgs e);
    public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

    public interface ITcpClientService
    {
        event ConnectedEventHandler Connected;
        event DisconnectedEventHandler Disconnected;
        event DataReceivedEventHandler DataReceived;
        event ErrorEventHandler Error;

        bool IsConnected { get; }
        void Connect(string ip, int port);
        void Disconnect();
        void Send(byte[] data);
    }
}

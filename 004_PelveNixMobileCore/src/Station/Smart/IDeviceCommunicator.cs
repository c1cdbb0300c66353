/*
 * Contract for the link to a device. Connect opens it with a connection string, and three events
 * then report connection, errors and received data. SendKey passes key presses, and Disconnect
 * ends the session. PharaoSmartViewModel subscribes to the events before it calls Connect.
 */
namespace PelveNix.Mobile.Core.Station.Smart
{
    public delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs e);

    public delegate void DeviceConnectedEventHandler(object sender, DeviceConnectedEventArgs e);

    public delegate void DeviceErrorEventHandler(object sender, DeviceErrorEventArgs e);

    public interface IDeviceCommunicator
    {
        event DeviceConnectedEventHandler DeviceConnected;

        event DeviceErrorEventHandler DeviceError;

        event DataReceivedEventHandler DataReceived;

        void Connect(string connectionString);

        void Disconnect();

        void SendKey(string keyCode, bool keyDown);
    }
}

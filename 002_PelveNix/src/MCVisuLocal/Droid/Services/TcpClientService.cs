using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using PelveNix.Mobile.Services.Transport;

namespace MCVisuLocal.Droid.Services
{
    /// <summary>
    /// Wraps one IPv4 TCP socket. Connect, receive and send complete in Begin/End callbacks, so the
    /// events may fire on a thread pool thread rather than the caller's.
    /// </summary>
    public class TcpClientService : ITcpClientService
    {
        private Socket socketClient;
        /// <summary>
        /// Shared by every receive. Its contents hold only until the next BeginReceive refills it.
        /// </summary>
        public byte[] socketData = new byte[1024];
        /// <summary>
        /// Passed to BeginReceive as the count, so it must not exceed socketData's length.
        /// </summary>
        private int socketSize = 1024;

        public int sendTestCnt;

        public TcpClientService()
        {
            socketClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        }

        #region Connection Handling

        public event ConnectedEventHandler Connected;

        private void SocketConnected(IAsyncResult iar)
        {
            socketClient = (Socket)iar.AsyncState;

            try
            {
                // EndConnect throws when the connect failed; the caller learns it through Error.
                socketClient.EndConnect(iar);
                if (socketClient.Connected)
                {
                    // The receive loop starts before Connected is raised, so no incoming data is
                    // missed while handlers run.
                    socketClient.BeginReceive(socketData, 0, socketSize, SocketFlags.None, new AsyncCallback(ReceiveData), socketClient);
                    Connected?.Invoke(this, new EventArgs());
                }
            }
            catch (SocketException ex)
            {
                Error?.Invoke(this, new ErrorEventArgs() { Error = ex });
            }
        }

        /// <summary>
        /// Socket.Connected reports the state as of the last I/O, not a live check of the link.
        /// </summary>
        public bool IsConnected => socketClient.Connected;

        /// <summary>
        /// Nothing here is awaited, so the DNS lookup below blocks the calling thread.
        /// </summary>
        public async void Connect(string ip, int port)
        {
            // Überprüfung der IP
            // Wenn Eingaben mit regular expression übereinstimmen, ist es eine IP-Adresse, ist dies nicht der Fall dann wird der DNS Lookup verwendet
            // The socket is IPv4, so the name's first IPv4 address is taken. A name that gives none
            // goes to Error: nothing awaits this method to catch it.
            if (!Regex.IsMatch(ip, @"\b((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$\b"))
            {
                try
                {
                    ip = Dns.GetHostAddresses(ip).First(a => a.AddressFamily == AddressFamily.InterNetwork).ToString();
                }
                catch (Exception ex)
                {
                    Error?.Invoke(this, new ErrorEventArgs() { Error = ex });
                    return;
                }
            }
            if (IsConnected)
                Disconnect();
            {
                // This block runs on every call, whether or not Disconnect ran, because a closed
                // Socket can't be reused.
                socketClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IPEndPoint serverEndPoint = new IPEndPoint(IPAddress.Parse(ip), port);
                socketClient.BeginConnect(serverEndPoint, new AsyncCallback(SocketConnected), socketClient);
            }
        }

        public event DisconnectedEventHandler Disconnected;

        public async void Disconnect()
        {
            // überprüfen ob noch verbindung besteht und dann Socket schließen
            if (socketClient != null && IsConnected)
            {
                // Closing ends the pending receive. ReceiveData then sees OperationAborted or
                // ObjectDisposedException and raises neither Error nor Disconnected.
                socketClient.Close();
            }
        }

        #endregion


        #region Dataflow

        public event DataReceivedEventHandler DataReceived;
        public event ErrorEventHandler Error;

        private void ReceiveData(IAsyncResult iar)
        {
            try
            {
                Socket clientSocket = (Socket)iar.AsyncState;
                // EndReceive throws a failed receive (a reset link, for one), which goes to Error.
                int receivedByteCount = clientSocket.EndReceive(iar);
                if (clientSocket.Connected)
                {
                    if (receivedByteCount != 0)
                    {
                        // Only the bytes this receive brought; the buffer is filled again by the next.
                        DataReceived?.Invoke(this, new DataReceivedEventArgs() { Data = socketData.Take(receivedByteCount).ToArray() });
                        // The next receive is posted only after the DataReceived handlers return,
                        // so handlers run one at a time and a slow one delays further reads.
                        clientSocket.BeginReceive(socketData, 0, socketSize, SocketFlags.None, new AsyncCallback(ReceiveData), clientSocket);
                    }
                    else
                    {
                        // No bytes: the peer closed the connection.
                        clientSocket.Close();
                        Disconnected?.Invoke(this, new EventArgs());
                    }
                }
            }
            catch (SocketException ex)
            {
                // Aborted is the receive that Disconnect ended.
                if (ex.SocketErrorCode != SocketError.OperationAborted)
                    Error?.Invoke(this, new ErrorEventArgs() { Error = ex });
            }
            catch (ObjectDisposedException ex1)
            {

            }
        }

        private void SendData(IAsyncResult iar)
        {
            try
            {
                Socket clientSocket = (Socket)iar.AsyncState;
                int sent = clientSocket.EndSend(iar);
                // Pairs with the increment in Send. The count is sends begun minus sends completed
                // without an exception.
                sendTestCnt -= 1;
            }
            catch (SocketException ex)
            {

            }
        }

        public void Send(byte[] data)
        {
            // Data is dropped without notice when there is no connection.
            if (socketClient != null && IsConnected)
            {
                sendTestCnt += 1;
                socketClient.BeginSend(data, 0, data.Length, SocketFlags.None, new AsyncCallback(SendData), socketClient);
            }
        }
        #endregion

    }
}

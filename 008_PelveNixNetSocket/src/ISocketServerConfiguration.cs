/*
 * Server settings: timeouts, a certificate file and password, and a connection cap. The listening
 * endpoint is set from an ssl flag, ip and port, and read back as one string.
 */
using System;

namespace PelveNix.Net.Socket
{
    public interface ISocketServerConfiguration
    {
        TimeSpan ConnectionTimeOut { get; set; }

        TimeSpan KeepAlive { get; set; }

        string CertificatePath { get; set; }

        string CertificatePassword { get; set; }

        int MaxConnectionCount { get; set; }

        void SetListeningEndpoint(bool ssl, string ip, int port);

        string GetListeningEndpoint();
    }
}

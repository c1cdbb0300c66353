/*
 * Exercises the Android platform services directly: an encryption round trip, a Windows code page
 * lookup, and a TCP client that reports data, disconnects and socket errors through events. Each
 * TCP test opens a loopback listener on a system-chosen port and lets the client connect. It then
 * takes the accepted socket as the far end and drives it by hand. Client events come on other
 * threads, so results pass through blocking collections, reset events or locked lists, and tests
 * wait for them with timeouts of up to ten seconds.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MCVisuLocal.Droid.Services;
using PelveNix.Mobile.Plt.Android.Service.Cryptography;
using PelveNix.Mobile.Plt.Android.Service.I18n;
using Xunit;

namespace ZenteTro.Tests.Libs
{
    /// <summary>
    /// 002's platform services as a caller of the library uses them.
    /// </summary>
    public class PlatformServiceTests
    {
        [Fact]
        public void DecryptGivesBackTheWholeTextOfSeveralBlocks()
        {
            var crypto = new CryptoService();
            // Long enough to span several cipher blocks and holding non-ASCII characters, so both
            // block handling and text encoding are covered.
            const string text = "Zentrale Wien 1010 / Tür 3 öffnen";

            var encrypted = crypto.Encrypt(text);

            Assert.NotEqual(text, encrypted);
            Assert.Equal(text, crypto.Decrypt(encrypted));
        }

        [Fact]
        public void WindowsCodePageIsThere()
        {
            // Code page 1252 must be available from the encoding service; the bytes used lie
            // outside ASCII, where code pages differ.
            var encoding = new EncodingService().GetEncoding(1252);

            Assert.Equal("Ä€", encoding.GetString(new byte[] { 0xC4, 0x80 }));
        }

        [Fact]
        public void TcpClientHandsOnEachMessageAloneAndReportsThePeerClosing()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var tcp = new TcpClientService();
            var received = new BlockingCollection<string>();
            var closed = new ManualResetEventSlim();
            tcp.DataReceived += (s, e) => received.Add(Encoding.ASCII.GetString(e.Data));
            tcp.Disconnected += (s, e) => closed.Set();

            tcp.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            // Disposing the accepted socket closes the link from the far end, which must raise
            // Disconnected.
            using (Socket panel = listener.AcceptSocket())
            {
                panel.Send(Encoding.ASCII.GetBytes("1001 Buerohaus Mitte"));
                // The two sends are awaited one at a time, so each must arrive as its own
                // DataReceived message.
                Assert.True(received.TryTake(out string first, 5000));
                panel.Send(Encoding.ASCII.GetBytes("OK"));
                Assert.True(received.TryTake(out string second, 5000));
                Assert.Equal("OK", second);
            }

            Assert.True(closed.Wait(5000));
            Assert.False(tcp.IsConnected);
            listener.Stop();
        }

        [Fact]
        public void TcpClientHandsOnAnAnswerToASendWholeAndInOrder()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var tcp = new TcpClientService();
            var received = new List<byte>();
            var connected = new ManualResetEventSlim();
            tcp.Connected += (s, e) => connected.Set();
            // The first handler takes its time: a receive running beside the loop would hand on later bytes first.
            tcp.DataReceived += (s, e) => { Thread.Sleep(received.Count == 0 ? 100 : 0); lock (received) received.AddRange(e.Data); };
            // 256 KiB whose values repeat every 251 bytes, a period that aligns with no
            // power-of-two read size, so a chunk handed on out of order fails the comparison.
            byte[] answer = Enumerable.Range(0, 256 * 1024).Select(i => (byte)(i % 251)).ToArray();

            tcp.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            using (Socket panel = listener.AcceptSocket())
            {
                Assert.True(connected.Wait(5000));
                // Four sends go out before the far end reads anything; the sleep lets them arrive,
                // and the single receive takes them off before the answer is sent.
                for (int i = 0; i < 4; i++)
                    tcp.Send(Encoding.ASCII.GetBytes("STATUS"));
                Thread.Sleep(200);
                panel.Receive(new byte[64]);
                panel.Send(answer);
                // Waits up to ten seconds for the whole answer; the lock keeps the handler from
                // adding bytes while they are counted.
                SpinWait.SpinUntil(() => { lock (received) return received.Count >= answer.Length; }, 10000);
            }

            lock (received)
                Assert.Equal(answer, received.ToArray());
            tcp.Disconnect();
            listener.Stop();
        }

        [Fact]
        public void TcpClientReportsARefusedConnectAndAResetLink()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var tcp = new TcpClientService();
            var errors = new BlockingCollection<SocketError>();
            tcp.Error += (s, e) => errors.Add(((SocketException)e.Error).SocketErrorCode);

            tcp.Connect("127.0.0.1", port);
            Socket panel = listener.AcceptSocket();
            // Linger on with a zero timeout makes Close reset the link instead of closing it in
            // order, so the client reports ConnectionReset.
            panel.LingerState = new LingerOption(true, 0);
            panel.Close();
            Assert.True(errors.TryTake(out SocketError reset, 5000));
            Assert.Equal(SocketError.ConnectionReset, reset);

            listener.Stop();
            // With the listener stopped, the same port refuses the new connect.
            tcp.Connect("127.0.0.1", port);
            Assert.True(errors.TryTake(out SocketError refused, 5000));
            Assert.Equal(SocketError.ConnectionRefused, refused);
        }
    }
}

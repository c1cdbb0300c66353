/*
 * Tests two WebSocket clients against loopback servers. StartEchoServer answers every text message
 * with an echo prefix until the client closes. Client builds a WebsocketClient for a given port
 * and feeds every received message into a blocking collection, which Next reads with a ten-second
 * limit. The first three tests cover a full connect-send-receive-disconnect cycle, messages queued
 * before connecting, and a refused connect. The last test counts open server sockets to check that
 * XamarinWebsocketClient leaves none behind after two quick connects and a disconnect.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using PelveNix.Mobile.Cloud.WebSocket;
using PelveNix.Net.Socket;
using PelveNix.Net.Websocket.Socket;
using Xunit;

namespace ZenteTro.Tests.Libs
{
    public class WebsocketClientTests
    {
        /// <summary>
        /// Echoes each text message as "echo:text" until the client closes.
        /// </summary>
        private static Task<WebApplication> StartEchoServer()
        {
            return LoopbackHost.StartAsync(null, app =>
            {
                app.UseWebSockets();
                app.Map("/ws", async (HttpContext context) =>
                {
                    using var socket = await context.WebSockets.AcceptWebSocketAsync();
                    // One 4096-byte buffer per connection; each receive is echoed back as one text
                    // message.
                    var buffer = new byte[4096];
                    while (true)
                    {
                        var result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                        // A close from the client is answered with a normal close, which ends the
                        // handler and lets the client's disconnect complete.
                        if (result.MessageType == WebSocketMessageType.Close)
                        {
                            await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                            return;
                        }

                        var answer = Encoding.UTF8.GetBytes("echo:" + Encoding.UTF8.GetString(buffer, 0, result.Count));
                        await socket.SendAsync(answer, WebSocketMessageType.Text, true, CancellationToken.None);
                    }
                });
            });
        }

        /// <summary>
        /// By host name, not 127.0.0.1: WebSocket4Net's connect (SuperSocket.ClientEngine 0.9.0) never reports a
        /// connect that completes at once, as one to a loopback IP address often does; the name lookup makes it
        /// complete later.
        /// </summary>
        private static WebsocketClient Client(int port, BlockingCollection<string> received)
        {
            var client = new WebsocketClient(new WebsocketClientConfiguration { ConnectionString = $"ws://localhost:{port}/ws" });
            client.MessageReceived += (s, e) => received.Add(e.Message);
            return client;
        }

        private static string Next(BlockingCollection<string> received)
        {
            Assert.True(received.TryTake(out var message, TimeSpan.FromSeconds(10)), "no message received");
            return message;
        }

        [Fact]
        public async Task ConnectsSendsReceivesAndDisconnects()
        {
            await using var app = await StartEchoServer();
            var received = new BlockingCollection<string>();
            // The port is taken from the server's bound address and used with the host name that
            // Client builds.
            var client = Client(new Uri(LoopbackHost.Address(app)).Port, received);
            var connected = false;
            ClientDisconnectedEventArgs disconnected = null;
            client.Connected += (s, e) => connected = true;
            client.Disconnected += (s, e) => disconnected = e;

            await client.ConnectAsync(CancellationToken.None).WaitAsync(TimeSpan.FromSeconds(10));
            Assert.True(connected);
            Assert.True(client.IsConnected);
            await client.SendMessageAsync("hello");
            Assert.Equal("echo:hello", Next(received));
            await client.DisconnectAsync(CancellationToken.None).WaitAsync(TimeSpan.FromSeconds(10));

            Assert.False(client.IsConnected);
            // A disconnect the client asked for raises Disconnected with no exception.
            Assert.NotNull(disconnected);
            Assert.Null(disconnected.Exception);
        }

        [Fact]
        public async Task MessagesSentBeforeConnectGoOutInOrderOnOpen()
        {
            await using var app = await StartEchoServer();
            var received = new BlockingCollection<string>();
            var client = Client(new Uri(LoopbackHost.Address(app)).Port, received);

            // Messages sent before ConnectAsync must be queued, then sent in order once the socket
            // opens.
            await client.SendMessageAsync("first");
            await client.SendMessageAsync("second");
            await client.ConnectAsync(CancellationToken.None).WaitAsync(TimeSpan.FromSeconds(10));

            Assert.Equal("echo:first", Next(received));
            Assert.Equal("echo:second", Next(received));
            await client.DisconnectAsync(CancellationToken.None).WaitAsync(TimeSpan.FromSeconds(10));
        }

        [Fact]
        public async Task ConnectToAClosedPortFailsAndReportsTheDisconnect()
        {
            var port = LoopbackHost.FreePort();
            var client = Client(port, new BlockingCollection<string>());
            ClientDisconnectedEventArgs disconnected = null;
            client.Disconnected += (s, e) => disconnected = e;

            // ThrowsAny accepts a SocketException or a derived type; the failed connect must also
            // raise Disconnected carrying the error.
            await Assert.ThrowsAnyAsync<SocketException>(() => client.ConnectAsync(CancellationToken.None).WaitAsync(TimeSpan.FromSeconds(10)));

            Assert.False(client.IsConnected);
            Assert.NotNull(disconnected?.Exception);
        }

        /// <summary>
        /// 003's client: the second Connect comes while the first socket is still connecting.
        /// </summary>
        [Fact]
        public async Task XamarinClientConnectedTwiceLeavesNoLinkOpenAfterDisconnect()
        {
            var open = 0;
            await using var app = await LoopbackHost.StartAsync(null, a =>
            {
                a.UseWebSockets();
                a.Map("/ws", async (HttpContext context) =>
                {
                    using var socket = await context.WebSockets.AcceptWebSocketAsync();
                    // Counts each accepted socket and uncounts it when its receive ends, which
                    // happens when the client closes or drops the link.
                    Interlocked.Increment(ref open);
                    await socket.ReceiveAsync(new byte[4096], CancellationToken.None).ContinueWith(t => Interlocked.Decrement(ref open));
                });
            });
            // The dispatcher delegate runs each action at once on the calling thread.
            var client = new XamarinWebsocketClient(action => action());
            var address = $"ws://localhost:{new Uri(LoopbackHost.Address(app)).Port}/ws";

            await client.Connect(address);
            await client.Connect(address);
            // Waits up to ten seconds for the client to report itself connected.
            for (var i = 0; i < 200 && !client.IsConnected; i++)
                await Task.Delay(50);
            client.Disconnect();
            // Allows five seconds for the server to see each socket end; any count above zero
            // means a link outlived Disconnect.
            for (var i = 0; i < 100 && open > 0; i++)
                await Task.Delay(50);

            Assert.Equal(0, open);
        }
    }
}

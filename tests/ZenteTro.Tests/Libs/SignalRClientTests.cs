/*
 * Runs the SignalR client against a loopback hub that echoes each message, checking its connect,
 * send, receive and disconnect steps and a failed connect.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using PelveNix.Net.SignalR;
using PelveNix.Net.SignalR.Socket;
using Xunit;

namespace ZenteTro.Tests.Libs
{
    public class SignalRClientTests
    {
        /// <summary>
        /// Answers each message under the same method name, with the path the client asked for.
        /// </summary>
        public class EchoHub : Hub
        {
            public Task Message(string text)
            {
                // The client's Path setting arrives as the path query value of the connection
                // request, which is why the answer starts with station-1.
                var path = Context.GetHttpContext().Request.Query["path"];
                return Clients.Caller.SendAsync(Constants.SIGNALR_SERVER_METHOD_NAME, $"{path}:{text}");
            }
        }

        [Fact]
        public async Task ConnectsSendsReceivesAndDisconnects()
        {
            await using var app = await LoopbackHost.StartAsync(b => b.Services.AddSignalR(), a => a.MapHub<EchoHub>("/hub"));
            using var client = new SignalRClient(new SignalRClientConfiguration { ConnectionString = LoopbackHost.Address(app) + "/hub", Path = "station-1" });
            var connected = false;
            // Continuations run asynchronously, so the test does not resume inside the handler on
            // the client's event thread.
            var received = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            var disconnected = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            client.Connected += (s, e) => connected = true;
            client.MessageReceived += (s, e) => received.TrySetResult(e.Message);
            client.Disconnected += (s, e) => disconnected.TrySetResult(true);

            await client.ConnectAsync(CancellationToken.None).WaitAsync(TimeSpan.FromSeconds(10));
            Assert.True(connected);
            Assert.True(client.IsConnected);
            await client.SendMessageAsync("hello");
            var answer = await received.Task.WaitAsync(TimeSpan.FromSeconds(10));
            // Disconnected may be raised after DisconnectAsync returns, so it is awaited with a
            // timeout further down rather than checked here.
            await client.DisconnectAsync(CancellationToken.None);
            Assert.False(client.IsConnected);

            Assert.Equal("station-1:hello", answer);
            Assert.True(await disconnected.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            Assert.False(client.IsConnected);
        }

        [Fact]
        public async Task ConnectToAClosedPortFails()
        {
            // A port with no listener makes ConnectAsync throw a SocketException without raising
            // Connected.
            var port = LoopbackHost.FreePort();
            using var client = new SignalRClient(new SignalRClientConfiguration { ConnectionString = $"http://127.0.0.1:{port}/hub" });
            var connected = false;
            client.Connected += (s, e) => connected = true;

            await Assert.ThrowsAsync<SocketException>(() => client.ConnectAsync(CancellationToken.None));

            Assert.False(connected);
            Assert.False(client.IsConnected);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CloudCore.WebSocket;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using PelveNix.Mobile.Cloud.Api;
using PelveNix.Mobile.Cloud.WebSocket.Message.Common;
using Xunit;
using ZenteTro.Models;
using ZenteTro.Services.SocketConnection;

namespace ZenteTro.Tests.Cloud
{
    public class SocketConnectionTests : IClassFixture<CloudServerFixture>
    {
        private const string STATION = "a1000000-0000-4000-8000-000000001002";

        private readonly CloudServerFixture _cloud;
        /// <summary>
        /// A Messenger of its own, so the lists receive only what this connection sends.
        /// </summary>
        private readonly Messenger _messenger = new Messenger();
        private readonly List<EConnectionState> _states = new List<EConnectionState>();
        private readonly List<MessISPVM_SPI> _panelMessages = new List<MessISPVM_SPI>();
        private readonly List<ConnectionConfirmationMessage> _confirmations = new List<ConnectionConfirmationMessage>();
        private readonly V1SocketClientConnection _connection;

        public SocketConnectionTests(CloudServerFixture cloud)
        {
            _cloud = cloud;
            // The first argument runs each action at once on the calling thread, so the lists are
            // filled on whatever thread the connection raises from.
            _connection = new V1SocketClientConnection(action => action(), _messenger);
            _connection.ConnectionStateChanged += (sender, e) => _states.Add(e.State);
            _messenger.Register<MessISPVM_SPI>(this, m => _panelMessages.Add(m));
            _messenger.Register<ConnectionConfirmationMessage>(this, m => _confirmations.Add(m));
        }

        [Fact]
        public async Task SessionTokenOpensThePanelAndAKeyChangesIt()
        {
            try
            {
                await _connection.ConnectAsync("ws://localhost:8181/" + await ConnectToStationAsync());
                // A first panel message follows the connect; the key below must bring a second
                // one.
                await Until(() => _panelMessages.Count == 1);

                await _connection.SendMessageAsync(KeyDown(25));
                await Until(() => _panelMessages.Count == 2);

                Assert.Equal(EConnectionState.Connected, _connection.ConnectionState);
                // Exactly one confirmation arrives, and it allows operation.
                Assert.True(Assert.Single(_confirmations).OperationAllowed);
            }
            finally
            {
                await _connection.DisconnectAsync();
            }
        }

        [Fact]
        public async Task UnknownSessionTokenIsDenied()
        {
            try
            {
                // A random Guid is a token the server never issued, so the connection must end in
                // ErrorInvalidToken without a confirmation.
                await _connection.ConnectAsync("ws://localhost:8181/" + Guid.NewGuid());
                await Until(() => _connection.ConnectionState == EConnectionState.ErrorInvalidToken);

                Assert.Empty(_confirmations);
            }
            finally
            {
                await _connection.DisconnectAsync();
            }
        }

        [Fact]
        public async Task LostLinkIsRestored()
        {
            var stopped = false;
            try
            {
                await _connection.ConnectAsync("ws://localhost:8181/" + await ConnectToStationAsync());
                await Until(() => _confirmations.Count == 1);

                // The stopped flag lets finally restart the socket if the test fails while it is
                // down, so later tests in the class find it running.
                _cloud.Host.StopWebSocket();
                stopped = true;
                await Until(() => _connection.ConnectionState == EConnectionState.WaitingToReconnect);
                _cloud.Host.StartWebSocket();
                stopped = false;
                // A second confirmation means the restored link went through the same confirmation
                // as the first connect.
                await Until(() => _confirmations.Count == 2);

                Assert.Equal(EConnectionState.Connected, _connection.ConnectionState);
                // The state event must have passed through Reconnecting on the way back to
                // Connected.
                Assert.Contains(EConnectionState.Reconnecting, _states);
            }
            finally
            {
                if (stopped)
                    _cloud.Host.StartWebSocket();
                await _connection.DisconnectAsync();
            }
        }

        private static async Task<Guid> ConnectToStationAsync()
        {
            var api = new PharaoCloudApiClient(null) { ApiAddress = "http://localhost" };
            await api.LoginAsync("demo", "demo1234");
            // The session token is a Guid in ConnectToStation's result; its text is the path of
            // the socket URL.
            return (await api.ConnectToStation(STATION)).SessionToken;
        }

        private static WsMessage KeyDown(byte key)
        {
            var message = new MessISPVM_SPIMessage { Command = 48, DataTaste = new ISPVM_SPI_Taste(key), Object = MessISPVM_SPIMessage.ObjectTyp.Taste };
            // The panel message is sent inside a WsMessage whose MessageType is the message's
            // class name and whose Payload is its JSON.
            return new WsMessage { MessageType = message.GetType().Name, ApiVersion = 1, IsValid = true, Payload = JsonConvert.SerializeObject(message) };
        }

        private static async Task Until(Func<bool> condition)
        {
            // Polls up to 200 times, 50 ms apart, for about 10 seconds, then asserts once more so
            // that a timeout fails the test.
            for (var i = 0; i < 200 && !condition(); i++)
                await Task.Delay(50);

            Assert.True(condition());
        }
    }
}

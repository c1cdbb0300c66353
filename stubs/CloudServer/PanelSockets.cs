// Stand-in for the cloud: the websocket side, ws://…:8181/{sessionToken}. It confirms a session that
// System/Connect handed out (or denies an unknown one), sends keep-alives, and simulates the station's
// panel: its display lines and LEDs, changed by the keys the app presses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using at.pelvenix.pharao.cloud.common.station.Common;
using at.pelvenix.pharao.cloud.wsclient.Message.Common;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using PelveNix.Mobile.Cloud.WebSocket.Message.Common;
using ZenteTro.Models;

namespace CloudServer
{
    public class PanelSockets
    {
        public const int KEEP_ALIVE_SECONDS = 10;

        private const byte KEY_DOWN = 48;
        private const byte LED_RESET = 0;
        private const byte LED_ON = 1;
        private const byte DISPLAY_CLEAR = 0;
        private const byte DISPLAY_TEXT = 6;
        private const int MAIN_LINES = 7;

        private readonly CloudState _state;
        private readonly Dictionary<string, Panel> _panels = new Dictionary<string, Panel>();
        private readonly List<Connection> _connections = new List<Connection>();

        private class Connection
        {
            public WebSocket Socket;
            public string StationId;
            public readonly SemaphoreSlim SendLock = new SemaphoreSlim(1);
        }

        /// <summary>
        /// The simulated panel of one station: armed or not, and the keys typed since the last enter.
        /// </summary>
        private class Panel
        {
            public bool Armed;
            public string Entry = string.Empty;
            public byte LastKey;
        }

        public PanelSockets(CloudState state)
        {
            _state = state;
        }

        public async Task HandleAsync(HttpContext context, string sessionToken)
        {
            if (!context.WebSockets.IsWebSocketRequest)
            {
                context.Response.StatusCode = StatusCodes.Status400BadRequest;
                return;
            }

            var socket = await context.WebSockets.AcceptWebSocketAsync();
            var connection = new Connection { Socket = socket };
            ConnectionConfirmationMessage confirmation;
            MessISPVM_SPI display;
            lock (_state)
            {
                if (!Guid.TryParse(sessionToken, out var token) || !_state.Sessions.TryGetValue(token, out var session))
                {
                    confirmation = null;
                    display = null;
                }
                else
                {
                    var station = _state.Stations.First(s => s.StationId == session.StationId);
                    connection.StationId = station.StationId;
                    confirmation = new ConnectionConfirmationMessage
                    {
                        SessionId = sessionToken,
                        CustomStationFields = (station.CustomStationFields ?? new Dictionary<string, string>())
                            .Select(f => new CustomStationField { StationId = station.StationId, CustomFieldKey = f.Key, CustomFieldValue = f.Value })
                            .ToList(),
                        KeepAliveEnabled = true,
                        KeepAliveInterval = KEEP_ALIVE_SECONDS,
                        GeoCheckEnabled = station.GeoCheckEnabled == true,
                        GestureLoginConfigured = !string.IsNullOrEmpty(_state.FindUser(session.Username)?.Gesture),
                        TypeCode = station.TypeCode,
                        OperationAllowed = station.OperationAllowed
                    };
                    display = Render(station);
                    _connections.Add(connection);
                }
            }

            if (confirmation == null)
            {
                // The denial that the app reads: a plain JSON string, then the socket is closed.
                try
                {
                    await SendAsync(connection, "Invalid session token");
                    await socket.CloseOutputAsync(WebSocketCloseStatus.PolicyViolation, "Invalid session token", CancellationToken.None);
                }
                catch (Exception)
                {
                    // The app went away first.
                }
                return;
            }

            using (var keepAliveStop = new CancellationTokenSource())
            {
                try
                {
                    await SendAsync(connection, confirmation);
                    await SendAsync(connection, display);
                    _ = KeepAliveAsync(connection, keepAliveStop.Token);
                    await ReceiveAsync(connection);
                }
                catch (Exception)
                {
                    // A socket aborted by the app or by StopWebSocket ends the session.
                }
                finally
                {
                    keepAliveStop.Cancel();
                    lock (_state)
                        _connections.Remove(connection);
                }
            }
        }

        /// <summary>
        /// Aborts every open socket, so that a stopping websocket side drops its links at once.
        /// </summary>
        public void AbortAll()
        {
            lock (_state)
                foreach (var connection in _connections)
                    connection.Socket.Abort();
        }

        private async Task ReceiveAsync(Connection connection)
        {
            var buffer = new byte[4096];
            while (connection.Socket.State == WebSocketState.Open)
            {
                WebSocketReceiveResult result;
                var bytes = new List<byte>();
                do
                {
                    result = await connection.Socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    bytes.AddRange(buffer.Take(result.Count));
                }
                while (!result.EndOfMessage);

                if (result.MessageType == WebSocketMessageType.Close)
                {
                    await connection.Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                    return;
                }

                var message = WsMessageSerializer.DeserializeWssMessage(Encoding.UTF8.GetString(bytes.ToArray()));
                if (message.MessageType == nameof(MessISPVM_SPIMessage))
                    await PressAsync(connection.StationId, JsonConvert.DeserializeObject<MessISPVM_SPIMessage>(message.Payload));
            }
        }

        /// <summary>
        /// A key pressed on a station that may be operated changes its panel; every socket of the
        /// station gets the new display and LEDs. Key releases change nothing.
        /// </summary>
        private async Task PressAsync(string stationId, MessISPVM_SPIMessage key)
        {
            if (key?.Object != MessISPVM_SPIMessage.ObjectTyp.Taste || key.Command != KEY_DOWN || key.DataTaste == null)
                return;

            MessISPVM_SPI display;
            List<Connection> receivers;
            lock (_state)
            {
                var station = _state.Stations.First(s => s.StationId == stationId);
                if (!station.OperationAllowed)
                    return;

                var panel = PanelOf(stationId);
                var number = key.DataTaste.Tastennummer;
                panel.LastKey = number;
                if (number >= 12 && number <= 21)
                    panel.Entry += (char)('0' + number - 12);
                else if (number == 23)
                    panel.Entry += "/";
                else if (number == 22 && panel.Entry.Length > 0)
                    panel.Entry = panel.Entry.Substring(0, panel.Entry.Length - 1);
                else if (number == 24)
                    panel.Entry = string.Empty;
                else if (number == 25 || number == 26)
                    panel.Armed = number == 25;

                display = Render(station);
                receivers = _connections.Where(c => c.StationId == stationId).ToList();
            }

            foreach (var receiver in receivers)
            {
                try
                {
                    await SendAsync(receiver, display);
                }
                catch (Exception)
                {
                    // That socket is going; its own session cleans up.
                }
            }
        }

        private async Task KeepAliveAsync(Connection connection, CancellationToken stop)
        {
            try
            {
                while (true)
                {
                    await Task.Delay(TimeSpan.FromSeconds(KEEP_ALIVE_SECONDS), stop);
                    await SendAsync(connection, new KeepAliveMessage());
                }
            }
            catch (Exception)
            {
                // Stopped with its session.
            }
        }

        /// <summary>
        /// The whole panel: the four main display lines (station, armed state, typed keys, last key)
        /// and the LEDs operating, network and monitoring (on while armed).
        /// </summary>
        private MessISPVM_SPI Render(CloudStation station)
        {
            var panel = PanelOf(station.StationId);
            return new MessISPVM_SPI
            {
                SPIMessage = new List<MessISPVM_SPIMessage>
                {
                    Display(DISPLAY_CLEAR, new ISPVM_SPI_Display { Layoutnummer = 1 }),
                    Text(1, station.StationNumber + " " + station.Name),
                    Text(2, panel.Armed ? "Anlage scharf" : "Anlage unscharf"),
                    Text(3, "Eingabe: " + panel.Entry),
                    Text(4, panel.LastKey == 0 ? string.Empty : "Taste " + panel.LastKey),
                    Led(StationLed.Operating, LED_ON),
                    Led(StationLed.Network, LED_ON),
                    Led(StationLed.Monitoring, panel.Armed ? LED_ON : LED_RESET)
                }
            };
        }

        private Panel PanelOf(string stationId)
        {
            if (!_panels.TryGetValue(stationId, out var panel))
                _panels[stationId] = panel = new Panel();
            return panel;
        }

        private static MessISPVM_SPIMessage Display(byte command, ISPVM_SPI_Display data)
        {
            return new MessISPVM_SPIMessage { Command = command, Object = MessISPVM_SPIMessage.ObjectTyp.Display, DataDisplay = data };
        }

        private static MessISPVM_SPIMessage Text(int line, string text)
        {
            return Display(DISPLAY_TEXT, new ISPVM_SPI_Display { Viewport = MAIN_LINES, Line = line, Column = 1, TextString = text, flagClr = true });
        }

        private static MessISPVM_SPIMessage Led(StationLed led, byte command)
        {
            return new MessISPVM_SPIMessage { Command = command, Object = MessISPVM_SPIMessage.ObjectTyp.LED, DataLed = new ISPVM_SPI_Led { Lednummer = (byte)led } };
        }

        private static async Task SendAsync(Connection connection, object payload)
        {
            var frame = Encoding.UTF8.GetBytes(WsMessageSerializer.SerializeWsMessage(WsMessageSerializer.CreateWsMessage(payload)));
            await connection.SendLock.WaitAsync();
            try
            {
                await connection.Socket.SendAsync(new ArraySegment<byte>(frame), WebSocketMessageType.Text, true, CancellationToken.None);
            }
            finally
            {
                connection.SendLock.Release();
            }
        }
    }
}

// Stand-in for the cloud: the websocket side, ws://…:8181/{sessionToken}. It confirms a session that
// System/Connect handed out (or denies an unknown one), sends the panel's language (when the station
// has one) and keep-alives, and simulates the station's panel: its display lines and LEDs, changed by
// the keys the app presses and by the events of the cloud's input (alarm, fault, reset: Signal), and
// the intervention timer that counts down while an alarm runs. Drop cuts every open link.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using at.pelvenix.pharao.cloud.common.station.Common;
using at.pelvenix.pharao.cloud.wsclient.Message.Common;
using com.pelvenix.lanlalor.WsMessages;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using PelveNix.Mobile.Cloud.WebSocket.Message.Common;
using ZenteTro.Models;

namespace CloudServer
{
    public class PanelSockets
    {
        public const int KEEP_ALIVE_SECONDS = 10;

        private const int INTERVENTION_SECONDS = 180;
        private const byte KEY_DOWN = 48;
        private const byte LED_RESET = 0;
        private const byte LED_ON = 1;
        private const byte LED_FLASH = 2;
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
        /// The simulated panel of one station: armed or not, the keys typed since the last enter, an
        /// alarm (with the end of its intervention time and the count of alarms raised) and a fault.
        /// </summary>
        private class Panel
        {
            public bool Armed;
            public string Entry = string.Empty;
            public byte LastKey;
            public bool Alarm;
            public bool Fault;
            public DateTime InterventionEnd;
            public int Alarms;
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
            LANLALORStatusMessage language = null;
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
                    if (!string.IsNullOrEmpty(station.PanelLanguage))
                        language = new LANLALORStatusMessage { LANLALORStatusCode = LANLALORStatusCodes.SetLanguage, StatusText = station.PanelLanguage };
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
                    if (language != null)
                        await SendAsync(connection, language);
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
        /// Aborts every open socket, so that a stopping websocket side drops its links at once; also
        /// the links lost to a network that fails (drop). Returns how many there were.
        /// </summary>
        public int AbortAll()
        {
            lock (_state)
            {
                foreach (var connection in _connections)
                    connection.Socket.Abort();
                return _connections.Count;
            }
        }

        /// <summary>
        /// An event on the panel of the station with the number: "alarm" raises an alarm and starts
        /// its intervention time, "fault" raises a fault, "reset" clears both. Every socket of the
        /// station gets the new display and LEDs. Returns what was done, or null for no such station.
        /// </summary>
        public string Signal(string signal, string stationNumber)
        {
            MessISPVM_SPI display;
            List<Connection> receivers;
            CloudStation station;
            Panel panel;
            int raised = 0;
            lock (_state)
            {
                station = _state.Stations.FirstOrDefault(s => s.StationNumber == stationNumber);
                if (station == null)
                    return null;

                panel = PanelOf(station.StationId);
                if (signal == "alarm" && !panel.Alarm)
                {
                    panel.Alarm = true;
                    panel.InterventionEnd = DateTime.UtcNow.AddSeconds(INTERVENTION_SECONDS);
                    raised = ++panel.Alarms;
                }
                else if (signal == "fault")
                    panel.Fault = true;
                else if (signal == "reset")
                    panel.Alarm = panel.Fault = false;

                display = Render(station);
                receivers = _connections.Where(c => c.StationId == station.StationId).ToList();
            }

            SendAllAsync(receivers, display).GetAwaiter().GetResult();
            if (raised > 0)
                _ = Task.Run(() => InterventionAsync(station.StationId, panel, raised));
            return $"{signal} {stationNumber}: sent to {receivers.Count} link(s)";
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

                var message = WsMessageSerializer.DeserializeWsMessage(Encoding.UTF8.GetString(bytes.ToArray()));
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

            await SendAllAsync(receivers, display);
        }

        /// <summary>
        /// While the alarm that raised it runs, the intervention timer goes to every socket of the
        /// station each second; when the alarm is reset or its time is up, the timer goes inactive.
        /// </summary>
        private async Task InterventionAsync(string stationId, Panel panel, int alarm)
        {
            while (true)
            {
                LANLALORInterventionTimerMessage timer;
                List<Connection> receivers;
                lock (_state)
                {
                    if (panel.Alarms != alarm)
                        return;

                    var remaining = TimeSpan.FromSeconds(Math.Ceiling((panel.InterventionEnd - DateTime.UtcNow).TotalSeconds));
                    timer = new LANLALORInterventionTimerMessage { IsActive = panel.Alarm && remaining > TimeSpan.Zero, Remaining = remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero };
                    receivers = _connections.Where(c => c.StationId == stationId).ToList();
                }

                await SendAllAsync(receivers, timer);
                if (!timer.IsActive)
                    return;
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
        }

        private static async Task SendAllAsync(List<Connection> receivers, object payload)
        {
            foreach (var receiver in receivers)
            {
                try
                {
                    await SendAsync(receiver, payload);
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
        /// The whole panel: the four main display lines (station, alarm, fault or armed state, typed
        /// keys, last key) and the LEDs operating, network, monitoring (on while armed), alarm and
        /// fault (their sum LED flashing, the other steady).
        /// </summary>
        private MessISPVM_SPI Render(CloudStation station)
        {
            var panel = PanelOf(station.StationId);
            var messages = new List<MessISPVM_SPIMessage>
            {
                Display(DISPLAY_CLEAR, new ISPVM_SPI_Display { Layoutnummer = 1 }),
                Text(1, station.StationNumber + " " + station.Name),
                Text(2, panel.Alarm ? "Brandalarm" : panel.Fault ? "Stoerung" : panel.Armed ? "Anlage scharf" : "Anlage unscharf"),
                Text(3, "Eingabe: " + panel.Entry),
                Text(4, panel.LastKey == 0 ? string.Empty : "Taste " + panel.LastKey),
                Led(StationLed.Operating, LED_ON),
                Led(StationLed.Network, LED_ON),
                Led(StationLed.Monitoring, panel.Armed ? LED_ON : LED_RESET)
            };
            var alarm = new[] { Led(StationLed.AlarmSum, panel.Alarm ? LED_FLASH : LED_RESET), Led(StationLed.Alarm, panel.Alarm ? LED_ON : LED_RESET) };
            var fault = new[] { Led(StationLed.MalfunctionSum, panel.Fault ? LED_FLASH : LED_RESET), Led(StationLed.Malfunction, panel.Fault ? LED_ON : LED_RESET) };
            // The app's status follows the sum LED set last: a running alarm goes after the fault, so
            // it outranks it; a cleared alarm goes first, so the status it returns to is cleared next.
            messages.AddRange(panel.Alarm ? fault.Concat(alarm) : alarm.Concat(fault));
            return new MessISPVM_SPI { SPIMessage = messages };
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

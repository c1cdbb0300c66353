/*
 * Checks how the smart keypad view model turns events from its device link into display lines, LED
 * states and messages, and how it sends key presses back. FakeCommunicator records what the view
 * model calls on it. It also lets each test raise connection, data and error events by hand. Most
 * tests build the pair through Connect and raise a connect event that fixes the keypad type and
 * zone names. They then raise data, read the view model's properties, and most end with
 * Disconnect. One test runs inside the Android app to check which thread applies LED changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.OS;
using GalaSoft.MvvmLight.Messaging;
using PelveNix.Mobile.Core.Station.Smart;
using PelveNix.Mobile.I18n;
using Xunit;
using ZenteTro.Tests.Android;
using ZenteTro.Tests.Support;

namespace ZenteTro.Tests.Libs
{
    public class PharaoSmartViewModelTests
    {
        /// <summary>
        /// The keypad link as the caller hands it in; the test raises its events.
        /// </summary>
        private class FakeCommunicator : IDeviceCommunicator
        {
            public event DeviceConnectedEventHandler DeviceConnected;
            public event DeviceErrorEventHandler DeviceError;
            public event DataReceivedEventHandler DataReceived;

            /// <summary>
            /// Holds the string the view model passed to Connect, so a test can check which station
            /// it opened.
            /// </summary>
            public string ConnectionString;
            public readonly List<string> Keys = new List<string>();

            public void Connect(string connectionString) => ConnectionString = connectionString;
            public void Disconnect() { }
            /// <summary>
            /// Records each key as its code followed by + for a press and - for a release.
            /// </summary>
            public void SendKey(string keyCode, bool keyDown) => Keys.Add(keyCode + (keyDown ? "+" : "-"));

            public void RaiseConnected(BCType type, params string[] ledText) =>
                DeviceConnected?.Invoke(this, new DeviceConnectedEventArgs { BcType = type, LedText = ledText });
            public void RaiseData(BCxxData data) => DataReceived?.Invoke(this, new DataReceivedEventArgs { Data = data });
            public void RaiseError(string message, bool isFatal) =>
                DeviceError?.Invoke(this, new DeviceErrorEventArgs { Message = message, IsFatal = isFatal });
        }

        private static (PharaoSmartViewModel, FakeCommunicator) Connect()
        {
            TestPlatform.Init();
            var device = new FakeCommunicator();
            var vm = new PharaoSmartViewModel(device, null);
            // Connects to a fixed station name that the first test checks against the fake's
            // ConnectionString.
            vm.Connect("station-1");
            return (vm, device);
        }

        private static List<LEDState> States(params LEDState[] states) => states.ToList();

        [Fact]
        public void Bc22DataBecomesTwoLinesSixSystemLedsAndZoneLeds()
        {
            var (vm, device) = Connect();
            device.RaiseConnected(BCType.BC22Type, "Zone 1", "Zone 2");
            // A BC22 sends lines beyond the second, which the view model drops, and eight LED
            // states: the first six are system LEDs, the rest one per zone.
            device.RaiseData(new BCxxData
            {
                DisplayText = new[] { " Unscharf ", "12:00  ", "ignored" },
                LedStates = States(LEDState.RedOn, LEDState.YellowOn, LEDState.GreenOn, LEDState.RedFlash,
                    LEDState.YellowFlash, LEDState.GreenFlash, LEDState.RedOn, LEDState.GreenOn)
            });

            Assert.Equal("station-1", device.ConnectionString);
            Assert.False(vm.IsBusy);
            // Outer spaces are trimmed, and lines three and four stay null on a BC22.
            Assert.Equal(new[] { "Unscharf", "12:00", null, null }, new[] { vm.DisplayText1, vm.DisplayText2, vm.DisplayText3, vm.DisplayText4 });
            // System LEDs in data order: alarm, disabled, ready, sabotage, fault, active.
            Assert.Equal(new[] { LEDState.RedOn, LEDState.YellowOn, LEDState.GreenOn, LEDState.RedFlash, LEDState.YellowFlash, LEDState.GreenFlash },
                new[] { vm.LedAlarm.State, vm.LedDisabled.State, vm.LedReady.State, vm.LedSabotage.State, vm.LedFault.State, vm.LedActive.State });
            // States 7 and 8 go to the two zones named at connect, in that order.
            Assert.Equal(new[] { LEDState.RedOn, LEDState.GreenOn }, vm.Leds.Select(l => l.State));
            Assert.Equal(new[] { "Zone 1", "Zone 2" }, vm.Leds.Select(l => l.Text));
            vm.Disconnect();
        }

        [Fact]
        public void Bc85DataBecomesFourLinesFourSystemLedsAndLedPairs()
        {
            var (vm, device) = Connect();
            device.RaiseConnected(BCType.BC85Type, "Zone 1", "Zone 2");
            // A BC85 sends 20 states: four system LEDs, then the first LEDs and the second LEDs of
            // the zone pairs in two groups of eight.
            var states = Enumerable.Repeat(LEDState.Off, 20).ToList();
            states[0] = LEDState.RedOn;
            states[1] = LEDState.YellowOn;
            states[2] = LEDState.RedFlash;
            states[3] = LEDState.GreenOn;
            states[4] = LEDState.GreenOn;
            states[12] = LEDState.RedOn;
            states[13] = LEDState.YellowOn;
            device.RaiseData(new BCxxData { DisplayText = new[] { "L1", "L2", "L3", "L4 " }, LedStates = states });

            Assert.Equal(new[] { "L1", "L2", "L3", "L4" }, new[] { vm.DisplayText1, vm.DisplayText2, vm.DisplayText3, vm.DisplayText4 });
            // On a BC85 the first four states mean fault, sabotage, alarm and active, in that
            // order.
            Assert.Equal(new[] { LEDState.RedOn, LEDState.YellowOn, LEDState.RedFlash, LEDState.GreenOn },
                new[] { vm.LedFault.State, vm.LedSabotage.State, vm.LedAlarm.State, vm.LedActive.State });
            Assert.Equal(new[] { "Zone 1", "Zone 2" }, vm.Bc85Leds.Select(p => p.Text));
            // Zone 1 takes states 4 and 12 (green, red) and zone 2 takes states 5 and 13 (off,
            // yellow), so each pair's second LED sits eight places after its first.
            Assert.Equal(new[] { LEDState.GreenOn, LEDState.RedOn, LEDState.Off, LEDState.YellowOn },
                vm.Bc85Leds.SelectMany(p => new[] { p.Led1.State, p.Led2.State }));
            vm.Disconnect();
        }

        [Theory]
        [InlineData(BCType.BC22Type)]
        [InlineData(BCType.BC85Type)]
        public void ErrorTextReplacesTheDeviceText(BCType type)
        {
            var (vm, device) = Connect();
            device.RaiseConnected(type);
            // With an error number set, the text from the device is replaced.
            device.RaiseData(new BCxxData { DisplayText = new[] { "L1", "L2", "L3", "L4" }, Error = ErrorNr.Kommunikation });

            // A BC22 shows two localized lines; a BC85 shows four fixed lines.
            var expected = type == BCType.BC22Type
                ? new[] { AppResources.Bc22_Error_Communication_1, AppResources.Bc22_Error_Communication_2, null, null }
                : new[] { "", "Keine Verbindung zur", "Alarmanlage!", "" };
            // Makes sure the resource text resolved, so the comparison cannot pass on nulls alone.
            Assert.NotNull(expected[0]);
            Assert.Equal(expected, new[] { vm.DisplayText1, vm.DisplayText2, vm.DisplayText3, vm.DisplayText4 });
            vm.Disconnect();
        }

        [Fact]
        public void FlashingZoneLedBlinksUntilDisconnect()
        {
            var (vm, device) = Connect();
            device.RaiseConnected(BCType.BC22Type, "Zone 1");
            // The seventh state is the only zone LED, and it flashes red.
            device.RaiseData(new BCxxData { DisplayText = new string[0], LedStates = States(LEDState.Off, LEDState.Off, LEDState.Off, LEDState.Off, LEDState.Off, LEDState.Off, LEDState.RedFlash) });
            var led = vm.Leds[0];
            var colors = new List<Xamarin.Forms.Color> { led.Color };
            // Color changes may come from another thread than the test's, so the list is locked on
            // every add and read.
            led.PropertyChanged += (s, e) => { if (e.PropertyName == "Color") lock (colors) colors.Add(led.Color); };

            // Polls for up to five seconds until two changes after the start value are recorded.
            var until = DateTime.UtcNow.AddSeconds(5);
            while (DateTime.UtcNow < until && colors.Count < 3)
            {
                Thread.Sleep(50);
            }

            lock (colors)
            {
                // One full blink: red, back to the LED's default color, then red again.
                Assert.Equal(new[] { Xamarin.Forms.Color.Red, led.DefaultColor, Xamarin.Forms.Color.Red }, colors.Take(3));
            }
            vm.Disconnect();
        }

        [Fact]
        public void LedsChangeOnTheMainThreadWhenConnectAndTheDeviceRunElsewhere()
        {
            using (var run = AndroidRun.Start())
            {
                // Waits until the app's main activity is shown, so the main looper is running.
                run.WaitForOutput("Displayed ZenteTro.Droid.MainActivity");
                var device = new FakeCommunicator();
                var vm = new PharaoSmartViewModel(device, null);
                var onMainThread = new List<bool>();
                // Records, for each change to the zone LED collection, whether it ran on the
                // Android main looper.
                vm.Leds.CollectionChanged += (s, e) => { lock (onMainThread) onMainThread.Add(Looper.MyLooper() == Looper.MainLooper); };

                // The connect event is raised on the test's thread after ConnectAsync finishes,
                // not on the main thread.
                vm.ConnectAsync("station-1").Wait();
                device.RaiseConnected(BCType.BC22Type, "Zone 1");
                run.Wait(() => vm.Leds.Count == 1, "the zone LED");

                lock (onMainThread)
                {
                    // All three recorded collection changes must have run on the main looper.
                    Assert.Equal(new[] { true, true, true }, onMainThread);
                }
            }
        }

        [Fact]
        public void KeyPressGoesToTheDevice()
        {
            var (vm, device) = Connect();

            // A key number goes to the device as a press; a null parameter sends nothing.
            vm.KeyDownCommand.Execute(5);
            vm.KeyDownCommand.Execute(null);

            Assert.Equal(new[] { "5+" }, device.Keys);
        }

        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 0)]
        public void OnlyFatalDeviceErrorsAreSentOn(bool isFatal, int expected)
        {
            var (vm, device) = Connect();
            var messages = new List<string>();
            var recipient = new object();
            // Registers on the shared default messenger, so the finally block must unregister
            // before other tests send on it.
            Messenger.Default.Register<DeviceCommunicatorOnFatalErrorMessage>(recipient, m => messages.Add(m.Message), true);
            try
            {
                device.RaiseError("kaputt", isFatal);
            }
            finally
            {
                Messenger.Default.Unregister(recipient);
                vm.Disconnect();
            }

            // A fatal error is passed on once with its message; a non-fatal one sends nothing.
            Assert.Equal(Enumerable.Repeat("kaputt", expected), messages);
        }
    }
}

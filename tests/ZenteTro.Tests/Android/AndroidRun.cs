using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using Android.OS;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Plugin.PushNotification;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZenteTro.Tests.Android
{
    /// <summary>
    /// The app started through the launcher's start path, on a main thread of its own, in a new data
    /// folder (left in the temp folder: the app's database, a per-process singleton, stays open in
    /// the first one), with its console output kept. Disposing quits it and puts back what the start changed
    /// for other tests: Xamarin.Forms' platform, the Personal folder, the IoC container, the messenger
    /// (its pages would still take the next run's messages), the push plugin's event handlers (they
    /// would handle the next run's pushes again); it ends the app's panel link.
    /// </summary>
    internal sealed class AndroidRun : IDisposable
    {
        private readonly BlockingCollection<string> _input = new BlockingCollection<string>();
        private readonly StringWriter _output = new StringWriter();
        // Writes to it lock the writer itself; reading the output takes the same lock.
        private readonly TextWriter _writer;
        private readonly TextWriter _console = Console.Out;
        private readonly string _documents = Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR");
        private readonly string _dataDir = Path.Combine(Path.GetTempPath(), "zentetro-test-" + Guid.NewGuid().ToString("N"));
        private readonly IPlatformServices _platform;
        private readonly DeviceInfo _info;
        private readonly TargetIdiom _idiom = Device.Idiom;
        private readonly Thread _main;
        private Exception _error;

        private AndroidRun(string[] args)
        {
            try
            {
                _platform = Device.PlatformServices;
                _info = Device.Info;
            }
            catch (InvalidOperationException)
            {
                // No platform was set before.
            }

            SimpleIoc.Default.Reset();
            Environment.SetEnvironmentVariable("ZENTETRO_DATA", _dataDir);
            _writer = TextWriter.Synchronized(_output);
            Console.SetOut(_writer);
            Looper previous = Looper.MainLooper;
            _main = new Thread(() =>
            {
                try
                {
                    AndroidLauncher.Launcher.Run(args, new LineReader(_input));
                }
                catch (Exception e)
                {
                    _error = e;
                }
            });
            _main.Start();
            Wait(() => Looper.MainLooper != previous, "the main looper");
        }

        public string Output
        {
            get
            {
                lock (_writer)
                {
                    return _output.ToString();
                }
            }
        }

        public static AndroidRun Start(params string[] args)
        {
            return new AndroidRun(args);
        }

        public void WaitForOutput(string text)
        {
            Wait(() => Output.Contains(text), text);
        }

        /// <summary>
        /// Types a line on the launcher's standard input: a command to the screen.
        /// </summary>
        public void Send(string command)
        {
            _input.Add(command);
        }

        public void Dispose()
        {
            _input.Add("quit");
            _main.Join(TimeSpan.FromSeconds(10));
            // A panel link left open would go on reconnecting into the next test's platform.
            ZenteTro.App.WsClient?.DisconnectAsync().Wait(TimeSpan.FromSeconds(10));
            Console.SetOut(_console);
            Device.PlatformServices = _platform;
            Device.Info = _info;
            Device.SetIdiom(_idiom);
            SimpleIoc.Default.Reset();
            Messenger.Reset();
            typeof(PushNotificationManager).GetField(nameof(IPushNotification.OnNotificationReceived), BindingFlags.NonPublic | BindingFlags.Instance).SetValue(CrossPushNotification.Current, null);
            typeof(PushNotificationManager).GetField(nameof(IPushNotification.OnTokenRefresh), BindingFlags.NonPublic | BindingFlags.Instance).SetValue(CrossPushNotification.Current, null);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", _documents);
            Environment.SetEnvironmentVariable("ZENTETRO_DATA", null);
        }

        public void Wait(Func<bool> condition, string what)
        {
            DateTime deadline = DateTime.UtcNow.AddSeconds(30);
            while (!condition())
            {
                if (_error != null || DateTime.UtcNow > deadline)
                {
                    throw new TimeoutException($"No {what}. {_error}{Environment.NewLine}{Output}");
                }

                Thread.Sleep(20);
            }
        }

        private sealed class LineReader : TextReader
        {
            private readonly BlockingCollection<string> _lines;

            public LineReader(BlockingCollection<string> lines)
            {
                _lines = lines;
            }

            public override string ReadLine()
            {
                return _lines.Take();
            }
        }
    }
}

/*
 * Gives Xamarin.Forms just enough platform for view and binding tests to run outside a device.
 * Init installs the platform services and a system resources provider once per process. After
 * that, main-thread calls run inline, timers use thread-pool timers, and named sizes return fixed
 * values.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZenteTro.Tests.Support
{
    /// <summary>
    /// Minimal Xamarin.Forms platform for tests: Device.BeginInvokeOnMainThread, Device.StartTimer,
    /// named sizes and colors work, and an Application can be created.
    /// </summary>
    public static class TestPlatform
    {
        private static readonly object _lock = new object();
        private static bool _initialized;

        public static void Init()
        {
            // Tests in different classes can run in parallel; the lock and flag make Init
            // idempotent so services are registered only once.
            lock (_lock)
            {
                if (_initialized)
                {
                    return;
                }

                Device.PlatformServices = new PlatformServices();
                DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
                _initialized = true;
            }
        }

        private class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                // An empty dictionary means no platform styles are merged into the app resources.
                return new ResourceDictionary();
            }
        }

        private class TestTicker : Ticker
        {
            private Timer _timer;

            protected override void EnableTimer()
            {
                // Signals start at once and repeat every 16 ms, about 60 frames per second, on a
                // thread-pool thread.
                _timer = new Timer(_ => SendSignals(), null, 0, 16);
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        private class PlatformServices : IPlatformServices
        {
            /// <summary>
            /// Forms code therefore never tries to marshal to another thread.
            /// </summary>
            public bool IsInvokeRequired => false;

            public string RuntimePlatform => Device.Android;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            // Runs the action inline on the calling thread: its effect is visible as soon as the call returns.
            public void BeginInvokeOnMainThread(Action action)
            {
                action();
            }

            // Real timer: calls the callback after each interval until it returns false.
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                // The timer is created disabled so that the variable is assigned before the
                // callback can run and call Change or Dispose on it.
                Timer timer = null;
                timer = new Timer(_ =>
                {
                    if (callback())
                    {
                        // One-shot re-arm: the next interval starts only after the callback
                        // returns, so callbacks never overlap. For example, an interval of 1 s
                        // with a callback taking 0.3 s gives ticks about 1.3 s apart.
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    }
                    else
                    {
                        timer.Dispose();
                    }
                }, null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
                timer.Change(interval, Timeout.InfiniteTimeSpan);
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: case NamedSize.Caption: return 12;
                    case NamedSize.Medium: case NamedSize.Body: case NamedSize.Subtitle: return 16;
                    case NamedSize.Large: return 22;
                    case NamedSize.Title: return 24;
                    // NamedSize.Default and any other value fall back to 14.
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name)
            {
                return Color.Default;
            }

            public Ticker CreateTicker()
            {
                return new TestTicker();
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public string GetHash(string input)
            {
                // Both hash methods return the MD5 of the UTF-8 bytes as upper-case hex.
                return GetMD5Hash(input);
            }

            public string GetMD5Hash(string input)
            {
                return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
            }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                // An empty SizeRequest, so views measured natively report a zero size.
                return new SizeRequest();
            }

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                // Tests that load images or streams from a URI fail here instead of silently
                // getting nothing.
                throw new NotSupportedException();
            }

            public IIsolatedStorageFile GetUserStoreForApplication()
            {
                throw new NotSupportedException();
            }

            public void OpenUriAction(Uri uri)
            {
            }

            public void QuitApplication()
            {
            }
        }
    }
}

// Stand-in for the platform services of Xamarin.Forms.Platform.Android: Xamarin.Forms' work on the
// main thread goes to the Android stand-in's main looper; timers and the animation ticker post to it.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class AndroidPlatformServices : IPlatformServices
    {
        private readonly Context _context;
        private readonly Handler _handler = new Handler(Looper.MainLooper);

        public AndroidPlatformServices(Context context)
        {
            _context = context;
        }

        public bool IsInvokeRequired => Looper.MyLooper() != Looper.MainLooper;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => (_context.Resources.Configuration.UiMode & UiMode.NightMask) == UiMode.NightYes ? OSAppTheme.Dark : OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            _handler.Post(action);
        }

        /// <summary>
        /// Calls the callback on the main thread after each interval while it returns true.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            long delay = (long)interval.TotalMilliseconds;
            void Tick()
            {
                if (callback())
                {
                    _handler.PostDelayed(Tick, delay);
                }
            }

            _handler.PostDelayed(Tick, delay);
        }

        public Ticker CreateTicker()
        {
            return new AndroidTicker(_handler);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 14;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                case NamedSize.Subtitle:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Title:
                    return 24;
                case NamedSize.Header:
                    return 96;
                default:
                    return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            // Every name gives Color.Default here, while Xamarin.Forms on Android maps its named
            // platform colors to real values.
            return Color.Default;
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        }

        /// <summary>
        /// No native views are measured here.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest();
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var client = new HttpClient();
            HttpResponseMessage response = await client.GetAsync(uri, cancellationToken);
            // The body is returned whatever the status code; Xamarin.Forms on Android logs a
            // warning and returns null for an unsuccessful response.
            return await response.Content.ReadAsStreamAsync(cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            // Throws, whereas Xamarin.Forms on Android returns an isolated store for the app, so
            // code that saves through it fails here.
            throw new NotSupportedException("No isolated storage on this platform.");
        }

        public void OpenUriAction(Uri uri)
        {
            // Only writes the address to the console; Xamarin.Forms on Android starts an activity
            // to view it.
            Console.WriteLine($"I/Forms: opens {uri}");
        }

        public void QuitApplication()
        {
            Console.WriteLine("I/Forms: quit requested");
        }

        private sealed class AndroidTicker : Ticker
        {
            private readonly Handler _handler;
            private bool _enabled;

            public AndroidTicker(Handler handler)
            {
                _handler = handler;
            }

            protected override void EnableTimer()
            {
                _enabled = true;
                _handler.PostDelayed(Tick, 16);
            }

            protected override void DisableTimer()
            {
                _enabled = false;
            }

            private void Tick()
            {
                if (_enabled)
                {
                    SendSignals();
                    _handler.PostDelayed(Tick, 16);
                }
            }
        }
    }

    internal sealed class AndroidDeviceInfo : DeviceInfo
    {
        private readonly Context _context;

        public AndroidDeviceInfo(Context context)
        {
            _context = context;
            CurrentOrientation = PixelScreenSize.Height >= PixelScreenSize.Width ? DeviceOrientation.Portrait : DeviceOrientation.Landscape;
        }

        public override Size PixelScreenSize => new Size(_context.Resources.DisplayMetrics.WidthPixels, _context.Resources.DisplayMetrics.HeightPixels);

        public override Size ScaledScreenSize => new Size(PixelScreenSize.Width / ScalingFactor, PixelScreenSize.Height / ScalingFactor);

        public override double ScalingFactor => _context.Resources.DisplayMetrics.Density;
    }

    internal sealed class AndroidSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }
}

// Stand-in for Mono.Android's Android.Media (the media player, ringtones and audio attributes, which
// write to the console what they would play), Android.Net.Uri and Android.Bluetooth's adapter name.
using System;
using System.IO;
using Android.Content;
using Android.OS;

namespace Android.Media
{
    public enum AudioUsageKind
    {
        Notification = 5,
        NotificationRingtone = 6
    }

    public enum RingtoneType
    {
        Ringtone = 1,
        Notification = 2
    }

    public class AudioAttributes : Java.Lang.Object
    {
        private AudioAttributes(AudioUsageKind usage)
        {
            Usage = usage;
        }

        public AudioUsageKind Usage { get; }

        public class Builder : Java.Lang.Object
        {
            private AudioUsageKind _usage;

            public Builder SetUsage(AudioUsageKind usage)
            {
                _usage = usage;
                return this;
            }

            public AudioAttributes Build()
            {
                return new AudioAttributes(_usage);
            }
        }
    }

    public class MediaPlayer : Java.Lang.Object
    {
        private readonly Handler _handler = new Handler(Looper.MyLooper() ?? Looper.MainLooper);
        private string _path;
        private long _durationMillis;
        private int _playCount;
        private bool _playing;

        public event EventHandler Prepared;

        public event EventHandler Completion;

        /// <summary>
        /// The offset is ignored, whereas Android reads from it.
        /// </summary>
        public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length)
        {
            _path = fd.Path;
            _durationMillis = DurationOfWave(fd.Path, length);
        }

        /// <summary>
        /// Prepares the source; Prepared follows on this player's thread.
        /// </summary>
        public void Prepare()
        {
            _handler.Post(() => Prepared?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>
        /// Plays the sound: Completion follows when it has played to its end.
        /// </summary>
        public void Start()
        {
            // No sound plays; only a console line is written. Completion comes after the length
            // read from the WAV header, and a later Start or a Stop cancels it.
            _playing = true;
            int play = ++_playCount;
            HostLog.Write("MediaPlayer", $"plays {Path.GetFileName(_path)} ({_durationMillis} ms)");
            _handler.PostDelayed(() =>
            {
                if (_playing && play == _playCount)
                {
                    _playing = false;
                    Completion?.Invoke(this, EventArgs.Empty);
                }
            }, _durationMillis);
        }

        public void Stop()
        {
            if (_playing)
            {
                HostLog.Write("MediaPlayer", $"stops {Path.GetFileName(_path)}");
            }

            _playing = false;
        }

        /// <summary>
        /// The length of a PCM wave file from its header: data bytes / bytes per second.
        /// </summary>
        private static long DurationOfWave(string path, long length)
        {
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                // A file that doesn't start with RIFF gives 0, so Completion fires at once;
                // 176,444 bytes at 88,200 bytes per second give 176,400 × 1000 / 88,200 = 2000 ms.
                if (length < 44 || new string(reader.ReadChars(4)) != "RIFF")
                {
                    return 0;
                }

                reader.BaseStream.Position = 28;
                int bytesPerSecond = reader.ReadInt32();
                return bytesPerSecond <= 0 ? 0 : (length - 44) * 1000 / bytesPerSecond;
            }
        }
    }

    public class Ringtone : Java.Lang.Object
    {
        private readonly Android.Net.Uri _uri;
        private bool _playing;

        internal Ringtone(Android.Net.Uri uri)
        {
            _uri = uri;
        }

        public bool Looping { get; set; }

        public void Play()
        {
            // This only writes a console line; nothing rings.
            _playing = true;
            HostLog.Write("Ringtone", $"rings {_uri}{(Looping ? " (looping)" : "")}");
        }

        public void Stop()
        {
            if (_playing)
            {
                HostLog.Write("Ringtone", $"stops {_uri}");
            }

            _playing = false;
        }
    }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
        {
            return Android.Net.Uri.Parse(type == RingtoneType.Ringtone ? "content://settings/system/ringtone" : "content://settings/system/notification_sound");
        }

        public static Ringtone GetRingtone(Context context, Android.Net.Uri ringtoneUri)
        {
            return new Ringtone(ringtoneUri);
        }
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        private readonly string _value;

        private Uri(string value)
        {
            _value = value;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return _value;
        }
    }
}

namespace Android.Bluetooth
{
    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        private BluetoothAdapter()
        {
        }

        /// <summary>
        /// This is never null here; on Android it is null where the device has no Bluetooth.
        /// </summary>
        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        /// <summary>
        /// This device's Bluetooth name: the machine's name.
        /// </summary>
        public string Name => Environment.MachineName;
    }
}

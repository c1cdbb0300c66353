// Stand-in for Mono.Android's Android.OS: Build.VERSION, Bundle and the power manager.
using System.Collections.Generic;

namespace Android.OS
{
    /// <summary>
    /// This enum is empty in this stub: a value is the bare API number cast from the setting, with
    /// none of Mono.Android's named levels.
    /// </summary>
    public enum BuildVersionCodes
    {
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// The API level of this "device": the setting ZENTETRO_SDK_INT, 33 by default.
            /// </summary>
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)HostSettings.SdkInt;
        }
    }

    public sealed class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values;

        public Bundle()
        {
            Values = new Dictionary<string, object>();
        }

        internal Bundle(Bundle other)
        {
            Values = new Dictionary<string, object>(other.Values);
        }

        public string GetString(string key)
        {
            return Values.TryGetValue(key, out object value) ? value as string : null;
        }

        public void PutString(string key, string value)
        {
            Values[key] = value;
        }

        public override string ToString()
        {
            var parts = new List<string>();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                parts.Add(pair.Key + "=" + pair.Value);
            }

            return "{" + string.Join(", ", parts) + "}";
        }
    }

    [System.Flags]
    public enum WakeLockFlags
    {
        ScreenDim = 6,
        AcquireCausesWakeup = 0x10000000
    }

    public sealed class PowerManager : Java.Lang.Object
    {
        internal PowerManager()
        {
        }

        /// <summary>
        /// The screen is on: the launcher shows the app.
        /// </summary>
        public bool IsInteractive => true;

        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag)
        {
            return new WakeLock(levelAndFlags, tag);
        }

        public sealed class WakeLock : Java.Lang.Object
        {
            private readonly WakeLockFlags _flags;
            private readonly string _tag;

            internal WakeLock(WakeLockFlags flags, string tag)
            {
                _flags = flags;
                _tag = tag;
            }

            /// <summary>
            /// This only writes a console line; no lock is held and the timeout starts nothing.
            /// </summary>
            public void Acquire(long timeout)
            {
                HostLog.Write("PowerManager", $"wake lock {_tag} ({_flags}) held for {timeout} ms: the screen turns on");
            }
        }
    }
}

// Stand-in for Mono.Android's Android.Content.Intent: action, target class, flags and extras.
using System;
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000
    }

    public class Intent : Java.Lang.Object
    {
        private Bundle _extras;

        public Intent()
        {
        }

        /// <summary>
        /// packageContext is ignored: this stub keeps only the class, as a Type in Component,
        /// whereas on Android the context supplies the package of a ComponentName.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        /// <summary>
        /// The activity or receiver class the intent is for.
        /// </summary>
        public Type Component { get; set; }

        public string Action { get; set; }

        public ActivityFlags Flags { get; set; }

        /// <summary>
        /// A copy of the extras, or null when none was put.
        /// </summary>
        public Bundle Extras => _extras == null ? null : new Bundle(_extras);

        public bool HasExtra(string name)
        {
            return _extras != null && _extras.Values.ContainsKey(name);
        }

        public string GetStringExtra(string name)
        {
            return _extras != null && _extras.Values.TryGetValue(name, out object value) ? value as string : null;
        }

        public bool GetBooleanExtra(string name, bool defaultValue)
        {
            return _extras != null && _extras.Values.TryGetValue(name, out object value) && value is bool b ? b : defaultValue;
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return _extras != null && _extras.Values.TryGetValue(name, out object value) && value is int i ? i : defaultValue;
        }

        public Intent PutExtra(string name, string value)
        {
            return Put(name, value);
        }

        public Intent PutExtra(string name, int value)
        {
            return Put(name, value);
        }

        public Intent PutExtras(Bundle extras)
        {
            foreach (var pair in extras.Values)
            {
                Put(pair.Key, pair.Value);
            }

            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public override string ToString()
        {
            return $"Intent {{ act={Action} cmp={Component?.FullName} flg={Flags} extras={_extras} }}";
        }

        private Intent Put(string name, object value)
        {
            _extras ??= new Bundle();
            _extras.Values[name] = value;
            return this;
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }

        public bool Exported { get; set; }
    }
}

// Stand-in for Mono.Android's Android.Content.ISharedPreferences: a preferences file kept as
// <data folder>/shared_prefs/<name>.xml in Android's own format.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();

        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);

        bool Commit();
    }

    internal sealed class SharedPreferences : ISharedPreferences
    {
        private readonly object _lock = new object();
        private readonly string _path;
        private readonly Dictionary<string, string> _values;

        internal SharedPreferences(string path)
        {
            _path = path;
            // Only string entries are read, so values of other types in an Android preferences
            // file are dropped here and are gone from the file after the next Commit.
            _values = File.Exists(path)
                ? XDocument.Load(path).Root.Elements("string").ToDictionary(e => (string)e.Attribute("name"), e => e.Value)
                : new Dictionary<string, string>();
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        public string GetString(string key, string defValue)
        {
            lock (_lock)
            {
                return _values.TryGetValue(key, out string value) ? value : defValue;
            }
        }

        private sealed class Editor : ISharedPreferencesEditor
        {
            private readonly SharedPreferences _owner;
            private readonly Dictionary<string, string> _changes = new Dictionary<string, string>();

            public Editor(SharedPreferences owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// A null value removes the key, as on Android.
            /// </summary>
            public ISharedPreferencesEditor PutString(string key, string value)
            {
                _changes[key] = value;
                return this;
            }

            public bool Commit()
            {
                lock (_owner._lock)
                {
                    foreach (KeyValuePair<string, string> change in _changes)
                    {
                        if (change.Value == null)
                        {
                            _owner._values.Remove(change.Key);
                        }
                        else
                        {
                            _owner._values[change.Key] = change.Value;
                        }
                    }

                    Directory.CreateDirectory(Path.GetDirectoryName(_owner._path));
                    new XDocument(new XElement("map", _owner._values.Select(v => new XElement("string", new XAttribute("name", v.Key), v.Value))))
                        .Save(_owner._path);
                    // This is always true in this stub: a failed write throws instead of returning
                    // false as on Android.
                    return true;
                }
            }
        }
    }
}

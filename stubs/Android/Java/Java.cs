// Stand-in for Mono.Android's Java.Lang.Object, Java.Util.Locale and Java.IO.FileDescriptor.
using System;
using System.Globalization;

namespace Java.Lang
{
    /// <summary>
    /// Base of every Android object; there is no Java peer behind it.
    /// </summary>
    public class Object : IDisposable
    {
        public Object()
        {
        }

        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        private readonly string _name;

        private Locale(string name)
        {
            _name = name;
        }

        /// <summary>
        /// The device language: this machine's UI culture (from LANG); a machine with no language set
        /// gives en_US, as a new Android device has.
        /// </summary>
        public static Locale Default
        {
            get
            {
                string name = CultureInfo.CurrentUICulture.Name;
                return new Locale(string.IsNullOrEmpty(name) ? "en_US" : name.Replace('-', '_'));
            }
        }

        public override string ToString()
        {
            return _name;
        }
    }
}

namespace Java.IO
{
    /// <summary>
    /// An open file as Android hands it out; here the path of the file.
    /// </summary>
    public sealed class FileDescriptor : Java.Lang.Object
    {
        internal FileDescriptor(string path)
        {
            Path = path;
        }

        internal string Path { get; }
    }
}

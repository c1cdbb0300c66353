// Stand-in for Mono.Android's Android.Content.Res (resources: ids from the app's Resource class, files
// from the Resources folder deployed beside the program; assets; the configuration) and Android.Util
// (the display metrics, Log to the console).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Util;

namespace Android.Content.Res
{
    public enum Orientation
    {
        Portrait = 1,
        Landscape = 2
    }

    [Flags]
    public enum UiMode
    {
        NightNo = 0x10,
        NightYes = 0x20,
        NightMask = 0x30
    }

    public sealed class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;

        public UiMode UiMode { get; set; } = UiMode.NightNo;
    }

    public sealed class AssetManager : Java.Lang.Object
    {
        internal AssetManager()
        {
        }
    }

    public sealed class AssetFileDescriptor : Java.Lang.Object
    {
        internal AssetFileDescriptor(string path)
        {
            FileDescriptor = new Java.IO.FileDescriptor(path);
            Length = new FileInfo(path).Length;
        }

        public Java.IO.FileDescriptor FileDescriptor { get; }

        public long StartOffset => 0;

        public long Length { get; }

        /// <summary>
        /// The stand-in's descriptor names a file and holds nothing open, so there is nothing to release.
        /// </summary>
        public void Close()
        {
        }
    }

    public sealed class Resources : Java.Lang.Object
    {
        private readonly Type _resource;
        private readonly string _folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// The app's resources: the ids of its Resource class (made by aapt) and the files of its
        /// Resources folder.
        /// </summary>
        internal Resources(Assembly app)
        {
            _resource = app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && !t.IsNested);
        }

        public Configuration Configuration { get; } = new Configuration();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        /// <summary>
        /// The id of a resource by type and name, 0 when there is none.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            FieldInfo field = _resource?.GetNestedType(char.ToUpperInvariant(defType[0]) + defType.Substring(1))?.GetField(name);
            return field == null ? 0 : (int)field.GetRawConstantValue();
        }

        public AssetFileDescriptor OpenRawResourceFd(int id)
        {
            return new AssetFileDescriptor(GetFile(id) ?? throw new FileNotFoundException($"Resource ID #0x{id:x}"));
        }

        /// <summary>
        /// The file behind a resource id: Resources/type/name.*, or null.
        /// </summary>
        internal string GetFile(int id)
        {
            foreach (Type type in _resource?.GetNestedTypes() ?? Type.EmptyTypes)
            {
                FieldInfo field = type.GetFields().FirstOrDefault(f => f.IsLiteral && f.FieldType == typeof(int) && (int)f.GetRawConstantValue() == id);
                string folder = Path.Combine(_folder, type.Name.ToLowerInvariant());
                if (field != null && Directory.Exists(folder))
                {
                    return Directory.GetFiles(folder, field.Name + ".*").FirstOrDefault();
                }
            }

            return null;
        }
    }
}

namespace Android.Util
{
    /// <summary>
    /// This device's display (the setting ZENTETRO_DISPLAY); the density is dpi / 160.
    /// </summary>
    public sealed class DisplayMetrics : Java.Lang.Object
    {
        public float Density => HostSettings.Display.Dpi / 160;

        public int WidthPixels => HostSettings.Display.Width;

        public int HeightPixels => HostSettings.Display.Height;
    }

    public static class Log
    {
        public static int Warn(string tag, string msg)
        {
            HostLog.Write('W', tag, msg);
            return 0;
        }
    }
}

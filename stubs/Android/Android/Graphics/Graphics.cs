// Stand-in for Mono.Android's Android.Graphics: colours, bitmaps, typefaces and drawables.
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public Color(int r, int g, int b, int a)
        {
            _argb = (a << 24) | (r << 16) | (g << 8) | b;
        }

        public static Color Black => new Color(unchecked((int)0xFF000000));

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public static Color Transparent => new Color(0);

        public int ToArgb()
        {
            return _argb;
        }

        public override string ToString()
        {
            return $"#{_argb:X8}";
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(string path)
        {
            Path = path;
        }

        internal string Path { get; }
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// The drawable's image, or null when the id names no image file.
        /// </summary>
        public static Bitmap DecodeResource(Resources res, int id)
        {
            // The file isn't read, so any file found gives a Bitmap, where Android returns null
            // for data it can't decode.
            string path = res.GetFile(id);
            return path == null ? null : new Bitmap(path);
        }
    }

    public sealed class Canvas : Java.Lang.Object
    {
    }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode
        {
            Multiply = 13
        }
    }

    public sealed class Typeface : Java.Lang.Object
    {
        private Typeface(string path)
        {
            Path = path;
        }

        internal string Path { get; }

        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            return new Typeface(path);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        internal Color? ColorFilter { get; private set; }

        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
            // The mode is ignored; only the colour is kept.
            ColorFilter = color;
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }
}

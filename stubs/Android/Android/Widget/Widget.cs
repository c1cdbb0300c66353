// Stand-in for Mono.Android's Android.Widget: text views, buttons, lists, switches and toasts as
// plain objects.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; }

        public Color TextColor { get; private set; }

        public bool AllCaps { get; private set; }

        public Typeface Typeface { get; set; }

        public GravityFlags Gravity { get; set; }

        public ImeAction ImeOptions { get; set; }

        public string ImeActionLabel { get; private set; }

        public void SetTextColor(Color color)
        {
            TextColor = color;
        }

        public void SetAllCaps(bool allCaps)
        {
            AllCaps = allCaps;
        }

        /// <summary>
        /// actionId is dropped, while Android's TextView keeps it as the id of the custom IME
        /// action.
        /// </summary>
        public void SetImeActionLabel(string label, ImeAction actionId)
        {
            ImeActionLabel = label;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Switch : Button
    {
        public Switch(Context context) : base(context)
        {
        }

        public Drawable ThumbDrawable { get; set; } = new Drawable();
    }

    public class ListView : ViewGroup
    {
        public ListView(Context context) : base(context)
        {
        }

        public Color CacheColorHint { get; set; }

        public int Selector { get; private set; }

        public void SetSelector(int resID)
        {
            Selector = resID;
        }
    }

    public sealed class Toast : Java.Lang.Object
    {
        private readonly string _text;

        private Toast(string text)
        {
            _text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
        }

        /// <summary>
        /// Only writes the text to the host log; the duration and the SetGravity arguments have no
        /// effect.
        /// </summary>
        public void Show()
        {
            HostLog.Write("Toast", _text);
        }
    }
}

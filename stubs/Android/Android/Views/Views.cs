// Stand-in for Mono.Android's Android.Views: views as plain objects (id, visibility, click listener,
// children), the layout inflater that makes them from a layout file, and the enums 002 names.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        CenterHorizontal = 1,
        Left = 3,
        Center = 17,
        Bottom = 80
    }

    [Flags]
    public enum SoftInput
    {
        AdjustPan = 0x20
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2
    }

    [Flags]
    public enum WindowManagerFlags
    {
        DismissKeyguard = 0x400000
    }

    public interface IViewParent
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action, float rawX, float rawY)
        {
            Action = action;
            RawX = rawX;
            RawY = rawY;
        }

        public MotionEventActions Action { get; }

        public float RawX { get; }

        public float RawY { get; }
    }

    public sealed class Window : Java.Lang.Object
    {
        /// <summary>
        /// The root of the window's views: the activity's content view.
        /// </summary>
        public View DecorView { get; internal set; }

        /// <summary>
        /// Only logs the flags; the window keeps none, so DismissKeyguard has no effect here,
        /// unlike on Android.
        /// </summary>
        public void AddFlags(WindowManagerFlags flags)
        {
            HostLog.Write("WindowManager", $"window flags {flags}");
        }
    }

    public class View : Java.Lang.Object
    {
        private IOnClickListener _listener;

        public View(Context context)
        {
            Context = context;
        }

        public event EventHandler Click;

        public Context Context { get; }

        public int Id { get; set; }

        public ViewStates Visibility { get; set; }

        public Drawable Background { get; set; }

        public IViewParent Parent { get; internal set; }

        public T FindViewById<T>(int id) where T : View
        {
            return FindViewTraversal(id) as T;
        }

        public void SetOnClickListener(IOnClickListener l)
        {
            _listener = l;
        }

        /// <summary>
        /// A tap on the view: its click listener and Click handlers run.
        /// </summary>
        public bool PerformClick()
        {
            if (_listener == null && Click == null)
            {
                return false;
            }

            _listener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        /// <summary>
        /// Always false: no touch listener or OnTouchEvent runs, unlike Android's View, which
        /// passes the event to them.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            return false;
        }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        public interface IOnClickListener
        {
            void OnClick(View v);
        }
    }

    public class ViewGroup : View, IViewParent
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index)
        {
            return _children[index];
        }

        /// <summary>
        /// Android throws IllegalStateException for a child that already has a parent; here it is
        /// added again and its Parent is replaced.
        /// </summary>
        public void AddView(View child)
        {
            child.Parent = this;
            _children.Add(child);
        }

        public void RemoveView(View view)
        {
            if (_children.Remove(view))
            {
                view.Parent = null;
            }
        }

        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
        }

        protected virtual bool DrawChild(Canvas canvas, View child, long drawingTime)
        {
            return false;
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }

            foreach (View child in _children)
            {
                View found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }

    public sealed class LayoutInflater : Java.Lang.Object
    {
        private static readonly XNamespace s_android = "http://schemas.android.com/apk/res/android";

        private LayoutInflater()
        {
        }

        /// <summary>
        /// Makes the views of a layout file: widgets by their element name, other elements as plain
        /// views or view groups, each with its id and text.
        /// </summary>
        internal static View Inflate(Context context, int layoutId)
        {
            string path = context.Resources.GetFile(layoutId) ?? throw new InvalidOperationException($"Resource ID #0x{layoutId:x} is no layout");
            return Create(context, XDocument.Load(path).Root);
        }

        private static View Create(Context context, XElement element)
        {
            // An element with no class of that name in Android.Widget here becomes a plain View,
            // or a ViewGroup when it has children; only android:id and android:text are read,
            // while Android's inflater applies the other attributes too.
            Type type = typeof(View).Assembly.GetType("Android.Widget." + element.Name.LocalName)
                ?? (element.HasElements ? typeof(ViewGroup) : typeof(View));
            var view = (View)Activator.CreateInstance(type, context);
            string id = (string)element.Attribute(s_android + "id");
            if (id != null)
            {
                view.Id = context.Resources.GetIdentifier(id.Substring(id.IndexOf('/') + 1), "id", context.PackageName);
            }

            if (view is TextView textView)
            {
                textView.Text = (string)element.Attribute(s_android + "text");
            }

            foreach (XElement child in element.Elements())
            {
                ((ViewGroup)view).AddView(Create(context, child));
            }

            return view;
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Search = 3
    }
}

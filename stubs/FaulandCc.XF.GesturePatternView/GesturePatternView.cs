// Stand-in for FaulandCc's GesturePatternView: a Xamarin.Forms pad of touch points on which a
// finger draws a pattern. The pattern is drawn from outside through DrawPattern; its value is the
// touched points' numbers (1 at the top left, counted row by row) joined with "-", for example
// "1-2-3-6-9", and goes out through the two-way bindable GesturePatternValue.
using System;
using System.Linq;
using Xamarin.Forms;

namespace FaulandCc.XF.GesturePatternView
{
    public class GesturePatternView : View
    {
        public static readonly BindableProperty GesturePatternValueProperty =
            BindableProperty.Create(nameof(GesturePatternValue), typeof(string), typeof(GesturePatternView), null, BindingMode.TwoWay);

        public static readonly BindableProperty HorizontalTouchPointsProperty =
            BindableProperty.Create(nameof(HorizontalTouchPoints), typeof(int), typeof(GesturePatternView), 3);

        public static readonly BindableProperty VerticalTouchPointsProperty =
            BindableProperty.Create(nameof(VerticalTouchPoints), typeof(int), typeof(GesturePatternView), 3);

        public static readonly BindableProperty TouchPointColorProperty =
            BindableProperty.Create(nameof(TouchPointColor), typeof(Color), typeof(GesturePatternView), Color.Default);

        public static readonly BindableProperty TouchPointHighlightColorProperty =
            BindableProperty.Create(nameof(TouchPointHighlightColor), typeof(Color), typeof(GesturePatternView), Color.Default);

        public static readonly BindableProperty LineDrawingColorProperty =
            BindableProperty.Create(nameof(LineDrawingColor), typeof(Color), typeof(GesturePatternView), Color.Default);

        public static readonly BindableProperty LineDrawnColorProperty =
            BindableProperty.Create(nameof(LineDrawnColor), typeof(Color), typeof(GesturePatternView), Color.Default);

        public string GesturePatternValue
        {
            get { return (string)GetValue(GesturePatternValueProperty); }
            set { SetValue(GesturePatternValueProperty, value); }
        }

        public int HorizontalTouchPoints
        {
            get { return (int)GetValue(HorizontalTouchPointsProperty); }
            set { SetValue(HorizontalTouchPointsProperty, value); }
        }

        public int VerticalTouchPoints
        {
            get { return (int)GetValue(VerticalTouchPointsProperty); }
            set { SetValue(VerticalTouchPointsProperty, value); }
        }

        public Color TouchPointColor
        {
            get { return (Color)GetValue(TouchPointColorProperty); }
            set { SetValue(TouchPointColorProperty, value); }
        }

        public Color TouchPointHighlightColor
        {
            get { return (Color)GetValue(TouchPointHighlightColorProperty); }
            set { SetValue(TouchPointHighlightColorProperty, value); }
        }

        public Color LineDrawingColor
        {
            get { return (Color)GetValue(LineDrawingColorProperty); }
            set { SetValue(LineDrawingColorProperty, value); }
        }

        public Color LineDrawnColor
        {
            get { return (Color)GetValue(LineDrawnColorProperty); }
            set { SetValue(LineDrawnColorProperty, value); }
        }

        /// <summary>
        /// The way in: a finger drawing through these touch points, in order. A point that is not
        /// on the pad throws.
        /// </summary>
        public void DrawPattern(params int[] touchPoints)
        {
            var count = HorizontalTouchPoints * VerticalTouchPoints;
            var outside = touchPoints.Where(p => p < 1 || p > count).ToArray();
            if (outside.Length > 0)
            {
                throw new ArgumentOutOfRangeException(nameof(touchPoints), $"The pad has the touch points 1 to {count}, not {string.Join(", ", outside)}.");
            }

            GesturePatternValue = string.Join("-", touchPoints);
        }

        /// <summary>
        /// Wipes the drawn pattern from the pad.
        /// </summary>
        public void Clear()
        {
            GesturePatternValue = null;
        }
    }
}

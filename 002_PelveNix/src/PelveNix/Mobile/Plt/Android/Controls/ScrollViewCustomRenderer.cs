/*
 * Scroll view renderer with the same touch rule as the list view renderer. On a press the parent
 * may not intercept. A drag whose horizontal travel exceeds vertical travel plus _verticalBias
 * lets the parent intercept, and the release always lets it again.
 */
using System;
using Android.Content;
using Android.Views;
using PelveNix.Mobile.Plt.Android.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace PelveNix.Mobile.Plt.Android.Controls
{
	public class ScrollViewCustomRenderer : ScrollViewRenderer
	{
		private float _startX;
		private float _startY;
		private readonly int _verticalBias = 100;

		public ScrollViewCustomRenderer(Context context)
			: base(context)
		{

		}

		public override bool DispatchTouchEvent(MotionEvent e)
		{
		    switch (e.Action)
		    {
		        case MotionEventActions.Down:
		            _startX = e.RawX;
		            _startY = e.RawY;
		            // Set on each press, so the parent cannot take over the gesture from its very
		            // start.
		            Parent.RequestDisallowInterceptTouchEvent(true);
		            break;

		        case MotionEventActions.Move:
		            if (Math.Abs(_startX - e.RawX) > _verticalBias + Math.Abs(_startY - e.RawY))
		            {
		                Parent.RequestDisallowInterceptTouchEvent(false);
		            }
		            break;

		        case MotionEventActions.Up:
		            Parent.RequestDisallowInterceptTouchEvent(false);
		            break;
		    }

		    return base.DispatchTouchEvent(e);
		}
	}
}

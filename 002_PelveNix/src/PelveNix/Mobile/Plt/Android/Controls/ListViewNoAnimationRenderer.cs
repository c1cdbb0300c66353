/*
 * List view renderer that keeps touch gestures for itself by default. A press stops the parent
 * from intercepting, and a mostly horizontal drag or the release hands interception back to the
 * parent.
 */
using System;
using Android.Content;
using Android.Views;
using PelveNix.Mobile.Plt.Android.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace PelveNix.Mobile.Plt.Android.Controls
{
	public class ListViewNoAnimationRenderer : ListViewRenderer
	{
		private float _startX;
		private float _startY;
		private readonly int _verticalBias = 100;

		public ListViewNoAnimationRenderer(Context context)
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
					Parent.RequestDisallowInterceptTouchEvent(true);
					break;

				case MotionEventActions.Move:
					// Horizontal travel must beat vertical travel by more than 100 raw pixels. A
					// drag from (0,0) to (150,30) releases the parent, since 150 > 130; a drag to
					// (120,30) does not.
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

/*
 * Label renderer that gives every TextView child the Font Awesome typeface from the app assets
 * just before that child is drawn, so the label's text renders in that font.
 */
using Android;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using PelveNix.Mobile.Plt.Android.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace PelveNix.Mobile.Plt.Android.Controls
{
	public class GestureTouchPointRenderer : LabelRenderer
	{
		readonly Context _context = null;

		public GestureTouchPointRenderer (Context context) : base (context)
		{
			_context = context;
		}

		protected override bool DrawChild (global::Android.Graphics.Canvas canvas, global::Android.Views.View child, long drawingTime)
		{
			var textView = child as TextView;
			if (textView != null)
			{
				// The asset manager comes from the context saved by the constructor.
				var font = Typeface.CreateFromAsset(_context.Assets,"fontawesome-webfont.ttf");
				textView.Typeface = font;
			}

			return base.DrawChild (canvas, child, drawingTime);
		}
	}
}

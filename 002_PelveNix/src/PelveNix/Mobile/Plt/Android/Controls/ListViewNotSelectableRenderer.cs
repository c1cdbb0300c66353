/*
 * List view renderer that hides the tap highlight and the scroll cache background by making both
 * transparent once the native list exists.
 */
using Android.Content;
using Android.Graphics;
using PelveNix.Mobile.Plt.Android.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace PelveNix.Mobile.Plt.Android.Controls
{
	class ListViewNotSelectableRenderer:ListViewRenderer
	{
		public ListViewNotSelectableRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
		{
			base.OnElementChanged(e);

			// Skipped when there is no native list to style.
			if (Control != null)
			{
				Control.SetSelector(global::Android.Resource.Color.Transparent);
				Control.CacheColorHint = global::Android.Graphics.Color.Transparent;
			}
		}
	}
}

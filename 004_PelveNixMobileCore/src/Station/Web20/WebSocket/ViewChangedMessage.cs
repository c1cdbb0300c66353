/*
 * Names the view that was switched to, with an optional dynamic view id that defaults to null.
 */
namespace PelveNix.Mobile.Core.Station.Web20.WebSocket
{
	public class ViewChangedMessage
	{
		public ViewId ViewId { get; set; }
		public string DynamicViewId { get; set; }

		public ViewChangedMessage(ViewId viewId, string dynamicViewId = null)
		{
			ViewId = viewId;
			DynamicViewId = dynamicViewId;
		}
	}
}

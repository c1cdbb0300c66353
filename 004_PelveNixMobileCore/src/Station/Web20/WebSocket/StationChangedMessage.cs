/*
 * Message carrying the changed station as a string.
 */
namespace PelveNix.Mobile.Core.Station.Web20.WebSocket
{
	public class StationChangedMessage
	{
		public string Station { get; set; }
	}
}

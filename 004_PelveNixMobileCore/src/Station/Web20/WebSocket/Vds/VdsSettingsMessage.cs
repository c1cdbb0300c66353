/*
 * Message that wraps one VdsSettings object, with the same shape as the set message.
 */
using PelveNix.Mobile.Core.Station.Web20.Models;

namespace PelveNix.Mobile.Core.Station.Web20.WebSocket.Vds
{
	public class VdsSettingsMessage
	{
		public VdsSettings Settings { get; set; }
	}
}

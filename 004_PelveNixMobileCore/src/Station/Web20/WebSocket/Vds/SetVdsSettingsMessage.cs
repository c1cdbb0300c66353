/*
 * Message that wraps one VdsSettings object.
 */
using PelveNix.Mobile.Core.Station.Web20.Models;

namespace PelveNix.Mobile.Core.Station.Web20.WebSocket.Vds
{
	public class SetVdsSettingsMessage
	{
		public VdsSettings Settings {get;set;}
	}
}

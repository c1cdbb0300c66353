/*
 * Holds a single flag that enables or disables automatic disconnect.
 */
namespace PelveNix.Mobile.Core.Station.Web20.Models
{
	public class VdsSettings
	{
		public bool AutoDisconnectEnabled { get; set; }
	}
}

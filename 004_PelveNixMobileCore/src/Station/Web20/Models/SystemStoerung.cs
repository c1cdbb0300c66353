/*
 * Holds a numbered fault entry with a text and an active flag.
 */
namespace PelveNix.Mobile.Core.Station.Web20.Models
{
	public class SystemStoerung : DaemonModelBase
	{
		public byte Nummer { get; set; }
		public string Text { get; set; }
		public bool Aktiv { get; set; }
	}
}

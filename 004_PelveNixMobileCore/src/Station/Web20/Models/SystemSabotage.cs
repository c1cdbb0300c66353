/*
 * Holds a numbered sabotage entry with a text and an active flag.
 */
namespace PelveNix.Mobile.Core.Station.Web20.Models
{
	public class SystemSabotage : DaemonModelBase
	{
		public byte Nummer { get; set; }
		public string Text { get; set; }
		public bool Aktiv { get; set; }
	}
}

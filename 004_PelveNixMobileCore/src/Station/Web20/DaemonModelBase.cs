/*
 * Holds a shared numbering base for daemon models and a log entry record. The log entry keeps
 * numeric identifiers next to their display texts.
 */
using System;

namespace PelveNix.Mobile.Core.Station.Web20
{
	/// <summary>
	/// The System* models in this namespace derive from this class and build their entity keys from
	/// StationNumber.
	/// </summary>
	public abstract class DaemonModelBase
	{
		public int PublicNumber { get; set; }
		public int StationNumber { get; set; }
	}

	public class LogEntry
	{
		public DateTime Timestamp { get; set; }
		public at.pelvenix.pharao.web20.Logging.EntryType EntryType { get; set; }
		public string Username { get; set; }
		public string Message { get; set; }
		public string Details { get; set; }

		/// <summary>
		/// Most numeric fields below have a Text* counterpart holding their display form;
		/// Anlagennummer has none.
		/// </summary>
		public int Anlagennummer{ get; set; }
		public int Kennung{ get; set; }
		public int Art{ get; set; }
		public int Nummer{ get; set; }
		public int SB{ get; set; }
		public int NummerIMT{ get; set; }
		public int NummerLeser{ get; set; }
		public string Text { get; set; }
		public string TextArt { get; set; }
		public string TextKennung { get; set; }
		public string TextNummer { get; set; }
		public string TextSB { get; set; }
		public string TextIMT { get; set; }
		public string TextLeser { get; set; }
	}
}

/*
 * Holds one received data set from a station: display lines, buzzer state, LED states,
 * per-character flash flags for the display, and an error number.
 */
using System.Collections.Generic;

namespace PelveNix.Mobile.Core.Station.Smart
{
    public class BCxxData
	{
		public string InternalStationId { get; set; }
		public string[] DisplayText { get; set; }
		public BuzzerStatus SignalBuzzer { get; set; }
		public List<LEDState> LedStates { get; set; }
		public bool[][] DisplayCharFlash { get; set; }
		public ErrorNr Error { get; set; }
	}
}

/*
 * Shared fields of command messages: the command id, station number, a key value and the selected
 * item numbers.
 */
using PelveNix.Mobile.Core.Station.Web20.Models;
using PelveNix.Mobile.Core.Station.Web20.WebSocket.Base;

namespace PelveNix.Mobile.Core.Station.Web20.WebSocket
{
	public abstract class CommandMessageBase : MessageBase
	{
		public CommandId CommandId { get; set; }
		public int StationNo { get; set; }
		public string KeyValue { get; set; }
		public int[] SelectedItems { get; set; }
	}
}

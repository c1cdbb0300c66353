/*
 * Command message that adds the command to execute as a string.
 */
using PelveNix.Mobile.Core.Station.Web20.Models;

namespace PelveNix.Mobile.Core.Station.Web20.WebSocket
{
	public class ExecuteCommandMessage : CommandMessageBase
	{
		public string Command { get; set; }
	}
}

/*
 * Command message that adds a list of commands to the shared fields.
 */
using System.Collections.Generic;
using PelveNix.Mobile.Core.Station.Web20.Models;

namespace PelveNix.Mobile.Core.Station.Web20.WebSocket
{
	public class CommandMessage : CommandMessageBase
	{
		public List<Command> Commands { get; set; }
	}
}

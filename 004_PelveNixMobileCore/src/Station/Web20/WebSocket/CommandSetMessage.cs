/*
 * Command message that carries lists of commands grouped under string keys.
 */
using System.Collections.Generic;
using PelveNix.Mobile.Core.Station.Web20.Models;

namespace PelveNix.Mobile.Core.Station.Web20.WebSocket
{
	public class CommandSetMessage : CommandMessageBase
	{
		public Dictionary<string, List<Command>> CommandSets { get; set; }
	}
}

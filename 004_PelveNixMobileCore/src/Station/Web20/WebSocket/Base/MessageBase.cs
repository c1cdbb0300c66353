/*
 * Base for socket messages, carrying an optional request id.
 */
using System;

namespace PelveNix.Mobile.Core.Station.Web20.WebSocket.Base
{
	public class MessageBase
	{
		public Guid? RequestId { get; set; }
	}
}

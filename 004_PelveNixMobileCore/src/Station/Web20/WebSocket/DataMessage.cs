/*
 * Carries string data items for one data id, flagged as a change set or as deleted.
 */
using System.Collections.Generic;

namespace PelveNix.Mobile.Core.Station.Web20.WebSocket
{
	public class DataMessage
	{
		public DataId DataId { get; set; }
		public List<string> Data { get; set; }
		public bool IsChangeSet { get; set; }
		public bool IsDeleted { get; set; }
	}
}

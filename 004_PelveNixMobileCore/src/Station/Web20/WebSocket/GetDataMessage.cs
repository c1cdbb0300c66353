/*
 * Names a data id together with the filter descriptors to apply to it.
 */
using System.Collections.Generic;

namespace PelveNix.Mobile.Core.Station.Web20.WebSocket
{
	public class GetDataMessage
	{
		public DataId DataId { get; set; }
		public List<FilterDescriptor> FilterDescriptors { get; set; }
	}
}

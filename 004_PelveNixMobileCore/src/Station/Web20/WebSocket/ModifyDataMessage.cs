/*
 * Carries modified and newly added settings for one data id, kept in separate lists.
 */
using System.Collections.Generic;
using PelveNix.Mobile.Core.Station.Web20.Models;

namespace PelveNix.Mobile.Core.Station.Web20.WebSocket
{
	public class ModifyDataMessage
	{
		public DataId DataId { get; set; }
		public List<Setting> ModifiedItems { get; set; }
		public List<Setting> NewItems { get; set; }
	}
}

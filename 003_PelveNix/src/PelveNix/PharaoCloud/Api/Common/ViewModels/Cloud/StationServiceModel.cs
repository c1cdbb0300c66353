/*
 * Station summary: id, name, online flag, nullable connection state, type code, last push and
 * plain messages, geo image, optional geo check with points, custom fields as a string dictionary,
 * and a compatibility station number.
 */
using System.Collections.Generic;

namespace PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud {
	public class StationServiceModel {
		public string StationId { get; set; }
		public string Name { get; set; }
		public bool IsOnline { get; set; }
		public bool? ConnectionState { get; set; }
		public string TypeCode { get; set; }
		public string LastPushMessage { get; set; }
		public string LastMessage { get; set; }
		public string GeoImageUrl { get; set; }
		public bool? GeoCheckEnabled { get; set; }
		public IEnumerable<BasicGeoposition> GeoPoints { get; set; }
		public Dictionary<string, string> CustomStationFields { get; set; }

		#region Compatibility

		public string StationNumber { get; set; }

		#endregion Compatibility
	}
}

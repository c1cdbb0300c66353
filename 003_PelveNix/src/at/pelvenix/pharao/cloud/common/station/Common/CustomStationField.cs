/*
 * Data-contract record that keys a custom field value by station and key, serialized under an
 * empty namespace. One key name is predefined as a constant.
 */
using System.Runtime.Serialization;

namespace at.pelvenix.pharao.cloud.common.station.Common {
	[DataContract(Name = "CustomStationField", Namespace = "")]
	public class CustomStationField {
		public const string STATION_FIELD_WEB20_UPLOAD_PORT = "UploadPort";

		[DataMember]
		public string StationId { get; set; }

		[DataMember]
		public string CustomFieldKey { get; set; }

		[DataMember]
		public string CustomFieldValue { get; set; }
	}
}

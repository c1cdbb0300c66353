/*
 * Push device record: owner name, device id, numeric type, name, channel URI and optional channel
 * expiry.
 */
using System;

namespace PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud {
	public class PushDeviceServiceModel {
		public string Username { get; set; }
		public string DeviceId { get; set; }
		public int DeviceType { get; set; }
		public string DeviceName { get; set; }
		public string ChannelUri { get; set; }
		public DateTime? ChannelExpirationTime { get; set; }
	}
}

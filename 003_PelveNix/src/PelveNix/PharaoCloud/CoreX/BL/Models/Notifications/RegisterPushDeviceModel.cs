/*
 * Push device registration input. Session token, device token, type and name carry Required, while
 * the channel URI, optional expiry and a second push token are optional.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PelveNix.PharaoCloud.CoreX.BL.Models.Notifications {
	public class RegisterPushDeviceModel {
		[Required]
		public Guid SessionToken { get; set; }

		[Required]
		public string DeviceToken { get; set; }

		[Required]
		public int DeviceType { get; set; }

		[Required]
		public string DeviceName { get; set; }

		public string ChannelUri { get; set; }

		public DateTime? ChannelExpirationTime { get; set; }

		public string PushToken2 { get; set; }
	}
}

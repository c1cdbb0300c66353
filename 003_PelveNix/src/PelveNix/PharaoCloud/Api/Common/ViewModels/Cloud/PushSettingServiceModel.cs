/*
 * Holds one user's notification settings for one station; only Username and StationId carry
 * Required validation. Alarm, fault, misc, maintenance, ISP-state, armed/disarmed and revision
 * events each get push, phone-call and text-to-speech flags and an email string. General push and
 * email flags, per-category email enable flags and sound strings sit beside these.
 */
using System.ComponentModel.DataAnnotations;

namespace PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud {
	public class PushSettingServiceModel {
		[Required]
		public string Username { get; set; }

		[Required]
		public string StationId { get; set; }

		public bool PushNotifications { get; set; }

		public bool PushAlarm { get; set; }

		public bool PushFault { get; set; }

		public bool PushMisc { get; set; }

		public bool PushRevision { get; set; }

		public bool EmailNotifications { get; set; }

		/// <summary>
		/// Email settings are strings. Six of them have a matching ...Enabled boolean further down,
		/// but maintenance has none.
		/// </summary>
		public string EmailAlarm { get; set; }

		public string EmailFault { get; set; }

		public string EmailMisc { get; set; }

		public string EmailArmedDisarmed { get; set; }

		public string EmailRevision { get; set; }

		public bool PushMaintenance { get; set; }

		public bool PushIspState { get; set; }

		public bool PushArmedDisarmed { get; set; }

		public string EmailIspState { get; set; }

		public string EmailMaintenance { get; set; }

		/// <summary>
		/// Sound strings exist for six categories, and armed/disarmed has no sound entry.
		/// </summary>
		public string SoundAlarm { get; set; }

		public string SoundFault { get; set; }

		public string SoundMaintenance { get; set; }

		public string SoundMisc { get; set; }

		public string SoundIspState { get; set; }

		public string SoundRevision { get; set; }

		public bool EmailAlarmEnabled { get; set; }

		public bool EmailFaultEnabled { get; set; }

		public bool EmailMiscEnabled { get; set; }

		public bool EmailIspStateEnabled { get; set; }

		public bool EmailArmedDisarmedEnabled { get; set; }

		public bool EmailRevisionEnabled { get; set; }

		public bool PhoneCallAlarm { get; set; }

		public bool PhoneCallFault { get; set; }

		public bool PhoneCallMisc { get; set; }

		public bool PhoneCallMaintenance { get; set; }

		public bool PhoneCallIspState { get; set; }

		public bool PhoneCallArmedDisarmed { get; set; }

		public bool PhoneCallRevision { get; set; }

		public bool TextToSpeechAlarm { get; set; }

		public bool TextToSpeechFault { get; set; }

		public bool TextToSpeechMisc { get; set; }

		public bool TextToSpeechMaintenance { get; set; }

		public bool TextToSpeechIspState { get; set; }

		public bool TextToSpeechArmedDisarmed { get; set; }

		public bool TextToSpeechRevision { get; set; }
	}
}

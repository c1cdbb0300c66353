/*
 * Flat record of one activity log entry: id, time, message type and text, user, station, optional
 * session Guid, station name, status, read flag and raw payload.
 */
using System;

namespace PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud {
	public class ActivityLogServiceModel {
		public int LogId { get; set; }

		public DateTime Timestamp { get; set; }

		public string MessageType { get; set; }

		public string Username { get; set; }

		public string StationId { get; set; }

		public string Message { get; set; }

		public Guid? SessionId { get; set; }

		public string StationName { get; set; }

		public string Status { get; set; }

		public bool IsRead { get; set; }

		public string Payload { get; set; }
	}
}

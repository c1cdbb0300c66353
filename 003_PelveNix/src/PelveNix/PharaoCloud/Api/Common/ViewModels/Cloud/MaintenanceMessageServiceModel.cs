/*
 * Maintenance notice record with id, title, text and last modification time.
 */
using System;

namespace PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud {
	public class MaintenanceMessageServiceModel {
		public int MaintenanceMessageId { get; set; }

		public string Title { get; set; }

		public string Message { get; set; }

		public DateTime ModifiedOn { get; set; }
	}
}

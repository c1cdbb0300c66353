/*
 * User profile summary: user name, gesture-login flag, title, first and last name, and an external
 * id.
 */
namespace PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud {
	public class UserInfoServiceModel {
		public string Username { get; set; }

		public bool HasGestureLogin { get; set; }

		public string Title { get; set; }

		public string FirstName { get; set; }

		public string Lastname { get; set; }

		public string ExternalId { get; set; }
	}
}

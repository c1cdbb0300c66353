/*
 * Tells the app whether it is deprecated, with two store links and two messages.
 */
namespace PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud {
	public class AppDeprecationInfoModel {
		public bool IsAppDeprecated { get; set; }
		public string AndroidStoreUrl { get; set; }
		public string IosStoreUrl { get; set; }
		public string MessageDE { get; set; }
		public string MessageEN { get; set; }
	}
}

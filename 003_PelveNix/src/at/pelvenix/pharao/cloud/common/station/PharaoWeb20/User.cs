using System;

namespace at.pelvenix.pharao.cloud.common.station.PharaoWeb20 {
	/// <summary>
	/// Account record as sent by the station in the layout message.
	/// </summary>
	public class User {
		public string Username { get; set; }

		public string Password { get; set; }
		public string PasswordSalt { get; set; }

		/// <summary> Guid of the role. </summary>
		public Guid RoleId { get; set; }

		/// <summary> Flag for a system user which is the administrator. </summary>
		public bool IsSystemUser { get; set; }

		/// <summary>
		/// Null when no mobile layout is assigned to the user.
		/// </summary>
		public Guid? MobileDeviceLayoutId { get; set; }

		/// <summary> Flag if only the own status are visible, no other stations and no datapoints  </summary>
		public bool IsPrivateUser { get; set; }

		/// <summary> Flag for a user is signing in to the cloud </summary>
		public bool IsCloudUser { get; set; }
	}
}

/*
 * Station connection models: the request requires StationId, and the response extends
 * ResultContract with a session Guid and a bearer token string.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PelveNix.Mobile.Cloud.Api.Contracts.Base;

namespace PelveNix.PharaoCloud.CoreX.BL.Models.Common {
	public class ConnectToStationModelRequest {
		[Required]
		public string StationId { get; set; }
	}

	public class ConnectToStationModelResponse : ResultContract {
		public Guid SessionToken { get; set; }

		public string BearerToken { get; set; }
	}
}

/*
 * Maps the token answer's snake_case and camelCase JSON names onto properties. ResultContract adds
 * the HTTP status and message.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using PelveNix.Mobile.Cloud.Api.Contracts.Base;

namespace PelveNix.Mobile.Cloud.Api.Contracts
{
    /// <summary>
    /// Answer of the token endpoint (OAuth password grant).
    /// </summary>
    public class AuthenticationResultContract : ResultContract
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("userName")]
        public string Username { get; set; }

        /// <summary>
        /// ExternalId and Features have no JsonProperty, so they bind by their own names.
        /// </summary>
        public string ExternalId { get; set; }

        public Dictionary<string, string> Features { get; set; }

        /// <summary>
        /// On a refused login these hold OAuth's error code and its text.
        /// </summary>
        [JsonProperty("error")]
        public string Error { get; set; }

        [JsonProperty("error_description")]
        public string ErrorDescription { get; set; }
    }
}

using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace PelveNix.Mobile.Cloud.Api.Communication
{
    /// <summary>
    /// HTTP client for one cloud address; carries the bearer token when one is held.
    /// </summary>
    public class ApiHttpClient : HttpClient
    {
        public ApiHttpClient(Uri baseAddress, string accessToken)
        {
            // Relative routes extend the address only when it ends with a slash.
            BaseAddress = baseAddress.AbsoluteUri.EndsWith("/") ? baseAddress : new Uri(baseAddress.AbsoluteUri + "/");

            if (!string.IsNullOrEmpty(accessToken))
                DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        }
    }
}

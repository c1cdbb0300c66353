using System.Net.Http;
using System.Threading.Tasks;

namespace PelveNix.Mobile.Cloud.Api.Communication
{
    public static class HttpContentExtensions
    {
        /// <summary>
        /// Reads the JSON body of the answer to the given request; an empty body gives the default value.
        /// </summary>
        public static Task<T> ReadAsAsync<T>(this HttpContent content, string requestUrl)
        {
            return content.ReadAsAsync<T>();
        }
    }
}

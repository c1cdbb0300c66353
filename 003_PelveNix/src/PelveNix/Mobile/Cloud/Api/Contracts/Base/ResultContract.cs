using System;
using System.Net;

namespace PelveNix.Mobile.Cloud.Api.Contracts.Base
{
    /// <summary>
    /// Common answer of the cloud: the HTTP status and the message that came with it.
    /// </summary>
    public class ResultContract
    {
        public bool Success => (int)StatusCode >= 200 && (int)StatusCode < 300;

        public HttpStatusCode StatusCode { get; set; }

        public string Message { get; set; }

        public string ExceptionMessage { get; set; }

        public Uri Location { get; set; }
    }

    public class GetResultContract<T> : ResultContract
    {
        public T Data { get; set; }
    }

    /// <summary>
    /// One page of an OData query: its items, the total count and the link to the next page.
    /// </summary>
    public class GetODataResultContract<T> : ResultContract
    {
        public T Items { get; set; }

        public int Count { get; set; }

        public string NextPageLink { get; set; }
    }
}

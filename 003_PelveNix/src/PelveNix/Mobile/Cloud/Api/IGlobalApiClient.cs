using System;

namespace PelveNix.Mobile.Cloud.Api
{
    public delegate void AuthenticationModeChanged(object sender, EventArgs e);

    /// <summary>
    /// A client of the cloud API.
    /// </summary>
    public interface IGlobalApiClient
    {
    }
}

/*
 * A field-less ResultContract for license information and a license key for renewal.
 */
using PelveNix.Mobile.Cloud.Api.Contracts.Base;

namespace PelveNix.Mobile.Cloud.Api.Models.License
{
    public class LicenseInformationDto : ResultContract
    {
    }

    public class RenewLicenseDto
    {
        public string LicenseKey { get; set; }
    }
}

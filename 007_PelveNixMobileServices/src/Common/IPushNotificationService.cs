/*
 * Declares async lookups of a device token and a VoIP token for a project id, the device name and
 * an expiration time, plus getting and setting the app badge count.
 */
using System;
using System.Threading.Tasks;

namespace PelveNix.Mobile.Services.Common
{
    public interface IPushNotificationService
    {
        Task<string> GetDeviceTokenAsync(string projectId);

        Task<string> GetDeviceVoipTokenAsync(string projectId);

        Task<string> GetDeviceNameAsync();

        Task<DateTime> GetExpirationTime();

        void SetApplicationBadgeCount(int count);

        int GetApplicationBadgeCount();
    }
}

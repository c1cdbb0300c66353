/*
 * Supplies device details for push registration: a stored token, a device name and a badge
 * counter. Most answers are fixed or local, and the badge count lives only in this instance's
 * memory.
 */
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Plugin.CurrentActivity;
using PelveNix.Mobile.Services.Common;
using System;
using System.Threading.Tasks;
using Android.Content.PM;
using Android.Content.Res;
using PelveNix.Mobile.Services.Cryptography;
using PelveNix.Mobile.Services.I18n;
using Xamarin.Essentials;

namespace PelveNix.Mobile.Plt.Android.Service.Common
{
    public class PushNotificationService : IPushNotificationService
    {
        private int _badgeCount;

        public Task<string> GetDeviceTokenAsync(string projectId)
        {
            // Reads the token from the app's private preferences file, named after the package;
            // the result is null if "registrationId" was never stored, and projectId is not read.
            return Task.Factory.StartNew(() =>
            {
                var context = Application.Context;
                var sharedPref = context.GetSharedPreferences(context.PackageName, FileCreationMode.Private);

                return sharedPref.GetString("registrationId", null);
            });
        }

        public Task<string> GetDeviceVoipTokenAsync(string projectId)
        {
            // There is no VoIP token here; callers always get an empty string.
            return Task.FromResult(string.Empty);
        }

        public Task<DateTime> GetExpirationTime()
        {
            return Task.Factory.StartNew(() =>
            {
                // Reports the current local time as the expiration.
                return DateTime.Now;
            });
        }

        public Task<string> GetDeviceNameAsync()
        {
            return Task.Factory.StartNew(() =>
           {
               try
               {
                   var bluetoothAdapter = BluetoothAdapter.DefaultAdapter;
                   // The Bluetooth adapter's name stands in for the device name.
                   return bluetoothAdapter.Name;
               }
               catch (Exception ex)
               {
                   // Any failure, such as no adapter being present, yields a fresh random GUID
                   // string, so repeated calls can differ.
                   return Guid.NewGuid().ToString();
               }
           });
        }

        public void SetApplicationBadgeCount(int count)
        {
            // Only stored in this field; nothing is pushed to the launcher.
            _badgeCount = count;
        }

        public int GetApplicationBadgeCount()
        {
            return _badgeCount;
        }
    }
}

/*
 * Exposes localized UI strings as bindable properties. Each getter reads the current value from
 * AppResources on every call, so no text is cached here. After a language switch, views only need
 * to read the properties again, and RefreshI18n makes them do that by raising a change
 * notification for every runtime property of the instance. Other view models can fetch a
 * registered instance from the IoC container to take text from it, as NotificationsViewModel does
 * for the read-all label.
 */
using System.Linq;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.Services;
using PelveNix.Mobile.Cloud.Api.Contracts.Base;
using PelveNix.Mobile.Core.Ui;
using PelveNix.Mobile.Core.ViewModel;
using PelveNix.Mobile.Services;
using PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud;
using Xamarin.Forms;
using ZenteTro.I18n;
using ZenteTro.ViewModels.Login;
using ZenteTro.Storage.Models;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using ZenteTro.Storage;
using ZenteTro.ViewModels.ActivityLog;
using System.Reflection;

namespace ZenteTro.ViewModels
{
    public class I18NStationViewModel : ViewModelBase
    {
        public string ReadAll
        {
            get => AppResources.ReadAll;
        }
        public string Devices
        {
            get => AppResources.Devices;
        }
        public string StationDetails
        {
            get => AppResources.StationDetails;
        }
        public string Sound
        {
            get => AppResources.Sound;
        }
        /// <summary>
        /// SettingsNotificationPageTitle and SettingsNotificationPage_Title return the same
        /// resource, as do the two hint title properties, so bindings that use either spelling show
        /// the same text.
        /// </summary>
        public string SettingsNotificationPageTitle
        {
            get => AppResources.SettingsNotificationPage_Title;
        }
        public string SettingsHintPageTitle
        {
            get => AppResources.SettingsHintPage_Title;
        }
        public string FurtherEntries
        {
            get => AppResources.FurtherEntries;
        }
        public string Logout
        {
            get => AppResources.Logout;
        }
        public string Useraccount
        {
            get => AppResources.Useraccount;
        }
        public string UserAndSecurity
        {
            get => AppResources.UserAndSecurity;
        }
        public string BackToStationList
        {
            get => AppResources.BackToStationList;
        }
        public string Hints
        {
            get => AppResources.Hints;
        }
        public string Settings
        {
            get => AppResources.Settings;
        }
        public string Location
        {
            get => AppResources.Location;
        }
        public string Events
        {
            get => AppResources.Events;
        }
        public string IsBusyText
        {
            get => AppResources.IsBusyText;
        }
        public string CurrentWeek
        {
            get => AppResources.CurrentWeek;
        }
        public string CurrentMonth
        {
            get => AppResources.CurrentMonth;
        }
        public string Custom
        {
            get => AppResources.Custom;
        }
        public string Today
        {
            get => AppResources.Today;
        }
        public string All
        {
            get => AppResources.All;
        }
        public string Alarm
        {
            get => AppResources.Alarm;
        }
        public string Fault
        {
            get => AppResources.Fault;
        }
        public string Misc
        {
            get => AppResources.Misc;
        }
        public string Revision
        {
            get => AppResources.Revision;
        }
        public string Others
        {
            get => AppResources.Others;
        }
        public string Back
        {
            get => AppResources.Back;
        }
        public string NotificationPage_Title
        {
            get => AppResources.NotificationPage_Title;
        }
        public string SettingsNotificationPage_Title
        {
            get => AppResources.SettingsNotificationPage_Title;
        }
        public string SettingsHintPage_Title
        {
            get => AppResources.SettingsHintPage_Title;
        }
        public string DeviceInformation
        {
            get => AppResources.DeviceInformation;
        }
        public I18NStationViewModel()
        {

        }

        public void RefreshI18n()
        {
            // GetType() means a derived class's properties are included too, and
            // GetRuntimeProperties is not limited to the text properties declared here.
            PropertyInfo[] properties = GetType().GetRuntimeProperties().ToArray();
            foreach (PropertyInfo property in properties)
            {
                // Each notification makes bound views call the getter again, which picks up the
                // string for the culture now in effect.
                OnPropertyChanged(property.Name);
            }
        }
    }
}

/*
 * Lets the user choose which server address the app talks to, from two fixed addresses plus one
 * custom entry, and stores that choice. The constructor restores the selection from the stored
 * live-connection record. A stored URL that matches a fixed address selects that entry, any other
 * stored URL is copied into the custom entry, and when nothing is stored the first fixed address
 * is selected. SaveConnection applies the selected URL to the API client and writes it back under
 * the same key the constructor reads.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.I18n;
using ZenteTro.Storage.Models;

using PelveNix.Mobile.Cloud;
using PelveNix.Mobile.Core.ViewModel;

using Xamarin.Forms;

namespace ZenteTro.ViewModels
{
    public class ConnectionSettingsViewModel : ViewModelBase
    {
        private AddressModel _selectedAddress;
        private string _message;

        public AddressModel SelectedAddress
        {
            get => _selectedAddress;
            set
            {
                if (_selectedAddress != value)
                {
                    _selectedAddress = value;
                    OnPropertyChanged();
                }
            }
        }
        public string Message
        {
            get => _message;
            set
            {
                if (_message != value)
                {
                    _message = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Filled once in the constructor with two fixed addresses and one custom entry whose URL
        /// starts out null.
        /// </summary>
        public ObservableCollection<AddressModel> AvailableAddresses { get; }

        public ConnectionSettingsViewModel(string message)
        {
            Message = message;
            AvailableAddresses = new ObservableCollection<AddressModel>
            {
                new AddressModel(AppResources.Con_Talratix, "https://portal-a.example", false),
                new AddressModel(AppResources.Con_Miderel, "https://remote-b.example", false),
                new AddressModel(AppResources.Con_Custom, null, true)
            };

            // The live-connection id, as a string, is the primary key that SaveConnection writes,
            // so the two places must use the same id.
            var previousConnection = App.Database.AppConnections.GetByPk(AppConnectionId.LiveConnection.ToString());
            if (previousConnection != null)
            {
                var availableAddress =
                    AvailableAddresses.FirstOrDefault(a => a.Url == previousConnection.Value);
                if (availableAddress != null)
                {
                    SelectedAddress = availableAddress;
                    // Returning here leaves the custom entry's URL untouched when the stored
                    // address is one of the fixed ones.
                    return;
                }

                // The custom entry is the only one created with showInput true, so this lookup
                // finds it; its URL is replaced by the stored value.
                var customAddress = AvailableAddresses.FirstOrDefault(a => a.ShowInput);
                customAddress.Url = previousConnection.Value;
                SelectedAddress = customAddress;
            }
            else
            {
                // With no stored record, the first fixed address is chosen by matching its URL.
                var talratixAddress = AvailableAddresses.FirstOrDefault(a => a.Url == "https://portal-a.example");
                SelectedAddress = talratixAddress;
            }
        }

        public void SaveConnection()
        {
            var connection = new AppConnection()
            {
                Id = AppConnectionId.LiveConnection.ToString(),
                Value = SelectedAddress.Url            
            };
            // The API client and the stored record receive the same URL, so the next start
            // restores the address now in use.
            App.Api.ApiAddress = SelectedAddress.Url;
            App.Database.AppConnections.Save(connection);
        }

        public class AddressModel
        {
            public bool ShowInput { get; }
            public string Name { get; }

            public string Url { get; set; }
            /// <summary>
            /// True only for an absolute URI with an http or https scheme; the custom entry's
            /// initial null URL fails TryCreate and gives false.
            /// </summary>
            public bool IsValidUrl
            {
                get
                {
                    Uri uriResult;
                    return Uri.TryCreate(Url, UriKind.Absolute, out uriResult)
                           && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
                }
            }

            public AddressModel(string name, string url, bool showInput = false)
            {
                Name = name;
                Url = url;
                ShowInput = showInput;
            }

            /// <summary>
            /// Returns the display name, so controls that render items through ToString show the
            /// localized label rather than the type name.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }
    }
}

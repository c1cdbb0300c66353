/*
 * Lists push devices from the API and deletes them. LoadPushDevices replaces the contents of
 * Devices with the server's list. Delete removes one device on the server and then awaits a reload
 * of the list.
 */
using ZenteTro.I18n;
using PelveNix.Mobile.Core.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace ZenteTro.ViewModels.Device
{
    public class DevicesViewModel : ViewModelBase
    {

        private ObservableCollection<DeviceViewModel> _devices = new ObservableCollection<DeviceViewModel>();
        public ObservableCollection<DeviceViewModel> Devices => _devices;

        private DeviceViewModel _selectedDevice;
        public DeviceViewModel SelectedDevice
        {
            get
            {
                return _selectedDevice;
            }
            set
            {
                if (_selectedDevice != value)
                {
                    _selectedDevice = value;
                    OnPropertyChanged();
                }
            }
        }

        public DevicesViewModel()
        {
        }

        public async Task LoadPushDevices()
        {
            try
            {
                IsBusy = true;
                IsBusyText = AppResources.IsBusyText;

                var result = await App.Api.GetPushDevices();
                if (!result.Success)
                {
                    throw new Exception(result.Message);
                }

                // Cleared only after the request has succeeded, so on failure the previous entries
                // stay in Devices.
                Devices.Clear();
                foreach (var device in result.Data)
                {
                   Devices.Add(new DeviceViewModel(device));
                }
            
            }
            catch (Exception ex)
            {
                ShowErrorDialog(ex.Message, PelveNix.Mobile.I18n.AppResources.Error, null);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// async void, so the caller cannot await it or see its errors; any failure is shown in a
        /// dialog here.
        /// </summary>
        public async void Delete(DeviceViewModel device)
        {
            try
            {
                IsBusy = true;
                IsBusyText = AppResources.IsBusyText;

                var result = await App.Api.DeletePushDevice(device.Model);
                if (!result.Success)
                {
                    throw new Exception(result.Message);
                }

                //Reload Page
                await LoadPushDevices();
            }
            catch (Exception ex)
            {
                // LoadPushDevices catches its own failures and clears IsBusy itself, so this catch
                // sees delete errors. The finally below still clears IsBusy when the delete fails.
                ShowErrorDialog(ex.Message, PelveNix.Mobile.I18n.AppResources.Error, null);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }

    /// <summary>
    /// Wraps one push device record. DeviceName and DeviceId read and write the model and notify
    /// only on change.
    /// </summary>
    public class DeviceViewModel : ViewModelBase<PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud.PushDeviceServiceModel>
    {

        public DeviceViewModel(PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud.PushDeviceServiceModel model) : base(model)
        {
        }

        public string DeviceName
        {
            get
            {
                return Model.DeviceName;
            }
            set
            {
                if (Model.DeviceName != value)
                {
                    Model.DeviceName = value;
                    OnPropertyChanged();
                }
            }
        }

        public string DeviceId
        {
            get
            {
                return Model.DeviceId;
            }
            set
            {
                if (Model.DeviceId != value)
                {
                    Model.DeviceId = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}

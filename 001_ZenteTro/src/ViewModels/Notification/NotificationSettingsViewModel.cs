/*
 * View model for one station's notification settings. It loads the settings from the API into
 * Model, builds the email rows and the sound choices from them, and saves back every change a
 * bound property makes. Each setter writes into Model and calls SaveSettings with a save group.
 * SaveSettings fetches the server settings again, copies only that group over them and sends them
 * back. The list of sounds is fixed in the constructor, and each reason's sound is matched to it
 * by file path. IsLoading keeps the assignments made during loading from triggering saves, and a
 * semaphore lets only one save run at a time.
 */
using ZenteTro.I18n;
using PelveNix.Mobile.Core.ViewModel;
using PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;

namespace ZenteTro.ViewModels.Notification
{
    public class NotificationSettingsViewModel : ViewModelBase<PushSettingServiceModel>
    {
        /// <summary>
        /// Filled by LoadSettings with one row for each email reason. SaveSettings reads the
        /// addresses and enabled flags back from these rows, not from Model.
        /// </summary>
        private ObservableCollection<NotificationEmailSettingViewModel> _emailSettings = new ObservableCollection<NotificationEmailSettingViewModel>();
        private NotificationEmailSettingViewModel _selectedEmailSetting;
        private NotificationEmailSettingViewModel _selectedPushSetting;
        /// <summary>
        /// An initial count of 1 admits one save at a time; later saves wait for it and then read
        /// what it stored.
        /// </summary>
        private readonly SemaphoreSlim _saveSemaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Choices for the alarm and fault pickers; each read returns a new array.
        /// </summary>
        public EPushType[] PushTypes
        {
            get
            {
                return new EPushType[] { EPushType.None, EPushType.Push, EPushType.Call };
            }
        }

        public string StationId
        {
            get
            {
                return _stationId;
            }
            set
            {
                if (_stationId != value)
                {
                    _stationId = value;
                    OnPropertyChanged("StationId");
                }
            }
        }

        /// <summary>
        /// The sound entries have to exist before LoadSettings runs, because loading picks the
        /// selected sounds from this list. LoadSettings is async void and sets IsLoading before its
        /// first await, so loading is already flagged when the constructor returns.
        /// </summary>
        public NotificationSettingsViewModel(string stationId)
        {
            StationId = stationId;
            // The 'none' entry has a null file path, so a null sound stored in Model matches it
            // during loading.
            Sounds.Add(new SoundViewModel(AppResources.SoundNone, null));
            Sounds.Add(new SoundViewModel(AppResources.SoundWoopWoop, PushNotificationSounds.WoopWoop));
            Sounds.Add(new SoundViewModel(AppResources.SoundAlarm, PushNotificationSounds.Alarm));
            Sounds.Add(new SoundViewModel(AppResources.SoundFoghorn, PushNotificationSounds.Foghorn));
            Sounds.Add(new SoundViewModel(AppResources.SoundHouseFireAlert, PushNotificationSounds.HouseFireAlert));
            Sounds.Add(new SoundViewModel(AppResources.SoundIndustrialAlert, PushNotificationSounds.IndustrialAlert));
            Sounds.Add(new SoundViewModel(AppResources.SoundIntruderAlert, PushNotificationSounds.IntruderAlert));
            Sounds.Add(new SoundViewModel(AppResources.SoundPager, PushNotificationSounds.Pager));
            Sounds.Add(new SoundViewModel(AppResources.SoundSmokeAlert, PushNotificationSounds.SmokeAlert));
            Sounds.Add(new SoundViewModel(AppResources.SoundStoreDoorChime, PushNotificationSounds.StoreDoorChime));
            Sounds.Add(new SoundViewModel(AppResources.SoundStrangeAlarm, PushNotificationSounds.StrangeAlarm));
            LoadSettings();
        }

        public async void LoadSettings()
        {
            try
            {
                IsLoading = true;
                // A failed result becomes an exception so that it ends in the error dialog, and
                // the rest of the loading is skipped.
                var result = await App.Api.GetPushSettingsAsync(StationId); if (!result.Success) throw new Exception(result.Message);
                Model = result.Data;
                
                EmailSettings.Clear();
                // Each row gets its reason, caption, stored addresses and enabled flag. The last
                // argument is !EmailNotifications, the same value the EmailNotifications setter
                // later writes to IsLocked on every row.
                EmailSettings.Add(new NotificationEmailSettingViewModel(NotificationReason.Alarm, AppResources.Alarm, result.Data.EmailAlarm, Model.EmailAlarmEnabled, !Model.EmailNotifications));
                EmailSettings.Add(new NotificationEmailSettingViewModel(NotificationReason.Fault, AppResources.Fault, result.Data.EmailFault, Model.EmailFaultEnabled, !Model.EmailNotifications));
                EmailSettings.Add(new NotificationEmailSettingViewModel(NotificationReason.IspState, AppResources.IspState, result.Data.EmailIspState, Model.EmailIspStateEnabled, !Model.EmailNotifications));
                EmailSettings.Add(new NotificationEmailSettingViewModel(NotificationReason.Misc, AppResources.Misc, result.Data.EmailMisc, Model.EmailMiscEnabled, !Model.EmailNotifications));
                EmailSettings.Add(new NotificationEmailSettingViewModel(NotificationReason.Revision, AppResources.Revision, result.Data.EmailRevision, Model.EmailRevisionEnabled, !Model.EmailNotifications));


                // A stored path that matches no entry gives null. The Sounds save skips a null
                // sound, so the server keeps its value for that reason.
                SoundAlarm = Sounds.FirstOrDefault(p => p.FilePath == Model.SoundAlarm);
                SoundFault = Sounds.FirstOrDefault(p => p.FilePath == Model.SoundFault);
                SoundIspState = Sounds.FirstOrDefault(p => p.FilePath == Model.SoundIspState);
                SoundMaintenance = Sounds.FirstOrDefault(p => p.FilePath == Model.SoundMaintenance);
                SoundMisc = Sounds.FirstOrDefault(p => p.FilePath == Model.SoundMisc);
                SoundRevision = Sounds.FirstOrDefault(p => p.FilePath == Model.SoundRevision);
            }
            catch (Exception x)
            {
                ShowErrorDialog(x.Message, PelveNix.Mobile.I18n.AppResources.Error);
            }
            finally
            {
                // IsLoading becomes false only after all six sound assignments, so those
                // assignments don't start saves even though their setters call SaveSettings.
                IsLoading = false;
            }
        }

        public enum NotificationReason { Alarm, Fault, IspState, Misc, Maintenance, Revision }
        /// <summary>
        /// Groups of fields that SaveSettings copies; each setter names the group it belongs to.
        /// </summary>
        public enum SaveMode { Maintenance, Emails, PushNotifications, Sounds }

        /// <summary>
        /// Reads the current server settings again and overwrites only the fields of the chosen
        /// group, so fields outside that group keep the server's values. Saves run one after the
        /// other, so each reads what the one before wrote.
        /// </summary>
        public async void SaveSettings(SaveMode saveMode)
        {
            // While loading, a save request is dropped, not queued.
            if (IsLoading) return;

            // The wait is asynchronous, so the UI thread is not blocked while an earlier save is
            // still running.
            await _saveSemaphore.WaitAsync();
            try
            {
                // Lade das letzte Model, dass vom System zurückgegeben wird
                var resultStationPresetting = await App.Api.GetPushSettingsAsync(StationId);
                if (!resultStationPresetting.Success) throw new Exception(resultStationPresetting.Message);
                var stationPresetting = resultStationPresetting.Data;

                // Bearbeite entsprechend des EInstellungstyps
                switch (saveMode)
                {
                    // Addresses and flags come from the row view models, so unsaved edits in the
                    // rows are included. A reason without a row gives null addresses and false.
                    case SaveMode.Emails:
                        stationPresetting.EmailMisc = GetEmails(NotificationReason.Misc);
                        stationPresetting.EmailMiscEnabled = IsEmailActive(NotificationReason.Misc);
                        stationPresetting.EmailAlarm = GetEmails(NotificationReason.Alarm);
                        stationPresetting.EmailAlarmEnabled = IsEmailActive(NotificationReason.Alarm);
                        stationPresetting.EmailFault = GetEmails(NotificationReason.Fault);
                        stationPresetting.EmailFaultEnabled = IsEmailActive(NotificationReason.Fault);
                        stationPresetting.EmailIspState = GetEmails(NotificationReason.IspState);
                        stationPresetting.EmailIspStateEnabled = IsEmailActive(NotificationReason.IspState);
                        stationPresetting.EmailRevision = GetEmails(NotificationReason.Revision);
                        stationPresetting.EmailRevisionEnabled = IsEmailActive(NotificationReason.Revision);
                        stationPresetting.EmailNotifications = Model.EmailNotifications;
                        break;
                    // Only the push flag and the addresses for maintenance are copied; the
                    // maintenance sound belongs to the Sounds group.
                    case SaveMode.Maintenance:
                        stationPresetting.PushMaintenance = Model.PushMaintenance;
                        stationPresetting.EmailMaintenance = Model.EmailMaintenance;
                        break;
                    // The PushAlarm and PushFault setters each change two Model fields, and this
                    // group copies both. Example: switching alarms to Call saves PushAlarm and
                    // PhoneCallAlarm as true together.
                    case SaveMode.PushNotifications:
                        stationPresetting.PushAlarm = Model.PushAlarm;
                        stationPresetting.PushFault = Model.PushFault;
                        stationPresetting.PushMisc = Model.PushMisc;
                        stationPresetting.PushIspState = Model.PushIspState;
                        stationPresetting.PushNotifications = Model.PushNotifications;
                        stationPresetting.PushRevision = Model.PushRevision;
                        stationPresetting.PhoneCallAlarm = Model.PhoneCallAlarm;
                        stationPresetting.PhoneCallFault = Model.PhoneCallFault;
                        break;
                    // Example: if SoundAlarm is the 'none' entry, its null FilePath is written and
                    // the alarm sound is cleared; if SoundAlarm itself is null, the server's value
                    // stays.
                    case SaveMode.Sounds:
                        if (SoundAlarm != null) stationPresetting.SoundAlarm = SoundAlarm.FilePath;
                        if (SoundFault != null) stationPresetting.SoundFault = SoundFault.FilePath;
                        if (SoundIspState != null) stationPresetting.SoundIspState = SoundIspState.FilePath;
                        if (SoundMaintenance != null) stationPresetting.SoundMaintenance = SoundMaintenance.FilePath;
                        if (SoundMisc != null) stationPresetting.SoundMisc = SoundMisc.FilePath;
                        if (SoundRevision != null) stationPresetting.SoundRevision = SoundRevision.FilePath;
                        break;
                }

                // Persist
                var resultSave = await App.Api.SavePushSettingsAsync(StationId, stationPresetting);
                if (!resultSave.Success) throw new Exception(resultSave.Message);
                // The selected row's SaveEmails flag is reset only after a successful save; a
                // failed save throws before this line and leaves the flag set.
                if (SelectedEmailSetting != null)
                    SelectedEmailSetting.SaveEmails = false;
            }
            catch (Exception x)
            {
                ShowErrorDialog(x.Message, PelveNix.Mobile.I18n.AppResources.Error);
            }
            finally
            {
                // Released in finally, so a failed save cannot block every later one.
                _saveSemaphore.Release();
            }
        }

        private string GetEmails(NotificationReason notificationReason)
        {
            // Null when no row exists for the reason; otherwise the value the row's GetEmails
            // returns.
            return EmailSettings.FirstOrDefault(model => model.IdNotificationReason == notificationReason)?.GetEmails();
        }

        private bool IsEmailActive(NotificationReason notificationReason)
        {
            var item = EmailSettings.FirstOrDefault(model => model.IdNotificationReason == notificationReason);
            // False when no row exists for the reason.
            return item != null && item.IsEnabled;
        }

        public ObservableCollection<NotificationEmailSettingViewModel> EmailSettings
        {
            get
            {
                return _emailSettings;
            }
        }

        public bool EmailNotifications
        {
            get
            {
                return Model.EmailNotifications;
            }
            set
            {
                if (Model.EmailNotifications != value)
                {
                    Model.EmailNotifications = value;
                    OnPropertyChanged("EmailNotifications");
                    // The save is started but not awaited, and the rows are locked or unlocked
                    // while it runs. Turning email notifications off locks every row, and turning
                    // them on unlocks them.
                    SaveSettings(SaveMode.Emails);
                    foreach (var setting in EmailSettings) setting.IsLocked = !value;
                }
            }
        }

        public bool PushMaintenance
        {
            get
            {
                return Model.PushMaintenance;
            }
            set
            {
                if (Model.PushMaintenance != value)
                {
                    Model.PushMaintenance = value;
                    OnPropertyChanged("PushMaintenance");
                    SaveSettings(SaveMode.Maintenance);
                }
            }
        }

        /// <summary>
        /// Two Model flags map to three states. PushAlarm false gives None whatever PhoneCallAlarm
        /// holds, true with PhoneCallAlarm gives Call, and true alone gives Push.
        /// </summary>
        public EPushType PushAlarm
        {
            get
            {
                if (Model.PushAlarm)
                {
                    if (Model.PhoneCallAlarm) { return EPushType.Call; }
                    else { return EPushType.Push; }
                }
                return EPushType.None;
            }
            // Unlike the bool setters, there is no equality check, so choosing the same value
            // again still saves. Example: Call sets both flags true, Push sets only PushAlarm
            // true, and None sets both false.
            set
            {
                Model.PushAlarm = value == EPushType.Push || value == EPushType.Call;
                Model.PhoneCallAlarm = value == EPushType.Call;
                OnPropertyChanged("PushAlarm");
                SaveSettings(SaveMode.PushNotifications);
            }
        }

        /// <summary>
        /// Same three-state mapping as PushAlarm, over PushFault and PhoneCallFault.
        /// </summary>
        public EPushType PushFault
        {
            get
            {
                if (Model.PushFault)
                {
                    if (Model.PhoneCallFault) { return EPushType.Call; }
                    else { return EPushType.Push; }
                }
                return EPushType.None;
            }
            set
            {
                Model.PushFault = value == EPushType.Push || value == EPushType.Call;
                Model.PhoneCallFault = value == EPushType.Call;
                OnPropertyChanged("PushFault");
                SaveSettings(SaveMode.PushNotifications);
            }
        }

        public bool PushIspState
        {
            get
            {
                return Model.PushIspState;
            }
            set
            {
                if (Model.PushIspState != value)
                {
                    Model.PushIspState = value;
                    OnPropertyChanged("PushIspState");
                    // Part of the PushNotifications group, so this save also sends the other push
                    // and phone-call flags currently held in Model.
                    SaveSettings(SaveMode.PushNotifications);
                }
            }
        }


        public bool PushRevision
        {
            get
            {
                return Model.PushRevision;
            }
            set
            {
                if (Model.PushRevision != value)
                {
                    Model.PushRevision = value;
                    OnPropertyChanged("PushRevision");
                    SaveSettings(SaveMode.PushNotifications);
                }
            }
        }

        public bool PushMisc
        {
            get
            {
                return Model.PushMisc;
            }
            set
            {
                if (Model.PushMisc != value)
                {
                    Model.PushMisc = value;
                    OnPropertyChanged("PushMisc");
                    SaveSettings(SaveMode.PushNotifications);
                }
            }
        }

        public bool PushNotifications
        {
            get
            {
                return Model.PushNotifications;
            }
            set
            {
                if (Model.PushNotifications != value)
                {
                    Model.PushNotifications = value;
                    OnPropertyChanged("PushNotifications");
                    SaveSettings(SaveMode.PushNotifications);
                }
            }
        }

        #region ObservableCollection<SoundViewModel> _sounds
        /// <summary>
        /// The same collection is reachable through this field and through the read-only Sounds
        /// property.
        /// </summary>
        public ObservableCollection<SoundViewModel> _sounds = new ObservableCollection<SoundViewModel>();
        public ObservableCollection<SoundViewModel> Sounds
        {
            get
            {
                return _sounds;
            }
        }

        public SoundViewModel SoundIspState
        {
            get
            {
                return _soundIspState;
            }
            set
            {
                if (_soundIspState != value)
                {
                    _soundIspState = value;
                    // SetIsSelected clears every other entry, so after any of the six sounds
                    // changes, only that sound is marked in Sounds, although each reason keeps its
                    // own choice.
                    SetIsSelected(_soundIspState);
                    OnPropertyChanged("SoundIspState");
                    SaveSettings(SaveMode.Sounds);
                }
            }
        }

        public SoundViewModel SoundMaintenance
        {
            get
            {
                return _soundMaintenance;
            }
            set
            {
                if (_soundMaintenance != value)
                {
                    _soundMaintenance = value;
                    SetIsSelected(_soundMaintenance);
                    OnPropertyChanged("SoundMaintenance");
                    SaveSettings(SaveMode.Sounds);
                }
            }
        }

        public SoundViewModel SoundMisc
        {
            get
            {
                return _soundMisc;
            }
            set
            {
                if (_soundMisc != value)
                {
                    _soundMisc = value;
                    SetIsSelected(_soundMisc);
                    OnPropertyChanged("SoundMisc");
                    SaveSettings(SaveMode.Sounds);
                }
            }
        }

        public SoundViewModel SoundFault
        {
            get
            {
                return _soundFault;
            }
            set
            {
                if (_soundFault != value)
                {
                    _soundFault = value;
                    SetIsSelected(_soundFault);
                    OnPropertyChanged("SoundFault");
                    SaveSettings(SaveMode.Sounds);
                }
            }
        }

        public SoundViewModel SoundAlarm
        {
            get
            {
                return _soundAlarm;
            }
            set
            {
                if (_soundAlarm != value)
                {
                    _soundAlarm = value;
                    SetIsSelected(_soundAlarm);
                    OnPropertyChanged("SoundAlarm");
                    SaveSettings(SaveMode.Sounds);
                }
            }
        }

        public SoundViewModel SoundRevision
        {
            get
            {
                return _soundRevision;
            }
            set
            {
                if (_soundRevision != value)
                {
                    _soundRevision = value;
                    SetIsSelected(_soundRevision);
                    OnPropertyChanged("SoundRevision");
                    SaveSettings(SaveMode.Sounds);
                }
            }
        }

        /// <summary>
        /// Clears the mark on every entry and then marks the given one; passing null leaves every
        /// entry unmarked.
        /// </summary>
        public void SetIsSelected(SoundViewModel selected)
        {
            foreach (var item in Sounds)
            {
                item.IsSelected = false;
            }
            if (selected != null)
                selected.IsSelected = true;
        }

        #endregion

        private string _stationId;
        private SoundViewModel _soundAlarm;
        private SoundViewModel _soundFault;
        private SoundViewModel _soundMisc;
        private SoundViewModel _soundMaintenance;
        private SoundViewModel _soundIspState;
        private SoundViewModel _soundRevision;

        /// <summary>
        /// Changes only Model. No save group copies Username, so SaveSettings never sends it.
        /// </summary>
        public string Username
        {
            get { return Model.Username; }
            set
            {
                if (Model.Username != value)
                {
                    Model.Username = value;
                    OnPropertyChanged("Username");
                }
            }
        }
        /// <summary>
        /// The row whose SaveEmails flag SaveSettings resets after a successful save.
        /// </summary>
        public NotificationEmailSettingViewModel SelectedEmailSetting
        {
            get
            {
                return _selectedEmailSetting;
            }
            set
            {
                if (_selectedEmailSetting != value)
                {
                    _selectedEmailSetting = value;
                    OnPropertyChanged("SelectedEmailSetting");
                }
            }
        }

        /// <summary>
        /// Only stored and announced to the view; no code in this class reads it.
        /// </summary>
        public NotificationEmailSettingViewModel SelectedPushSetting
        {
            get
            {
                return _selectedPushSetting;
            }
            set
            {
                if (_selectedPushSetting != value)
                {
                    _selectedPushSetting = value;
                    OnPropertyChanged("SelectedPushSetting");
                }
            }
        }

        /// <summary>
        /// Written to Model without saving. The next Maintenance save, started by PushMaintenance,
        /// copies it, because that group includes EmailMaintenance.
        /// </summary>
        public string EmailMaintenance
        {
            get { return Model.EmailMaintenance; }
            set
            {
                if (Model.EmailMaintenance != value)
                {
                    Model.EmailMaintenance = value;
                    OnPropertyChanged("EmailMaintenance");
                }
            }
        }
    }
}

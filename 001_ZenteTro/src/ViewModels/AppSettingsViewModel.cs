/*
 * Holds the saved login username and password, reading them from the app settings table on
 * construction and writing them back when SaveAppSettings is called. Each row is keyed by its
 * AppSettingId name. The password is stored encrypted and decrypted only in memory. The two
 * AppSetting fields cache the rows loaded at startup so that a save updates them, and an emptied
 * value deletes its row instead of being stored.
 */
using ZenteTro.Storage.Models;
using PelveNix.Mobile.Core.ViewModel;

namespace ZenteTro.ViewModels {
    public class AppSettingsViewModel : ViewModelBase {
        private string _savedLoginUsername;
        private string _savedLoginPassword;

        private AppSetting _settingSavedLoginUsername;
        private AppSetting _settingSavedLoginPassword;

        public string SavedLoginUsername {
            get {
                return _savedLoginUsername;
            }
            set {
                // Raises PropertyChanged only on a real change, so setting the same value twice
                // notifies once.
                if (_savedLoginUsername != value) {
                    _savedLoginUsername = value;
                    OnPropertyChanged(nameof(SavedLoginUsername));
                }
            }
        }

        public string SavedLoginPassword {
            get {
                return _savedLoginPassword;
            }
            set {
                if (_savedLoginPassword != value) {
                    _savedLoginPassword = value;
                    OnPropertyChanged(nameof(SavedLoginPassword));
                }
            }
        }

        public AppSettingsViewModel() {
            LoadAppSettings();
        }

        private void LoadAppSettings() {
            _settingSavedLoginUsername = LoadAppSetting(AppSettingId.SavedLoginUsername, string.Empty);
            if (_settingSavedLoginUsername != null)
                SavedLoginUsername = _settingSavedLoginUsername.Value;

            _settingSavedLoginPassword = LoadAppSetting(AppSettingId.SavedLoginPassword, string.Empty);
            if (_settingSavedLoginPassword != null)
                SavedLoginPassword = App.Decrypt(_settingSavedLoginPassword.Value);
        }

        private AppSetting LoadAppSetting(AppSettingId id, string defaultValue) {
            // Rows are keyed by the enum member's name, for example SavedLoginPassword, not by its
            // numeric value.
            AppSetting appSetting = App.Database.AppSettings.GetByPk(id.ToString());
            if (appSetting == null)
                appSetting = new AppSetting { Id = id.ToString(), Value = defaultValue };

            return appSetting;
        }

        public void SaveAppSettings() {
            if (!string.IsNullOrEmpty(SavedLoginUsername)) {
                SaveAppSetting(AppSettingId.SavedLoginUsername, _settingSavedLoginUsername, SavedLoginUsername);
            }
            else {
                // An emptied username is deleted from the table rather than saved as an empty
                // string.
                var appSettingLoginUsername = App.Database.AppSettings.GetByPk(AppSettingId.SavedLoginUsername.ToString());
                if (appSettingLoginUsername != null) {
                    App.Database.AppSettings.Delete(appSettingLoginUsername);
                }
            }

            if (!string.IsNullOrEmpty(SavedLoginPassword)) {
                SaveAppSetting(AppSettingId.SavedLoginPassword, _settingSavedLoginPassword, SavedLoginPassword, true);
            }
            else {
                var appSettingLoginPassword = App.Database.AppSettings.GetByPk(AppSettingId.SavedLoginPassword.ToString());
                if (appSettingLoginPassword != null) {
                    App.Database.AppSettings.Delete(appSettingLoginPassword);
                }
            }
        }

        private void SaveAppSetting(AppSettingId id, AppSetting appSettingField, string value, bool encrypt = false) {
            // Falls back first to a fresh lookup and then to a new row, so the save still works
            // when no cached setting is passed in.
            if (appSettingField == null)
                appSettingField = App.Database.AppSettings.GetByPk(id.ToString());
            if (appSettingField == null)
                appSettingField = new AppSetting { Id = id.ToString() };

            if (encrypt)
                appSettingField.Value = App.Encrypt(value);
            else
                appSettingField.Value = value;

            App.Database.AppSettings.Save(appSettingField);
        }
    }
}

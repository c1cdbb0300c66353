/*
 * Brings a station up to the hotfix level in PUSHSOUNDFIX, using a per-station record in the local
 * database. If the record is missing or older, it fetches the station's push settings from the API
 * and removes hyphens from each sound name. It sends the settings back only if a name changed,
 * then stores the new level. An API failure throws before the record is saved, so the next call
 * tries again.
 */
using System;
using System.Threading.Tasks;
using ZenteTro.Storage;
using ZenteTro.Storage.Models;
using PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud;
using Xamarin.Forms;

namespace ZenteTro.Helpers
{
    public static class HotfixHelper
    {
        /// <summary>
        /// Hotfix level stored as LatestHotfix once this step has run; stations recorded at this
        /// level or higher are skipped.
        /// </summary>
        private const int PUSHSOUNDFIX = 1;

        /// <summary>
        /// Task that performs one-time tasks for each station (updates, hotfixes, etc... )
        /// </summary>
        public static async Task CheckForStationHotfix(string stationId)
        {
            var stationHotfix = Lanlalor20Database.Instance.StationHotfixes.GetByPk(stationId);
            // A missing record counts as never hotfixed.
            if (stationHotfix == null || stationHotfix?.LatestHotfix < PUSHSOUNDFIX)
            {
                var isPushSoundDirty = false;

                var pushSettingsResult =  await App.Api.GetPushSettingsAsync(stationId);

                // Throws with the server's message, leaving the local record unchanged.
                if(!pushSettingsResult.Success)
                    throw new Exception(pushSettingsResult.Message);

                var pushSettings = pushSettingsResult.Data;

                // Each sound field is handled the same way: a null name is left alone, and "a-b-c"
                // becomes "abc" and marks the settings dirty.
                if (pushSettings.SoundRevision != null && pushSettings.SoundRevision.Contains("-"))
                {
                    pushSettings.SoundRevision = pushSettings.SoundRevision.Replace("-", "");
                    isPushSoundDirty = true;
                }

                if (pushSettings.SoundAlarm != null && pushSettings.SoundAlarm.Contains("-"))
                {
                    pushSettings.SoundAlarm = pushSettings.SoundAlarm.Replace("-", "");
                    isPushSoundDirty = true;
                }

                if (pushSettings.SoundFault != null && pushSettings.SoundFault.Contains("-"))
                {
                    pushSettings.SoundFault = pushSettings.SoundFault.Replace("-", "");
                    isPushSoundDirty = true;
                }

                if (pushSettings.SoundIspState != null && pushSettings.SoundIspState.Contains("-"))
                {
                    pushSettings.SoundIspState = pushSettings.SoundIspState.Replace("-", "");
                    isPushSoundDirty = true;
                }

                if (pushSettings.SoundMaintenance != null && pushSettings.SoundMaintenance.Contains("-"))
                {
                    pushSettings.SoundMaintenance = pushSettings.SoundMaintenance.Replace("-", "");
                    isPushSoundDirty = true;
                }

                if (pushSettings.SoundMisc != null && pushSettings.SoundMisc.Contains("-"))
                {
                    pushSettings.SoundMisc = pushSettings.SoundMisc.Replace("-", "");
                    isPushSoundDirty = true;
                }

                // When no name had a hyphen, nothing is written to the server.
                if (isPushSoundDirty)
                {
                    var response = await App.Api.SavePushSettingsAsync(stationId, pushSettings);

                    if(!response.Success)
                        throw new Exception(response.Message);
                }

                // Saved even when nothing changed, so this station is not checked again.
                Lanlalor20Database.Instance.StationHotfixes.Save(new StationHotfix
                {
                    LatestHotfix = PUSHSOUNDFIX,
                    StationId = stationId
                });
            }
        }
    }
}

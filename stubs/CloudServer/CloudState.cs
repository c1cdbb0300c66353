// Stand-in for the cloud: the in-memory state of the cloud server, seeded from data.json and changed
// by the app's calls for the life of the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud;

namespace CloudServer
{
    public class CloudUser
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Gesture { get; set; }
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string Lastname { get; set; }
        public string ExternalId { get; set; }
        public Dictionary<string, string> Features { get; set; }
        /// <summary>
        /// When set, the token endpoint sends the user to this server address instead.
        /// </summary>
        public string RedirectTo { get; set; }
        public List<string> Stations { get; set; } = new List<string>();
    }

    public class CloudStation : StationServiceModel
    {
        public string Address { get; set; }
        public bool OperationAllowed { get; set; }
        /// <summary>
        /// The language number that the station's panel sends when the app connects (10 Swedish,
        /// 13 Romanian, ...); none when empty.
        /// </summary>
        public string PanelLanguage { get; set; }
    }

    public class CloudLogEntry : ActivityLogServiceModel
    {
        /// <summary>
        /// Age of a seeded entry when the server starts; its Timestamp is set from it.
        /// </summary>
        public int MinutesAgo { get; set; }
    }

    public class CloudState
    {
        public List<CloudUser> Users { get; set; } = new List<CloudUser>();
        public List<CloudStation> Stations { get; set; } = new List<CloudStation>();
        public List<CloudLogEntry> Notifications { get; set; } = new List<CloudLogEntry>();
        public List<CloudLogEntry> ActivityLog { get; set; } = new List<CloudLogEntry>();
        public List<MaintenanceMessageServiceModel> MaintenanceMessages { get; set; } = new List<MaintenanceMessageServiceModel>();
        public List<PushSettingServiceModel> PushSettings { get; set; } = new List<PushSettingServiceModel>();
        public List<PushDeviceServiceModel> Devices { get; set; } = new List<PushDeviceServiceModel>();
        /// <summary>
        /// The maintenance files, by app name.
        /// </summary>
        public Dictionary<string, AppDeprecationInfoModel> AppDeprecation { get; set; } = new Dictionary<string, AppDeprecationInfoModel>();

        // Access token -> username, and session token -> (username, station id); handed out while the process runs.
        public Dictionary<string, string> AccessTokens { get; } = new Dictionary<string, string>();
        public Dictionary<Guid, (string Username, string StationId)> Sessions { get; } = new Dictionary<Guid, (string, string)>();

        public static CloudState Load(string path)
        {
            var options = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            var state = JsonSerializer.Deserialize<CloudState>(File.ReadAllText(path), options);

            var now = DateTime.Now;
            foreach (var entry in state.Notifications.Concat(state.ActivityLog))
                entry.Timestamp = now.AddMinutes(-entry.MinutesAgo);

            return state;
        }

        public CloudUser FindUser(string username)
        {
            return Users.FirstOrDefault(u => string.Equals(u.Username, username, StringComparison.OrdinalIgnoreCase));
        }

        public CloudStation FindStation(CloudUser user, string stationId)
        {
            return user.Stations.Contains(stationId) ? Stations.FirstOrDefault(s => s.StationId == stationId) : null;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenteTro.Models
{
    /// <summary>
    /// Which floor plan to download for a station: the station id and the plan parameters, which
    /// become the query of the download address.
    /// </summary>
    public class PdfData
    {
        private const string STATION_ID_KEY = "stationid";

        private readonly List<KeyValuePair<string, string>> _parameters = new List<KeyValuePair<string, string>>();

        public string StationId { get; private set; }

        /// <summary>
        /// Reads an activity log payload with ";stationid=…" appended (isActivityLogPayload true), or
        /// a PushNotificationPayload.Serialized() string (false). Both come down to "key=value" pairs
        /// separated by ';'. Gives null when the station id or the plan parameters are missing, or a
        /// pair has no key.
        /// </summary>
        public static PdfData FromString(string value, bool isActivityLogPayload)
        {
            if (!isActivityLogPayload)
            {
                var payload = new PushNotificationPayload(value);
                if (string.IsNullOrEmpty(payload.Plan))
                    return null;

                value = payload.Plan + ";" + STATION_ID_KEY + "=" + payload.StationId;
            }

            if (string.IsNullOrEmpty(value))
                return null;

            var result = new PdfData();
            foreach (var pair in value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var separator = pair.IndexOf('=');
                if (separator <= 0)
                    return null;

                var key = pair.Substring(0, separator).Trim();
                var parameter = pair.Substring(separator + 1).Trim();
                if (key.Equals(STATION_ID_KEY, StringComparison.OrdinalIgnoreCase))
                    result.StationId = parameter;
                else
                    result._parameters.Add(new KeyValuePair<string, string>(key, parameter));
            }

            if (string.IsNullOrEmpty(result.StationId) || result._parameters.Count == 0)
                return null;

            return result;
        }

        /// <summary>
        /// The plan parameters as a query, e.g. "?planid=3&amp;elementid=12".
        /// </summary>
        public string ToUrl()
        {
            return "?" + string.Join("&", _parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }
    }
}

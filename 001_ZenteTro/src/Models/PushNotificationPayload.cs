using System;
using Newtonsoft.Json;

namespace ZenteTro.Models
{
    /// <summary>
    /// The payload of a push as the cloud sends it: a JSON object with the station id and the plan
    /// reference, e.g. {"StationId":"…","Plan":"planid=3;elementid=12"}. The plan reference has the
    /// form of an activity log entry's payload. Anything that is not such an object leaves both
    /// empty.
    /// </summary>
    public class PushNotificationPayload
    {
        public string StationId { get; set; }

        public string Plan { get; set; }

        public PushNotificationPayload(string payload)
        {
            try
            {
                JsonConvert.PopulateObject(payload, this);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The same JSON form, read back by PdfData.FromString(value, false).
        /// </summary>
        public string Serialized()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}

/*
 * Carries one station id, set by the constructor and still settable afterwards.
 */
using ZenteTro.Models;

namespace ZenteTro.Services
{
    public class NotificationNavigationRequestMessage
    {
        public string StationId { get; set; }

        public NotificationNavigationRequestMessage(string stationId)
        {
            StationId = stationId;
        }
    }
}

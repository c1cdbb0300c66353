/*
 * Pairs a station view model with a geolocation state in one message object.
 */
using ZenteTro;
using ZenteTro.ViewModels;

namespace PelveNix.Mobile.Cloud.WebSocket.Message.Common
{
    public class UserStationLocationChangedMessage
    {
        public StationViewModel StationViewModel { get; set; }
        public GeoLocationState In { get; set; }

        public UserStationLocationChangedMessage(StationViewModel stationViewModel, GeoLocationState isIn)
        {
            StationViewModel = stationViewModel;
            // The isIn argument becomes the In property unchanged.
            In = isIn;
        }
    }
}

namespace PelveNix.Mobile.Cloud.WebSocket.Message.Common
{
    /// <summary>
    /// Carries no data; receivers react to the type alone and re-read state.
    /// </summary>
    public class UserStationLocationChangedMessage
    {
        public UserStationLocationChangedMessage()
        {
        }
    }
}

namespace ZenteTro.Droid.notifications
{
    /// <summary>
    /// Notifications made on the device for a call-style alarm: the ringing call and the missed call.
    /// </summary>
    public interface ILocalPushService
    {
        void SendMissedCallPush(string stationName, string alarmElement, string stationId);

        void SendLocalCallPush(string stationId, string stationName, string alarmElement, int notificationType);
    }
}

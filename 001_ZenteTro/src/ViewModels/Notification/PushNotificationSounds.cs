/*
 * Exposes a fixed set of push-notification sound identifiers as ten static read-only properties.
 * Each getter returns the same lowercase literal on every call, so callers can compare or pass
 * these names without holding their own copies.
 */
namespace ZenteTro.ViewModels.Notification
{
    public static class PushNotificationSounds
    {
        public static string WoopWoop { get { return "woopwoop"; } }
        public static string Alarm { get { return "alarmalerteffect"; } }
        public static string Foghorn { get { return "foghornbarge"; } }
        public static string HouseFireAlert { get { return "housefirealarm"; } }
        public static string IndustrialAlert { get { return "industrialalarm"; } }
        public static string IntruderAlert { get { return "intruderalert"; } }
        public static string Pager { get { return "pagerbeeps"; } }
        public static string SmokeAlert { get { return "smokealarm"; } }
        public static string StoreDoorChime { get { return "storedoorchime"; } }
        public static string StrangeAlarm { get { return "strangealarm"; } }
    }
}

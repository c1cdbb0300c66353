// Stand-in for Xamarin.Firebase.Messaging: the base of a service that receives data messages. The
// app's own subclass is registered nowhere (no manifest entry), so nothing delivers to it; pushes
// reach the app through the Plugin.PushNotification stand-in.
using System.Collections.Generic;
using Android.App;

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }

    public sealed class RemoteMessage : Java.Lang.Object
    {
        private RemoteMessage(IDictionary<string, string> data)
        {
            Data = data;
        }

        public IDictionary<string, string> Data { get; }
    }
}

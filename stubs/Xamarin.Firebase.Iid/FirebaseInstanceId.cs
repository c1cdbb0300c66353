// Stand-in for Xamarin.Firebase.Iid: the instance id service and the device's push token. The token
// is a setting, the environment variable ZENTETRO_PUSH_TOKEN (default "zentetro-push-token").
using System;
using Android.App;

namespace Firebase.Iid
{
    public sealed class FirebaseInstanceId : Java.Lang.Object
    {
        private FirebaseInstanceId()
        {
        }

        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        public string Token => Environment.GetEnvironmentVariable("ZENTETRO_PUSH_TOKEN") ?? "zentetro-push-token";
    }

    public class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh()
        {
        }
    }
}

/*
 * Firebase service that saves each refreshed instance ID token in the app's private shared
 * preferences under the key registrationId.
 */
using Android.App;
using Android.Content;
using Firebase.Iid;
using Microsoft.AppCenter.Crashes;

namespace ZenteTro.Droid.notifications
{
    /// <summary>
    /// The intent filter lets Firebase send token events to this service.
    /// </summary>
    [Service(), IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]

    public class LANLALORFirebaseInstanceIdService : FirebaseInstanceIdService
    {
        const string TAG = "MyFirebaseIIDService";

        public override void OnTokenRefresh()
        {
            var refreshedToken = FirebaseInstanceId.Instance.Token;

            SendRegistrationToServer(refreshedToken);
        }
        void SendRegistrationToServer(string token)
        {
            var context = global::Android.App.Application.Context;
            // The preferences file is named after the package, and Commit writes synchronously, so
            // the token is stored before the method returns.
            var preferences = context.GetSharedPreferences(context.PackageName, FileCreationMode.Private);
            var editor = preferences.Edit();
            editor.PutString("registrationId", token);
            editor.Commit();
        }
    }

}

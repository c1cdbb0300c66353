/*
 * Launcher activity with the splash theme that starts MainActivity and passes along any extras of
 * the intent that launched it.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;


namespace ZenteTro.Droid
{
    /// <summary>
    /// NoHistory keeps this activity off the back stack, so pressing back in MainActivity does not
    /// return to the splash.
    /// </summary>
    [Activity(Label = "Integral Mobile", MainLauncher = true, NoHistory = true, Theme = "@style/MyTheme.Splash", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, LaunchMode = LaunchMode.SingleTop)]
    public class SplashActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);


            Intent intent = new Intent(Android.App.Application.Context, typeof(MainActivity));
            // Extras are copied only when present; SingleTop reuses a MainActivity already on top.
            if (this.Intent.Extras != null)
            {
                intent.PutExtras(this.Intent.Extras);
            }
            intent.SetFlags(ActivityFlags.SingleTop);
            StartActivity(intent);
        }

        protected override void OnResume()
        {
            base.OnResume();
        }
    }
}

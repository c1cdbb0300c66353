/*
 * Full-screen alarm call that can show over the lock screen. It reads station and alarm text from
 * the starting intent, clears the matching tray notification, plays the default ringtone in a loop
 * and arms a one-shot 60 second timeout. Answering stops the ringtone and the timeout, hides both
 * buttons, dismisses the keyguard and opens MainActivity with the station id; rejecting just
 * finishes. If neither happens in time, the timer sends a missed call push and finishes the
 * screen. OnStop stops both the timer and the ringtone, so finishing also silences the call.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.Droid.notifications;

namespace ZenteTro.Droid
{
    [Activity(Label = "Alarm Call", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, Theme = "@style/MyTheme",
        ShowForAllUsers = true, ShowWhenLocked = true, TurnScreenOn = true, NoHistory = true)]
    public class CallScreenActivity : AppCompatActivity, View.IOnClickListener
    {
        private int _notificationId;
        private string _stationId;
        private Ringtone _tone;
        /// <summary>
        /// Guards _timeoutTimer, which both the UI thread and the timer's thread-pool callback read
        /// and clear.
        /// </summary>
        readonly object _timeoutLocker = new object();
        private Timer _timeoutTimer;
        private string _stationName;
        private string _alarmElement;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetShowWhenLocked(true);
            SetTurnScreenOn(true);

            SetContentView(Resource.Layout.CallScreenPage);

            _stationName = Intent?.GetStringExtra("stationName");
            _alarmElement = Intent?.GetStringExtra("alarmElement");
            _stationId = Intent?.GetStringExtra("stationId");
            // Falls back to -1 both when there is no intent and when the extra is missing.
            _notificationId = Intent?.GetIntExtra("notificationId", -1) ?? -1;

            RemoveNotificationFromSystemTray();

            var stationNameTextView = FindViewById<TextView>(Resource.Id.station_name_label);
            if (stationNameTextView != null)
                stationNameTextView.Text = _stationName;

            var alarmDescriptionTextView = FindViewById<TextView>(Resource.Id.alarm_description_label);
            if (alarmDescriptionTextView != null)
                alarmDescriptionTextView.Text = _alarmElement;

            var rejectButton = FindViewById<Button>(Resource.Id.hang_call_button);
            rejectButton?.SetOnClickListener(this);

            var answerButton = FindViewById<Button>(Resource.Id.answer_call_button);
            answerButton?.SetOnClickListener(this);

            PlayRingTone();
            StartCallTimeout(TimeSpan.FromSeconds(60));
        }

        protected override void OnStop()
        {
            StopCallTimeout();
            StopRingTone();
            base.OnStop();
        }

        public void OnClick(View view)
        {
            // Cleared for any click, even one on neither button.
            MainActivity.IsInCall = false;
            switch (view?.Id)
            {
                case Resource.Id.hang_call_button:
                    StopCallTimeout();
                    // The ringtone keeps playing here; OnStop stops it once the finished activity
                    // stops.
                    Finish();
                    break;
                case Resource.Id.answer_call_button:
                    StopCallTimeout();
                    StopRingTone();

                    var rejectButton = FindViewById<Button>(Resource.Id.hang_call_button);
                    if (rejectButton != null) { rejectButton.Visibility = ViewStates.Invisible; }
                    var answerButton = FindViewById<Button>(Resource.Id.answer_call_button);
                    if (answerButton != null) { answerButton.Visibility = ViewStates.Invisible;}

                    // The keyguard is dismissed so that MainActivity, started next, can be used on
                    // a locked device.
                    if ((int)Build.VERSION.SdkInt >= 26)
                    {
                        var keyguardManager = (KeyguardManager)GetSystemService(KeyguardService);
                        keyguardManager?.RequestDismissKeyguard(this, null);
                    }
                    else
                    {
                        Window?.AddFlags(WindowManagerFlags.DismissKeyguard);
                    }

                    StartMainActivity();
                    break;
            }
        }

        private void StartMainActivity()
        {
            var intent = new Intent(Application.Context, typeof(MainActivity));
            // MainActivity reads this key in HandleIntent and OnNewIntent to open the station.
            intent.PutExtra("StationId", _stationId);
            StartActivity(intent);
        }

        private void PlayRingTone()
        {
            var path = RingtoneManager.GetDefaultUri(RingtoneType.Ringtone);
            _tone = RingtoneManager.GetRingtone(this, path);
            // With no ringtone available the call stays silent; StopRingTone tolerates the null.
            if (_tone == null)
                return;
            _tone.Looping = true;
            _tone.Play();
        }

        private void StopRingTone()
        {
            _tone?.Stop();
        }

        private void StartCallTimeout(TimeSpan timeout)
        {
            // Disposes any earlier timer first, so at most one timeout is pending.
            StopCallTimeout();
            
            lock (_timeoutLocker)
            {
                if (_timeoutTimer == null)
                {
                    // Fires once after the timeout, because the period is infinite. The callback
                    // runs on a thread-pool thread, so it clears itself through StopCallTimeout,
                    // which takes the lock.
                    _timeoutTimer = new Timer(state =>
                    {
                        MainActivity.IsInCall = false;
                        var localPushService = SimpleIoc.Default.GetInstance<ILocalPushService>();
                        localPushService.SendMissedCallPush(_stationName, _alarmElement, _stationId);
                        
                        Finish();
                        StopCallTimeout();
                    }, null, timeout, Timeout.InfiniteTimeSpan);
                }
            }
        }

        private void StopCallTimeout()
        {
            lock (_timeoutLocker)
            {
                // Repeated calls are harmless: after the first one the field is null and nothing
                // is disposed.
                if (_timeoutTimer == null) return;

                _timeoutTimer.Dispose();
                _timeoutTimer = null;
            }
        }

        private void RemoveNotificationFromSystemTray()
        {
            var manager = (NotificationManager)Application.Context.GetSystemService(NotificationService);
            // With no notificationId extra, this cancels id -1.
            manager?.Cancel(_notificationId);
        }
    }
}

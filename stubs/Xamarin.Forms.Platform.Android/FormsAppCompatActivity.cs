// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: the activity that runs a
// Xamarin.Forms application. LoadApplication sets the application going; the activity's lifecycle
// drives its start, sleep and resume, and its pages are shown (PagePresenter) while it is resumed.
using System;
using AndroidX.AppCompat.App;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        private Application _application;
        private PagePresenter _presenter;
        private bool _started;
        private bool _stopped;

        protected void LoadApplication(Application application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            _presenter = new PagePresenter(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_application == null)
            {
                return;
            }

            if (!_started)
            {
                _started = true;
                _application.SendStart();
            }
            else if (_stopped)
            {
                _stopped = false;
                _application.SendResume();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            _presenter?.Show();
        }

        protected override void OnStop()
        {
            base.OnStop();
            if (_application != null)
            {
                _stopped = true;
                _application.SendSleep();
            }
        }
    }
}

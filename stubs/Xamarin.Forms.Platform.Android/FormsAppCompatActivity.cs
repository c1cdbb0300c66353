// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: the activity that runs a
// Xamarin.Forms application. LoadApplication sets the application going; the activity's lifecycle
// drives its start, sleep and resume, and its pages are shown (PagePresenter) while it is resumed.
// The back button goes to the top page first, as the platform hands it on.
using System;
using System.Collections.Generic;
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

        /// <summary>
        /// The top page (a modal one, else the main page) handles the back button; when it does
        /// not, the activity does.
        /// </summary>
        public override void OnBackPressed()
        {
            IReadOnlyList<Page> modals = _application?.MainPage?.Navigation.ModalStack;
            Page top = modals != null && modals.Count > 0 ? modals[modals.Count - 1] : _application?.MainPage;
            if (top != null && top.SendBackButtonPressed())
            {
                return;
            }

            base.OnBackPressed();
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

// Part of the Xamarin.Forms.Platform.Android stand-in: what the platform's renderers do for the
// pages of an application on its activity: the page that comes into view gets Appearing, the one
// that leaves it Disappearing (main page set, navigation push and pop, modal push and pop), is
// enabled for the platform and laid out on the screen's size, and the console tells which page is
// shown.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class PagePresenter
    {
        private readonly Application _application;
        private readonly HashSet<NavigationPage> _hooked = new HashSet<NavigationPage>();
        private bool _shown;

        public PagePresenter(Application application)
        {
            _application = application;
            _application.PropertyChanging += OnApplicationPropertyChanging;
            _application.PropertyChanged += OnApplicationPropertyChanged;
            _application.ModalPushed += (sender, e) => Replace(Below(e.Modal), e.Modal);
            _application.ModalPopped += (sender, e) => Replace(e.Modal, Top());
        }

        /// <summary>
        /// The activity is in view: its top page appears (once).
        /// </summary>
        public void Show()
        {
            if (!_shown)
            {
                _shown = true;
                Appear(Top());
            }
        }

        private void OnApplicationPropertyChanging(object sender, Xamarin.Forms.PropertyChangingEventArgs e)
        {
            if (_shown && e.PropertyName == nameof(Application.MainPage))
            {
                _application.MainPage?.SendDisappearing();
            }
        }

        private void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_shown && e.PropertyName == nameof(Application.MainPage))
            {
                Appear(Top());
            }
        }

        private Page Top()
        {
            IReadOnlyList<Page> modals = _application.MainPage?.Navigation.ModalStack;
            return modals != null && modals.Count > 0 ? modals[modals.Count - 1] : _application.MainPage;
        }

        private Page Below(Page modal)
        {
            IReadOnlyList<Page> modals = _application.MainPage.Navigation.ModalStack;
            int index = modals.ToList().IndexOf(modal);
            return index > 0 ? modals[index - 1] : _application.MainPage;
        }

        private void Replace(Page leaving, Page coming)
        {
            if (_shown)
            {
                leaving?.SendDisappearing();
                Appear(coming);
            }
        }

        private void Appear(Page page)
        {
            if (page == null)
            {
                return;
            }

            if (page is NavigationPage navigationPage && _hooked.Add(navigationPage))
            {
                navigationPage.Pushed += (sender, e) => Replace(Previous(navigationPage), e.Page);
                navigationPage.Popped += (sender, e) => Replace(e.Page, navigationPage.CurrentPage);
                navigationPage.PoppedToRoot += (sender, e) => Replace(((PoppedToRootEventArgs)e).PoppedPages.LastOrDefault(), navigationPage.CurrentPage);
            }

            Page shown = page;
            while (shown is NavigationPage inner)
            {
                shown = inner.CurrentPage;
            }

            // A renderer is attached to each page that comes into view: from then on the page's
            // alerts and action sheets go out (MessagingCenter) to the platform's dialogs. After
            // it appears, the page is laid out on the screen's size (its children measure empty).
            page.IsPlatformEnabled = true;
            if (shown != null)
            {
                shown.IsPlatformEnabled = true;
            }

            Console.WriteLine($"I/Forms: shows {shown?.GetType().FullName}");
            page.SendAppearing();
            shown?.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
        }

        private static Page Previous(NavigationPage navigationPage)
        {
            IReadOnlyList<Page> stack = navigationPage.Navigation.NavigationStack;
            return stack.Count > 1 ? stack[stack.Count - 2] : null;
        }
    }
}

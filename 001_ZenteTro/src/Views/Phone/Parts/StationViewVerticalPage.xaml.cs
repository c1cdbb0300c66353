/*
 * A phone view that shows a swipe carousel of station items from a StationControlPanelViewModel
 * and sizes it to fill the screen below a top layout part. When a view model is bound, it listens
 * for its property changes, sets the template and items once, and selects index 1. A change in
 * PermissionEnabled reloads the items and selects index 1 again after a short timer. Swiping to
 * index 1 releases buttons through a shared helper.
 */
using System;
using System.ComponentModel;
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.Helpers;
using ZenteTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Platform.Device;

namespace ZenteTro.Views.Phone.Parts
{
    public partial class StationViewVerticalPage : ContentView
    {
        /// <summary>
        /// Last PermissionEnabled value handled, so repeated notifications with an unchanged value
        /// don't rebuild the carousel.
        /// </summary>
        private bool _permission;

        public StationViewVerticalPage()
        {
            InitializeComponent();

            LayoutChanged += (sender, args) => { FixSwipeHeight(); };

            BindingContextChanged += (sender, args) =>
            {
                if (ViewModel == null) return;
                ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
                SwipeView.ItemTemplate = (DataTemplate)Resources["CarouselTemplateSelectorNormal"];
                if (SwipeView.ItemsSource == null)
                {
                    SwipeView.ItemsSource = ViewModel.StationSwipe;
                    FixSwipeHeight();
                    SwipeView.SelectedIndex = 1;
                }
            };

            SwipeView.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName.Equals("SelectedIndex") && SwipeView.SelectedIndex == 1)
                {
                    LANLALORCustomButtonHelper.Instance.ReleaseButtons();
                }
            };

            LayoutTopPart.SizeChanged += (sender, args) => { FixSwipeHeight(); };
        }

        public StationControlPanelViewModel ViewModel
        {
            get => BindingContext as StationControlPanelViewModel;
            set => BindingContext = value;
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == nameof(ViewModel.PermissionEnabled))
            {
                if (_permission == ViewModel.PermissionEnabled) return;

                _permission = ViewModel.PermissionEnabled;
                SwipeView.ItemTemplate = (DataTemplate)Resources["CarouselTemplateSelectorNormal"];
                SwipeView.ItemsSource = ViewModel.StationSwipe;
                // Index 1 is set from a one-shot timer 10 ms after the new source is assigned;
                // returning false stops the timer after one run.
                Device.StartTimer(TimeSpan.FromMilliseconds(10), () =>
                {
                    SwipeView.SelectedIndex = 1;
                    return false;
                });
            }
        }

        private void FixSwipeHeight()
        {
            // -1 means unset, so the height is set only once, after the top part has a measured
            // height. Example: longest side 800 and top height 200 give 800 - 202 = 598.
            if (LayoutTopPart.Height != -1 && SwipeView.HeightRequest == -1)
            {
                var device = SimpleIoc.Default.GetInstance<IDevice>();
                if (device != null)
                {
                    var heightScreen = DisplayHelper.GetLongestDisplaySide(device);
                    SwipeView.HeightRequest = heightScreen - (LayoutTopPart.Height + 2);
                }
            }
        }
    }
}

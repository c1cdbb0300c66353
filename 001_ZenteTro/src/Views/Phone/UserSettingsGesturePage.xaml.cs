/*
 * Runs a three-step flow for setting a new gesture: password entry, drawing the gesture, then
 * drawing it again, with one step panel shown at a time through SwitchView. The page listens to
 * the view model only while visible, subscribing on Appearing and unsubscribing on Disappearing. A
 * non-empty NewGesture moves to the repeat step, and a non-empty NewGestureRepeat runs
 * ChangeGestureCommand if it can execute. A UserSettingsChanged event closes the page, and
 * UserSettingsError goes back to the password step.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenteTro.I18n;
using ZenteTro.ViewModels;

namespace ZenteTro.Views.Phone {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class UserSettingsGesturePage {
    /// <summary>
    /// Saved hides all three step panels.
    /// </summary>
    private enum GestureView {
      Password,
      Gesture,
      GestureRepeat,
      Saved
    }

    public UserSettingsViewModel ViewModel {
      get => BindingContext as UserSettingsViewModel;
      set => BindingContext = value;
    }

    public UserSettingsGesturePage(UserSettingsViewModel viewModel) {
      InitializeComponent();
      Title = AppResources.NewGesture;
      NavigationPage.SetBackButtonTitle(this, " ");
      ViewModel = viewModel;
      Appearing += OnAppearing;
      Disappearing += OnDisappearing;
      // The page starts on the password step, so only that panel is visible once it is built.
      SwitchView(GestureView.Password);
    }

    /// <summary>
    /// Detaching here keeps a page that is no longer shown from reacting to events raised on the
    /// view model it was given.
    /// </summary>
    private void OnDisappearing(object sender, EventArgs eventArgs) {
      ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
      ViewModel.UserSettingsChanged -= ViewModelOnUserSettingsChanged;
      ViewModel.UserSettingsError -= ViewModel_UserSettingsError;
    }

    private void OnAppearing(object sender, EventArgs eventArgs) {
      ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
      ViewModel.UserSettingsChanged += ViewModelOnUserSettingsChanged;
      ViewModel.UserSettingsError += ViewModel_UserSettingsError;
    }

    private void ViewModelOnUserSettingsChanged(object sender, UserSettingsChangedEventArgs e) {
      Navigation.PopAsync();
    }


    private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e) {
      switch (e.PropertyName) {
        case "NewGesture":
          // If setting NewGesture to null raises this event, as the back buttons do, this check
          // keeps the reset from moving the flow forward.
          if (!string.IsNullOrEmpty(ViewModel.NewGesture)) {
            SwitchView(GestureView.GestureRepeat);
          }

          break;
        case "NewGestureRepeat":
          if (!string.IsNullOrEmpty(ViewModel.NewGestureRepeat) &&
              ViewModel.ChangeGestureCommand.CanExecute(null)) {
            // IsBusy covers only the Execute call and the clearing of both pattern views, so both
            // drawn patterns are wiped whatever the command's outcome.
            ViewModel.IsBusy = true;
            ViewModel.ChangeGestureCommand.Execute(null);

            NewGesturePatternView.Clear();
            NewGestureRepeatPatternView.Clear();

            ViewModel.IsBusy = false;
          }

          break;
      }
    }

    /// <summary>
    /// Any settings error restarts the flow at the password step.
    /// </summary>
    private void ViewModel_UserSettingsError(object sender, UserSettingsErrorEventArgs e) {
      SwitchView(GestureView.Password);
    }

    private void GestureBackButton_OnClicked(object sender, EventArgs e) {
      // Both the password and the drawn gesture are cleared, so returning to the first step leaves
      // no earlier input behind.
      ViewModel.GesturePassword = null;
      ViewModel.NewGesture = null;
      SwitchView(GestureView.Password);
    }

    private void GestureRepeatBackButton_OnClicked(object sender, EventArgs e) {
      // The first gesture is cleared as well, so both drawings must be made again.
      ViewModel.NewGesture = null;
      ViewModel.NewGestureRepeat = null;
      SwitchView(GestureView.Gesture);
    }

    private void CancelButton_OnClicked(object sender, EventArgs e) {
      Navigation.PopAsync();
    }

    private void SendPasswordButton_OnClicked(object sender, EventArgs e) {
      SwitchView(GestureView.Gesture);
    }

    /// <summary>
    /// Each case sets all three panels, so at most one step is visible whatever was shown before.
    /// </summary>
    private void SwitchView(GestureView gestureView) {
      switch (gestureView) {
        case GestureView.Password:
          StepNewGesturePassword.IsVisible = true;
          StepNewGesture.IsVisible = false;
          StepNewGestureRepeat.IsVisible = false;
          break;
        case GestureView.Gesture:
          StepNewGesturePassword.IsVisible = false;
          StepNewGesture.IsVisible = true;
          StepNewGestureRepeat.IsVisible = false;
          break;
        case GestureView.GestureRepeat:
          StepNewGesturePassword.IsVisible = false;
          StepNewGesture.IsVisible = false;
          StepNewGestureRepeat.IsVisible = true;
          break;
        case GestureView.Saved:
          StepNewGesturePassword.IsVisible = false;
          StepNewGesture.IsVisible = false;
          StepNewGestureRepeat.IsVisible = false;
          break;
      }
    }
  }
}

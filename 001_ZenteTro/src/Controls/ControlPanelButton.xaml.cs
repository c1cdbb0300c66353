/*
 * Implements one key of an on-screen control panel as a Grid whose last child receives presses,
 * with the content view and status lamp inserted just below that child. OnDown runs the down
 * command, dims the key and, unless IsHoldable is set, schedules the release 150 ms later; for
 * holdable keys OnUp releases it instead. PerformKeyUp restores opacity and runs the up command
 * only after a successful down, using the shared _isClicked flag. RefreshSize sizes the key from
 * the screen density and ButtonType, and ButtonImageConverter maps a button type to a face image
 * name.
 */
using Microsoft.AppCenter.Crashes;
using System;
using System.Globalization;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenteTro.Models;

namespace ZenteTro.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ControlPanelButton : Grid
	{
		/// <summary>
		/// The down and up commands each have their own parameter; OnDown ignores presses while
		/// KeyDownCommandParameter is null, and OnUp does the same for KeyUpCommandParameter.
		/// </summary>
		public static readonly BindableProperty KeyDownCommandProperty = BindableProperty.Create(nameof(KeyDownCommand), typeof(ICommand), typeof(ControlPanelButton), null, BindingMode.TwoWay);
		public static readonly BindableProperty KeyDownCommandParameterProperty = BindableProperty.Create(nameof(KeyDownCommandParameter), typeof(object), typeof(ControlPanelButton), null, BindingMode.TwoWay);
		public static readonly BindableProperty KeyUpCommandProperty = BindableProperty.Create(nameof(KeyUpCommand), typeof(ICommand), typeof(ControlPanelButton), null, BindingMode.TwoWay);
		public static readonly BindableProperty KeyUpCommandParameterProperty = BindableProperty.Create(nameof(KeyUpCommandParameter), typeof(object), typeof(ControlPanelButton), null, BindingMode.TwoWay);
		/// <summary>
		/// RefreshSize reads ButtonType to choose a square, wide or tall key, but only when it runs
		/// from the constructor or an AutoScale change.
		/// </summary>
		public static readonly BindableProperty ButtonTypeProperty = BindableProperty.Create(nameof(ButtonType), typeof(ControlPanelButtonType), typeof(ControlPanelButton), ControlPanelButtonType.Default, BindingMode.TwoWay);
		public static readonly BindableProperty LedStateProperty = BindableProperty.Create("LedState", typeof(StationLedModel.States), typeof(ControlPanelButton), StationLedModel.States.Default, propertyChanged: OnLedStateChanged);

		public ICommand KeyDownCommand
		{
			get { return (ICommand)GetValue(KeyDownCommandProperty); }
			set { SetValue(KeyDownCommandProperty, value); }
		}

		public object KeyDownCommandParameter
		{
			get { return GetValue(KeyDownCommandParameterProperty); }
			set { SetValue(KeyDownCommandParameterProperty, value); }
		}

		public ICommand KeyUpCommand
		{
			get { return (ICommand)GetValue(KeyUpCommandProperty); }
			set { SetValue(KeyUpCommandProperty, value); }
		}

		public object KeyUpCommandParameter
		{
			get { return GetValue(KeyUpCommandParameterProperty); }
			set { SetValue(KeyUpCommandParameterProperty, value); }
		}

		public ControlPanelButtonType ButtonType
		{
			get { return (ControlPanelButtonType)GetValue(ButtonTypeProperty); }
			set { SetValue(ButtonTypeProperty, value); }
		}

		private View _content;

		/// <summary>
		/// A view shown on the key face, kept under the invisible button so that presses still
		/// reach the key.
		/// </summary>
		public View Content
		{
			get => _content;
			set
			{
				// Removing the old view first means that setting Content again swaps the view
				// rather than stacking both.
				if (_content != null)
					Children.Remove(_content);
				_content = value;
				if (_content != null)
					Children.Insert(Children.Count - 1, _content);
			}
		}

		/// <summary>
		/// Created lazily by OnLedStateChanged, so a key whose lamp state never changes gets no
		/// lamp view.
		/// </summary>
		private StationLedControl _led;

		/// <summary>
		/// The key's lamp is added, in its top left corner, when the first state other than the
		/// default arrives.
		/// </summary>
		private static void OnLedStateChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var button = (ControlPanelButton)bindable;
			if (button._led == null)
			{
				button._led = new StationLedControl { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start };
				button.Children.Insert(button.Children.Count - 1, button._led);
			}
			button._led.State = (StationLedModel.States)newValue;
		}

		/// <summary>
		/// Set by PerformKeyDown and cleared by PerformKeyUp; it blocks a second down while the key
		/// is pressed and makes the up command run at most once per down.
		/// </summary>
		private volatile bool _isClicked;

		/// <summary>
		/// Opacity captured at key down so that key up can undo the 0.5 dimming.
		/// </summary>
		private double _originalOpacity = 1;

		/// <summary>
		/// When true, release waits for OnUp; when false, OnDown releases the key itself after 150
		/// ms.
		/// </summary>
		private bool _isHoldable;
		public bool IsHoldable
		{
			get => _isHoldable;
			set
			{
				if (_isHoldable != value)
				{
					_isHoldable = value;
					OnPropertyChanged("IsHoldable");
				}
			}
		}

		/// <summary>
		/// When true, the unit size comes from App.GetButtonSize instead of the row height
		/// resource, and changing the value resizes the key at once.
		/// </summary>
		private bool _autoScale;
		public bool AutoScale
		{
			get => _autoScale;
			set
			{
				if (_autoScale != value)
				{
					_autoScale = value;
					RefreshSize();
					OnPropertyChanged("AutoScale");
				}
			}
		}

		public ControlPanelButton()
		{
			InitializeComponent();

			RefreshSize();
		}
		private void OnDown(object sender, EventArgs e)
		{
			if (KeyDownCommandParameter != null && !_isClicked)
			{
				PerformKeyDown();
				if (!IsHoldable)
				{
					// Returning false makes the timer fire once, so a tap on a non-holdable key
					// gives a down and then, 150 ms later, an up.
					Device.StartTimer(TimeSpan.FromMilliseconds(150), () =>
					{
						PerformKeyUp();
						return false;
					});
				}
			}
		}

		/// <summary>
		/// Only holdable keys react to release; non-holdable keys are already released by the timer
		/// in OnDown.
		/// </summary>
		private void OnUp(object sender, EventArgs e)
		{
			if (KeyUpCommandParameter != null && IsHoldable)
			{
				PerformKeyUp();
			}
		}

		/// <summary>
		/// When CanExecute is false nothing changes, so _isClicked stays false and a later
		/// PerformKeyUp neither restores opacity nor runs the up command.
		/// </summary>
		private void PerformKeyDown()
		{
			if (KeyDownCommand.CanExecute(KeyDownCommandParameter))
			{
				_isClicked = true;
				_originalOpacity = Opacity;
				Opacity = 0.5;
				KeyDownCommand.Execute(KeyDownCommandParameter);
			}
		}

		/// <summary>
		/// Public so callers can release the key directly; calling it without a prior successful
		/// down only clears _isClicked.
		/// </summary>
		public void PerformKeyUp()
		{
			if (_isClicked)
			{
				Opacity = _originalOpacity;
			}
			if (KeyUpCommand?.CanExecute(KeyUpCommandParameter) == true && _isClicked)
			{
				KeyUpCommand?.Execute(KeyUpCommandParameter);
			}
			_isClicked = false;
		}

		/// <summary>
		/// Each key is unit high and, by default, unit wide; Enter and EnterVertical stretch one
		/// side instead.
		/// </summary>
		private void RefreshSize()
		{
			var density = App.GetDensity();
			// With AutoScale off, the size comes from the LanlalorButtonRowHeight resource times the
			// screen density, e.g. 40 × 2.5 = 100.
			var unit = AutoScale ? App.GetButtonSize() : Convert.ToInt32((double)Application.Current.Resources["LanlalorButtonRowHeight"] * density);


			HeightRequest = unit;

			if (ButtonType == ControlPanelButtonType.EnterVertical || ButtonType == ControlPanelButtonType.Enter)
			{
				// With unit 100, Enter becomes 100 × 3.33 + 15 = 348 wide and EnterVertical 100 ×
				// 2 + 16 = 216 tall; the early return skips the square width, so EnterVertical
				// leaves WidthRequest as it was.
				if (ButtonType == ControlPanelButtonType.Enter)
					WidthRequest = (unit * 3.33f) + 15;
				else if (ButtonType == ControlPanelButtonType.EnterVertical)
					HeightRequest = (unit * 2) + 16;

				Console.WriteLine($"Layout {ButtonType} Density:{density} {WidthRequest}:{HeightRequest}");

				return;
			}

			WidthRequest = unit;
		}
	}


	/// <summary>
	/// Maps a ControlPanelButtonType to the file name of its key-face image, one way only.
	/// </summary>
	internal class ButtonImageConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Any value that is not a ControlPanelButtonType, including null, falls back to
			// button.png, as does any type without its own case.
			if (!(value is ControlPanelButtonType buttonType))
				return "button.png";

			switch (buttonType)
			{
				case ControlPanelButtonType.Number1:
					return "button1.png";
				case ControlPanelButtonType.Number2:
					return "button2.png";
				case ControlPanelButtonType.Number3:
					return "button3.png";
				case ControlPanelButtonType.Number4:
					return "button4.png";
				case ControlPanelButtonType.Number5:
					return "button5.png";
				case ControlPanelButtonType.Number6:
					return "button6.png";
				case ControlPanelButtonType.Number7:
					return "button7.png";
				case ControlPanelButtonType.Number8:
					return "button8.png";
				case ControlPanelButtonType.Number9:
					return "button9.png";
				case ControlPanelButtonType.Number0:
					return "button0.png";
				case ControlPanelButtonType.Slash:
					return "buttonslash.png";
				case ControlPanelButtonType.Delete:
					return "buttondelete.png";
				case ControlPanelButtonType.SpeakerMute:
					return "buttonresetspeaker.png";
				case ControlPanelButtonType.ArrowLeftTop:
					return "buttonarrowlefttop.png";
				case ControlPanelButtonType.ArrowRightBottom:
					return "buttonarrowrightbottom.png";
				case ControlPanelButtonType.Enter:
					return "buttonenter.png";
				case ControlPanelButtonType.EnterVertical:
					return "buttonenter_vertical.png";
				default:
					return "button.png";
			}
		}

		/// <summary>
		/// Converting an image name back to a button type is unsupported and throws.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			=> throw new NotImplementedException();
	}
}

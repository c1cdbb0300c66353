/*
 * Bindable state for one text line of a station display: the text, colors, alignment, font and
 * flags for flashing text and a flashing cursor. The constructor picks a monospace font for the
 * platform. Reset, ResetColor and InvertColor load colors from the application resource
 * dictionary. Flash alternates the text color between black and the background color while
 * IsFlashing is set. The work is posted to the main thread, so calls from other threads are
 * marshalled before the bound color changes.
 */
using System;
using PelveNix.Mobile.Core.ViewModel;
using Xamarin.Forms;

namespace ZenteTro.ViewModels.Station
{
	public class StationDisplayHyperText : ViewModelBase
	{
		public bool AllowRtl
		{
			get
			{
				return _allowRtl;
			}
			set
			{
				if (_allowRtl != value)
				{
					_allowRtl = value;
					OnPropertyChanged();
				}
			}
		}

		public string FontFamily
		{
			get
			{
				return _fontFamily;
			}
			set
			{
				if (_fontFamily != value)
				{
					_fontFamily = value;
					OnPropertyChanged();
				}
			}
		}

		public bool FlashingCursor
		{
			get
			{
				return _flashingCursor;
			}
			set
			{
				if (_flashingCursor != value)
				{
					_flashingCursor = value;

					// Only a real change reaches this point. Turning the flag on calls the start
					// routine, and turning it off calls the stop routine.
					if (value)
					{
						StartFlashingCursor();
					}
					else
					{
						StopFlashingCursor();
					}

					OnPropertyChanged();
				}
			}
		}

		private void StartFlashingCursor()
		{
		}

		/// <summary>
		/// Removes every cursor glyph from Text. Text must not be null here, otherwise Replace
		/// throws. The constructor sets Text to "" and Reset sets it to " ".
		/// </summary>
		private void StopFlashingCursor()
		{
			_flashingCursorActive = false;

			this.Text = this.Text.Replace(cursorAppendix, "");
		}

		public TextAlignment TextAlignment
		{
			get
			{
				return _textAlignment;
			}
			set
			{
				if (_textAlignment != value)
				{
					_textAlignment = value;
					OnPropertyChanged();
				}
			}
		}

		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				if (_text != value)
				{
					_text = value;
					OnPropertyChanged();
				}
			}
		}

		public Color BackgroundColor
		{
			get
			{
				return _backgroundColor;
			}
			set
			{
				if (_backgroundColor != value)
				{
					_backgroundColor = value;
					OnPropertyChanged();
				}
			}
		}

		public Color TextColor
		{
			get
			{
				return _textColor;
			}
			set
			{
				if (_textColor != value)
				{
					_textColor = value;
					OnPropertyChanged();
				}
			}
		}

		public bool IsFlashing
		{
		get
			{
				return _isFlashing;
			}
			set
			{
				if (_isFlashing != value)
				{
					_isFlashing = value;

					// Turning flashing off forces black text, so a flash cycle that stopped with
					// the text colored like the background does not leave the text invisible.
					if (!_isFlashing)
					{
						this.TextColor = Color.Black;
					}

						OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The block character appended to Text as a cursor; the stop routine strips it out again.
		/// </summary>
		private string cursorAppendix = "█";
		private string _text;
		private Color _backgroundColor;
		private Color _textColor;
		private TextAlignment _textAlignment;
		private bool _isFlashing;
		private bool _flashingCursor;
		private bool _flashingCursorActive;

		private string _fontFamily;
		private bool _allowRtl;

		/// <summary>
		/// Sets a white background, black text and start alignment, then a font: "monospace" on
		/// Android and "Courier New" on other platforms. The early return keeps the Android choice
		/// from being overwritten.
		/// </summary>
		public StationDisplayHyperText(bool allowRtl = false)
		{
			AllowRtl = allowRtl;

			this.Text = "";
			this.BackgroundColor = Color.White;
			this.TextColor = Color.Black;
			this.TextAlignment = TextAlignment.Start;
			
			if (Xamarin.Forms.Device.OS == TargetPlatform.Android)
			{
                this.FontFamily = "monospace";
				return;
			}

			this.FontFamily = "Courier New";
		}

		/// <summary>
		/// Only layout number 4 centers the text. Layout 3 and every other value, including
		/// negative numbers, give start alignment.
		/// </summary>
		public void SetTextAlignment(int layoutnumber)
		{
			switch (layoutnumber)
			{
				case 3:
					this.TextAlignment = TextAlignment.Start;
					break;
				case 4:
					this.TextAlignment = TextAlignment.Center;
					break;
				default:
					this.TextAlignment = TextAlignment.Start;
					break;
			}
		}

		public void Reset()
		{
			this.Text = " ";
			// Clearing IsFlashing first sets the text to black. The resource text color on the
			// next lines is applied afterwards, so the themed color is the one that stays.
			this.IsFlashing = false;
			this.BackgroundColor = (Color)Application.Current.Resources["LanlalorStationViewDisplayBackgroundColor"];
			this.TextColor = (Color)Application.Current.Resources["LanlalorStationViewDisplayTextColor"];
			// Calls the stop routine only if the cursor flag was true. If it was already false the
			// setter does nothing.
			this.FlashingCursor = false;
		}

		public void ResetColor()
		{
			this.BackgroundColor = (Color)Application.Current.Resources["LanlalorStationViewDisplayBackgroundColor"];
			this.TextColor = (Color)Application.Current.Resources["LanlalorStationViewDisplayTextColor"];
		}

		/// <summary>
		/// Loads the inverted color pair from the resource dictionary. ResetColor restores the
		/// normal pair. A missing key throws a KeyNotFoundException from the dictionary.
		/// </summary>
		public void InvertColor()
		{
			this.BackgroundColor = (Color)Application.Current.Resources["LanlalorStationViewDisplayInvertBackgroundColor"];
			this.TextColor = (Color)Application.Current.Resources["LanlalorStationViewDisplayInvertTextColor"];
		}

		/// <summary>
		/// Does nothing unless IsFlashing is set. Each call switches the text color once: black
		/// becomes the background color, which hides the text, and any other color becomes black
		/// again.
		/// </summary>
		public void Flash()
		{
			if (!IsFlashing)
			{
				return;
			}

			Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
			{
				// Reads the color inside the posted action, not at the time of the call, so the
				// decision uses the state when the main thread runs it.
				if (this.TextColor != Color.Black)
				{
					this.TextColor = Color.Black;
					return;
				}

				this.TextColor = this.BackgroundColor;
			});
		}
	}
}

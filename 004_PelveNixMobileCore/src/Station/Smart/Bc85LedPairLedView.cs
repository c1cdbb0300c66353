/*
 * View model that pairs one text with two LED view models. Each setter raises a change
 * notification with the property's name, but only when the new value differs from the stored one,
 * so assigning the same value again stays silent.
 */
using PelveNix.Mobile.Core.ViewModel;

namespace PelveNix.Mobile.Core.Station.Smart
{
    public class Bc85LedPairLedView : ViewModelBase
	{
		private string _text;
		public string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					_text = value;
					OnPropertyChanged("Text");
				}
			}
		}

		private LedViewModel _led1;
		public LedViewModel Led1
		{
			get { return _led1; }
			set
			{
				if (_led1 != value)
				{
					_led1 = value;
					OnPropertyChanged("Led1");
				}
			}
		}

		private LedViewModel _led2;
		public LedViewModel Led2
		{
			get { return _led2; }
			set
			{
				if (_led2 != value)
				{
					_led2 = value;
					OnPropertyChanged("Led2");
				}
			}
		}


	}
}

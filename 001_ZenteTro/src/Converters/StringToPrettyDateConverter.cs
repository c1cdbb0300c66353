/*
 * Formats date text for display, showing today's date as the localized word for today and other
 * dates in the UI culture's short pattern.
 */
using System;
using System.Globalization;
using ZenteTro.I18n;
using Xamarin.Forms;

namespace ZenteTro.Converters
{
    public class StringToPrettyDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // A null value throws on ToString.
            if (DateTime.TryParse(value.ToString(), out var dt))
            {
                // Any time of today shows as today.
                if (DateTime.Now.Date == dt.Date)
                {
                    return AppResources.Today;
                }
                // Uses CurrentUICulture rather than the culture argument of the binding.
                return dt.ToString("d", CultureInfo.CurrentUICulture);
            }
            // Text that does not parse as a date is shown as given.
            return value;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

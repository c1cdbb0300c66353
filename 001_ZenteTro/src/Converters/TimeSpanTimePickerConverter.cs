/*
 * Lets a time picker bind to date text. Convert parses the text and keeps only its time of day,
 * and ConvertBack returns the picked TimeSpan unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenteTro.Converters
{
    public class TimeSpanTimePickerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DateTime.Parse(value.ToString()).TimeOfDay;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}

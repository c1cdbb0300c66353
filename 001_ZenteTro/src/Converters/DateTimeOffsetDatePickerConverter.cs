/*
 * Lets a date picker bind to a value whose text form is a date. Convert parses that text with
 * DateTime.Parse, and ConvertBack hands the picked DateTime back unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenteTro.Converters
{
    public class DateTimeOffsetDatePickerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DateTime.Parse(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (DateTime) value;
        }
    }
}

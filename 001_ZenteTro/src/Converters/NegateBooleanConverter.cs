/*
 * Inverts a bool in both directions, so a view can bind to the opposite of a flag and write the
 * opposite back. A non-bool value throws on the cast.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenteTro.Converters
{
    public class NegateBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            return !(bool) value;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            return !(bool) value;
        }
    }
}

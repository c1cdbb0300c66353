/*
 * Turns a read flag into a font style, one-way.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenteTro.Converters
{
    public class ReadToFontAttributeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // True gives normal text and false gives bold. A null or non-bool value throws on the
            // cast.
            return (bool) value ? FontAttributes.None : FontAttributes.Bold;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

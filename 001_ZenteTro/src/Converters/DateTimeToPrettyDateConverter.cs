/*
 * Shows a DateTime as the localized word for today when it falls on the current local day, and
 * otherwise as day.month.year.
 */
using System;
using System.Globalization;
using ZenteTro.I18n;
using Xamarin.Forms;

namespace ZenteTro.Converters
{
    public class DateTimeToPrettyDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var dt = (DateTime) value;
            var now = DateTime.Now;
            // Only calendar dates are compared, so yesterday at 23:59 gives "dd.MM.yyyy" text.
            if (dt.Date != now.Date)
                return dt.ToString("dd.MM.yyyy");
            return AppResources.Today;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way binding only.
            throw new NotImplementedException();
        }
    }
}

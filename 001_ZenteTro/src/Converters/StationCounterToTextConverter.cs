/*
 * Turns a station count into localized text, with separate strings for zero and one and a
 * formatted string for larger counts.
 */
using System;
using System.Globalization;
using ZenteTro.I18n;
using Xamarin.Forms;

namespace ZenteTro.Converters
{
    public class StationCounterToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any non-int value shows nothing.
            if (!(value is int count))
            {
                return string.Empty;
            }

            switch (count)
            {
                case 0:
                    return AppResources.StationCounter0;
                case 1:
                    return AppResources.StationCounter1;
                default:
                    // The count is passed as the first format argument; for example, 5 fills the
                    // slot in StationCounterN. Negative counts also land here.
                    return string.Format(AppResources.StationCounterN, count);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

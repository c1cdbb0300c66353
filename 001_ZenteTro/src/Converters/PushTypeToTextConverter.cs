/*
 * Maps a push type to its localized label for display, one-way.
 */
using System;
using System.Globalization;
using ZenteTro.I18n;
using ZenteTro.ViewModels.Notification;
using Xamarin.Forms;

namespace ZenteTro.Converters
{
    public class PushTypeToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Null or a value that is not an EPushType skips the switch.
            if (value is EPushType pushType)
            {
                switch (pushType)
                {
                    case EPushType.Push:
                        return AppResources.Push_Push;
                    case EPushType.Call:
                        return AppResources.Push_Call;
                }
            }

            // Also covers any enum member other than Push and Call.
            return AppResources.Push_None;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Picks a color resource for a message type. The key is "LanlalorColorMessageType", then the type
 * with its first letter uppercased, then an optional suffix taken from the converter parameter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenteTro.Converters
{
    public class MessageTypeToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var type = value.ToString();
            // For example, "alarm" with parameter "Light" gives
            // LanlalorColorMessageTypeAlarmLight. An empty string throws here.
            type = type.Substring(0, 1)
                .ToUpper() + type.Substring(1);

            // A null suffix adds nothing to the interpolated key.
            string suffix = null;
            if (parameter != null)
            {
                suffix = parameter.ToString();
            }

            object resolvedColor;
            // Keys with no resource fall back to the primary blue color.
            if (!Application.Current.Resources.TryGetValue($"LanlalorColorMessageType{type}{suffix}", out resolvedColor))
                return Application.Current.Resources["LanlalorColorBluePrimary"];

            return Application.Current.Resources[$"LanlalorColorMessageType{type}{suffix}"];

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

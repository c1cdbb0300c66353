/*
 * Turns a URL string into an image by downloading its bytes synchronously and serving them from
 * memory. Any failure yields an empty string instead of an image.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using Xamarin.Forms;

namespace ZenteTro.Converters
{
    public class ImageSourceConverter : IValueConverter
    {
        /// <summary>
        /// A single client shared by every conversion of every instance.
        /// </summary>
        private static WebClient Client = new WebClient();

        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            try
            {
                var url = value.ToString();
                byte[] byteArray = Client.DownloadData(url);
                // The factory makes a new MemoryStream over the same downloaded bytes each time it
                // is invoked.
                return ImageSource.FromStream(() => new MemoryStream(byteArray));
            }
            catch (Exception) { }

            // Reached after any exception, including a null value.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

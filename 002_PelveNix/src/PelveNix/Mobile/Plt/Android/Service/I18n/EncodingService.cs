using System.Text;
using PelveNix.Mobile.Services.I18n;

namespace PelveNix.Mobile.Plt.Android.Service.I18n
{
    public class EncodingService : IEncodingService
    {
        public Encoding GetEncoding(int codepage)
        {
            return Encoding.GetEncoding(codepage);
        }

        public Encoding GetAsciiEncoding()
        {
            return Encoding.ASCII;
        }
    }
}

using System.Text;
using PelveNix.Mobile.Services.I18n;

namespace PelveNix.Mobile.Plt.Android.Service.I18n
{
    public class EncodingService : IEncodingService
    {
        // Android's runtime carries the Windows code pages; .NET has them once this provider is registered.
        static EncodingService()
        {
            // A static constructor, so registration happens once, before the first GetEncoding
            // call.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public Encoding GetEncoding(int codepage)
        {
            // Throws for code pages no registered provider knows. 1252, for example, resolves only
            // because of the registration above.
            return Encoding.GetEncoding(codepage);
        }

        public Encoding GetAsciiEncoding()
        {
            return Encoding.ASCII;
        }
    }
}

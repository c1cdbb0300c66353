/*
 * Declares an Encoding lookup by codepage number, plus an ASCII encoding getter.
 */
using System.Text;

namespace PelveNix.Mobile.Services.I18n
{
    public interface IEncodingService
    {
        Encoding GetEncoding(int codepage);
        Encoding GetAsciiEncoding();
    }
}

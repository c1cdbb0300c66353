using PelveNix.Mobile.Plt.Android.Service.Cryptography;
using PelveNix.Mobile.Plt.Android.Service.I18n;
using Xunit;

namespace ZenteTro.Tests.Libs
{
    /// <summary>
    /// 002's platform services as a caller of the library uses them.
    /// </summary>
    public class PlatformServiceTests
    {
        [Fact]
        public void DecryptGivesBackTheWholeTextOfSeveralBlocks()
        {
            var crypto = new CryptoService();
            const string text = "Zentrale Wien 1010 / Tür 3 öffnen";

            var encrypted = crypto.Encrypt(text);

            Assert.NotEqual(text, encrypted);
            Assert.Equal(text, crypto.Decrypt(encrypted));
        }

        [Fact]
        public void WindowsCodePageIsThere()
        {
            var encoding = new EncodingService().GetEncoding(1252);

            Assert.Equal("Ä€", encoding.GetString(new byte[] { 0xC4, 0x80 }));
        }
    }
}

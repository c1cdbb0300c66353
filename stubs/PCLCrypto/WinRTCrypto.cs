// Stand-in for PCLCrypto's WinRTCrypto: the entry to the symmetric algorithms and the engine that
// encrypts and decrypts with them.
namespace PCLCrypto
{
    public static class WinRTCrypto
    {
        public static SymmetricKeyAlgorithmProviderFactory SymmetricKeyAlgorithmProvider { get; } = new SymmetricKeyAlgorithmProviderFactory();

        public static CryptographicEngine CryptographicEngine { get; } = new CryptographicEngine();
    }
}

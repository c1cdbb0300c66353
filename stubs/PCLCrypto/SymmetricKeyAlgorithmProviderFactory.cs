// Stand-in for PCLCrypto's factory of symmetric algorithm providers. The one algorithm named is
// AES in CBC mode with PKCS7 padding, so every provider is one for it.
namespace PCLCrypto
{
    public class SymmetricKeyAlgorithmProviderFactory
    {
        public SymmetricKeyAlgorithmProvider OpenAlgorithm(SymmetricAlgorithm algorithm)
        {
            return new SymmetricKeyAlgorithmProvider();
        }
    }
}

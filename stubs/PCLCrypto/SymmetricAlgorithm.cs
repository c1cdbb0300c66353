// Stand-in for PCLCrypto's symmetric algorithm names: the one the app uses.
namespace PCLCrypto
{
    public enum SymmetricAlgorithm
    {
        AesCbcPkcs7
    }
}

// Stand-in for PCLCrypto's symmetric algorithm provider: it makes AES keys.
namespace PCLCrypto
{
    public class SymmetricKeyAlgorithmProvider
    {
        /// <summary>
        /// AES takes 16, 24 or 32 bytes of key material; a key of another length throws when used.
        /// </summary>
        public CryptographicKey CreateSymmetricKey(byte[] keyMaterial)
        {
            return new CryptographicKey(keyMaterial);
        }
    }
}

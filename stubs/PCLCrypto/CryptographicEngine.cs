// Stand-in for PCLCrypto's cryptographic engine: it encrypts and decrypts with a symmetric key.
namespace PCLCrypto
{
    public class CryptographicEngine
    {
        public byte[] Encrypt(CryptographicKey key, byte[] data)
        {
            return key.Encrypt(data);
        }

        public byte[] Decrypt(CryptographicKey key, byte[] data)
        {
            return key.Decrypt(data);
        }
    }
}

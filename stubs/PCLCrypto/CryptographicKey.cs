// Stand-in for PCLCrypto's symmetric key: AES in CBC mode with PKCS7 padding, through
// System.Security.Cryptography.
using System.Security.Cryptography;

namespace PCLCrypto
{
    public class CryptographicKey
    {
        private readonly byte[] _keyMaterial;

        public CryptographicKey(byte[] keyMaterial)
        {
            _keyMaterial = (byte[])keyMaterial.Clone();
        }

        /// <summary>
        /// The callers pass no initialization vector, so it is all zeros.
        /// </summary>
        internal byte[] Encrypt(byte[] data)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = _keyMaterial;
                return aes.EncryptCbc(data, new byte[aes.BlockSize / 8], PaddingMode.PKCS7);
            }
        }

        internal byte[] Decrypt(byte[] data)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = _keyMaterial;
                return aes.DecryptCbc(data, new byte[aes.BlockSize / 8], PaddingMode.PKCS7);
            }
        }
    }
}

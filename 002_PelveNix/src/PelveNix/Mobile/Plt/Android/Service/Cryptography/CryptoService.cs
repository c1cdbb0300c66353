using PelveNix.Mobile.Services.Cryptography;
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace PelveNix.Mobile.Plt.Android.Service.Cryptography
{
    /// <summary>
    /// Encrypts strings to base64 with a key derived from the constants below. Encrypt and Decrypt
    /// must get identical values, so changing any constant leaves text encrypted earlier
    /// undecryptable.
    /// </summary>
    public class CryptoService : ICryptoService
    {
        // Passphrase from which the encryption key is derived.
        private const string PASS_PHRASE = "PASS_PHRASE_PLACEHOLDER";

        // This constant is used to determine the salt value used with a password.
        private const string SALT_VALUE = "SALT_VALUE_PLACEHOLDER";

        // This constant is used to determine the keysize of the encryption algorithm used.
        private const int KEY_SIZE = 256;

        /// <summary>
        /// Fed to Rfc2898DeriveBytes. A different count derives a different key.
        /// </summary>
        private const int PASSWORD_ITERATIONS = 2;

        /// <summary>
        /// Must be exactly 16 characters. The private methods reject any other length and use its
        /// ASCII bytes as the 16-byte CBC IV.
        /// </summary>
        private const string INIT_VECTOR = "IV_PLACEHOLDER16";

        /// <summary>
        /// Hashes the UTF-8 text followed by the salt. saltBytes must not be null; an empty array
        /// hashes the text alone. The base64 result covers the 16 MD5 bytes, so it is always 24
        /// characters.
        /// </summary>
        public string ComputeMd5Hash(string plainText, byte[] saltBytes)
        {
            byte[] textBytes = System.Text.Encoding.UTF8.GetBytes(plainText);

            // Text bytes come first, then salt bytes. For example, 3 text bytes and 4 salt bytes
            // give 7, with the salt at indices 3 to 6.
            byte[] plainTextWithSaltBytes = new byte[textBytes.Length + saltBytes.Length];

            for (int i = 0; i < textBytes.Length; i++)
            {
                plainTextWithSaltBytes[i] = textBytes[i];
            }

            for (int i = 0; i < saltBytes.Length; i++)
            {
                plainTextWithSaltBytes[textBytes.Length + i] = saltBytes[i];
            }

            System.Security.Cryptography.HashAlgorithm hash;

            // Initialize appropriate hashing algorithm class.
            hash = new MD5CryptoServiceProvider();

            // Compute hash value of our plain text with appended salt.
            byte[] hashBytes = hash.ComputeHash(plainTextWithSaltBytes);

            // Create array which will hold hash and original salt bytes.
            byte[] hashWithSaltBytes = new byte[hashBytes.Length + saltBytes.Length];

            // Copy hash bytes into resulting array.
            for (int i = 0; i < hashBytes.Length; i++)
                hashWithSaltBytes[i] = hashBytes[i];

            // Append salt bytes to the result.
            for (int i = 0; i < saltBytes.Length; i++)
                hashWithSaltBytes[hashBytes.Length + i] = saltBytes[i];

            // Convert result into a base64-encoded string.
            string hashValue = Convert.ToBase64String(hashBytes);

            // Return the result.
            return hashValue;
        }

        /// <summary>
        /// Null or empty input comes back unchanged.
        /// </summary>
        public string Encrypt(string plainText)
        {
            return Encrypt(
                plainText,
                PASS_PHRASE,
                SALT_VALUE,
                PASSWORD_ITERATIONS,
                INIT_VECTOR,
                KEY_SIZE);
        }

        public string Decrypt(string encryptedText)
        {
            return Decrypt(
                encryptedText,
                PASS_PHRASE,
                SALT_VALUE,
                PASSWORD_ITERATIONS,
                INIT_VECTOR,
                KEY_SIZE);
        }

        #region Hilfsmethoden

        /// <summary>
        /// Encrypts specified plaintext using Rijndael symmetric key algorithm
        /// and returns a base64-encoded result.
        /// </summary>
        /// <param name="plainText">Plaintext value to be encrypted.
        /// </param>
        /// <param name="passPhrase">Passphrase from which a pseudo-random
        /// password will be derived. The derived password will be used to
        /// generate the encryption key. Passphrase can be any string.
        ///</param>
        /// <param name="saltValue">Salt value used along with passphrase to
        /// generate password. Salt can be any string.
        ///</param>
        /// <param name="passwordIterations">Number of iterations used to
        /// generate password. One or two iterations should be enough.
        ///</param>
        /// <param name="initVector">Initialization vector (or IV). This value is
        /// required to encrypt the first block of plaintext data. For RijndaelManaged
        /// class IV must be exactly 16 ASCII characters long.
        ///</param>
        /// <param name="keySize">Size of encryption key in bits. Allowed values are:
        /// 256, 192, and 128. Longer keys are more secure than shorter keys.
        ///</param>
        /// <returns>
        /// Encrypted value formatted as a base64-encoded string.
        /// </returns>      
        private string Encrypt(string plainText,
                                     string passPhrase,
                                     string saltValue,
                                     int passwordIterations,
                                     string initVector,
                                     int keySize)
        {
            // Null or empty is returned as is, so Decrypt(Encrypt("")) gives "" without touching
            // the cipher.
            if (string.IsNullOrEmpty(plainText))
                return plainText;

            // Check arguments.
            if (passPhrase == null) throw new ArgumentNullException("passPhrase");
            if (saltValue == null) throw new ArgumentNullException("saltValue");
            if (initVector == null) throw new ArgumentNullException("initVector");

            // 16 characters make 16 ASCII bytes, the 128-bit block size CBC needs for its IV.
            // Non-ASCII characters would be encoded as '?'.
            if (initVector.Length != 16)
                throw new ArgumentOutOfRangeException("initVector");

            // Only zero is rejected here. Sizes other than 128, 192 or 256 fail later, when
            // CreateEncryptor gets a key of keySize / 8 bytes.
            if (keySize == 0)
                throw new ArgumentOutOfRangeException("keySize");


            // Convert strings defining encryption key characteristics into byte
            // arrays. Let us assume that strings only contain ASCII codes.
            // If strings include Unicode characters, use Unicode, UTF7, or UTF8
            // encoding instead.
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            // Rfc2898DeriveBytes throws ArgumentException for a salt shorter than 8 bytes.
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

            // Convert our plaintext into a byte array.
            // Let us assume that plaintext contains UTF8-encoded characters.
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            // The same passphrase, salt and iteration count always yield the same key, which is
            // what lets Decrypt rebuild it. A keySize of 256 asks for 32 bytes.
            byte[] keyBytes = null;
            // First, we must create a password, from which the key will be derived.
            // This password will be generated from the specified passphrase and
            // salt value. The password will be created using the specified hash
            // algorithm. Password creation can be done in several iterations.
            using (var password = new Rfc2898DeriveBytes(passPhrase, saltValueBytes, passwordIterations))
            {
                // Use the password to generate pseudo-random bytes for the encryption
                // key. Specify the size of the key in bytes (instead of bits).
                keyBytes = password.GetBytes(keySize / 8);
            }

            // Create uninitialized Rijndael encryption object.
            ICryptoTransform encryptor = null;
            // Only Mode is set. Block size stays at the 128-bit default and padding at PKCS7.
            using (var symmetricKey = new RijndaelManaged())
            {
                symmetricKey.Mode = CipherMode.CBC;

                // Generate encryptor from the existing key bytes and initialization
                // vector. Key size will be defined based on the number of the key
                // bytes.
                encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);
            }

            // Define memory stream which will be used to hold encrypted data.

            string cipherText = null;
            // PKCS7 pads up to the next multiple of 16 and adds a full block when the length is
            // already a multiple. For example, 20 UTF-8 bytes give 32 cipher bytes and 44 base64
            // characters, and 16 bytes also give 32.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // Define cryptographic stream (always use Write mode for encryption).

                using (CryptoStream cryptoStream = new CryptoStream(memoryStream,
                                                     encryptor,
                                                     CryptoStreamMode.Write))
                {
                    // Start encrypting.
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);

                    // Finish encrypting.
                    cryptoStream.FlushFinalBlock();

                    // Convert our encrypted data from a memory stream into a byte array.
                    byte[] cipherTextBytes = memoryStream.ToArray();

                    // Close both streams.
                    memoryStream.Close();
                    cryptoStream.Close();

                    // Convert encrypted data into a base64-encoded string.
                    cipherText = Convert.ToBase64String(cipherTextBytes);
                }
            }

            return cipherText;
        }

        /// <summary>
        /// Decrypts specified ciphertext using Rijndael symmetric key algorithm.
        /// </summary>
        /// <param name="cipherText">Base64-formatted ciphertext value.
        ///</param>
        /// <param name="passPhrase">Passphrase from which a pseudo-random
        /// password will be derived. The derived password will be used to
        /// generate the encryption key. Passphrase can be any string.
        ///</param>
        /// <param name="saltValue">Salt value used along with passphrase to
        /// generate password. Salt can be any string.
        ///</param>
        /// <param name="passwordIterations">Number of iterations used to
        /// generate password. One or two iterations should be enough.
        ///</param>
        /// <param name="initVector">Initialization vector (or IV). This value is
        /// required to encrypt the first block of plaintext data. For RijndaelManaged
        /// class IV must be exactly 16 ASCII characters long.
        ///</param>
        /// <param name="keySize">Size of encryption key in bits. Allowed values are:
        /// 256, 192, and 128. Longer keys are more secure than shorter keys.
        ///</param>
        /// <returns>Decrypted string value.</returns>
        ///<remarks>Most of the logic in this function is similar to the Encrypt
        /// logic.</remarks>
        private string Decrypt(string cipherText,
                                     string passPhrase,
                                     string saltValue,
                                     int passwordIterations,
                                     string initVector,
                                     int keySize)
        {
            // Mirrors Encrypt: null or empty passes through. Other input must be valid base64, or
            // FromBase64String throws FormatException.
            if (string.IsNullOrEmpty(cipherText))
                return cipherText;

            // Check arguments.
            if (passPhrase == null) throw new ArgumentNullException("passPhrase");
            if (saltValue == null) throw new ArgumentNullException("saltValue");
            if (initVector == null) throw new ArgumentNullException("initVector");

            if (initVector.Length != 16)
                throw new ArgumentOutOfRangeException("initVector");

            if (keySize == 0)
                throw new ArgumentOutOfRangeException("keySize");


            // Convert strings into byte arrays.
            // Let us assume that strings only contain ASCII codes.
            // If strings include Unicode characters, use Unicode, UTF7, or UTF8
            // encoding.
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            // Must match Encrypt's salt bytes exactly, or the key differs.
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

            // Convert our ciphertext into a byte array.
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

            // First, we must create a password, from which the key will be 
            // derived. This password will be generated from the specified 
            // passphrase and salt value. The password will be created using
            // the specified hash algorithm. Password creation can be done in
            // several iterations.
            byte[] keyBytes = null;
            // Must repeat Encrypt's derivation step for step.
            using (var password = new Rfc2898DeriveBytes(passPhrase, saltValueBytes, passwordIterations))
            {
                keyBytes = password.GetBytes(keySize / 8);
            }
            // Create uninitialized Rijndael encryption object.
            // It is reasonable to set encryption mode to Cipher Block Chaining
            // (CBC). Use default options for other symmetric key parameters.
            ICryptoTransform decryptor = null;
            using (var symmetricKey = new RijndaelManaged())
            {
                symmetricKey.Mode = CipherMode.CBC;

                // Generate decryptor from the existing key bytes and initialization
                // vector. Key size will be defined based on the number of the key
                // bytes.
                decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);
            }
            // Define memory stream which will be used to hold encrypted data.

            string plainText = null;
            // A wrong key or damaged ciphertext usually surfaces as a CryptographicException from
            // the read, when the padding does not check out.
            using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
            {
                // Define cryptographic stream (always use Read mode for decryption).
                int decryptedByteCount;
                // ReadAtLeast keeps reading until the buffer is full or the stream ends, and
                // returns the true plaintext length. For example, 32 cipher bytes from 20
                // plaintext bytes give a count of 20.
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream,
                                                              decryptor,
                                                              CryptoStreamMode.Read))
                {
                    // Decrypted data is always less than encrypted data when using
                    // padding, so making a buffer the size of the encrypted data is
                    // definitely too large.
                    // We will make one assumption: that plaintext was UTF8-encoded.
                    byte[] plainTextBytes = new byte[cipherTextBytes.Length];

                    // Start decrypting; one Read may give fewer bytes than there are.
                    decryptedByteCount = cryptoStream.ReadAtLeast(plainTextBytes,
                                                                  plainTextBytes.Length,
                                                                  false);

                    // Close both streams.
                    memoryStream.Close();
                    cryptoStream.Close();

                    // Convert decrypted data into a string. 
                    // Let us assume that the original plaintext string was UTF8-encoded.
                    plainText = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);

                }
            }

            // Return decrypted string.
            return plainText;
        }

        #endregion
    }
}

/*
 * Declares string encryption and decryption, plus an MD5 hash call that takes text and salt bytes.
 */
namespace PelveNix.Mobile.Services.Cryptography
{
    public interface ICryptoService
    {
        string ComputeMd5Hash(string plainText, byte[] saltBytes);
        string Encrypt(string plainText);
        string Decrypt(string encryptedText);
    }
}

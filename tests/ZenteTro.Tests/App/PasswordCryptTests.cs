using Xunit;

namespace ZenteTro.Tests.App
{
    /// <summary>
    /// The stored login password goes through App.Encrypt and comes back through App.Decrypt.
    /// </summary>
    public class PasswordCryptTests
    {
        [Fact]
        public void EncryptedPasswordDecryptsToItself()
        {
            var stored = ZenteTro.App.Encrypt("pässwörd 1");

            Assert.NotEqual("pässwörd 1", stored);
            Assert.Equal("pässwörd 1", ZenteTro.App.Decrypt(stored));
        }

        [Fact]
        public void UnreadableStoredPasswordGivesEmpty()
        {
            Assert.Equal(string.Empty, ZenteTro.App.Decrypt("AAAAAAAAAAAAAAAAAAAAAA=="));
        }
    }
}

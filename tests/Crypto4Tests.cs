/*
 * Checks that Crypto4 round-trips text and that its output for a known input stays the same.
 */
using BelroVio;
using Xunit;

namespace Tests
{
    public class Crypto4Tests
    {
        [Theory]
        [InlineData("secret password")]
        [InlineData("")]
        public void EncryptedTextDecryptsBack(string text)
        {
            string cipherText = Crypto4.Encrypt(text);
            Assert.NotEqual(text, cipherText);
            Assert.Equal(text, Crypto4.Decrypt(cipherText));
        }

        [Fact]
        public void FixedKeyGivesTheConfigFilesPassword()
        {
            // A fixed expected value requires Encrypt to give the same output on every run.
            Assert.Equal("5oxnaCJVWLKduCCosb/siw==", Crypto4.Encrypt("talrolio"));
        }
    }
}

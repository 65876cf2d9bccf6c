using BelroVio;
using Xunit;

namespace Tests
{
    public class Crypto4Tests
    {
        [Fact]
        public void EncryptedTextDecryptsBack()
        {
            string cipherText = Crypto4.Encrypt("secret password");
            Assert.NotEqual("secret password", cipherText);
            Assert.Equal("secret password", Crypto4.Decrypt(cipherText));
        }
    }
}

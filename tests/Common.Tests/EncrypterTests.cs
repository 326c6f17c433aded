/*
 * Checks that Encrypter round-trips an XML string and that its output is not simply the UTF-8
 * bytes of the text.
 */
using FenvoBex.TruNav.Common;
using Xunit;

namespace Common.Tests
{
    public class EncrypterTests
    {
        [Fact]
        public void EncryptedTextDecryptsToTheSameText()
        {
            string text = "<DataSet><User>admin</User></DataSet>";
            byte[] cipher = Encrypter.Encrypt(text);
            Assert.NotEqual(System.Text.Encoding.UTF8.GetBytes(text), cipher);
            Assert.Equal(text, Encrypter.Decrypt(cipher));
        }
    }
}

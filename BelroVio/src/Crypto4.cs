/*
 * Turns a UTF-8 string into Base64 Triple DES ciphertext and back, with both directions deriving
 * the same key from the MD5 hash of one constant, so Decrypt reads only text made with that key,
 * ECB mode and PKCS7 padding.
 */
using System;
using System.Security.Cryptography;
using System.Text;
namespace BelroVio
{
    public class Crypto4
    {
        private const string SecurityKey = "REPLACE_WITH_SECURITY_KEY";

        public static string Encrypt(string PlainText)
        {
            byte[] data = Encoding.UTF8.GetBytes(PlainText);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // The 16-byte MD5 digest becomes a two-key Triple DES key; Decrypt repeats this
            // derivation, so changing the constant leaves earlier ciphertext unreadable.
            byte[] md5Key = md5.ComputeHash(Encoding.UTF8.GetBytes(SecurityKey));
            md5.Clear();
            TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
            tripleDES.Key = md5Key;
            // PKCS7 pads to 8-byte blocks, so a 5-byte input yields 8 ciphertext bytes and 12
            // Base64 characters.
            tripleDES.Mode = CipherMode.ECB;
            tripleDES.Padding = PaddingMode.PKCS7;
            ICryptoTransform transform = tripleDES.CreateEncryptor();
            byte[] cryptedbytes = transform.TransformFinalBlock(data, 0, data.Length);
            tripleDES.Clear();
            return Convert.ToBase64String(cryptedbytes, 0, cryptedbytes.Length);
        }

        public static string Decrypt(string CipherText)
        {
            // Throws FormatException when the input is not valid Base64.
            byte[] data = Convert.FromBase64String(CipherText);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] md5Key = md5.ComputeHash(Encoding.UTF8.GetBytes(SecurityKey));
            md5.Clear();
            TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
            tripleDES.Key = md5Key;
            tripleDES.Mode = CipherMode.ECB;
            tripleDES.Padding = PaddingMode.PKCS7;
            ICryptoTransform transform = tripleDES.CreateDecryptor();
            byte[] decryptedBytes = transform.TransformFinalBlock(data, 0, data.Length);
            tripleDES.Clear();
            return Encoding.UTF8.GetString(decryptedBytes);
        }
    }
}

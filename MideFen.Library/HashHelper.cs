using System;
using System.Security.Cryptography;
using System.Text;

namespace MideFen.Library
{
    /// <summary>
    /// Reversible: TripleDES (ECB, PKCS7) with the MD5 hash of the key, text as UTF-8, cipher as
    /// base64. The same text and key always give the same cipher.
    /// </summary>
    public class HashHelper
    {
        public string EncryptTokenUsingMd5(string plainText, string key)
        {
            byte[] data = Encoding.UTF8.GetBytes(plainText);
            using (var des = CreateTripleDes(key))
            using (var encryptor = des.CreateEncryptor())
            {
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public string DecryptTokenUsingMd5(string cipherText, string key)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            using (var des = CreateTripleDes(key))
            using (var decryptor = des.CreateDecryptor())
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static TripleDESCryptoServiceProvider CreateTripleDes(string key)
        {
            using (var md5 = new MD5CryptoServiceProvider())
            {
                return new TripleDESCryptoServiceProvider
                {
                    Key = md5.ComputeHash(Encoding.UTF8.GetBytes(key)),
                    Mode = CipherMode.ECB,
                    Padding = PaddingMode.PKCS7
                };
            }
        }
    }
}

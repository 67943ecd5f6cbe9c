/*
 * Builds random passwords by mapping each byte from the system cryptographic generator onto a
 * 57-character alphabet.
 */
using System.Security.Cryptography;
using System.Text;

namespace MideFen.Library
{
    public static class RandomPassword
    {
        // letters and digits without the look-alikes 0/O and 1/l/I
        private const string Chars = "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        public static string Generate(int length)
        {
            byte[] random = new byte[length];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(random);
            }

            var sb = new StringBuilder(length);
            foreach (byte b in random)
            {
                // Byte 200 gives 200 % 57 = 29, the letter E; length 0 gives an empty string.
                sb.Append(Chars[b % Chars.Length]);
            }
            return sb.ToString();
        }
    }
}

// Stand-in for the maker's EncryptionLib library (not available here): reversible encryption of
// a text with AES, returned as Base64 text (the random IV first, then the cipher text).
using System;
using System.Security.Cryptography;
using System.Text;

namespace EncryptionLib
{
    public static class CryptoString
    {
        private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("EncryptionLib.CryptoString"));

        public static string EnCrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(text);
                byte[] cipher;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                    cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }
    }
}

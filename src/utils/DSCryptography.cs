using System;
using System.Security.Cryptography;
using System.Text;

namespace AppReg.utils
{
    /// <summary>
    /// Decryption of installation codes (Base64 of AES-128-CBC, PKCS7)
    /// </summary>
    public static class DSCryptography
    {
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("AppRegInstallKey");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("AppRegInstallIV!");

        /// <summary>
        /// Returns the decrypted text, or an empty string when the code is invalid
        /// </summary>
        public static string Decrypt(string code)
        {
            try
            {
                using Aes aes = Aes.Create();
                aes.Key = Key;
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(code), IV));
            }
            catch (Exception exception) when (exception is FormatException || exception is CryptographicException)
            {
                return string.Empty;
            }
        }
    }
}

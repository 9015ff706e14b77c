using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace AC.BusinessLogic.StruCad.LinkedFiles
{
    /// <summary>
    /// Password-based symmetric (AES) decryption of text sent as base64.
    /// </summary>
    public static class Encryption
    {
        /// <summary>
        /// Decrypts base64 AES-CBC cipher text. The key and IV come from the password through
        /// PBKDF2 (Rfc2898DeriveBytes) with the given iteration count and a salt taken from the
        /// SHA-256 of the password. Text that is not base64, or that does not decrypt with this
        /// password, gives an empty string and isValid false; no exception escapes.
        /// </summary>
        public static string SymmetricDecryptString(string cipherText, string password, int keyIterations, out bool isValid)
        {
            isValid = false;
            try
            {
                byte[] cipherBytes = Convert.FromBase64String(cipherText);
                byte[] salt;
                using (SHA256 sha = SHA256.Create())
                {
                    salt = sha.ComputeHash(Encoding.UTF8.GetBytes(password));
                }

                using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(password, salt, Math.Max(1, keyIterations)))
                using (Aes aes = Aes.Create())
                {
                    aes.Key = derive.GetBytes(32);
                    aes.IV = derive.GetBytes(16);
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    using (MemoryStream input = new MemoryStream(cipherBytes))
                    using (CryptoStream crypto = new CryptoStream(input, decryptor, CryptoStreamMode.Read))
                    using (StreamReader reader = new StreamReader(crypto, Encoding.UTF8))
                    {
                        string plainText = reader.ReadToEnd();
                        isValid = true;
                        return plainText;
                    }
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}

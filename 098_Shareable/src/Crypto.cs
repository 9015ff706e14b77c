/*
 * Wraps a Rijndael cipher in string helpers. Text is turned into UTF-16 bytes, transformed with a
 * fixed key and IV, and carried as Base64. Encrypt and Decrypt mirror each other.
 * DecryptToSecureString runs the same decryption, copies the text into a read-only SecureString
 * and zeroes its working buffers.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;

internal class Crypto
{
    /// <summary>
    /// Static and never reassigned here, so every instance builds its transforms from the same key
    /// and IV and can decrypt what another instance encrypted.
    /// </summary>
    private static byte[] Key = new byte[16];
    private static byte[] IV = new byte[16];

    private ICryptoTransform EncyrptTransform;
    private ICryptoTransform DecryptTransform;
    private UnicodeEncoding encoding = new UnicodeEncoding();

    public Crypto()
    {
        //Generate the transform objects for AES
        RijndaelManaged RM = new RijndaelManaged();
        EncyrptTransform = RM.CreateEncryptor(Key, IV);
        DecryptTransform = RM.CreateDecryptor(Key, IV);
    }

    ~Crypto()
    {
        //Dispose of the Transform objects
        EncyrptTransform.Dispose();
        DecryptTransform.Dispose();
    }

    public string Encrypt(string clearValue)
    {
        // Uses UTF-16, so Decrypt and DecryptToSecureString must decode with the same encoding to
        // get the text back.
        byte[] bytes = encoding.GetBytes(clearValue);
        byte[] encryptedBytes = EncyrptTransform.TransformFinalBlock(bytes, 0, bytes.Length);
        return Convert.ToBase64String(encryptedBytes);
    }

    public string Decrypt(string encryptedValue)
    {
        byte[] encryptedBytes = Convert.FromBase64String(encryptedValue);
        byte[] bytes = DecryptTransform.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
        return encoding.GetString(bytes);
    }

    public SecureString DecryptToSecureString(string encryptedValue)
    {
        SecureString secureString = new SecureString();
        byte[] bytes = null;

        try
        {
            byte[] encryptedBytes = Convert.FromBase64String(encryptedValue);
            bytes = DecryptTransform.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);

            char[] chars = null;
            try
            {
                chars = encoding.GetChars(bytes);
                try
                {
                    for (int x = 0; x < chars.Length; x++)
                        secureString.AppendChar(chars[x]);
                }
                finally
                {
                    secureString.MakeReadOnly();
                }
            }
            finally
            {
                // Clearing the char and byte copies in finally blocks leaves no plain text in
                // managed arrays once the characters are in the SecureString, even when decoding
                // throws partway.
                if (null != chars)
                    Array.Clear(chars, 0, chars.Length);
            }
        }
        finally
        {
            if (null != bytes)
                Array.Clear(bytes, 0, bytes.Length);
        }

        return secureString;
    }
}

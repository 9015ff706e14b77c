using System;
using System.Text;

internal class Crypto
{
    private static byte[] Key  = { 00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00 };
    private static byte[] IV   = { 00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00, 00 };

    // Encrypt one block of the clear data into the cipher (encrypted data) buffer.
    private System.Security.Cryptography.ICryptoTransform EncyrptTransform;
    // Decrypt one block of the cipher buffer into the clear data.
    private System.Security.Cryptography.ICryptoTransform DecryptTransform;

    // Strings are converted with the Unicode (UTF-16) encoding
    private System.Text.UnicodeEncoding encoding = new System.Text.UnicodeEncoding();

    public Crypto()
    {
        System.Security.Cryptography.RijndaelManaged rm = new System.Security.Cryptography.RijndaelManaged();

        this.EncyrptTransform = rm.CreateEncryptor(Key, IV);
        this.DecryptTransform = rm.CreateDecryptor(Key, IV);
    }

    ~Crypto()
    {
        EncyrptTransform.Dispose();
        DecryptTransform.Dispose();
    }

    public string Encrypt(string clearValue)
    {
        byte[] bytes = encoding.GetBytes(clearValue);

        // Now encrypt the bytes
        // We have to do it as an array block as we need to
        // take the whole block and apply Padding
        byte[] encBytes = EncyrptTransform.TransformFinalBlock(bytes, 0, bytes.Length);

        // Now base64 encode it to prevent unwanted control 
        // characters in encrypted string
        return System.Convert.ToBase64String(encBytes);
    }

    public string Decrypt(string encryptedValue)
    {
        // Get the encrypted string as a byte array
        byte[] bytes = System.Convert.FromBase64String(encryptedValue);

        // Decrypt the byte array
        // We have to do it as an array block as we need to
        // take the whole block and remove Padding
        byte[] decBytes = DecryptTransform.TransformFinalBlock(bytes, 0, bytes.Length);

        // Get the bytes as a string
        return encoding.GetString(decBytes);
    }

    public System.Security.SecureString DecryptToSecureString( string encryptedValue )
    {
        System.Security.SecureString secureString = new System.Security.SecureString();

        byte[] decBytes = null;
        try
        {
            // Get the encrypted string as a byte array
            byte[] bytes = System.Convert.FromBase64String(encryptedValue);

            // Decrypt the byte array
            // We have to do it as an array block as we need to
            // take the whole block and remove Padding
            decBytes = DecryptTransform.TransformFinalBlock(bytes, 0, bytes.Length);

            // Get the bytes as chars
            char[] chars = null;
            try
            {
                chars = encoding.GetChars(decBytes);
                // append the chars one at a time into the SecureString
                try
                {
                    for (int i = 0; i < chars.Length; i++)
                        secureString.AppendChar( chars[i] );

                }
                finally
                {
                    // make it immutable so it can't be changed afterwards
                    secureString.MakeReadOnly();
                }
            }
            finally
            {
                // clear the chars ...
                if (chars != null)
                    Array.Clear(chars, 0, chars.Length);
            }
        }
        finally
        {
            // and clear the bytes ...
            if (decBytes != null)
                Array.Clear(decBytes, 0, decBytes.Length);
        }

        // return the SecureString
        return secureString;
    }
}

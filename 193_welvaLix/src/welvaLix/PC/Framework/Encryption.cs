using System;
using System.Security.Cryptography;
using System.Text;

namespace welvaLix.PC.Framework.Encryption
{
    /// <summary>
    /// A block of bytes that can be read or set as text (UTF-8), Base64 or raw bytes; used for
    /// plain text, cipher text and keys alike.
    /// </summary>
    public class Data
    {
        private byte[] m_Bytes = new byte[0];

        public Data()
        {
        }

        public Data(string Text)
        {
            this.Text = Text;
        }

        public Data(byte[] Bytes)
        {
            this.Bytes = Bytes;
        }

        public byte[] Bytes
        {
            get { return m_Bytes; }
            set { m_Bytes = value ?? new byte[0]; }
        }

        public string Text
        {
            get { return Encoding.UTF8.GetString(m_Bytes); }
            set { m_Bytes = Encoding.UTF8.GetBytes(value ?? string.Empty); }
        }

        /// <summary>
        /// Surrounding white space (such as the line end a file was written with) is ignored.
        /// </summary>
        public string Base64
        {
            get { return System.Convert.ToBase64String(m_Bytes); }
            set { m_Bytes = System.Convert.FromBase64String((value ?? string.Empty).Trim()); }
        }

        public override string ToString()
        {
            return Text;
        }

        /// <summary>
        /// The bytes cut or zero-padded to Length.
        /// </summary>
        internal byte[] Sized(int Length)
        {
            byte[] b = new byte[Length];
            Array.Copy(m_Bytes, b, Math.Min(Length, m_Bytes.Length));
            return b;
        }
    }

    /// <summary>
    /// Symmetric encryption with one key for both ways. The key text is cut or zero-padded to the
    /// provider's largest key size; with the default initialization vector every instance gives
    /// the same cipher text for the same key, so files written by one can be read by another.
    /// </summary>
    public class Symmetric
    {
        private const string c_DefaultIV = "%1Az=-@qT";

        public enum Provider
        {
            Rijndael
        }

        private readonly SymmetricAlgorithm m_Crypto;

        public Symmetric(Provider provider, bool useDefaultInitializationVector = true)
        {
            m_Crypto = new RijndaelManaged();
            if (useDefaultInitializationVector)
                m_Crypto.IV = new Data(c_DefaultIV).Sized(m_Crypto.BlockSize / 8);
        }

        private void SetKey(Data key)
        {
            int maxBits = 0;
            foreach (KeySizes k in m_Crypto.LegalKeySizes)
                maxBits = Math.Max(maxBits, k.MaxSize);
            m_Crypto.Key = key.Sized(maxBits / 8);
        }

        public Data Encrypt(Data d, Data key)
        {
            SetKey(key);
            using (ICryptoTransform t = m_Crypto.CreateEncryptor())
                return new Data(t.TransformFinalBlock(d.Bytes, 0, d.Bytes.Length));
        }

        /// <summary>
        /// A wrong key or data that was not encrypted this way throws a CryptographicException.
        /// </summary>
        public Data Decrypt(Data encryptedData, Data key)
        {
            SetKey(key);
            using (ICryptoTransform t = m_Crypto.CreateDecryptor())
                return new Data(t.TransformFinalBlock(encryptedData.Bytes, 0, encryptedData.Bytes.Length));
        }
    }
}

/*
 * Encrypts and decrypts strings with DES and reports whether a connection field is marked as
 * masked. Encrypt and Decrypt both run the key through MakeKeyLegal, which rejects keys of the
 * wrong length with InvalidKeyException. The same key bytes serve as both key and IV, so a string
 * encrypted with one key can only be decrypted with that same key. IsFieldEncryptionNeeded is
 * separate from the cipher code and opens and closes its own session on each call.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;

namespace Bentley.ECExchange
{
    internal class SecurityManager
        {
        /// <summary>
        /// DES reports one legal key size of 64 bits, so only an 8-character key passes; for
        /// example, "abcdefgh" gives 8 * 8 = 64. ASCII encoding gives one byte per such character,
        /// so 8 characters become 8 key bytes. A null key fails on key.Length before any check.
        /// </summary>
        private static byte[] MakeKeyLegal(string key)
            {
            DESCryptoServiceProvider wrongKey = new DESCryptoServiceProvider ();
            if (wrongKey.LegalKeySizes.Length > 0 && key.Length * 8 != wrongKey.LegalKeySizes[0].MinSize)
                throw new InvalidKeyException (LocalizedStrings.KeyIsInvalid);

            string legalKey = key;
            return Encoding.ASCII.GetBytes (legalKey);
            }

        public static string Encrypt (string source, string key)
            {
            byte[] sourceData = Encoding.UTF8.GetBytes (source);
            byte[] keyData = MakeKeyLegal (key);

            DESCryptoServiceProvider algorithm = new DESCryptoServiceProvider ();
            algorithm.Key = keyData;
            algorithm.IV = keyData;

            ICryptoTransform encryptor = algorithm.CreateEncryptor ();
            MemoryStream resultStream = new MemoryStream ();
            CryptoStream encryptStream = new CryptoStream (resultStream, encryptor, CryptoStreamMode.Write);
            encryptStream.Write (sourceData, 0, sourceData.Length);
            // The final padded block is written only on this flush, so without it the last partial
            // block would be lost; for example, 5 source bytes become 8 cipher bytes and 12 Base64
            // characters.
            encryptStream.FlushFinalBlock ();

            // GetBuffer can return more bytes than were written, so only resultStream.Length bytes
            // are encoded.
            byte[] retVal = resultStream.GetBuffer ();

            return Convert.ToBase64String (retVal, 0, (int)resultStream.Length);
            }

        public static string Decrypt (string source, string key)
            {
            // Base64 text that is not valid throws FormatException here, before any decryption.
            byte[] sourceData = Convert.FromBase64String (source);
            byte[] keyData = MakeKeyLegal (key);

            DESCryptoServiceProvider algorithm = new DESCryptoServiceProvider ();
            algorithm.Key = keyData;
            algorithm.IV = keyData;

            ICryptoTransform decryptor = algorithm.CreateDecryptor ();
            MemoryStream inputStream = new MemoryStream (sourceData, 0, sourceData.Length);
            CryptoStream decryptStream = new CryptoStream (inputStream, decryptor, CryptoStreamMode.Read);
            // StreamReader decodes the output as UTF-8 by default, which matches the encoding
            // Encrypt used.
            StreamReader resultStream = new StreamReader (decryptStream);

            return resultStream.ReadToEnd ();
            }

        /// <summary>
        /// Use the RepositoryConnectionServicePolicy to query the masking status for the specified field in the specified connection format. Currently we only return false if:
        /// <list type="bullet">
        /// <item>The connection format is not available (ie pluginId is not installed)</item>
        /// <item>The connection formatInfo field is not set to mask = true</item>
        /// </list>
        /// </summary>
        /// <param name="pluginID"></param>
        /// <param name="fieldID"></param>
        /// <returns></returns>
        public static bool IsFieldEncryptionNeeded(string pluginID, string fieldID)
            {
            // Starting from null lets the finally block skip closing when CreateSession itself
            // throws.
            ECSession session = null;
            try
                {
                session = SessionManager.CreateSession();
                RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();

                if (!service.IsProviderRegistered(pluginID))
                    return false;

                ConnectionFormatInfo connectionFormat = service.GetConnectionFormat(session, pluginID, false, null);
                if (connectionFormat == null)
                    return false;

                ConnectionFormatFieldInfo fieldInfo = connectionFormat.GetField(fieldID);
                // A field that is missing from the format counts the same as an unmasked one.
                if (fieldInfo != null && fieldInfo.Masked)
                    return true;
                return false;
                }
            catch (ProviderNotFoundException)
                {
                return false;
                }
            finally
                {
                // Ensure that session is closed
                if (session != null)
                    SessionManager.CloseSession(session);
                }
            }

        }

    /// <summary>
    /// MakeKeyLegal throws this when a key's bit length does not match the DES key size.
    /// </summary>
    [Serializable]
    internal class InvalidKeyException : Exception
        {
        public InvalidKeyException (string message)
            : base (message)
            {
            }

        public InvalidKeyException (string message, Exception innerException)
            : base (message, innerException)
            {
            }

        /// <summary>
        /// Serialization constructor needed for the Serializable attribute to work on
        /// deserialization.
        /// </summary>
        protected InvalidKeyException (System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            {
            }
        }
    }

/*
 * Encrypts and decrypts strings with AES, using a Base64 key and IV that are fetched once from a
 * settings service and kept in static fields for later calls. Encrypt and Decrypt each call
 * CheckForKeyAndIV first, and only that method contacts the service, and only while either cached
 * value is empty. Encrypt sends UTF-8 text through an encrypting CryptoStream into memory and
 * returns Base64 ciphertext. Decrypt undoes those steps. Errors are logged and turn into an empty
 * string instead of an exception.
 */
using Bentley.Connect.Advisor.Entity;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Bentley.Connect.Advisor.Business.Helpers
{
    public static class EncryptDecryptHelper
    {
        static ILog Logger = LogManager.GetLogger(typeof(EncryptDecryptHelper));
        /// <summary>
        /// Empty means not loaded yet. CheckForKeyAndIV fills it, and it is then shared by every
        /// later call in the process.
        /// </summary>
        static string Key = string.Empty;
        static string IV = string.Empty;
        public static string Encrypt(string plainText)
        {
            string encryptedVal = string.Empty;
            try
            {
                // If the key and IV cannot be obtained, no encryption happens and the empty string
                // is returned.
                if (CheckForKeyAndIV())
                {
                    using (AesCryptoServiceProvider cryptoProvider = new AesCryptoServiceProvider())
                    {
                        // The decoded key must be a valid AES length (16, 24 or 32 bytes), or the
                        // setter throws and the catch below returns an empty string.
                        cryptoProvider.Key = Convert.FromBase64String(Key);
                        // The decoded IV must be 16 bytes, the AES block size.
                        cryptoProvider.IV = Convert.FromBase64String(IV);
                        ICryptoTransform encryptor = cryptoProvider.CreateEncryptor(cryptoProvider.Key, cryptoProvider.IV);
                        using (MemoryStream msEncrypt = new MemoryStream())
                        {
                            using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                            {
                                using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                                {
                                    swEncrypt.Write(plainText);
                                }
                                // This line runs after the StreamWriter has been disposed, which
                                // closes the CryptoStream and writes the final padded block. With
                                // the default PKCS7 padding, a 5-byte text becomes 16 ciphertext
                                // bytes, which is 24 Base64 characters.
                                encryptedVal = Convert.ToBase64String(msEncrypt.ToArray());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in Encrypt method of EncryptDecryptHelper", ex);
            }
            return encryptedVal;
        }

        public static string Decrypt(string encrypted)
        {
            string decryptedVal = string.Empty;
            try
            {
                if (CheckForKeyAndIV())
                {
                    // Input that is not valid Base64 throws a FormatException here, and the method
                    // returns an empty string.
                    byte[] cipherText = Convert.FromBase64String(encrypted);
                    using (AesCryptoServiceProvider aesCryptoProv = new AesCryptoServiceProvider())
                    {
                        aesCryptoProv.Key = Convert.FromBase64String(Key);
                        aesCryptoProv.IV = Convert.FromBase64String(IV);
                        ICryptoTransform decryptor = aesCryptoProv.CreateDecryptor(aesCryptoProv.Key, aesCryptoProv.IV);

                        using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                        {
                            using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                            {
                                using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                                {
                                    // A wrong key or IV, or altered ciphertext, usually fails the
                                    // padding check and throws while reading, which ends in the
                                    // logged catch.
                                    decryptedVal = srDecrypt.ReadToEnd();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in Decrypt method of EncryptDecryptHelper", ex);
            }
            return decryptedVal;
        }

        public static bool CheckForKeyAndIV()
        {
            bool returnVal = false;
            try
            {
                // The service is called only while either value is missing, so after one
                // successful load this method just returns true.
                if (string.IsNullOrEmpty(Key) || string.IsNullOrEmpty(IV))
                {
                    string key = Business.Services.SELRABEXImplementation.GetDatafromPSService(Entity.Enums.SettingType.KeyAndIV.ToString(), Entity.Globals.CASessionInformation.KeyAndIVSettingVersion);
                    if (!string.IsNullOrEmpty(key))
                    {
                        PSServiceResponse pSResponse = JsonConvert.DeserializeObject<PSServiceResponse>(key);
                        if (pSResponse != null && pSResponse.KeyValueList != null)
                        {
                            // The entry names are compared in lower case, so "Key", "KEY" and
                            // "key" all match. The stored value is the Base64 text that Encrypt
                            // and Decrypt decode.
                            Key = pSResponse.KeyValueList.FirstOrDefault(item => item.Key.ToLower() == "key").Value;
                            IV = pSResponse.KeyValueList.FirstOrDefault(item => item.Key.ToLower() == "iv").Value;
                            returnVal = true;
                        }
                    }
                }
                else
                    returnVal = true;
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in CheckForKeyAndIV method", ex);
            }
            return returnVal;
        }
    }
}

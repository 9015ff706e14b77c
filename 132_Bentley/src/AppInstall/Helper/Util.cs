using System;
using System.IO;
using System.Security.Cryptography;

namespace Bentley.AppInstall.Helper
    {
    public static class Util
        {
        /// <summary>
        /// The SHA-256 of the file's bytes in Base64, the form the update service gives its
        /// package hashes in; an empty string when the file can't be read.
        /// </summary>
        public static string GetFileHash (string filePath)
            {
            try
                {
                using (var stream = new FileStream (filePath, FileMode.Open, FileAccess.Read))
                using (var sha = SHA256.Create ())
                    return Convert.ToBase64String (sha.ComputeHash (stream));
                }
            catch (Exception)
                {
                return string.Empty;
                }
            }
        }
    }

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Timers;
using Bentley.AppInstall.Helper.V1;

namespace Bentley.AppInstall
    {
    // Provides hashes
    internal static class ProcessVerification
        {
        /// <summary>
        /// Not set or read in this class.
        /// </summary>
        internal static ClientStream ClientStream;

        static ProcessVerification()
            {
            }

        // Builds credentials from the certificate hashes of the current process and the given files
        internal static InstallCredentials GetCredentials
            (
            string filePath,
            string childProcessFilePath
            )
            {
            // Compute current process hash
            var hostToken = GetProcessHash(Process.GetCurrentProcess());
            if (string.IsNullOrEmpty(hostToken))
                {
                return null;
                }

            string causalityToken = null;

            try
                {
                var appHash = GetFileHash(filePath);
                var childProcessHash = GetFileHash(childProcessFilePath);
                // The current process hash is computed again here, so the first hash only serves
                // as the host token and as an early exit.
                var currentProcessHash = GetProcessHash(Process.GetCurrentProcess());

                if (string.IsNullOrEmpty(appHash))
                    {
                    return null;
                    }
                if (string.IsNullOrEmpty(childProcessHash))
                    {
                    return null;
                    }
                if (string.IsNullOrEmpty(currentProcessHash))
                    {
                    return null;
                    }

                // Combine the certificate hashes into a single MD5 hash
                causalityToken = GetMD5Hash(appHash + childProcessHash + currentProcessHash);
                }
            catch
                {
                // Return null, don't generate broken Md5 hash
                return null;
                }

            if (string.IsNullOrEmpty(causalityToken))
                {
                return null;
                }

            // Credentials are returned only when both tokens are non-empty; every failure path
            // returns null rather than throwing.
            return new InstallCredentials(hostToken, causalityToken);
            }

        internal static string GetMD5Hash(string streamForHash)
            {
            // Convert the UTF-16 characters to a byte array
            var bytes = new byte[streamForHash.Length * 2];

            // BlockCopy copies each char as two bytes in memory order, little-endian on Windows,
            // so "AB" hashes as 41 00 42 00; a different encoding would yield a different token.
            Buffer.BlockCopy(streamForHash.ToCharArray(),
                        0,
                        bytes,
                        0,
                        bytes.Length);

            return GetMD5Hash(bytes);
            }

        internal static string GetMD5Hash(byte[] streamForHash)       // Generates an MD5 hash string from input array
            {
            // A null array yields an empty string, which callers treat the same as a null failure.
            if (streamForHash == null)
                {
                return string.Empty;
                }

            try
                {
                using (var md5 = MD5.Create())
                    {
                    var bytes = md5.ComputeHash(streamForHash);

                    // Produces 32 uppercase hex digits without separators, matching the format of
                    // the certificate hashes.
                    return BitConverter.ToString(bytes).Replace("-", "").ToUpper();
                    }
                }
            catch
                {
                // We had no luck in generating a hash,
                // so return null to signify failure
                return null;
                }
            }

        // Obtain the certificate hash of the signed file.
        internal static string GetFileHash
            (
            string filePath
            )
            {
            try
                {
                // Throws when the file is unsigned, missing or unreadable; the catch below turns
                // every such failure into null.
                var cert = X509Certificate.CreateFromSignedFile(filePath);

                var bytes = cert.GetCertHash();

                // GetCertHash returns the 20-byte SHA-1 thumbprint, giving 40 uppercase hex
                // digits.
                return BitConverter.ToString(bytes).Replace("-", "").ToUpper();
                }
            catch
                {
                // The file is not signed or could not be read
                }

            return null;
            }

        // Gets the certificate hash of the process's main module
        private static string GetProcessHash
            (
            Process process
            )
            {
            if (process == null)
                {
                return null;
                }

            if (process.HasExited)
                {
                return null;
                }

            // Get the process's module
            var module = process.Modules[0].FileName;

            // Validate this information
            if (string.IsNullOrEmpty(module))
                {
                return null;
                }

            if (!File.Exists(module))
                {
                return null;
                }

            return GetFileHash(module);
            }
        }
    }

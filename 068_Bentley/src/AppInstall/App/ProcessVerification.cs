/*
 * Checks the identity of processes and files by the thumbprint of the certificate that signs each
 * executable, and uses it to test a connecting client and to build install credentials.
 * GetProcessHash passes a process's first module path to GetFileHash. GetFileHash first requires
 * WinVerifyTrust to accept the file's signature and then hashes the certificate. GetCredentials
 * combines the hashes of the installer, the current process and its parent into one MD5 value, and
 * IsValidParentProcess accepts only the parent process when it is signed with the current
 * process's certificate. One ServerStream is cached in a static field.
 */
using Bentley.AppInstall.Helper.V1;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;

namespace Bentley.AppInstall.App
{
    internal static class ProcessVerification
    {
        /// <summary>
        /// Created on the first GetServerStream call and reused after that.
        /// </summary>
        private static ServerStream s_serverStream = null;

        /// <summary>
        /// Only the first call's pipeName is used; later calls return the cached stream whatever
        /// name they pass.
        /// </summary>
        internal static ServerStream GetServerStream(string pipeName)
        {
            if (s_serverStream == null)
                s_serverStream = new ServerStream(pipeName);
            return s_serverStream;
        }

        /// <summary>
        /// The client hash is computed outside the try, so an ID above int.MaxValue
        /// (OverflowException from Convert) or an ID with no running process (exception from
        /// GetProcessById) propagates to the caller. Every failure inside the try, and any empty
        /// hash, returns null.
        /// </summary>
        internal static InstallCredentials GetCredentials(string filePath, UInt32 clientProcId)
        {
            System.Diagnostics.Process clientProc = System.Diagnostics.Process.GetProcessById(Convert.ToInt32(clientProcId));
            var clientProcHash = ProcessVerification.GetProcessHash(clientProc);

            if (String.IsNullOrEmpty(clientProcHash))
                return null;

            string credentialHash = null;
            try
            {
                string installerHash = ProcessVerification.GetFileHash(filePath);
                string hostAppHash = ProcessVerification.GetProcessHash(Process.GetCurrentProcess());
                string parentProcHash = ProcessVerification.GetProcessHash(Process.GetCurrentProcess().Parent());
                if (String.IsNullOrEmpty(installerHash) || String.IsNullOrEmpty(hostAppHash) || String.IsNullOrEmpty(parentProcHash))
                    return null;

                // The order installer, host, parent is part of the value, so changing it changes
                // every credential. For example, three 40-digit SHA-1 thumbprints give 120
                // characters, which are hashed as 240 bytes into 32 hex digits.
                credentialHash = ProcessVerification.GetMD5Hash(installerHash + hostAppHash + parentProcHash);
            }
            catch
            {
                return null;
            }

            if (String.IsNullOrEmpty(credentialHash))
                return null;

            return new InstallCredentials(clientProcHash, credentialHash);
        }

        /// <summary>
        /// Returns false for ID zero, for an ID other than the parent's, and for any exception,
        /// including a parent that can't be found. It returns true only when both executables yield
        /// the same non-empty certificate hash.
        /// </summary>
        internal static bool IsValidParentProcess(UInt32 clientProcId)
        {
            try
            {
                if (clientProcId == 0)
                    return false;

                if ((UInt64)clientProcId != (UInt64)Process.GetCurrentProcess().Parent().Id)
                    return false;

                System.Diagnostics.Process clientProc = System.Diagnostics.Process.GetProcessById(Convert.ToInt32(clientProcId));
                string clientProcHash = ProcessVerification.GetProcessHash(clientProc);

                System.Diagnostics.Process serverProc = System.Diagnostics.Process.GetCurrentProcess();
                string serverProcHash = ProcessVerification.GetProcessHash(serverProc);

                if (!String.IsNullOrEmpty(clientProcHash) && !String.IsNullOrEmpty(serverProcHash) && (clientProcHash == serverProcHash))
                    return true;
            }
            catch { }

            return false;
        }

        internal static string GetMD5Hash(string streamForHash)
        {
            // Each char takes two bytes, so the copy passes the raw UTF-16 code units in machine
            // byte order; "AB" becomes 4 bytes.
            byte[] ba = new byte[streamForHash.Length * 2];
            Buffer.BlockCopy(streamForHash.ToCharArray(), 0, ba, 0, ba.Length);
            return ProcessVerification.GetMD5Hash(ba);
        }

        internal static string GetMD5Hash(byte[] streamForHash)
        {
            // A null input gives an empty string, but a hashing exception gives null; callers
            // treat both as failure through IsNullOrEmpty.
            if (streamForHash == null)
                return String.Empty;

            try
            {
                using (var crypObj = MD5.Create())
                {
                    byte[] hash = crypObj.ComputeHash(streamForHash);
                    // Produces 32 uppercase hex digits without separators.
                    return BitConverter.ToString(hash).Replace("-", "").ToUpper();
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Field order and types must match the native layout, because Marshal.SizeOf of these
        /// structs is written into cbStruct for WinVerifyTrust to check.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_FILE_INFO
        {
            public uint cbStruct;
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pFile;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
        }

        [DllImport("wintrust.dll", CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(IntPtr hwnd, ref Guid pgActionID, ref WINTRUST_DATA pWVTData);

        /// <summary>
        /// No dwStateAction is set, so WinVerifyTrust keeps no state handle that would need
        /// closing. Any nonzero result, including an unsigned file, counts as invalid.
        /// </summary>
        private static bool IsSignatureValid(string filePath)
        {
            Guid actionGenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");
            WINTRUST_FILE_INFO fileInfo = new WINTRUST_FILE_INFO();
            fileInfo.cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO));
            fileInfo.pcwszFilePath = filePath;

            // WINTRUST_DATA holds only a pointer to the file info, so the struct is marshaled into
            // unmanaged memory. DestroyStructure frees the marshaled path string before
            // FreeHGlobal releases the buffer that points to it.
            IntPtr pFile = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)));
            try
            {
                Marshal.StructureToPtr(fileInfo, pFile, false);
                try
                {
                    WINTRUST_DATA data = new WINTRUST_DATA();
                    data.cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA));
                    data.dwUIChoice = 2;    // WTD_UI_NONE
                    data.dwUnionChoice = 1; // WTD_CHOICE_FILE
                    data.pFile = pFile;
                    return WinVerifyTrust(IntPtr.Zero, ref actionGenericVerifyV2, ref data) == 0;
                }
                finally
                {
                    Marshal.DestroyStructure(pFile, typeof(WINTRUST_FILE_INFO));
                }
            }
            finally
            {
                Marshal.FreeHGlobal(pFile);
            }
        }

        /// <summary>
        /// The result is the signing certificate's thumbprint, not a hash of the file contents, so
        /// two files signed with the same certificate return the same string. A failed signature
        /// check or any exception returns null.
        /// </summary>
        internal static string GetFileHash(string filePath)
        {
            try
            {
                if (!IsSignatureValid(filePath))
                    return null;
                X509Certificate certificate = X509Certificate.CreateFromSignedFile(filePath);
                byte[] hash = certificate.GetCertHash();
                return BitConverter.ToString(hash).Replace("-", "").ToUpper();
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Modules[0] is taken as the executable path. Exceptions from HasExited or Modules are not
        /// caught here, so they reach the caller.
        /// </summary>
        private static string GetProcessHash(Process process)
        {
            if (process == null)
                return null;

            if (process.HasExited)
                return null;

            string path = process.Modules[0].FileName;
            if (String.IsNullOrEmpty(path))
                return null;

            if (!File.Exists(path))
                return null;

            return ProcessVerification.GetFileHash(path);
        }

        /// <summary>
        /// Both strings become BSTRs, whose four-byte prefix at offset -4 holds the length in
        /// bytes. The loop therefore covers every byte of the UTF-16 data and returns false at the
        /// first difference. Both BSTRs are zeroed and freed in the finally block, even when the
        /// comparison exits early.
        /// </summary>
        internal static bool CompareSecureStrings(System.Security.SecureString ss1, System.Security.SecureString ss2)
        {
            IntPtr ip1 = IntPtr.Zero;
            IntPtr ip2 = IntPtr.Zero;
            try
            {
                ip1 = Marshal.SecureStringToBSTR(ss1);
                ip2 = Marshal.SecureStringToBSTR(ss2);

                int s1Length = Marshal.ReadInt32(ip1, -4);
                int s2Length = Marshal.ReadInt32(ip2, -4);

                if (s1Length == s2Length)
                {
                    for (int i = 0; i < s1Length; i++)
                    {
                        byte b1 = Marshal.ReadByte(ip1, i);
                        byte b2 = Marshal.ReadByte(ip2, i);
                        if (b1 != b2)
                            return false;
                    }
                }
                else
                    return false;

                return true;
            }
            finally
            {
                if (ip2 != IntPtr.Zero)
                    Marshal.ZeroFreeBSTR(ip2);

                if (ip1 != IntPtr.Zero)
                    Marshal.ZeroFreeBSTR(ip1);
            }
        }
    }
}

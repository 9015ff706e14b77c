// Stand-in for the licence server client (LicenseClient over the licence server's native client library,
// which no part holds). There is no licence server here, so it always refuses: no product is ever
// configured and no licence is ever granted. Called members only.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.InteropServices;

namespace Bentley.SelectServer.Client
{
    /// <summary>
    /// Client of the licence server.
    /// </summary>
    public static partial class LicenseClient
    {
        /// <summary>Minutes a server licence lasts before it has to be renewed.</summary>
        public const int LICCLIENT_DURATION_Server = 15;

        /// <summary>Minutes a desktop licence lasts before it has to be renewed.</summary>
        public const int LICCLIENT_DURATION_Desktop = 15;

        /// <summary>Whether a licence server and activation key are configured for the product: never here.</summary>
        public static bool IsConfigured(int productId, string version, string serverName)
        {
            return false;
        }

        /// <summary>Checks out a server licence for the product: always refused.</summary>
        public static LicenseStatus StartServerLicense(int productId, string version, int duration,
            string userName, string computerName, string featureString, string serverName)
        {
            return LicenseStatus.Error;
        }

        /// <summary>The machine's architecture (machine information, no licence).</summary>
        public static Architecture GetComputerArchitecture()
        {
            return System.Environment.Is64BitOperatingSystem ? Architecture.X64 : Architecture.X86;
        }

        public static string GetOSVersion()
        {
            return System.Environment.OSVersion.VersionString;
        }

        public static string GetComputerName()
        {
            return System.Environment.MachineName;
        }

        /// <summary>The machine's identifier: its /etc/machine-id off Windows, else empty.</summary>
        public static string GetComputerSID(string computerName)
        {
            try { return System.IO.File.ReadAllText("/etc/machine-id").Trim(); }
            catch (System.Exception) { return string.Empty; }
        }

        /// <summary>Checks out a desktop licence for the product: always refused.</summary>
        public static LicenseStatus StartDesktopLicense(int productId, string version, int duration, string featureString)
        {
            return LicenseStatus.Error;
        }

        /// <summary>The project id that says "no project".</summary>
        public const string LICCLIENT_NULL_PROJECT_ID = null;

        /// <summary>Minutes between heartbeats of the product's licence.</summary>
        public static int GetConfiguredDuration(int productId)
        {
            return LICCLIENT_DURATION_Server;
        }

        /// <summary>Records a user's sign-in with the licence server: there is none, so it fails (-1).</summary>
        public static int AddUserLogin(Guid imsUserId)
        {
            return (int)LicenseStatus.Error;
        }

        /// <summary>Extends a usage session: no session was ever granted, so it fails (-1).</summary>
        public static int UpdateUsageEndTime(int productId, Guid usageId)
        {
            return (int)LicenseStatus.Error;
        }

        /// <summary>Checks out a server licence for the product: always refused, no usage id.</summary>
        public static LicenseStatus StartServerLicense(int productId, string version, string userName, string computerName,
            string featureString, IntPtr clientAttributes, string projectId, ref Guid usageId)
        {
            usageId = Guid.Empty;
            return LicenseStatus.Error;
        }

        /// <summary>Checks out a desktop licence for the product: always refused, no usage id.</summary>
        public static LicenseStatus StartDesktopLicense(int productId, string version, string featureString,
            IntPtr clientAttributes, string projectId, ref Guid usageId)
        {
            usageId = Guid.Empty;
            return LicenseStatus.Error;
        }

        /// <summary>Restarts a desktop licence: always refused, no usage id.</summary>
        public static LicenseStatus RestartDesktopLicense(int productId, string version, string featureString,
            IntPtr clientAttributes, string projectId, ref Guid usageId)
        {
            usageId = Guid.Empty;
            return LicenseStatus.Error;
        }

        /// <summary>Ends a desktop usage session: none was granted, so it fails (-1).</summary>
        public static int StopDesktopLicense(Guid usageId)
        {
            return (int)LicenseStatus.Error;
        }

        /// <summary>Names another licence server and activation key for the product: not kept (nothing is granted).</summary>
        public static int SetOverrideServerInformation(int productId, string serverName, string activationKey, bool persist)
        {
            return (int)LicenseStatus.Error;
        }

        /// <summary>A new, empty client attribute list; its handle goes to AddClientAttribute and FreeClientAttributesStruct.</summary>
        public static void InitClientAttributesStruct(ref IntPtr clientAttributes)
        {
            clientAttributes = GCHandle.ToIntPtr(GCHandle.Alloc(new List<string[]>()));
        }

        public static void AddClientAttribute(IntPtr clientAttributes, string key, string value, string metadata)
        {
            ((List<string[]>)GCHandle.FromIntPtr(clientAttributes).Target).Add(new[] { key, value, metadata });
        }

        public static void FreeClientAttributesStruct(ref IntPtr clientAttributes)
        {
            if (clientAttributes != IntPtr.Zero)
                GCHandle.FromIntPtr(clientAttributes).Free();
            clientAttributes = IntPtr.Zero;
        }

        /// <summary>Sends the client's logs to the licence server: there is none.</summary>
        public static void SendLogs(bool wait)
        {
        }

        /// <summary>Feature use in a usage session: refused (no session was granted), so no instance id.</summary>
        public static int StartFeature(Guid usageId, Guid featureId, ref int featureInstanceId, StringDictionary userData, DateTime time)
        {
            featureInstanceId = 0;
            return (int)LicenseStatus.Error;
        }

        public static int EndFeature(int featureInstanceId)
        {
            return (int)LicenseStatus.Error;
        }

        public static int MarkFeature(Guid usageId, Guid featureId, StringDictionary userData, DateTime time)
        {
            return (int)LicenseStatus.Error;
        }

        /// <summary>The proxy the licence client is configured with: none here.</summary>
        public static int GetProxyInformation(ref string proxyServerName, ref bool requiresAuthentication, ref string userName,
            ref string password, string handshake)
        {
            proxyServerName = null;
            requiresAuthentication = false;
            return (int)LicenseStatus.Error;
        }

        /// <summary>The organisation of the activated licence: there is none.</summary>
        public static string GetOrganizationID()
        {
            return string.Empty;
        }
    }
}

using System;
using System.Windows.Forms;
using System.Security;
using System.Security.Principal;
using System.Net;
using System.Xml.XPath;
using Microsoft.Win32;
using Bentley.IModel.Core.Native;

namespace Bentley.IModel.Core
{
    /// <summary>
    /// Contains information about the Application using the i-models APIs.
    /// </summary>
    public static class IModelApplication
    {
        private static bool         s_isValidApplication;

        /// <summary>
        /// These PBKDF2 settings are passed straight to the native passcode check: 10000
        /// iterations, a 32-byte subkey and a 16-byte salt. They must match the values used when
        /// the passcode was made, or the check fails.
        /// </summary>
        private static int          s_PBKDF2Iterations          = 10000;
        private static int          s_PBKDF2SubKeyLength        = 32;
        private static int          s_passcodeSaltSize          = 16;

        static IModelApplication()
        {
            // The application starts out as not validated, and the default company and application
            // names are used until the caller sets them.
            s_isValidApplication = false;
            CompanyName     = "Bentley Systems, Incorporated";
            ApplicationName = "Generic i-model Application";
            UserName        = "";
        }

        /// <summary>
        /// Gets or seta the Name of the Application using teh i-model objects service.
        /// </summary>
        public static string ApplicationName{ get; set; }

        /// <summary>
        /// Gets or set the passcode of the Application using the i-model objects service.
        /// </summary>
        public static string ApplicationCode{ get; set; }

        /// <summary>
        /// Gets or set proxy server name
        /// </summary>
        public static string ProxyServer { get; set; }

        /// <summary>
        /// Gets or set web-proxy server to use while downloading and uploading i-models.
        /// </summary>
        public static WebProxy WebProxy{ get; set; }

        /// <summary>
        /// Gets or sets the name of the Company producing the Application that uses the i-model objects service.
        /// </summary>
        public static string CompanyName { get; set; }

        /// <summary>
        /// Example: "(Windows 10 Pro; 64-bit; Bentley Systems, Incorporated; Generic i-model
        /// Application)". The first part is the registry product name, then the OS bitness (not the
        /// process bitness), then the company and application names.
        /// </summary>
        internal static string UserAgentComment
        {
            get
            {
                string osName = GetFriendlyWindowsVersionName1 ();
                
                string bitness;
                
                if (Environment.Is64BitOperatingSystem)
                    bitness = "64-bit";
                else
                    bitness = "32-bit";
                
                return String.Format ("({0}; {1}; {2}; {3})", osName, bitness, CompanyName, ApplicationName);
            }
        }

        internal static string  UserName{ get; set; }

        internal static bool CheckApplicationCode()
        {
            // Any failure in the native check, including a null ApplicationCode, is treated as
            // invalid and never as an exception.
            try
            {
                return Native.Utilities.CheckApplicationCode(ApplicationCode, CompanyName, ApplicationName,
                                                        s_passcodeSaltSize, s_PBKDF2SubKeyLength, s_PBKDF2Iterations);
            }
            catch
            {
                return false;
            }
        }

        private static string GetFriendlyWindowsVersionName1 ()
        {
            RegistryKey localMachine    = Registry.LocalMachine;

            RegistryKey key             = localMachine.OpenSubKey ("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion");

            // Reads ProductName under CurrentVersion. If the key or value is missing, the null
            // result throws when dereferenced.
            object obj                  = key.GetValue ("ProductName");

            return obj.ToString ();
        }
    }
}

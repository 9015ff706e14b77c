/*
 * Presents the machine's proxy configuration as static properties. Each getter and setter reads or
 * writes the matching MachineConfiguration member directly, and nothing is kept in this class, so
 * a value set here is seen by every other reader of MachineConfiguration and the reverse. Because
 * the class is static, these settings are shared by the whole process rather than held per session
 * or per request.
 */
using Bentley.Licensing.Common;

namespace Bentley.Licensing.LicenseManagement
{
    public static class ProxySettings
    {
        public static bool UseProxy
        {
            get
            {
                return MachineConfiguration.ProxyEnabled;
            }
            set
            {
                MachineConfiguration.ProxyEnabled = value;
            }
        }

        public static string ProxyName
        {
            get
            {
                return MachineConfiguration.ProxyName;
            }
            set
            {
                MachineConfiguration.ProxyName = value;
            }
        }

        public static string ProxyUsername
        {
            get
            {
                return MachineConfiguration.ProxyUserName;
            }
            set
            {
                MachineConfiguration.ProxyUserName = value;
            }
        }

        /// <summary>
        /// The password is passed through exactly as MachineConfiguration holds it; this class
        /// applies no transformation.
        /// </summary>
        public static string ProxyPassword
        {
            get
            {
                return MachineConfiguration.ProxyPassword;
            }
            set
            {
                MachineConfiguration.ProxyPassword = value;
            }
        }

        /// <summary>
        /// Backed by SystemProxyEnabled, which is separate from ProxyEnabled; this class does not
        /// tie the two flags together.
        /// </summary>
        public static bool UseSystemProxy
        {
            get
            {
                return MachineConfiguration.SystemProxyEnabled;
            }
            set
            {
                MachineConfiguration.SystemProxyEnabled = value;
            }
        }

        public static bool UseDefaultCredentials
        {
            get
            {
                return MachineConfiguration.UseDefaultCredentials;
            }
            set
            {
                MachineConfiguration.UseDefaultCredentials = value;
            }
        }

        /// <summary>
        /// Only the flag is stored here; the matching username and password live in their own
        /// properties.
        /// </summary>
        public static bool ProxyNeedsAuthentication
        {
            get
            {
                return MachineConfiguration.ProxyNeedsAuthentication;
            }
            set
            {
                MachineConfiguration.ProxyNeedsAuthentication = value;
            }
        }
    }
}

using System;
using System.IO;
using Microsoft.Win32;

namespace Bentley.Licensing.Service
{
    /// <summary>
    /// Registers a URL scheme for the current user so that a browser sign-in's redirect to it opens
    /// the OIDC protocol handler installed beside this program (Bentley.OIDC.Protocol.Handler.exe -r URL).
    /// </summary>
    public class RegistryConfig
    {
        private readonly string m_scheme;

        public RegistryConfig(string scheme)
        {
            m_scheme = scheme;
        }

        public void Configure()
        {
            string handler = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Bentley.OIDC.Protocol.Handler.exe");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + m_scheme))
            {
                key.SetValue("", "URL:" + m_scheme + " Protocol");
                key.SetValue("URL Protocol", "");
                using (RegistryKey command = key.CreateSubKey(@"shell\open\command"))
                    command.SetValue("", "\"" + handler + "\" -r \"%1\"");
            }
        }
    }
}

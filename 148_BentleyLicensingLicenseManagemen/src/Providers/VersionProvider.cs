/*
 * Reports the version of the assembly containing this provider, read once when an instance is
 * created.
 */
using System;
using System.Reflection;
using Bentley.Licensing.LicenseManagement.Interfaces;

namespace Bentley.Licensing.LicenseManagement.Providers
{
    public class VersionProvider : IVersionProvider
    {
        /// <summary>
        /// Read at construction, so each GetCurrent call returns this same stored value.
        /// </summary>
        private readonly Version _currentVersion = Assembly.GetExecutingAssembly().GetName().Version;

        public Version GetCurrent()
        {
            return _currentVersion;
        }
    }
}

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    public interface IServerModeResolver
    {
        /// <summary>
        /// Server Mode can be used to conditionally enable several features
        /// in licensing that are beneficial for a managed environment
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Reports the machine configuration setting for the special SYSTEM named-user handling;
        /// read independently of Enabled.
        /// </summary>
        bool NamedKeySYSTEMEnabled { get; }
    }
}

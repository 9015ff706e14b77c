/*
 * Read-only machine settings made of mode flags and path values. FeatureTrackingDb reads
 * ServerModeEnabled to choose between the all-users and the per-user data folder.
 */
namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    public interface IMachineConfigResolver
    {
        bool ServerModeEnabled { get; }
        bool NamedKeySYSTEMEnabled { get; }
        bool DeployedSESMode { get; }
        bool DeployedSESEnabled { get; }
        bool CCNeverLaunch { get; }
        bool IsSystemAccount { get; }

        string FeatureDbUploadPath { get;}

        bool CloudTokenBypassEnabled { get; }
        string CloudTokenPathOverride { get; }
        string UncommittedUsageCsvPath { get; }
    }
}

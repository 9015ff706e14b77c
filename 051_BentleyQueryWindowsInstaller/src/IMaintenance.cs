/*
 * Declares repair and uninstall operations, each paired with a bool property; UnInstall takes a
 * flag for running silently.
 */
namespace Bentley.QueryWindowsInstaller
    {
#pragma warning disable 1591 // disable missing documentation
    /// <summary>
    /// Maintenance interface
    /// </summary>
    public interface IMaintenance
        {
        bool IsRepair { get; }
        void Repair ();
        bool IsUninstall { get; }
        void UnInstall (bool silent);
        }
#pragma warning restore 1591 // restore missing documentation
    }

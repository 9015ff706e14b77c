/*
 * Supplies the directory in which persisted data is kept.
 */
using System.IO;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    public interface IPersistenceLocationProvider
    {
        DirectoryInfo GetPersistenceLocation();
    }
}

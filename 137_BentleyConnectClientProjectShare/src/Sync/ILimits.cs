/*
 * Exposes limits on single-file size, folders per project and total project file size.
 */
namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
    public interface ILimits
    {
        long SingleFileSizeLimit { get; set; }

        int FoldersPerProjectLimit { get; set; }

        long ProjectFileSizeLimit { get; set; }
    }
}

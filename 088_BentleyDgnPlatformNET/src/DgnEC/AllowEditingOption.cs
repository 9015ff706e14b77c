/*
 * Editing permission choice: 0 allows editing, 1 refuses it, 2 limits it to markup files.
 */
namespace Bentley.DgnPlatformNET.DgnEC
{
    public enum AllowEditingOption
    {
        Yes = 0,
        No  = 1,
        MarkupFilesOnly = 2
    }
}

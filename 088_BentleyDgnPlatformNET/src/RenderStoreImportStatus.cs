/*
 * Import remap outcome; the value 0 reports an invalid source index, not success.
 */
namespace Bentley.DgnPlatformNET
{
    public enum RenderStoreImportStatus : int
    {
        InvalidSourceIndex = 0,
        NotRemapped = 1,
        RemappedToExistingStyle = 2,
        RemappedToNewStyle = 3
    }
}

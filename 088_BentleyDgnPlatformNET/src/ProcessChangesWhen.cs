/*
 * When changes are processed: before (0) or after (1) processing.
 */
namespace Bentley.DgnPlatformNET
{
    public enum ProcessChangesWhen : int
    {
        BeforeProcessing = 0,
        AfterProcessing = 1
    }
}

/*
 * Relative path choice: never, allow, or create if possible, numbered 0 to 2.
 */
namespace Bentley.DgnPlatformNET
{
    public enum RelativePathPreference : int
    {
        Never = 0,
        Allow = 1,
        CreateIfPossible = 2
    }
}

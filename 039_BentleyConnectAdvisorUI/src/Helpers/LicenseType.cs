/*
 * Enumerates license states, with Undefined at -1 below NoAccess at 0.
 */
namespace Bentley.Connect.Advisor.UI.Helpers
{
    public enum LicenseType
    {
        Undefined = -1,
        NoAccess = 0,
        FullAccess = 1,
        ShutdownWarning = 2,
        PartialShutdown = 3
    }
}

/*
 * Connection scope choice with values 0 for model, 1 for file and 2 for path.
 */
namespace Bentley.DgnPlatformNET.DgnEC
{
    public enum ConnectionScopeOption
    {
        Model = 0,
        File = 1,
        Path = 2
    }
}

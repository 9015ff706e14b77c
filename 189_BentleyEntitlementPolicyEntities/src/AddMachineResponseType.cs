/*
 * Results of adding a machine, with values stepping by ten from Success at zero.
 */
namespace Bentley.Entitlement.PolicyEntities
{
    public enum AddMachineResponseType
    {
        Success = 0,
        ValidationError = 10,
        MachineLimitExceeded = 20,
        VersionMismatch = 30
    }
}

/*
 * Registration result; zero is success, and the failures run without gaps from 147457 to 147460.
 */
namespace Bentley.DgnPlatformNET
{
    public enum RegisteredApplicationStatus : int
    {
        Success = 0,
        NameNotUnique = 147457,
        NotFound = 147458,
        CannotWriteToFile = 147459,
        CannotCreateElement = 147460
    }
}

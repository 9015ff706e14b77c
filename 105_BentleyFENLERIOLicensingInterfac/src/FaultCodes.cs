/*
 * Fault numbers 100 to 103, kept apart from the event identifiers; like those, they are static
 * readonly and not const.
 */
namespace Bentley.FENLERIO.Licensing.Interface.V1
{
    public class FaultCodes
    {
        public static readonly int USER_SESSION_NOT_ACTIVE = 100;
        public static readonly int USER_ALREADY_LOGGED_IN = 101;
        public static readonly int UNHANDLED_EXCEPTION = 102;
        public static readonly int SERVICE_UNAVAILABLE = 103;
    }
}

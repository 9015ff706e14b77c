/*
 * Integer identifiers for events, declared static readonly rather than const, so they cannot be
 * used as switch case labels.
 */
namespace Bentley.FENLERIO.Licensing.Interface.V1
{
    public class EventCodes
    {
        public static readonly int USER_LOGIN = 1;
        public static readonly int USER_LOGOUT = 2;
        public static readonly int ACCEPT_EULA = 3;
        public static readonly int FEATURE_TRACKED = 4;
    }
}

/*
 * Holds a static error code value, where zero marks success.
 */
namespace Bentley.Connect.Client.CloudLib
    {
    public class WSGErrorCodes
        {
        public static readonly int SUCCESS = 0;

        public WSGErrorCodes()
            {
            }
        }
    }

/*
 * Chooses between debug and error output when ClassicLicense logs a message.
 */
namespace Bentley.Connect.Client.Framework.Licensing
{
    public enum LogLevel
    {
        ERROR = -1,
        DEBUG = 0
    };
}

/*
 * Holds an error string and a log string. The error can be set, but the log has no setter and can
 * only be appended to.
 */
using System.Security.Permissions;
namespace Bentley.DesignLinks
{
    public interface ILinkFollowLog
    {
        // Methods
        string GetErrorString();
        void SetErrorString(string pErrorString);
        string GetLogString();
        void AppendToLogString(string pString);
    }
}

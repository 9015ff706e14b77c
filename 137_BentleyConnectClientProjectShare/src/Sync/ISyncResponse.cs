/*
 * Wraps a response as a JSON object plus a success check.
 */
using Newtonsoft.Json.Linq;

namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
    public interface ISyncResponse
    {
        JObject GetJson();
        bool IsSuccess();
    }
}

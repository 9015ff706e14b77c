/*
 * Sends GET, POST with a JSON body, or DELETE for a query.
 */
namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
    public interface ISyncRequest
    {
        ISyncResponse Get(string query);
        ISyncResponse Post(string query, string json);
        ISyncResponse Delete(string query);
    }
}

/*
 * Reduced project record holding only instance id, name and number.
 */
namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class ProjectInfo
    {
        public string instanceId { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
    }
}

/*
 * Holds an instance's id, class and schema names, plus its project properties.
 */
namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class ProjectAfterChangeDTO
    {
        public string instanceId { get; set; }
        public string className { get; set; }
        public string schemaName { get; set; }
        public ProjectDTO properties { get; set; }
    }
}

/*
 * Pairs a change string with the instance state after that change.
 */
namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class ProjectCreateResponseChangedInstance
    {
        public string change { get; set; }
        public ProjectAfterChangeDTO instanceAfterChange { get; set; }
    }
}

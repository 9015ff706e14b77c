namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    /// <summary>
    /// A prefInfo is either associated with a user or a Project
    /// </summary>
    public enum PrefSyncType { User = 0, Project = 1};
}

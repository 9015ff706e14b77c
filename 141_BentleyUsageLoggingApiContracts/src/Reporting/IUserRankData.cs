/*
 * Declares settable properties for one user's ranking record: identity, organization and global
 * ranks, points and level progress.
 */
namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    public interface IUserRankData
    {
        string ImsId { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        string Email { get; set; }
        int OrgRank { get; set; }
        int GlobalRank { get; set; }
        int TotalPoints { get; set; }
        string Level { get; set; }
        string NextLevel { get; set; }
        /// <summary>
        /// A stored value; nothing here derives it from TotalPoints.
        /// </summary>
        int PointsToNextLevel { get; set; }
    }
}

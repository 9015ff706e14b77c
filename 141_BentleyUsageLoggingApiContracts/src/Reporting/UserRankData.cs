/*
 * Holds one user's ranking profile: identity, name, email, current and next level, total points,
 * points still needed, and organization and global rank. It can be created empty for deserializers
 * or copied from any IUserRankData. Its JSON and DataContract names match the property names
 * exactly.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    [DataContract]
    public class UserRankData : IUserRankData
    {
        /// <summary>
        /// The parameterless constructor leaves the strings null and the numbers at 0.
        /// </summary>
        public UserRankData()
        {
        }

        /// <summary>
        /// Copies all ten values one by one; a null argument throws NullReferenceException on the
        /// first read.
        /// </summary>
        public UserRankData(IUserRankData userRankData)
        {
            this.ImsId = userRankData.ImsId;
            this.FirstName = userRankData.FirstName;
            this.LastName = userRankData.LastName;
            this.Email = userRankData.Email;
            this.Level = userRankData.Level;
            this.NextLevel = userRankData.NextLevel;
            this.TotalPoints = userRankData.TotalPoints;
            this.PointsToNextLevel = userRankData.PointsToNextLevel;
            this.OrgRank = userRankData.OrgRank;
            this.GlobalRank = userRankData.GlobalRank;
        }

        [JsonProperty(PropertyName = "ImsId")]
        [DataMember(Name = "ImsId")]
        public string ImsId { get; set; }
        [JsonProperty(PropertyName = "FirstName")]
        [DataMember(Name = "FirstName")]
        public string FirstName { get; set; }
        [JsonProperty(PropertyName = "LastName")]
        [DataMember(Name = "LastName")]
        public string LastName { get; set; }
        [JsonProperty(PropertyName = "Email")]
        [DataMember(Name = "Email")]
        public string Email { get; set; }
        /// <summary>
        /// Ranks and point totals are plain ints with no range checks here.
        /// </summary>
        [JsonProperty(PropertyName = "OrgRank")]
        [DataMember(Name = "OrgRank")]
        public int OrgRank { get; set; }
        [JsonProperty(PropertyName = "GlobalRank")]
        [DataMember(Name = "GlobalRank")]
        public int GlobalRank { get; set; }
        [JsonProperty(PropertyName = "TotalPoints")]
        [DataMember(Name = "TotalPoints")]
        public int TotalPoints { get; set; }
        [JsonProperty(PropertyName = "Level")]
        [DataMember(Name = "Level")]
        public string Level { get; set; }
        [JsonProperty(PropertyName = "NextLevel")]
        [DataMember(Name = "NextLevel")]
        public string NextLevel { get; set; }
        [JsonProperty(PropertyName = "PointsToNextLevel")]
        [DataMember(Name = "PointsToNextLevel")]
        public int PointsToNextLevel { get; set; }
    }

}

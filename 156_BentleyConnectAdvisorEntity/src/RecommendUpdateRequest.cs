using System.Runtime.Serialization;

namespace Bentley.Connect.Advisor.Entity
{
    /// <summary>
    /// DataContract to create the body for Recommend Update API
    /// </summary>
    public class RecommendUpdateRequest : RecommendRequest
    {
        /// <summary>
        /// Create a member object for Id value for the recommend update request object
        /// </summary>
        [DataMember]
        public string Id { get; set; }
    }
}

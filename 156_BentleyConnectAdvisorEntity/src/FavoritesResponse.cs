using System.Runtime.Serialization;

namespace Bentley.Connect.Advisor.Entity
{
    /// <summary>
    /// Rest API Service returns array/list of Favorites Response
    /// Takes Id, ItemType, ItemSubType & ItemJsonString 
    /// </summary>
    [DataContract]
    public class FavoritesResponse
    {
        /// <summary>
        /// Item Id 
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Type of the content to be posted to favorites eg. Course
        /// </summary>
        [DataMember]
        public string ItemType { get; set; }

        /// <summary>
        /// SubType of the content to be posted to favorites eg. video
        /// </summary>
        [DataMember]
        public string ItemSubType { get; set; }

        /// <summary>
        /// Entire content item 
        /// </summary>
        [DataMember]
        public string ItemJsonString { get; set; }
    }
}

using System.Collections.Generic;

namespace Bentley.Connect.Advisor.Entity.YouTubeModel
{
    /// <summary>
    /// The videos of a product's YouTube channel as the product settings service keeps them, with the channel's id.
    /// </summary>
    public class YouTubeItemList
    {
        public string ChannelID { get; set; }
        public List<YouTubeItem> YouTubeItems { get; set; }
    }
}

using System.Collections.Generic;

namespace Bentley.Connect.Client.CloudLib.Cloud
{
    public class Asset
    {
        public string Id { get; set; }  
        public string Name { get; set; }
        /// <summary>
        /// Holds an int while Industry.Id is a string, so matching an asset to its industry needs a
        /// conversion.
        /// </summary>
        public int IndustryId { get; set; }
    }

    //IndustryModel has IndustryName, IndustryID and "assets", which is a list of Asset (AssetModel)
    public class Industry
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<Asset> Assets { get; set; }
    }

    //AssetsIndustries has an array ("records") of Industries
    public class AssetIndustries
    {
        /// <summary>
        /// Null when the response has no "records" key.
        /// </summary>
        public List<Industry> Records { get; set; }
    }
}

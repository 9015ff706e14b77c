using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    /// <summary>
    /// Checkout Product Model
    /// Note: Not using properties with internal fields, as the Respose Deserialize get affected.
    /// </summary>
    public class Product
    {
        /// <summary>
        /// Product Id
        /// </summary>
        [JsonProperty]
        [DataMember]
        public int ProductID;
        /// <summary>
        /// Feature String
        /// </summary>
        [JsonProperty]
        [DataMember]
        public string FeatureString;
        /// <summary>
        /// Name of the product
        /// </summary>
        [JsonProperty]
        [DataMember]
        public string ProductName;
    }
}

/*
 * Mirrors a JSON search response shaped as response.docs plus numFound, where each doc carries
 * only a brand and a product ID. Newtonsoft.Json binds Brand, ProductID and numFound through their
 * JsonProperty names, and the unattributed response and docs properties by their own names. By
 * default, extra keys in each doc are ignored.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.Enums;

namespace Bentley.Connect.Advisor.Entity
{
    public class ProductAttributeslist
    {
        public ProductAttributeResponse response { get; set; }
    }

    public class ProductAttributeResponse
    {
        public List<ProductAttribute> docs { get; set; }

        [JsonProperty("numFound")]
        public int numFound { get; set; }
    }

    public class ProductAttribute
    {
        private string m_brand;
        private string m_productID;
        [JsonProperty(PropertyName = "Brand")]
        public string Brand
        {
            get
            {
                return m_brand;
            }
            set
            {
                m_brand = value;
            }
        }

        [JsonProperty(PropertyName = "ProductID")]
        public string ProductID
        {
            get
            {
                return m_productID;
            }
            set
            {
                m_productID = value;
            }
        }
    }
}

/*
 * Holds a token expiry and the product keys it covers. It can flatten those keys into one
 * comma-separated string, which HashData embeds as its products field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;


namespace Bentley.Entitlement.PolicyEntities
{
    [DataContract]
    public class CloudToken
    {
        public CloudToken(DateTime expiresOn, List<ProductKey> productList)
        {
            this.ExpiresOn = expiresOn;
            this.ProductKeys = productList;
        }

        [Required]
        [DataMember]
        public DateTime ExpiresOn { get; set; }

        [Required]
        [DataMember]
        public List<ProductKey> ProductKeys { get; set; }

        /// <summary>
        /// Each key becomes ProductId, "$$", FeatureString; for example, keys 42/"ABC" and 7/""
        /// give "42$$ABC,7$$".
        /// </summary>
        public string GetProductKeysString()
        {
            return String.Join(",", ProductKeys.Select(pk => String.Format("{0}$${1}", pk.ProductId, pk.FeatureString)));
        }
    }
}

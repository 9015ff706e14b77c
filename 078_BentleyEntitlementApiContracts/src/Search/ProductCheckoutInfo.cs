using Bentley.SelectServer.SES.ApiContracts;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// Product checkout info to be used by entitlement service
    /// </summary>
    public class ProductCheckoutInfo
    {
        /// <summary>
        /// Entitlement status
        /// </summary>
        public EntitlementStatus EntitlementStatus { get; set; }

        /// <summary>
        /// Product
        /// </summary>
        public Product Product { get; set; }

        /// <summary>
        /// Max checkout date
        /// </summary>
        public DateTime MaxCheckoutDate { get; set; }
    }

    /// <summary>
    /// Product checkout info request
    /// </summary>
    [DataContract]
    public class ProductCheckoutInfoRequest
    {
        /// <summary>
        /// Gets or Sets Products
        /// </summary>
        [DataMember]
        [Required]
        public List<Product> Products { get; set; }

        /// <summary>
        /// Gets or Sets UserId
        /// </summary>
        [DataMember]
        public Guid? UserId { get; set; }
    }
}

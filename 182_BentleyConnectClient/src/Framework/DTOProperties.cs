namespace Bentley.Connect.Client.Framework
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Security.Cryptography;

    /// <summary>
    /// Data Transfer Object for the properties of a Product Getting Started.
    /// This class is used to hold the values of a Product Getting Started. It features
    /// all of the entries corresponding to it in the API.
    /// </summary>
    public class DTOProperties
    {
        /// <summary>
        /// List of Series that the product needs to complete
        /// </summary>
        public List<DTOSeries> series { get; set; }

        /// <summary>
        /// Name of the Product
        /// </summary>
        public string productname { get; set; }
    }
}

namespace Bentley.Connect.Client.Framework
{
    using System;
    using System.ComponentModel.Composition;
    using System.Security.Cryptography;

    /// <summary>
    /// Data Transfer Object for Product Getting Started.
    /// This class is used to hold the values of a Product Getting Started. It features
    /// all of the entries corresponding to it in the API.
    /// </summary>
    public class DTOProductGettingStarted
    {
        /// <summary>
        /// Id
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Namespace
        /// </summary>
        public string @namespace { get; set; }

        /// <summary>
        /// Properties
        /// </summary>
        public DTOProperties properties { get; set; }

        /// <summary>
        /// Time Stamp
        /// </summary>
        public int timeStamp { get; set; }
    }
}

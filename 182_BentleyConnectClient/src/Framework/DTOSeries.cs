namespace Bentley.Connect.Client.Framework
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Security.Cryptography;

    /// <summary>
    /// Data Transfer Object for Series of "Getting Started".
    /// This class is used to hold the values of a Series in "Getting Started". It features
    /// all of the entries corresponding to it in the API.
    /// </summary>
    public class DTOSeries
    {
        /// <summary>
        /// Name of the Series
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Culture
        /// </summary>
        public string culture { get; set; }

        /// <summary>
        /// Number of the Series
        /// </summary>
        public int series { get; set; }

        /// <summary>
        /// List of steps requiered to complete the series
        /// </summary>
        public List<DTOStep> steps { get; set; }
    }
}

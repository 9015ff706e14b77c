namespace Bentley.Connect.Client.Framework
{
    using System;
    using System.ComponentModel.Composition;
    using System.Security.Cryptography;

    /// <summary>
    /// Data Transfer Object for a Step of "Getting Started".
    /// This class is used to hold the values of a Step in a Series of "Getting Started".
    /// </summary>
    public class DTOStep
    {
        /// <summary>
        /// Whether the step is finished
        /// </summary>
        public bool finished { get; set; }

        /// <summary>
        /// Name of step
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// order in UI
        /// </summary>
        public int order { get; set; }

        /// <summary>
        /// Url of step when is clicked in UI
        /// </summary>
        public string url { get; set; }
    }
}

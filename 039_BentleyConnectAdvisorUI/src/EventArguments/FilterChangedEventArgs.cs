using System;

namespace Bentley.Connect.Advisor.UI.EventArguments
{
    /// <summary>
    /// Represents all event arguments for FilterChanged feature
    /// </summary>
    public class FilterChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the arguments.
        /// </summary>
        /// <value>
        /// The arguments.
        /// </value>
        public object Args { get; set; }
    }
}

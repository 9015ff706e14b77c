using System;

namespace Bentley.Connect.Advisor.UI.EventArguments
{
    /// <summary>
    /// Represents all event arguments for KnowledgeMap feature
    /// </summary>
    public class KnowledgeMapEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the feature.
        /// </summary>
        /// <value>
        /// The feature.
        /// </value>
        public string Feature { get; set; }
    }
}

namespace Bentley.ECObjects
    {
    /// <summary>
    /// Interface for an object that has a description.
    /// </summary>
    public interface IECDescribed
        {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <remarks>
        /// A description of this item. This value may be empty but cannot be null.
        /// </remarks>
        /// <value>The description.</value>
        string Description { get; set; }
        }
    }

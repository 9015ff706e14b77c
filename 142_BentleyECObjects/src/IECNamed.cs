namespace Bentley.ECObjects
    {
    /// <summary>
    /// Interface for an object that has a name and a display label.
    /// </summary>
    public interface IECNamed
        {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the display label.
        /// </summary>
        /// <value>The display label.</value>
        string DisplayLabel { get; set; }
        }
    }

namespace Bentley.ECObjects
    {
    /// <summary>
    /// Interface for a named object that can tell whether its display label is defined.
    /// </summary>
    public interface IECNamedDisplayLabelDefined
        {
        /// <summary>
        /// Gets a value indicating whether the display label is defined.
        /// </summary>
        bool IsDisplayLabelDefined { get; }
        }
    }

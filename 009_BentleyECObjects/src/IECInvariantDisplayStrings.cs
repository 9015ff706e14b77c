namespace Bentley.ECObjects
{
    /// <summary>
    /// Interface for providing both display label and description strings that are not dependent on the active culture.
    /// </summary>
    public interface IECInvariantDisplayStrings
        {
        /// <summary>
        /// Get the display label.
        /// </summary>
        string InvariantDisplayLabel { get; }

        /// <summary>
        /// Get the short description.
        /// </summary>
        string InvariantDescription { get; }
        }
}

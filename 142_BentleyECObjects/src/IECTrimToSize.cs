namespace Bentley.ECObjects
    {
    /// <summary>
    /// Interface for an object that can release unused capacity.
    /// </summary>
    public interface IECTrimToSize
        {
        /// <summary>
        /// Trims the object to its current size.
        /// </summary>
        void TrimToSize ();
        }
    }

namespace Bentley.ECObjects
    {
    /// <summary>
    /// A fixed table of strings shared by a binary writer and reader: strings found in it are written as their
    /// index instead of their text.
    /// </summary>
    public interface IStringTableAccessor
        {
        /// <summary>Returns the index of value in the table, or -1 if it isn't there.</summary>
        int IndexOf (string value);

        /// <summary>Gets the string at index.</summary>
        string this[int index] { get; }

        /// <summary>
        /// Gets the number of indices the fixed table reserves: indices of the per-stream table are written shifted
        /// by this amount, so the two tables never share an index.
        /// </summary>
        int MaximumReservedIndex { get; }
        }
    }

using System.Collections.Generic;

namespace Bentley.ECSystem.Operations
    {
    /// <summary>
    /// Provides helper methods to create operation sequences
    /// more easily.
    /// </summary>
    public static class OperationSequenceHelper
        {
        /// <summary>
        /// Creates a sequence with the specified operations.
        /// </summary>
        /// <param name="operations">Operations that will compose the sequence</param>
        /// <returns>Operation sequence instance</returns>
        public static IList<ECOperation> CreateSequence (params ECOperation[] operations)
            {
            // Copies the array into a new list, so the result can be changed without touching the
            // params array; with no arguments it is an empty list.
            return new List<ECOperation> (operations);
            }
        }
    }

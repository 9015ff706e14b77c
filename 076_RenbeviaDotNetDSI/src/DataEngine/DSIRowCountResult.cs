using System;

namespace Renbevia.DotNetDSI.DataEngine
{
    /// <summary>
    /// Row count value provider for never-executed statements.
    /// </summary>
    public class DSIRowCountResult : IRowCountResult, IDisposable
    {
        #region Constructor

        /// <summary>
        /// Create an instance of a row count result with the specified count value.
        /// </summary>
        /// <param name="rowCount">The row count value.</param>
        public DSIRowCountResult(long rowCount)
        {
            // The count is fixed when the object is built and never changes afterward.
            RowCount = rowCount;
        }

        #endregion // Constructor

        #region IRowCountResult Overrides

        /// <summary>
        /// The row count value.
        /// </summary>
        public long RowCount { get; private set; }

        #endregion // IRowCountResult Overrides

        #region IDisposable Overrides

        /// <summary>
        /// Release resources used by the row count handler. No-op method since there are no
        /// resources present.
        /// </summary>
        public void Dispose()
        {
            // No-op since no resources present.
        }

        #endregion // IDisposable Overrides
    }
}

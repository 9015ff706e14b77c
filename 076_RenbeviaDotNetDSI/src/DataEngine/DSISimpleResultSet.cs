using System.Collections.Generic;

namespace Renbevia.DotNetDSI.DataEngine
{
    /// <summary>
    ///  Provides a simplified interface for implementing a forward iteration-only result set.
    /// </summary>
    public abstract class DSISimpleResultSet : IResultSet
    {
        /// <summary>
        /// Initializes a new instance of the DSISimpleResultSet class.
        /// </summary>
        /// <param name="log"> An <see cref="ILogger" /> object to be used for logging. </param>
        protected DSISimpleResultSet(ILogger log)
        {
            // The null check runs before anything else so a missing logger fails here instead of
            // at the first logged call.
            Utilities.NullCheck("log", log);

            // -1 means "before the first row"; the first successful Move brings it to 0.
            CurrentRow = -1;
            // -1 stands for an unknown row count until a subclass sets it.
            RowCount = -1;
            Log = log;

            // The logger is passed as the only parameter, so the entry line shows the logger
            // itself.
            LogUtilities.LogFunctionEntrance(Log, log);
        }



#region "Public Methods"

        /// <summary>
        ///  Closes the cursor and puts the back into a prepared state.
        /// </summary>
        public void CloseCursor()
        {
            LogUtilities.LogFunctionEntrance(Log);

            // Reset the internal state.
            CurrentRow = -1;

            // The row counter is reset before the subclass closes, so it reads -1 even if
            // DoCloseCursor throws.
            DoCloseCursor();
        }

        /// <summary>
        ///  Frees unmanaged resources.
        /// </summary>
        public virtual void Dispose()
        {
            // Does nothing.
        }

        /// <summary>
        ///  Moves the cursor forward for retrieving a new row.
        /// </summary>
        /// <param name="direction"> A <see cref="MoveDirection"/> that indicates the direction to move. </param>
        /// <param name="offset"> A long indication the offset to move. </param>
        /// <returns> Whether new row exists. </returns>
        /// <exception cref="DSIException"> If the direction is not Next. </exception>
        public bool Move(MoveDirection direction, long offset)
        {
            LogUtilities.LogFunctionEntrance(Log, direction, offset);

            // DSISimpleResultSet does not support the scroll operations.
            if (MoveDirection.Next != direction)
            {
                // Only Next is accepted, and offset is never used, so each call advances exactly
                // one row.
                throw ExceptionBuilder.CreateException(Properties.Resources.DIRECTION_NOT_SUPPORTED);
            }

            bool result = MoveToNextRow();
            // The counter goes up even when MoveToNextRow returns false, so after the last row it
            // sits one past the end.
            CurrentRow++;
            return result;
        }

        /// <summary>
        ///  Moves the cursor back to the before first row.
        /// </summary>
        public void Reset()
        {
            LogUtilities.LogFunctionEntrance(Log);

            // The subclass result is ignored; the counter is reset whether or not the rewind
            // succeeded.
            MoveToBeforeFirstRow();
            CurrentRow = -1;
        }

        /// <summary>
        ///  Sets the cursor type.
        /// </summary>
        /// <param name="cursorType"> A <see cref="CursorType"/> object describing the desired cursor type. </param>
        /// <exception cref="DSIException"> If the cursor type is not ForwardOnly. </exception>
        public void SetCursorType(CursorType cursorType)
        {
            LogUtilities.LogFunctionEntrance(Log, cursorType);

            // ForwardOnly is accepted silently; any other type throws, since no scrolling is
            // offered.
            if (CursorType.ForwardOnly != cursorType)
            {
                throw ExceptionBuilder.CreateException(Properties.Resources.CURSOR_TYPE_NOT_SUPPORTED);
            }
        }

        /// <summary>
        /// Ignored function.
        /// </summary>
        public void SetFetchRowsetSize(uint rowsetSize)
        {
            // Does nothing.
        }

#endregion



#region "Protected Methods"

        /// <summary>
        ///  Performs the driver specific subclass implementation of closing the cursor.
        /// </summary>
        protected abstract void DoCloseCursor();

        /// <summary>
        ///  Performs the driver specific subclass implementation of moving to before the first row of the result set.
        /// </summary>
        /// <returns> True if the move is successful. </returns>
        protected abstract bool MoveToBeforeFirstRow();

        /// <summary>
        ///  Performs the driver specific subclass implementation of moving to the next row.
        /// </summary>
        /// <returns> True if the row is successfully moved or false if there are no more rows. </returns>
        protected abstract bool MoveToNextRow();

#endregion



#region "Public Properties"

        /// <summary>
        ///  Gets the metadata for all columns in the result set.
        /// </summary>
        public abstract IList<IColumn> SelectColumns
        {
            get;
        }

#endregion



#region "Private Properties"

        /// <summary>
        ///  Gets the internal tracking mechanism of the row index counter.
        ///  Position is zero-based. 0 is the first row, 1 is the second row, etc.
        /// </summary>
        protected long CurrentRow
        {
            // Only this class moves the row counter; subclasses can read it but not set it.
            private set;
            get;
        }

        protected ILogger Log
        {
            private set;
            get;
        }
#endregion



#region "Public Properties"

        /// <summary>
        ///  Gets the number of rows affected.
        /// </summary>
        public long RowCount
        {
            // Subclasses set this once the count is known; until then it stays -1.
            protected set;
            get;
        }

#endregion



#region "Abstract Methods"
        /// <summary>
        /// Performs the driver specific subclass implementation of getting data from a column
        /// and converting the data to the type specified by targetType.
        /// </summary>
        /// <param name="column"> The column's number. </param>
        /// <param name="offset"> The offset from the which the data should be retrieved. </param>
        /// <param name="maxSize"> The maximum number of bytes to be retrieved. </param>
        /// <param name="out_data"> The data that is retrieved. </param>
        /// <returns> True if the data is non-null or false if the data is null. </returns>
        /// <exception cref="DSIException"> If an error occurs. </exception>
        public abstract bool GetData(int column, long offset, long maxSize, out object out_data);

#endregion
    }
}

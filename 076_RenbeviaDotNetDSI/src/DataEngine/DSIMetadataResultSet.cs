using System;
using System.Collections.Generic;
using Renbevia.DotNetDSI.DataEngine.Filters;

namespace Renbevia.DotNetDSI.DataEngine
{
    public class DSIMetadataResultSet : IResultSet
    {
        /// <summary>
        /// Initalize a new instance of a DSIMetadataResultSet object.
        /// </summary>
        /// <param name="statement"> The statement executing this result set. </param>
        /// <param name="metadataSourceID"> The ID to the metadata source. </param>
        /// <param name="metadataSource"> The metadata source. </param>
        /// <param name="filters"> The filters to apply to the metadata. </param>
        public DSIMetadataResultSet(IStatement statement, MetadataSourceID metadataSourceID, IMetadataSource metadataSource,
            IList<IFilter> filters)
        {
            Utilities.NullCheck("statement", statement);
            Utilities.NullCheck("metadataSource", metadataSource);
            Utilities.NullCheck("filters", filters);

            // The log comes from the statement's connection, so the statement's connection must be
            // non-null.
            Log = statement.Connection.Log;
            // Entry is logged after the null checks, so a failed check throws before anything is
            // written.
            LogUtilities.LogFunctionEntrance(Log, statement, metadataSourceID, metadataSource, filters);

            /* Keep a reference to the metadata source. */
            m_MetadataSource = metadataSource;
            m_Filters = filters;

            // Get metadata columns for this result set.
            SelectColumns = new List<IColumn>();
            // The column list depends only on the source ID; the filters do not change which
            // columns exist.
            m_Columns = DSIMetadataColumnFactory.CreateMetadataColumns(statement, metadataSourceID);
            foreach (DSIMetadataColumn column in m_Columns)
            {
                SelectColumns.Add(column);
            }
        }

#region "Public Methods"

        /// <summary>
        ///  Closes the cursor and puts the back into a prepared state.
        /// </summary>
        public void CloseCursor()
        {
            LogUtilities.LogFunctionEntrance(Log);

            // Only the source cursor closes; the filters and columns stay for reuse after Reset.
            m_MetadataSource.CloseCursor();
        }

        /// <summary>
        ///  Frees unmanaged resources held by the metadata source.
        /// </summary>
        public virtual void Dispose()
        {
            m_MetadataSource.Dispose();
            // The reference is cleared, so any later call on this result set throws a null
            // reference.
            m_MetadataSource = null;
        }

        /// <summary>
        /// Performs the driver specific subclass implementation of getting data from a column.
        /// </summary>
        /// <param name="column"> The column's number. </param>
        /// <param name="offset"> The offset from the which the data should be retrieved. </param>
        /// <param name="maxSize"> The maximum number of bytes to be retrieved. </param>
        /// <param name="out_data"> The data that is retrieved. </param>
        /// <returns> True if the data is non-null or false if the data is null. </returns>
        /// <exception cref="DSIException"> If an error occurs. </exception>
        public bool GetData(int column, long offset, long maxSize, out object out_data)
        {
            LogUtilities.LogFunctionEntrance(Log, column, offset, maxSize, "out_data");

            // Check bounds.
            if (column >= m_Columns.Count)
            {
                // Only the upper bound is tested; a negative column index goes on to the list
                // indexer.
                LogUtilities.LogError(Log, Properties.Resources.INVALID_COLUMN_NUM + column);
                throw ExceptionBuilder.CreateException(Properties.Resources.INVALID_COLUMN_NUM + column);
            }

            // Columns marked IsNull return null without asking the source at all.
            if (m_Columns[column].IsNull)
            {
                out_data = null;
                return false;
            }

            // Retrieve the data.
            return m_MetadataSource.GetMetadata(m_Columns[column].Tag, offset, maxSize, out out_data);
        }

        /// <summary>
        /// Moves the cursor forward for retrieving a new row.
        /// </summary>
        /// <param name="direction"> A <see cref="MoveDirection"/> that indicates the direction to move. </param>
        /// <param name="offset"> A long indication the offset to move. </param>
        /// <returns> Whether new row exists. </returns>
        /// <exception cref="DSIException"> If the direction is not Next. </exception>
        public bool Move(MoveDirection direction, long offset)
        {
            LogUtilities.LogFunctionEntrance(Log, direction, offset);

            // DSIMetadataResultSet does not support the scroll operations.
            if (MoveDirection.Next != direction)
            {
                LogUtilities.LogError(Log, Properties.Resources.DIRECTION_NOT_SUPPORTED);
                throw ExceptionBuilder.CreateException(Properties.Resources.DIRECTION_NOT_SUPPORTED);
            }

            // Rows are skipped until one passes every filter, so one Move may read many source
            // rows.
            while (m_MetadataSource.MoveToNextRow())
            {
                if (CheckRow())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///  Moves the cursor back to the before first row.
        /// </summary>
        public void Reset()
        {
            LogUtilities.LogFunctionEntrance(Log);

            // Rewinds the source only; the filters are applied again on the next Move.
            m_MetadataSource.MoveToBeforeFirstRow();
        }

        /// <summary>
        ///  Sets the cursor type.
        /// </summary>
        /// <param name="cursorType"> A <see cref="CursorType"/> object describing the desired cursor type. </param>
        /// <exception cref="DSIException"> If the cursor type is not ForwardOnly. </exception>
        public void SetCursorType(CursorType cursorType)
        {
            LogUtilities.LogFunctionEntrance(Log, cursorType);

            if (CursorType.ForwardOnly != cursorType)
            {
                LogUtilities.LogError(Log, Properties.Resources.CURSOR_TYPE_NOT_SUPPORTED);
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



#region "Private Methods"

        /// <summary>
        /// Checks to see if the row passes all of the filters.
        /// </summary>
        private bool CheckRow()
        {
            object data = null;
            foreach (IFilter filter in m_Filters)
            {
                // Offset 0 and maxSize -1 ask for the whole value; the return flag is ignored and
                // the filter sees the data as returned.
                m_MetadataSource.GetMetadata(filter.Column, 0, -1, out data);
                // Filters are ANDed, and the first failure stops the loop.
                if (!filter.Filter(data))
                {
                    return false;
                }
            }
            return true;
        }

#endregion



        /// <summary>
        /// Metadata source holding data.
        /// </summary>
        private IMetadataSource m_MetadataSource = null;

        private IList<IFilter> m_Filters = null;

        /// <summary>
        /// List of columns for metadata source.
        /// </summary>
        private IList<DSIMetadataColumn> m_Columns = null;

#region "Public Properties"

        /// <summary>
        ///  Gets the number of rows affected.
        ///  Given that this is for metadata retrieval we can never know the number of rows affected.
        /// </summary>
        public long RowCount
        {
            // Always -1, since the rows that pass the filters are not counted ahead.
            get { return -1; }
        }

        /// <summary>
        ///  Gets the metadata for all columns in the result set.
        /// </summary>
        public IList<IColumn> SelectColumns
        {
            get;
            private set;
        }

#endregion



#region "Private Properties"

        private ILogger Log
        {
            get;
            set;
        }

#endregion
    }
}

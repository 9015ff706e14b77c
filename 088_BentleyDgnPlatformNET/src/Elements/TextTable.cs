using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>
    /// A text table is a pseudo-model that can be displayed through a TextTableElement.
    /// This class creates a new instance of a text table. You create an instance that you can then display through
    /// a TextTableElement.
    /// <para>
    /// Note that this is a "pseudo-model" meaning that it exists ONLY in memory. It has no symbology, settings, or model
    /// index. Therefore, operations that operate on a DgnModel way, like LevelDisplayInModel, make no sense with this.
    /// </para>
    /// </summary>
    public partial class TextTable : System.IDisposable
        {
        /// <summary>
        /// Owned native table; it is released through Dispose or the finalizer.
        /// </summary>
        private unsafe DgnPlatform.TextTable * m_native;
        private unsafe ReleaseMarshaller * m_marshaller;
        /// <summary>
        /// Unwraps a managed table to its native pointer; allowNull controls whether a null table
        /// gives a null pointer.
        /// </summary>
        internal static unsafe DgnPlatform.TextTable * GetNativeTextTableP(TextTable managed, bool allowNull)
            {
            if (null == (object)managed)
                {
                if (allowNull)
                    return null;
                }
            return managed.m_native;
            }

        /// <summary>
        /// Returns the native pointer as is; it stays valid only until this table is disposed.
        /// </summary>
        internal unsafe DgnPlatform.TextTable * GetNativeP()
            {
            return m_native;
            }

        /// <summary>Gets total number of rows. This includes all regions: title, headers, data, footers </summary>
        public unsafe UInt32 RowCount { get { return this.m_native->GetRowCount(); } }

        /// <summary>Gets total number of columns. This includes all regions: headers, data, footers </summary>
        public unsafe UInt32 ColumnCount { get { return this.m_native->GetColumnCount(); } }

        /// <summary>
        /// Get the number of rows dedicated to the title.
        /// The title rows are the first rows in the table.  For example, if the title row count is 1, then row index 0 is part of the title region.
        /// </summary>
        public unsafe UInt32 TitleRowCount { get { return this.m_native->GetTitleRowCount(); } }

        /// <summary>
        /// Get the number of rows dedicated to the table header.
        /// The header rows come after the title rows and before the footer rows. For example, if there is one title row and one header row, then row index 1 is part of the header region.
        /// </summary>
        public unsafe UInt32 HeaderRowCount { get { return this.m_native->GetHeaderRowCount(); } }

        /// <summary>
        /// Get the number of rows dedicated to the table footer.
        /// The footer rows are located at the end of the table.
        /// </summary>
        public unsafe UInt32 FooterRowCount { get { return this.m_native->GetFooterRowCount(); } }

        /// <summary>
        /// Get the number of header columns, that is, the number of columns to the left of the table's data columns.
        /// </summary>
        public unsafe UInt32 HeaderColumnCount { get { return this.m_native->GetHeaderColumnCount(); } }

        /// <summary>
        /// Get the number of footer columns, that is, the number of columns to the right of the table's data columns.
        /// </summary>
        public unsafe UInt32 FooterColumnCount { get { return this.m_native->GetFooterColumnCount(); } }

        /// <summary>
        /// The default width of columns in uors.
        /// </summary>
        public unsafe double DefaultColumnWidth { get { return this.m_native->GetDefaultColumnWidth(); } set { this.m_native->SetDefaultColumnWidth (value); } }

        /// <summary>
        /// The default height of rows in uors.
        /// </summary>
        public unsafe double DefaultRowHeight { get { return this.m_native->GetDefaultRowHeight(); } set { this.m_native->SetDefaultRowHeight (value); } }

        /// <summary>
        /// The default line color for all lines in the table.
        /// </summary>
        public unsafe UInt32 DefaultLineColor { get { return this.m_native->GetDefaultLineColor(); } set { this.m_native->SetDefaultGridColor (value); } }

        /// <summary>
        /// The default line style for all lines in the table.
        /// </summary>
        public unsafe Int32 DefaultLineStyle { get { return this.m_native->GetDefaultLineStyle(); } set { this.m_native->SetDefaultGridStyle (value); } }

        /// <summary>
        /// The default line weight for all lines in the table.
        /// </summary>
        public unsafe UInt32 DefaultLineWeight { get { return this.m_native->GetDefaultLineWeight(); } set { this.m_native->SetDefaultGridWeight (value); } }

        /// <summary>
        /// The default alignment for all cells in the entire table
        /// </summary>
        public unsafe TableCellAlignment DefaultCellAlignment { get { return (TableCellAlignment)this.m_native->GetDefaultCellAlignment(); } set { this.m_native->SetDefaultCellAlignment ((DgnPlatform.TableCellAlignment)value); } }

        /// <summary>
        /// The default orientation for all cells in the entire table
        /// </summary>
        public unsafe TableCellOrientation DefaultCellOrientation { get { return (TableCellOrientation)this.m_native->GetDefaultCellOrientation(); } set { this.m_native->SetDefaultCellOrientation ((DgnPlatform.TableCellOrientation)value); } }

        /// <summary>
        /// The break type for the table. When a table exceeds a certain length, it "breaks" into multiple segments.
        /// This property determines when the table should break.
        /// </summary>
        public unsafe TableBreakType BreakType { get { return (TableBreakType)this.m_native->GetBreakType(); } set { this.m_native->SetBreakType ((DgnPlatform.TableBreakType)value); } }

        /// <summary>
        /// Specifies whether a long table should split to the left or to the right of its origin.
        /// </summary>
        public unsafe TableBreakPosition BreakPosition { get { return (TableBreakPosition)this.m_native->GetBreakPosition(); } set { this.m_native->SetBreakPosition ((DgnPlatform.TableBreakPosition)value); } }

        /// <summary>
        /// The maximum length before the table should break.
        /// Only applicable if BreakType is TableBreakType.ByDistance.
        /// </summary>
        public unsafe double BreakLength { get { return this.m_native->GetBreakLength(); } set { this.m_native->SetBreakLength (value); } }

        /// <summary>
        /// Determines whether to repeat the table headers on each new table segment.
        /// </summary>
        public unsafe bool RepeatHeaders { get { return this.m_native->ShouldRepeatHeadersOnBreak(); } set { this.m_native->SetRepeatHeaders (value); } }

        /// <summary>
        /// Determines whether to repeat the table footers on each new table segment.
        /// </summary>
        public unsafe bool RepeatFooters { get { return this.m_native->ShouldRepeatFootersOnBreak(); } set { this.m_native->SetRepeatFooters (value); } }

        /// <summary>
        /// The overall width of the table in uors.
        /// </summary>
        public unsafe double Width { get { return this.m_native->GetWidth(); } set { this.m_native->SetWidth (value); } }

        /// <summary>
        /// The overall height of the table in uors.
        /// </summary>
        public unsafe double Height { get { return this.m_native->GetHeight(); } set { this.m_native->SetHeight (value); } }

        /// <summary>
        /// Gets the text style ID by region.
        /// </summary>
        /// <param name="region">Region for which to get the text style.</param>
        /// <returns>The ElementId of the text style.</returns>
        public unsafe ElementId GetTextStyleId (TextTableRegion region)
            {
            // The native id comes back as a raw 64-bit value and is wrapped in a new ElementId.
            UInt64 tempId = DgnPlatform.TextTable.GetTextStyleId (this.m_native, (DgnPlatform.TextTableRegion)region);
            ElementId thisInstanceId = new ElementId();
            thisInstanceId.m_elementId = tempId;
            return thisInstanceId;
            }

        /// <summary>
        /// Sets the text style ID by region.
        /// </summary>
        /// <param name="styleId">The ElementId of the text style.</param>
        /// <param name="region">Region for which to set the text style.</param>
        public unsafe void SetTextStyleId (ElementId styleId, TextTableRegion region)
            {
            // A local copy is used only to read the raw id for the native call.
            ElementId id = styleId;
            DgnPlatform.TextTable.SetTextStyleId (this.m_native, id.m_elementId, (DgnPlatform.TextTableRegion)region);
            }

        /// <summary>
        /// Insert a new row into the table.
        /// Cells in the new row start out as empty, using styles that match the row specified as "seed".
        /// </summary>
        /// <param name="indexOfSeedRow">The index of the row from which to copy new cell styles</param>
        /// <param name="dir">Whether to insert the row above or below the seed row</param>
        /// <returns>SUCCESS if the row was successfully inserted</returns>
        public unsafe BentleyStatus InsertRow (UInt32 indexOfSeedRow, TableInsertDirection dir)
            {
            // Indexes count across all regions, so an index can refer to a title, header, data or
            // footer row. The result is reported through the status, not an exception.
            BentleyStatus ret = (BentleyStatus) this.m_native->InsertRow (indexOfSeedRow, (DgnPlatform.TableInsertDirection)dir);
            return ret;
            }

        /// <summary>
        /// Delete a row from the table.
        /// </summary>
        /// <param name="indexOfOldRow">The index of the row to delete</param>
        /// <returns>SUCCESS if the row was successfully deleted</returns>
        public unsafe BentleyStatus DeleteRow (UInt32 indexOfOldRow)
            {
            // Failure is reported through the returned status, not an exception.
            BentleyStatus ret = (BentleyStatus) this.m_native->DeleteRow (indexOfOldRow);
            return ret;
            }

        /// <summary>
        /// Insert a new column into the table
        /// Cells in the new column start out as empty, using styles that match the column specified as "seed".
        /// </summary>
        /// <param name="indexOfSeedColumn">The index of the column from which to copy new cell styles</param>
        /// <param name="dir">Whether to insert the column to the left or right of the seed column</param>
        /// <returns>SUCCESS if the column was successfully inserted</returns>
        public unsafe BentleyStatus InsertColumn (UInt32 indexOfSeedColumn, TableInsertDirection dir)
            {
            // Indexes count across header, data and footer columns. The result is reported through
            // the status, not an exception.
            BentleyStatus ret = (BentleyStatus) this.m_native->InsertColumn (indexOfSeedColumn, (DgnPlatform.TableInsertDirection)dir);
            return ret;
            }

        /// <summary>
        /// Delete a column from the table.
        /// </summary>
        /// <param name="indexOfOldColumn">The index of the column to delete</param>
        /// <returns>SUCCESS if the column was successfully deleted</returns>
        public unsafe BentleyStatus DeleteColumn (UInt32 indexOfOldColumn)
            {
            // Failure is reported through the returned status, not an exception.
            BentleyStatus ret = (BentleyStatus) this.m_native->DeleteColumn (indexOfOldColumn);
            return ret;
            }

        /// <summary>
        /// Marked so that a failure while releasing native memory can still be caught here instead
        /// of ending the process.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
            // Explicit disposal and finalization take separate native release paths. The finalizer
            // path may run on the finalizer thread and cannot rely on other managed objects still
            // being alive.
            if (disposing)
                {
                this.DisposeUnmanaged();
                }
            else
                {
                this.FinalizeUnmanaged();
                }
            }

        ~TextTable()
            {
            Dispose(false);
            }

        public void Dispose()
            {
            Dispose(true);
            // Once native memory has been freed explicitly, the finalizer must not release it a
            // second time.
            System.GC.SuppressFinalize(this);
            }
        }
    }

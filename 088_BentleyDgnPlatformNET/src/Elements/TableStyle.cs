/*
 * Managed views of one cell, row or column of a text table. Each view holds a raw native pointer
 * together with the TextTable that owns it. Every property and method reads or writes straight
 * through that pointer and casts enums by numeric value, so a change reaches the native table at
 * once and nothing is cached. Because each view stores its TextTable, the table object stays
 * reachable, and so is not finalized, for as long as the view is reachable.
 */
using System;

using Bentley.GeometryNET;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET.Elements
    {
    /** TextTableCell

    Represents a cell in a text table element. */
    public class TextTableCell
        {
        /// <summary>
        /// The native cell this view reads and writes; this class never frees it.
        /// </summary>
        private unsafe DgnPlatform.TextTableCell * m_native;
        private TextTable m_table;

        internal unsafe TextTableCell (DgnPlatform.TextTableCell * native, TextTable table) {m_native = native; m_table = table;}

        /// <summary>
        /// Both directions cast by numeric value, so the managed and native alignment enums must
        /// keep matching values; the same holds for Orientation.
        /// </summary>
        public unsafe TableCellAlignment Alignment { get {return (TableCellAlignment)this.m_native->GetTableCellAlignment ();}  set {this.m_native->SetTableCellAlignment ((DgnPlatform.TableCellAlignment)value);} }
        public unsafe TableCellOrientation Orientation { get {return (TableCellOrientation)this.m_native->GetTableCellOrientation ();} set {this.m_native->SetTableCellOrientation ((DgnPlatform.TableCellOrientation)value);} }
        public unsafe UInt32 RowSpan { get {return this.m_native->GetRowSpan ();} }
        public unsafe UInt32 ColumnSpan { get {return this.m_native->GetColumnSpan ();} }
        public unsafe bool Empty { get { return this.m_native->HasNoText (); } }
        public unsafe TextTableRegion TableRegion { get { return (TextTableRegion)this.m_native->GetTableRegion (); } }

        public unsafe void ClearContents () { this.m_native->ClearContents(); }
        public unsafe void Unmerge () { this.m_native->Unmerge(); }
        }

    /** TextTableRow

    Represents a row in a text table element. */
    public class TextTableRow
        {
        private unsafe DgnPlatform.TextTableRow * m_native;
        private TextTable m_table;

        internal unsafe TextTableRow (DgnPlatform.TextTableRow * native, TextTable table) {m_native = native; m_table = table;}

        public unsafe UInt32 Index { get {return this.m_native->GetIndex ();} }
        public unsafe TableHeaderFooterType HeaderFooterType { get {return (TableHeaderFooterType)this.m_native->GetHeaderFooterType ();} set {this.m_native->SetHeaderFooterType ((DgnPlatform.TableHeaderFooterType)value);} }
        public unsafe bool HeightLock { get { return this.m_native->IsHeightLocked (); } }
        public unsafe double Height { get {return this.m_native->GetHeight ();} set {this.m_native->SetHeight (value);} }

        /// <summary>
        /// The native call behind this is SetMinimumHeight, so the row height is set from its
        /// contents rather than computed and returned.
        /// </summary>
        public unsafe void SetHeightFromContents () {this.m_native->SetMinimumHeight ();}
        public unsafe double ComputeMinimumHeight () {return this.m_native->ComputeMinimumHeight ();}
        }

    /** TextTableColumn

    Represents a column in a text table element. */
    public class TextTableColumn
        {
        private unsafe DgnPlatform.TextTableColumn * m_native;
        private TextTable m_table;

        internal unsafe TextTableColumn (DgnPlatform.TextTableColumn * native, TextTable table) {m_native = native; m_table = table;}

        public unsafe UInt32 Index { get {return this.m_native->GetIndex ();} }
        public unsafe TableHeaderFooterType HeaderFooterType { get {return (TableHeaderFooterType)this.m_native->GetHeaderFooterType ();} set {this.m_native->SetHeaderFooterType ((DgnPlatform.TableHeaderFooterType)value);}}
        public unsafe bool WidthLock { get { return this.m_native->IsWidthLocked (); } }
        public unsafe double Width { get {return this.m_native->GetWidth ();} set {this.m_native->SetWidth (value);} }

        /// <summary>
        /// The native call behind this is SetMinimumWidth, so the column width is set from its
        /// contents; ComputeMinimumWidth is the call that returns a value.
        /// </summary>
        public unsafe void SetWidthFromContents () {this.m_native->SetMinimumWidth ();}
        public unsafe double ComputeMinimumWidth () {return this.m_native->ComputeMinimumWidth ();}
        }
    }

namespace Bentley.EC.Controls {
    using System;

    /// <summary>
    /// An ITableEditorModel is an IEditorModel that presents a tabular view of its editable data.
    /// 
    /// </summary>
    public interface ITableEditorModel : IEditorModel, ICommitModel, ILabeled, System.IDisposable, System.ComponentModel.IEditableObject {
        #region Properties

        /// <summary>
        /// Capability flags that the grid checks before it allows each user action.
        /// </summary>
        bool SupportsSorting { get; }

        bool SupportsColumnReordering { get; }

        bool SupportsRowReordering { get; }

        bool SupportsRowHeightResizing { get; }

        bool SupportsColumnLabelEditing { get; }

        bool SupportsColumnWidthResizing { get; }

        /// <summary>
        /// The columns of the table. GetRowLabelAt takes a row index.
        /// </summary>
        System.Collections.IList ColumnDefinitions { get; }
        #endregion

        #region Methods

        string GetRowLabelAt(int aindex);
        #endregion
    }
}

/*
 * A table editor model for list views: it reports whether checkboxes and row label editing are
 * supported, and reads or writes row labels, image indexes and checked states by position.
 */
namespace Bentley.EC.Controls {
    using System;

    public interface IListViewEditorModel : ITableEditorModel, IEditorModel, ICommitModel, ILabeled, System.IDisposable, System.ComponentModel.IEditableObject {
        #region Properties

        bool SupportsCheckBoxes { get; }

        bool SupportsRowLabelEditing { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Setting a row label returns a bool, as does setting a checked state.
        /// </summary>
        bool SetRowLabelAt(int aposition, string alabel);
        int GetIndexOfImageAt(int aposition);
        bool GetCheckedAt(int aposition);
        bool SetCheckedAt(int aposition, bool aboolchecked);

        #endregion

    }
}

/*
 * A table editor model that adds a single value: the row header column width, given as an int.
 */
namespace Bentley.EC.Controls {
    using System;

    public interface IFlexGridTableEditorModel : ITableEditorModel, IEditorModel, ICommitModel, ILabeled, System.IDisposable, System.ComponentModel.IEditableObject {
        #region Properties

        int RowHeaderColumnWidthInCharacters { get; }
        #endregion
    }
}

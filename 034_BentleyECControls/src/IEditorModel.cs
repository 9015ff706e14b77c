namespace Bentley.EC.Controls {
    using System;

    /// <summary>
    /// IEditorModel is an interface that can be implemented to define an ICommitModel.
    /// 
    /// </summary>
    public interface IEditorModel : ICommitModel, ILabeled, System.IDisposable, System.ComponentModel.IEditableObject {
        #region Events

        /// <summary>
        /// Raised when items are added, removed, modified or reset.
        /// </summary>
        event ItemsChangedEventHandler ItemsChanged;

        event PositionChangeHandler PositionChanged;
        #endregion

        #region Methods

        /// <summary>
        /// Adds new item to the list.
        /// </summary>
        /// <returns>Index of a new item. If new was not added, an index of last row will be returned.</returns>
        int AddNew();

        /// <summary>
        /// Removes the rows at the given indices.
        /// </summary>
        void RemoveIndices(System.Collections.IList aindices);

        /// <summary>
        /// Returns a message describing the validation result.
        /// </summary>
        string Validate();

        #endregion

        #region Properties

        bool AllowRemove { get; }

        bool AllowEdit { get; }

        bool AllowNew { get; }

        int Count { get; }

        /// <summary>
        /// The current item. PositionChanged is raised when it changes.
        /// </summary>
        int Position { get; set; }

        #endregion
    }
}

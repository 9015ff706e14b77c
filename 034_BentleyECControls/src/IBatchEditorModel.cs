namespace Bentley.EC.Controls {
    using System;

    /// <summary>
    /// IBatchEditorModel is an interface that can be optionally implemented by an ICommitModel.
    /// 
    /// </summary>
    /// <remarks>
    /// Note: context has to be provided from the host program if we need to add transaction
    /// This interface is also used for synchronization of entire batch operation with History Commands
    /// </remarks>
    public interface IBatchEditorModel : IEditorModel, ICommitModel, ILabeled, System.IDisposable, System.ComponentModel.IEditableObject {
        #region Methods

        /// <summary>
        /// Must be paired with EndBatch, so that the whole batch is treated as one operation, for
        /// example as one history entry.
        /// </summary>
        void BeginBatch(ItemChangeType itemChangeType, string label);

        void EndBatch();
        #endregion
    }
}

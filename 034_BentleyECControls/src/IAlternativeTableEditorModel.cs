namespace Bentley.EC.Controls {
    using System;

    /// <summary>
    /// Provides the ability to query the edtor model for the active alternative ID for each
    /// mutually-exclusive alternative type
    /// </summary>
    /// <remarks>
    /// <para>
    /// <b><see cref="IAlternativeTableEditorModel"/></b> provides a mechanism for the framework
    /// to understand how to manage alternative-based fields. For mutually-exclusive alternative
    /// types, it allows the framework to determine the currently active alternative ID for each
    /// alternative set so that all alternative-based numeric properties can display the correct
    /// value for each model object within a single cell.
    /// </para>
    /// </remarks>
    /// <seealso cref="ITableEditorModel"/>
    public interface IAlternativeTableEditorModel : ITableEditorModel, IEditorModel, ICommitModel, ILabeled, System.IDisposable, System.ComponentModel.IEditableObject {
        /// <summary>
        /// Takes an alternative type name and returns the ID of the alternative active for it. Each
        /// mutually exclusive type has a single active ID at a time.
        /// </summary>
        int GetActiveAlternativeID(string alternativeTypeName);
        /// <summary>
        /// Changing the active ID changes which value every alternative-based cell shows.
        /// </summary>
        void SetActiveAlternativeID(string alternativeTypeName, int alternativeID);
    }
}

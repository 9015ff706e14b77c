/*
 * An editor model that exposes its fields as an untyped list of field definitions and finds a
 * single one by its string name.
 */
namespace Bentley.EC.Controls {
    using System;

    public interface IElementEditorModel : IEditorModel, ICommitModel, ILabeled, System.IDisposable, System.ComponentModel.IEditableObject {
        #region Methods

        IFieldDefinition FieldDefinitionNamed(string astringName);

        #endregion

        #region Properties

        System.Collections.IList FieldDefinitions { get; }
        #endregion
    }
}

/*
 * Extends IEditableObject, so begin, end and cancel edit sit beside EditStatus, OldValue and
 * NewValue.
 */
namespace Bentley.EC.Controls {
    internal interface IEditFieldDefinition : System.ComponentModel.IEditableObject {
        #region Properties

        EditStatus EditStatus { get; }

        object OldValue { get; }

        object NewValue { get; }
        #endregion
    }
}

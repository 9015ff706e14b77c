/*
 * Extends a field definition with a settable bound Value, a form label, and enabled and read-only
 * flags.
 */
namespace Bentley.EC.Controls {
    public interface IBindingFieldDefinition : IFieldDefinition, ILabeled, INamable {
        #region Properties
        string FormLabel { get; }
        object Value { get; set; }
        bool Enabled { get; }
        bool ReadOnly { get; }
        #endregion // Properties

        #region Methods
        /// <summary>
        /// Validate checks a candidate object and reports the outcome as a string.
        /// </summary>
        string Validate(object aobject);
        #endregion // Methods
    }
}

/*
 * Internal get and set of a value by integer id; the setter also takes a makeLocal flag.
 */
namespace Bentley.EC.Controls {
    internal interface IFieldDefinitionInternal {
        #region Methods

        object GetValueInternal(int aiId);
        void SetValueInternal(int aiId, bool makeLocal, object aobject);

        #endregion
    }
}

/*
 * Returns the change-tracking state attached to a schema, creating and attaching a new one the
 * first time it is asked for.
 */
using Bentley.Collections;

namespace Bentley.ECObjects.Transformation
    {
    internal partial class SchemaChangeTrackingStateAccessor : NamedValueAccessor<SchemaChangeTrackingStateAccessor, SchemaChangeTrackingState>
        {
        #region Public Static Methods
        public static SchemaChangeTrackingState ObtainState (Schema.IECSchema schema) {
            SchemaChangeTrackingState state = null;
            // On a hit the stored state is returned unchanged; only a miss builds one.
            if(!TryGetFrom (schema, out state)){
                state = new SchemaChangeTrackingState (schema);
                SetIn (schema, state);
                }
            return state;
            }
        #endregion
        #region Constructors

        public SchemaChangeTrackingStateAccessor () { }
        #endregion
        }
    }

/*
 * Gets the change-tracking state attached to a schema, creating and attaching a new one on the
 * first request. Later calls for the same schema return that stored object.
 */
using Bentley.Globalization;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Metadata;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Transformation
    {
    internal class SchemaChangeTrackingStateAccessor : Bentley.Collections.NamedValueAccessor<SchemaChangeTrackingStateAccessor, SchemaChangeTrackingState>
        {
        public static SchemaChangeTrackingState ObtainState (IECSchema schema)
            {
            SchemaChangeTrackingState state = null;
            // TryGetFrom finds a state stored on this schema by an earlier SetIn.
            if (!SchemaChangeTrackingStateAccessor.TryGetFrom (schema, out state))
                {
                state = new SchemaChangeTrackingState (schema);
                SchemaChangeTrackingStateAccessor.SetIn (schema, state);
                }

            return state;
            }
        }
    }

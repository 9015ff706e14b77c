using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Logging;

namespace Bentley.ECObjects.Transformation
{
    internal class SchemaChangeTrackingStateAccessor : NamedValueAccessor<SchemaChangeTrackingStateAccessor, SchemaChangeTrackingState>
    {
        /// <summary>
        /// Returns the state stored on the schema, creating and storing it the first time, so later
        /// calls for the same schema get the same instance.
        /// </summary>
        public static SchemaChangeTrackingState ObtainState(IECSchema schema)
        {
            SchemaChangeTrackingState res = null;
            if (!TryGetFrom(schema, out res))
            {
                res = new SchemaChangeTrackingState(schema);

                SetIn(schema, res);
            }

            return res;
        }
    }
}

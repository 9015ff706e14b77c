using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Logging;

namespace Bentley.ECObjects.Transformation
{
    internal partial class SchemaChangeTrackingStateAccessor : NamedValueAccessor<SchemaChangeTrackingStateAccessor, SchemaChangeTrackingState>
    {
    }
}

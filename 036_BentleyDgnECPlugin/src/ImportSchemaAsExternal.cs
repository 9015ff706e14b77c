using Bentley.ECObjects;
using Bentley.ECObjects.Schema;

using Bentley.Collections;


namespace Bentley.DgnECPlugin
    {
    /// <summary>
    /// Value accessor which when set to true will determine that the schema being imported is only being imported for
    /// display purposes.
    /// </summary>
    public class ImportSchemaAsExternal : NamedValueAccessor<ImportSchemaAsExternal, bool> { }
    }

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Name value accessor class for set/get schema file location from EC classes.
    /// </summary>
    public class SchemaFileLocationAccessor : Collections.NamedValueAccessor<SchemaFileLocationAccessor, string>
        {
        }
    }

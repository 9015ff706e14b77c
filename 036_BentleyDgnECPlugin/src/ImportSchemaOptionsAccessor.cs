namespace Bentley.DgnECPlugin
    {
    using Bentley.Collections;
    using Bentley.DgnPlatformNET.DgnEC;

    /// <summary>
    /// Container for setting ECSchema import options.
    /// </summary>
    public class ImportSchemaOptionsAccessor : NamedValueAccessor<ImportSchemaOptionsAccessor, ImportSchemaOptions>
        {
        }
    }

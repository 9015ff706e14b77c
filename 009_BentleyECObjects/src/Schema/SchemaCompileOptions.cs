namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Flags used to accompany schema compiling
    /// </summary>
    public class SchemaCompileOptions
        {
        /// <summary>
        /// If set to true, compiles localized property values
        /// </summary>
        public bool IncludeLocalizedValues { get; set; }
        }
    }

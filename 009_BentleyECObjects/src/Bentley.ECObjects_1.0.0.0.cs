namespace Bentley.ECObjects
{
    #region EVENT:SearchingForSchemaEventArgs

    /// <summary>
    /// Event Arguments for the SearchingForSchema event.
    /// </summary>
    public class SearchingForSchemaEventArgs : System.EventArgs
    {
        /// <summary>
        /// Whether or not to skip searching for this schema.
        /// </summary>
        public bool Skip { get; set; }

        /// <summary>
        /// Gets the Desired Schema.
        /// </summary>
        public SchemaReferenceInfo DesiredSchema { get; private set; }
        /// <summary>
        /// The search criteria for matching schemas.
        /// </summary>
        public Schema.SchemaMatchType MatchType { get; set; }

        /// <summary>
        /// Constructs a new instance of the SearchingForSchemaEventArgs class.
        /// </summary>
        internal SearchingForSchemaEventArgs(SchemaReferenceInfo desiredSchema)
        {
            // The desired schema is fixed at construction; handlers can change only Skip and
            // MatchType.
            DesiredSchema = desiredSchema;
            // LatestCompatible is the default criterion unless a handler or the second constructor
            // overrides it.
            MatchType = Schema.SchemaMatchType.LatestCompatible;
            // Searching proceeds unless a handler sets Skip to true.
            Skip = false;
        }

        /// <summary>
        /// Constructs a new instance of the SearchingForSchemaEventArgs class, using the supplied SchemaMatchType
        /// </summary>
        /// <param name="matchType">Specifies the search criteria when looking for schemas.</param>
        internal SearchingForSchemaEventArgs(SchemaReferenceInfo desiredSchema, Schema.SchemaMatchType matchType) : this(desiredSchema)
        {
            // Runs after the chained constructor, so the supplied match type replaces the
            // LatestCompatible default.
            MatchType = matchType;
        }
    }

    #endregion

    #region EVENT:SearchedForSchemaEventArgs

    /// <summary>
    /// EventArgs for the SearchedForSchema event.
    /// </summary>
    public class SearchedForSchemaEventArgs : System.EventArgs
    {
        /// <summary>
        /// Returns the result of the search. SchemaNotFound, ExactSchemaFound, LatestCompatibleFound, or IncompatibleFound.
        /// </summary>
        public SearchResult Result { get; private set; }
        /// <summary>
        /// The full path to the matching schema.
        /// </summary>
        public string SchemaFilePath { get; set; }
        /// <summary>
        /// The desired, schema
        /// </summary>
        public SchemaReferenceInfo DesiredSchema { get; private set; }
        /// <summary>
        /// This property returns a list of alternate schema names that match. It is the exact same list of schema names as 
        /// the parameter in the SchemaLoadcontextEventHandler
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> AlternateSearchPaths { get; private set; }

        /// <summary>
        /// Constructs a new instance of the SearchedForSchemaEventArgs class.
        /// </summary>
        internal SearchedForSchemaEventArgs(SchemaReferenceInfo desiredSchema, string foundSearchPath, System.Collections.Generic.IEnumerable<string> alternateSearchPaths, SearchResult searchResult)
        {
            // DesiredSchema and Result are read-only to handlers, while SchemaFilePath stays
            // settable.
            DesiredSchema = desiredSchema;
            SchemaFilePath = foundSearchPath;
            Result = searchResult;
            // A null list of alternates becomes an empty list, so handlers can enumerate
            // AlternateSearchPaths without a null check.
            if (alternateSearchPaths != null)
                AlternateSearchPaths = alternateSearchPaths;
            else
                AlternateSearchPaths = new System.Collections.Generic.List<string>();   // Return a non-null empty list if none were found.
        }
    }

    #endregion

    #region ENUM:SearchErrorType

    /// <summary>
    /// Lists the two ways a schema search can fail: the schema is absent, or it is referenced more
    /// than once.
    /// </summary>
    public enum SearchErrorType
    {
        /// <summary>
        /// Could not find desired schema.
        /// </summary>
        SchemaNotFound,
        /// <summary>
        /// Desired schema appeared more than once.
        /// </summary>
        DuplicateSchemaReference
    }


    #endregion

    #region ENUM:SearchResult

    /// <summary>
    /// The search criteria for matching Schemas
    /// </summary>
    public enum SearchResult
    {
        /// <summary>
        /// Get a Schema with exactly the same name, version and count of schema references
        /// Add/Subtract schema references as necessary.
        /// </summary>
        ExactSchemaFound,

        /// <summary>
        /// Loadable Schema name and version with same or higher version number than the "requested" schema
        /// </summary>
        LatestCompatibleFound,

        /// <summary>
        /// Unloadable schema name and version with same or higher version number to the requested schema that was 
        /// unloadable due to invalidity or unsupported standards.
        /// </summary>
        IncompatibleFound,

        /// <summary>
        /// The schema search criteria did not return a matching schema name and version/
        /// </summary>
        SchemaNotFound
    }


    #endregion

    #region DELEGATE:SearchingForSchema

    /// <summary>
    /// Signature of the handler raised before a schema search; a handler can skip the search or
    /// change its match type through the event arguments.
    /// </summary>
    public delegate void SearchingForSchema(SchemaLoadContext sender, SearchingForSchemaEventArgs e);


    #endregion

    #region DELEGATE:SearchedForSchema

    /// <summary>
    /// This delegate defines the signature of the EC Schema load event.
    /// </summary>
    public delegate void SearchedForSchema(SchemaLoadContext sender, SearchedForSchemaEventArgs e);

    #endregion
}

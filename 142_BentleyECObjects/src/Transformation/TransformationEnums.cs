namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// How a source definition (schema, class or property) relates to its target definition in a map.
    /// Undefined doubles as "not yet computed" in <see cref="BaseMap"/>.
    /// </summary>
    public enum MappingType
        {
        /// <summary>Not known (no names given) or not yet computed.</summary>
        Undefined = 0,
        /// <summary>Source and target have the same name and nothing changes.</summary>
        NoChange,
        /// <summary>The definition exists only in the target.</summary>
        New,
        /// <summary>The definition is added to the output.</summary>
        Added,
        /// <summary>The definition exists only in the source; it is not carried over.</summary>
        Deleted,
        /// <summary>Source and target names differ.</summary>
        Renamed,
        /// <summary>Same name, but the property type changes.</summary>
        TypeChange,
        /// <summary>Same name and type, but the unit changes.</summary>
        UnitChange,
        /// <summary>Same name, but the content changes (a schema whose maps require a transform).</summary>
        Modified,
        /// <summary>The definition is discarded.</summary>
        Discard,
        /// <summary>The target keeps its default value; nothing is copied.</summary>
        Default,
        /// <summary>The definition is ignored by the transformation.</summary>
        Ignore,
        /// <summary>The definition is excluded from the output.</summary>
        Exclude,
        /// <summary>The mapping is not supported.</summary>
        Unsupported,
        /// <summary>The source schema is used as it stands.</summary>
        UseSourceSchema,
        /// <summary>The source schema is mapped to an archived copy of itself.</summary>
        MapToArchivedSchema,
        /// <summary>The source class is mapped to an archived copy of itself.</summary>
        MapToArchivedClass,
        }

    /// <summary>
    /// The kind of the classes of a <see cref="ClassMap"/>.
    /// </summary>
    public enum ClassType
        {
        /// <summary>An ordinary ECClass.</summary>
        ECClass = 0,
        /// <summary>An ECRelationshipClass.</summary>
        ECRelationshipClass,
        }

    /// <summary>
    /// The kind of the properties of a <see cref="PropertyMap"/>; it decides how a value is copied.
    /// </summary>
    public enum PropertyType
        {
        /// <summary>Not known; such a map is treated as absent.</summary>
        None = 0,
        /// <summary>A primitive property.</summary>
        IsPrimitive,
        /// <summary>A calculated primitive property (carries a CalculatedECPropertySpecification).</summary>
        IsCalculatedPrimitive,
        /// <summary>A struct property.</summary>
        IsStruct,
        /// <summary>An array property (of primitives or structs) on both sides.</summary>
        IsArray,
        /// <summary>A primitive source copied into element 0 of a target array.</summary>
        IsPrimitiveToArray,
        /// <summary>A struct source copied into element 0 of a target struct array.</summary>
        IsStructToArray,
        }

    /// <summary>
    /// Status codes returned by the schema map helpers.
    /// </summary>
    public enum ECObjectsStatus
        {
        /// <summary>Success.</summary>
        Success = 0,
        /// <summary>The source (a schema, map or string) is null or empty.</summary>
        NullSource = 1,
        /// <summary>A schema full name is null or empty.</summary>
        SchemaNameNullOrEmpty = 2,
        /// <summary>A map instance holds a value of the wrong type.</summary>
        InvalidPropertyType = 5,
        /// <summary>A directory does not exist or could not be created.</summary>
        DirectoryNotFound = 13,
        /// <summary>The target file exists and could not be removed.</summary>
        TargetFileAlreadyExists = 20,
        /// <summary>A schema could not be located.</summary>
        SchemaCannotBeLocated = 20,
        /// <summary>The input yields no schema map.</summary>
        InvalidInput = 21,
        }
    }

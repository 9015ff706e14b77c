using System.Collections.Generic;
using System.Resources;

using Bentley.Collections;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Schema, class and property meta-data: holds custom attributes and can carry extra named values that are not
    /// part of the ECSchema xml.
    /// </summary>
    public interface IExtensibleMetadata : IECSupplementableCustomAttributeContainer, IExtendable
        {
        }

    /// <summary>
    /// A custom attribute container whose supplemented (consolidated) attributes can be told apart and removed.
    /// </summary>
    public interface IECSupplementableCustomAttributeContainer : IECCustomAttributeContainer, IECTrimToSize
        {
        /// <summary>Returns true when supplemented custom attributes are set on this container.</summary>
        bool IsContainerSupplemented ();

        /// <summary>Removes the supplemented custom attributes, leaving the primary ones.</summary>
        void UnsupplementContainer ();
        }

    /// <summary>
    /// A schema whose strings can be localized through a resource manager.
    /// </summary>
    public interface IHaveResources
        {
        /// <summary>The resource manager holding the localized strings, or null.</summary>
        ResourceManager ResourceManager { get; set; }
        }

    /// <summary>
    /// How the version of a located schema has to match the requested one.
    /// </summary>
    public enum SchemaMatchType
        {
        /// <summary>Same name and version, and the same content.</summary>
        Identical,
        /// <summary>Same name, major and minor version.</summary>
        Exact,
        /// <summary>Same name and major version, minor version at least the requested one; the latest such.</summary>
        LatestCompatible,
        /// <summary>Same name, any version; the latest one.</summary>
        Latest,
        /// <summary>Same name and major version, minor version at least the requested one (write compatible).</summary>
        LatestWriteCompatible,
        /// <summary>Same name and major version, any minor version (read compatible); the latest one.</summary>
        LatestReadCompatible,
        }

    /// <summary>
    /// Where <see cref="IECSchema.GetClass(string, SchemaReferenceSearchType)"/> looks for a class besides the schema itself.
    /// </summary>
    public enum SchemaReferenceSearchType
        {
        /// <summary>Only the schema itself.</summary>
        Local,
        /// <summary>Also the schemas that hold base classes of the schema's classes.</summary>
        BaseClasses,
        /// <summary>Also the schemas the schema refers to directly.</summary>
        Referenced,
        /// <summary>Also every schema reachable through references, at any depth.</summary>
        All,
        }

    /// <summary>
    /// A schema: a named, versioned collection of classes, with custom attributes and references to other schemas.
    /// </summary>
    public interface IECSchema : IEnumerable<IECClass>, IECNamed, IECDescribed, IExtensibleMetadata, IECCustomAttributeContainer, IECDump
        {
        /// <summary>Gets the class of that name, or null.</summary>
        IECClass this[string className] { get; }

        /// <summary>Name.MM.mm, e.g. "MySchema.01.00".</summary>
        string FullName { get; }

        /// <summary>The major version.</summary>
        int VersionMajor { get; set; }

        /// <summary>The minor version.</summary>
        int VersionMinor { get; set; }

        /// <summary>The namespace prefix used when other schemas reference this one.</summary>
        string NamespacePrefix { get; set; }

        /// <summary>Gets whether the display label was set explicitly.</summary>
        bool IsDisplayLabelDefined { get; }

        /// <summary>Gets or sets whether supplemental schemas have been merged into this schema.</summary>
        bool IsSupplemented { get; set; }

        /// <summary>Information about the supplemental schemas merged into this schema, or null.</summary>
        SupplementalSchemaInfo SupplementalInformation { get; }

        /// <summary>Sets the supplemental schema information.</summary>
        void SetSupplementalInfo (SupplementalSchemaInfo supplementalInfo);

        /// <summary>Returns the class of that name, or null.</summary>
        IECClass GetClass (string className);

        /// <summary>Returns the class of that name from this schema or, as searchType allows, from the schemas it refers to; or null.</summary>
        IECClass GetClass (string className, SchemaReferenceSearchType searchType);

        /// <summary>Returns all classes of this schema in the order they were added.</summary>
        IECClass[] GetClasses ();

        /// <summary>Returns the classes that can be instantiated (domain classes).</summary>
        IECClass[] GetDomainClasses ();

        /// <summary>Returns the struct classes.</summary>
        IECClass[] GetStructs ();

        /// <summary>Returns the custom attribute classes.</summary>
        IECClass[] GetCustomAttributeClasses ();

        /// <summary>Returns the relationship classes.</summary>
        IECRelationshipClass[] GetRelationshipClasses ();

        /// <summary>
        /// Returns the relationship classes of this schema that support ecClass at endPoint; when otherEndClass is
        /// given, the opposite end must support it too, and when baseRelationshipClass is given, the relationship must derive from it.
        /// </summary>
        IECRelationshipClass[] GetRelationshipClasses (IECClass ecClass, RelationshipEndpoint endPoint, IECClass otherEndClass, IECRelationshipClass baseRelationshipClass);

        /// <summary>Gets the number of classes.</summary>
        int ClassCount { get; }

        /// <summary>Adds a class to this schema.</summary>
        void AddClass (IECClass ecClass);

        /// <summary>Removes a class from this schema.</summary>
        void RemoveClass (IECClass ecClass);

        /// <summary>Called by a class of this schema when its name changes.</summary>
        void ClassRenamed (string oldName, string newName);

        /// <summary>Returns the other schemas that this schema refers to.</summary>
        IECSchema[] GetReferencedSchemas ();
        }

    /// <summary>
    /// Finds schemas by name and version.
    /// </summary>
    public interface IECSchemaLocater
        {
        /// <summary>
        /// Locates a schema; returns null when this locater doesn't know it.
        /// </summary>
        IECSchema LocateSchema (string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context);

        /// <summary>
        /// The priority of this locater for the given context: locaters are asked from the highest priority down;
        /// a negative priority leaves this locater out of the search.
        /// </summary>
        int GetPriority (object context);
        }

    /// <summary>
    /// Creates the schema objects while a schema is being read.
    /// </summary>
    public interface IECSchemaFactory
        {
        /// <summary>Creates an empty schema.</summary>
        IECSchema CreateSchema (string schemaName, int versionMajor, int versionMinor, string namespacePrefix);

        /// <summary>Creates a class (not yet added to the schema).</summary>
        IECClass CreateClass (IECSchema schema, string className, IECClass baseClass, bool isStruct);

        /// <summary>Creates a relationship class (not yet added to the schema).</summary>
        IECRelationshipClass CreateRelationshipClass (IECSchema schema, string className, IECClass baseClass);

        /// <summary>Creates a property (not yet added to the class).</summary>
        IECProperty CreateProperty (IECClass ecClass, string propertyName, IECType propertyType);
        }
    }

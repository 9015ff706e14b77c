using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// The mapping of one source schema onto one target schema: its class maps, and the value maps that the
    /// transformation expressions of its property maps look values up in.
    /// </summary>
    public interface IECSchemaMap
        {
        /// <summary>Full name (Name.MM.mm) of the source schema; null for a schema that is new in the target.</summary>
        string SourceSchemaFullName { get; }

        /// <summary>Full name (Name.MM.mm) of the target schema; null for a schema that was removed.</summary>
        string TargetSchemaFullName { get; }

        /// <summary>How the source schema relates to the target schema.</summary>
        MappingType MappingType { get; }

        /// <summary>True when instances of the source schema need a transform to become target instances.</summary>
        bool RequiresTransform { get; }

        /// <summary>The value maps of this schema map.</summary>
        TransformationValueMaps ValueMapCollection { get; }

        /// <summary>The collection this map was added to, or null.</summary>
        SchemaMapCollection SchemaMapCollection { get; }

        /// <summary>Points the map back at the collection that holds it.</summary>
        void SetSchemaMapCollection (SchemaMapCollection schemaMapCollection);

        /// <summary>The class map whose source class has the given name, or null when the class is not mapped.</summary>
        ClassMap GetClassMapping (string sourceClassName);

        /// <summary>The property maps of the class map of the given source class, or null when the class is not mapped.</summary>
        IList<PropertyMap> GetAllPropertyMappings (string sourceClassName);

        /// <summary>Writes the map into an instance of the SchemaMap class of the Bentley_ECSchemaMap schema; returns a status code (0 on success).</summary>
        int GetECInstanceValue (out IECInstance instance);
        }
    }

using System.Collections.Generic;
using System;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Methods to handle generation of SchemaMap objects from ECSchemas.
    /// </summary>
    public static partial class SchemaMapFactory
    {
        /// <summary>
        /// Prefix for keys of property maps that have no target property; a numeric suffix from
        /// GetPropertyMapKey keeps each key unique, such as "DeletedProperty0", "DeletedProperty1".
        /// </summary>
        private const string PROPERTYKEY = "DeletedProperty";
        /// <summary>
        /// Prefix for class map keys made by GetClassMapKey; the numeric suffix is the first index
        /// not already used.
        /// </summary>
        private const string CLASSKEY = "NewClass";

        /// <summary>
        /// Generates a property map from supplied properties.  The source and target properties cannot both be null, at 
        /// least one (or both) needs to be set.
        /// </summary>
        /// <param name="sourceProperty">Optional. The source property to include in the property map.</param>
        /// <param name="targetProperty">Optional. The target property to include in the property map.</param>
        /// <returns>A property map from the supplied properties.</returns>
        internal static PropertyMap GeneratePropertyMap(IECProperty sourceProperty, IECProperty targetProperty)
        {
            // A map needs at least one side, because its names and property type are taken from
            // whichever property is present.
            if (sourceProperty == null && targetProperty == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentException("Both source and target properties are null.  At least one property must be non-null."));
            }

            PropertyMap map = new PropertyMap();
            if (sourceProperty != null && targetProperty != null)
            {
                map.SourcePropertyName = sourceProperty.Name;
                map.TargetPropertyName = targetProperty.Name;
                // Unit conversion is checked only when both sides exist; a property that was added
                // or removed has nothing to convert from or to.
                map.RequiresUnitConversion = PropertyMap.CheckIfUnitConversionRequired(sourceProperty, targetProperty, true);
                map.PropertyType = SchemaMap.DeterminePropertyType(sourceProperty, targetProperty);
            }
            else if (sourceProperty != null)
            {
                map.SourcePropertyName = sourceProperty.Name;
                // A property found only in the source is a deleted property; its type comes from
                // the source property alone.
                map.PropertyType = SchemaMap.DetermineNewOrDeletedPropertyType(sourceProperty.Type);
            }
            else if (targetProperty != null)
            {
                map.TargetPropertyName = targetProperty.Name;
                // A property found only in the target is a new property; its type comes from the
                // target property alone.
                map.PropertyType = SchemaMap.DetermineNewOrDeletedPropertyType(targetProperty.Type);
            }

            return map;
        }

        /// <summary>
        /// Generates a class map from supplied classes.  The source and target classes cannot both be null, at 
        /// least one (or both) needs to be set.
        /// </summary>
        /// <param name="sourceClass">Optional. The source class to include in the class map.</param>
        /// <param name="targetClass">Optional. The target class to include in the class map.</param>
        /// <returns>A class map generated from the supplied classes.</returns>
        internal static ClassMap GenerateClassMap(IECClass sourceClass, IECClass targetClass)
        {
            bool generateMaps = false;
            // When either class is null, the map describes an added or removed class and gets no
            // property maps.
            ClassMap map = CreateClassMap(sourceClass, targetClass, out generateMaps);

            if (!generateMaps) { return map; }

            // Both lookups are keyed by property name, so a class with two properties of the same
            // name makes Dictionary.Add throw.
            Dictionary<string, IECProperty> srcProperties = FillPropertyCollection(sourceClass);
            Dictionary<string, IECProperty> targetProperties = FillPropertyCollection(targetClass);

            // we need to make sure we check for the change tracking attributes in case someone changed the name of
            // a property and had a change tracking attribute.  If we find such a property, we need to generate a 
            // property map for the needed properties
            GeneratePropertyMapsUsingChangeTrackingAttributes(ref map, ref srcProperties, ref targetProperties, true);
            // The sides are swapped for the second pass so that previous names recorded on source
            // properties are also matched. The first pass has already removed its pairs, so no
            // property is paired twice.
            GeneratePropertyMapsUsingChangeTrackingAttributes(ref map, ref targetProperties, ref srcProperties, false);

            // Now go through the target properties and add mappings or generate maps for properties that are found only in the target
            IECProperty srcProp;
            foreach (IECProperty targetProp in targetProperties.Values)
            {
                srcProp = null;
                // Properties whose names match exactly pair up here only after the previous-name
                // passes. A renamed property therefore stays paired with its recorded old name and
                // is not also treated as new.
                if (srcProperties.TryGetValue(targetProp.Name, out srcProp))
                {
                    // Pairs are keyed by the target property name, and the source entry is removed
                    // so that what is left at the end is only the deleted properties.
                    map.PropertyMaps.Add(targetProp.Name, GeneratePropertyMap(srcProp, targetProp));
                    srcProperties.Remove(srcProp.Name);
                }
                else
                {
                    // A property found only in the target is still keyed by its own name, because
                    // it has one.
                    map.PropertyMaps.Add(targetProp.Name, GeneratePropertyMap(null, targetProp));
                }
            }

            if (srcProperties.Count > 0)
            {
                // Add remaining source properties
                foreach (IECProperty remainingSourceProp in srcProperties.Values)
                {
                    // A deleted property has no target name to use as a key, so a generated
                    // "DeletedPropertyN" key is used to avoid clashing with existing keys.
                    map.PropertyMaps.Add(GetPropertyMapKey(map.PropertyMaps), GeneratePropertyMap(remainingSourceProp, null));
                }
            }

            return map;
        }

        /// <summary>
        /// Creates a class map from two IECClass objects.
        /// </summary>
        /// <param name="sourceClass">Optional. The source class of the class map.</param>
        /// <param name="targetClass">Optional. The target class of the class map.</param>
        /// <param name="propertyMapsNeedToBeGenerated">Set to true if both classes are supplied and property maps need to be generated.</param>
        /// <returns>The class map for the supplied classes, without property maps.</returns>
        private static ClassMap CreateClassMap(IECClass sourceClass, IECClass targetClass, out bool propertyMapsNeedToBeGenerated)
        {
            if (sourceClass == null && targetClass == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentException("Both source and target classes are null.  At least one class must be non-null."));
            }

            ClassMap map = new ClassMap();
            if (sourceClass != null)
            {
                map.SourceClassName = sourceClass.Name;
                map.SourceSchemaFullName = sourceClass.Schema.FullName;
            }
            if (targetClass != null)
            {
                map.TargetClassName = targetClass.Name;
                map.TargetSchemaFullName = targetClass.Schema.FullName;
            }

            // The map is marked as a relationship class if either side is a relationship class.
            if (sourceClass is IECRelationshipClass || targetClass is IECRelationshipClass)
            {
                map.ClassType = ClassType.ECRelationshipClass;
            }
            else
            {
                map.ClassType = ClassType.ECClass;
            }

            // Property maps are generated only when both classes exist; a one-sided class map
            // stays empty.
            if (sourceClass == null || targetClass == null)
            {
                propertyMapsNeedToBeGenerated = false;
            }
            else
            {
                propertyMapsNeedToBeGenerated = true;
            }
            return map;
        }

        /// <summary>
        /// Generates a schema map collection from two schema graph node dictionaries.
        /// </summary>
        /// <param name="sourceSchemaGraph">The schema graph of the source schemas.</param>
        /// <param name="targetSchemaGraph">The schema graph of the target schemas.</param>
        /// <returns>A collection of schema maps from the source schemas to the target schemas.</returns>
        public static SchemaMapCollection GenerateSchemaMaps(SchemaGraphNodeDictionary sourceSchemaGraph, SchemaGraphNodeDictionary targetSchemaGraph)
        {
            if (sourceSchemaGraph == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceSchemaGraph"));
            }
            if (targetSchemaGraph == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetSchemaGraph"));
            }

            SchemaMapCollection maps = new SchemaMapCollection();
            // Copies of the node lists are made so that matched schemas can be removed without
            // changing the graphs themselves.
            List<SchemaGraphNode> sourceSchemas = new List<SchemaGraphNode>(sourceSchemaGraph.Nodes);
            List<SchemaGraphNode> targetSchemas = new List<SchemaGraphNode>(targetSchemaGraph.Nodes);

            GenerateSchemaMapsUsingChangeTrackingAttributes(ref maps, sourceSchemaGraph, ref sourceSchemas, targetSchemaGraph, ref targetSchemas, true);
            // Previous-name pairing runs in both directions before name matching, as it does for
            // classes and properties.
            GenerateSchemaMapsUsingChangeTrackingAttributes(ref maps, targetSchemaGraph, ref targetSchemas, sourceSchemaGraph, ref sourceSchemas, false);

            // PRIMARY SCHEMA
            SchemaGraphNode schemaNodeToRemove;
            foreach (SchemaGraphNode schema in targetSchemas)
            {                
                schemaNodeToRemove = null;
                foreach (SchemaGraphNode sourceSchema in sourceSchemas)
                {
                    // Schemas are paired by primary schema name only, using an ordinal comparison,
                    // so version differences in the full name do not stop a match.
                    if (string.Equals(schema.PrimarySchema.Name, sourceSchema.PrimarySchema.Name))
                    {
                        maps.Add(GenerateSchemaMap(sourceSchema.PrimarySchema, schema.PrimarySchema));
                        schemaNodeToRemove = sourceSchema;
                        // Each target schema takes the first source schema with the same name. The
                        // matched node is removed after the inner loop so the list is not changed
                        // while it is being enumerated.
                        break;
                    }
                }

                if (schemaNodeToRemove != null)
                {
                    sourceSchemas.Remove(schemaNodeToRemove);
                }
                else
                {
                    // A target schema with no source schema of the same name becomes a map for a
                    // newly added schema.
                    maps.Add(GenerateSchemaMap(null, schema.PrimarySchema));
                }
            }          

            foreach (SchemaGraphNode remainingSchema in sourceSchemas)
            {
                // Source schemas still left unmatched become maps for removed schemas.
                maps.Add(GenerateSchemaMap(remainingSchema.PrimarySchema, null));
            } 

            return maps;
        }

        /// <summary>
        /// Fills a dictionary of IECClasses to their name from the schema
        /// </summary>
        /// <param name="schema">The schema from which to extract the classes from.</param>
        /// <param name="classes">An out parameter of type Dictionary.  All of the non-relationship classes are filled into this dictionary.</param>
        /// <param name="relationshipClasses">An out parameter of type Dictionary.  All of the relationship classes are filled into this dictionary.</param>
        private static void FillClassLists(IECSchema schema, out Dictionary<string, IECClass> classes, out Dictionary<string, IECClass> relationshipClasses)
        {
            classes = new Dictionary<string, IECClass>();
            relationshipClasses = new Dictionary<string, IECClass>();

            foreach (IECClass ecClass in schema)
            {
                // Splitting the classes by kind gives separate pools for
                // AddClassMapsFromClassLists. A class name repeated within a schema makes Add
                // throw.
                if (ecClass is IECRelationshipClass)
                {
                    relationshipClasses.Add(ecClass.Name, ecClass);
                }
                else
                {
                    classes.Add(ecClass.Name, ecClass);
                }
            }
        }

        /// <summary>
        /// Generates a new property map key for a new map to put in property maps.
        /// </summary>
        /// <param name="propertyMappings">The dictionary containing all of the other property map key and name pairs.</param>
        /// <returns>A key string that can be used to add a new map.</returns>
        internal static string GetPropertyMapKey(Dictionary<string, PropertyMap> propertyMappings)
        {
            // This is a linear search for the first free index. For example, with keys
            // DeletedProperty0 and DeletedProperty1 already present, it returns DeletedProperty2.
            int index = 0;
            while (true)
            {
                if (!propertyMappings.ContainsKey(PROPERTYKEY + index))
                {
                    break;
                }
                ++index;
            }

            return PROPERTYKEY + index;
        }

        /// <summary>
        /// Generates a new class map key for a new map to put in class maps.
        /// </summary>
        /// <param name="classMappings">The dictionary containing all of the other class map key and name pairs.</param>
        /// <returns>A key stirng that can be used to add a new map.</returns>
        internal static string GetClassMapKey(Dictionary<string, ClassMap> classMappings)
        {
            // Works the same way as GetPropertyMapKey: it returns the first free "NewClassN" key.
            int index = 0;
            while (true)
            {
                if (!classMappings.ContainsKey(CLASSKEY + index))
                {
                    break;
                }
                ++index;
            }

            return CLASSKEY + index;
        }
    }
}

using System.Collections.Generic;
using System;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Methods to handle generation of SchemaMap objects from ECSchemas.
    /// </summary>
    public static class SchemaMapFactory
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
        /// Fills a dictionary of property names to IECProperty object given an IECClass.
        /// </summary>
        /// <param name="ecClass">An IECClass to fill the property collection from.</param>
        /// <returns>A dictionary of property names to IECProperty objececcts.</returns>
        private static Dictionary<string, IECProperty> FillPropertyCollection(IECClass ecClass)
        {
            Dictionary<string, IECProperty> properties = new Dictionary<string, IECProperty>();
            // Enumerating the class yields the properties that the IECClass enumerator exposes,
            // and each one is keyed by its name.
            foreach (IECProperty prop in ecClass)
            {
                properties.Add(prop.Name, prop);
            }
            return properties;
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
        /// Generates the property maps that were not able to be generated because the only was to generate them was to
        /// pair up two properties via a change tracking attribute.  The property maps that are generated by this method
        /// are removed from both of the lists.  Then, the lists can be used to get all of the remaining property maps.
        /// </summary>
        /// <param name="map">The class map to add the property maps to.</param>
        /// <param name="propertiesWithoutAttributes">The properties that are looked up by their previous names.</param>
        /// <param name="propertiesWithAttributes">The properties whose change tracking attributes are checked.</param>
        /// <param name="classWithAttributesIsTarget">True if the properties with attributes belong to the target class.</param>
        private static void GeneratePropertyMapsUsingChangeTrackingAttributes(ref ClassMap map, 
                                                                              ref Dictionary<string, IECProperty> propertiesWithoutAttributes,
                                                                              ref Dictionary<string, IECProperty> propertiesWithAttributes,
                                                                              bool classWithAttributesIsTarget)
        {
            List<string> mappedPropertyNames = new List<string>();
            // Mapped names are collected and removed after the loop, because removing entries from
            // the dictionary while enumerating its Values would throw.
            foreach (IECProperty propertyWithAttribute in propertiesWithAttributes.Values)
            {
                PreviousNameCollection collection = null;
                if (PreviousNameCollection.TryGetPreviousNames(propertyWithAttribute, out collection))
                {
                    foreach (PreviousName name in collection)
                    {
                        // Previous-name entries flagged as new in this version name no earlier
                        // item, so they cannot be used for pairing.
                        if (!name.IsNewInThisVersion)
                        {
                            IECProperty existingProperty = null;
                            if (propertiesWithoutAttributes.TryGetValue(name.OldName, out existingProperty))
                            {
                                // The direction flag keeps the source side as the source argument
                                // no matter which side holds the attribute. Maps are always keyed
                                // by the target property name.
                                if (classWithAttributesIsTarget == true)
                                {
                                    // Dictionary.Add throws if this key already exists, for
                                    // example when the same target property is reached through
                                    // more than one pass.
                                    map.PropertyMaps.Add(propertyWithAttribute.Name, GeneratePropertyMap(existingProperty, propertyWithAttribute));
                                }
                                else
                                {
                                    map.PropertyMaps.Add(existingProperty.Name, GeneratePropertyMap(propertyWithAttribute, existingProperty));
                                }
                                // Removing the matched property stops a second previous name from
                                // pairing with it later.
                                propertiesWithoutAttributes.Remove(existingProperty.Name);
                                mappedPropertyNames.Add(propertyWithAttribute.Name);
                                // Only the first previous name that matches is used for each
                                // property.
                                break;
                            }
                        }
                    }
                }
            }

            foreach (string propertyName in mappedPropertyNames)
            {
                propertiesWithAttributes.Remove(propertyName);
            }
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
        /// Generates the schema maps for schemas that can only be paired up via a change tracking attribute.  The schemas
        /// that are mapped by this method are removed from both of the lists.
        /// </summary>
        /// <param name="maps">The collection to add the generated schema maps to.</param>
        /// <param name="schemaDictionaryWithoutAttributes">The schema graph that is looked up by previous names.</param>
        /// <param name="schemasWithoutAttribtues">The list of unmapped schemas from the graph looked up by previous names.</param>
        /// <param name="schemaDictionaryWithAttributes">The schema graph whose change tracking attributes are checked.</param>
        /// <param name="schemasWithAttributes">The list of unmapped schemas from the graph whose attributes are checked.</param>
        /// <param name="schemaWithAttributesIsTarget">True if the schemas with attributes are the target schemas.</param>
        private static void GenerateSchemaMapsUsingChangeTrackingAttributes(ref SchemaMapCollection maps,
                                                                            SchemaGraphNodeDictionary schemaDictionaryWithoutAttributes,
                                                                            ref List<SchemaGraphNode> schemasWithoutAttribtues,
                                                                            SchemaGraphNodeDictionary schemaDictionaryWithAttributes,
                                                                            ref List<SchemaGraphNode> schemasWithAttributes,
                                                                            bool schemaWithAttributesIsTarget)
        {
            // This loop walks the whole graph, not the remaining list, so a node already removed
            // by the earlier pass can be visited again here.
            foreach (SchemaGraphNode schemaWithAttribute in schemaDictionaryWithAttributes.Nodes)
            {
                PreviousNameCollection collection = null;
                if (PreviousNameCollection.TryGetPreviousNames(schemaWithAttribute.PrimarySchema, out collection))
                {
                    foreach (PreviousName name in collection)
                    {
                        if (!name.IsNewInThisVersion)
                        {
                            SchemaGraphNode existingNode = null;
                            // The lookup is made against the whole other graph, not only its
                            // unmatched nodes.
                            if (schemaDictionaryWithoutAttributes.TryGetValueByName(name.OldName, out existingNode))
                            {
                                SchemaMap newMap = null;
                                if (schemaWithAttributesIsTarget == true)
                                {
                                    newMap = GenerateSchemaMap(existingNode.PrimarySchema, schemaWithAttribute.PrimarySchema);
                                }
                                else
                                {
                                    newMap = GenerateSchemaMap(schemaWithAttribute.PrimarySchema, existingNode.PrimarySchema);
                                }
                                maps.Add(newMap);
                                schemasWithoutAttribtues.Remove(existingNode);
                                schemasWithAttributes.Remove(schemaWithAttribute);
                                // Only the first matching previous name is used for each schema.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Generates a SchemaMap using supplied schemas.  The source and target schemas cannot both be null, at least one (or both)
        /// needs to be set.
        /// </summary>
        /// <param name="sourceSchema">Optional. The source schema to map.</param>
        /// <param name="targetSchema">Optional. The target schema to map.</param>
        /// <returns>A schema mapping from source schema to target schema.</returns>
        public static SchemaMap GenerateSchemaMap(IECSchema sourceSchema, IECSchema targetSchema)
        {
            if (sourceSchema == null && targetSchema == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentException("Both source and target schemas are null.  At least one schema must be non-null."));
            }

            int numMapsCount;
            // The constructor sets up the schema-level fields; numMapsCount is not used here.
            SchemaMap map = new SchemaMap(sourceSchema, targetSchema, out numMapsCount);

            // A schema that exists on only one side gets no class maps.
            if (sourceSchema == null || targetSchema == null) { return map; }

            Dictionary<string, IECClass> sourceClasses = null;
            Dictionary<string, IECClass> sourceRelationshipClasses = null;
            FillClassLists(sourceSchema, out sourceClasses, out sourceRelationshipClasses);

            Dictionary<string, IECClass> targetClasses = null;
            Dictionary<string, IECClass> targetRelationshipClasses = null;
            FillClassLists(targetSchema, out targetClasses, out targetRelationshipClasses);

            AddClassMapsFromClassLists(ref map, ref sourceClasses, ref targetClasses);
            // Ordinary classes and relationship classes are matched in separate pools, so a class
            // never pairs with a relationship class of the same name.
            AddClassMapsFromClassLists(ref map, ref sourceRelationshipClasses, ref targetRelationshipClasses);

            // Validate map before we return it
            map.Validate();  // Ignore bool return value. If TRUE, then there are no errors and no warnings.      

            return map;
        }

        /// <summary>
        /// Uses the supplied class lists to create maps for classes and adds them to the supplied schema map.  
        /// Uses both the change tracking attibutes and the names of the classes.
        /// </summary>
        /// <param name="map">The schema map to add the class maps to.</param>
        /// <param name="sourceClasses">Lists of classes from the source schema.</param>
        /// <param name="targetClasses">Lists of classes from the target schema.</param>
        private static void AddClassMapsFromClassLists(ref SchemaMap map, ref Dictionary<string, IECClass> sourceClasses, ref Dictionary<string, IECClass> targetClasses)
        {
            GenerateClassMapsUsingChangeTrackingAttributes(ref map, ref sourceClasses, ref targetClasses, true);
            GenerateClassMapsUsingChangeTrackingAttributes(ref map, ref targetClasses, ref sourceClasses, false);

            IECClass srcClass;
            foreach (IECClass targetClass in targetClasses.Values)
            {
                srcClass = null;
                if (sourceClasses.TryGetValue(targetClass.Name, out srcClass))
                {
                    // The source entry is removed so that the later loop sees only classes that
                    // were deleted.
                    map.AddClassMappingWithoutValidation(GenerateClassMap(srcClass, targetClass));
                    sourceClasses.Remove(srcClass.Name);
                }
                else
                {
                    map.AddClassMappingWithoutValidation(GenerateClassMap(null, targetClass));
                }
            }

            foreach (IECClass remainingSourceClass in sourceClasses.Values)
            {
                map.AddClassMappingWithoutValidation(GenerateClassMap(remainingSourceClass, null));
            }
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
        /// Generates the classes that were not able to be generated because the only was to generate them was to
        /// pair up two classes via a change tracking attribute.  The class maps that are generated by this method
        /// are removed from both of the lists. Then, the lists can be used to get all of the remaining class maps.
        /// </summary>
        /// <param name="map">The schema map to add the class maps to.</param>
        /// <param name="classesWithoutAttributes">The classes that are looked up by their previous names.</param>
        /// <param name="classesWithAttributes">The classes whose change tracking attributes are checked.</param>
        /// <param name="schemaWithAttributesIsTarget">True if the classes with attributes belong to the target schema.</param>
        private static void GenerateClassMapsUsingChangeTrackingAttributes(ref SchemaMap map,
                                                                           ref Dictionary<string, IECClass> classesWithoutAttributes,
                                                                           ref Dictionary<string, IECClass> classesWithAttributes,
                                                                           bool schemaWithAttributesIsTarget)
        {
            List<string> mappedClassNames = new List<string>();
            // Matched names are removed after the loop because the Values collection cannot change
            // while it is being enumerated.
            foreach (IECClass classWithAttribute in classesWithAttributes.Values)
            {
                PreviousNameCollection collection = null;
                if (PreviousNameCollection.TryGetPreviousNames(classWithAttribute, out collection))
                {
                    foreach (PreviousName name in collection)
                    {
                        if (!name.IsNewInThisVersion)
                        {
                            IECClass existingClass = null;
                            // Old names are looked up only among classes of the same kind that are
                            // still unmatched.
                            if (classesWithoutAttributes.TryGetValue(name.OldName, out existingClass))
                            {
                                if (schemaWithAttributesIsTarget == true)
                                {
                                    map.AddClassMappingWithoutValidation(GenerateClassMap(existingClass, classWithAttribute));
                                }
                                else
                                {
                                    map.AddClassMappingWithoutValidation(GenerateClassMap(classWithAttribute, existingClass));
                                }
                                classesWithoutAttributes.Remove(existingClass.Name);
                                mappedClassNames.Add(classWithAttribute.Name);
                                break;
                            }
                        }
                    }
                }
            }

            foreach (string className in mappedClassNames)
            {
                classesWithAttributes.Remove(className);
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

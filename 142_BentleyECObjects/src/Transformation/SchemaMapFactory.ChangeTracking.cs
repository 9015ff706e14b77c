/*
 * Builds default schema maps by pairing the classes of a source and a target schema, and then the
 * properties of each paired class. GenerateSchemaMap fills two name-keyed class dictionaries per
 * schema with FillClassLists, and AddClassMapsFromClassLists works through each pair of
 * dictionaries. It first pairs renamed items through their previous-name attributes, looking in
 * both directions, then pairs the rest by identical name, and anything left over becomes a
 * one-sided map. GenerateClassMap repeats the same scheme for properties. The dictionaries are
 * used up as matching goes on: each entry is removed once mapped, so no item is paired twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;

using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Provides methods for generating defaults for SchemaMaps.
    /// </summary>
    public static partial class SchemaMapFactory
    {

        /// <summary>
        /// A map with both sides gets both names, a unit-conversion flag and a property type worked
        /// out from the two properties. A one-sided map gets only that side's name, and its type
        /// comes from that property's type alone.
        /// </summary>
        internal static PropertyMap GeneratePropertyMap(ClassMap containingClassMap, IECProperty sourceProperty, IECProperty targetProperty)
        {
            // At least one side must be present; the exception goes through ThrowingPolicy.Apply
            // before it is thrown.
            if (sourceProperty == null && targetProperty == null)
                throw ThrowingPolicy.Apply(new ArgumentException("Both source and target properties are null.  At least one property must be non-null."));

            PropertyMap map = new PropertyMap();
            if (sourceProperty != null && targetProperty != null)
            {
                map.SourcePropertyName = sourceProperty.Name;
                map.TargetPropertyName = targetProperty.Name;
                map.RequiresUnitConversion = PropertyMap.CheckIfUnitConversionRequired(sourceProperty, targetProperty, true);

                map.PropertyType = SchemaMap.DeterminePropertyType(sourceProperty, targetProperty);
            }
            else if (sourceProperty != null)
            {
                map.SourcePropertyName = sourceProperty.Name;
                map.PropertyType = SchemaMap.DetermineNewOrDeletedPropertyType(sourceProperty.Type);
            }
            else if (targetProperty != null)
            {
                map.TargetPropertyName = targetProperty.Name;
                map.PropertyType = SchemaMap.DetermineNewOrDeletedPropertyType(targetProperty.Type);
            }
            // The containing ClassMap is set on every path, including the one-sided ones.
            map.ClassMap = containingClassMap;
            return map;
        }

        /// <summary>
        /// CreateClassMap clears the flag when either class is null, so a one-sided class map comes
        /// back with no property maps at all.
        /// </summary>
        internal static ClassMap GenerateClassMap(IECSchemaMap schemaMap, IECClass sourceClass, IECClass targetClass)
        {
            bool propertyMapsShouldBeGenerated = false;
            ClassMap map = CreateClassMap(schemaMap, sourceClass, targetClass, ref propertyMapsShouldBeGenerated);
            if (!propertyMapsShouldBeGenerated)
                return map;

            Dictionary<string, IECProperty> sourceProperties = FillPropertyCollection(sourceClass);
            Dictionary<string, IECProperty> targetProperties = FillPropertyCollection(targetClass);

            // Two rename passes run first. The first treats target properties as the ones carrying
            // previous names; the second swaps the roles. For example, target "Length" listing
            // previous name "Len" pairs with source "Len", and both are removed, so the name match
            // below never sees them.
            GeneratePropertyMapsUsingChangeTrackingAttributes(ref map, ref sourceProperties, ref targetProperties, true);
            GeneratePropertyMapsUsingChangeTrackingAttributes(ref map, ref targetProperties, ref sourceProperties, false);

            // Remaining target properties pair with a source property of the same name, keyed by
            // the target name; unmatched targets become target-only maps.
            foreach (IECProperty targetProperty in targetProperties.Values)
            {
                IECProperty sourceProperty = null;
                if (sourceProperties.TryGetValue(targetProperty.Name, out sourceProperty))
                {
                    map.PropertyMaps.Add(targetProperty.Name, SchemaMapFactory.GeneratePropertyMap(map, sourceProperty, targetProperty));
                    // The matched source entry is removed so that the next loop is left holding
                    // only source-only properties.
                    sourceProperties.Remove(sourceProperty.Name);
                }
                else
                {
                    map.PropertyMaps.Add(targetProperty.Name, SchemaMapFactory.GeneratePropertyMap(map, null, targetProperty));
                }
            }
            foreach (IECProperty sourceProperty in sourceProperties.Values)
            {
                // A source-only property has no target name to key by, so the key comes from
                // GetPropertyMapKey, which is given the current PropertyMaps collection.
                map.PropertyMaps.Add(GetPropertyMapKey(map.PropertyMaps), SchemaMapFactory.GeneratePropertyMap(map, sourceProperty, null));
            }
            return map;
        }

        /// <summary>
        /// Keys are property names; Dictionary.Add throws ArgumentException if the class yields two
        /// properties with the same name.
        /// </summary>
        private static Dictionary<string, IECProperty> FillPropertyCollection(IECClass ecClass)
        {
            Dictionary<string, IECProperty> properties = new Dictionary<string, IECProperty>();
            foreach (IECProperty property in ecClass)
            {
                properties.Add(property.Name, property);
            }
            return properties;
        }

        /// <summary>
        /// The out-style flag tells GenerateClassMap whether property pairing is possible. Schema
        /// full names are recorded only for the sides that are present.
        /// </summary>
        private static ClassMap CreateClassMap(IECSchemaMap containingSchemaMap, IECClass sourceClass, IECClass targetClass, ref bool propertyMapsNeedToBeGenerated)
        {
            if (sourceClass == null && targetClass == null)
                throw ThrowingPolicy.Apply(new ArgumentException("Both source and target classes are null.  At least one class must be non-null."));
            
            ClassMap map = new ClassMap();
            map.SchemaMap = containingSchemaMap;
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

            // The map is a relationship map if either side is a relationship class, even when the
            // other side is null or a plain class.
            if (sourceClass is IECRelationshipClass || targetClass is IECRelationshipClass)
            {
                map.ClassType = ClassType.ECRelationshipClass;
            }
            else
            {
                map.ClassType = ClassType.ECClass;
            }
            // Property maps can only be paired when both classes exist.
            if (sourceClass == null || targetClass == null)
                propertyMapsNeedToBeGenerated = false;
            else
                propertyMapsNeedToBeGenerated = true;
            return map;
        }

        /// <summary>
        /// The map key is always the target property's name: the attribute side's name when it is
        /// the target, otherwise the other property's name. Matched entries are removed from both
        /// dictionaries, so the later name match sees only unpaired properties.
        /// </summary>
        private static void GeneratePropertyMapsUsingChangeTrackingAttributes(ref ClassMap map, ref Dictionary<string, IECProperty> propertiesWithoutAttributes, ref Dictionary<string,
            IECProperty> propertiesWithAttributes, bool classWithAttributesIsTarget)
        {
            List<string> usedItems = new List<string>(); // We create a separate list of used items to remove instead of just removing from the source properties list because
            // we don't want to break the foreach.
            PreviousNameCollection previousNames = null;
            foreach (IECProperty propertyWithAttributes in propertiesWithAttributes.Values)
            {
                previousNames = null;
                // A property with no previous-name data is skipped and left for the name match.
                if (PreviousNameCollection.TryGetPreviousNames(propertyWithAttributes, out previousNames))
                {
                    foreach (PreviousName previousName in previousNames)
                    {
                        // Entries marked new in this version name no older property to pair with.
                        if (previousName.IsNewInThisVersion)
                            continue;
                        IECProperty otherProperty = null;
                        if (propertiesWithoutAttributes.TryGetValue(previousName.OldName, out otherProperty))
                        {
                            if (classWithAttributesIsTarget)
                                map.PropertyMaps.Add(propertyWithAttributes.Name, SchemaMapFactory.GeneratePropertyMap(map, otherProperty, propertyWithAttributes));
                            else
                                map.PropertyMaps.Add(otherProperty.Name, SchemaMapFactory.GeneratePropertyMap(map, propertyWithAttributes, otherProperty));

                            // Removing here is allowed because the loop iterates the other
                            // dictionary; the dictionary being iterated is only changed after the
                            // loop.
                            propertiesWithoutAttributes.Remove(otherProperty.Name);
                            usedItems.Add(propertyWithAttributes.Name);
                            // Only the first previous name found on the other side is used; any
                            // later ones are ignored.
                            break;
                        }
                    }
                }
            }
            foreach (string usedItemKey in usedItems)
            {
                propertiesWithAttributes.Remove(usedItemKey);
            }
        }

        /// <summary>
        /// For each schema node with previous names, the first old name found in the other
        /// dictionary yields a full SchemaMap, oriented by the flag. The two matched nodes are then
        /// taken out of the caller's lists, which are separate from the dictionaries being
        /// iterated. Nodes left in those lists are the ones this pass did not pair.
        /// </summary>
        private static void GenerateSchemaMapsUsingChangeTrackingAttributes(ref SchemaMapCollection maps,
                                                                            SchemaGraphNodeDictionary schemaDictionaryWithoutAttributes, ref List<SchemaGraphNode> schemasWithoutAttribtues,
                                                                            SchemaGraphNodeDictionary schemaDictionaryWithAttributes, ref List<SchemaGraphNode> schemasWithAttributes,
                                                                            bool schemaWithAttributesIsTarget)
        {
            foreach (SchemaGraphNode newSchemaWithAttributes in schemaDictionaryWithAttributes.Nodes)
            {
                PreviousNameCollection previousNames = null;
                if (PreviousNameCollection.TryGetPreviousNames(newSchemaWithAttributes.PrimarySchema, out previousNames))
                {
                    foreach (PreviousName previousName in previousNames)
                    {
                        if (previousName.IsNewInThisVersion)
                            continue;
                        SchemaGraphNode oldSchema = null;
                        if (schemaDictionaryWithoutAttributes.TryGetValueByName(previousName.OldName, out oldSchema))
                        {
                            SchemaMap map = null;
                            if (schemaWithAttributesIsTarget)
                                map = GenerateSchemaMap(oldSchema.PrimarySchema, newSchemaWithAttributes.PrimarySchema);
                            else
                                map = GenerateSchemaMap(newSchemaWithAttributes.PrimarySchema, oldSchema.PrimarySchema);

                            // The whole schema map, including its class and property pairing, has
                            // been built by GenerateSchemaMap before it is added.
                            maps.Add(map);
                            // remove the mapped schemas from the source and target lists
                            schemasWithoutAttribtues.Remove(oldSchema);
                            schemasWithAttributes.Remove(newSchemaWithAttributes);
                            break; // No support for rename multiple times
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Generates a simple SchemaMap as a default.  If sourceSchema is NULL, a target SchemaMap will be generated.  If targetSchema is null, a SchemaMap for that source will be generated.
        /// </summary>
        /// <param name="sourceSchema">Schema to get schemamapping from.  Can be NULL.</param>
        /// <param name="targetSchema">Schema to map to.  Can be NULL.</param>
        /// <returns>A simple SchemaMap between two schemas.</returns>
        public static SchemaMap GenerateSchemaMap(IECSchema sourceSchema, IECSchema targetSchema)
        {
            // Both sides null is rejected; a target-only call returns the map built by the
            // constructor with nothing added.
            if (sourceSchema == null && targetSchema == null)
                throw ThrowingPolicy.Apply(new ArgumentException("Both source and target schemas are null.  At least one schema must be non-null."));
            
            int sourceVersionMajor;
            SchemaMap map = new SchemaMap(sourceSchema, targetSchema, out sourceVersionMajor);
            if (targetSchema == null)
                return map;

            // Value maps come from the target schema's TransformationValueMaps custom attribute
            // and are added before the source check, so source-less maps still carry them.
            TransformationValueMaps valueMap = EncapsulatedECCustomAttribute<IECSchema, TransformationValueMaps>.Get(targetSchema);
            if (valueMap != null)
                map.ValueMapCollection.AddValueMaps(valueMap);
            // Without a source there are no classes to pair, so the map holds only the target's
            // value maps.
            if (sourceSchema == null)
                return map;

            Dictionary<string, IECClass> sourceClasses = null;
            Dictionary<string, IECClass> sourceRelationshipClasses = null;
            FillClassLists(sourceSchema, out sourceClasses, out sourceRelationshipClasses);

            Dictionary<string, IECClass> targetClasses = null;
            Dictionary<string, IECClass> targetRelationshipClasses = null;
            FillClassLists(targetSchema, out targetClasses, out targetRelationshipClasses);

            // Ordinary and relationship classes are matched in separate calls, so a class can only
            // pair with one from the matching dictionary of the other schema.
            AddClassMapsFromClassLists(ref map, ref sourceClasses, ref targetClasses);
            AddClassMapsFromClassLists(ref map, ref sourceRelationshipClasses, ref targetRelationshipClasses);

            // Class maps were added without validation, so the whole map is checked once, after
            // every class map is in place.
            map.Validate();
            return map;
        }

        /// <summary>
        /// Uses the same scheme as the property pairing: rename passes in both directions, then
        /// identical names, then source-only leftovers.
        /// </summary>
        private static void AddClassMapsFromClassLists(ref SchemaMap map, ref Dictionary<string, IECClass> sourceClasses, ref Dictionary<string, IECClass> targetClasses)
        {
            // The target-side pass runs first, so when both sides name each other, the target's
            // previous names decide the pairing.
            GenerateClassMapsUsingChangeTrackingAttributes(ref map, ref sourceClasses, ref targetClasses, true);
            GenerateClassMapsUsingChangeTrackingAttributes(ref map, ref targetClasses, ref sourceClasses, false);

            foreach (IECClass targetClass in targetClasses.Values)
            {
                IECClass sourceClass = null;
                if (sourceClasses.TryGetValue(targetClass.Name, out sourceClass))
                {
                    // The matched source class is removed so the final loop handles only classes
                    // that exist in the source alone.
                    map.AddClassMappingWithoutValidation(SchemaMapFactory.GenerateClassMap(map, sourceClass, targetClass));
                    sourceClasses.Remove(sourceClass.Name);
                }
                else
                {
                    map.AddClassMappingWithoutValidation(SchemaMapFactory.GenerateClassMap(map, null, targetClass));
                }
            }
            foreach (IECClass sourceClass in sourceClasses.Values)
            {
                // Source-only class maps are built with a null target, so CreateClassMap gives
                // them no property maps.
                map.AddClassMappingWithoutValidation(SchemaMapFactory.GenerateClassMap(map, sourceClass, null));
            }
        }
        /// <summary>
        /// Works like the property rename pass, with one guard against false matches described
        /// below. Matched classes are removed from both dictionaries, so the name match in
        /// AddClassMapsFromClassLists skips them.
        /// </summary>
        private static void GenerateClassMapsUsingChangeTrackingAttributes(ref SchemaMap map,
                                                                           ref Dictionary<string, IECClass> classesWithoutAttributes,
                                                                           ref Dictionary<string, IECClass> classesWithAttributes,
                                                                           bool schemaWithAttributesIsTarget)
        {
            // map any ECClasses that are renames of other classes, then pull them out of the "without" Dictionary.
            List<string> usedItemNames = new List<string>(); // Just like in the generate PropertyMaps above, we can't remove 
            // items from the classesWithAttributes collection while iterating over that collection, so instead we keep a list
            // of names from that collection to remove after iteration is complete.
            PreviousNameCollection previousNames = null;
            foreach (IECClass classWithAttributes in classesWithAttributes.Values)
            {
                previousNames = null;
                if (PreviousNameCollection.TryGetPreviousNames(classWithAttributes, out previousNames))
                {
                    foreach (PreviousName previousName in previousNames)
                    {
                        if (previousName.IsNewInThisVersion)
                            continue;
                        IECClass otherClass = null;
                        if (classesWithoutAttributes.TryGetValue(previousName.OldName, out otherClass))
                        {
                            // If the ECClass of the same name on the other side has previous names identical to the current
                            // class's previous names, skip this previous name and /not/ map those classes to each other,
                            // because they are unrelated classes with the same renamed ancestry.
                            IECClass testMatchingClassWithoutAttributes;
                            // Example: this side has "Beam" with previous name "Girder", and the
                            // other side holds both "Girder" and a "Beam". If the other "Beam"
                            // reports previous names equal to this one's, the rename is skipped.
                            // Both "Beam" classes then stay for the name match, and "Girder" stays
                            // unpaired by this pass.
                            if (classesWithoutAttributes.TryGetValue(classWithAttributes.Name, out testMatchingClassWithoutAttributes))
                            {
                                PreviousNameCollection testMatchingPreviousNames;
                                if (PreviousNameCollection.TryGetPreviousNames(testMatchingClassWithoutAttributes, out testMatchingPreviousNames))
                                {
                                    if (PreviousNameCollection.AreEqual(previousNames, testMatchingPreviousNames))
                                        continue;
                                }
                            }

                            if (schemaWithAttributesIsTarget)
                                map.AddClassMappingWithoutValidation(SchemaMapFactory.GenerateClassMap(map, otherClass, classWithAttributes));
                            else
                                map.AddClassMappingWithoutValidation(SchemaMapFactory.GenerateClassMap(map, classWithAttributes, otherClass));

                            // The other side's entry is removed at once, so a later class naming
                            // the same old name cannot claim it.
                            classesWithoutAttributes.Remove(otherClass.Name);
                            usedItemNames.Add(classWithAttributes.Name);
                            // Only the first usable previous name is applied to each class.
                            break;
                        }
                    }
                }
            }
            // Removal is deferred until here because classesWithAttributes was being enumerated
            // above.
            foreach (string usedItemKey in usedItemNames)
            {
                classesWithAttributes.Remove(usedItemKey);
            }
        }
    }
}

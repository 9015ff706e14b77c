/*
 * Builds maps between two sets of schemas at three levels (schema graphs to schemas, schemas to
 * classes, classes to properties) with one pattern at each level. Copies of each side's members
 * serve as worklists. Two passes first pair items whose PreviousName change-tracking entries name
 * an item on the other side, looking from target to source and then from source to target,
 * removing each pair from both worklists. Remaining items are paired by equal name, and anything
 * still left gets a one-sided map with a null source or target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Bentley.Xml;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
	{
	/// <summary>
	/// Provides methods to create maps for two schemas, based on change tracking attributes or based on the name of the schema/class.
	/// </summary>
	public static class SchemaMapFactory
		{
		/// <summary>
		/// Prefix for generated property-map keys; GetPropertyMapKey appends the first free number
		/// to it.
		/// </summary>
		private const string PROPERTYKEY = "NewProperty";
		/// <summary>
		/// Prefix for generated class-map keys, numbered the same way by GetClassMapKey.
		/// </summary>
		private const string CLASSKEY = "NewClass";
		/// <summary>
		/// Generates a property map for two ECProperties from different versions of a schema. Either property may be null, but not both.
		/// </summary>
		/// <param name="sourceProperty">The source property.</param>
		/// <param name="targetProperty">The target property.</param>
		/// <returns></returns>
		internal static PropertyMap GeneratePropertyMap( IECProperty sourceProperty, IECProperty targetProperty )
			{
			// Only names are copied, so PropertyType stays at PropertyMap's default of None. With
			// one side missing the other name stays null and RequiresTransformation comes out
			// true, e.g. source "Width" with no target maps "Width" to null.
			if( sourceProperty == null && targetProperty == null )
				throw ThrowingPolicy.Apply( new ArgumentException( "Both source and target properties are null.  At least one property must be non-null." ) );

			PropertyMap retProperty = new PropertyMap();
			if( null != sourceProperty )
				retProperty.SourcePropertyName = sourceProperty.Name;
			if( null != targetProperty )
				retProperty.TargetPropertyName = targetProperty.Name;

			return retProperty;
			}

		/// <summary>
		/// Generates a class map for two ECClasses from different versions of a schema. Either class may be null, but not both.
		/// </summary>
		/// <param name="sourceClass">The source class.</param>
		/// <param name="targetClass">The target class.</param>
		/// <returns></returns>
		internal static ClassMap GenerateClassMap( IECClass sourceClass, IECClass targetClass )
			{
			bool propertyMapsNeedToBeGenerated;

			// CreateClassMap sets the names and reports whether both classes exist; an added or
			// removed class gets a class map with no property maps.
			ClassMap returnMap = CreateClassMap( sourceClass, targetClass, out propertyMapsNeedToBeGenerated );

			if ( propertyMapsNeedToBeGenerated == false )
				{
				return returnMap;
				}

			// Enumerating a class yields its properties; these copies are the worklists the
			// matching passes shrink.
			List<IECProperty> sourcePropertiesWithoutAttributes = new List<IECProperty>( sourceClass );
			List<IECProperty> targetPropertiesWithoutAttributes = new List<IECProperty>( targetClass );

			// First pass reads previous names on target properties and looks them up among source
			// properties; the second reads previous names on source properties and looks them up
			// among target properties. Both key the entry by the target property name.
			GeneratePropertyMapsUsingChangeTrackingAttributes( ref returnMap, sourceClass, ref sourcePropertiesWithoutAttributes, targetClass, ref targetPropertiesWithoutAttributes, true );

			GeneratePropertyMapsUsingChangeTrackingAttributes( ref returnMap, targetClass, ref targetPropertiesWithoutAttributes, sourceClass, ref sourcePropertiesWithoutAttributes, false );

			// Leftover target properties pair with the first same-named leftover source property
			// and are keyed by the target name; an unmatched one becomes an added property with a
			// null source.
			foreach ( IECProperty targetProperty in targetPropertiesWithoutAttributes )
				{
				IECProperty sourceProperty = null;
				foreach ( IECProperty sProperty in sourcePropertiesWithoutAttributes )
					{
					if ( string.Equals( targetProperty.Name, sProperty.Name ) )
						{
						returnMap.PropertyMaps.Add( targetProperty.Name, GeneratePropertyMap(sProperty, targetProperty) );
						sourceProperty = sProperty;
						break;
						}
					}
				if (null != sourceProperty)
					sourcePropertiesWithoutAttributes.Remove(sourceProperty);
				else
					returnMap.PropertyMaps.Add( targetProperty.Name, GeneratePropertyMap( null, targetProperty ) );
				}

			// Unmatched source properties have no target name to key on, so each gets a generated
			// key such as NewProperty0, then NewProperty1.
			foreach( IECProperty sourceProperty in sourcePropertiesWithoutAttributes)
				returnMap.PropertyMaps.Add( GetPropertyMapKey( returnMap.PropertyMaps ), GeneratePropertyMap( sourceProperty, null ) );

			return returnMap;
			}

		private static ClassMap CreateClassMap( IECClass sourceClass, IECClass targetClass, out bool propertyMapsNeedToBeGenerated )
			{
			if ( sourceClass == null && targetClass == null )
				throw ThrowingPolicy.Apply( new ArgumentException( "Both source and target classes are null.  At least one class must be non-null." ) );
			ClassMap retClass = new ClassMap();
			if ( sourceClass != null )
				retClass.SourceClassName = sourceClass.Name;
			if ( targetClass != null )
				retClass.TargetClassName = targetClass.Name;

			if ( sourceClass == null || targetClass == null )
				{
				propertyMapsNeedToBeGenerated = false;
				}
			else
				{
				propertyMapsNeedToBeGenerated = true;
				}

			return retClass;
			}

		/// <summary>
		/// Properties of the class named WithAttributes are read for PreviousName entries and the
		/// other class is searched for each old name; the flag says which class is the target, so
		/// every map still runs source to target and is keyed by the target name. A null lookup
		/// moves on to the next previous name, and only the first one found is used. The loop walks
		/// the whole class, not its worklist.
		/// </summary>
		private static void GeneratePropertyMapsUsingChangeTrackingAttributes( ref ClassMap map, IECClass classWithoutAttributes, ref List<IECProperty> propertiesWithoutAttributes, IECClass classWithAttributes, ref List<IECProperty> propertiesWithAttributes, bool classWithAttributesIsTarget )
			{
			foreach( IECProperty property in classWithAttributes )
				{
				PreviousNameCollection previousNames = null;
				if( PreviousNameCollection.TryGetPreviousNames( property, out previousNames ) )
					{
					foreach( PreviousName previousName in previousNames )
						{
						IECProperty previousProperty = classWithoutAttributes[previousName.OldName];
						if( null != previousProperty )
							{
							if( classWithAttributesIsTarget )
								map.PropertyMaps.Add( property.Name, GeneratePropertyMap( previousProperty, property ) );
							else
								map.PropertyMaps.Add( previousProperty.Name, GeneratePropertyMap( property, previousProperty ) );

							propertiesWithoutAttributes.Remove( previousProperty );
							propertiesWithAttributes.Remove( property );

							break;
							}
						}
					}
				}
			}

		/// <summary>
		/// Both graphs must be non-null. Schema nodes go through the same two rename passes and
		/// then name pairing, each pair or leftover becoming a SchemaMap from GenerateSchemaMap.
		/// </summary>
		public static SchemaMapCollection GenerateSchemaMaps( SchemaGraphNodeDictionary sourceSchemaGraph, SchemaGraphNodeDictionary targetSchemaGraph )
			{
			if( null == sourceSchemaGraph )
				throw ThrowingPolicy.Apply( new ArgumentNullException( "sourceSchemaGraph" ) );
			if ( null == targetSchemaGraph )
				throw ThrowingPolicy.Apply( new ArgumentNullException( "targetSchemaGraph" ) );

			SchemaMapCollection schemaMaps = new SchemaMapCollection();		
			List<SchemaGraphNode> sourceSchemaNodesWithoutAttributes = new List<SchemaGraphNode>( sourceSchemaGraph.Nodes );
			List<SchemaGraphNode> foundTargetSchemaNodesWithoutAttributes = new List<SchemaGraphNode>( targetSchemaGraph.Nodes );

			GenerateSchemaMapsUsingChangeTrackingAttributes( ref schemaMaps, sourceSchemaGraph, ref sourceSchemaNodesWithoutAttributes, targetSchemaGraph, ref foundTargetSchemaNodesWithoutAttributes, true );
			GenerateSchemaMapsUsingChangeTrackingAttributes( ref schemaMaps, targetSchemaGraph, ref foundTargetSchemaNodesWithoutAttributes, sourceSchemaGraph, ref sourceSchemaNodesWithoutAttributes, false );

			foreach( SchemaGraphNode targetSchemaNode in foundTargetSchemaNodesWithoutAttributes )
				{
				SchemaGraphNode sourceSchemaNode = null;
				foreach( SchemaGraphNode sourceSchema in sourceSchemaNodesWithoutAttributes )
					{
					// Pairing compares PrimarySchema.Name ordinally; the first match wins and
					// leaves the source worklist, so it cannot pair twice.
					if( string.Equals( targetSchemaNode.PrimarySchema.Name, sourceSchema.PrimarySchema.Name ) )
						{
						schemaMaps.Add( GenerateSchemaMap( sourceSchema.PrimarySchema, targetSchemaNode.PrimarySchema ) );
						sourceSchemaNode = sourceSchema;
						break;
						}
					}

				if ( null != sourceSchemaNode)
					sourceSchemaNodesWithoutAttributes.Remove( sourceSchemaNode );
				else
					schemaMaps.Add( GenerateSchemaMap( null, targetSchemaNode.PrimarySchema ) );
				}

			// Source schemas left after all pairing get maps with a null target.
			foreach( SchemaGraphNode sourceSchemaNode in sourceSchemaNodesWithoutAttributes)
				schemaMaps.Add(GenerateSchemaMap(sourceSchemaNode.PrimarySchema, null));

			return schemaMaps;
			}

		/// <summary>
		/// Schema-level rename pass: old names are resolved with TryGetValueByName on the
		/// dictionary without attributes, each hit yields one SchemaMap oriented by the flag, and
		/// only the first resolvable previous name per schema counts.
		/// </summary>
		private static void GenerateSchemaMapsUsingChangeTrackingAttributes( ref SchemaMapCollection maps, SchemaGraphNodeDictionary schemaDictionaryWithoutAttributes, ref List<SchemaGraphNode> schemasWithoutAttribtues, SchemaGraphNodeDictionary schemaDictionaryWithAttributes, ref List<SchemaGraphNode> schemasWithAttributes, bool schemaWithAttributesIsTarget )
			{
				foreach (SchemaGraphNode schemaWithAttributesNode in schemaDictionaryWithAttributes.Nodes)
				{
					IECSchema schemaWithAttributes = schemaWithAttributesNode.PrimarySchema;
					PreviousNameCollection previousNames = null;
					if (PreviousNameCollection.TryGetPreviousNames(schemaWithAttributes, out previousNames))
					{
						foreach (PreviousName previousName in previousNames)
						{
							SchemaGraphNode schemaWithoutAttributes = null;
							if (schemaDictionaryWithoutAttributes.TryGetValueByName(previousName.OldName, out schemaWithoutAttributes))
							{
								SchemaMap map = null;
								if (schemaWithAttributesIsTarget)
									map = GenerateSchemaMap(schemaWithoutAttributes.PrimarySchema, schemaWithAttributesNode.PrimarySchema);
								else
									map = GenerateSchemaMap(schemaWithAttributesNode.PrimarySchema, schemaWithoutAttributes.PrimarySchema);

								maps.Add(map);

								schemasWithoutAttribtues.Remove(schemaWithoutAttributes);
								schemasWithAttributes.Remove(schemaWithAttributesNode);

								break;
							}
						}
					}
				}
			}

		/// <summary>
		/// At least one schema must be given.
		/// </summary>
		public static SchemaMap GenerateSchemaMap( IECSchema sourceSchema, IECSchema targetSchema )
			{
			if ( sourceSchema == null && targetSchema == null )
				throw ThrowingPolicy.Apply( new ArgumentException( "Both source and target schemas are null.  At least one schema must be non-null." ) );

			int numberOfFoundClasses;
			SchemaMap schemaMap = new SchemaMap( sourceSchema, targetSchema, out numberOfFoundClasses );

			if( sourceSchema == null || targetSchema == null )
				{
				// Return now to avoid wasted computation of test for property overlaps between nonexistent schemas
				return schemaMap;
				}

			// Enumerating a schema yields its classes; these copies are the class worklists.
			List<IECClass> sourceClassesWithoutAttributes = new List<IECClass>(sourceSchema);
			List<IECClass> targetClassesWithoutAttributes = new List<IECClass>(targetSchema);

			// Class rename passes, target-side previous names first, then source-side; each pair
			// goes through GenerateClassMap, which in turn maps the properties.
			GenerateClassMapsUsingChangeTrackingAttributes(ref schemaMap, sourceSchema, ref sourceClassesWithoutAttributes, targetSchema, ref targetClassesWithoutAttributes, true);
			GenerateClassMapsUsingChangeTrackingAttributes(ref schemaMap, targetSchema, ref targetClassesWithoutAttributes, sourceSchema, ref sourceClassesWithoutAttributes, false);

			foreach (IECClass targetClass in targetClassesWithoutAttributes)
				{
				IECClass sourceClass = null;
				foreach (IECClass sClass in sourceClassesWithoutAttributes)
					{
					if (string.Equals(targetClass.Name, sClass.Name))
						{
						schemaMap.AddClassMapping(GenerateClassMap(sClass, targetClass));
						sourceClass = sClass;
						break;
						}
					}

				if (null != sourceClass)
					sourceClassesWithoutAttributes.Remove(sourceClass);
				else
					schemaMap.AddClassMapping(GenerateClassMap(null, targetClass));
				}

			// Unmatched source classes become maps with a null target, which GenerateClassMap
			// returns without property maps.
			foreach (IECClass sourceClass in sourceClassesWithoutAttributes)
				schemaMap.AddClassMapping(GenerateClassMap(sourceClass, null));

			return schemaMap;
			}

		/// <summary>
		/// Class-level version of the property rename pass, resolving old names through the
		/// schema's name indexer.
		/// </summary>
		private static void GenerateClassMapsUsingChangeTrackingAttributes( ref SchemaMap map, IECSchema schemaWithoutAttributes, ref List<IECClass> classesWithoutAttributes, IECSchema schemaWithAttributes, ref List<IECClass> classesWithAttributes, bool schemaWithAttributesIsTarget )
			{
			foreach( IECClass classWithAttributes in schemaWithAttributes )
				{
				PreviousNameCollection previousNames = null;
				if( PreviousNameCollection.TryGetPreviousNames( classWithAttributes, out previousNames ) )
					{
					foreach( PreviousName previousName in previousNames )
						{
						IECClass classWithoutAttributes = schemaWithoutAttributes[previousName.OldName];
						if( classWithoutAttributes != null )
							{
							if( schemaWithAttributesIsTarget )
								map.AddClassMapping( GenerateClassMap( classWithoutAttributes, classWithAttributes ) );
							else
								map.AddClassMapping( GenerateClassMap( classWithAttributes, classWithoutAttributes ) );

							classesWithoutAttributes.Remove( classWithoutAttributes );
							classesWithAttributes.Remove( classWithAttributes );

							break;
							}
						}
					}
				}
			}

		/// <summary>
		/// Counts up from zero and returns the first prefix-plus-number not yet a key, e.g. with
		/// NewProperty0 and NewProperty1 taken it returns NewProperty2, and with only NewProperty1
		/// taken it returns NewProperty0.
		/// </summary>
		internal static string GetPropertyMapKey(Dictionary<string, PropertyMap> propertyMappings)
			{
			int i = 0;
			while( propertyMappings.ContainsKey(PROPERTYKEY + i) )
				i++;

			return (PROPERTYKEY + i);
			}

		/// <summary>
		/// Same search over class mappings with the NewClass prefix.
		/// </summary>
		internal static string GetClassMapKey(Dictionary<string, ClassMap> classMappings)
			{
			int i = 0;
			while (classMappings.ContainsKey(CLASSKEY + i))
				i++;

			return (CLASSKEY + i);
			}
		}
	}

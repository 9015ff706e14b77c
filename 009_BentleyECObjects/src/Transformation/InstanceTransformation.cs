/*
 * Copies property values from a source EC instance or value container into a target, following a
 * class map taken from a schema map collection. The bool-returning overloads wrap the void ones
 * and turn any exception into an error message. The instance and relationship overloads cast to
 * IECNamedValueContainer, copy values, then optionally copy InstanceId. The container overload
 * looks up the class map from the source schema's full name and class name. The class-map overload
 * walks each property mapping and dispatches on the property kind, and struct properties and
 * struct array elements recurse back through the lookup overload.
 */
using System;
using System.Globalization;

using Bentley.Exceptions;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Transformation
	{
	public static class InstanceTransformation
		{
		#region Public Methods

		/// <summary>
		/// Calls the class-map overload with copyInstanceIdToTarget false, so InstanceId is not
		/// copied here. Any exception is passed to HandlingPolicy.Apply, and its full ToString
		/// text, including type and stack trace, becomes errorMessage with a false result. On
		/// success errorMessage is an empty string.
		/// </summary>
		public static bool Transform
			(
			ClassMap classMapping,
			IECInstance sourceInstance,
			IECInstance targetInstance,
			SchemaMapCollection schemaMaps,
			out string errorMessage
			)
			{
			try
				{
				InstanceTransformation.Transform
					(
					classMapping,
					sourceInstance,
					targetInstance,
					schemaMaps,
					false
					);
				}
			catch ( Exception exception )
				{
				HandlingPolicy.Apply ( exception );
				errorMessage = exception.ToString();
				return false;
				}
			errorMessage = "";
			return true;
			}

		/// <summary>
		/// Relationship counterpart of the overload above, with the same error capture and no
		/// InstanceId copy.
		/// </summary>
		public static bool Transform
			(
			ClassMap classMapping,
			IECRelationshipInstance sourceInstance,
			IECRelationshipInstance targetInstance,
			SchemaMapCollection schemaMaps,
			out string errorMessage
			)
			{
			try
				{
				InstanceTransformation.Transform(classMapping, sourceInstance, targetInstance, schemaMaps, false);
				}
			catch ( Exception exception )
				{
				HandlingPolicy.Apply(exception);
				errorMessage = exception.ToString();
				return false;
				}
			errorMessage = "";
			return true;
			}

		/// <summary>
		/// The `as` casts yield null for an instance that is not an IECNamedValueContainer, and the
		/// container overload then throws ArgumentNullException. InstanceId is assigned only after
		/// every property has copied without throwing.
		/// </summary>
		public static void Transform(IECInstance sourceInstance, IECInstance targetInstance, SchemaMapCollection schemaMaps, bool copyInstanceIdToTarget)
			{
			InstanceTransformation.Transform(sourceInstance as IECNamedValueContainer, targetInstance as IECNamedValueContainer, schemaMaps);
			if (copyInstanceIdToTarget)
				targetInstance.InstanceId = sourceInstance.InstanceId;
			}

		/// <summary>
		/// Same as the overload above, but uses the given class map instead of looking one up from
		/// the source class.
		/// </summary>
		public static void Transform
			(
			ClassMap classMap,
			IECInstance sourceInstance,
			IECInstance targetInstance,
			SchemaMapCollection schemaMaps,
			Boolean copyInstanceIdToTarget
			)
			{
			InstanceTransformation.Transform(classMap, sourceInstance as IECNamedValueContainer, targetInstance as IECNamedValueContainer, schemaMaps);
			if (copyInstanceIdToTarget)
				targetInstance.InstanceId = sourceInstance.InstanceId;
			}

		/// <summary>
		/// Relationship instances are cast to IECInstance only to reach InstanceId.
		/// </summary>
		public static void Transform(IECRelationshipInstance sourceInstance, IECRelationshipInstance targetInstance, SchemaMapCollection schemaMaps, bool copyInstanceIdToTarget)
			{
			InstanceTransformation.Transform(sourceInstance as IECNamedValueContainer, targetInstance as IECNamedValueContainer, schemaMaps);
			if ( copyInstanceIdToTarget )
				((IECInstance) targetInstance).InstanceId = ((IECInstance) sourceInstance).InstanceId;
			}

		public static void Transform
			(
			ClassMap classMap,
			IECRelationshipInstance sourceInstance,
			IECRelationshipInstance targetInstance,
			SchemaMapCollection schemaMaps,
			Boolean copyInstanceIdToTarget
			)
			{
			InstanceTransformation.Transform(classMap, sourceInstance as IECNamedValueContainer, targetInstance as IECNamedValueContainer, schemaMaps);
			if ( copyInstanceIdToTarget )
				((IECInstance) targetInstance).InstanceId = ((IECInstance) sourceInstance).InstanceId;
			}

		/// <summary>
		/// Arguments are checked for null before the source's ClassDefinition is read, so a null
		/// argument surfaces as ArgumentNullException rather than a null dereference.
		/// </summary>
		public static void Transform
			(
			IECNamedValueContainer sourceContainer,
			IECNamedValueContainer targetContainer,
			SchemaMapCollection schemaMaps
			)
			{
			if (sourceContainer == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("sourceContainer"));

			if (targetContainer == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("targetContainer"));

			if (schemaMaps == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("schemaMaps"));

			// The lookup key is the schema's full name, not its short name.
			String ecSchemaName = sourceContainer.ClassDefinition.Schema.FullName;
			String className = sourceContainer.ClassDefinition.Name;

			IECSchemaMap schemaMap;
			if ( !schemaMaps.TryGetMapWithSourceSchemaName(ecSchemaName, out schemaMap) ) {
				throw ThrowingPolicy.Apply(new InstanceTransformationFailureException(
					String.Format
						(
						CultureInfo.CurrentCulture,
						ECObjects.GetLocalizedString("Transformation_SchemaMapNotFoundForClass"),
						ecSchemaName,
						className
						)
					)
				);
				}

			// A null class mapping is not rejected here; the overload called next reports it as a
			// missing class map for this source class.
			ClassMap classMap = schemaMap.GetClassMapping(className);

			Transform(classMap, sourceContainer, targetContainer, schemaMaps);
			}

		public static void Transform
			(
			ClassMap classMap,
			IECNamedValueContainer sourceContainer,
			IECNamedValueContainer targetContainer,
			SchemaMapCollection schemaMaps
			)
			{
			if ( sourceContainer == null )
				throw ThrowingPolicy.Apply ( new ArgumentNullException ( "sourceContainer" ) );

			if ( targetContainer == null )
				throw ThrowingPolicy.Apply ( new ArgumentNullException ( "targetContainer" ) );

			if ( schemaMaps == null )
				throw ThrowingPolicy.Apply ( new ArgumentNullException ( "schemaMaps" ) );

			// The error message names the source schema and class, because the class map is
			// resolved from the source side.
			if ( classMap == null ) {
				throw ThrowingPolicy.Apply ( new InstanceTransformationFailureException (
					String.Format
						(
						CultureInfo.CurrentCulture,
						ECObjects.GetLocalizedString ( "Transformation_ClassMapNotFoundForClass" ),
						sourceContainer.ClassDefinition.Schema.FullName,
						sourceContainer.ClassDefinition.Name
						)
					)
				);
				}

			// Mappings are applied in AllPropertyMappings order with no rollback, so if a later
			// mapping throws, the target keeps the values already written.
			foreach ( PropertyMap propertyMap in classMap.AllPropertyMappings ) {
				CopyPropertyValue ( sourceContainer, targetContainer, propertyMap, schemaMaps );
				}
			}

		#endregion

		#region Helpers

		private static void CopyPrimitiveValue(IECNamedValueContainer sourceContainer, IECNamedValueContainer targetContainer, String sourcePropertyName, String targetPropertyName)
			{
			// A source property with no value object is skipped, leaving the target property
			// unchanged.
			IECPropertyValue sourcePropertyValue = sourceContainer.GetPropertyValue(sourcePropertyName);
			if ( null == sourcePropertyValue )
				return;

			IECPropertyValue targetPropertyValue = targetContainer[targetPropertyName];
			SetPrimitiveValue(sourcePropertyValue, targetPropertyValue);
			}

		private static void SetPrimitiveValue(IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue)
			{
			// A null source value returns early, so the target keeps whatever it held before;
			// nulls are not propagated.
			if (sourcePropertyValue.IsNull)
				return;

			// The value is read and written through the accessor that matches the source type, so
			// an integer 5 is set as IntValue 5 rather than as the text "5".
			if (ECTypeHelper.IsInteger(sourcePropertyValue.Type))
				{
				targetPropertyValue.IntValue = sourcePropertyValue.IntValue;
				}
			else if (ECTypeHelper.IsDouble(sourcePropertyValue.Type))
				{
				targetPropertyValue.DoubleValue = sourcePropertyValue.DoubleValue;
				}
			else
				{
				// Any other non-null value is written through StringValue.
				targetPropertyValue.StringValue = sourcePropertyValue.StringValue;
				}
			}

		/// <summary>
		/// The element kind is decided once from the source array's type. A null source array
		/// leaves the target array untouched.
		/// </summary>
		private static void CopyArrayValue(IECArrayValue sourceArrayValue, IECArrayValue targetArrayValue, SchemaMapCollection schemaMaps)
			{
			if ( sourceArrayValue.IsNull )
				return;

			Boolean isStructArray = ECTypeHelper.IsStructArray ( sourceArrayValue.Type );
			// The loop runs to the source Count and indexes the target with the same i. For a
			// 3-element source, target positions 0, 1 and 2 are written, and nothing here sizes
			// the target array. Struct elements go through the lookup overload, so each element is
			// mapped by its own class's schema map.
			for ( Int32 i = 0; i < sourceArrayValue.Count; i++ ) {
				if ( isStructArray ) 
					Transform ( sourceArrayValue[i] as IECNamedValueContainer, targetArrayValue[i] as IECNamedValueContainer, schemaMaps );
				else
					SetPrimitiveValue ( sourceArrayValue[i], targetArrayValue[i] );
				}
			}

		private static void CopyPropertyValue(IECNamedValueContainer sourceContainer, IECNamedValueContainer targetContainer, PropertyMap propertyMap, SchemaMapCollection schemaMaps)
			{
			// Deleted and Unsupported mappings are skipped silently before the property kind is
			// examined.
			if ( propertyMap.MappingType == MappingType.Deleted )
				return;

			if ( propertyMap.MappingType == MappingType.Unsupported )
				return;

			if ( propertyMap.PropertyType == PropertyType.IsPrimitive ) {
				CopyPrimitiveValue ( sourceContainer, targetContainer, propertyMap.SourcePropertyName, propertyMap.TargetPropertyName );
				}
			else if ( propertyMap.PropertyType == PropertyType.IsArray ) {
				// A missing source value, or one that is not an IECArrayValue, causes the property
				// to be skipped.
				IECArrayValue sourceArrayValue = sourceContainer.GetPropertyValue ( propertyMap.SourcePropertyName ) as IECArrayValue;
				if ( null == sourceArrayValue )
					return;

				IECArrayValue targetArrayValue = targetContainer[propertyMap.TargetPropertyName] as IECArrayValue;
				CopyArrayValue ( sourceArrayValue, targetArrayValue, schemaMaps );
				}
			else if ( propertyMap.PropertyType == PropertyType.IsStruct ) {
				// If either struct value is not a container, the cast gives null and Transform
				// throws ArgumentNullException.
				IECNamedValueContainer sourceStructContainer = sourceContainer[ propertyMap.SourcePropertyName ] as IECNamedValueContainer;
				IECNamedValueContainer targetStructContainer = targetContainer[ propertyMap.TargetPropertyName ] as IECNamedValueContainer;
				Transform ( sourceStructContainer, targetStructContainer, schemaMaps );
				}
			else {
				// Any other property kind fails the whole transformation. The message arguments
				// are, in order: source schema, class and property, then target schema, class and
				// property.
				throw ThrowingPolicy.Apply ( new InstanceTransformationFailureException (
					String.Format
						(
						CultureInfo.CurrentCulture,
						ECObjects.GetLocalizedString("Transformation_UnableToMapPropertyDueToType"),
						sourceContainer.ClassDefinition.Schema.FullName,
						sourceContainer.ClassDefinition.Name,
						propertyMap.SourcePropertyName,
						targetContainer.ClassDefinition.Schema.FullName,
						targetContainer.ClassDefinition.Name,
						propertyMap.TargetPropertyName
						)
					)
				);
				}
			}

		#endregion
		}
	}

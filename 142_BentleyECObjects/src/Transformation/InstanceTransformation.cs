using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.Geometry.Common;
using Bentley.ECObjects.Units;
using Bentley.ECObjects.Standards;
using Bentley.Units.Core;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Perform run-time transformation of the value from a source <see cref="IECInstance"/> to a target <see cref="IECInstance"/> using specified schema mapping.
    /// </summary>
    public static partial class InstanceTransformation
        {

        #region Transform methods
        #region Original published API methods, should not remove since customers depend on them

        /// <summary>
        /// Performs a one way transformation of values from the supplied source instance into the supplied target instance using the schema conversion rules in the schema map collection
        /// </summary>
        /// <param name="sourceInstance">Reads the value to be transformed</param>
        /// <param name="targetInstance">Receives the transformed value</param>
        /// <param name="schemaMaps">Contains the mapping of schemas used to transform between the sourceContainer and the targetContainer</param>
        /// <param name="options">The options to customize the transformation</param>
        /// <returns>Any errors encountered during transformation</returns>
        public static IList<PropertyTransformationFailureInfo> Transform(IECInstance sourceInstance, IECInstance targetInstance,
                                     SchemaMapCollection schemaMaps, InstanceTransformationOptions options)
        {
            IList<PropertyTransformationFailureInfo> propertyTransformationFailures = new List<PropertyTransformationFailureInfo>();
            Transform(sourceInstance, targetInstance, schemaMaps, options, ref propertyTransformationFailures);
            return propertyTransformationFailures;
        }

        /// <summary>
        /// Performs a one way transformation of values from the supplied source container into the supplied target container using the schema conversion rules in the schema map collection
        /// </summary>
        /// <param name="sourceContainer">Reads the value to be transformed</param>
        /// <param name="targetContainer">Contains the schema used to map the transformed value to the target container upon return.  This should have the same type as targetContainer</param>
        /// <param name="schemaMaps">Contains the mapping of schemas used to transform between the sourceContainer and the targetContainer</param>
        /// <returns>Any errors encountered during transformation</returns>
        public static IList<PropertyTransformationFailureInfo> Transform(IECNamedValueContainer sourceContainer, IECNamedValueContainer targetContainer, SchemaMapCollection schemaMaps)
            {
            IList<PropertyTransformationFailureInfo> propertyTransformationFailures = new List<PropertyTransformationFailureInfo>();
            Transform(sourceContainer, targetContainer, schemaMaps, InstanceTransformationOptions.Default, ref propertyTransformationFailures);
            return propertyTransformationFailures;
            }

        #endregion

        /// <summary>
        /// Performs a one way transformation of values from the supplied source container into the supplied target container using
        /// the schema conversion rules in the schema map collection
        /// </summary>
        /// <param name="sourceContainer">Reads the value to be transformed</param>
        /// <param name="targetContainer">Contains the schema used to map the transformed value to the target container upon return. This should have the same type as targetContainer.</param>
        /// <param name="schemaMaps">Contains the mapping of schemas used to transform between the sourceContainer and the targetContainer</param>
        /// <param name="options">The transformation options.</param>
        /// <param name="propertyTransformationFailures">The exceptions encountered during transformation.</param>
        /// <returns>
        /// True if no failures encountered, False otherwise.
        /// </returns>
        internal static bool Transform(IECNamedValueContainer sourceContainer, IECNamedValueContainer targetContainer, SchemaMapCollection schemaMaps, InstanceTransformationOptions options, ref IList<PropertyTransformationFailureInfo> propertyTransformationFailures)
            {
            if (null == sourceContainer)
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceContainer"));
            if (null == targetContainer)
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetContainer"));
            if (null == schemaMaps)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaMaps"));

            // Get the schema full name and class name
            string sourceSchemaFullName = sourceContainer.ClassDefinition.Schema.FullName;
            string sourceClassName = sourceContainer.ClassDefinition.Name;

            // Get an ECSchemaMap to perform the mapping
            IECSchemaMap schemaMap;
            // The schema map is looked up by the source schema's full name. A missing map throws
            // instead of adding a failure.
            if (!schemaMaps.TryGetMapWithSourceSchemaName(sourceSchemaFullName, out schemaMap))
                {
                string errorMsg = String.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("Transformation_SchemaMapNotFoundForClass"), sourceSchemaFullName, sourceClassName);
                throw ThrowingPolicy.Apply(new InstanceTransformationFailureException(errorMsg));
                }

            // The class map may be null here. The overload called next turns that into a thrown
            // transformation failure.
            var classMap = schemaMap.GetClassMapping(sourceClassName);

            Transform(classMap, sourceContainer, targetContainer, schemaMaps, options, ref propertyTransformationFailures);

            // The list arrives by ref and may already hold failures from earlier or outer calls.
            // So the result is false whenever the shared list is non-empty, not only when this
            // container failed.
            return (0 == propertyTransformationFailures.Count);
            }

        /// <summary>
        /// Performs a one way transformation of values from the supplied source container into the supplied target container using
        /// the schema conversion rules in the schema map collection
        /// </summary>
        /// <param name="classMap"></param>
        /// <param name="sourceContainer">Reads the value to be transformed</param>
        /// <param name="targetContainer">Contains the schema used to map the transformed value to the target container upon return. This should have the same type as targetContainer.</param>
        /// <param name="schemaMaps">Contains the mapping of schemas used to transform between the sourceContainer and the targetContainer</param>
        /// <returns>Any errors encountered during transformation.</returns>
        /// <exception cref="InstanceTransformationFailureException">Raised if any failures occur during transformation.</exception>
        public static IList<PropertyTransformationFailureInfo> Transform(ClassMap classMap, IECNamedValueContainer sourceContainer, IECNamedValueContainer targetContainer, SchemaMapCollection schemaMaps)
            {
                // This overload throws if any property failed, and attaches the collected failures
                // to the exception. A returned list is therefore always empty.
                IList<PropertyTransformationFailureInfo> propertyTransformationFailures = new List<PropertyTransformationFailureInfo>();
            Transform(classMap, sourceContainer, targetContainer, schemaMaps, InstanceTransformationOptions.Default, ref propertyTransformationFailures);
            if (propertyTransformationFailures.Count > 0)
                throw ThrowingPolicy.Apply(new InstanceTransformationFailureException(ECObjects.GetLocalizedString("Transformation_InstanceTransformHadPropertyFailures"), propertyTransformationFailures));
            return propertyTransformationFailures;
            }

        /// <summary>
        /// Performs a one way transformation of values from the supplied source container into the supplied target container using
        /// the schema conversion rules in the schema map collection
        /// </summary>
        /// <param name="classMap"></param>
        /// <param name="sourceContainer">Reads the value to be transformed</param>
        /// <param name="targetContainer">Contains the schema used to map the transformed value to the target container upon return. This should have the same type as targetContainer.</param>
        /// <param name="schemaMaps">Contains the mapping of schemas used to transform between the sourceContainer and the targetContainer</param>
        /// <param name="options">The transformation options.</param>
        /// <param name="propertyTransformationFailures">The exceptions encountered during transformation.</param>
        /// <returns>
        /// True if no failures encountered, False otherwise.
        /// </returns>
        internal static bool Transform(ClassMap classMap, IECNamedValueContainer sourceContainer, IECNamedValueContainer targetContainer, SchemaMapCollection schemaMaps, InstanceTransformationOptions options, ref IList<PropertyTransformationFailureInfo> propertyTransformationFailures)
            {
            if (null == sourceContainer)
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceContainer"));
            if (null == targetContainer)
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetContainer"));
            if (null == schemaMaps)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaMaps"));
            // Callers must pass an existing list, because failures are appended to it rather than
            // to a new one.
            if (null == propertyTransformationFailures)
                throw ThrowingPolicy.Apply(new ArgumentNullException("propertyTransformationFailures"));
            if (null == options)
                throw ThrowingPolicy.Apply(new ArgumentNullException("options"));

            if (null == classMap)
                {
                #region error if no class map defined in schema map

                // A missing class map stops the whole transformation with an exception instead of
                // being added to the failure list.
                throw ThrowingPolicy.Apply(new InstanceTransformationFailureException(
                    String.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("Transformation_ClassMapNotFoundForClass"), sourceContainer.ClassDefinition.Schema.FullName, sourceContainer.ClassDefinition.Name)));
                #endregion
                }

            // Only whole instances have an instance id. Struct values and other containers are
            // left unchanged even when the option is set.
            if (options.CopyInstanceId)
                {
                var sourceInstance = sourceContainer as IECInstance;
                var targetInstance = targetContainer as IECInstance;
                if (null != sourceInstance && null != targetInstance)
                    {
                    targetInstance.InstanceId = sourceInstance.InstanceId;
                    }
                }

            // Each property map is copied on its own. One failing property is recorded and the
            // loop continues with the rest.
            foreach (PropertyMap propMap in classMap.AllPropertyMappings)
                {
                try
                    {
                    CopyPropertyValue(sourceContainer, targetContainer, propMap, schemaMaps, options, ref propertyTransformationFailures);
                    }
                catch (Exception generalException)
                    {
                    // The exception is passed to the handling policy before it is recorded. The
                    // index -1 marks a failure that is not tied to an array element.
                    HandlingPolicy.Apply(generalException);
                    propertyTransformationFailures.Add(CreatePropertyTransformationFailureInfo(propMap, sourceContainer, targetContainer, -1, string.Empty, generalException));
                    }
                }

            return (0 == propertyTransformationFailures.Count);
            }

        /// <summary>
        /// Creates the property transformation failure info.
        /// </summary>
        /// <param name="propMap">The property map.</param>
        /// <param name="sourceContainer">The source container.</param>
        /// <param name="targetContainer">The target container.</param>
        /// <param name="arrayIndex">Index of the array, only used if greater than 0.</param>
        /// <param name="message">The message.</param>
        /// <param name="ex">The exception that caused the failure, if applicable.</param>
        /// <returns>The populated <see cref="PropertyTransformationFailureInfo"/>.</returns>
        private static PropertyTransformationFailureInfo CreatePropertyTransformationFailureInfo(PropertyMap propMap, IECNamedValueContainer sourceContainer, IECNamedValueContainer targetContainer, int arrayIndex, string message, Exception ex)
            {
            string sourcePropertyAccessor;
            string targetPropertyAccessor;
            // A struct value has no instance of its own, so the owning instance and a dotted
            // accessor are found for the failure report.
            IECInstance sourceInstance = GetInstance(propMap.SourcePropertyName, sourceContainer, out sourcePropertyAccessor);
            IECInstance targetInstance = GetInstance(propMap.TargetPropertyName, targetContainer, out targetPropertyAccessor);

            if (null == sourcePropertyAccessor)
                {
                sourcePropertyAccessor = propMap.SourcePropertyName;
                }
            else
                {
                targetPropertyAccessor = propMap.TargetPropertyName;
                }
            // Update the property accessers to include the index if working with array properties.
            if (arrayIndex > 0)
                {
                // The element index is appended to both accessors, giving for example "Items[2]".
                string adjustedArrayIndex = "[" + arrayIndex + "]";
                sourcePropertyAccessor += adjustedArrayIndex;
                targetPropertyAccessor += adjustedArrayIndex;
                }

            var sourcePropertyValue = sourceContainer[sourcePropertyAccessor];
            // Null values are reported as empty strings, so the failure message never contains a
            // null.
            var sourceValue = sourcePropertyValue.IsNull ? String.Empty : sourcePropertyValue.StringValue;

            var targetPropertyValue = targetContainer[targetPropertyAccessor];
            var targetValue = targetPropertyValue.IsNull ? string.Empty : targetPropertyValue.StringValue;

            var failure = new PropertyTransformationFailureInfo(propMap, message,
                                                             sourceInstance.InstanceId, sourceInstance.ClassDefinition.Schema.FullName, sourceInstance.ClassDefinition.Name,
                                                             sourcePropertyAccessor, sourcePropertyValue.Type.Name, sourceValue,
                                                             targetInstance.InstanceId, targetInstance.ClassDefinition.Schema.FullName, targetInstance.ClassDefinition.Name,
                                                             targetPropertyAccessor, targetPropertyValue.Type.Name, targetValue,
                                                             ex);
            return failure;
            }

        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#")]
        private static IECInstance GetInstance(string propertyName, IECNamedValueContainer container, out string propertyAccessor)
            {
            // For a whole instance the accessor is just the property name.
            propertyAccessor = propertyName;
            var instance = container as IECInstance;
            if (null == instance)
                {
                var structValue = container as IECPropertyValue;
                if (null != structValue)
                    {
                    // A struct value's properties are reached through the struct's own access
                    // string. For example, a struct "Pos" with property "X" gives "Pos.X".
                    propertyAccessor = structValue.AccessString + "." + propertyName;
                    return structValue.Instance;
                    }
                }
            return instance;
            }

        private static void CopyPrimitiveValue(PropertyMap propMap, IECNamedValueContainer sourceContainer, IECNamedValueContainer targetContainer, InstanceTransformationOptions options)
            {
            var sourcePropertyValue = sourceContainer.GetPropertyValue(propMap.SourcePropertyName);
            // A source property that is missing leaves the target as it was, and no failure is
            // recorded.
            if (null == sourcePropertyValue)
                return;

            var targetPropertyValue = targetContainer[propMap.TargetPropertyName];
            SetPrimitiveValue(propMap, sourcePropertyValue, targetPropertyValue, options);
            }

        private static void SetPrimitiveValue(PropertyMap propMap, IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue, InstanceTransformationOptions options)
            {
            // Remove any existing value we've got in the target.
            targetPropertyValue.SetToNull();

            // Check if this is an auto calculated attribute and we should skip it
            if (IsCalculatedPropertyToSkip(propMap, targetPropertyValue, options))
                {
                return;
                }

            // Check if NULL value assignment
            if (sourcePropertyValue.IsNull)
                {
                return;
                }

            // Check if exact type match
            var sourceType = sourcePropertyValue.Type;
            var targetType = targetPropertyValue.Type;
            // Identical types take the direct path, which only adds unit conversion for doubles
            // and geometry.
            if (ECTypeHelper.AreEqual(sourceType, targetType))
                {
                SetPrimitiveValueOnTargetWithMatchingType(sourcePropertyValue, targetPropertyValue);
                return;
                }

            SetPrimitiveValueOnTargetWithDifferentType(sourcePropertyValue, targetPropertyValue);
            }

        private static bool IsCalculatedPropertyToSkip(PropertyMap propMap, IECPropertyValue targetPropertyValue, InstanceTransformationOptions options)
            {
            // Handle calculated properties in a slightly different manner
            if (PropertyType.IsCalculatedPrimitive != propMap.PropertyType)
                return false;

            bool parserExpressionExists;
            bool useLastValueOnFailure;
            bool isDefaultValueOnly;
            // Without the calculated-property custom attribute there is nothing to judge by. The
            // value is then copied like a plain primitive.
            if (false == GetCalculatedSpecificationValues(targetPropertyValue.Property, out parserExpressionExists, out useLastValueOnFailure, out isDefaultValueOnly))
                return false;

            // True only when the calculated-property attribute sets none of its three flags. In
            // that case any option branch below that matches returns true and skips the copy. For
            // example, with all three flags false and every copy option set, no branch matches and
            // the method still skips the property at the final return.
            var skipCalculatedOfAnyOtherValue = (false == parserExpressionExists && false == useLastValueOnFailure && false == isDefaultValueOnly);

            // The option checks run in a fixed order, and the first one whose option is set and
            // whose attribute flag is true decides the result. If none matches, the property is
            // skipped.
            if (IsSet(CalculatedECPropertyCopyOptions.CopyIfParserExpressionExists, options))
                {
                if (parserExpressionExists)
                    return skipCalculatedOfAnyOtherValue; // skip if there was another value and we need to copy
                // continue with next to determine skipping
                }
            if (IsSet(CalculatedECPropertyCopyOptions.CopyIfUseLastValueOnFailure, options))
                {
                if (useLastValueOnFailure)
                    return skipCalculatedOfAnyOtherValue; // skip if there was another value and we need to copy
                // continue with next to determine skipping
                }
            if (IsSet(CalculatedECPropertyCopyOptions.CopyIfDefaultValue, options))
                {
                if (isDefaultValueOnly)
                    return skipCalculatedOfAnyOtherValue; // skip if there was another value and we need to copy
                // continue with next to determine skipping
                }

            // skip because of auto-calculated option - at least one option was checked and we did not bail earlier
            return true;
            }

        private static bool IsSet(CalculatedECPropertyCopyOptions optionToCheck, InstanceTransformationOptions options)
            {
            // Every bit of optionToCheck must be present, not just one of them. If optionToCheck
            // had two bits and the options held only one, this would return false.
            return ((optionToCheck & options.CalculatedPropertyCopyOptions) == optionToCheck);
            }

        private static void SetPrimitiveValueOnTargetWithMatchingType(IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue)
            {
            // If this is an auto handled unit, we need to convert it - default to simple copy below
            Unit sourceUnit, targetUnit;
            if (sourcePropertyValue.Type.IsDouble())
                {
                if (UnitConversionNeeded(sourcePropertyValue, targetPropertyValue, out sourceUnit, out targetUnit))
                    {
                    // ConvertFrom maps the source number into the target's unit. For example, 1.0
                    // in a source unit of metres would become 1000.0 in a target unit of
                    // millimetres.
                    targetPropertyValue.DoubleValue = targetUnit.ConvertFrom(sourcePropertyValue.DoubleValue, sourceUnit);
                    }
                else
                    {
                    targetPropertyValue.DoubleValue = sourcePropertyValue.DoubleValue;
                    }
                }
            else if (sourcePropertyValue.Type.IsLong() || sourcePropertyValue.Type.IsInteger())
                {
                // We do not allow integer units
                VerifyUnitsMatch(sourcePropertyValue, targetPropertyValue);
                targetPropertyValue.NativeValue = sourcePropertyValue.NativeValue;
                }
            else if (sourcePropertyValue.Type.IsCommonGeometry())
                {
                if (UnitConversionNeeded(sourcePropertyValue, targetPropertyValue, out sourceUnit, out targetUnit))
                    {
                    // Geometry is converted as a whole object, so every coordinate is scaled into
                    // the target unit.
                    targetPropertyValue.NativeValue = targetUnit.ConvertFrom((IGeometry)sourcePropertyValue.NativeValue, sourceUnit);
                    }
                else
                    {
                    // The XML string form copies geometry without conversion when units match or
                    // are absent.
                    targetPropertyValue.XmlStringValue = sourcePropertyValue.XmlStringValue;
                    }
                }
            else
                {
                // Default copy when no data conversions, mapping or checks are required
                targetPropertyValue.XmlStringValue = sourcePropertyValue.XmlStringValue;
                }
            }

        private static void SetPrimitiveValueOnTargetWithDifferentType(IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue)
            {
            // Detect Transformation ECProperty expression
            PropertyTransformationExpression transformAttribute = null;
            // A transform expression on the target property takes precedence over all of the
            // type-compatibility rules below.
            if (HasTransformExpression(targetPropertyValue, out transformAttribute))
                {
                DoECExpressionTransform(sourcePropertyValue, targetPropertyValue, transformAttribute);
                }
            else
                {
                IECType sourceType = sourcePropertyValue.Property.Type;
                IECType targetType = targetPropertyValue.Property.Type;
                // Detect compatible type change
                if (PrimitiveTypeChangeHelper.TypesAreCompatible(sourceType, targetType))
                    {
                    targetPropertyValue.XmlStringValue = sourcePropertyValue.XmlStringValue;
                    }
                // Detect convertible type change
                else if (PrimitiveTypeChangeHelper.TypesAreConvertible(sourceType, targetType))
                    {
                    // Detect Primitive conversion of boolean
                    if (sourceType.IsBoolean())
                        {
                        if (targetType.IsString())
                            {
                            targetPropertyValue.StringValue = sourcePropertyValue.StringValue;
                            }
                        else
                            {
                            // When a boolean goes to a non-string target, it becomes the integer 1
                            // for true and 0 for false.
                            targetPropertyValue.IntValue = (bool)sourcePropertyValue.NativeValue ? 1 : 0;
                            }
                        }
                    else
                        {
                        // Other convertible pairs go through the string form, and the target's
                        // string setter does the parsing.
                        targetPropertyValue.StringValue = sourcePropertyValue.StringValue;
                        }
                    }
                // Detect transformable type change
                else if (PrimitiveTypeChangeHelper.TypesAreTransformable(sourceType, targetType))
                    {
                    // Do standard data transformation
                    DoStandardDataTransformation(sourcePropertyValue, targetPropertyValue, sourceType, targetType);
                    }
                else
                    {
                    // Type pairs that are neither compatible, convertible nor transformable are
                    // rejected. The caller records this as a property failure.
                    throw ThrowingPolicy.Apply(new InstanceTransformationFailureException(ECObjects.GetLocalizedString("Transformation_UnsupportedPropertyTypeConversion")));
                    }
                }
            }

        private static void DoStandardDataTransformation(IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue, IECType sourceType, IECType targetType)
            {
            if (sourceType.IsDouble())
                {
                if (targetType.IsInteger())
                    {
                    // The source is a double, but the integer target cannot take a converted
                    // value. Units must already match, or this throws.
                    VerifyUnitsMatch(sourcePropertyValue, targetPropertyValue);
                    targetPropertyValue.IntValue = sourcePropertyValue.IntValue;
                    }
                else if (targetType.IsLong())
                    {
                    VerifyUnitsMatch(sourcePropertyValue, targetPropertyValue);
                    // Convert.ToInt64 rounds to the nearest integer, with halves going to the even
                    // neighbour. So 2.5 gives 2 and 3.5 gives 4. A value outside the Int64 range
                    // throws, and the caller records that as a failure.
                    targetPropertyValue.NativeValue = Convert.ToInt64(sourcePropertyValue.DoubleValue);
                    }
                else
                    {
                    // Double accuracy
                    targetPropertyValue.NativeValue = (sourcePropertyValue.DoubleValue > -0.000001 && sourcePropertyValue.DoubleValue < 0.000001) ? false : true;
                    }
                }
            else if (sourceType.IsInteger())
                {
                // Zero maps to false and any other integer maps to true. For example, -3 gives
                // true.
                targetPropertyValue.NativeValue = (sourcePropertyValue.IntValue == 0) ? false : true;
                }
            else if (sourceType.IsLong())
                {
                if (targetType.IsBoolean())
                    {
                    // The boxed native value is unboxed straight to Int64. This matches a source
                    // type that IsLong reported.
                    targetPropertyValue.NativeValue = ((Int64)sourcePropertyValue.NativeValue == 0) ? false : true;
                    }
                else if (targetType.IsDouble())
                    {
                    Unit sourceUnit, targetUnit;
                    if (UnitConversionNeeded(sourcePropertyValue, targetPropertyValue, out sourceUnit, out targetUnit))
                        {
                        // The long is widened to double before any unit conversion. Large longs
                        // can lose precision here, because a double holds exact integers only up
                        // to 2^53.
                        targetPropertyValue.DoubleValue = targetUnit.ConvertFrom(Convert.ToDouble((Int64)sourcePropertyValue.NativeValue), sourceUnit);
                        }
                    else
                        {
                        targetPropertyValue.DoubleValue = Convert.ToDouble((Int64)sourcePropertyValue.NativeValue);
                        }
                    }
                else
                    {
                    VerifyUnitsMatch(sourcePropertyValue, targetPropertyValue);
                    // Convert.ToInt32 throws OverflowException for longs outside the Int32 range.
                    // For example, 3000000000 is not truncated; it fails and the caller records
                    // the failure.
                    targetPropertyValue.IntValue = Convert.ToInt32((Int64)sourcePropertyValue.NativeValue);
                    }
                }
            else if (sourceType.IsString())
                {
                DoStringDataTransformation(sourcePropertyValue, targetPropertyValue, targetType);
                }
            }

        private static void DoStringDataTransformation(IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue, IECType targetType)
            {
            if (targetType.IsInteger())
                {
                // NumberStyles.Any together with InvariantCulture accepts forms such as " 1,234 "
                // or "(5)". Text that cannot be parsed, or that overflows, throws and becomes a
                // recorded failure.
                targetPropertyValue.IntValue = Int32.Parse(sourcePropertyValue.StringValue, NumberStyles.Any, CultureInfo.InvariantCulture);
                }
            else if (targetType.IsLong())
                {
                targetPropertyValue.NativeValue = Int64.Parse(sourcePropertyValue.StringValue, NumberStyles.Any, CultureInfo.InvariantCulture);
                }
            else if (targetType.IsDouble())
                {
                targetPropertyValue.DoubleValue = Double.Parse(sourcePropertyValue.StringValue, NumberStyles.Any, CultureInfo.InvariantCulture);
                }
            else if (targetType.IsBoolean())
                {
                // Boolean.Parse accepts only "true" or "false", ignoring case and surrounding
                // whitespace. Anything else, such as "1", throws.
                targetPropertyValue.NativeValue = Boolean.Parse(sourcePropertyValue.StringValue);
                }
            else
                {
                // Strings can only be parsed into integer, long, double or boolean targets here.
                throw ThrowingPolicy.Apply(new UserFriendlyException(ECObjects.GetLocalizedString("Transformation_UnsupportedPropertyTypeConversion")));
                }
            }

        private static bool UnitConversionNeeded(IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue, out Unit sourceUnit, out Unit targetUnit)
            {
            sourceUnit = ECSchemaUnitsManager.GetPropertyValueUnit(sourcePropertyValue);
            targetUnit = ECSchemaUnitsManager.GetPropertyValueUnit(targetPropertyValue);
            // A property without a unit on either side is copied as a raw number.
            if ((null == sourceUnit) && (null == targetUnit))
                {
                return false; // NOT REQUIRED
                }
            // If only one of Source & Target are null, can't perform conversion
            if ((null == sourceUnit) || (null == targetUnit))
                {
                throw ThrowingPolicy.Apply(new Unit.ConversionException(
                    String.Format(CultureInfo.CurrentCulture,
                    ECObjects.GetLocalizedString("UnitConversionFailedDuringTransformation_MissingUnits"),
                    null == sourceUnit ? ECObjects.GetLocalizedString("Source") : ECObjects.GetLocalizedString("Target"),
                    sourcePropertyValue.Instance.InstanceId, sourcePropertyValue.Instance.ClassDefinition.Schema.FullName, sourcePropertyValue.AccessString,
                    targetPropertyValue.Instance.InstanceId, targetPropertyValue.Instance.ClassDefinition.Schema.FullName, targetPropertyValue.AccessString)));
                }
            // Both units exist but belong to incompatible dimensions, so no numeric copy is
            // allowed.
            if (!sourceUnit.CanConvertBetween(targetUnit))
                {
                // If source and target units are incompatible, can't perform copy
                throw ThrowingPolicy.Apply(new Unit.ConversionException(
                    String.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("UnitConversionFailedDuringTransformation_IncompatibleUnits"),
                    sourceUnit.ShortLabel, sourcePropertyValue.Instance.InstanceId, sourcePropertyValue.Instance.ClassDefinition.Schema.FullName, sourcePropertyValue.AccessString,
                    targetUnit.ShortLabel, targetPropertyValue.Instance.InstanceId, targetPropertyValue.Instance.ClassDefinition.Schema.FullName, targetPropertyValue.AccessString)));

                    }
            // Units that are both present and convertible still need no conversion when they are
            // the same unit. The method returns true only when they differ.
            return !(sourceUnit == targetUnit);
            }

        private static void CopyArrayValue(PropertyMap propertyMap, IECNamedValueContainer sourceContainer, IECArrayValue sourceArrayValue, IECNamedValueContainer targetContainer, IECArrayValue targetArrayValue, SchemaMapCollection schemaMaps, InstanceTransformationOptions options, ref IList<PropertyTransformationFailureInfo> transformationFailures)
            {
            // A null source array leaves the target array untouched.
            if (sourceArrayValue.IsNull)
                return;

            bool isStructArray = sourceArrayValue.Type.IsStructArray();
            // The loop runs over the source count, and each target element is addressed by the
            // same index.
            for (int i = 0; i < sourceArrayValue.Count; i++)
                {
                try
                    {
                    if (isStructArray)
                        {
                        // Struct elements are transformed recursively and add their failures to
                        // the same shared list.
                        Transform(sourceArrayValue[i] as IECNamedValueContainer, targetArrayValue[i] as IECNamedValueContainer, schemaMaps, options, ref transformationFailures);
                        }
                    else
                        {
                        SetPrimitiveValue(propertyMap, sourceArrayValue[i], targetArrayValue[i], options);
                        }
                    }
                catch (Exception generalException)
                    {
                    // A failing element is recorded with its index, and the loop goes on with the
                    // remaining elements.
                    transformationFailures.Add(CreatePropertyTransformationFailureInfo(propertyMap, sourceContainer, targetContainer, i,
                                                                                       string.Empty, generalException));
                    }
                }
            }

        /// <summary>
        /// The expression transform for callers that have no property map or failure list (the members of a primitive
        /// array): a failed expression is thrown, and the caller records it as a failure of the array member.
        /// </summary>
        private static void DoECExpressionTransform(IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue, PropertyTransformationExpression transformAttribute)
            {
            IList<PropertyTransformationFailureInfo> failures = new List<PropertyTransformationFailureInfo>();
            if (!DoECExpressionTransform(null, sourcePropertyValue, targetPropertyValue, transformAttribute, ref failures) && failures.Count > 0)
                throw ThrowingPolicy.Apply(new InstanceTransformationFailureException(LocalizableStrings.Transformation_PropertyTransformECExpressionFailure, failures));
            }

        #endregion
        }
    }

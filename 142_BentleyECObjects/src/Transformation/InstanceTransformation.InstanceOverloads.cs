using System;
using System.Collections.Generic;
using Bentley.Units.Core;
using System.Text;
using Bentley.Geometry.Common;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// This utility class provides the ability to transform data from one instance to another.
    /// </summary>
    public static partial class InstanceTransformation
    {
        /// <summary>
        /// The static constructor runs once per AppDomain, before the first call into this class,
        /// so expressions evaluated during a transform can always resolve the transformation
        /// symbols.
        /// </summary>
        static InstanceTransformation()
        {
            // Make sure the transformation symbols are loaded in the global ECSymbolProviderManager
            Bentley.ECObjects.Expressions.ECSymbolProviderManager.GlobalSymbolProviderManager.AddSymbolsProvider (new TransformationSymbolProvider ());
        }
        /// <summary>
        /// Transforms the source instance into the target instance using the custom mappings information in the ClassMap.
        /// If the <paramref name="classMapping"/> is null, an attempt will be made to find the class map in the <paramref name="schemaMaps"/>.
        /// </summary>
        /// <param name="classMapping">The custom class mapping.</param>
        /// <param name="sourceInstance">The source instance.</param>
        /// <param name="targetInstance">The target instance.</param>
        /// <param name="schemaMaps">The schema maps that are needed => used by abstract and other classes that have other non-mapped classes for sub parts.</param>
        /// <param name="errorMessage">A message indicating that there were some failures transforming the instance, empty if the transformation was successful.</param>
        /// <returns>
        /// true if the transformation was completed with no errors; otherwise, false.
        /// </returns>
        public static bool Transform (ClassMap classMapping, IECInstance sourceInstance, IECInstance targetInstance, SchemaMapCollection schemaMaps, out string errorMessage)
        {
            // The list is created here because the internal overload rejects a null list.
            IList<PropertyTransformationFailureInfo> propertyTransformationFailures = new List<PropertyTransformationFailureInfo> ();

            Transform (classMapping, sourceInstance, targetInstance, schemaMaps, InstanceTransformationOptions.Default, ref propertyTransformationFailures);

            // Any single property failure makes the whole call report false. The target may still
            // hold the values that did convert.
            if (propertyTransformationFailures.Count > 0)
            {
                StringBuilder errorStrings = new StringBuilder();
                foreach (PropertyTransformationFailureInfo failure in propertyTransformationFailures)
                {
                    // Debug logging adds detail to every failure line in the message.
                    bool isDebugMessage = ECObjects.Logger.isSeverityEnabled (Bentley.Logging.SEVERITY.LOG_DEBUG);
                    errorStrings.AppendLine (failure.BuildPropertyFailureMessage (true, isDebugMessage));
                }
                errorMessage = errorStrings.ToString();
                return false;
            }

            // On success the message is empty, never null.
            errorMessage = "";
            return true;
        }

       /// <summary>
        /// Transforms the source instance into the target instance using the custom mappings information in the ClassMap.
        /// If the <paramref name="classMapping"/> is null, an attempt will be made to find the class map in the <paramref name="schemaMaps"/>.
        /// </summary>
        /// <param name="classMapping">The custom class mapping.</param>
        /// <param name="sourceInstance">The source instance.</param>
        /// <param name="targetInstance">The target instance.</param>
        /// <param name="schemaMaps">The schema maps that are needed => used by abstract and other classes that have other non-mapped classes for sub parts.</param>
        /// <param name="errorMessage">A message indicating that there were some failures transforming the instance, empty if the transformation was successful.</param>
        /// <returns>
        /// true if the transformation was completed with no errors; otherwise, false.
        /// </returns>
        public static bool Transform (ClassMap classMapping, IECRelationshipInstance sourceInstance, IECRelationshipInstance targetInstance, SchemaMapCollection schemaMaps, out string errorMessage)
        {
            IList<PropertyTransformationFailureInfo> propertyTransformationFailures = new List<PropertyTransformationFailureInfo> ();

            Transform (classMapping, sourceInstance, targetInstance, schemaMaps, InstanceTransformationOptions.Default, ref propertyTransformationFailures);

            if (propertyTransformationFailures.Count > 0)
            {
                StringBuilder errorStrings = new StringBuilder();
                foreach (PropertyTransformationFailureInfo failure in propertyTransformationFailures)
                {
                    bool isDebugMessage = ECObjects.Logger.isSeverityEnabled (Bentley.Logging.SEVERITY.LOG_DEBUG);
                    errorStrings.AppendLine (failure.BuildPropertyFailureMessage (true, isDebugMessage));
                }
                errorMessage = errorStrings.ToString();
                return false;
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Transforms the source instance into the target instance.
        /// </summary>
        /// <param name="sourceInstance">The source instance.</param>
        /// <param name="targetInstance">The target instance.</param>
        /// <param name="schemaMaps">The schema maps.</param>
        /// <param name="copyInstanceIdToTarget">if set to <c>true</c> [copy instance id to target].</param>
        /// <returns>A list of errors that occured during transformation</returns>
        public static IList<PropertyTransformationFailureInfo> Transform (IECInstance sourceInstance, IECInstance targetInstance, SchemaMapCollection schemaMaps, bool copyInstanceIdToTarget)
        {
            // Default options are used with only the instance id flag changed. CopyInstanceId is
            // applied only when both sides are IECInstance.
            IList<PropertyTransformationFailureInfo> propertyTransformationFailures = new List<PropertyTransformationFailureInfo> ();

            InstanceTransformationOptions options = InstanceTransformationOptions.Default;
            // This assigns into the object returned by Default, so the value of CopyInstanceId
            // here follows from the caller's argument alone.
            options.CopyInstanceId = copyInstanceIdToTarget;
            Transform (sourceInstance, targetInstance, schemaMaps, options, ref propertyTransformationFailures);
            return propertyTransformationFailures;
        }

        /// <summary>
        /// Transforms the source instance into the target instance using the custom mappings information in the ClassMap.
        /// If the <paramref name="classMap"/> is null, an attempt will be made to find the class map in the <paramref name="schemaMaps"/>.
        /// </summary>
        /// <param name="classMap">The custom class mapping.</param>
        /// <param name="sourceInstance">The source instance.</param>
        /// <param name="targetInstance">The target instance.</param>
        /// <param name="schemaMaps">The schema maps that are needed => used by abstract and other classes that have other non-mapped classes for sub parts.</param>
        /// <param name="copyInstanceIdToTarget">if set to <c>true</c> [copy instance id to target].</param>
        /// <returns>A list of errors that occured during transformation</returns>
        public static IList<PropertyTransformationFailureInfo> Transform (ClassMap classMap, IECInstance sourceInstance, IECInstance targetInstance, SchemaMapCollection schemaMaps, bool copyInstanceIdToTarget)
        {
            IList<PropertyTransformationFailureInfo> propertyTransformationFailures = new List<PropertyTransformationFailureInfo> ();
            InstanceTransformationOptions options = InstanceTransformationOptions.Default;
            options.CopyInstanceId = copyInstanceIdToTarget;
            Transform (classMap, sourceInstance, targetInstance, schemaMaps, options, ref propertyTransformationFailures);
            return propertyTransformationFailures;
        }

        /// <summary>
        /// Transforms the source relationship instance into the target relationship instance.
        /// </summary>
        /// <param name="sourceInstance">The source relationship instance.</param>
        /// <param name="targetInstance">The target relationship instance.</param>
        /// <param name="schemaMaps">The schema maps.</param>
        /// <param name="copyInstanceIdToTarget">if set to <c>true</c> [copy instance id to target].</param>
        /// <returns>A list of errors that occured during transformation</returns>
        public static IList<PropertyTransformationFailureInfo> Transform (IECRelationshipInstance sourceInstance, IECRelationshipInstance targetInstance, SchemaMapCollection schemaMaps, bool copyInstanceIdToTarget)
        {
            IList<PropertyTransformationFailureInfo> propertyTransformationFailures = new List<PropertyTransformationFailureInfo> ();
            InstanceTransformationOptions options = InstanceTransformationOptions.Default;
            options.CopyInstanceId = copyInstanceIdToTarget;
            Transform (sourceInstance, targetInstance, schemaMaps, options, ref propertyTransformationFailures);
            return propertyTransformationFailures;
        }

        /// <summary>
        /// Transforms the source instance into the target instance using the custom mappings information in the ClassMap.
        /// If the <paramref name="classMap"/> is null, an attempt will be made to find the class map in the <paramref name="schemaMaps"/>.
        /// </summary>
        /// <param name="classMap">The custom class mapping.</param>
        /// <param name="sourceInstance">The source instance.</param>
        /// <param name="targetInstance">The target instance.</param>
        /// <param name="schemaMaps">The schema maps that are needed => used by abstract and other classes that have other non-mapped classes for sub parts.</param>
        /// <param name="copyInstanceIdToTarget">if set to <c>true</c> [copy instance id to target].</param>
        /// <returns>A list of errors that occured during transformation</returns>
        public static IList<PropertyTransformationFailureInfo> Transform (ClassMap classMap, IECRelationshipInstance sourceInstance, IECRelationshipInstance targetInstance, SchemaMapCollection schemaMaps, bool copyInstanceIdToTarget)
        {
            IList<PropertyTransformationFailureInfo> propertyTransformationFailures = new List<PropertyTransformationFailureInfo> ();
            InstanceTransformationOptions options = InstanceTransformationOptions.Default;
            options.CopyInstanceId = copyInstanceIdToTarget;
            Transform (classMap, sourceInstance, targetInstance, schemaMaps, options, ref propertyTransformationFailures);
            return propertyTransformationFailures;
        }

        #region INTERNAL_ONLY
        #endregion
        #region INTERNAL_ONLY

        private static PropertyTransformationFailureInfo CreatePropertyTransformationFailureInfo (IECInstance sourceInstance, IECInstance targetInstance, string sourcePropAccessor, string targetPropAccessor, string message, Exception ex)
        {
            // The accessor must resolve on the instance, since the value and type are read from it
            // without a null check.
            IECPropertyValue sourcePropertyValue = sourceInstance[sourcePropAccessor];
            // A null value is reported as an empty string.
            String sourceValue = sourcePropertyValue.IsNull ? String.Empty : sourcePropertyValue.StringValue;
            IECPropertyValue targetPropertyValue = targetInstance[targetPropAccessor];
            String targetValue = targetPropertyValue.IsNull ? String.Empty : targetPropertyValue.StringValue;

            return new PropertyTransformationFailureInfo (message,
                                                          sourceInstance.InstanceId,
                                                          sourceInstance.ClassDefinition.Schema.FullName,
                                                          sourceInstance.ClassDefinition.Name,
                                                          sourcePropAccessor,
                                                          sourcePropertyValue.Type.Name,
                                                          sourceValue,
                                                          targetInstance.InstanceId,
                                                          targetInstance.ClassDefinition.Schema.FullName,
                                                          targetInstance.ClassDefinition.Name,
                                                          targetPropAccessor,
                                                          targetPropertyValue.Type.Name,
                                                          targetValue,
                                                          ex);
        }

        private static void CopyPrimitiveValue (PropertyMap propMap,
                                                IECNamedValueContainer sourceContainer, IECNamedValueContainer targetContainer,
                                                InstanceTransformationOptions options, ref IList<PropertyTransformationFailureInfo> transformationFailures)
        {
            IECPropertyValue sourcePropertyValue = sourceContainer.GetPropertyValue (propMap.SourcePropertyName);

            // A source property that does not exist is skipped without recording a failure. A
            // property that exists with a null value still nulls the target.
            if (null == sourcePropertyValue)
                return;

            // The indexer is used on the target, while the source uses GetPropertyValue, whose
            // result may be null.
            IECPropertyValue targetPropertyValue = targetContainer[propMap.TargetPropertyName];

            SetPrimitiveValue (propMap, sourcePropertyValue, targetPropertyValue, options, ref transformationFailures);
        }

        private static void SetPrimitiveValue (PropertyMap propMap, IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue, InstanceTransformationOptions options, ref IList<PropertyTransformationFailureInfo> transformationFailures)
        {
            //they found cases where they need to null out the property before they set it because of weird data, such as lat/long sets => need to throw if they are partially set
            targetPropertyValue.SetToNull();

            //Skip calculated property transformation if it is disabled and it isn't required for other functionality, like TFS_2503867
            if (IsCalculatedPropertyToSkip (propMap, targetPropertyValue, options))
                return;

            if (sourcePropertyValue.IsNull)
                return;

            IECType sourceType = sourcePropertyValue.Type;
            IECType targetType = targetPropertyValue.Type;

            // Only the declared types are compared here. Units are handled inside each branch, so
            // equal types can still need a conversion.
            if (ECTypeHelper.AreEqual (sourceType, targetType))
            {
                SetPrimitiveValueOnTargetWithMatchingType (propMap, sourcePropertyValue, targetPropertyValue, ref transformationFailures);
            }
            else
            {
                SetPrimitiveValueOnTargetWithDifferentType (propMap, sourcePropertyValue, targetPropertyValue, ref transformationFailures);
            }
        }

        private static bool GetCalculatedSpecificationValues (IECProperty property, out bool parserExpressionExists, out bool useLastValueOnFailure, out bool isDefaultValueOnly)
        {
            parserExpressionExists = false;
            useLastValueOnFailure = false;
            isDefaultValueOnly = false;
            // A missing attribute returns false with all three out flags left false, so callers
            // can test the return value alone.
            IECInstance attr = property.GetCustomAttributes (Bentley.ECObjects.Standards.CalculatedECPropertySpecification.CAClassName);
            if (null == attr)
                return false;
            // Only the presence of a non-empty expression matters here; its text is not evaluated.
            parserExpressionExists = !String.IsNullOrEmpty(attr.GetInstanceStringValue (Bentley.ECObjects.Standards.CalculatedECPropertySpecification.PropertyName_ParserRegularExpression, null));
            useLastValueOnFailure = attr.GetInstanceBoolValue (Bentley.ECObjects.Standards.CalculatedECPropertySpecification.PropertyName_UseLastValidValueOnFailure, false);
            isDefaultValueOnly = attr.GetInstanceBoolValue (Bentley.ECObjects.Standards.CalculatedECPropertySpecification.PropertyName_IsDefaultValueOnly, false);
            return true;
        }

        private static void SetPrimitiveValueOnTargetWithMatchingType (PropertyMap propMap, IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue, ref IList<PropertyTransformationFailureInfo> transformationFailures)
        {
            //see if there is an eexpression to transform the data => should only be on the target, since the source is not being tranbsformed
            PropertyTransformationExpression transformAttribute = null;
            // A transformation expression on the target property takes priority over every
            // type-based copy, including unit conversion.
            if (HasTransformExpression (targetPropertyValue, out transformAttribute))
            {
                DoECExpressionTransform (propMap, sourcePropertyValue, targetPropertyValue, transformAttribute, ref transformationFailures);
            }
            else if (ECTypeHelper.IsDouble (sourcePropertyValue.Type))
            {
                Unit sourceUnit, targetUnit;
                // Unit conversion happens only when the property map asks for it. Otherwise the
                // number is copied unchanged even if the units differ.
                if (propMap.RequiresUnitConversion && UnitConversionNeeded (sourcePropertyValue, targetPropertyValue, out sourceUnit, out targetUnit))
                {
                    targetPropertyValue.DoubleValue = targetUnit.ConvertFrom (sourcePropertyValue.DoubleValue, sourceUnit);
                }
                else
                {
                    targetPropertyValue.DoubleValue = sourcePropertyValue.DoubleValue;
                }
            }
            else if (ECTypeHelper.IsLong (sourcePropertyValue.Type) || ECTypeHelper.IsInteger (sourcePropertyValue.Type))
            {
                // Integral values are never converted between units; any unit difference throws.
                // This keeps a value from being silently rescaled and rounded.
                VerifyUnitsMatch (sourcePropertyValue, targetPropertyValue);
                targetPropertyValue.NativeValue = sourcePropertyValue.NativeValue;
            }
            else if (ECTypeHelper.IsCommonGeometry (sourcePropertyValue.Type))
            {
                Unit sourceUnit, targetUnit;
                if (propMap.RequiresUnitConversion && UnitConversionNeeded (sourcePropertyValue, targetPropertyValue, out sourceUnit, out targetUnit))
                {
                    // Geometry is converted through the unit object. The unconverted path copies
                    // it through its XML string form.
                    targetPropertyValue.NativeValue = targetUnit.ConvertFrom ((IGeometry)sourcePropertyValue.NativeValue, sourceUnit);
                }
                else
                {
                    targetPropertyValue.XmlStringValue = sourcePropertyValue.XmlStringValue;
                }
            }
            else
            {
                // All remaining matching types are copied through the XML string form, which keeps
                // the value independent of the native representation.
                targetPropertyValue.XmlStringValue = sourcePropertyValue.XmlStringValue;
            }
        }

        private static void VerifyUnitsMatch (IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue)
        {
            Unit sourceUnit, targetUnit;
            if (UnitConversionNeeded (sourcePropertyValue, targetPropertyValue, out sourceUnit, out targetUnit))
            {
                throw ThrowingPolicy.Apply (new Unit.ConversionException (String.Format (System.Globalization.CultureInfo.CurrentCulture,
                                                                                        LocalizableStrings.CantConvertIntUnitsExceptionMessage,
                                                                                        sourcePropertyValue.Instance.ClassDefinition.Schema.FullName, sourcePropertyValue.Instance.ClassDefinition.Name, sourcePropertyValue.AccessString, sourcePropertyValue.StringValue, sourceUnit.ShortLabel,
                                                                                        targetPropertyValue.Instance.ClassDefinition.Schema.FullName, targetPropertyValue.Instance.ClassDefinition.Name, targetPropertyValue.AccessString, targetUnit.ShortLabel)));
            }
        }

        private static void SetPrimitiveValueOnTargetWithDifferentType (PropertyMap propMap, IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue, ref IList<PropertyTransformationFailureInfo> transformationFailures)
        {
            IECType sourceType;
            IECType targetType;

            // See if there is an expression to transform the data => should only be on the target, since the source is not being tranbsformed
            PropertyTransformationExpression transformAttribute = null;
            if (HasTransformExpression (targetPropertyValue, out transformAttribute))
            {
                DoECExpressionTransform (propMap, sourcePropertyValue, targetPropertyValue, transformAttribute, ref transformationFailures);
            }
            else
            {
                // Use the provided compatibility rules
                sourceType = sourcePropertyValue.Property.Type;
                targetType = targetPropertyValue.Property.Type;

                // Compatible types can share the same XML string form, so no parsing is needed.
                if (PrimitiveTypeChangeHelper.TypesAreCompatible (sourceType, targetType))
                {
                    targetPropertyValue.XmlStringValue = sourcePropertyValue.XmlStringValue;
                }
                else if (PrimitiveTypeChangeHelper.TypesAreConvertible (sourceType, targetType))
                {
                    // Convertible bools go to a string as their string form, or to a number as 1
                    // or 0. All other convertible pairs go through the string value.
                    if (ECTypeHelper.IsBoolean (sourceType))
                    {
                        if (ECTypeHelper.IsString (targetType))
                            targetPropertyValue.StringValue = sourcePropertyValue.StringValue;
                        else
                            targetPropertyValue.IntValue = ((bool)sourcePropertyValue.NativeValue) ? 1 : 0;
                    }
                    else
                    {
                        targetPropertyValue.StringValue = sourcePropertyValue.StringValue;
                    }
                }
                else if (PrimitiveTypeChangeHelper.TypesAreTransformable (sourceType, targetType))
                {
                    DoStandardDataTransformation (sourcePropertyValue, targetPropertyValue, sourceType, targetType, ref transformationFailures);
                }
                else
                {
                    // A type pair that none of the rules cover is recorded as a failure rather
                    // than thrown, so the remaining properties are still processed.
                    PropertyTransformationFailureInfo info =
                        CreatePropertyTransformationFailureInfo (sourcePropertyValue.Instance, targetPropertyValue.Instance,
                                                                 sourcePropertyValue.AccessString, targetPropertyValue.AccessString,
                                                                 "Failed to transform property because the types are incompatible and a PropertyTransformationECExpression was not found.",
                                                                 null);
                    transformationFailures.Add (info);
                }
            }
        }

        private static bool HasTransformExpression (IECPropertyValue targetPropertyValue, out PropertyTransformationExpression transformAttribute)
        {
            transformAttribute = Bentley.ECObjects.Standards.EncapsulatedECCustomAttribute<IECProperty, PropertyTransformationExpression>.Get (targetPropertyValue.Property);
            if (null == transformAttribute)
                return false;
            // An attribute whose expression is empty counts as having no expression, and the type
            // rules apply.
            return !String.IsNullOrEmpty(transformAttribute.TransformationECExpression);
        }

        private static bool DoECExpressionTransform (PropertyMap propMap, IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue, PropertyTransformationExpression transformAttribute, ref IList<PropertyTransformationFailureInfo> transformationFailures)
        {
            PropertyTransformationFailureInfo info;
            Exception optionalException;
            PropertyTransformationEvaluator transformEvaluator;
            // When no evaluator can be built for the property, false is returned and no failure is
            // recorded. The target stays as SetPrimitiveValue left it, which is null.
            if (!PropertyTransformationEvaluator.TryGetFromProperty (targetPropertyValue.Property, out transformEvaluator))
            {
                return false;
            }

            // An evaluation failure is recorded with any exception the evaluator produced, and
            // processing continues.
            if (!transformEvaluator.TryTransformPropertyValue (propMap, sourcePropertyValue, targetPropertyValue, out optionalException))
            {
                info = CreatePropertyTransformationFailureInfo (sourcePropertyValue.Instance, targetPropertyValue.Instance,
                                                                sourcePropertyValue.AccessString, targetPropertyValue.AccessString,
                                                                LocalizableStrings.Transformation_PropertyTransformECExpressionFailure,
                                                                optionalException);

                transformationFailures.Add (info);
                return false;
            }
            return true;
        }

        private static void DoStandardDataTransformation (IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue, IECType sourceType, IECType targetType, ref IList<PropertyTransformationFailureInfo> transformationFailures)
        {
            // This is reached only for pairs that TypesAreTransformable accepts. A source type not
            // covered here leaves the target null without recording a failure.
            if (ECTypeHelper.IsDouble (sourceType)) // source is a double
            {
                if (ECTypeHelper.IsInteger (targetType)) //target is an integer -> 1.5 = 1, -1.5 = -1, 1.0 = 1
                {
                    // need to fail if the units don't match
                    VerifyUnitsMatch (sourcePropertyValue, targetPropertyValue);
                    targetPropertyValue.IntValue = sourcePropertyValue.IntValue;
                }
                else if (ECTypeHelper.IsLong (targetType))//target is a long
                {
                    // need to fail if the units don't match
                    VerifyUnitsMatch (sourcePropertyValue, targetPropertyValue);
                    // The units are checked first, so a value is never rounded before a unit
                    // mismatch is reported. Convert.ToInt64 rounds half to even, so 2.5 gives 2
                    // and 3.5 gives 4, and it throws OverflowException when the value is out of
                    // range.
                    targetPropertyValue.NativeValue = Convert.ToInt64 (sourcePropertyValue.DoubleValue);
                }
                else // target is bool
                {
                    // A double becomes true only when its magnitude is at least 0.000001. For
                    // example, 0.0000005 gives false and -0.5 gives true.
                    targetPropertyValue.NativeValue =  (sourcePropertyValue.DoubleValue <= -0.000001 || sourcePropertyValue.DoubleValue >= 0.000001);
                }
            }
            else if (ECTypeHelper.IsInteger (sourceType)) // source is an integer
            {
                // Any non-zero int maps to true, so 0 gives false and both -1 and 7 give true.
                targetPropertyValue.NativeValue = sourcePropertyValue.IntValue == 0 ? false : true;
            }
            else if (ECTypeHelper.IsLong (sourceType)) // source is a long
            {
                if (ECTypeHelper.IsBoolean (targetType)) // target is bool
                {
                    // The unboxing cast requires NativeValue to hold a boxed long. A different
                    // boxed numeric type would throw InvalidCastException.
                    targetPropertyValue.NativeValue = (long)sourcePropertyValue.NativeValue == 0 ? false : true;
                }
                else if (ECTypeHelper.IsDouble (targetType)) // target is a double
                {
                    Unit sourceUnit, targetUnit;
                    if (UnitConversionNeeded (sourcePropertyValue, targetPropertyValue, out sourceUnit, out targetUnit))
                    {
                        // A long converted to a double may need a unit conversion, unlike the int
                        // targets below, where a unit difference is an error.
                        targetPropertyValue.DoubleValue = targetUnit.ConvertFrom (Convert.ToDouble ((long)sourcePropertyValue.NativeValue), sourceUnit);
                    }
                    else
                    {
                        targetPropertyValue.DoubleValue = Convert.ToDouble ((long)sourcePropertyValue.NativeValue);
                    }
                }
                else
                {
                    //target is int
                    VerifyUnitsMatch (sourcePropertyValue, targetPropertyValue);
                    // Convert.ToInt32 throws on values outside int range. For example, 3000000000
                    // fails, and the exception is caught by the caller and recorded as a failure
                    // for this property.
                    targetPropertyValue.IntValue = Convert.ToInt32 ((long)sourcePropertyValue.NativeValue); //throws an overflow exception if it can't be done
                }
            }
            else if (ECTypeHelper.IsString (sourceType)) // source is a string
            {
                DoStringDataTransformation (sourcePropertyValue, targetPropertyValue, targetType, ref transformationFailures);
            }
        }

        private static void DoStringDataTransformation (IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue, IECType targetType, ref IList<PropertyTransformationFailureInfo> transformationFailures)
        {
            if (ECTypeHelper.IsInteger (targetType))
            {
                //Note: This will overflow and throw an exception rather than converting to a double first => to allow failure of doing the conversion.

                //Convert to the target type
                targetPropertyValue.IntValue = int.Parse (sourcePropertyValue.StringValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (ECTypeHelper.IsLong (targetType))
            {
                //Note: This will overflow and throw an exception rather than converting to a double first => to allow failure of doing the conversion.

                //Convert to the target type
                targetPropertyValue.NativeValue = long.Parse (sourcePropertyValue.StringValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (ECTypeHelper.IsDouble (targetType))
            {
                // The invariant culture means "1.5" always parses as one and a half, whatever the
                // current culture of the process.
                targetPropertyValue.DoubleValue = double.Parse (sourcePropertyValue.StringValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (ECTypeHelper.IsBoolean (targetType))
            {
                // bool.Parse accepts only "true" or "false", ignoring case and surrounding
                // whitespace. Any other text, such as "1", throws.
                targetPropertyValue.NativeValue = bool.Parse (sourcePropertyValue.StringValue);
            }
            else
            {
                PropertyTransformationFailureInfo info = 
                    CreatePropertyTransformationFailureInfo (sourcePropertyValue.Instance, targetPropertyValue.Instance,
                                                             sourcePropertyValue.AccessString, targetPropertyValue.AccessString,
                                                             LocalizableStrings.Transformation_UnsupportedPropertyTypeConversion,
                                                             null);
                transformationFailures.Add (info);
            }
        }

        /// <summary>
        /// Copies the instance property data from the source to the target instance as specified in the propertyMap.
        /// </summary>
        private static void CopyPropertyValue (IECNamedValueContainer sourceContainer, IECNamedValueContainer targetContainer, PropertyMap propertyMap, SchemaMapCollection schemaMaps, InstanceTransformationOptions options, ref IList<PropertyTransformationFailureInfo> transformationFailures)
        {
            // Deleted and Default mappings copy nothing, and the target keeps whatever value it
            // already held.
            if (MappingType.Deleted == propertyMap.MappingType) // not included in the target instance
                return;

            if (MappingType.Default == propertyMap.MappingType)
                return;

            // A single source value is written into element 0 of the target array. The target
            // array must already have that element.
            if (PropertyType.IsPrimitiveToArray == propertyMap.PropertyType)
            {
                IECPropertyValue pv = sourceContainer.GetPropertyValue (propertyMap.SourcePropertyName);
                if (null == pv)
                    return;
                IECArrayValue av_target = targetContainer[propertyMap.TargetPropertyName] as IECArrayValue;
                SetPrimitiveValue (propertyMap, pv, av_target[0], options, ref transformationFailures);

            }
            else if (PropertyType.IsStructToArray == propertyMap.PropertyType)
            {
                IECPropertyValue pv = sourceContainer.GetPropertyValue (propertyMap.SourcePropertyName);
                if (null == pv)
                    return;
                IECArrayValue av_target = targetContainer[propertyMap.TargetPropertyName] as IECArrayValue;
                Transform (pv as IECNamedValueContainer,
                           av_target[0] as IECNamedValueContainer,
                           schemaMaps, options, ref transformationFailures);
            }
            else if (PropertyType.IsCalculatedPrimitive == propertyMap.PropertyType)
            {
                CopyPrimitiveValue (propertyMap, sourceContainer, targetContainer, options, ref transformationFailures);
            }
            else if (PropertyType.IsPrimitive == propertyMap.PropertyType)
            {
                CopyPrimitiveValue (propertyMap, sourceContainer, targetContainer, options, ref transformationFailures);
            }
            else if (PropertyType.IsArray == propertyMap.PropertyType)
            {
                // A source value that is missing or not an array is skipped without recording a
                // failure.
                IECArrayValue arraySourcePV = sourceContainer.GetPropertyValue (propertyMap.SourcePropertyName) as IECArrayValue;
                if (null == arraySourcePV)
                    return;

                IECArrayValue arrayTargetPV = targetContainer[propertyMap.TargetPropertyName] as IECArrayValue;
                CopyArrayValue (propertyMap, sourceContainer, arraySourcePV, targetContainer, arrayTargetPV, schemaMaps, options, ref transformationFailures);
            }
            else if (PropertyType.IsStruct == propertyMap.PropertyType)
            {
                IECNamedValueContainer structSourcePV = sourceContainer.GetPropertyValue (propertyMap.SourcePropertyName) as IECNamedValueContainer;
                if (null == structSourcePV)
                    return;

                // A nested struct is transformed with its own class map, found through schemaMaps.
                // A missing map throws, and the loop above records that as a failure for this
                // property.
                IECNamedValueContainer structTargetPV = targetContainer[propertyMap.TargetPropertyName] as IECNamedValueContainer;

                Transform (structSourcePV, structTargetPV, schemaMaps, options, ref transformationFailures);
            }
            else
            {
                // An unrecognised property type is recorded as a failure, not thrown.
                string message = String.Format (System.Globalization.CultureInfo.CurrentCulture, LocalizableStrings.Transformation_UnableToMapPropertyDueToType,
                                                sourceContainer.ClassDefinition.Schema.FullName, sourceContainer.ClassDefinition.Name, propertyMap.SourcePropertyName, targetContainer.ClassDefinition.Schema.FullName, targetContainer.ClassDefinition.Name, propertyMap.TargetPropertyName);
                transformationFailures.Add (CreatePropertyTransformationFailureInfo (propertyMap, sourceContainer, targetContainer,-1, message, null));
            }
        }
        #endregion
    }
}

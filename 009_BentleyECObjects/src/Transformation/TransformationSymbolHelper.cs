/*
 * Supplies the static functions that transformation expressions call to compute a target property
 * value from a source property value. Each public method reads what it needs from the ECContext by
 * symbol name: the current source value and target value, plus the property map for
 * GetMappedValue. It then validates its inputs. GetParsed splits the source string with the regex
 * stored on the target property's PropertyTransformationExpression attribute, GetMappedValue looks
 * a key up in a named value map, Replace rewrites text with a regex, and ConvertFromUnit converts
 * a number into the target property's unit. Failures are built by GenerateException and thrown
 * through the "SilentExceptionThrower" policy, which TransformationSymbolProvider registers when
 * it publishes these functions.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Units;
using Bentley.Units.Core;

using ECObjectsException = Bentley.ECObjects.ECObjectsException;

using IECInstance = Bentley.ECObjects.Instance.IECInstance;

using System.Collections;

using System.Resources;
using System.Globalization;

using System.Runtime.CompilerServices;

using System.Xml.Serialization;


using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
    {
    public static class TransformationSymbolHelper
        {
        #region Public Accessors
        /// <summary>
        /// Resolves keyValue through the value map named mapName, reached through the PropertyMap
        /// symbol's class map and schema map. For example, if a map "Colors" holds "R" → "Red",
        /// then keyValue "R" returns "Red". Every failure throws rather than returning null.
        /// </summary>
        public static String GetMappedValue (ECContext context, string mapName, string keyValue)
            {
            IECPropertyValue sourceValue = GetSourceValue(context);
            IECPropertyValue targetValue = GetTargetValue(context);
            PropertyMap propMap = GetPropertyMap(context);

            // Empty names are rejected as well as null ones.
            if (String.IsNullOrEmpty(mapName))
                {
                Exception exception = GenerateException(sourceValue, targetValue, "GetMappedValue",
                    "The input paramter 'mapName' is null.");
                throw ThrowingPolicy.Apply(exception, "SilentExceptionThrower");
                }

            if (String.IsNullOrEmpty(keyValue))
                {
                Exception exception = GenerateException(sourceValue, targetValue, "GetMappedValue",
                    "The input paramter 'keyValue' is null.");
                throw ThrowingPolicy.Apply(exception, "SilentExceptionThrower");
                }


            IDictionary<String, String> valueMap;

            // A missing class map, schema map or value-map collection also ends here, so all of
            // these report "No map found".
            if (!TryGetValueMap(propMap, mapName, out valueMap))
                {
                Exception exception = GenerateException(sourceValue, targetValue, "GetMappedValue",
                    "No map found with the name '{0}'.", mapName);
                throw ThrowingPolicy.Apply(exception, "SilentExceptionThrower");
                }

            string result;

            // Maps read from a custom attribute skip entries whose key or value is empty, so such
            // keys never succeed here for those maps.
            if (!valueMap.TryGetValue(keyValue, out result))
                {
                Exception exception = GenerateException(sourceValue, targetValue, "GetMappedValue",
                    "No entry found in the map '{0}' with the key '{1}'", mapName, keyValue);
                throw ThrowingPolicy.Apply(exception, "SilentExceptionThrower");
                }

            return result;
            }

        /// <summary>
        /// Tries to get the value map present in the TransformationValueMaps custom attribute with the specified name, 
        /// first looking at the ClassMap level map collection and then looking at the SchemaMap level map collection.
        /// </summary>
        private static bool TryGetValueMap (PropertyMap propMap, string mapName, out IDictionary<String, String> valueMap)
            {
            // valueMap stays null on every false return.
            valueMap = null;
            ClassMap classMap = propMap.ClassMap;
            if (classMap == null)
                return false;

            IECSchemaMap schemaMap = classMap.SchemaMap;
            if (schemaMap == null)
                return false;

            TransformationValueMaps valueMapCollection = null;
            // When the schema map belongs to a SchemaMapCollection, only the collection's value
            // maps are searched; the schema map's own collection is not consulted.
            SchemaMapCollection map = schemaMap.SchemaMapCollection;
            if (map == null)
                valueMapCollection = schemaMap.ValueMapCollection;
            else
                valueMapCollection = map.ValueMapCollection;

            if (valueMapCollection == null)
                return false;

            return valueMapCollection.TryGetValueMap(mapName, out valueMap);
            }

        /// <summary>
        /// Returns the named group that the target property's ParserRegex captures from the source
        /// string. For the regex "(?&lt;num&gt;\d+)(?&lt;unit&gt;\w+)" and source "12mm", matchName
        /// "unit" gives "mm". A null source gives an empty string, a failed match gives null, and a
        /// group name absent from the pattern gives an empty string from Groups.
        /// </summary>
        public static String GetParsed (ECContext context, String matchName)
            {
            IECPropertyValue sourceValue = GetSourceValue(context);
            IECPropertyValue targetValue = GetTargetValue(context);

            if (sourceValue.IsNull)
                return String.Empty;

            // The regex comes from the target property, not the source, so one source value can be
            // parsed differently for each target.
            PropertyTransformationExpression execution = EncapsulatedECCustomAttribute<IECProperty, PropertyTransformationExpression>.Get(targetValue.Property);

            if (execution == null)
                {
                Exception exception = GenerateException(sourceValue, targetValue, "GetParsed",
                    "No PropertyTransformationExpression found on the target property value.");
                throw ThrowingPolicy.Apply(exception, "SilentExceptionThrower");
                }

            if (execution.ParserRegex == null)
                {
                Exception exception = GenerateException(sourceValue, targetValue, "GetParsed",
                    "The PropertyTransformationExpression does not have a ParserRegex defined");
                throw ThrowingPolicy.Apply(exception, "SilentExceptionThrower");
                }


            Match match = execution.ParserRegex.Match(sourceValue.StringValue);
            if (!match.Success)
                return null;

            return match.Groups[matchName].Value;
            }

        /// <summary>
        /// Rewrites the given string rather than the source property value; for example,
        /// Replace(ctx, "A-B-C", "-", "") returns "ABC".
        /// </summary>
        public static String Replace (ECContext context, string sourceValue, string regularExpression, string replacement)
            {
            return Regex.Replace(sourceValue, regularExpression, replacement);
            }

        /// <summary>
        /// Applies the same rewrite to the source property's string; a null source yields an empty
        /// string and the regex is not run.
        /// </summary>
        public static String Replace (ECContext context, String regularExpression, String replacement)
            {
            IECPropertyValue value = GetSourceValue(context);
            if (value.IsNull)
                return String.Empty;

            return Regex.Replace(value.StringValue, regularExpression, replacement);
            }


        public static double ConvertFromUnit (ECContext context, string sourceUnitName)
            {
            // Empty alternate value and culture make GetSourceDoubleValue read the source
            // property's own double.
            return ConvertFromUnit(context, String.Empty, String.Empty, sourceUnitName);
            }
        /// <summary>
        /// When alternateSourceValue is given, it is parsed instead of the source property. Units
        /// are resolved before the number is read, so a bad unit name is reported ahead of a bad
        /// value.
        /// </summary>
        public static double ConvertFromUnit (ECContext context, string alternateSourceValue, string cultureToParseWith, string sourceUnitName)
            {
            IECPropertyValue sourceValue = GetSourceValue(context);
            IECPropertyValue targetValue = GetTargetValue(context);

            Unit sourceUnit, targetUnit;
            GetSourceAndTargetUnits(sourceValue, targetValue, sourceUnitName, out sourceUnit, out targetUnit);

            double sourceDoubleValue = GetSourceDoubleValue(sourceValue, targetValue, alternateSourceValue, cultureToParseWith);
            
            // Converts from sourceUnit into the target property's unit; for example, 1500 with a
            // millimetre source unit and a metre target gives 1.5.
            return targetUnit.ConvertFrom(sourceDoubleValue, sourceUnit);
            }
        #endregion

        #region Private Methods

        /// <summary>
        /// Resolves the named source unit from the loaded unit library and the target unit from the
        /// target property's units, throwing if the name is empty or either unit does not resolve.
        /// </summary>
        private static void GetSourceAndTargetUnits (IECPropertyValue sourceValue, IECPropertyValue targetValue, string sourceUnitName, out Unit sourceUnit, out Unit targetUnit)
            {
            //  Start by validating that the given unit name is not null. 
            if (String.IsNullOrEmpty(sourceUnitName))
                {
                Exception exception = GenerateException(sourceValue, targetValue, "ConvertFromUnit",
                        "Cannot convert to a new unit because the source unit name is null.");

                throw ThrowingPolicy.Apply(exception, "SilentExceptionThrower");
                }

            sourceUnit = LibraryUnits.Current.GetUnit(sourceUnitName);
            if (sourceUnit == null)
                {
                Exception exception = GenerateException(sourceValue, targetValue, "ConvertFromUnit",
                        "Cannot convert to a new unit because the source unit name does not resolve to a loaded unit.  Source unit name: '{0}'", 
                        sourceUnitName);

                throw ThrowingPolicy.Apply(exception, "SilentExceptionThrower");
                }

            targetUnit = ECSchemaUnitsManager.GetPropertyValueUnit(targetValue);
            if (targetUnit == null)
                {
                Exception exception = GenerateException(sourceValue, targetValue, "ConvertFromUnit",
                        "Cannot convert to a new unit because the target property value does not have a unit defined.");

                throw ThrowingPolicy.Apply(exception, "SilentExceptionThrower");
                }
            }

        /// <summary>
        /// Gets the number in one of three ways. With no string, it reads the source property's
        /// double, throwing distinct errors for a null source and a non-numeric one. With a string
        /// but no culture, it parses using the invariant culture. With both, it parses in the named
        /// culture. NumberStyles.Any allows group separators, so "1,5" becomes 15 under the
        /// invariant culture but 1.5 with "de-DE".
        /// </summary>
        private static double GetSourceDoubleValue (IECPropertyValue sourceValue, IECPropertyValue targetValue, String sourceStringValue, String cultureToParseWith)
            {
            double doubleValue;

            if (String.IsNullOrEmpty(sourceStringValue))
                {
                if (!sourceValue.TryGetDoubleValue(out doubleValue))
                    {
                    if (sourceValue.IsNull)
                        {
                        Exception exception = GenerateException(sourceValue, targetValue, "ConvertFromUnit",
                            "Cannot convert to a new unit because the source value is null.");
                        throw ThrowingPolicy.Apply(exception, "SilentExceptionThrower");
                        }
                    else
                        {
                        Exception exception = GenerateException(sourceValue, targetValue, "ConvertFromUnit",
                            "Cannot convert to a new unit because the source value ('{0}') cannot be gotten as a double.  Try parsing the source string value using the GetParsed method.",
                            sourceValue.StringValue);
                        throw ThrowingPolicy.Apply(exception, "SilentExceptionThrower");
                        }
                    }
                }
            else if (String.IsNullOrEmpty(cultureToParseWith))
                {
                if (!Double.TryParse(sourceStringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue))
                    {
                    Exception exception = GenerateException(sourceValue, targetValue, "ConvertFromUnit",
                        "Cannot convert to a new unit because the source value ('{0}') cannot be parsed as a double using the invariant culture.",
                        sourceStringValue);
                    throw ThrowingPolicy.Apply(exception, "SilentExceptionThrower");
                    }
                }
            else
                {
                CultureInfo matchCulture;
                try
                    {
                    // An unknown culture name throws CultureNotFoundException; it is mapped to
                    // null so that both outcomes share the error below.
                    matchCulture = CultureInfo.GetCultureInfo(cultureToParseWith);
                    }
                catch (CultureNotFoundException)
                    {
                    matchCulture = null;
                    }
                if (matchCulture == null)
                    {
                    Exception exception = GenerateException(sourceValue, targetValue, "ConvertFromUnit",
                        "Cannot convert to a new unit because the input parsing culture name ('{0}') does not resolve to an actual culture.",
                        cultureToParseWith);
                    throw ThrowingPolicy.Apply(exception, "SilentExceptionThrower");
                    }

                if (!Double.TryParse(sourceStringValue, NumberStyles.Any, matchCulture, out doubleValue))
                    {
                    Exception exception = GenerateException(sourceValue, targetValue, "ConvertFromUnit",
                        "Cannot convert to a new unit because the source value ('{0}') cannot be parsed as a double using the '{1}' culture.",
                        sourceStringValue, cultureToParseWith);
                    throw ThrowingPolicy.Apply(exception, "SilentExceptionThrower");
                    }
                }

            return doubleValue;
            }

        /// <summary>
        /// Fills errorMessage's own placeholders from errorMessageParameters, then embeds the
        /// result as {7} in a template naming the class, property and instance ID of both source
        /// and target. For a missing map "Colors", the message ends with "The transformation method
        /// 'GetMappedValue' failed with the following error: No map found with the name 'Colors'."
        /// </summary>
        private static Exception GenerateException (IECPropertyValue sourceValue, IECPropertyValue targetValue,
                    string methodName, string errorMessage, params string[] errorMessageParameters)
            {
            string message = "Failed to transform '{0}.{1}' (ID:'{2}') to '{3}.{4}' (ID:'{5}')." + System.Environment.NewLine +
                             "The transformation method '{6}' failed with the following error: {7}";

            string errorMsgToUse;
            // Because the parameter uses params, callers that pass no extras give an empty array
            // rather than null, so the formatting branch still runs.
            if (errorMessageParameters == null)
                errorMsgToUse = errorMessage;
            else
                errorMsgToUse = String.Format(CultureInfo.InvariantCulture, errorMessage, errorMessageParameters);

            string errorMsg = String.Format(CultureInfo.InvariantCulture, message,
                            sourceValue.Property.ClassDefinition.Name,
                            sourceValue.Property.Name,
                            sourceValue.Instance.InstanceId,
                            targetValue.Property.ClassDefinition.Name,
                            targetValue.Property.Name,
                            targetValue.Instance.InstanceId,
                            methodName,
                            errorMsgToUse);

            // Only builds the exception; each caller passes it through ThrowingPolicy.Apply and
            // throws the result.
            TransformationExpressionFailureException exception = new TransformationExpressionFailureException(errorMsg);
            return exception;
            }

        /// <summary>
        /// Looks up the same name that TransformationSymbolProvider.SourceValueSymbolName holds;
        /// returns null when the symbol is absent or is not a PropertyValueSymbol.
        /// </summary>
        private static IECPropertyValue GetSourceValue (ECContext context)
            {
            PropertyValueSymbol valSymbol = context.Find("SourceValue", true) as PropertyValueSymbol;

            if (valSymbol != null)
                return valSymbol.PropertyValue;

            return null;
            }

        /// <summary>
        /// Same lookup as GetSourceValue, using the TargetValue symbol name.
        /// </summary>
        private static IECPropertyValue GetTargetValue (ECContext context)
            {
            PropertyValueSymbol valSymbol = context.Find("TargetValue", true) as PropertyValueSymbol;

            if (valSymbol != null)
                return valSymbol.PropertyValue;

            return null;
            }

        /// <summary>
        /// The property map arrives as a ValueSymbol whose evaluated native value is the
        /// PropertyMap; any other type gives null.
        /// </summary>
        private static PropertyMap GetPropertyMap (ECContext context)
            {
            ValueSymbol valSymbol = context.Find("PropertyMap", true) as ValueSymbol;

            if (valSymbol != null)
                return valSymbol.EvaluationResult.NativeValue as PropertyMap;

            return null;
            }

        #endregion
        }
    }

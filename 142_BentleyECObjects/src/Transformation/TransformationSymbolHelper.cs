/*
 * Static helpers that transformation expressions call under the "Transform" namespace, which
 * TransformationSymbolProvider registers by method name. Each public method receives the ECContext
 * built by PropertyTransformationEvaluator and reads the "SourceValue", "TargetValue" and
 * "PropertyMap" symbols from it through the private lookups at the bottom. Parsing, value-map
 * lookup, regex replacement and unit conversion each return a plain value, and the evaluator
 * writes that value into the target. Failures are built by GenerateException and thrown through
 * the "SilentExceptionThrower" policy, which the provider registers when it first publishes its
 * symbols.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using Bentley.Exceptions;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.SchemaMap;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Units;
using Bentley.Units.Core;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Holds no state, so every call depends only on its arguments and the symbols found in the
    /// context passed in.
    /// </summary>
    public static class TransformationSymbolHelper
        {
        /// <summary>
        /// GetMappedValue resolves the named value map through the PropertyMap symbol and returns
        /// the entry for keyValue. For example, with mapName "Colors" and keyValue "R", it returns
        /// the string stored under "R" in the map called "Colors". A missing map or a missing key
        /// throws and does not fall back to a default.
        /// </summary>
        [SuppressMessage ("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We don't want our calling code to be required to catch any particular kind of exception just because it calls this method")]
        public static string GetMappedValue (ECContext context, string mapName, string keyValue)
            {
            IECPropertyValue sourceValue = GetSourceValue (context);
            IECPropertyValue targetValue = GetTargetValue (context);
            PropertyMap propertyMap = GetPropertyMap (context);
            
            // A null name and an empty name are both rejected here, before any map lookup.
            if (String.IsNullOrEmpty (mapName))
                throw ThrowingPolicy.Apply (GenerateException (sourceValue, targetValue, "GetMappedValue", "The input paramter 'mapName' is null."), "SilentExceptionThrower");

            if (String.IsNullOrEmpty (keyValue))
                throw ThrowingPolicy.Apply (GenerateException (sourceValue, targetValue, "GetMappedValue", "The input paramter 'keyValue' is null."), "SilentExceptionThrower");

            IDictionary<string,string> valueMap;
            // A broken chain from PropertyMap to the value maps is reported the same way as an
            // unknown map name.
            if (!TryGetValueMap (propertyMap, mapName, out valueMap))
                throw ThrowingPolicy.Apply (GenerateException (sourceValue, targetValue, "GetMappedValue", "No map found with the name '{0}'.", mapName), "SilentExceptionThrower");

            string outputValue;
            if (!valueMap.TryGetValue (keyValue, out outputValue))
                throw ThrowingPolicy.Apply (GenerateException (sourceValue, targetValue, "GetMappedValue", "No entry found in the map '{0}' with the key '{1}'", mapName, keyValue), "SilentExceptionThrower");
            
            return outputValue;
            }
        
        /// <summary>
        /// Walks PropertyMap to ClassMap to schema map to value maps. It returns false at the first
        /// null link and leaves valueMap null.
        /// </summary>
        private static bool TryGetValueMap (PropertyMap propMap, string mapName, out IDictionary<string,string> valueMap)
            {
            valueMap = null;
            TransformationValueMaps transformValMaps = null;
            ClassMap cMap = propMap.ClassMap;
            if (null == cMap)
                return false;

            IECSchemaMap ecSchemaMap = cMap.SchemaMap;
            if (null == ecSchemaMap)
                return false;
                
            // When the schema map belongs to a SchemaMapCollection, the collection's value maps
            // are searched and the schema map's own maps are not used.
            SchemaMapCollection schemaMapCollection = ecSchemaMap.SchemaMapCollection;
            if (null == schemaMapCollection)
                transformValMaps = ecSchemaMap.ValueMapCollection;
            else
                transformValMaps = schemaMapCollection.ValueMapCollection;
                
            if (null == transformValMaps)
                return false;
                
            return transformValMaps.TryGetValueMap (mapName, out valueMap);
            }

        /// <summary>
        /// GetParsed runs the target property's ParserRegex over the source string and returns the
        /// named group. For example, the pattern (?&lt;num&gt;\d+)mm on "25mm" with matchName "num"
        /// gives "25". A null source gives an empty string and a failed match gives null. A group
        /// name the pattern does not define gives an empty string, because Regex returns an
        /// unsuccessful group in that case.
        /// </summary>
        [SuppressMessage ("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We don't want our calling code to be required to catch any particular kind of exception just because it calls this method")]
        public static string GetParsed (ECContext context, string matchName)
            {
            IECPropertyValue sourceValue = GetSourceValue (context);
            IECPropertyValue targetValue = GetTargetValue (context);
            
            if (sourceValue.IsNull)
                return string.Empty;
                
            // The parser comes from the target property's attribute, not the source's, so a single
            // source property can be parsed differently for each target.
            PropertyTransformationExpression transformation = PropertyTransformationExpression.Get (targetValue.Property);
            if (null == transformation)
                throw ThrowingPolicy.Apply (GenerateException (sourceValue, targetValue, "GetParsed", "No PropertyTransformationExpression found on the target property value."), "SilentExceptionThrower");
            
            if (null == transformation.ParserRegex)
                throw ThrowingPolicy.Apply (GenerateException (sourceValue, targetValue, "GetParsed", "The PropertyTransformationExpression does not have a ParserRegex defined"), "SilentExceptionThrower");

            Match match = transformation.ParserRegex.Match (sourceValue.StringValue);
            
            if (!match.Success)
                return null;
                    
            return match.Groups[matchName].Value;
            }

		/// <summary>
		/// Replace works on an explicit input string and ignores the context. It is a direct
		/// Regex.Replace call.
		/// </summary>
		public static string Replace (ECContext context, string sourceValue, string regularExpression, string replacement)
            {
            return Regex.Replace (sourceValue, regularExpression, replacement);
            }

		/// <summary>
		/// This overload works on the current source value's string and returns an empty string
		/// when the source is null.
		/// </summary>
		public static string Replace (ECContext context, string regularExpression, string replacement)
            {
			IECPropertyValue sourceValue = GetSourceValue (context);

            if (sourceValue.IsNull)
                return string.Empty;
            
            return Regex.Replace (sourceValue.StringValue, regularExpression, replacement);
            }
        
        /// <summary>
        /// Empty alternate text and empty culture make the conversion read the source value itself
        /// as a double.
        /// </summary>
        public static double ConvertFromUnit (ECContext context, string sourceUnitName)
            {
            return ConvertFromUnit (context, String.Empty, String.Empty, sourceUnitName);
            }
        
        /// <summary>
        /// Units are resolved before the number is read, so a bad unit name is reported even when
        /// the value could not be read either. The result is expressed in the target property's
        /// unit.
        /// </summary>
        public static double ConvertFromUnit (ECContext context, string alternateSourceValue, string cultureToParseWith, string sourceUnitName)
            {
            IECPropertyValue sourceValue = GetSourceValue (context);
            IECPropertyValue targetValue = GetTargetValue (context);
                    
            Unit sourceUnit, targetUnit;
            GetSourceAndTargetUnits (sourceValue, targetValue, sourceUnitName, out sourceUnit, out targetUnit);
            double sourceDoubleValue = GetSourceDoubleValue (sourceValue, targetValue, alternateSourceValue, cultureToParseWith);
            
            return targetUnit.ConvertFrom (sourceDoubleValue, sourceUnit);
            }
        
        /// <summary>
        /// The source unit is looked up by name in the loaded unit library. The target unit comes
        /// from the unit definition of the target property value.
        /// </summary>
        private static void GetSourceAndTargetUnits (IECPropertyValue sourceValue, IECPropertyValue targetValue, string sourceUnitName, out Unit sourceUnit, out Unit targetUnit)
            {
            if (String.IsNullOrEmpty (sourceUnitName))
                throw ThrowingPolicy.Apply (GenerateException (sourceValue, targetValue, "ConvertFromUnit", "Cannot convert to a new unit because the source unit name is null."), "SilentExceptionThrower");

            sourceUnit = LibraryUnits.Current.GetUnit (sourceUnitName);
            // Casting to object forces a reference null check, even if Unit overloads ==.
            if (null == (object)sourceUnit)
                throw ThrowingPolicy.Apply (GenerateException (sourceValue, targetValue, "ConvertFromUnit", "Cannot convert to a new unit because the source unit name does not resolve to a loaded unit.  Source unit name: '{0}'", sourceUnitName), "SilentExceptionThrower");

            targetUnit = ECSchemaUnitsManager.GetPropertyValueUnit (targetValue);
            if (null == (object)targetUnit)
                throw ThrowingPolicy.Apply (GenerateException (sourceValue, targetValue, "ConvertFromUnit", "Cannot convert to a new unit because the target property value does not have a unit defined."), "SilentExceptionThrower");
            }
        
        /// <summary>
        /// The number is chosen in one of three ways. With no alternate text, it is the source
        /// value's own double. With alternate text and no culture, the text is parsed with the
        /// invariant culture, so "1,234.5" gives 1234.5. With a culture, the text is parsed with
        /// that culture, so "1.234,5" with "de-DE" gives 1234.5. NumberStyles.Any also accepts
        /// group separators, signs, exponents and currency symbols.
        /// </summary>
        private static double GetSourceDoubleValue (IECPropertyValue sourceValue, IECPropertyValue targetValue, string sourceStringValue, string cultureToParseWith)
            {
            double sourceDoubleValue;
            if (String.IsNullOrEmpty (sourceStringValue))
                {
                // If the user doesn't supply an alternate string, just try to get the source values double value
                if (!sourceValue.TryGetDoubleValue (out sourceDoubleValue))
                    {
                    // A null source is checked only after the double read fails, so it gets its
                    // own message instead of the generic one.
                    if (sourceValue.IsNull)
                        throw ThrowingPolicy.Apply (GenerateException (sourceValue, targetValue, "ConvertFromUnit", "Cannot convert to a new unit because the source value is null."), "SilentExceptionThrower");

                    throw ThrowingPolicy.Apply (GenerateException (sourceValue, targetValue, "ConvertFromUnit", "Cannot convert to a new unit because the source value ('{0}') cannot be gotten as a double.  Try parsing the source string value using the GetParsed method.", sourceValue.StringValue), "SilentExceptionThrower");
                    }
                }
            else
                {
                //  If the user supplies an alternate string, convert that string to a double 
                if (String.IsNullOrEmpty (cultureToParseWith))
                    {
                    if(!Double.TryParse (sourceStringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out sourceDoubleValue))
                        throw ThrowingPolicy.Apply (GenerateException (sourceValue, targetValue, "ConvertFromUnit", "Cannot convert to a new unit because the source value ('{0}') cannot be parsed as a double using the invariant culture.", sourceStringValue), "SilentExceptionThrower");
                    }
                else
                    {
                    // If the user adds a culture to parse with, use it to parse the alternate source string value to get the double.
                    CultureInfo cultureInfo = CultureInfo.GetCultureInfo (cultureToParseWith);
                    if(null == cultureInfo)
                        throw ThrowingPolicy.Apply (GenerateException (sourceValue, targetValue, "ConvertFromUnit", "Cannot convert to a new unit because the input parsing culture name ('{0}') does not resolve to an actual culture.", cultureToParseWith), "SilentExceptionThrower");
                        
                    if(!Double.TryParse (sourceStringValue, NumberStyles.Any, cultureInfo, out sourceDoubleValue))
                        throw ThrowingPolicy.Apply (GenerateException (sourceValue, targetValue, "ConvertFromUnit", "Cannot convert to a new unit because the source value ('{0}') cannot be parsed as a double using the '{1}' culture.", sourceStringValue, cultureToParseWith), "SilentExceptionThrower");
                    }
                }
            
            return sourceDoubleValue;
            }

        /// <summary>
        /// Wraps the detail message in one that names the source and target class, property and
        /// instance ID, plus the failing method. The params array is empty rather than null when no
        /// arguments are passed, so messages always go through String.Format.
        /// </summary>
        private static Exception GenerateException (IECPropertyValue sourceValue, IECPropertyValue targetValue, string methodName, string errorMessage, params string[] errorMessageParameters)
            {
            string errorMessageWithParameters;
            if (null == errorMessageParameters)
                errorMessageWithParameters = errorMessage;
            else
                errorMessageWithParameters = String.Format (CultureInfo.InvariantCulture, errorMessage, errorMessageParameters);
            
            // Reads property and instance data from both values, so both must be present when an
            // error is raised.
            string msg = 
                String.Format (CultureInfo.InvariantCulture, 
                "Failed to transform '{0}.{1}' (ID:'{2}') to '{3}.{4}' (ID:'{5}')." + Environment.NewLine +
                "The transformation method '{6}' failed with the following error: {7}",
                ((IECNamed)sourceValue.Property.ClassDefinition).Name, ((IECNamed)sourceValue.Property).Name, sourceValue.Instance.InstanceId,
                ((IECNamed)targetValue.Property.ClassDefinition).Name, ((IECNamed)targetValue.Property).Name, targetValue.Instance.InstanceId,
                methodName, errorMessageWithParameters);
                
            return new TransformationExpressionFailureException (msg);
            }
        
        /// <summary>
        /// Returns null when no "SourceValue" symbol is found or when the symbol is not a
        /// PropertyValueSymbol.
        /// </summary>
        private static IECPropertyValue GetSourceValue (ECContext context)
            {
            PropertyValueSymbol propValSymbol = context.Find ("SourceValue", true) as PropertyValueSymbol;
            if (null != propValSymbol)
                return propValSymbol.PropertyValue;
            return null;
            }
            
        /// <summary>
        /// Mirrors GetSourceValue for the "TargetValue" symbol.
        /// </summary>
        private static IECPropertyValue GetTargetValue (ECContext context)
            {
            PropertyValueSymbol propValSymbol = context.Find ("TargetValue", true) as PropertyValueSymbol;
            if (null != propValSymbol)
                return propValSymbol.PropertyValue;
            return null;
            }
        
        /// <summary>
        /// The PropertyMap is published as a ValueSymbol, so the object is unwrapped from its
        /// evaluation result. Anything that is not a PropertyMap yields null.
        /// </summary>
        private static PropertyMap GetPropertyMap (ECContext context)
            {
            ValueSymbol propValSymbol = context.Find ("PropertyMap", true) as ValueSymbol;
            if (null != propValSymbol)
                return propValSymbol.EvaluationResult.NativeValue as PropertyMap;
            return null;
            }
        }
    }

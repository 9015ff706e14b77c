using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Units.Core;
using Bentley.ECObjects.Units;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Provides helper methods for the <see cref="Expressions.ECPropertyValueSymbolProvider"/>
    /// </summary>
    public static class ECPropertyValueSymbolsHelper
        {
        /// <summary>
        /// Returns a string corresponding to the String represented by the <see cref="IECPropertyValue"/> object.
        /// </summary>
        /// <param name="propertyValue">Source <see cref="IECPropertyValue"/></param>
        /// <remarks>If you are operating on a NULL value, you'll get a compiler error about ambiguity between this call and the other AsString call.  This is intentional.</remarks>
        /// <returns>The string value of the <see cref="IECPropertyValue"/>. <see title="" cref="ECPropertyValueExpression.AsString(IECPropertyValue)"/></returns>
        public static string AsString (IECPropertyValue propertyValue)
            {
            // A null default makes a null or missing value come back as null.
            return AsString (propertyValue, null);
            }

        /// <summary>
        /// Represents the AsString(2) symbol.  Returns a string corresponding to the value represented by the <see cref="IECPropertyValue"/> object.
        /// </summary>
        /// <param name="propertyValue">Source <see cref="IECPropertyValue"/></param>
        /// <param name="defaultValue">Value to return if the <see cref="IECPropertyValue"/> is NULL</param>
        /// <returns>The string representation of the property value. <see title="" cref="ECPropertyValueExpression.AsString(IECPropertyValue)"/></returns>
        /// <remarks>
        /// PrimitiveArrays and Struct ArrayEntries are converted into an XML String
        /// </remarks>        
        public static string AsString (IECPropertyValue propertyValue, string defaultValue)
            {
            return AsString(propertyValue, defaultValue, false);
            }

        /// <summary>
        /// Represents the AsString(2) symbol.  Returns a string corresponding to the value represented by the <see cref="IECPropertyValue"/> object.
        /// </summary>
        /// <param name="propertyValue">Source <see cref="IECPropertyValue"/></param>
        /// <param name="defaultValue">Value to return if the <see cref="IECPropertyValue"/> is NULL</param>
        /// <param name="returnInvariantString">Return the string as Invariant</param>
        /// <returns>The invariant string representation of the property value if 'returnInvariantString' is true, else, returns the string representation in the culture of the machine. <see title="" cref="ECPropertyValueExpression.AsString(IECPropertyValue)"/></returns>
        /// <remarks>
        /// PrimitiveArrays and Struct ArrayEntries are converted into an XML String
        /// </remarks>    
        public static string AsString(IECPropertyValue propertyValue, string defaultValue, bool returnInvariantString)
            {
            if (returnInvariantString)
                {
                // Invariant mode returns the default for null values and for anything
                // non-primitive, such as arrays and structs, instead of an XML string.
                if (propertyValue == null || propertyValue.IsNull || !(propertyValue.IsPrimitive))
                    return defaultValue;

                return propertyValue.XmlStringValue;
                }
            else
                return ECInstanceHelper.GetPropertyStringValue(propertyValue, defaultValue);
            }

        /// <summary>
        /// Convenience method for returning the given property value as a double (using the current invariant culture)
        /// </summary>
        /// <param name="propertyValue">Source <see cref="IECPropertyValue"/></param>
        /// <exception cref="ECObjectsException.NullValue"></exception>
        /// <returns>The double value of the <see cref="IECPropertyValue"/></returns>
        public static double AsDouble (IECPropertyValue propertyValue)
            {
            if (propertyValue == null)
                {
                // A null value is reported through the silent policy rather than always thrown as
                // is.
                throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (), "SilentExceptionThrower");
                }
            return propertyValue.DoubleValue;
            }

        /// <summary>
        /// Convenience method for returning the given property value as a double (using the current invariant culture)
        /// </summary>
        /// <param name="propertyValue">Source <see cref="IECPropertyValue"/></param>
        /// <param name="defaultValue">Value to return if the <see cref="IECPropertyValue"/> is NULL</param>
        /// <returns>The double value of the <see cref="IECPropertyValue"/>. <see title="" cref="ECPropertyValueExpression.AsDouble(IECPropertyValue)"/></returns>
        public static double AsDouble (IECPropertyValue propertyValue, double defaultValue)
            {
            return ECInstanceHelper.GetPropertyDoubleValue (propertyValue, defaultValue);
            }

        /// <summary>
        /// Returns name of the property, used instead of the extension method, as that method will throw.
        /// </summary>
        /// <param name="propertyValue">Source <see cref="IECPropertyValue"/></param>
        /// <returns> Name of the property</returns>
        public static string Name (IECPropertyValue propertyValue)
            {
            // Throws NullReferenceException for a null value, unlike UnitName which returns null.
            return propertyValue.Property.Name;
            }


        /// <summary>
        /// Returns the name of the unit that was used to display the value. Returns null if the property
        /// doesn't have a unit, otherwise returns the name of the Unit.
        /// </summary>
        public static string UnitName (IECPropertyValue propertyValue)
            {
            Unit unit;
            if (propertyValue == null)
                {
                return null;
                }
            unit = ECSchemaUnitsManager.GetPropertyValueUnit (propertyValue);
            if (null == unit)
                {
                return null;
                }
            return unit.Name;
            }
        }
    }

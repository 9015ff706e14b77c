/*
 * Converts numeric EC property values between their stored unit and a display string with a unit
 * label. Both conversion directions first resolve the property's storage unit through its schema's
 * units manager. They then ask the current display preferences for a display unit and format
 * string. Formatting converts the stored double into the display unit and appends that unit's
 * short label. Parsing strips the unit label, reads the number (with a fallback for malformed
 * text), converts it back to the storage unit, may write it into the property value, and returns
 * it typed like the property's native value.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Units.Core;
using Bentley.ECObjects.Units;
using Bentley.Exceptions;
using Bentley.UI.Attributes;
using System.Text.RegularExpressions;

namespace Bentley.ECObjects.UI
    {
    public class UnitsFrameworkTypeConverter : ECCustomFormatTypeConverter
        {
        public UnitsFrameworkTypeConverter ()
            {
            }

        public override string ConvertToString (IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, CultureInfo culture, object value)
            {
            // A null property value yields an empty string before any schema or unit lookup is
            // attempted.
            if (null == propVal)
                return string.Empty;

            UnitSpecification propValUnitSpecification = this.GetUnitSpecificationForPropertyValue (propVal);
            return this.WriteDisplayString (propVal, value, propValUnitSpecification, propertyDescriptor, coordinateIndex, culture);
            }

        protected virtual string WriteDisplayString (IECPropertyValue propVal, UnitSpecification propValUnitSpecification, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, CultureInfo culture)
            {
            // Passing a null value makes the formatter use the property's own stored double; if
            // the property is null, the result is an empty string.
            return WriteDisplayString (propVal, null, propValUnitSpecification, propertyDescriptor, coordinateIndex, culture);
            }

        protected virtual string WriteDisplayString (IECPropertyValue propVal, object value, UnitSpecification propValUnitSpecification, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, CultureInfo culture)
            {
            // The display unit and format come from the global UnitDisplayPreferences.Current, so
            // the same stored value can render differently as preferences or culture change.
            DisplayUnitSpecification displayInfo = UnitDisplayPreferences.Current.GetDisplayUnitSpecification (propVal, propValUnitSpecification, culture);
            return this.BuildUnitDisplayString (propVal, value, displayInfo, propValUnitSpecification, propertyDescriptor, coordinateIndex, culture);
            }

        public override object ConvertFromString (IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, CultureInfo culture, string value)
            {
            UnitSpecification propValUnitSpecification = this.GetUnitSpecificationForPropertyValue (propVal);
            return this.ReadDisplayString (propVal, propertyDescriptor, coordinateIndex, culture, value, propValUnitSpecification);
            }

        protected virtual object ReadDisplayString (IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, CultureInfo culture, string value, UnitSpecification propValUnitSpecification)
            {
            DisplayUnitSpecification displayInfo = UnitDisplayPreferences.Current.GetDisplayUnitSpecification (propVal, propValUnitSpecification, culture);
            // A null lightweight value means the parsed result is written into propVal itself.
            return this.ParseUnitDisplayString (propVal, null, displayInfo, propValUnitSpecification, propertyDescriptor, coordinateIndex, culture, value);
            }

        /// <summary>
        /// The returned specification always has a non-null Unit, so callers can read ShortLabel
        /// and call conversion methods without null checks. A null propVal gets a fresh, empty
        /// specification instead of a schema lookup.
        /// </summary>
        protected UnitSpecification GetUnitSpecificationForPropertyValue (IECPropertyValue propVal)
            {
            UnitSpecification propValUnitSpecification = null;

            if (null != propVal)
                {
                // The schema is reached through the owning instance's class definition, and a
                // missing schema is raised through ThrowingPolicy.
                IECSchema schema = propVal.Instance.ClassDefinition.Schema;
                if (null == schema)
                    {
                    // Problem: Missing Schema.
                    throw ThrowingPolicy.Apply (new ECObjectsException.SchemaNotFound ());
                    }

                ECSchemaUnitsManager unitManager = ECSchemaUnitsManager.GetManagerForSchema (schema);
                propValUnitSpecification = unitManager.GetUnitSpecification (propVal);
                }
            else
                propValUnitSpecification = new UnitSpecification ();

            // A property without a declared unit falls back to StandardUnits.NONE, so it is
            // handled as a unitless number.
            if (null == propValUnitSpecification.Unit)
                propValUnitSpecification.Unit = StandardUnits.NONE;

            return propValUnitSpecification;
            }

        protected virtual string BuildUnitDisplayString (IECPropertyValue propVal, DisplayUnitSpecification displayInfo, UnitSpecification propValUnitSpecification, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, CultureInfo culture)
            {
            return this.BuildUnitDisplayString (propVal, null, displayInfo, propValUnitSpecification, propertyDescriptor, coordinateIndex, culture);
            }

        protected virtual string BuildUnitDisplayString (IECPropertyValue propVal, object value, DisplayUnitSpecification displayInfo, UnitSpecification propValUnitSpecification, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, CultureInfo culture)
            {
            // The multi-instance "varies" marker is returned unchanged, so mixed selections never
            // go through numeric conversion.
            string strValue = value as string;
            if (!String.IsNullOrEmpty (strValue) && strValue.Equals (ECMultiInstancePropertyAdapter.VariesString, StringComparison.Ordinal))
                return strValue;

            Unit displayUnit = null;

            double propValDouble = 0;
            // When the property holds a value, the value argument is ignored and the stored double
            // is formatted; the argument is only used for null properties.
            if (propVal.IsNull)
                {
                if (null == value)
                    return string.Empty;

                try
                    {
                    // Only InvalidCastException is handled here, which covers value objects that
                    // are not convertible to a number.
                    propValDouble = Convert.ToDouble (value, culture);
                    }
                catch (InvalidCastException)
                    {
                    ECObjects.Logger.error (String.Format (CultureInfo.InvariantCulture, "The property value '{0}' has a null value and the input 'value' object could not be converted to a double.  The UnitsFrameworkTypeConverter requires that the value can be converted to a double.", propVal.Property.Name));

                    return string.Empty;
                    }
                }
            else if (!propVal.TryGetDoubleValue (out propValDouble))
                {
                ECObjects.Logger.error (String.Format (CultureInfo.InvariantCulture, "The property '{0}' can not be converted to a double and the UnitsFrameworkTypeConverter requires that the property value can be converted.", propVal.Property.Name));

                // A non-numeric property is shown as its raw string rather than as an empty
                // string.
                return propVal.StringValue;
                }

            // displayUnit comes back as the storage unit whenever no conversion applies, so the
            // label always matches the number printed.
            double convertedPropValDouble = this.ConvertFromStorageToDisplayUnits (displayInfo, propValUnitSpecification, propValDouble, out displayUnit);

            string formatString = "{0} {1}";
            // The result is the number in DisplayFormatString, a space, and the unit label. For
            // example, a stored 1.5 metres with millimetres as the display unit and format "0.00"
            // gives "1500.00" followed by the millimetre label.
            return string.Format (culture, formatString, convertedPropValDouble.ToString (displayInfo.DisplayFormatString, culture), displayUnit.ShortLabel);
            }

        protected virtual object ParseUnitDisplayString (IECPropertyValue propVal, IECPropertyValue lightWeightPropVal, DisplayUnitSpecification displayInfo, UnitSpecification propValUnitSpecification, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, CultureInfo culture, string value)
            {
            // Empty input is rejected with a user-facing message naming the property, rather than
            // being treated as zero.
            if (string.IsNullOrEmpty (value))
                // Problem: the new supplied value is empty...can't have that!
                throw ThrowingPolicy.Apply (new UserFriendlyException (ECObjects.GetLocalizedString ("CantBeNullExceptionMessage"), propertyDescriptor.DisplayName));

            string[] numbers;
            // The split uses the display unit's label, or the storage label when there is no
            // display unit. It keeps at most two parts and drops empty ones. With label "m": "12.5
            // m" → ["12.5 "], "12.5" → ["12.5"], "m" → [], and "1 m 2" → ["1 ", " 2"].
            if (null != displayInfo.DisplayUnit)
                numbers = value.Split (new string[] { displayInfo.DisplayUnit.ShortLabel }, 2, StringSplitOptions.RemoveEmptyEntries);
            else
                numbers = value.Split (new string[] { propValUnitSpecification.Unit.ShortLabel }, 2, StringSplitOptions.RemoveEmptyEntries);

            // The null state is captured before any write, so UpdatePropertyValue sees whether the
            // property was null before this edit.
            bool propValIsNull = propVal.IsNull;
            double inputValue_InDisplayUnit = 0;

            // A single part is the number, possibly followed by whitespace or stray characters
            // left over from the split.
            if (numbers.Length == 1)
                {
                string numberString = numbers[0];
                try
                    {
                    inputValue_InDisplayUnit = Convert.ToDouble (numberString, culture);
                    }
                catch (FormatException exception)
                    {
                    // The fallback handles text such as a lone space or trailing non-digits. If
                    // the fallback also fails, the original FormatException is reported to
                    // HandlingPolicy and rethrown to the caller.
                    if (!this.TryParseMalformedInput (numberString, out inputValue_InDisplayUnit, culture))
                        {
                        HandlingPolicy.Apply ("UnitsFrameworkTypeConverter: Unable to convert input value '" + value + "' to double.", exception);
                        throw;
                        }
                    }
                catch (OverflowException exception)
                    {
                    // Overflow is not retried through the fallback, since trimming trailing
                    // characters cannot bring a too-large number into range.
                    HandlingPolicy.Apply ("UnitsFrameworkTypeConverter: Unable to convert input value '" + value + "' to double.", exception);
                    throw;
                    }

                double inputValue_ConvertedToStorageUnit = this.ConvertFromDisplayToStorageUnits (displayInfo, propValUnitSpecification, inputValue_InDisplayUnit);

                // When a lightweight value is supplied, it receives the write and propVal is left
                // unchanged.
                if (lightWeightPropVal != null)
                    this.UpdatePropertyValue (lightWeightPropVal, propValUnitSpecification, displayInfo, numbers, propValIsNull, inputValue_ConvertedToStorageUnit);
                else
                    this.UpdatePropertyValue (propVal, propValUnitSpecification, displayInfo, numbers, propValIsNull, inputValue_ConvertedToStorageUnit);

                // The returned type follows propVal's native value, even when the write went to
                // the lightweight value.
                return ReturnValue (inputValue_ConvertedToStorageUnit, propVal.NativeValue);
                }
            else if (numbers.Length > 1 && !propValIsNull)
                {
                // The entire value string contained the unit that we were looking for, yet there was at least one
                // occurance of that unit in the value (the split test above will create more than 1 "number" if it can find at least one occurance of the unit).
                // The value was likely mal-formed due to this user (or this application).
                return ReturnValue (propVal.DoubleValue, propVal.NativeValue);
                }
            else if (0 == numbers.Length && !string.IsNullOrEmpty (value) && !propValIsNull && (null != propValUnitSpecification.Unit))
                {
                // The input string for the new value follows this pattern:  ".[Unit Label]" or ".[Usage Units Label]" where we
                // allow the users to start typing and then type the units shorthand label to save some time...ie. like this:  "1 m" where "m" is interpreted as meters.
                // In this case, since a UOM Display Unit is typically empty...
                if (value.Contains (propValUnitSpecification.Unit.ShortLabel) || (null != displayInfo.DisplayUnit && value.Contains (displayInfo.DisplayUnit.ShortLabel)))
                    {
                    // Input made only of the unit label (for example "m") sets a non-null property
                    // to zero.
                    propVal.DoubleValue = 0.0;
                    return ReturnValue (0.0, propVal.NativeValue);
                    }
                }

            // Problem: we could not get a valid aspect for this or could not get a valid double to input.  or...
            return null;
            }

        /// <summary>
        /// Matches the returned type to the property's native type; unknown types stay double.
        /// Convert.ToInt32 and ToInt64 round to the nearest integer, with halves going to even (2.5
        /// → 2, 3.7 → 4), and throw OverflowException when the value is out of range.
        /// </summary>
        private static object ReturnValue (double valueToReturn, object nativeValue)
            {
            if (nativeValue is double)
                return valueToReturn;

            if (nativeValue is int)
                return Convert.ToInt32 (valueToReturn);

            if (nativeValue is long)
                return Convert.ToInt64 (valueToReturn);

            // Default to double
            return valueToReturn;
            }
        /// <summary>
        /// A lone space means zero. Otherwise the text is cut after its last digit and parsed
        /// again. For example, "3.2x" has its last digit at index 2, becomes "3.2" and parses to
        /// 3.2. Text with no digit is left unchanged and fails to parse.
        /// </summary>
        private bool TryParseMalformedInput (string numberString, out double inputValue_InDisplayUnit, CultureInfo culture)
            {
            if (" " == numberString)
                {
                inputValue_InDisplayUnit = 0.0;
                return true;
                }

            // We need to check for edge cases...but only those edge cases we know are valid.  If it was malformed in another way,
            // we didn't have any logical way to take action and interpret the result.

            char[] realNumberCharacters = numberString.ToCharArray ();

            // Search for the end of the actual number...[should be a whitespace character]
            int numberEndIndex = realNumberCharacters.Length - 1;
            for (; numberEndIndex >= 0; numberEndIndex--)
                {
                // The \d pattern matches any Unicode decimal digit, not only ASCII 0–9.
                if (Regex.IsMatch (realNumberCharacters[numberEndIndex].ToString (), @"\d"))
                    break;
                }

            if (numberEndIndex > -1 && numberEndIndex < realNumberCharacters.Length - 1)
                {
                // Let's try to read the number that is previous to the extra whitespace characters
                numberString = numberString.Remove (numberEndIndex + 1);
                }

            try
                {
                inputValue_InDisplayUnit = Convert.ToDouble (numberString, culture);
                }
            catch
                {
                // Any parse failure sets the output to zero and returns false, so the caller
                // rethrows the original exception.
                inputValue_InDisplayUnit = 0.0;
                return false;
                }

            // If we made it this far, we have interpreted the mal-formed number string and fixed it
            // the inputValue, which has been parsed from a mal-formed string, is ready for conversion
            // into the storage unit store in the ECValue and then set for that ECValue.
            return true;
            }

        /// <summary>
        /// A null property is always written. A non-null property is written only when the typed
        /// text differs from its current value formatted in the display unit. This keeps precision
        /// that the display format would otherwise round away. For example, a stored 1.23456 shown
        /// as "1.23" stays 1.23456 if "1.23" is submitted again, but becomes 1.24 if "1.24" is
        /// typed.
        /// </summary>
        private void UpdatePropertyValue (IECPropertyValue propVal, UnitSpecification propValUnitSpecification, DisplayUnitSpecification displayInfo, string[] numbers, bool propValIsNull, double inputValue_ConvertedToStorageUnit)
            {
            if (!propValIsNull)
                {
                // Unconditionally "change" the input anyway if the textual value has been changed...because the user may have edited it...[someone
                // may have made this textual representation different than what the control would have displayed
                // anyway...weird, but true...which suggests that we are double-changing here...works for now...until
                // something more subtle comes along]
                string originalString = numbers[0].Trim ();

                Unit dispUnit = null;
                double origValStoredInuom = this.ConvertFromStorageToDisplayUnits (displayInfo, propValUnitSpecification, propVal.DoubleValue, out dispUnit);

                // This comparison formats with CultureInfo.CurrentCulture, not with the culture
                // passed to the parse.
                if (!string.Equals(originalString, origValStoredInuom.ToString(displayInfo.DisplayFormatString, CultureInfo.CurrentCulture)))
                    {
                    propVal.DoubleValue = inputValue_ConvertedToStorageUnit;
                    return;
                    }
                }
            else
                propVal.DoubleValue = inputValue_ConvertedToStorageUnit;
            }

        /// <summary>
        /// A conversion happens only when a display unit exists, is a different unit object from
        /// the storage unit (compared by reference), and can be converted. Otherwise the number is
        /// taken as already being in storage units.
        /// </summary>
        private double ConvertFromDisplayToStorageUnits (DisplayUnitSpecification displayInfo, UnitSpecification propValUnitSpecification, double inputValue_Unconverted)
            {
            double inputValue_ConvertedToStorageUnit = 0;
            if (null != displayInfo.DisplayUnit && ((object)displayInfo.DisplayUnit != (object)propValUnitSpecification.Unit) && propValUnitSpecification.Unit.CanConvertBetween (displayInfo.DisplayUnit))
                inputValue_ConvertedToStorageUnit = propValUnitSpecification.Unit.ConvertFrom (inputValue_Unconverted, displayInfo.DisplayUnit);
            else
                inputValue_ConvertedToStorageUnit = inputValue_Unconverted;

            return inputValue_ConvertedToStorageUnit;
            }

        /// <summary>
        /// This is the inverse of ConvertFromDisplayToStorageUnits under the same three conditions.
        /// The out unit tells callers which label belongs with the returned number.
        /// </summary>
        private double ConvertFromStorageToDisplayUnits (DisplayUnitSpecification displayInfo, UnitSpecification propValUnitSpecification, double storageValue_Unconverted, out Unit displayUnit)
            {
            double origValStoredInuom = storageValue_Unconverted;
            if (null != displayInfo.DisplayUnit && ((object)displayInfo.DisplayUnit != (object)propValUnitSpecification.Unit) && displayInfo.DisplayUnit.CanConvertBetween (propValUnitSpecification.Unit))
                {
                origValStoredInuom = displayInfo.DisplayUnit.ConvertFrom (storageValue_Unconverted, propValUnitSpecification.Unit);
                displayUnit = displayInfo.DisplayUnit;
                }
            else
                displayUnit = propValUnitSpecification.Unit;

            return origValStoredInuom;
            }

        public static bool SupportsProperty (IECProperty property)
            {
            string primitiveTypeName;
            // For array properties, the element type is checked, so arrays of numbers qualify the
            // same way as single numbers.
            IECArrayType arrayType = property.Type as IECArrayType;
            if (null == arrayType)
                primitiveTypeName = property.Type.Name;
            else
                primitiveTypeName = arrayType.ElementType.Name;

            // Only properties of type double, int or long that also carry the UnitSpecification
            // custom attribute are supported; any other type returns false.
            if (primitiveTypeName == "double" || primitiveTypeName == "int" || primitiveTypeName == "long")
                {
                if (null != property.GetCustomAttributes (UnitsConstants.UnitSpecification))
                    return true;
                }

            return false;
            }
        }
    }

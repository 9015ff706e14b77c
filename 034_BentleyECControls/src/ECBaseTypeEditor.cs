using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;


namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Information about a change to an attribuet.
    /// </summary>
    public class ValueChangeEventArgs : EventArgs
    {
        private object m_oldValue;
        private object m_newValue;

        /// <summary>
        /// Creates a new ValueChangeEventArgs class.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        public ValueChangeEventArgs(object oldValue, object newValue)
            {
            m_oldValue = oldValue;
            m_newValue = newValue;
            }

        /// <summary>
        /// Returns the original value.
        /// </summary>
        public object OldValue
            {
            get { return m_oldValue; }
            }

        /// <summary>
        /// Returns the new value
        /// </summary>
        public object NewValue
            {
            get { return m_newValue; }
            }
        }

    /// <summary>
    /// Creates the appropriate TypeConverter for the native type based on the ECProperty.
    /// </summary>
    public sealed class ECTypeConverterFactory
        {
        private ECTypeConverterFactory()
            {
            }

        internal const string STANDARD_VALUES_CLASSNAME = "StandardValues";
        internal const string BOOLEAN_DISPLAY_CLASSNAME = "BooleanDisplay";
        internal const string EXTENDEDTYPE_CLASSNAME = "ExtendType";

        private static Type GetTypeConverter(IECProperty property, string customAttributeClassName)
        {
            if (null == property)
                throw new ArgumentNullException("property");

            Type defaultTypeConverterType = null;

            IECPrimitiveType primitiveType = property.Type as IECPrimitiveType;
            if (null != primitiveType)
                {
                // DPoint3d is checked first, so a point property ignores BooleanDisplay and always
                // gets the converter the pane supplies.
                if (primitiveType.NativeCLRType == typeof(GeometryNET.DPoint3d))
                    {
                    defaultTypeConverterType = ECPropertyPane.GetTypeConverter(property);
                    }
                else if (property.GetCustomAttributes(BOOLEAN_DISPLAY_CLASSNAME) != null)
                    {
                    defaultTypeConverterType = typeof(ECBooleanDisplayTypeConverter);
                    }
                else
                    {
                    // Every primitive type other than a point or a BooleanDisplay property is
                    // passed to the pane; non-primitive types get null.
                    defaultTypeConverterType = ECPropertyPane.GetTypeConverter(property);
                    }
                }

            return defaultTypeConverterType;
        }

        /// <summary>
        /// Gets the type converter that converts a native type to the null, empty, or default-string value of the property.
        /// </summary>
        /// <param name="property">The IECProperty in which the TypeConverter is defined.</param>
        /// <returns>A subclass of TypeConverter which converts the native type to strings and back.</returns>
        public static Type GetTypeConverter(IECProperty property)
        {
            // StandardValues takes precedence over every other rule, so a pick list wins even for
            // boolean or point properties.
            if (property.GetCustomAttributes(STANDARD_VALUES_CLASSNAME) != null)
                return typeof(ECStandardValuesTypeConverter);
            else
                return GetTypeConverter(property, EXTENDEDTYPE_CLASSNAME);
        }

        /// <summary>
        /// Gets the type editor for the native type of a property.
        /// </summary>
        /// <param name="property">The IECProperty whose extended type determines the editor.</param>
        /// <returns>The editor type, or null if none is registered.</returns>
        public static Type GetTypeEditor(IECProperty property)
        {
            try
                {
                // Only local attributes are searched, so an ExtendType attribute inherited from a
                // base property does not choose an editor.
                IList<IECInstance> attributes = property.GetLocalCustomAttributes();
                if (attributes != null)
                    {
                    foreach (IECInstance instance in attributes)
                        {
                        // The first ExtendType attribute decides the editor; any later ones are
                        // never looked at.
                        if (instance.ClassDefinition.Name == EXTENDEDTYPE_CLASSNAME)
                            {
                            return ECHelper.GetExtendedTypeWinFormUIEditor(instance);
                            }
                        }
                    }
                }
            catch (Exception)
                {
                }
            return null;
        }

        /// <summary>
        /// Gets the instance of the type converter used for converting the native type
        /// to the null, empty or default string type of the native type.
        /// </summary>
        /// <param name="property">The IECProperty in which the TypeConverter is defined.</param>
        /// <returns>The TypeConverter which converts the native type to strings and back.</returns>
        public static TypeConverter GetTypeConverterInstance(IECProperty property)
        {
            return CreateTypeConverterInstance(GetTypeConverter(property));
        }

        private static TypeConverter CreateTypeConverterInstance(Type converterType)
        {
            if (null != converterType)
                {
                try
                    {
                    // The converter is built through its public parameterless constructor; any
                    // failure leaves the result null and the grid falls back to default behaviour.
                    return converterType.InvokeMember(null, System.Reflection.BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.Public, null, null, null, System.Globalization.CultureInfo.CurrentCulture) as TypeConverter;
                    }
                catch(Exception)
                    {
                    }
                }

            return null;
        }
    }

    /// <summary>
    /// TypeConverter for properties with a list of standard values.
    /// </summary>
    internal class ECStandardValuesTypeConverter : ECBaseStandardValuesTypeConverter
        {
        /// <summary>
        /// Creates a new ECStandardValuesTypeConverter class.
        /// </summary>
        public ECStandardValuesTypeConverter() : base()
            {
            // The attribute is cached on the first context that carries an ECProperty, so each
            // converter instance serves exactly one property.
            m_standardValuesCustomAttributes = null;
            }

        /// <summary>
        /// Converts the native value to its display string from the standard values.
        /// </summary>
        /// <param name="context">The context from which this type converter is called.</param>
        /// <param name="culture">The culture information which must be conformed to.</param>
        /// <param name="value">The native representation of the object to be converted to a string.</param>
        /// <param name="destinationType">The destination type whose value is desired.</param>
        /// <returns>The string represantion of the value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                {
                if (null == value)
                    {
                    return null;
                    }
                IECArrayValue infos = GetStandardValuesArray(context);

                if (null != infos)
                    {

                    foreach (IECStructValue info in infos)
                        {
                        // Entries are compared by Equals on the native value, so the boxed value
                        // type must match exactly; for example, a boxed long does not match an int
                        // entry.
                        if (value.Equals(info["Value"].NativeValue))
                            {
                            // If several entries hold the same value, the first one's display
                            // string wins.
                            return info["DisplayString"].StringValue;
                            }
                        }
                    }
                }

            // A value with no entry in the map falls through to the base conversion instead of
            // raising an error.
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Converts a display string from the standard values to the native value.
        /// </summary>
        /// <param name="context">The context from which this type converter is called.</param>
        /// <param name="culture">The settings for number display and number parsing.</param>
        /// <param name="value">The string representation that will be converted from.</param>
        /// <returns>The native representation of the value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if(null == value)
                {
                return null;
                }

            if (value.GetType() == typeof(string))
            {
                string displayString = (string)value;
                IECArrayValue infos = GetStandardValuesArray(context);
                if (null != infos)
                    {
                    foreach (IECStructValue info in infos)
                        {
                        // The display string match is ordinal and case-sensitive; text that
                        // matches no entry is passed on to the base converter.
                        if (displayString.Equals(info["DisplayString"].StringValue))
                            {
                            return info["Value"].NativeValue;
                            }
                        }
                    }
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Gets the standard values collection
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            IECArrayValue infos = GetStandardValuesArray(context);
            if (null == infos)
                {
                return null;
                }

            System.Collections.ArrayList list = new System.Collections.ArrayList();
            foreach (IECStructValue info in infos)
                {
                list.Add(info["DisplayString"].StringValue);
                }

            // Only the display strings are listed, and ConvertFrom turns the chosen one back into
            // its native value.
            return new StandardValuesCollection(list);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            IECInstance instance = this.GetStandardValuesCustomAttributes(context);
            if (null != instance)
                {
                IECPropertyValue propValue = instance["MustBeFromList"];
                if (null != propValue)
                    {
                    object boolValue;
                    // When MustBeFromList has no readable value the list counts as exclusive; free
                    // entry is allowed only when it is explicitly false.
                    return !propValue.TryGetNativeValue(out boolValue) || (bool)boolValue;
                    }
                }

            return false;
        }

        private IECArrayValue GetStandardValuesArray(ITypeDescriptorContext context)
        {
            IECInstance standardValuesInstance = this.GetStandardValuesCustomAttributes(context);
            if (null != standardValuesInstance)
                {
                // The cast assumes ValueMap is an array of structs, each holding Value and
                // DisplayString members.
                return (IECArrayValue)standardValuesInstance["ValueMap"];
                }

            return null;
        }

        private IECInstance m_standardValuesCustomAttributes;

        private IECInstance GetStandardValuesCustomAttributes(ITypeDescriptorContext context)
        {
            // The cache is filled only when an attribute is found; a miss is not cached and is
            // looked up again on the next call.
            if (null != m_standardValuesCustomAttributes)
                return m_standardValuesCustomAttributes;

            if (null != context)
            {
            IECPropertyPropertyDescriptor propDescr = context.PropertyDescriptor as IECPropertyPropertyDescriptor;
            if (null != propDescr)
                {
                IECProperty prop = propDescr.ECProperty;
                if (null != prop)
                    {
                    IECInstance instance = prop.GetCustomAttributes(ECTypeConverterFactory.STANDARD_VALUES_CLASSNAME);
                    if (null != instance)
                        {
                        return m_standardValuesCustomAttributes = instance;
                        }
                    }
                }
            }

            return null;
        }

        }

    /// <summary>
    /// TypeConverter for booleans with custom display strings.
    /// </summary>
    internal class ECBooleanDisplayTypeConverter : ECBaseStandardValuesTypeConverter
        {
        /// <summary>
        /// Creates a new ECBooleanDisplayTypeConverter class.
        /// </summary>
        public ECBooleanDisplayTypeConverter() : base()
            {
            m_booleanDisplayCustomAttributes = null;
            }

        /// <summary>
        /// Converts the native boolean value to its display string.
        /// </summary>
        /// <param name="context">The context from which this type converter is called.</param>
        /// <param name="culture">The culture information which must be conformed to.</param>
        /// <param name="value">The native representation of the object to be converted to a string.</param>
        /// <param name="destinationType">The destination type whose value is desired.</param>
        /// <returns>The string represantion of the value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Boolean)
            {
                bool boolValue = (bool)value;
                IECInstance instance = GetBooleanDisplayCustomAttributes(context);
                if (null == instance)
                    {
                    // Without a BooleanDisplay attribute the localized true and false strings are
                    // shown, yet ConvertFrom then returns null for any string.
                    return boolValue ? LocalizedStrings.TypeConverters_True : LocalizedStrings.TypeConverters_False;
                    }

                // The TrueString and FalseString of the attribute replace the usual text; for
                // example "Yes"/"No" would show a true value as "Yes".
                return boolValue ? instance["TrueString"].StringValue : instance["FalseString"].StringValue;                
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Converts a display string to the native boolean value.
        /// </summary>
        /// <param name="context">The context from which this type converter is called.</param>
        /// <param name="culture">The settings for number display and number parsing.</param>
        /// <param name="value">The string representation that will be converted from.</param>
        /// <returns>The native representation of the value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // A null value throws here, because GetType is called on it before any null check.
            if (value.GetType() == typeof(string))
            {
                IECInstance instance = GetBooleanDisplayCustomAttributes(context);
                if (null == instance)
                    {
                    return null;
                    }

                string displayString = (string)value;
                // Any string other than TrueString, including mistyped text, turns into false.
                return displayString.Equals(instance["TrueString"].StringValue);
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Gets the standard values collection
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            IECInstance instance = GetBooleanDisplayCustomAttributes(context);
            if (null == instance)
                {
                return null;
                }

            // False is listed before true, which fixes the order shown in the drop-down.
            return new StandardValuesCollection(new string[]{instance["FalseString"].StringValue, instance["TrueString"].StringValue});
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Always exclusive, so the grid offers only the two display strings and no free text.
            return true;
        }

        private IECInstance m_booleanDisplayCustomAttributes;

        private IECInstance GetBooleanDisplayCustomAttributes(ITypeDescriptorContext context)
        {
            if (null != m_booleanDisplayCustomAttributes)
                return m_booleanDisplayCustomAttributes;

            if (null != context)
            {
            IECPropertyPropertyDescriptor propDescr = context.PropertyDescriptor as IECPropertyPropertyDescriptor;
            if (null != propDescr)
                {
                IECProperty prop = propDescr.ECProperty;
                if (null != prop)
                    {
                    IECInstance instance = prop.GetCustomAttributes(ECTypeConverterFactory.BOOLEAN_DISPLAY_CLASSNAME);
                    if (null != instance)
                        {
                        return m_booleanDisplayCustomAttributes = instance;
                        }
                    }
                }
            }

            return null;
        }

        }

}

using System;
using System.Collections.Generic;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.VE;
using System.Windows.Forms;
using Bentley.ECObjects;
using System.ComponentModel;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Get the display string of a IECPropertyValue.
    /// </summary>
    public class ECPropertyValueDisplayStringGetter
        {
        /// <summary>
        /// Keyed by schema, class name and property name concatenated. Entries are never removed,
        /// so the cache grows with each distinct class and property seen by this getter.
        /// </summary>
        Dictionary<string, TypeConverterContext> m_typeConverters = new Dictionary<string, TypeConverterContext> ();

        /// <summary>
        /// Create an instance of ECPropertyValueDisplayStringGetter
        /// </summary>
        public ECPropertyValueDisplayStringGetter ()
            {
            }

        /// <summary>
        /// Get the display string of a IECPropertyValue.
        /// </summary> 
        /// <remarks>Returns the same string is if it were displayed in a property grid.
        /// If the value is a primitive and displays in Properties Window, this implementation will format it exactly
        /// as it is in the Properties Window.</remarks>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        public static string Get (IECPropertyValue propertyValue)
            {
            // Null and null-valued properties both give an empty string rather than null.
            if (null == propertyValue || propertyValue.IsNull)
                return string.Empty;

            if (propertyValue.Type is IECPrimitiveType)
                {
                // The static path never caches, so a new converter and context are built on every
                // call.
                TypeConverterContext tcc = GetTypeConverterContext (propertyValue);

                return GetDisplayStringForPrimitiveValue(propertyValue, tcc);
                }
            // Now do custom (ECStruct, ECStructArray, ...) or non-custom types.  Non-custom types use native TypeConverter
            return GetDisplayStringForNonPrimitiveValue (propertyValue);
            }

        /// <summary>
        /// Get the display string of a IECPropertyValue.  Same as static method but uses provided TypeConverter for same primitive value types for better performance.
        /// </summary>
        /// <remarks>Returns the same string is if it were displayed in a property grid.
        /// If the value is a primitive and displays in Properties Window, this implementation will format it exactly
        /// as it is in the Properties Window.</remarks>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        public string GetDisplayString (IECPropertyValue propertyValue)
            {
            if (null == propertyValue || propertyValue.IsNull)
                return string.Empty;

            // Value requires a valid instance and a valid class definition
            if (null == propertyValue.Instance || null == propertyValue.Instance.ClassDefinition)
                return string.Empty;

          
            //  if its a primitive it may be worth caching...
            if (propertyValue.Type is IECPrimitiveType)
                {
                TypeConverterContext tcc;
                // No separator between the parts, so two different schema, class and property
                // combinations that concatenate to the same text share one cached converter.
                string key = propertyValue.Instance.ClassDefinition.Schema + propertyValue.Instance.ClassDefinition.Name + propertyValue.Property.Name;
                tcc = null;
                // Check dictionary
                if (!m_typeConverters.ContainsKey(key))
                    {
                    tcc = GetTypeConverterContext (propertyValue);
                    // A converter with no context does not depend on the instance and can be
                    // cached as is. One with a context is cached only when its descriptor holds a
                    // first accessor with a first object, since the cache-hit path writes into
                    // that slot.
                    bool addToDictionary = (null == tcc.Context);
                    // Check access dictionary specifically
                    if (!addToDictionary)
                        {
                        ECMultiInstancePropertyAdapter.PrimitivePropertyDescriptor ppd = tcc.Context.PropertyDescriptor as ECMultiInstancePropertyAdapter.PrimitivePropertyDescriptor;
                        if (null != ppd && null != ppd.AccessorList && ppd.AccessorList.Count > 0 && null != ppd.AccessorList[0] && ppd.AccessorList[0].ObjectSet.Count > 0 && ppd.AccessorList[0].ObjectSet[0].Count > 0)
                            addToDictionary = true;
                        }
                    if (addToDictionary)
                        m_typeConverters.Add (key, tcc);
                    }
                else
                    {
                    tcc = m_typeConverters[key];
                    if (null != tcc.Context)
                        {
                        ((ECMultiInstancePropertyAdapter.PrimitivePropertyDescriptor)tcc.Context.PropertyDescriptor).AccessorList[0].ObjectSet[0][0] = propertyValue.Instance;
                        }
                    }
                return GetDisplayStringForPrimitiveValue (propertyValue, tcc);
                }

            return GetDisplayStringForNonPrimitiveValue (propertyValue);
            }

        private static string GetDisplayStringForPrimitiveValue (IECPropertyValue propertyValue, TypeConverterContext tcc)
            {
            string displayString = string.Empty;
            // If we don't have a type converter, just return native value as string instead of formatted if possible
            if (null == tcc || null == tcc.TypeConverter)
                {
                // Falls back to the plain string value. If that fails, displayString may come back
                // null rather than empty.
                propertyValue.TryGetStringValue (out displayString);
                }
            else
                {
                object nativeValue;
                if (!propertyValue.TryGetNativeValue (out nativeValue))
                    return displayString;
                displayString = tcc.TypeConverter.ConvertToString (tcc.Context, nativeValue);  // Well now we have a typeconverter so might as well use it!
                }
            return displayString;
            }

        private static string GetDisplayStringForNonPrimitiveValue (IECPropertyValue propertyValue)
            {
            // We will need PropertyDescriptor and its Converter to display 
            string displayString = string.Empty;
            PropertyDescriptor pd = GetPropertyDescriptor (propertyValue);
            if (null == pd || null == pd.Converter)
                {
                propertyValue.TryGetStringValue(out displayString);
                }
            else
                {
                // The descriptor was built around the instance, yet it is handed the property
                // value itself.
                object value = pd.GetValue(propertyValue);
                displayString = pd.Converter.ConvertToString(value);
                }
            return displayString;
            }

        private static TypeConverterContext GetTypeConverterContext (IECPropertyValue propVal)
            {
            TypeConverterContext tcc;
            ITypeDescriptorContext itdc = null;
            TypeConverter tc = ECMultiInstancePropertyAdapter.GetTypeConverter (propVal, out itdc);

            tcc = new TypeConverterContext();
            tcc.Context = itdc;
            tcc.TypeConverter = tc;
            return tcc;
            }

        private static PropertyDescriptor GetPropertyDescriptor (IECPropertyValue propertyValue)
            {
            // The only way to get a ECMultiInstancePropertyAdapter.ECCustomAttributePropertyDescriptor is from the ECMultiInstancePropertyAdapter type descriptor
            ECInstanceList instanceList = new ECInstanceList();
            // The adapter works over sets of instance lists, so the single instance is wrapped in
            // a one-element list inside a one-element set.
            instanceList.Add (propertyValue.Instance);
            ECInstanceListSet instanceListSet = new ECInstanceListSet();
            instanceListSet.Add (instanceList);
            ECMultiInstancePropertyAdapter mipa = new ECMultiInstancePropertyAdapter (instanceListSet, null, null, "Test", null);
            // Without this, properties hidden by the show-nulls attribute might get no descriptor
            // and would not be found below.
            mipa.IgnoreShowNullsCustomAttribute = true;
            // Get PropertyDescriptorCollection
            foreach (ICustomTypeDescriptor itd in mipa.GetTypeDescriptors())
                {
                PropertyDescriptorCollection pdc = itd.GetProperties();
                foreach (PropertyDescriptor pd in pdc)
                    {
                    // PropertyDescriptors are named same as IECProperty.DisplayLabel
                    if (propertyValue.Property.DisplayLabel.Equals (pd.Name))
                        return pd;
                    }
                }
            return null;
            }

        }

    }

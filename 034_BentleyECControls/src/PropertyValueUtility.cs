using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Property descriptors and display strings of single property values, as the property pane
    /// would give them.
    /// </summary>
    internal static class PropertyValueUtility
        {
        /// <summary>
        /// Returns the property pane's descriptor for the value (matched by display label), or null.
        /// </summary>
        internal static PropertyDescriptor GetPropertyDescriptor (IECPropertyValue propertyValue)
            {
            return GetPropertyDescriptor (propertyValue, false);
            }

        /// <summary>
        /// Returns the property pane's descriptor for the value, or null. With ignoreShowNulls a
        /// null value still gets its descriptor.
        /// </summary>
        internal static PropertyDescriptor GetPropertyDescriptor (IECPropertyValue propertyValue, bool ignoreShowNulls)
            {
            if (null == propertyValue || null == propertyValue.Instance)
                return null;

            ECInstanceList instanceList = new ECInstanceList ();
            instanceList.Add (propertyValue.Instance);
            ECMultiInstancePropertyAdapter adapter = new ECMultiInstancePropertyAdapter (new ECInstanceListSet () { instanceList }, null, null, string.Empty, null);
            adapter.IgnoreShowNullsCustomAttribute = ignoreShowNulls;

            IList descriptors = adapter.GetTypeDescriptors ();
            if (null == descriptors)
                return null;
            foreach (ICustomTypeDescriptor descriptor in descriptors)
                foreach (PropertyDescriptor propertyDescriptor in descriptor.GetProperties ())
                    if (propertyValue.Property.DisplayLabel.Equals (propertyDescriptor.Name))
                        return propertyDescriptor;
            return null;
            }

        /// <summary>
        /// Returns the grid's display string of the value (empty for null) and its descriptor.
        /// </summary>
        internal static string GetDefaultDisplayString (IECPropertyValue propertyValue, out PropertyDescriptor propertyDescriptor)
            {
            propertyDescriptor = GetPropertyDescriptor (propertyValue);
            return null == propertyValue ? string.Empty : ContentModelObserverGrid.GetDefaultDisplayString (propertyValue);
            }

        /// <summary>
        /// Returns the value as the property's type converter shows it, else its plain string.
        /// </summary>
        internal static string GetDefaultDisplayString (IECProperty property, object value)
            {
            string displayString;
            return TryGetDisplayString (property, value, out displayString) ? displayString : Convert.ToString (value, CultureInfo.CurrentCulture);
            }

        /// <summary>
        /// Converts the value with the property's type converter; false when it has none or it fails.
        /// </summary>
        internal static bool TryGetDisplayString (IECProperty property, object value, out string displayString)
            {
            displayString = null;
            try
                {
                TypeConverter typeConverter = ECPropertyPane.GetTypeConverterInstance (property);
                if (null == typeConverter || !typeConverter.CanConvertTo (typeof (string)))
                    return false;
                displayString = typeConverter.ConvertToString (value);
                return null != displayString;
                }
            catch (Exception)
                {
                return false;
                }
            }
        }
    }

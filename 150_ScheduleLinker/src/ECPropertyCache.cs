using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.UI;
using Bentley.EC.Controls;
using System.Collections.Generic;
using System;

using Bentley.DGNECPlugin;
using Bentley.Ustn;
using Bentley.ECSystem.Repository;
using System.ComponentModel;
using System.Globalization;

/// <summary>
/// A class to model the cache per EC property look up so we don't repeatedly query the database, rebuild element lists, and instance lists.
/// </summary>
/// <remarks>
/// For non-string properties the cache is keyed by the value converted from the displayed string.
/// We omit the caching altogether if we don't have a proper converter.
/// </remarks>
internal class  ECPropertyCache
{
    public ECPropertyCache(IECProperty ecProperty)
    {
        m_property = ecProperty;
    }

    /// <summary>
    /// Get the key used to look up in the instance dictionary.
    /// </summary>
    /// <remarks>
    /// String values are keyed in lower case; other values by their native value.
    /// </remarks>
    private object GetKeyFromProperty(IECPropertyValue propertyValue)
    {
        // String keys are lower-cased so lookups ignore case.
        object key = null;
        if (IsStringProperty)
            return propertyValue.StringValue.ToLower();

        key = null;
        // Failure leaves key null, and callers then skip caching this value.
        propertyValue.TryGetNativeValue(out key);
        return key;
    }

    /// <summary>
    /// Get the key used to look up in the instance dictionary.
    /// </summary>
    /// <remarks>For non-string properties, the key is the value converted from the displayed string.</remarks>
    private object GetKeyFromString (string propertyString)
    {
        PropertyDescriptor propDescriptor;
        object key = null;

        if (IsStringProperty)
            return propertyString.ToLower();

        // Non-string values are parsed through a blank instance of the property's class to get the
        // property's converter.
        key = null; // Report that the key doesn't exist in the case of an exception caused by the creation of the instance.
        IECInstance instance;
        try
        {
            instance = m_property.ClassDefinition.CreateInstance(); 
        }
        catch (ECObjectsException.UnsupportedOperation)
        {
            return key;
        }

        IECPropertyValue accessor = instance[m_property.Name];
        if ( null == accessor)
            return key;

        try
        {
            propDescriptor = PropertyValueUtility.GetPropertyDescriptor(accessor);
            if (null != propDescriptor)
                if (null != propDescriptor.Converter)
                {
                    ECCustomFormatTypeConverter customFormat = propDescriptor.Converter as ECCustomFormatTypeConverter;
                    if (null != customFormat)
                    {
                        if (customFormat.CanConvertFromString(accessor, null, 0) && customFormat.IsValid(propertyString))
                        {
                            // The custom converter is used only when it accepts the text, so
                            // invalid input gives a null key.
                            key = customFormat.ConvertFromString(accessor, null, 0, CultureInfo.CurrentCulture, propertyString); // We are indexing with the underlying value, not the displayed string.
                            return key;
                        }
                    }
                    else
                    {
                        if (propDescriptor.Converter.CanConvertFrom(typeof(string)))
                        {
                            key = propDescriptor.Converter.ConvertFromString(propertyString);
                            return key;
                        }
                    }
                }
        }
        catch (System.Exception)
        {
        }
        
        return key;
    }

    // Returns whether our property is of string type.
    private bool IsStringProperty
    {
        get
        {
            // Only primitive properties whose CLR type is string are keyed by lower-cased text.
            IECPrimitiveType primType = m_property.Type as IECPrimitiveType;
            if (null != primType && primType.NativeCLRType == typeof(string))
                return true;

            return false;
        }
    }


    public void AddElements (String propertyValue, List<ManagedElement> elements)
    {
        object key = this.GetKeyFromString(propertyValue);

        List<ManagedElement> dictElementList = null;
        // Values without a usable key are silently not cached.
        if (null != key)
        {
            if (!this.m_elementDictionary.TryGetValue(key, out dictElementList))
            {
                dictElementList = new List<ManagedElement>();
                m_elementDictionary.Add(key, dictElementList);
            }
            // Duplicate keys append, so repeated adds can list the same element more than once.
            dictElementList.AddRange(elements);
        }
    }


    public void AddInstanceIds (IECPropertyValue propertyValue, List<string> instIds)
    {
        object key = this.GetKeyFromProperty(propertyValue);

        List<string> dictInstanceIdList = null;
        if (null != key)
        {
            if (!this.m_instIdDictionary.TryGetValue(key, out dictInstanceIdList))
            {
                dictInstanceIdList = new List<string>();
                m_instIdDictionary.Add(key, dictInstanceIdList);
            }
            // Instance ids accumulate per key in the same way as elements.
            dictInstanceIdList.AddRange(instIds);
        }
    }

    public List<ManagedElement> GetElements (RepositoryConnection connection, IECClass ecClass, String propertyValue)
    {
        List<ManagedElement> elements = null;

        object key = this.GetKeyFromString (propertyValue);
        if (null == key)
            return null;

        // Element lists are built lazily from cached instance ids and then cached under the same
        // key.
        if (!this.m_elementDictionary.TryGetValue(key, out elements))
        {
            List<string> instanceIds = null;
            if (!this.m_instIdDictionary.TryGetValue(key, out instanceIds))
            {
                // Returns null when the value has never been seen; callers must handle that.
                return null;
            }

            elements = new List<ManagedElement>();

            // Collect the reference and related elements of each cached instance id.
            foreach (string instanceId in instanceIds)
            {
                Module1.getReferenceElements (connection, instanceId, elements);
                Module1.addRelatedElements(connection, ecClass, instanceId, elements);
            }

            // Recomputes the key from the string, giving the same key as above.
            AddElements(propertyValue, elements);
        }

        return elements;
    }

    public List<string> GetInstanceIds (String propertyValue)
    {
        List<string> instanceIds = null;

        object key = this.GetKeyFromString (propertyValue);
        if (null == key)
            return null;

        if (!this.m_instIdDictionary.TryGetValue(key, out instanceIds))
        {
            return null;
        }

        return instanceIds;
    }

    readonly private Dictionary<object, List<string>> m_instIdDictionary = new Dictionary<object, List<string>>();
    readonly private  Dictionary<object, List<ManagedElement>> m_elementDictionary = new Dictionary<object, List<ManagedElement>>();
    private IECProperty m_property;
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;

namespace Bentley.ECObjects.UI
    {    
    /// <summary>
    /// Helper class to get a displayable string from an IECPropertyValue and an optional formatinstance.
    /// </summary>
    public class ECPropertyValueDisplayStringGetter
        {
        //key: schema + class name + property name
        private Dictionary<string, TypeConverterContext> m_typeConverters = new Dictionary<string, TypeConverterContext>();

        
        #region Static APIs
        /// <summary>
        /// Gets property value as string when format control is not involved
        /// </summary>
        /// <param name="propertyValue">propertyValue to format</param>
        /// <returns>String representing propertyValue</returns>
        public static string Get(IECPropertyValue propertyValue)
                {
            if (propertyValue == null || propertyValue.IsNull)
                return string.Empty;
            if (propertyValue.Type is IECPrimitiveType)
                {
                //handle primitive value
                TypeConverterContext tcc = GetTypeConverterContext(propertyValue);
                return GetDisplayStringForPrimitiveValue(propertyValue, tcc);
                }
            return GetDisplayStringForNonPrimitiveValue(propertyValue);
                }
        #endregion

        #region Instance API

        /// <summary>
        /// Gets property value as string
        /// </summary>
        /// <param name="propertyValue">propertyValue to format</param>
        /// <returns>String representing propertyValue</returns>
        public string GetDisplayString(IECPropertyValue propertyValue)
                    {

            if (propertyValue == null || propertyValue.IsNull)
                return string.Empty;
            // A value with no instance or class cannot form the cache key, so it yields an empty
            // string rather than a guess.
            if (propertyValue.Instance == null || propertyValue.Instance.ClassDefinition == null)
                        return string.Empty;

            if (propertyValue.Type is IECPrimitiveType)
                {
                //handle primitive value
                string keyString = propertyValue.Instance.ClassDefinition.Schema + propertyValue.Instance.ClassDefinition.Name + propertyValue.Property.Name;
                TypeConverterContext tcc = null;
                // Entries are never removed, so a converter cached here lives as long as this
                // getter.
                if (!m_typeConverters.ContainsKey(keyString))
                    {
                    tcc = GetTypeConverterContext(propertyValue);
                    // A null context means the converter needs no per-instance state, so it can be
                    // shared across every value of this class and property.
                    bool cache = null == tcc.Context;
                    if (!cache)
                        {
                        ECMultiInstancePropertyAdapter.PrimitivePropertyDescriptor primPropDesc = tcc.Context.PropertyDescriptor as ECMultiInstancePropertyAdapter.PrimitivePropertyDescriptor;
                        // A context is cached only when its descriptor has a first accessor whose
                        // first object set holds at least one slot; the cache-hit branch below
                        // writes into that slot and relies on it existing.
                        if (primPropDesc != null && primPropDesc.AccessorList != null && primPropDesc.AccessorList.Count > 0 && primPropDesc.AccessorList[0] != null && primPropDesc.AccessorList[0].ObjectSet.Count > 0 && primPropDesc.AccessorList[0].ObjectSet[0].Count > 0)
                            {
                            cache = true;
                            }
                        }
                    if (cache)
                        {
                        m_typeConverters.Add(keyString, tcc);
                        }
                    }
                else
                    {
                    // A cached context still points at the instance it was built for, so its first
                    // slot is overwritten with the current instance before converting; otherwise
                    // the converter would see the wrong instance.
                    tcc = m_typeConverters[keyString];
                    if (tcc.Context != null)
                        {
                        ECMultiInstancePropertyAdapter.PrimitivePropertyDescriptor primPropDesc = (ECMultiInstancePropertyAdapter.PrimitivePropertyDescriptor)tcc.Context.PropertyDescriptor;
                        primPropDesc.AccessorList[0].ObjectSet[0][0] = propertyValue.Instance;
                        }
                    }
                return GetDisplayStringForPrimitiveValue(propertyValue, tcc);
                }
            return GetDisplayStringForNonPrimitiveValue(propertyValue);
                    }
        #endregion

        #region Shared Helpers
        /// <summary>
        /// Gets the display string for a primitive value.
        /// </summary>
        /// <param name="propertyValue">The propertyValue.</param>
        /// <param name="tcc">The type converter helper structure .</param>
        /// <returns>The display string.</returns>
        private static string GetDisplayStringForPrimitiveValue (IECPropertyValue propertyValue, TypeConverterContext tcc)
                {
            string propertyValueString = string.Empty;

            // if there is no type converter
            if (tcc == null || tcc.TypeConverter == null)
                    {
                // just use the string assuming its mostly XML managed.
                propertyValue.TryGetStringValue(out propertyValueString);
                }
            else
                {
                object nativeValue;
                // When the native value cannot be read the result stays empty rather than
                // converting null.
                if (propertyValue.TryGetNativeValue(out nativeValue))
                        {
                    propertyValueString = tcc.TypeConverter.ConvertToString(tcc.Context, nativeValue);
                        }
                    }
            return propertyValueString;
                }
        
        /// <summary>
        /// Gets the display string for a non-primitive value.
        /// </summary>
        /// <param name="propertyValue">The propertyValue.</param>
        /// <returns>The display string.</returns>
        private static string GetDisplayStringForNonPrimitiveValue (IECPropertyValue propertyValue)
            {
            string propertyValueString = string.Empty;
            
            PropertyDescriptor propertyDescriptor = GetPropertyDescriptor(propertyValue);
            
            if (propertyDescriptor == null || propertyDescriptor.Converter == null)
                {
                // just use the string assuming its mostly XML managed.
                propertyValue.TryGetStringValue(out propertyValueString);
                }
            else
                {
                object propertyValueObject = propertyDescriptor.GetValue(propertyValue);
                propertyValueString = propertyDescriptor.Converter.ConvertToString(propertyValueObject);
                } 
            return propertyValueString;
            }

        /// <summary>
        /// Gets the type converter.
        /// </summary>
        /// <param name="propVal">The property val.</param>
        /// <returns>The type converter and its context.</returns>
        private static TypeConverterContext GetTypeConverterContext (IECPropertyValue propVal)
                        {
            ITypeDescriptorContext context = null;
            TypeConverter typeConverter = ECMultiInstancePropertyAdapter.GetTypeConverter(propVal, out context);

            return new TypeConverterContext() {Context = context, TypeConverter = typeConverter};
                        }

        /// <summary>
        /// Gets the property descriptor.
        /// </summary>
        /// <param name="propertyValue">The property value.</param>
        /// <returns>The matching property descriptor, or null.</returns>
        private static PropertyDescriptor GetPropertyDescriptor (IECPropertyValue propertyValue)
                            {
            ECInstanceList instanceList = new ECInstanceList();
            instanceList.Add(propertyValue.Instance);
            // A one-instance adapter exists only to produce property descriptors for this value's
            // instance.
            ECMultiInstancePropertyAdapter adapter = new ECMultiInstancePropertyAdapter(new ECInstanceListSet() { instanceList }, null, null, "Test", null);
            // Ignoring the show-nulls attribute keeps descriptors for properties the adapter would
            // otherwise hide.
            adapter.IgnoreShowNullsCustomAttribute = true;

                    IList descs = adapter.GetTypeDescriptors();
            foreach (ICustomTypeDescriptor desc in descs)
                {
                        PropertyDescriptorCollection propertyDescriptors = desc.GetProperties();

                        foreach (PropertyDescriptor propertyDescriptor in propertyDescriptors)
                            {
                        // Descriptors are matched by the property's display label, not its name,
                        // so two properties sharing a label resolve to the first one found.
                        if (propertyValue.Property.DisplayLabel.Equals(propertyDescriptor.Name))
                            return propertyDescriptor;         
                            }
                        }
            return null;
                            }
        #endregion
        }


    /// <summary>
    /// Holds a type converter together with its descriptor context.
    /// </summary>
    public class TypeConverterContext
                {
        private TypeConverter m_typeConverter;
        private ITypeDescriptorContext m_context;
        /// <summary>
        /// Gets or sets the type converter.
        /// </summary>
        public TypeConverter TypeConverter
                        {
            get { return m_typeConverter; }
            set { m_typeConverter = value; }
                        }
        /// <summary>
        /// Gets or sets the type descriptor context.
        /// </summary>
        public ITypeDescriptorContext Context
                    {
            get { return m_context; }
            set { m_context = value; }
        }
                    }

    }

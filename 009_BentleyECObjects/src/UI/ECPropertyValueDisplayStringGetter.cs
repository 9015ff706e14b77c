using System;
using System.Collections.Generic;
using System.ComponentModel;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.ECObjects;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Get display string of ECPropertyValue 
    /// </summary>
    public class ECPropertyValueDisplayStringGetter
        {
        /// <summary>
        /// One cached converter per property object, filled only by GetDisplayString. Entries are
        /// never removed, so the cache grows for as long as this getter is kept.
        /// </summary>
        Dictionary<IECProperty, TypeConverterContext> m_typeConverters = new Dictionary<IECProperty, TypeConverterContext>();

        /// <summary>
        /// Get display string of  ECPropertyValue
        /// if the ECPropertyValue display string is null, returning "" instead
        /// </summary>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        public static string Get(IECPropertyValue propertyValue)
            {
            if (propertyValue == null || propertyValue.IsNull)
                return string.Empty;

            if (propertyValue.Type is IECPrimitiveType)
                {
                TypeConverterContext tcc = GetTypeConverterContext(propertyValue);
                return GetDisplayStringForPrimitiveValue(propertyValue, tcc);
                }
            else
                {
                return GetDisplayStringForNonPrimitiveValue(propertyValue);
                }
            }

        /// <summary>
        /// Get display string of specified ECPropertyValue。
        /// if the ECPropertyValue display string is null, returning "" instead
        /// more efficiently using TypeConverterContext for repeat conversion same type of ECPropertyValue.
        /// </summary>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        public string GetDisplayString(IECPropertyValue propertyValue)
            {
            if (propertyValue == null || propertyValue.IsNull)
                return string.Empty;

            // An instance with its class definition is required, because the cached context is
            // re-pointed at this instance below.
            if (propertyValue.Instance == null || propertyValue.Instance.ClassDefinition == null)
            return string.Empty;

            if (propertyValue.Type is IECPrimitiveType)
                {
                    TypeConverterContext tcc = null;

                    // When ECM background run for the first time, even though it be binded by IECInstance,
                    // it still couldn't get display string of ECPropertyValue. 
                    // we can fix this issue by creating ECMultiInstancePropertyAdapter and using PropertyDescriptor 
                    // and but memory usage may be changed.
                    if (!m_typeConverters.ContainsKey(propertyValue.Property))
                    {
                        // Create a ITypeDescritporContext and TypeConverter for this ECPropertyValue Type.
                        tcc = GetTypeConverterContext(propertyValue);

                        // A context-free converter is always cached. A context is cached only when
                        // its descriptor has the nested accessor slot that is overwritten on
                        // reuse; otherwise the else branch below would fail indexing it.
                        bool needCache = null == tcc.Context;
                        if (!needCache)
                        {
                            ECMultiInstancePropertyAdapter.PrimitivePropertyDescriptor pd = tcc.Context.PropertyDescriptor as ECMultiInstancePropertyAdapter.PrimitivePropertyDescriptor;
                            if (pd != null && pd.AccessorList != null && pd.AccessorList.Count > 0 &&
                                pd.AccessorList[0] != null && pd.AccessorList[0].ObjectSet.Count > 0 && pd.AccessorList[0].ObjectSet[0].Count > 0)
                            {
                                needCache = true; 
                            }
                        }

                        if(needCache) 
                            m_typeConverters.Add(propertyValue.Property, tcc);
                    }
                    else
                    {
                        tcc = m_typeConverters[propertyValue.Property as IECProperty];

                        if (tcc.Context != null)
                            (tcc.Context.PropertyDescriptor as ECMultiInstancePropertyAdapter.PrimitivePropertyDescriptor).AccessorList[0].ObjectSet[0][0] = propertyValue.Instance;
                    }

                return GetDisplayStringForPrimitiveValue(propertyValue, tcc);
                }
            else
                {
                return GetDisplayStringForNonPrimitiveValue(propertyValue);
                }
        }

        // We cached TypeConverterContext, so for other values use, it can be more quickly.
        private static string GetDisplayStringForPrimitiveValue(IECPropertyValue propertyValue, TypeConverterContext tcc)
            {
            string ret = string.Empty;
            // With no converter available, this falls back to the value's own string form. If that
            // fails, ret is "" or whatever TryGetStringValue leaves in it.
            if (tcc == null || tcc.TypeConverter == null)
                {
                propertyValue.TryGetStringValue(out ret);
                }
            else
                {
                object objVal;
                if (propertyValue.TryGetNativeValue(out objVal))
                    {
                    // If the native value cannot be read, the result stays "".
                    ret = tcc.TypeConverter.ConvertToString(tcc.Context, objVal);
                    }
                }

            return ret;
            }

        private static string GetDisplayStringForNonPrimitiveValue(IECPropertyValue propertyValue)
            {
            // Why not using propertyValue.ToString() ?
            // If propertyValue value type is NavigationPropertyValue which its value is IECInstance,
            // If IECInstance is derived from ECObject somehow, it will get a lot of properites 
            // and callculation will be very slow.
            // other wise, if IECInstance just implement the IECInstance Interface and ToString() is "ClassDefinition.FullName",
            // it will also run very slowly.
            string ret = string.Empty;
            PropertyDescriptor pd = GetPropertyDescriptor(propertyValue);
            if (pd == null || pd.Converter == null)
                {
                propertyValue.TryGetStringValue(out ret);
                }
            else
                {
                object val = pd.GetValue(propertyValue);
                ret = pd.Converter.ConvertToString(val);
                }

            return ret;
            }

        private static TypeConverterContext GetTypeConverterContext(IECPropertyValue propVal)
            {
            ITypeDescriptorContext context = null;
            TypeConverter converter = ECMultiInstancePropertyAdapter.GetTypeConverter(propVal, out context);
            return new TypeConverterContext { Context = context, TypeConverter = converter };
            }

        // Memory cost may change, so I avoid cache propertyDescriptor
        private static PropertyDescriptor GetPropertyDescriptor(IECPropertyValue propertyValue)
            {
            // A new single-instance adapter is built on every call and not cached, which is slower
            // but keeps memory use flat.
            ECInstanceList instanceList = new ECInstanceList();
            instanceList.Add(propertyValue.Instance);
            ECMultiInstancePropertyAdapter pdGetter = new ECMultiInstancePropertyAdapter(new ECInstanceListSet { instanceList }, null, null, "Test", null);
            // Makes properties whose attributes hide nulls still appear, so they can be found by
            // the match below.
            pdGetter.IgnoreShowNullsCustomAttribute = true;

            // only contain one object, so I just use GetTypeDescriptors
            System.Collections.IList tds = pdGetter.GetTypeDescriptors();

            foreach (ICustomTypeDescriptor td in tds)
                {
                PropertyDescriptorCollection pdel = td.GetProperties();

                foreach (PropertyDescriptor pd in pdel)
                    {
                    // Descriptors are matched by display label, not by property name, so two
                    // properties with the same label return the first one.
                    if (propertyValue.Property.DisplayLabel.Equals(pd.Name))
                        return pd;
                    }
                }

            return null;
            }
        }

    /// <summary>
    /// A class that cached TypeConverter and TypeDescritorContext for quickly convert Native Value(like double) to string
    /// TypeDescriptorContext is cached because PrimitivePropertyDescriptor.get is heavy process(about 70%)
    /// TypeConverter is cached because AssemblyMapper.GetConverterType is heavy process (about 10%)
    /// 
    /// This class contains a TypeConverter and a TypeDescritorContext that can be tested to know whether use or not.
    /// If we need any more context information to cache, we can add into this.
    /// The are public data for Performance.
    /// </summary>
    public class TypeConverterContext
        {
        private TypeConverter m_typeConverter;
        private ITypeDescriptorContext m_context;

        /// <summary>
        /// Get the TypeConverter
        /// </summary>
        public TypeConverter TypeConverter
            {
            get { return m_typeConverter; }
            set { m_typeConverter = value; }
            }

        /// <summary>
        /// Get the TypeDescriptorContext
        /// </summary>
        public ITypeDescriptorContext Context
            {
            get { return m_context; }
            set { m_context = value; }
            }
        }
    }

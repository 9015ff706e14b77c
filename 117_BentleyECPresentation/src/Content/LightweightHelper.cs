/*
 * Maps lightweight EC properties and property values back to the heavyweight objects behind them,
 * so callers such as the units type converter can work with real schema properties and values.
 * Property data on a lightweight property is expected to be either adapter property data or a
 * plain IECProperty. Values that belong to a content service element are resolved through the
 * presentation instance adapter, and anything not recognized is returned unchanged.
 */
using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.UI;
using Lightweight = Bentley.ECObjects.Lightweight;

namespace Bentley.EC.Presentation.Content
    {
    public static class LightweightHelper
        {
        /// <summary>
        /// Returns a non-lightweight property as passed in. For a lightweight one it returns the
        /// property wrapped by its adapter data, or the property data itself when that is an
        /// IECProperty, and null when the data is neither.
        /// </summary>
        public static IECProperty GetHeavyweightProperty (IECProperty property)
            {
            Lightweight.LightweightProperty lwProperty = property as Lightweight.LightweightProperty;
            if (null != lwProperty)
                {
                object propertyData = lwProperty.PropertyData;
                ContentGroupToPresentationInstanceAdapter.AdapterPropertyData data = null;
                data = propertyData as ContentGroupToPresentationInstanceAdapter.AdapterPropertyData;
                if (null != data)
                    return data.Property;

                IECProperty ecProperty = propertyData as IECProperty;
                if (null != ecProperty)
                    return ecProperty;

                return null;
                }
            return property;
            }    

        public static IECPropertyValue GetHeavyweightPropertyValue (IECPropertyValue propertyValue)
            {
            // determine the context of the value being requested
            Lightweight.LightweightProperty lwProperty = null;
            Lightweight.LightweightInstance lwInstance = null;

            // Case 1: It is an ad-hoc value - deal with it as if it is a struct
            IECAdhocValue adhocValue = propertyValue as IECAdhocValue;
            // An ad-hoc value over a lightweight struct value is resolved by recursing on that
            // struct value, which reaches Case 2c, and the heavyweight result is expected to be
            // the containing array. The struct at the backing value's array index then supplies
            // the instance for a new ad-hoc value named after the array property. If any of these
            // steps yields null, the code falls through to the cases below with the original
            // value.
            if (null != adhocValue && adhocValue.BackingValue is Lightweight.LightweightStructValue)
                {
                IECArrayValue array = GetHeavyweightPropertyValue (adhocValue.BackingValue) as IECArrayValue;
                IECStructValue structValue = null != array ? array[adhocValue.BackingValue.ArrayIndex] as IECStructValue : null;
                IECInstance structInstance = null != structValue ? structValue.Instance : null;

                if (null != structInstance)
                    return AdhocPropertyHelper.CreateAdhocValue(structInstance, array.Property.Name, structValue);
                }


            // Case 2a: it is a value
            Lightweight.LightweightValue value = propertyValue as Lightweight.LightweightValue;
            if (null != value)
                {
                // These casts assume the value's property and instance are lightweight and throw
                // InvalidCastException otherwise.
                lwProperty = (Lightweight.LightweightProperty) value.Property;
                lwInstance = (Lightweight.LightweightInstance) value.Instance;
                }
            else
                {
                // Case 2b: it is an array
                // (the EC objects library keeps its lightweight array value internal: it is reached as an
                // array value that is a lightweight container)
                Lightweight.IECLightweightContainer array = (propertyValue as IECArrayValue) as Lightweight.IECLightweightContainer;
                if (null != array)
                    {
                    lwInstance = array.LWInstance;
                    lwProperty = (Lightweight.LightweightProperty) ((IECArrayValue) array).Property;
                    }
                else
                    {
                    // Case 2c: it is a struct
                    Lightweight.LightweightStructValue structValue = propertyValue as Lightweight.LightweightStructValue;
                    if (null != structValue)
                        {
                        lwInstance = structValue.LWInstance;
                        lwProperty = (Lightweight.LightweightProperty) structValue.Property;
                        }
                    }
                }

            // Only values whose instance data is a content service element are translated; every
            // other input, including unrecognized value kinds, is returned as it was passed in.
            if (null != lwInstance && null != lwProperty)
                {
                object instanceData = lwInstance.InstanceData;
                ContentServiceElement serviceInstance = instanceData as ContentServiceElement;
                if (null != serviceInstance)
                    {
                    // this means it's a flyweight content instance, so we must deal it in that context
                    object propertyData = lwProperty.PropertyData;
                    // The adapter property data stays null unless the lightweight property carries
                    // it. It is passed by ref, and the instance returned through the out parameter
                    // is not used.
                    ContentGroupToPresentationInstanceAdapter.AdapterPropertyData adapterPropData = null;
                    ContentGroupToPresentationInstanceAdapter.AdapterPropertyData realProperyData = propertyData as ContentGroupToPresentationInstanceAdapter.AdapterPropertyData;
                    if (null != realProperyData)
                        adapterPropData = realProperyData;

                    IECInstance dummy;
                    IECPropertyValue hvPropertyValue = ContentGroupToPresentationInstanceAdapter.GetAdapterPropertyValue (serviceInstance, ref adapterPropData, propertyValue, true, out dummy);                    
                    return hvPropertyValue;
                    }
                }

            return propertyValue;
            }
        }
    }

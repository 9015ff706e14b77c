/*
 * Provides a units-aware type converter for presentation content, plus helpers that map
 * lightweight properties and values to the heavyweight ones behind them. Both conversion
 * directions first swap a lightweight property value for its heavyweight counterpart and read the
 * unit specification from that counterpart. They then pick display units from the current
 * UnitDisplayPreferences using the original value. Finally they pass everything to the base class
 * routine that builds or parses the display string. LightweightHelper unwraps a property through
 * the property data it carries; it unwraps a value only when that value's instance data is a
 * ContentServiceElement.
 */
using System;
using System.Globalization;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.Units;
using Bentley.ECObjects.Lightweight;
using Bentley.Geometry.Common;
using Bentley.Units.Core;

namespace Bentley.EC.Presentation.Content
    {
    public class PresentationUnitsFrameworkTypeConverter : UnitsFrameworkTypeConverter
        {
        private const string s_presentationExtendedTypeName = "PresentationUnitsFrameworkTypeConverter";
        public static string ExtendedTypeName { get { return s_presentationExtendedTypeName; } }

        public PresentationUnitsFrameworkTypeConverter()
            {}

        public override string ConvertToString( IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, System.Globalization.CultureInfo culture, object value)
            {
            //Handle the case when our property value is a Lightweight
            IECPropertyValue heavyweightPropertyValue = LightweightHelper.GetHeavyweightPropertyValue(propVal);
            // The unit specification comes from the unwrapped value, while the display unit lookup
            // on the next line still receives the original propVal.
            UnitSpecification us = GetUnitSpecificationForPropertyValue(heavyweightPropertyValue);
            Bentley.Units.Core.DisplayUnitSpecification dus = UnitDisplayPreferences.Current.GetDisplayUnitSpecification(propVal, us, culture);
            return BuildUnitDisplayString(heavyweightPropertyValue, value, dus, us, propertyDescriptor, coordinateIndex, culture);
            }

        public override Object ConvertFromString( IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, System.Globalization.CultureInfo culture, string value)
            {
            IECPropertyValue heavyweightPropertyValue = LightweightHelper.GetHeavyweightPropertyValue(propVal);
            UnitSpecification us = GetUnitSpecificationForPropertyValue(heavyweightPropertyValue);
            Bentley.Units.Core.DisplayUnitSpecification dus = UnitDisplayPreferences.Current.GetDisplayUnitSpecification(propVal, us, culture);
            // Unlike ConvertToString, both the unwrapped and the original value are passed on to
            // the base parse routine.
            return this.ParseUnitDisplayString(heavyweightPropertyValue, propVal, dus, us, propertyDescriptor, coordinateIndex, culture, value);
            }
        }

    public static class LightweightHelper
        {
        /// <summary>
        /// A non-lightweight property is returned as is. A lightweight one yields the Property of
        /// its AdapterPropertyData, or its property data itself if that is an IECProperty, and null
        /// otherwise.
        /// </summary>
        public static IECProperty GetHeavyweightProperty(IECProperty property)
            {
            LightweightProperty lightweightProp = property as LightweightProperty;
            if (null != lightweightProp)
                {
                object propertyData = lightweightProp.PropertyData;
                ContentGroupToPresentationInstanceAdapter.AdapterPropertyData supplementedPropertyData = null;
                supplementedPropertyData = propertyData as ContentGroupToPresentationInstanceAdapter.AdapterPropertyData;
                if (null != supplementedPropertyData)
                    {
                    return supplementedPropertyData.Property;
                    }
                IECProperty heavyweightProperty = propertyData as IECProperty;
                if (null != heavyweightProperty)
                    {
                    return heavyweightProperty;
                    }
                else
                    {
                    return null;
                    }
                }
            else
                return property;
            }

        /// <summary>
        /// Returns propertyValue unchanged unless it is a LightweightValue whose instance data is a
        /// ContentServiceElement. In that case it returns whatever
        /// GetAdapterPropertyValueArrayMember yields for that element, which may be a different
        /// object.
        /// </summary>
        public static IECPropertyValue GetHeavyweightPropertyValue(IECPropertyValue propertyValue)
            {
            LightweightValue lightweightPropVal = propertyValue as LightweightValue;
            if (null != lightweightPropVal)
                {
                // The direct casts require a LightweightValue's property and instance to be
                // lightweight types; anything else throws InvalidCastException.
                LightweightProperty lightweightProp = (LightweightProperty) lightweightPropVal.Property;
                LightweightInstance lightweightInst = (LightweightInstance) lightweightPropVal.Instance;
                object instanceData = lightweightInst.InstanceData;
                ContentServiceElement element = instanceData as ContentServiceElement;
                //Keep going if we are being handed a ContentServiceElement as InstanceData
                if (null != element)
                    {
                    object propertyData = lightweightProp.PropertyData;
                    // Stays null unless the property data is an AdapterPropertyData; it is passed
                    // by ref to the adapter call below.
                    ContentGroupToPresentationInstanceAdapter.AdapterPropertyData supplementedPropertyData = null;
                    ContentGroupToPresentationInstanceAdapter.AdapterPropertyData propData = propertyData 
                        as ContentGroupToPresentationInstanceAdapter.AdapterPropertyData;
                    if(null != propData)
                        {
                        supplementedPropertyData = propData;
                        }
                    IECInstance index;
                    IECPropertyValue retVal = ContentGroupToPresentationInstanceAdapter.GetAdapterPropertyValueArrayMember(element, ref supplementedPropertyData,
                        propertyValue, true, out index);
                    return retVal; 
                    }
                }
            return propertyValue;
            }
        }//LightweightHelper
    }

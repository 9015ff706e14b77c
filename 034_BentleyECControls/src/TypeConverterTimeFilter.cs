/*
 * A TimeFilter that first tries to turn the filter text into a DateTime through a property's
 * TypeConverter and falls back to the base parsing. The three-argument constructor builds an
 * instance of the property's class so that an ECCustomFormatTypeConverter has a property value to
 * convert against. It then decodes the filter text once the converter fields are set.
 */
using System;
using System.ComponentModel;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.UI;
using Bentley.FilterExpressions;

namespace Bentley.EC.Controls
    {
    internal class TypeConverterTimeFilter : Bentley.FilterExpressions.TimeFilter
        {
        private Bentley.ECObjects.Instance.IECPropertyValue     m_ecPropertyValue;
        private System.ComponentModel.TypeConverter             m_typeConverter;
        private Bentley.ECObjects.UI.ECCustomFormatTypeConverter m_ecCustomTypeConverter;

        public TypeConverterTimeFilter (string filterValue) :
            base(filterValue)
            {
            }

        /// <summary>
        /// Decode runs at the end, after the converter fields and property value are set, so
        /// ConvertFilterToDateTime can use them. A null ecProperty throws ArgumentNullException.
        /// </summary>
        public TypeConverterTimeFilter (string filterValue, System.ComponentModel.TypeConverter typeConverter, IECProperty ecProperty) :
            base(filterValue, false)
            {
            if (ecProperty == null)
                throw new ArgumentNullException ("ecProperty");

            m_typeConverter = typeConverter;
            m_ecCustomTypeConverter = typeConverter as Bentley.ECObjects.UI.ECCustomFormatTypeConverter;

            IECInstance     ecInstance = null;
            IECClass        ecClass = ecProperty.ClassDefinition;

            ECClass         ecClassWithArg = ecClass as ECClass;
            Bentley.ECObjects.Lightweight.LightweightClass   ecClassWithoutArg = ecClass as Bentley.ECObjects.Lightweight.LightweightClass;
            // Lightweight classes get no instance, so m_ecPropertyValue stays null and the custom
            // converter receives a null property value.
            if (null == ecClassWithoutArg)
                {
                if (null != ecClassWithArg)
                    ecInstance = ecClassWithArg.ForceCreateInstance();
                else if (null != ecClass)
                    {
                    ecInstance = ecClass.CreateInstance();
                    }
                if (null != ecInstance)
                    {
                    m_ecPropertyValue = ecInstance[ecProperty.Name];
                    }
                }
            Decode (filterValue);
            }

        /// <summary>
        /// The custom-format converter takes priority over a plain converter. Conversion exceptions
        /// are swallowed, and any result that is not a DateTime, or no result at all, falls back to
        /// the base conversion.
        /// </summary>
        protected override bool ConvertFilterToDateTime (string filterValue, out DateTime dateTime)
            {
            dateTime = DateTime.MaxValue;
            object  obj = null;
            try
                {
                if (m_ecCustomTypeConverter != null)
                    {
                    if (m_ecCustomTypeConverter.CanConvertFrom (typeof (string)))
                        obj = m_ecCustomTypeConverter.ConvertFromString(m_ecPropertyValue, null, 0, System.Globalization.CultureInfo.CurrentCulture, filterValue);
                    }
                else if (m_typeConverter != null)
                    {
                    if (m_typeConverter.CanConvertFrom (typeof (string)))
                        obj = m_typeConverter.ConvertFromString (null, System.Globalization.CultureInfo.CurrentCulture, filterValue);
                    }
                }
            catch {}
            if ((null != obj) && (obj is DateTime))
                {
                dateTime = (DateTime) obj;
                return true;
                }
            
            return base.ConvertFilterToDateTime (filterValue, out dateTime);
            }
        }
    }

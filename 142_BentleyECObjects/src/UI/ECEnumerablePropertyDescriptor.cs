/*
 * Base types for property grid support: an abstract property descriptor whose values can be
 * enumerated, and an abstract type converter that offers standard values and accepts strings.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.UI
    {
    public abstract class ECEnumerablePropertyDescriptor : PropertyDescriptor, IEnumerable<IECPropertyValue>
        {
        internal abstract ECMultiInstancePropertyAdapter.AccessorList AccessorList { get; set ; }

        internal abstract PropertyGrid CurrentlyEditingPropertyGrid { get ; }
        #region Constructors
        internal ECEnumerablePropertyDescriptor ( string propertyName, Attribute[] attributes):base(propertyName,attributes)
            {
            }
        #endregion Constructors
        #region IEnumerable<IECPropertyValue>
        /// <summary>
        /// Each call builds a new enumerator over the AccessorList the subclass holds at that
        /// moment, so later reassigning AccessorList does not affect an enumerator already made.
        /// </summary>
        public IEnumerator<IECPropertyValue> GetEnumerator ()
            {
            return new ECMultiInstancePropertyAdapter.AccessorListEnumerator (AccessorList);
            }
        #endregion
        #region IEnumerable Members

        /// <summary>
        /// Forwards to the generic enumerator so both yield the same values.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator ()
            {
            return GetEnumerator ();
            }
        #endregion
        }


    public abstract class ECBaseStandardValuesTypeConverter : TypeConverter
        {
        public ECBaseStandardValuesTypeConverter ()
            {
            }

        /// <summary>
        /// Always true, which tells the grid to offer a list of standard values.
        /// </summary>
        public override bool GetStandardValuesSupported ( ITypeDescriptorContext context)
            {
            return true;
            }

        public override bool CanConvertFrom ( ITypeDescriptorContext context, Type sourceType)
            {
            // Strings are accepted so typed-in text can be converted; other source types defer to
            // the base TypeConverter.
            if (sourceType == typeof(string))
                return true;

            return base.CanConvertFrom (context, sourceType);
            }
        }

    }

/*
 * Passes the newly selected property and its enumerable property descriptor to handlers of a
 * selection change. The internal constructor sets both values once, and they are exposed
 * read-only.
 */
using Bentley.ECObjects.Instance;
using System;

namespace Bentley.ECObjects.UI
    {
    public class PropertySelectedChangedEventArgs : EventArgs
        {
        private IECPropertyValue m_firstPropertyValue;
        private ECEnumerablePropertyDescriptor m_enumerablePropDescr;

        internal PropertySelectedChangedEventArgs(IECPropertyValue firstPropertyValue, ECEnumerablePropertyDescriptor enumerablePropDescr)
            {
            m_firstPropertyValue = firstPropertyValue;
            m_enumerablePropDescr = enumerablePropDescr;
            }

        /// <summary>
        /// The selected property's value. If null - parent row is in focus.
        /// </summary>
        public IECPropertyValue PropertyValue
            {
            get { return m_firstPropertyValue; }
            }

        /// <summary>
        /// The descriptor supplied together with the property value when the selection changed.
        /// </summary>
        public ECEnumerablePropertyDescriptor EnumerablePropertyDescriptor
            {
            get { return m_enumerablePropDescr; }
            }
        }
    }

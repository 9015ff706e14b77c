/*
 * Adapts an enumerator of ECDValue objects to IEnumerator<IECPropertyValue>. MoveNext, Reset and
 * Current go straight to the wrapped enumerator, and Current is exposed through the interface
 * type. Dispose does no work of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Enumerator for the the values of an IECValueContainer
    /// </summary>
    internal class ECDValueEnumerator : IEnumerator<IECPropertyValue>
        {
        private IEnumerator<ECDValue> m_IPropertyEnumerator;

        /// <summary>
        /// The non-generic Current returns the same object as the typed Current.
        /// </summary>
        object IEnumerator.Current
            {
            get
                {
                return Current;
                }
            }

        public ECDValueEnumerator ( IEnumerator<ECDValue> iPropertyEnumerator )
            {
            m_IPropertyEnumerator = iPropertyEnumerator;
            }


        #region IEnumerator<IECPropertyValue> Members

        public virtual IECPropertyValue Current
            {
            get { return m_IPropertyEnumerator.Current as IECPropertyValue; }
            }

        #endregion

        #region IEnumerator Members

        public virtual bool MoveNext ( )
            {
            return m_IPropertyEnumerator.MoveNext ( );
            }

        public virtual void Reset ( )
            {
            m_IPropertyEnumerator.Reset ( );
            }

        #endregion

        #region IDisposable Members
        protected virtual void Dispose ( bool disposing )
            {
            }

        /// <summary>
        /// Calls Dispose(true) and then suppresses finalization, following the Dispose(bool)
        /// pattern so a subclass can add cleanup.
        /// </summary>
        public void Dispose ( )
            {
            Dispose ( true );
            GC.SuppressFinalize ( this );
            }
        #endregion
        }
    }

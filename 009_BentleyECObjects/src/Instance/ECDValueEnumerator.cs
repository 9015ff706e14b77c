/*
 * Adapts an enumerator of ECDValue items so callers can walk it as IECPropertyValue items. Moving,
 * resetting and reading the current item are all passed straight to the wrapped enumerator, which
 * keeps the position.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Instance
    {
    internal class ECDValueEnumerator : IEnumerator<IECPropertyValue>
        {
        private IEnumerator<ECDValue> m_IPropertyEnumerator;
                    

        public ECDValueEnumerator (IEnumerator<ECDValue> iPropertyEnumerator)
            {
            this.m_IPropertyEnumerator = iPropertyEnumerator;
            }
        
        /// <summary>
        /// Returns the wrapped enumerator's current ECDValue typed as IECPropertyValue.
        /// </summary>
        public virtual IECPropertyValue Current
            {
            get
                {
                return m_IPropertyEnumerator.Current;
                }
            }

        /// <summary>
        /// Goes through the typed property, so an override of Current also changes what non-generic
        /// callers get.
        /// </summary>
        object System.Collections.IEnumerator.Current { get { return this.Current; } }
        
        public virtual bool MoveNext()
            {
            return m_IPropertyEnumerator.MoveNext();
            }
        
        public virtual void Reset()
            {
            m_IPropertyEnumerator.Reset();
            }
        
        /// <summary>
        /// Disposes this instance.
        /// </summary>
        protected virtual void Dispose(bool disposing)
            {
            }

        /// <summary>
        /// Runs the virtual overload so subclasses can release their own resources, then suppresses
        /// finalization.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize((object) this);
        }
    }
}

using System;
using System.Collections.Generic;

namespace Bentley.ECObjects.Instance
{
    /// <summary>
    /// An implementation of IEnumerator[IECPropertyValue] which supports enumerating IECProperties from an IECInstance while
    /// skipping properties that are being represented as part of an adhoc property.
    /// </summary>
    [Serializable]
    internal sealed class ECValuesEnumeratorWithAdhoc : IEnumerator<IECPropertyValue>
        {
        /// <summary>
        /// Walks the instance's own properties first, then each adhoc container's properties in
        /// turn.
        /// </summary>
        private IEnumerator<IECPropertyValue> m_mainEnumerator;
        private IEnumerator<IECAdhocProperties> m_adhocContainerEnumerator;
        private IEnumerator<IECPropertyValue> m_currentEnumerator;

        /// <summary>
        /// Access strings of the adhoc containers, so their raw struct members are not listed
        /// twice.
        /// </summary>
        private System.Collections.Specialized.StringCollection m_accessStringsToIgnore;

        private bool m_disposed;

        /// <summary>
        /// Construct an instance
        /// </summary>
        internal ECValuesEnumeratorWithAdhoc (IECInstance instance, IEnumerable<IECAdhocProperties> adhocPropertyContainers, bool includeAll)
            {
            m_mainEnumerator = instance.GetEnumerator(includeAll);

            m_accessStringsToIgnore = null;
            m_adhocContainerEnumerator = null;
            if (null != adhocPropertyContainers)
                {
                m_adhocContainerEnumerator = adhocPropertyContainers.GetEnumerator ();
                // The container sequence is enumerated a second time here, so it must be
                // re-enumerable.
                m_accessStringsToIgnore = new System.Collections.Specialized.StringCollection ();
                foreach (IECAdhocProperties prop in adhocPropertyContainers)
                    if (null != prop.AdhocContainer)
                        m_accessStringsToIgnore.Add (prop.AdhocContainer.AccessString);
                }

            // Adhoc container enumerator is already positioned at BOF.
            m_currentEnumerator = m_mainEnumerator;
            }

        #region IEnumerator<IECPropertyValue> Members

        /// <summary>
        /// Gets the element in the collection at the current position of the enumerator.
        /// </summary>
        public IECPropertyValue Current { get { return m_currentEnumerator.Current; } }

        #endregion

        #region IEnumerator Members

        /// <summary>
        /// Gets the element in the collection at the current position of the enumerator.
        /// </summary>
        Object System.Collections.IEnumerator.Current { get { return Current; } }

        /// <summary>
        /// Advances the enumerator to the next element of the collection.
        /// </summary>
        public Boolean MoveNext ()
            {
            Boolean result = m_currentEnumerator.MoveNext ();

            // skip ones we've decided to represent as adhocs
            if (result && null != m_accessStringsToIgnore && m_accessStringsToIgnore.Contains (Current.AccessString))
                result = m_currentEnumerator.MoveNext ();

            if (!result)
                {
                // move on to next enumerator unless we are at the end of the last enumerator
                if (m_currentEnumerator != m_mainEnumerator)
                    m_currentEnumerator.Dispose ();

                bool moreEnumerators = null != m_adhocContainerEnumerator && m_adhocContainerEnumerator.MoveNext ();
                // Empty containers are passed over until one yields an element or none are left.
                while (moreEnumerators && !result)
                    {
                    m_currentEnumerator = m_adhocContainerEnumerator.Current.GetEnumerator ();
                    result = m_currentEnumerator.MoveNext ();
                    if (!result)
                        moreEnumerators = m_adhocContainerEnumerator.MoveNext ();
                    }
                }

            return result;
            }

        /// <summary>
        /// Sets the enumerator to its initial position (before the first element in the collection).
        /// </summary>
        public void Reset ()
            {
            // Each container enumerator is created per pass, so it is disposed here; the main one
            // is reset and reused.
            if (m_currentEnumerator != m_mainEnumerator)
                m_currentEnumerator.Dispose ();

            m_currentEnumerator = m_mainEnumerator;
            m_mainEnumerator.Reset ();

            if (null != m_adhocContainerEnumerator)
                m_adhocContainerEnumerator.Reset ();
            }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose ()
            {
            // The flag makes Dispose safe to call more than once.
            if (!m_disposed)
                {
                if (m_currentEnumerator != m_mainEnumerator)
                    m_currentEnumerator.Dispose ();

                m_mainEnumerator.Dispose ();

                if (null != m_adhocContainerEnumerator)
                    m_adhocContainerEnumerator.Dispose ();

                m_disposed = true;
                }
            }
        #endregion
        }
    }

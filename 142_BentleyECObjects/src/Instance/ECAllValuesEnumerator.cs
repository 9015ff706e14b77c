using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Exceptions;

using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Enumerator for all values in an IECNamedValueContainer based on its ECClass.
    /// </summary>
    [Serializable]
    internal sealed class ECAllValuesEnumerator : IEnumerator<IECPropertyValue>
        {
        /// <summary>
        /// Yields one value per property of the class, in the class enumeration order, no matter
        /// what the container stores.
        /// </summary>
        IECClass m_classDefinition;
        IECNamedValueContainer m_container;
        IEnumerator<IECProperty> m_classEnumerator;
        IECPropertyValue m_currentPropertyValue;
        bool m_disposed;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container">IECNamedValueContainer to enumerate from.</param>
        /// <param name="classDefinition">IECClass to enumerate from.</param>
        internal ECAllValuesEnumerator (IECNamedValueContainer container, IECClass classDefinition)
            {
            m_classDefinition = classDefinition;
            m_container = container;
            m_classEnumerator = m_classDefinition.GetEnumerator ();
            }

        /// <summary>
        /// Gets the current IECPropertyValue in the enumeration.
        /// </summary>
        /// <value>IECPropertyValue</value>
        public IECPropertyValue Current
            {
            get
                {
                // Current is null before the first MoveNext and after the end, and reading it then
                // throws.
                if (m_currentPropertyValue == null)
                    throw new InvalidOperationException ();

                return m_currentPropertyValue;
                }
            }

        #region IEnumerator Methods

        Object IEnumerator.Current
            {
            get
                {
                if (m_currentPropertyValue == null)
                    throw new InvalidOperationException ();

                return m_currentPropertyValue;
                }
            }

        /// <summary>
        /// Move to the next element in the enumeration.
        /// </summary>
        /// <returns></returns>
        public bool MoveNext ()
            {
            if (!m_classEnumerator.MoveNext ())
                {
                m_currentPropertyValue = null;
                }
            else
                {
                IECProperty curProp = m_classEnumerator.Current;

                // A null property from the class enumeration ends the enumeration, because
                // MoveNext then returns false.
                if (null == curProp)
                    m_currentPropertyValue = null;
                else
                    {
                    // A stored value is returned as is. If none is stored, structs and arrays are
                    // created through the container indexer, which adds them to the container.
                    if (null == (m_currentPropertyValue = m_container.GetPropertyValue (curProp.Name)))
                        {
                        if (curProp.Type is IECClass || curProp.Type is IECArrayType)
                            m_currentPropertyValue = m_container[curProp.Name];
                        else
                            {
                            // Missing primitives get a new NullPropertyValue for each step, so
                            // a value kept from an earlier step keeps its property.
                            NullPropertyValue nullValue = new NullPropertyValue (null, null, -1);
                            nullValue.SetForProperty (curProp, m_container);
                            m_currentPropertyValue = nullValue;
                            }
                        }
                    }
                }

            return (null != m_currentPropertyValue);
            }

        /// <summary>
        /// Resets the enumerator.
        /// </summary>
        public void Reset ()
            {
            m_currentPropertyValue = null;
            m_classEnumerator.Reset ();
            }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the enumerator.
        /// </summary>
        public void Dispose ()
            {
            if (!m_disposed)
                {
                if (null != m_classEnumerator)
                    {
                    m_classEnumerator.Dispose ();
                    }

                m_disposed = true;
                }
            }
        #endregion
        }
    }

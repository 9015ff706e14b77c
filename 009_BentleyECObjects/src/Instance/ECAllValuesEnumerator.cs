using System;
using System.Collections.Generic;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Properties;
using Bentley.ECObjects.Standards;
using Bentley.Geometry.Common;
using Bentley.Collections;

using PSWA = Bentley.ECObjects.PropertyStringWritersAndAccessors;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Enumerates the values of all properties of a class in a container.
    /// </summary>
    [Serializable]
    internal sealed class ECAllValuesEnumerator : System.Collections.Generic.IEnumerator<IECPropertyValue>
        {
        IECClass m_classDefinition;
        IECNamedValueContainer m_container;
        System.Collections.Generic.IEnumerator<IECProperty> m_classEnumerator;
        IECPropertyValue m_currentPropertyValue;
        bool m_disposed = false;

        internal ECAllValuesEnumerator( IECNamedValueContainer container, IECClass classDefinition )
            {
            m_classDefinition = classDefinition;
            m_container       = container;
            m_classEnumerator = m_classDefinition.GetEnumerator();
            }

        public IECPropertyValue Current
            {
            get
                {
                if( null == m_currentPropertyValue )
                    throw new InvalidOperationException();

                return m_currentPropertyValue;
                }
            }

        object System.Collections.IEnumerator.Current
            {
            get
                {
                if( null == m_currentPropertyValue )
                    throw new InvalidOperationException();

                return m_currentPropertyValue;
                }
            }

        public bool MoveNext()
            {
            if( !m_classEnumerator.MoveNext() )
                {
                m_currentPropertyValue = null;
                }
            else
                {
                IECProperty prop = m_classEnumerator.Current;

                if( null == prop )
                    {
                    m_currentPropertyValue = null;
                    }
                else
                    {
                    // A value already held by the container is returned as it is, without creating
                    // or changing anything.
                    m_currentPropertyValue = m_container.GetPropertyValue( prop.Name );

                    // The property can exist without a value. Structs and arrays are created
                    // through the container's indexer; primitives get a new null value
                    // instead of adding a value to the instance.
                    if( null == m_currentPropertyValue )
                        {
                        // The property can exist without a value. Structs and arrays are created through
                        // the container's indexer; primitives get a new null value instead of
                        // adding a spurious value to the instance.
                        if (prop.Type is IECClass || prop.Type is IECArrayType)
                            m_currentPropertyValue = m_container[prop.Name];
                        else
                            {
                            NullPropertyValue nullPropertyValue = new NullPropertyValue (null, null, -1);
                            nullPropertyValue.SetForProperty(prop, m_container);
                            m_currentPropertyValue = nullPropertyValue;
                            }
                        }
                    }
                }

            // A null property from the class enumerator ends enumeration early, just as running
            // out of properties does.
            return( null != m_currentPropertyValue );
            }

        public void Reset()
            {
            m_currentPropertyValue = null;
            m_classEnumerator.Reset();
            }

        public void Dispose()
            {
            if (!m_disposed)
                {
                if (null != m_classEnumerator)
                    m_classEnumerator.Dispose ();
                m_disposed = true;
                }
            }
        }
    }

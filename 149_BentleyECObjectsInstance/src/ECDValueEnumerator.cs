using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
        /// <summary>
        /// A class for enumerating through all of the ECValues that are immediate children of this container (ECInstance, ECStructValue, or an ECPropertyValue that is in an array.)
        /// This class will access ECDStructArrayEntryValues as well, since these are ECDValues also, although not really IECPropertyValues.
        /// </summary>
        internal class ECDValueEnumerator : IEnumerator<IECPropertyValue>
            {
            /// <summary>
            /// Wraps the enumerator of concrete values so callers see them as IECPropertyValue;
            /// struct array entries pass through too.
            /// </summary>
            private IEnumerator<ECDValue> m_IPropertyEnumerator;

            object System.Collections.IEnumerator.Current
                {
                get { return Current; }
                }

            public ECDValueEnumerator (IEnumerator<ECDValue> iPropertyEnumerator)
                {
                m_IPropertyEnumerator = iPropertyEnumerator;
                }

            public virtual IECPropertyValue Current
                {
                get { return m_IPropertyEnumerator.Current; }
                }

            [return: MarshalAs (UnmanagedType.U1)]
            public virtual bool MoveNext()
                {
                return m_IPropertyEnumerator.MoveNext(); 
                }

            public virtual void Reset()
                {
                m_IPropertyEnumerator.Reset();
                }

            /// <summary>
            /// Nothing is owned, so disposing does not dispose the wrapped enumerator.
            /// </summary>
            protected virtual void Dispose (bool disposing)
                {
                }

            public void Dispose()
                {
                Dispose (true);
                System.GC.SuppressFinalize (this);
                }            
            }
    }

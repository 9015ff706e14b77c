using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.EC.Persistence;
using Bentley.ECN;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET;
using Bentley.Logging;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary> Specifies the options used by an ECQuery against the DgnECManager </summary>
    public class ECQueryProcessAccessor : Bentley.Collections.NamedValueAccessor<ECQueryProcessAccessor,ECQueryProcessFlags>
        {
        /// <summary> Constructs a default ECQueryProcessAccessor </summary>
        public ECQueryProcessAccessor ()
            {
            }

        }   // ECQueryProcessAccessor class


    /// <summary> An enumerator for the result of a DgnECManager query. </summary> 
    internal partial class DgnECInstanceEnumerator : System.Collections.Generic.IEnumerator<IDgnECInstance>
        {
        unsafe DgnECInstanceEnumeratorData* m_nativeResources;
        ECQuery m_query;
        bool m_selectAllRelatedInstances;
        DgnECInstanceCollection m_parent;

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        /// <summary> Moves the enumerator to the next DgnECInstance. </summary> 
        public virtual unsafe bool MoveNext ()
            {
            // Once native resources are released, the enumerator reports the end instead of
            // reading through a null pointer.
            return (null != m_nativeResources ? DgnECInstanceEnumeratorData.MoveNext (m_nativeResources) : false);
            }   // MoveNext

        /// <summary> Resets the enumerator to its starting position. </summary> 
        public virtual unsafe void Reset ()
            {
            // Does nothing after disposal.
            if (null != m_nativeResources)
                DgnECInstanceEnumeratorData.Reset (m_nativeResources);
            }   // Reset

        void DisposeManaged ()
            {
            DisposeNativeResources (true);
            }

        void DisposeUnmanaged ()
            {
            DisposeNativeResources (false);
            }

        [System.Security.SecuritySafeCritical]  [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        ~DgnECInstanceEnumerator ()
            {
            Dispose (false);
            }

        /// <inheritDoc/>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose (bool disposing)
            {
            // Dispose(true) goes to DisposeUnmanaged and the finalizer goes to DisposeManaged;
            // both reach DisposeNativeResources, differing only in the flag passed.
            if (disposing)
                DisposeUnmanaged();
            else
                DisposeManaged();
            }


        /// <summary>
        /// Dispose of the managed and unmanaged resources used by this DgnECInstanceEnumerator.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Native resources are already freed, so the finalizer must not free them a second
            // time.
            GC.SuppressFinalize(this);
        }   // Dispose
        }   // DgnECInstanceEnumerator class


    internal partial class DgnECRelationshipEnumerator : System.Collections.Generic.IEnumerator<IDgnECRelationshipInstance>
        {
        unsafe DgnECRelationshipEnumeratorData*   m_nativeResources;

        DgnECRelationshipInstanceCollection m_parent;

        object System.Collections.IEnumerator.Current
            {
            get
                {
                return Current;
                }
            }

        /// <summary> Moves the enumerator to the next IECRelationshipInstance. </summary> 
        public virtual unsafe bool MoveNext ()
            {
            // Returns false after disposal rather than touching freed native data.
            return (null != m_nativeResources ? DgnECRelationshipEnumeratorData.MoveNext (m_nativeResources) : false);
            }   // MoveNext

        /// <summary> Resets the enumerator to its starting position. </summary> 
        public virtual unsafe void Reset ()
            {
            if (null != m_nativeResources)
                DgnECRelationshipEnumeratorData.Reset (m_nativeResources);
            }   // Reset

        void DisposeManaged ()
            {
            DisposeNativeResources (true);
            }

        void DisposeUnmanaged ()
            {
            DisposeNativeResources (false);
            }

        [System.Security.SecuritySafeCritical]  [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        ~DgnECRelationshipEnumerator ()
            {
            Dispose (false);
            }

        /// <inheritDoc/>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose (bool disposing)
            {
            // Same reversed routing as the instance enumerator: disposing passes false, the
            // finalizer passes true.
            if (disposing)
                DisposeUnmanaged();
            else
                DisposeManaged();
            }


        /// <summary>
        /// Dispose of the managed and unmanaged resources used by this DgnECRelationshipEnumerator.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }   // Dispose
        }   // DgnECRelationshipEnumerator class



    /// <summary> The collection of DgnECInstances found by the query. </summary> 
    public partial class DgnECInstanceCollection : System.Collections.Generic.IEnumerable<IDgnECInstance>, IDisposable
        {
        unsafe IDgnECInstanceCollectionData* m_data;
        ECQuery                 m_query;
        bool                    m_selectRelatedInstances;

        /// <summary>
        /// Reads the count from native data on every call; using it after disposal is not guarded.
        /// </summary>
        internal unsafe int Count { get { return IDgnECInstanceCollectionData.GetCount (m_data);  } }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() 
            {
            // Goes through the virtual RawGetEnumerator so a subclass override also applies to
            // non-generic enumeration.
            return this.RawGetEnumerator();
            }

        /// <summary> Gets a non-generic enumerator over the found DgnECInstances. </summary>
        public virtual System.Collections.IEnumerator RawGetEnumerator ()
            {
            return GetEnumerator();
            }

        void DisposeManaged ()
            {
            DisposeNativeResources (true);
            }

        void DisposeUnmanaged ()
            {
            DisposeNativeResources (false);
            }

        [System.Security.SecuritySafeCritical]  [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        ~DgnECInstanceCollection ()
            {
            Dispose (false);
            }

        /// <inheritDoc/>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose (bool disposing)
            {
            // Explicit disposal passes false and finalization passes true, the same as the
            // enumerators.
            if (disposing)
                DisposeUnmanaged();
            else
                DisposeManaged();
            }


        /// <summary>
        /// Dispose of the managed and unmanaged resources used by this DgnECInstanceCollection.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }   // Dispose
        }   // DgnECInstanceCollection class
    }

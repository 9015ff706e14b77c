using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.ECObjects.Schema;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Collection of key components.
    /// </summary>
    public partial class LxoFloatEnvelopeComponentCollection : System.Collections.Generic.IEnumerable<LxoFloatEnvelopeComponent>
        {
        /// <summary>
        /// Native collection embedded in the envelope; the wrapper does not own or free it.
        /// </summary>
        private unsafe Bentley.DgnPlatform.LxoFloatEnvelopeComponentCollection* m_native;
        /// <summary>
        /// Keeps the envelope wrapper reachable while the collection wrapper is used.
        /// </summary>
        private LxoFloatEnvelope m_container;
        internal unsafe LxoFloatEnvelopeComponentCollection (Bentley.DgnPlatform.LxoFloatEnvelopeComponentCollection* peer, LxoFloatEnvelope m_container)
            {
            m_native = peer;
            this.m_container = m_container;
            }

        //  METHODS

        /// <summary>
        /// Re-initializes native structure to starting state. All values will be whatever the default constructor
        /// gives members that aren't given values.
        /// </summary>
		public unsafe void InitDefaults ()
            {
            // Resets the native collection in place. Component wrappers obtained earlier may then
            // point at memory that is no longer valid.
            Module1.jcq (m_native);
            }//InitDefaults


        /// <summary>
        /// Compares supplied values to determine if objects are equal
        /// </summary>
        /// <returns>Value will be true if all supplied parameters match</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Equals(LxoFloatEnvelopeComponentCollection other)
            {
            // Null is never equal.
            if (null == other)
                return false;

            // Same wrapper object, so the native compare is skipped.
            if (other == this)
                return true;

            bool __retval = Module1.jco (m_native, other.m_native);
            // Keeps other alive through the native compare.
            GC.KeepAlive(other);
            return __retval;
            }//Equals

        /// <summary>
        /// Copies stuff
        /// </summary>
		public unsafe void Copy(LxoFloatEnvelopeComponentCollection source)
            {
            // Throws on a null source before the native copy runs.
            StatusHandler.VerifyNotNull (source, "source");

            // Replaces this collection's contents, which may invalidate component pointers handed
            // out earlier.
            Module1.jcp (m_native, source.m_native);
            GC.KeepAlive(source);
            }//Copy

        /// <summary>Returns an enumerator for traversing the collection.
        /// </summary>
		public virtual System.Collections.IEnumerator RawGetEnumerator ()
            {
            return GetEnumerator();
            }//RawGetEnumerator

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return this.RawGetEnumerator ();
            }//System.Collections.IEnumerable.GetEnumerator

        /// <summary>Returns an enumerator for traversing the collection.
        /// </summary>
        public virtual unsafe System.Collections.Generic.IEnumerator<LxoFloatEnvelopeComponent> GetEnumerator ()
            {
            // Each call gives an independent enumerator over the same native collection. Callers
            // should dispose it to free its native state.
            return new LxoFloatEnvelopeComponentEnumerator (m_native, this);
            }//GetEnumerator

        /// <summary>
        /// Number of components in collection.
        /// </summary>
        public unsafe int Count
            {
            get
                {
                // The native count is narrowed to int; a count above int.MaxValue would wrap
                // negative.
                return (int)Module1.jcl (m_native);
                }
            }//Count

        //  METHODS

        /// <summary>
        /// Return a new Envelope component.
        /// </summary>
        public unsafe LxoFloatEnvelopeComponent AddComponent ()
            {
            // Appends a component natively and wraps the new element. Growing the collection may
            // move earlier elements, so older wrappers can become invalid.
            return new LxoFloatEnvelopeComponent (Module1.jcn (m_native), this);
            }//AddComponent

    }//LxoFloatEnvelopeComponentCollection
}

using System;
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
    /// A key and its 2 tangents.
    /// </summary>
    public partial class LxoFloatEnvelopeComponent
        {
        /// <summary>
        /// Points to an element stored inside a native component collection. Adding to or resetting
        /// that collection may invalidate this pointer.
        /// </summary>
        private unsafe Bentley.DgnPlatform.LxoFloatEnvelopeComponent* m_native;
        /// <summary>
        /// Keeps the collection wrapper reachable while this element wrapper exists.
        /// </summary>
        private LxoFloatEnvelopeComponentCollection m_container;
        internal unsafe LxoFloatEnvelopeComponent (Bentley.DgnPlatform.LxoFloatEnvelopeComponent* peer, LxoFloatEnvelopeComponentCollection container)
            {
            m_native = peer;
            m_container = container;
            }

        internal unsafe Bentley.DgnPlatform.LxoFloatEnvelopeComponent* GetNativeP ()
            {
            return m_native;
            }

        //  PROPERTIES

        /// <summary>
        /// Values are defined in FlagValues
        /// </summary>
        public unsafe uint Flag
            {
            get
                {
                return Module1.jda (m_native);
                }

            set
                {
                // Raw bit flags, stored without validation.
                Module1.jcz (m_native, value);
                }
            }//Flag

        /// <summary>
        /// The key
        /// </summary>
        public unsafe LxoFloatEnvelopeKey Key
            {
            get
                {
                // Each get builds a new wrapper over the embedded native key, so two gets give
                // distinct objects over the same memory. Equals still compares the native values.
                return new LxoFloatEnvelopeKey (Module1.jcx (m_native), this);
                }
            }//Key


        /// <summary>
        /// The key's tangent in.
        /// </summary>
        public unsafe LxoEnvelopeTangentIn TangentIn
            {
            get
                {
                // Returns a new wrapper over the embedded in tangent; this component is its
                // container, which keeps the component reachable.
                return new LxoEnvelopeTangentIn (Module1.jcw (m_native), this);
                }
            }//TangentIn


        /// <summary>
        /// The key's tangent out.
        /// </summary>
        public unsafe LxoEnvelopeTangentOut TangentOut
            {
            get
                {
                // Returns a new wrapper over the embedded out tangent; this component is its
                // container.
                return new LxoEnvelopeTangentOut (Module1.jcv (m_native), this);
                }
            }//TangentOut

        //  METHODS

        /// <summary>
        /// Re-initializes native structure to starting state. All values will be whatever the default constructor
        /// gives members that aren't given values.
        /// </summary>
		public unsafe void InitDefaults ()
            {
            // Resets the key, both tangents and the flag through a single native call.
            Module1.jcy (m_native);
            }//InitDefaults


        /// <summary>
        /// Copies stuff
        /// </summary>
		public unsafe void Copy(LxoFloatEnvelopeComponent source)
            {
            // Throws on a null source before the native copy runs.
            StatusHandler.VerifyNotNull (source, "source");

            Module1.jcu (m_native, source.m_native);
            // Keeps source alive until the native copy has returned.
            GC.KeepAlive(source);
            }//Copy

        /// <summary>
        /// Compares supplied values to determine if objects are equal
        /// </summary>
        /// <returns>Value will be true if all supplied parameters match</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Equals(LxoFloatEnvelopeComponent other)
            {
            // Null is never equal.
            if (null == other)
                return false;

            // Same wrapper object, so the native compare is skipped.
            if (other == this)
                return true;

            bool __retval = Module1.jct (m_native, other.m_native);
            // Keeps other alive through the native compare.
            GC.KeepAlive(other);
            return __retval;
            }//Equals

    }//LxoFloatEnvelopeComponent
}

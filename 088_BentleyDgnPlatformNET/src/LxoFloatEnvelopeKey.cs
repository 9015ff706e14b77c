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
    /// The float value at a specified Envelope time.
    /// </summary>
    public partial class LxoFloatEnvelopeKey
        {
        /// <summary>
        /// Raw pointer into native memory owned elsewhere; this wrapper never frees it, so it is
        /// valid only while the owning native structure lives.
        /// </summary>
        private unsafe Bentley.DgnPlatform.LxoFloatEnvelopeKey* m_native;
        /// <summary>
        /// Holds a reference to the parent wrapper so the parent is not collected while this view
        /// of its native memory is still in use.
        /// </summary>
        private object m_container;
        internal unsafe LxoFloatEnvelopeKey (Bentley.DgnPlatform.LxoFloatEnvelopeKey* peer, object container)
            {
            m_native = peer;
            m_container = container;
            }

        internal unsafe Bentley.DgnPlatform.LxoFloatEnvelopeKey* GetNativeP ()
            {
            return m_native;
            }

        //  METHODS

        /// <summary>
        /// Returns the float value at the key time.
        /// </summary>
        public unsafe Bentley.GeometryNET.DPoint2d Value
            {
            get
                {
                // Reads the native key as a 2D point and converts it to a managed DPoint2d, so
                // changing the returned value does not touch the native key.
                return Convert.DPoint2dToManaged (Module1.jee (m_native));
                }

            set
                {
                // Writes X and Y straight into the native key; the change lands in the owner's
                // memory at once.
                Module1.jed (m_native, value.X, value.Y);
                }
            }//Value


        /// <summary>
        /// Re-initializes native structure to starting state. All values will be whatever the default constructor
        /// gives members that aren't given values.
        /// </summary>
		public unsafe void InitDefaults ()
            {
            // Resets this native key in place, so every wrapper over the same pointer sees the
            // reset.
            Module1.jeh (m_native);
            }//InitDefaults


        /// <summary>
        /// Copies stuff
        /// </summary>
		public unsafe void Copy(LxoFloatEnvelopeKey source)
            {
            // Throws on a null source before the native copy would dereference it.
            StatusHandler.VerifyNotNull (source, "source");

            Module1.jeg (m_native, source.m_native);
            // Keeps source alive until the native copy has finished reading its memory.
            GC.KeepAlive(source);
            }//Copy

        /// <summary>
        /// Compares supplied values to determine if objects are equal
        /// </summary>
        /// <returns>Value will be true if all supplied parameters match</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Equals(LxoFloatEnvelopeKey other)
            {
            // A null argument is never equal, and the native compare is never reached with a null
            // pointer.
            if (null == other)
                return false;

            // Same wrapper object, so the native compare is skipped.
            if (other == this)
                return true;

            bool __retval = Module1.jef (m_native, other.m_native);
            // Keeps other alive until the native compare has returned.
            GC.KeepAlive(other);
            return __retval;
            }//Equals

    }//LxoFloatEnvelopeKey
}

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
    /// Parametric procedural float envelope.
    /// </summary>
    public partial class LxoFloatEnvelope
        {
        /// <summary>
        /// Envelope stored inside the gradient procedure's native data; it is never freed here.
        /// </summary>
        private unsafe Bentley.DgnPlatform.LxoFloatEnvelope* m_native;
        /// <summary>
        /// Keeps the gradient procedure wrapper reachable while this envelope is used.
        /// </summary>
        private LxoGradientProcedure m_container;
        internal unsafe LxoFloatEnvelope (Bentley.DgnPlatform.LxoFloatEnvelope* peer, LxoGradientProcedure container)
            {
            m_native = peer;
            m_container = container;
            }

        //  PROPERTIES

        /// <summary>
        /// End behavior before the first key on this axis.
        /// </summary>
        public unsafe EndBehavior PreBehavior
            {
            get
                {
                // Direct cast between the native and managed EndBehavior enums, so their values
                // must match.
                return (EndBehavior)Module1.jck (m_native);
                }

            set
                {
                // Cast without validation; the value is passed to native code as it is.
                Module1.jcj (m_native, (Bentley.DgnPlatform.LxoFloatEnvelope.EndBehavior)value);
                }
            }//PreBehavior


        /// <summary>
        /// End behavior after the last key on this axis.
        /// </summary>
        public unsafe EndBehavior PostBehavior
            {
            get
                {
                return (EndBehavior)Module1.jci (m_native);
                }

            set
                {
                Module1.jch (m_native, (Bentley.DgnPlatform.LxoFloatEnvelope.EndBehavior)value);
                }
            }//PostBehavior

        //  METHODS

        /// <summary>
        /// Re-initializes native structure to starting state. All values will be whatever the default constructor
        /// gives members that aren't given values.
        /// </summary>
		public unsafe void InitDefaults ()
            {
            // Resets both end behaviors and the component list in place, which invalidates
            // component wrappers already obtained.
            Module1.jcg (m_native);
            }//InitDefaults


        /// <summary>
        /// Copies stuff
        /// </summary>
		public unsafe void Copy(LxoFloatEnvelope source)
            {
            // Throws on a null source before the native copy runs.
            StatusHandler.VerifyNotNull (source, "source");

            Module1.jcf (m_native, source.m_native);
            // Keeps source alive until the native copy has returned.
            GC.KeepAlive(source);
            }//Copy

        /// <summary>
        /// Compares supplied values to determine if objects are equal
        /// </summary>
        /// <returns>Value will be true if all supplied parameters match</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Equals(LxoFloatEnvelope source)
            {
            // Null is never equal.
            if (null == source)
                return false;

            // Same wrapper object, so the native compare is skipped.
            if (source == this)
                return true;

            bool __retval = Module1.jce (m_native, source.m_native);
            // Keeps source alive through the native compare.
            GC.KeepAlive(source);
            return __retval;
            }//Equals


        /// <summary>
        /// Get Keys
        /// </summary>
        public unsafe LxoFloatEnvelopeComponentCollection GetComponents ()
            {
            // Returns a new wrapper each call over the one embedded native collection, so edits
            // through any wrapper affect the same keys.
            return new LxoFloatEnvelopeComponentCollection (Module1.jcd (m_native), this);
            }//GetComponents

    }//LxoFloatEnvelope
}

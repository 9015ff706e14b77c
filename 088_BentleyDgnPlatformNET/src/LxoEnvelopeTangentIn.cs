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
    /// Describes the tangent in for an envelope at a key.
    /// </summary>
    public partial class LxoEnvelopeTangentIn
        {
        /// <summary>
        /// Points into native memory owned by the containing component; the wrapper never frees it.
        /// </summary>
        private unsafe Bentley.DgnPlatform.LxoEnvelopeTangentIn* m_native;
        /// <summary>
        /// Holds the parent wrapper alive for as long as this tangent wrapper is reachable.
        /// </summary>
        private object m_container;
        internal unsafe LxoEnvelopeTangentIn (Bentley.DgnPlatform.LxoEnvelopeTangentIn* peer, object container)
            {
            m_native = peer;
            m_container = container;
            }

        internal unsafe Bentley.DgnPlatform.LxoEnvelopeTangentIn* GetNativeP ()
            {
            return m_native;
            }

        //  PROPERTIES

        /// <summary>
        /// Returns envelope slope type.
        /// </summary>
        public unsafe LxoEnvelopeSlopeTypes SlopeType
            {
            get
                {
                // The native slope type is cast straight to the managed enum, so both enums must
                // keep the same underlying values.
                return (LxoEnvelopeSlopeTypes)Module1.jec (m_native);
                }

            set
                {
                // Casts back to the native enum without a range check, so any integer held in the
                // managed enum is stored as it is.
                Module1.jeb (m_native, (Bentley.DgnPlatform.LxoEnvelopeSlopeType)value);
                }
            }//SlopeType


        /// <summary>
        /// Returns envelope key weight type.
        /// </summary>
        public unsafe LxoEnvelopeWeightType WeightType
            {
            get
                {
                // Direct cast between enums; the managed and native weight types must stay
                // numerically aligned.
                return (LxoEnvelopeWeightType)Module1.jea (m_native);
                }

            set
                {
                Module1.jdz (m_native, (Bentley.DgnPlatform.LxoEnvelopeWeightType)value);
                }
            }//WeightType


        /// <summary>
        /// Returns tangent in slope value.
        /// </summary>
        public unsafe double Slope
            {
            get
                {
                return Module1.jdy (m_native);
                }

            set
                {
                // Stored as given, with no range check on this side.
                Module1.jdx (m_native, value);
                }
            }//Slope


        /// <summary>
        /// Returns tangent in weight value.
        /// </summary>
        public unsafe double Weight
            {
            get
                {
                return Module1.jdw (m_native);
                }

            set
                {
                Module1.jdv (m_native, value);
                }
            }//Weight


        /// <summary>
        /// Returns tangent value.
        /// </summary>
        public unsafe double Value
            {
            get
                {
                return Module1.jdu (m_native);
                }

            set
                {
                Module1.jdt (m_native, value);
                }
            }//Value

        //  METHODS

        /// <summary>
        /// Re-initializes native structure to starting state. All values will be whatever the default constructor
        /// gives members that aren't given values.
        /// </summary>
		public unsafe void InitDefaults ()
            {
            // Resets only this tangent in place; the key and the other tangent of the component
            // are left as they are.
            Module1.jds (m_native);
            }//InitDefaults


        /// <summary>
        /// Copies stuff
        /// </summary>
		public unsafe void Copy(LxoEnvelopeTangentIn source)
            {
            // Throws on a null source before the native copy runs.
            StatusHandler.VerifyNotNull (source, "source");

            Module1.jdr (m_native, source.m_native);
            // Keeps source alive until the native copy has returned.
            GC.KeepAlive(source);
            }//Copy

        /// <summary>
        /// Compares supplied values to determine if objects are equal
        /// </summary>
        /// <returns>Value will be true if all supplied parameters match</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Equals(LxoEnvelopeTangentIn other)
            {
            // Null is never equal.
            if (null == other)
                return false;

            // Same wrapper object, so the native compare is skipped.
            if (other == this)
                return true;

            bool __retval = Module1.jdq (m_native, other.m_native);
            // Keeps other alive through the native compare.
            GC.KeepAlive(other);
            return __retval;
            }//Equals

    }//LxoEnvelopeTangentIn
}

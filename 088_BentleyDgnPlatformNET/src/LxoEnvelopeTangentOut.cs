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
    /// Describes the tangent out for an envelope at a key.
    /// </summary>
    public partial class LxoEnvelopeTangentOut
        {
        /// <summary>
        /// Points into native memory owned by the containing component; it is never freed here.
        /// </summary>
        private unsafe Bentley.DgnPlatform.LxoEnvelopeTangentOut* m_native;
        /// <summary>
        /// Keeps the parent wrapper reachable while this view of its memory exists.
        /// </summary>
        private object m_container;
        internal unsafe LxoEnvelopeTangentOut (Bentley.DgnPlatform.LxoEnvelopeTangentOut* peer, object container)
            {
            m_native = peer;
            m_container = container;
            }

        internal unsafe Bentley.DgnPlatform.LxoEnvelopeTangentOut* GetNativeP ()
            {
            return m_native;
            }

        //  PROPERTIES

        /// <summary>
        /// Returns envelope tangent break value.
        /// </summary>
        public unsafe LxoEnvelopeBreak Break
            {
            get
                {
                // Only the out tangent exposes the break setting. The native value is cast
                // directly, so the managed LxoEnvelopeBreak must match the native values.
                return (LxoEnvelopeBreak)Module1.jdp (m_native);
                }

            set
                {
                // Cast without validation; out-of-range enum values are passed through to native
                // code.
                Module1.jdo (m_native, (Bentley.DgnPlatform.LxoEnvelopeBreak)value);
                }
            }//Break


        /// <summary>
        /// Returns envelope slope type.
        /// </summary>
        public unsafe LxoEnvelopeSlopeTypes SlopeType
            {
            get
                {
                // Direct enum cast; the managed and native slope types must share their values.
                return (LxoEnvelopeSlopeTypes)Module1.jdn (m_native);
                }

            set
                {
                Module1.jdm (m_native, (Bentley.DgnPlatform.LxoEnvelopeSlopeType)value);
                }
            }//SlopeType


        /// <summary>
        /// Returns envelope key weight type.
        /// </summary>
        public unsafe LxoEnvelopeWeightType WeightType
            {
            get
                {
                // Direct enum cast; the managed and native weight types must share their values.
                return (LxoEnvelopeWeightType)Module1.jdl (m_native);
                }

            set
                {
                Module1.jdk (m_native, (Bentley.DgnPlatform.LxoEnvelopeWeightType)value);
                }
            }//WeightType


        /// <summary>
        /// Returns tangent out slope value.
        /// </summary>
        public unsafe double Slope
            {
            get
                {
                return Module1.jdj (m_native);
                }

            set
                {
                // Stored as given, with no range check on this side.
                Module1.jdi (m_native, value);
                }
            }//Slope


        /// <summary>
        /// Returns tangent out weight value.
        /// </summary>
        public unsafe double Weight
            {
            get
                {
                return Module1.jdh (m_native);
                }

            set
                {
                Module1.jdg (m_native, value);
                }
            }//Weight


        /// <summary>
        /// Returns tangent value.
        /// </summary>
        public unsafe double Value
            {
            get
                {
                return Module1.jdf (m_native);
                }

            set
                {
                Module1.jde (m_native, value);
                }
            }//Value

        //  METHODS

        /// <summary>
        /// Re-initializes native structure to starting state. All values will be whatever the default constructor
        /// gives members that aren't given values.
        /// </summary>
		public unsafe void InitDefaults ()
            {
            // Resets only this out tangent in place.
            Module1.jdd (m_native);
            }//InitDefaults


        /// <summary>
        /// Copies stuff
        /// </summary>
		public unsafe void Copy(LxoEnvelopeTangentOut source)
            {
            // Throws on a null source before the native copy runs.
            StatusHandler.VerifyNotNull (source, "source");

            Module1.jdc (m_native, source.m_native);
            // Keeps source alive until the native copy has returned.
            GC.KeepAlive(source);
            }//Copy

        /// <summary>
        /// Compares supplied values to determine if objects are equal
        /// </summary>
        /// <returns>Value will be true if all supplied parameters match</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Equals(LxoEnvelopeTangentOut other)
            {
            // Null is never equal.
            if (null == other)
                return false;

            // Same wrapper object, so the native compare is skipped.
            if (other == this)
                return true;

            bool __retval = Module1.jdb (m_native, other.m_native);
            // Keeps other alive through the native compare.
            GC.KeepAlive(other);
            return __retval;
            }//Equals

    }//LxoEnvelopeTangentOut
}

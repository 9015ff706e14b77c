/*
 * Maps the settings of a native occlusion LXO procedure onto properties, using the pointer
 * inherited from LxoProcedure. Doubles and the UInt32 ray count pass through unchanged. The
 * occlusion type is cast between the managed and native enums by number. The bool is marshalled as
 * one byte. Colours are converted to RgbFactor on read and split into components on write. No
 * setter checks ranges in managed code, so any limits on these values rest with the native object.
 */
using System;
using System.Runtime.InteropServices;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
        using RgbFactor = Bentley.GeometryNET.RgbFactor;
    public partial class LxoOcclusionProcedure : LxoProcedure
        {
        /// <summary>
        /// Unchecked cast of the inherited pointer, so it is only meaningful when the native object
        /// is an occlusion procedure.
        /// </summary>
        internal unsafe global::Bentley.DgnPlatform.LxoOcclusionProcedure* GetNativeLxoOcclusionProcedureP ()
            {
            return (global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native;
            }
        /// <summary>
        /// Alpha1 and Alpha2, like Value1 and Value2, use separate native getter and setter pairs,
        /// so setting one member of a pair leaves the other unchanged.
        /// </summary>
        public unsafe Double Alpha1
            {
            get
                {
                return global::Module1.iwj ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native);
                }
            set
                {
                global::Module1.iwi ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native, value);
                }
            }
        public unsafe Double Alpha2
            {
            get
                {
                return global::Module1.iwh ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native);
                }
            set
                {
                global::Module1.iwg ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native, value);
                }
            }
        public unsafe Double Value1
            {
            get
                {
                return global::Module1.iwf ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native);
                }
            set
                {
                global::Module1.iwe ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native, value);
                }
            }
        public unsafe Double Value2
            {
            get
                {
                return global::Module1.iwd ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native);
                }
            set
                {
                global::Module1.iwc ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native, value);
                }
            }
        /// <summary>
        /// Distance is passed as-is, and the managed layer does not reject negative or zero values.
        /// </summary>
        public unsafe Double Distance
            {
            get
                {
                return global::Module1.iwb ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native);
                }
            set
                {
                global::Module1.iwa ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native, value);
                }
            }
        public unsafe Double Variance
            {
            get
                {
                return global::Module1.ivz ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native);
                }
            set
                {
                global::Module1.ivy ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native, value);
                }
            }
        /// <summary>
        /// SpreadAngle and MaximumCavityAngle are plain doubles, and no unit conversion happens
        /// here.
        /// </summary>
        public unsafe Double SpreadAngle
            {
            get
                {
                return global::Module1.ivx ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native);
                }
            set
                {
                global::Module1.ivw ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native, value);
                }
            }
        public unsafe Double MaximumCavityAngle
            {
            get
                {
                return global::Module1.ivv ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native);
                }
            set
                {
                global::Module1.ivu ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native, value);
                }
            }
        /// <summary>
        /// Bias and Gain are stored independently, and writing one never changes the other.
        /// </summary>
        public unsafe Double Bias
            {
            get
                {
                return global::Module1.ivt ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native);
                }
            set
                {
                global::Module1.ivs ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native, value);
                }
            }
        public unsafe Double Gain
            {
            get
                {
                return global::Module1.ivr ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native);
                }
            set
                {
                global::Module1.ivq ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native, value);
                }
            }
        /// <summary>
        /// The cast works on numeric value in both directions, so LxoOcclusionType must keep the
        /// same numbers as the native OcclusionType for the values to line up.
        /// </summary>
        public unsafe LxoOcclusionType OcclusionType
            {
            get
                {
                return (LxoOcclusionType)global::Module1.ivp ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native);
                }
            set
                {
                global::Module1.ivo ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native, (global::Bentley.DgnPlatform.LxoOcclusionProcedure.OcclusionType)value);
                }
            }
        /// <summary>
        /// The ray count is unsigned, and this wrapper does not reject a value of 0.
        /// </summary>
        public unsafe UInt32 OcclusionRays
            {
            get
                {
                return global::Module1.ivn ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native);
                }
            set
                {
                global::Module1.ivm ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native, value);
                }
            }
        /// <summary>
        /// U1 marshalling makes the bool a single byte in both directions, matching the attribute
        /// used on the getter and the setter.
        /// </summary>
        public unsafe Boolean SameSurface
            {
            [return:MarshalAs (UnmanagedType.U1)]
            get
                {
                return global::Module1.ivl ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native);
                }
            [param:MarshalAs (UnmanagedType.U1)]
            set
                {
                global::Module1.ivk ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native, value);
                }
            }
        /// <summary>
        /// Color1 and Color2 each convert through RgbFactorToManaged on read, so the returned
        /// struct is separate from the native state.
        /// </summary>
        public unsafe RgbFactor Color1
            {
            get
                {
                return Convert.RgbFactorToManaged (global::Module1.ivj ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native));
                }
            set
                {
                // Only the three channel values are sent, and the managed code does not clamp
                // them.
                global::Module1.ivi ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native, value.Red, value.Green, value.Blue);
                }
            }
        public unsafe RgbFactor Color2
            {
            get
                {
                return Convert.RgbFactorToManaged (global::Module1.ivh ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native));
                }
            set
                {
                global::Module1.ivg ((global::Bentley.DgnPlatform.LxoOcclusionProcedure*)this.m_native, value.Red, value.Green, value.Blue);
                }
            }
        }
    }

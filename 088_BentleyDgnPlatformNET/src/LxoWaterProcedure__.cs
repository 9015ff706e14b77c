/*
 * Exposes the scalar settings and one colour of a native water LXO procedure through the pointer
 * inherited from LxoProcedure. Every double property makes a direct native get or set call with no
 * caching or validation, so each read reflects the native state at that moment. The colour is
 * converted to RgbFactor on read and split into red, green and blue on write.
 */
using System;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
        using RgbFactor = Bentley.GeometryNET.RgbFactor;
    public partial class LxoWaterProcedure : LxoProcedure
        {
        /// <summary>
        /// Unchecked cast of the inherited pointer, so it is only meaningful when the native object
        /// is a water procedure.
        /// </summary>
        internal unsafe global::Bentley.DgnPlatform.LxoWaterProcedure* GetNativeLxoWaterProcedureP ()
            {
            return (global::Bentley.DgnPlatform.LxoWaterProcedure*)this.m_native;
            }
        /// <summary>
        /// RippleScale and RippleComplexity are separate native values, and setting one does not
        /// change the other.
        /// </summary>
        public unsafe Double RippleScale
            {
            get
                {
                return global::Module1.ixh ((global::Bentley.DgnPlatform.LxoWaterProcedure*)this.m_native);
                }
            set
                {
                global::Module1.ixg ((global::Bentley.DgnPlatform.LxoWaterProcedure*)this.m_native, value);
                }
            }
        public unsafe Double RippleComplexity
            {
            get
                {
                return global::Module1.ixf ((global::Bentley.DgnPlatform.LxoWaterProcedure*)this.m_native);
                }
            set
                {
                global::Module1.ixe ((global::Bentley.DgnPlatform.LxoWaterProcedure*)this.m_native, value);
                }
            }
        /// <summary>
        /// WaveScale and WaveComplexity follow the same pattern as the ripple pair, each with its
        /// own native getter and setter.
        /// </summary>
        public unsafe Double WaveScale
            {
            get
                {
                return global::Module1.ixd ((global::Bentley.DgnPlatform.LxoWaterProcedure*)this.m_native);
                }
            set
                {
                global::Module1.ixc ((global::Bentley.DgnPlatform.LxoWaterProcedure*)this.m_native, value);
                }
            }
        public unsafe Double WaveComplexity
            {
            get
                {
                return global::Module1.ixb ((global::Bentley.DgnPlatform.LxoWaterProcedure*)this.m_native);
                }
            set
                {
                global::Module1.ixa ((global::Bentley.DgnPlatform.LxoWaterProcedure*)this.m_native, value);
                }
            }
        /// <summary>
        /// WaveMinimum is passed through unchanged, and the managed code does not compare it with
        /// WaveScale.
        /// </summary>
        public unsafe Double WaveMinimum
            {
            get
                {
                return global::Module1.iwz ((global::Bentley.DgnPlatform.LxoWaterProcedure*)this.m_native);
                }
            set
                {
                global::Module1.iwy ((global::Bentley.DgnPlatform.LxoWaterProcedure*)this.m_native, value);
                }
            }
        /// <summary>
        /// RipplesPerWave is a double rather than an integer, so fractional values reach the native
        /// setter as-is.
        /// </summary>
        public unsafe Double RipplesPerWave
            {
            get
                {
                return global::Module1.iwx ((global::Bentley.DgnPlatform.LxoWaterProcedure*)this.m_native);
                }
            set
                {
                global::Module1.iww ((global::Bentley.DgnPlatform.LxoWaterProcedure*)this.m_native, value);
                }
            }
        /// <summary>
        /// Roughness is not clamped in managed code, so any double is forwarded.
        /// </summary>
        public unsafe Double Roughness
            {
            get
                {
                return global::Module1.iwv ((global::Bentley.DgnPlatform.LxoWaterProcedure*)this.m_native);
                }
            set
                {
                global::Module1.iwu ((global::Bentley.DgnPlatform.LxoWaterProcedure*)this.m_native, value);
                }
            }
        public unsafe RgbFactor WaterColor
            {
            get
                {
                return Convert.RgbFactorToManaged (global::Module1.iwt ((global::Bentley.DgnPlatform.LxoWaterProcedure*)this.m_native));
                }
            set
                {
                // Only the Red, Green and Blue fields of the RgbFactor are sent to the native
                // setter.
                global::Module1.iws ((global::Bentley.DgnPlatform.LxoWaterProcedure*)this.m_native, value.Red, value.Green, value.Blue);
                }
            }
        }
    }

/*
 * Wraps a native ripples procedure, exposing crest and trough alpha, value and color alongside
 * wavelength, phase, bias, gain and source count as properties that call native accessors on
 * m_native. Unlike most of the other procedure wrappers, there is no enum-typed property, so every
 * setting is a plain number or a color. Sources is an unsigned int, so it cannot be negative.
 * Color writes pass Red, Green and Blue separately, and reads rebuild an RgbFactor with
 * Convert.RgbFactorToManaged. Nothing is cached or range-checked on the managed side.
 */
using System;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Class for accessing ripple procedure for a linestyle.
    /// </summary>
    public partial class LxoRipplesProcedure : LxoProcedure
        {
        /// <summary>
        /// Reinterprets m_native as the native ripples type for internal callers, matching the
        /// inline cast in each property. Its use depends on m_native still addressing a live
        /// ripples procedure.
        /// </summary>
        internal unsafe DgnPlatform.LxoRipplesProcedure* GetNativeLxoRipplesProcedureP() {return (DgnPlatform.LxoRipplesProcedure*)m_native;}

        /// <summary>
        /// Crest alpha used.
        /// </summary>
        public unsafe double CrestAlpha {get{return  LxoRipplesProcedure_get_CrestAlpha ((DgnPlatform.LxoRipplesProcedure*)m_native);} set{LxoRipplesProcedure_set_CrestAlpha ((DgnPlatform.LxoRipplesProcedure*)m_native, value);}}

        /// <summary>
        /// Trough alpha used.
        /// </summary>
        public unsafe double TroughAlpha {get{return  LxoRipplesProcedure_get_TroughAlpha ((DgnPlatform.LxoRipplesProcedure*)m_native);} set{LxoRipplesProcedure_set_TroughAlpha ((DgnPlatform.LxoRipplesProcedure*)m_native, value);}}

        /// <summary>
        /// Wavelength of the ripples.
        /// </summary>
        public unsafe double Wavelength {get{return  LxoRipplesProcedure_get_Wavelength ((DgnPlatform.LxoRipplesProcedure*)m_native);} set{LxoRipplesProcedure_set_Wavelength ((DgnPlatform.LxoRipplesProcedure*)m_native, value);}}

        /// <summary>
        /// Phase of the ripples wave.
        /// </summary>
        public unsafe double Phase {get{return  LxoRipplesProcedure_get_Phase ((DgnPlatform.LxoRipplesProcedure*)m_native);} set{LxoRipplesProcedure_set_Phase ((DgnPlatform.LxoRipplesProcedure*)m_native, value);}}

        /// <summary>
        /// Bias value.
        /// </summary>
        public unsafe double Bias {get{return  LxoRipplesProcedure_get_Bias ((DgnPlatform.LxoRipplesProcedure*)m_native);} set{LxoRipplesProcedure_set_Bias ((DgnPlatform.LxoRipplesProcedure*)m_native, value);}}

        /// <summary>
        /// Gain value.
        /// </summary>
        public unsafe double Gain {get{return  LxoRipplesProcedure_get_Gain ((DgnPlatform.LxoRipplesProcedure*)m_native);} set{LxoRipplesProcedure_set_Gain ((DgnPlatform.LxoRipplesProcedure*)m_native, value);}}

        /// <summary>
        /// Number of ripple sources.
        /// </summary>
        public unsafe uint Sources {get{return  LxoRipplesProcedure_get_Sources ((DgnPlatform.LxoRipplesProcedure*)m_native);} set{LxoRipplesProcedure_set_Sources ((DgnPlatform.LxoRipplesProcedure*)m_native, value);}}

        /// <summary>
        /// Crest value used.
        /// </summary>
        public unsafe double CrestValue {get{return  LxoRipplesProcedure_get_CrestValue ((DgnPlatform.LxoRipplesProcedure*)m_native);} set{LxoRipplesProcedure_set_CrestValue ((DgnPlatform.LxoRipplesProcedure*)m_native, value);}}

        /// <summary>
        /// Trough value used.
        /// </summary>
        public unsafe double TroughValue {get{return  LxoRipplesProcedure_get_TroughValue ((DgnPlatform.LxoRipplesProcedure*)m_native);} set{LxoRipplesProcedure_set_TroughValue ((DgnPlatform.LxoRipplesProcedure*)m_native, value);}}

        /// <summary>
        /// Crest color used.
        /// </summary>
        public unsafe GeometryNET.RgbFactor CrestColor {get{return  Convert.RgbFactorToManaged (LxoRipplesProcedure_get_CrestColor ((DgnPlatform.LxoRipplesProcedure*)m_native));} set{LxoRipplesProcedure_set_CrestColor ((DgnPlatform.LxoRipplesProcedure*)m_native, value.Red, value.Green, value.Blue);}}

        /// <summary>
        /// Trough color used.
        /// </summary>
        public unsafe GeometryNET.RgbFactor TroughColor {get{return  Convert.RgbFactorToManaged (LxoRipplesProcedure_get_TroughColor ((DgnPlatform.LxoRipplesProcedure*)m_native));} set{LxoRipplesProcedure_set_TroughColor ((DgnPlatform.LxoRipplesProcedure*)m_native, value.Red, value.Green, value.Blue);}}
        };  // LxoRipplesProcedure
    }   // Bentley.DgnPlatformNET namespace

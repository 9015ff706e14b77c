/*
 * Exposes a native noise procedure's two alphas, two values and two colors, together with its
 * frequency, amplitude, bias and gain settings, as pass-through properties on m_native. No values
 * are kept or checked on the managed side, so each access is a native call. Frequencies is an
 * unsigned int here, so negative counts cannot be expressed and values above int.MaxValue are
 * passed as they are. Colors go out as Red, Green and Blue arguments and come back through
 * Convert.RgbFactorToManaged. NoiseType relies on a numeric cast, so the managed and native enum
 * members must share underlying values.
 */
using Bentley.Exceptions;
using System;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Class for accessing noise procedure for a LineStyle.
    /// </summary>
    public partial class LxoNoiseProcedure : LxoProcedure
        {
        /// <summary>
        /// Returns m_native cast to the native noise type, the same reinterpretation every property
        /// here uses. The result is valid only while the native object exists, and the cast itself
        /// does not confirm the object's real type.
        /// </summary>
        internal unsafe DgnPlatform.LxoNoiseProcedure* GetNativeLxoNoiseProcedureP() {return (DgnPlatform.LxoNoiseProcedure*)m_native;}

        /// <summary>
        /// First alpha value.
        /// </summary>
        public unsafe double Alpha1 {get{return  LxoNoiseProcedure_get_Alpha1 ((DgnPlatform.LxoNoiseProcedure*)m_native);} set{LxoNoiseProcedure_set_Alpha1 ((DgnPlatform.LxoNoiseProcedure*)m_native, value);}}

        /// <summary>
        /// Second alpha value.
        /// </summary>
        public unsafe double Alpha2 {get{return  LxoNoiseProcedure_get_Alpha2 ((DgnPlatform.LxoNoiseProcedure*)m_native);} set{LxoNoiseProcedure_set_Alpha2 ((DgnPlatform.LxoNoiseProcedure*)m_native, value);}}

        /// <summary>
        /// Number of frequencies.
        /// </summary>
        public unsafe uint Frequencies {get{return  LxoNoiseProcedure_get_Frequencies ((DgnPlatform.LxoNoiseProcedure*)m_native);} set{LxoNoiseProcedure_set_Frequencies ((DgnPlatform.LxoNoiseProcedure*)m_native, value);}}

        /// <summary>
        /// Frequency ratio.
        /// </summary>
        public unsafe double FrequencyRatio {get{return  LxoNoiseProcedure_get_FrequencyRatio ((DgnPlatform.LxoNoiseProcedure*)m_native);} set{LxoNoiseProcedure_set_FrequencyRatio ((DgnPlatform.LxoNoiseProcedure*)m_native, value);}}

        /// <summary>
        /// Amplitude ratio.
        /// </summary>
        public unsafe double AmplitudeRatio {get{return  LxoNoiseProcedure_get_AmplitudeRatio ((DgnPlatform.LxoNoiseProcedure*)m_native);} set{LxoNoiseProcedure_set_AmplitudeRatio ((DgnPlatform.LxoNoiseProcedure*)m_native, value);}}

        /// <summary>
        /// Bias value.
        /// </summary>
        public unsafe double Bias {get{return  LxoNoiseProcedure_get_Bias ((DgnPlatform.LxoNoiseProcedure*)m_native);} set{LxoNoiseProcedure_set_Bias ((DgnPlatform.LxoNoiseProcedure*)m_native, value);}}

        /// <summary>
        /// Gain value.
        /// </summary>
        public unsafe double Gain {get{return  LxoNoiseProcedure_get_Gain ((DgnPlatform.LxoNoiseProcedure*)m_native);} set{LxoNoiseProcedure_set_Gain ((DgnPlatform.LxoNoiseProcedure*)m_native, value);}}

        /// <summary>
        /// First value.
        /// </summary>
        public unsafe double Value1 {get{return  LxoNoiseProcedure_get_Value1 ((DgnPlatform.LxoNoiseProcedure*)m_native);} set{LxoNoiseProcedure_set_Value1 ((DgnPlatform.LxoNoiseProcedure*)m_native, value);}}

        /// <summary>
        /// Second value.
        /// </summary>
        public unsafe double Value2 {get{return  LxoNoiseProcedure_get_Value2 ((DgnPlatform.LxoNoiseProcedure*)m_native);} set{LxoNoiseProcedure_set_Value2 ((DgnPlatform.LxoNoiseProcedure*)m_native, value);}}

        /// <summary>
        /// First color.
        /// </summary>
        public unsafe GeometryNET.RgbFactor Color1 {get{return  Convert.RgbFactorToManaged (LxoNoiseProcedure_get_Color1 ((DgnPlatform.LxoNoiseProcedure*)m_native));} set{LxoNoiseProcedure_set_Color1 ((DgnPlatform.LxoNoiseProcedure*)m_native, value.Red, value.Green, value.Blue);}}

        /// <summary>
        /// Second color.
        /// </summary>
        public unsafe GeometryNET.RgbFactor Color2 {get{return  Convert.RgbFactorToManaged (LxoNoiseProcedure_get_Color2 ((DgnPlatform.LxoNoiseProcedure*)m_native));} set{LxoNoiseProcedure_set_Color2 ((DgnPlatform.LxoNoiseProcedure*)m_native, value.Red, value.Green, value.Blue);}}

        /// <summary>
        /// Noise type.
        /// </summary>
        public unsafe NoiseType NoiseType {get{return (NoiseType) LxoNoiseProcedure_get_NoiseType ((DgnPlatform.LxoNoiseProcedure*)m_native);} set{LxoNoiseProcedure_set_NoiseType ((DgnPlatform.LxoNoiseProcedure*)m_native, (DgnPlatform.LxoNoiseProcedure.NoiseType) value);}}
        };  // LxoNoiseProcedure
    }   // Bentley.DgnPlatformNET namespace

/*
 * Exposes the settings of a native cellular procedure as managed properties, and each one forwards
 * straight to its own native get or set function through the m_native pointer. Nothing is stored
 * on the managed side, so every read reflects the native object's current state and every write
 * takes effect at once, with no validation or clamping in between. Color properties read through
 * Convert.RgbFactorToManaged and write the Red, Green and Blue parts as three separate arguments.
 * CellularType is cast by number in both directions, so the managed and native enums must keep
 * matching underlying values.
 */
using System;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Class for accessing cellular noise procedure for a linestyle.
    /// </summary>
    public partial class LxoCellularProcedure : LxoProcedure
        {
        /// <summary>
        /// Gives callers inside the assembly the same typed pointer that each property builds
        /// inline, by reinterpreting m_native as a native cellular procedure. The cast does no
        /// checking, so it holds only while m_native points to a live object of that native type.
        /// Frequencies here is a signed int that reaches the native setter unchanged, so a value
        /// such as -1 is not rejected on the managed side.
        /// </summary>
        internal unsafe DgnPlatform.LxoCellularProcedure* GetNativeLxoCellularProcedureP() {return (DgnPlatform.LxoCellularProcedure*)m_native;}

        /// <summary>
        /// Alpha for cells.
        /// </summary>
        public unsafe double CellAlpha {get{return  LxoCellularProcedure_get_CellAlpha ((DgnPlatform.LxoCellularProcedure*)m_native);} set{LxoCellularProcedure_set_CellAlpha ((DgnPlatform.LxoCellularProcedure*)m_native, value);}}

        /// <summary>
        /// Alpha for filler area.
        /// </summary>
        public unsafe double FillerAlpha {get{return  LxoCellularProcedure_get_FillerAlpha ((DgnPlatform.LxoCellularProcedure*)m_native);} set{LxoCellularProcedure_set_FillerAlpha ((DgnPlatform.LxoCellularProcedure*)m_native, value);}}

        /// <summary>
        /// Bias value.
        /// </summary>
        public unsafe double Bias {get{return  LxoCellularProcedure_get_Bias ((DgnPlatform.LxoCellularProcedure*)m_native);} set{LxoCellularProcedure_set_Bias ((DgnPlatform.LxoCellularProcedure*)m_native, value);}}

        /// <summary>
        /// Gain value.
        /// </summary>
        public unsafe double Gain {get{return  LxoCellularProcedure_get_Gain ((DgnPlatform.LxoCellularProcedure*)m_native);} set{LxoCellularProcedure_set_Gain ((DgnPlatform.LxoCellularProcedure*)m_native, value);}}

        /// <summary>
        /// Width of cells.
        /// </summary>
        public unsafe double CellWidth {get{return  LxoCellularProcedure_get_CellWidth ((DgnPlatform.LxoCellularProcedure*)m_native);} set{LxoCellularProcedure_set_CellWidth ((DgnPlatform.LxoCellularProcedure*)m_native, value);}}

        /// <summary>
        /// Width of transition region.
        /// </summary>
        public unsafe double TransitionWidth {get{return  LxoCellularProcedure_get_TransitionWidth ((DgnPlatform.LxoCellularProcedure*)m_native);} set{LxoCellularProcedure_set_TransitionWidth ((DgnPlatform.LxoCellularProcedure*)m_native, value);}}

        /// <summary>
        /// Value of cells.
        /// </summary>
        public unsafe double CellValue {get{return  LxoCellularProcedure_get_CellValue ((DgnPlatform.LxoCellularProcedure*)m_native);} set{LxoCellularProcedure_set_CellValue ((DgnPlatform.LxoCellularProcedure*)m_native, value);}}

        /// <summary>
        /// Value of filler.
        /// </summary>
        public unsafe double FillerValue {get{return  LxoCellularProcedure_get_FillerValue ((DgnPlatform.LxoCellularProcedure*)m_native);} set{LxoCellularProcedure_set_FillerValue ((DgnPlatform.LxoCellularProcedure*)m_native, value);}}

        /// <summary>
        /// Number of frequencies.
        /// </summary>
        public unsafe int Frequencies {get{return  LxoCellularProcedure_get_Frequencies ((DgnPlatform.LxoCellularProcedure*)m_native);} set{LxoCellularProcedure_set_Frequencies ((DgnPlatform.LxoCellularProcedure*)m_native, value);}}

        /// <summary>
        /// Frequency ratio.
        /// </summary>
        public unsafe double FrequencyRatio {get{return  LxoCellularProcedure_get_FrequencyRatio ((DgnPlatform.LxoCellularProcedure*)m_native);} set{LxoCellularProcedure_set_FrequencyRatio ((DgnPlatform.LxoCellularProcedure*)m_native, value);}}

        /// <summary>
        /// Amplitude ratio.
        /// </summary>
        public unsafe double AmplitudeRatio {get{return  LxoCellularProcedure_get_AmplitudeRatio ((DgnPlatform.LxoCellularProcedure*)m_native);} set{LxoCellularProcedure_set_AmplitudeRatio ((DgnPlatform.LxoCellularProcedure*)m_native, value);}}

        /// <summary>
        /// Value variation.
        /// </summary>
        public unsafe double ValueVariation {get{return  LxoCellularProcedure_get_ValueVariation ((DgnPlatform.LxoCellularProcedure*)m_native);} set{LxoCellularProcedure_set_ValueVariation ((DgnPlatform.LxoCellularProcedure*)m_native, value);}}

        /// <summary>
        /// Hue variation.
        /// </summary>
        public unsafe double HueVariation {get{return  LxoCellularProcedure_get_HueVariation ((DgnPlatform.LxoCellularProcedure*)m_native);} set{LxoCellularProcedure_set_HueVariation ((DgnPlatform.LxoCellularProcedure*)m_native, value);}}

        /// <summary>
        /// Saturation variation.
        /// </summary>
        public unsafe double SaturationVariation {get{return  LxoCellularProcedure_get_SaturationVariation ((DgnPlatform.LxoCellularProcedure*)m_native);} set{LxoCellularProcedure_set_SaturationVariation ((DgnPlatform.LxoCellularProcedure*)m_native, value);}}

        /// <summary>
        /// Color of cells.
        /// </summary>
        public unsafe GeometryNET.RgbFactor CellColor {get{return  Convert.RgbFactorToManaged (LxoCellularProcedure_get_CellColor ((DgnPlatform.LxoCellularProcedure*)m_native));} set{LxoCellularProcedure_set_CellColor ((DgnPlatform.LxoCellularProcedure*)m_native, value.Red, value.Green, value.Blue);}}

        /// <summary>
        /// Color of filler.
        /// </summary>
        public unsafe GeometryNET.RgbFactor FillerColor {get{return  Convert.RgbFactorToManaged (LxoCellularProcedure_get_FillerColor ((DgnPlatform.LxoCellularProcedure*)m_native));} set{LxoCellularProcedure_set_FillerColor ((DgnPlatform.LxoCellularProcedure*)m_native, value.Red, value.Green, value.Blue);}}

        /// <summary>
        /// Type of cell procedure.
        /// </summary>
        public unsafe CellularType CellularType {get{return (CellularType) LxoCellularProcedure_get_CellularType ((DgnPlatform.LxoCellularProcedure*)m_native);} set{LxoCellularProcedure_set_CellularType ((DgnPlatform.LxoCellularProcedure*)m_native, (DgnPlatform.LxoCellularProcedure.CellularType) value);}}
        };  // LxoCellularProcedure
    }   // Bentley.DgnPlatformNET namespace

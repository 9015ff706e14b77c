using System;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Class for accessing wood procedure for a linestyle.
    /// </summary>
    public partial class LxoWoodProcedure : LxoProcedure
        {
        /// <summary>
        /// Returns m_native cast to the native wood procedure. Nothing checks the type, so the
        /// wrapper must have been created around a native wood object. The Ring settings apply to
        /// the ring lines and the Filler settings apply to the areas between the rings. RingScale,
        /// WaveScale, Waviness, Graininess and GrainScale are separate native fields, and each
        /// setter writes only its own field. This class has no pattern-type enum, so every setting
        /// is a double or a color. All access goes straight through to the native object, with no
        /// caching and no range enforcement; a scale of zero, for example, is passed through
        /// unchanged. Colors are sent as Red, Green and Blue components and read back through
        /// Convert.RgbFactorToManaged.
        /// </summary>
        internal unsafe DgnPlatform.LxoWoodProcedure* GetNativeLxoWoodProcedureP() {return (DgnPlatform.LxoWoodProcedure*)m_native;}

        /// <summary>
        /// Alpha used for rings.
        /// </summary>
        public unsafe double RingAlpha {get{return  LxoWoodProcedure_get_RingAlpha ((DgnPlatform.LxoWoodProcedure*)m_native);} set{LxoWoodProcedure_set_RingAlpha ((DgnPlatform.LxoWoodProcedure*)m_native, value);}}

        /// <summary>
        /// Alpha used for filler.
        /// </summary>
        public unsafe double FillerAlpha {get{return  LxoWoodProcedure_get_FillerAlpha ((DgnPlatform.LxoWoodProcedure*)m_native);} set{LxoWoodProcedure_set_FillerAlpha ((DgnPlatform.LxoWoodProcedure*)m_native, value);}}

        /// <summary>
        /// Bias value.
        /// </summary>
        public unsafe double Bias {get{return  LxoWoodProcedure_get_Bias ((DgnPlatform.LxoWoodProcedure*)m_native);} set{LxoWoodProcedure_set_Bias ((DgnPlatform.LxoWoodProcedure*)m_native, value);}}

        /// <summary>
        /// Gain value.
        /// </summary>
        public unsafe double Gain {get{return  LxoWoodProcedure_get_Gain ((DgnPlatform.LxoWoodProcedure*)m_native);} set{LxoWoodProcedure_set_Gain ((DgnPlatform.LxoWoodProcedure*)m_native, value);}}

        /// <summary>
        /// Scaling of the wood rings effect.
        /// </summary>
        public unsafe double RingScale {get{return  LxoWoodProcedure_get_RingScale ((DgnPlatform.LxoWoodProcedure*)m_native);} set{LxoWoodProcedure_set_RingScale ((DgnPlatform.LxoWoodProcedure*)m_native, value);}}

        /// <summary>
        /// Scaling of wave.
        /// </summary>
        public unsafe double WaveScale {get{return  LxoWoodProcedure_get_WaveScale ((DgnPlatform.LxoWoodProcedure*)m_native);} set{LxoWoodProcedure_set_WaveScale ((DgnPlatform.LxoWoodProcedure*)m_native, value);}}

        /// <summary>
        /// Magnitude of the wavy effect near the central part of the rings.
        /// </summary>
        public unsafe double Waviness {get{return  LxoWoodProcedure_get_Waviness ((DgnPlatform.LxoWoodProcedure*)m_native);} set{LxoWoodProcedure_set_Waviness ((DgnPlatform.LxoWoodProcedure*)m_native, value);}}

        /// <summary>
        /// Magnitude of the grainy effect in the rings.
        /// </summary>
        public unsafe double Graininess {get{return  LxoWoodProcedure_get_Graininess ((DgnPlatform.LxoWoodProcedure*)m_native);} set{LxoWoodProcedure_set_Graininess ((DgnPlatform.LxoWoodProcedure*)m_native, value);}}

        /// <summary>
        /// Scale for the grainy effect.
        /// </summary>
        public unsafe double GrainScale {get{return  LxoWoodProcedure_get_GrainScale ((DgnPlatform.LxoWoodProcedure*)m_native);} set{LxoWoodProcedure_set_GrainScale ((DgnPlatform.LxoWoodProcedure*)m_native, value);}}

        /// <summary>
        /// Value for the rings lines.
        /// </summary>
        public unsafe double RingValue {get{return  LxoWoodProcedure_get_RingValue ((DgnPlatform.LxoWoodProcedure*)m_native);} set{LxoWoodProcedure_set_RingValue ((DgnPlatform.LxoWoodProcedure*)m_native, value);}}

        /// <summary>
        /// Value for the filler areas.
        /// </summary>
        public unsafe double FillerValue {get{return  LxoWoodProcedure_get_FillerValue ((DgnPlatform.LxoWoodProcedure*)m_native);} set{LxoWoodProcedure_set_FillerValue ((DgnPlatform.LxoWoodProcedure*)m_native, value);}}

        /// <summary>
        /// Color for the rings.
        /// </summary>
        public unsafe GeometryNET.RgbFactor RingColor {get{return  Convert.RgbFactorToManaged (LxoWoodProcedure_get_RingColor ((DgnPlatform.LxoWoodProcedure*)m_native));} set{LxoWoodProcedure_set_RingColor ((DgnPlatform.LxoWoodProcedure*)m_native, value.Red, value.Green, value.Blue);}}

        /// <summary>
        /// Color for the filler.
        /// </summary>
        public unsafe GeometryNET.RgbFactor FillerColor {get{return  Convert.RgbFactorToManaged (LxoWoodProcedure_get_FillerColor ((DgnPlatform.LxoWoodProcedure*)m_native));} set{LxoWoodProcedure_set_FillerColor ((DgnPlatform.LxoWoodProcedure*)m_native, value.Red, value.Green, value.Blue);}}
        };  // LxoWoodProcedure
    }   // Bentley.DgnPlatformNET namespace

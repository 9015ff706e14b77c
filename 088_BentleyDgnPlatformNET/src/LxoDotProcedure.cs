using System;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Class for accessing dot procedure for a LineStyle.
    /// </summary>
    public partial class LxoDotProcedure : LxoProcedure
        {
        /// <summary>
        /// Returns m_native cast to the native dot procedure. The cast is unchecked and is only
        /// valid when the wrapped object is a native dot procedure. The Dot settings describe the
        /// dots themselves and the Filler settings describe the area around them. Every getter and
        /// setter reads or writes the native object directly, with no managed copy and no clamping
        /// of widths, alphas or values. Colors travel as separate Red, Green and Blue components.
        /// DotType is converted by a plain numeric cast, so the managed enum must mirror the native
        /// numbering exactly.
        /// </summary>
        internal unsafe DgnPlatform.LxoDotProcedure* GetNativeLxoDotProcedureP() {return (DgnPlatform.LxoDotProcedure*)m_native;}

        /// <summary>
        /// Alpha of dots.
        /// </summary>
        public unsafe double DotAlpha {get{return  LxoDotProcedure_get_DotAlpha ((DgnPlatform.LxoDotProcedure*)m_native);} set{LxoDotProcedure_set_DotAlpha ((DgnPlatform.LxoDotProcedure*)m_native, value);}}

        /// <summary>
        /// Alpha of filler area.
        /// </summary>
        public unsafe double FillerAlpha {get{return  LxoDotProcedure_get_FillerAlpha ((DgnPlatform.LxoDotProcedure*)m_native);} set{LxoDotProcedure_set_FillerAlpha ((DgnPlatform.LxoDotProcedure*)m_native, value);}}

        /// <summary>
        /// Bias value.
        /// </summary>
        public unsafe double Bias {get{return  LxoDotProcedure_get_Bias ((DgnPlatform.LxoDotProcedure*)m_native);} set{LxoDotProcedure_set_Bias ((DgnPlatform.LxoDotProcedure*)m_native, value);}}

        /// <summary>
        /// Gain value.
        /// </summary>
        public unsafe double Gain {get{return  LxoDotProcedure_get_Gain ((DgnPlatform.LxoDotProcedure*)m_native);} set{LxoDotProcedure_set_Gain ((DgnPlatform.LxoDotProcedure*)m_native, value);}}

        /// <summary>
        /// Width of dots.
        /// </summary>
        public unsafe double DotWidth {get{return  LxoDotProcedure_get_DotWidth ((DgnPlatform.LxoDotProcedure*)m_native);} set{LxoDotProcedure_set_DotWidth ((DgnPlatform.LxoDotProcedure*)m_native, value);}}

        /// <summary>
        /// Width of transition region.
        /// </summary>
        public unsafe double TransitionWidth {get{return  LxoDotProcedure_get_TransitionWidth ((DgnPlatform.LxoDotProcedure*)m_native);} set{LxoDotProcedure_set_TransitionWidth ((DgnPlatform.LxoDotProcedure*)m_native, value);}}

        /// <summary>
        /// Value of dots.
        /// </summary>
        public unsafe double DotValue {get{return  LxoDotProcedure_get_DotValue ((DgnPlatform.LxoDotProcedure*)m_native);} set{LxoDotProcedure_set_DotValue ((DgnPlatform.LxoDotProcedure*)m_native, value);}}

        /// <summary>
        /// Value of filler.
        /// </summary>
        public unsafe double FillerValue {get{return  LxoDotProcedure_get_FillerValue ((DgnPlatform.LxoDotProcedure*)m_native);} set{LxoDotProcedure_set_FillerValue ((DgnPlatform.LxoDotProcedure*)m_native, value);}}

        /// <summary>
        /// Color of dots.
        /// </summary>
        public unsafe GeometryNET.RgbFactor DotColor {get{return  Convert.RgbFactorToManaged (LxoDotProcedure_get_DotColor ((DgnPlatform.LxoDotProcedure*)m_native));} set{LxoDotProcedure_set_DotColor ((DgnPlatform.LxoDotProcedure*)m_native, value.Red, value.Green, value.Blue);}}

        /// <summary>
        /// Color of filler.
        /// </summary>
        public unsafe GeometryNET.RgbFactor FillerColor {get{return  Convert.RgbFactorToManaged (LxoDotProcedure_get_FillerColor ((DgnPlatform.LxoDotProcedure*)m_native));} set{LxoDotProcedure_set_FillerColor ((DgnPlatform.LxoDotProcedure*)m_native, value.Red, value.Green, value.Blue);}}

        /// <summary>
        /// Type of dot.
        /// </summary>
        public unsafe DotType DotType {get{return (DotType) LxoDotProcedure_get_DotType ((DgnPlatform.LxoDotProcedure*)m_native);} set{LxoDotProcedure_set_DotType ((DgnPlatform.LxoDotProcedure*)m_native, (DgnPlatform.LxoDotProcedure.DotType) value);}}
        };  // LxoDotProcedure
    }   // Bentley.DgnPlatformNET namespace

using System;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Class for accessing weave procedure for a linestyle.
    /// </summary>
    public partial class LxoWeaveProcedure : LxoProcedure
        {
        /// <summary>
        /// Returns m_native cast to the native weave procedure. The cast is unchecked and only
        /// valid for a native weave object. The Yarn settings describe the threads and the Gap
        /// settings describe the space between them. Roundness and YarnWidth are written as given,
        /// with no limits applied here. Each accessor reads or writes the native object on every
        /// call and keeps no managed state. This class has no type enum. Colors cross the boundary
        /// as three components.
        /// </summary>
        internal unsafe DgnPlatform.LxoWeaveProcedure* GetNativeLxoWeaveProcedureP() {return (DgnPlatform.LxoWeaveProcedure*)m_native;}

        /// <summary>
        /// Alpha of yarn.
        /// </summary>
        public unsafe double YarnAlpha {get{return  LxoWeaveProcedure_get_YarnAlpha ((DgnPlatform.LxoWeaveProcedure*)m_native);} set{LxoWeaveProcedure_set_YarnAlpha ((DgnPlatform.LxoWeaveProcedure*)m_native, value);}}

        /// <summary>
        /// Alpha of gap area.
        /// </summary>
        public unsafe double GapAlpha {get{return  LxoWeaveProcedure_get_GapAlpha ((DgnPlatform.LxoWeaveProcedure*)m_native);} set{LxoWeaveProcedure_set_GapAlpha ((DgnPlatform.LxoWeaveProcedure*)m_native, value);}}

        /// <summary>
        /// Bias value.
        /// </summary>
        public unsafe double Bias {get{return  LxoWeaveProcedure_get_Bias ((DgnPlatform.LxoWeaveProcedure*)m_native);} set{LxoWeaveProcedure_set_Bias ((DgnPlatform.LxoWeaveProcedure*)m_native, value);}}

        /// <summary>
        /// Gain value.
        /// </summary>
        public unsafe double Gain {get{return  LxoWeaveProcedure_get_Gain ((DgnPlatform.LxoWeaveProcedure*)m_native);} set{LxoWeaveProcedure_set_Gain ((DgnPlatform.LxoWeaveProcedure*)m_native, value);}}

        /// <summary>
        /// Width of the yarn.
        /// </summary>
        public unsafe double YarnWidth {get{return  LxoWeaveProcedure_get_YarnWidth ((DgnPlatform.LxoWeaveProcedure*)m_native);} set{LxoWeaveProcedure_set_YarnWidth ((DgnPlatform.LxoWeaveProcedure*)m_native, value);}}

        /// <summary>
        /// Variable to create rounded or curved yarn.
        /// </summary>
        public unsafe double Roundness {get{return  LxoWeaveProcedure_get_Roundness ((DgnPlatform.LxoWeaveProcedure*)m_native);} set{LxoWeaveProcedure_set_Roundness ((DgnPlatform.LxoWeaveProcedure*)m_native, value);}}

        /// <summary>
        /// Value for the yarn.
        /// </summary>
        public unsafe double YarnValue {get{return  LxoWeaveProcedure_get_YarnValue ((DgnPlatform.LxoWeaveProcedure*)m_native);} set{LxoWeaveProcedure_set_YarnValue ((DgnPlatform.LxoWeaveProcedure*)m_native, value);}}

        /// <summary>
        /// Value for the gap.
        /// </summary>
        public unsafe double GapValue {get{return  LxoWeaveProcedure_get_GapValue ((DgnPlatform.LxoWeaveProcedure*)m_native);} set{LxoWeaveProcedure_set_GapValue ((DgnPlatform.LxoWeaveProcedure*)m_native, value);}}

        /// <summary>
        /// Color for the yarn.
        /// </summary>
        public unsafe GeometryNET.RgbFactor YarnColor {get{return  Convert.RgbFactorToManaged (LxoWeaveProcedure_get_YarnColor ((DgnPlatform.LxoWeaveProcedure*)m_native));} set{LxoWeaveProcedure_set_YarnColor ((DgnPlatform.LxoWeaveProcedure*)m_native, value.Red, value.Green, value.Blue);}}

        /// <summary>
        /// Color for gap.
        /// </summary>
        public unsafe GeometryNET.RgbFactor GapColor {get{return  Convert.RgbFactorToManaged (LxoWeaveProcedure_get_GapColor ((DgnPlatform.LxoWeaveProcedure*)m_native));} set{LxoWeaveProcedure_set_GapColor ((DgnPlatform.LxoWeaveProcedure*)m_native, value.Red, value.Green, value.Blue);}}
        };  // LxoWeaveProcedure
    }   // Bentley.DgnPlatformNET namespace

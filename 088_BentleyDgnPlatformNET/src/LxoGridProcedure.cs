/*
 * Maps a native grid procedure's line and filler settings onto managed properties that hold no
 * state of their own. Every get and set goes directly to the matching native function with
 * m_native, so two reads in a row can differ if native code changes the object in between. Colors
 * cross the boundary as three separate channel values on write and through
 * Convert.RgbFactorToManaged on read. GridType is cast numerically between the managed enum and
 * DgnPlatform.LxoGridProcedure.GridType, so both enums must keep the same underlying values for
 * each member.
 */
using System;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Class for accessing grid procedure for a LineStyle.
    /// </summary>
    public partial class LxoGridProcedure : LxoProcedure
        {
        /// <summary>
        /// Supplies the typed native grid pointer to code within the assembly by casting m_native,
        /// exactly as the properties do. The pointer is only as valid as m_native, and nothing here
        /// checks that it refers to a grid procedure.
        /// </summary>
        internal unsafe DgnPlatform.LxoGridProcedure* GetNativeLxoGridProcedureP() {return (DgnPlatform.LxoGridProcedure*)m_native;}

        /// <summary>
        /// Alpha of lines.
        /// </summary>
        public unsafe double LineAlpha {get{return  LxoGridProcedure_get_LineAlpha ((DgnPlatform.LxoGridProcedure*)m_native);} set{LxoGridProcedure_set_LineAlpha ((DgnPlatform.LxoGridProcedure*)m_native, value);}}

        /// <summary>
        /// Alpha of filler area.
        /// </summary>
        public unsafe double FillerAlpha {get{return  LxoGridProcedure_get_FillerAlpha ((DgnPlatform.LxoGridProcedure*)m_native);} set{LxoGridProcedure_set_FillerAlpha ((DgnPlatform.LxoGridProcedure*)m_native, value);}}

        /// <summary>
        /// Bias value.
        /// </summary>
        public unsafe double Bias {get{return  LxoGridProcedure_get_Bias ((DgnPlatform.LxoGridProcedure*)m_native);} set{LxoGridProcedure_set_Bias ((DgnPlatform.LxoGridProcedure*)m_native, value);}}

        /// <summary>
        /// Gain value.
        /// </summary>
        public unsafe double Gain {get{return  LxoGridProcedure_get_Gain ((DgnPlatform.LxoGridProcedure*)m_native);} set{LxoGridProcedure_set_Gain ((DgnPlatform.LxoGridProcedure*)m_native, value);}}

        /// <summary>
        /// Width of lines.
        /// </summary>
        public unsafe double LineWidth {get{return  LxoGridProcedure_get_LineWidth ((DgnPlatform.LxoGridProcedure*)m_native);} set{LxoGridProcedure_set_LineWidth ((DgnPlatform.LxoGridProcedure*)m_native, value);}}

        /// <summary>
        /// Width of transition region.
        /// </summary>
        public unsafe double TransitionWidth {get{return  LxoGridProcedure_get_TransitionWidth ((DgnPlatform.LxoGridProcedure*)m_native);} set{LxoGridProcedure_set_TransitionWidth ((DgnPlatform.LxoGridProcedure*)m_native, value);}}

        /// <summary>
        /// Value of lines.
        /// </summary>
        public unsafe double LineValue {get{return  LxoGridProcedure_get_LineValue ((DgnPlatform.LxoGridProcedure*)m_native);} set{LxoGridProcedure_set_LineValue ((DgnPlatform.LxoGridProcedure*)m_native, value);}}

        /// <summary>
        /// Value of filler.
        /// </summary>
        public unsafe double FillerValue {get{return  LxoGridProcedure_get_FillerValue ((DgnPlatform.LxoGridProcedure*)m_native);} set{LxoGridProcedure_set_FillerValue ((DgnPlatform.LxoGridProcedure*)m_native, value);}}

        /// <summary>
        /// Color of lines.
        /// </summary>
        public unsafe GeometryNET.RgbFactor LineColor {get{return  Convert.RgbFactorToManaged (LxoGridProcedure_get_LineColor ((DgnPlatform.LxoGridProcedure*)m_native));} set{LxoGridProcedure_set_LineColor ((DgnPlatform.LxoGridProcedure*)m_native, value.Red, value.Green, value.Blue);}}

        /// <summary>
        /// Color of filler.
        /// </summary>
        public unsafe GeometryNET.RgbFactor FillerColor {get{return  Convert.RgbFactorToManaged (LxoGridProcedure_get_FillerColor ((DgnPlatform.LxoGridProcedure*)m_native));} set{LxoGridProcedure_set_FillerColor ((DgnPlatform.LxoGridProcedure*)m_native, value.Red, value.Green, value.Blue);}}

        /// <summary>
        /// Type of grid.
        /// </summary>
        public unsafe GridType GridType {get{return (GridType) LxoGridProcedure_get_GridType ((DgnPlatform.LxoGridProcedure*)m_native);} set{LxoGridProcedure_set_GridType ((DgnPlatform.LxoGridProcedure*)m_native, (DgnPlatform.LxoGridProcedure.GridType) value);}}
        };  // LxoGridProcedure
    }   // Bentley.DgnPlatformNET namespace

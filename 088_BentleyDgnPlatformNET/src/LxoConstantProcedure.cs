/*
 * Exposes a native constant procedure's Value and Color, forwarding every read and write through
 * m_native. Color is passed as separate Red, Green and Blue parts on write and built by
 * Convert.RgbFactorToManaged on read.
 */
using System;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Class for accessing constant procedure for a linestyle.
    /// </summary>
    public partial class LxoConstantProcedure : LxoProcedure
        {
        /// <summary>
        /// Reinterprets m_native as the native constant type without any check.
        /// </summary>
        internal unsafe DgnPlatform.LxoConstantProcedure* GetNativeLxoConstantProcedureP() {return (DgnPlatform.LxoConstantProcedure*)m_native;}

        /// <summary>
        /// Value.
        /// </summary>
        public unsafe double Value {get{return  LxoConstantProcedure_get_Value ((DgnPlatform.LxoConstantProcedure*)m_native);} set{LxoConstantProcedure_set_Value ((DgnPlatform.LxoConstantProcedure*)m_native, value);}}

        /// <summary>
        /// Color.
        /// </summary>
        public unsafe GeometryNET.RgbFactor Color {get{return  Convert.RgbFactorToManaged (LxoConstantProcedure_get_Color ((DgnPlatform.LxoConstantProcedure*)m_native));} set{LxoConstantProcedure_set_Color ((DgnPlatform.LxoConstantProcedure*)m_native, value.Red, value.Green, value.Blue);}}
        };  // LxoConstantProcedure
    }   // Bentley.DgnPlatformNET namespace

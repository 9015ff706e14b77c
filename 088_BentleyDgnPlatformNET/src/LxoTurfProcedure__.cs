/*
 * Gives a native turf LXO procedure two colour properties over the pointer inherited from
 * LxoProcedure. Reads convert the native colour to RgbFactor. Writes pass the red, green and blue
 * components separately.
 */
using System;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
        using RgbFactor = Bentley.GeometryNET.RgbFactor;
    public partial class LxoTurfProcedure : LxoProcedure
        {
        /// <summary>
        /// Reinterprets the base pointer as the turf type without a check, so it relies on the
        /// native object being a turf procedure.
        /// </summary>
        internal unsafe global::Bentley.DgnPlatform.LxoTurfProcedure* GetNativeLxoTurfProcedureP ()
            {
            return (global::Bentley.DgnPlatform.LxoTurfProcedure*)this.m_native;
            }
        public unsafe RgbFactor TurfColor
            {
            get
                {
                return Convert.RgbFactorToManaged (global::Module1.ixl ((global::Bentley.DgnPlatform.LxoTurfProcedure*)this.m_native));
                }
            set
                {
                global::Module1.ixk ((global::Bentley.DgnPlatform.LxoTurfProcedure*)this.m_native, value.Red, value.Green, value.Blue);
                }
            }
        /// <summary>
        /// Each read returns a newly converted value, so changing the result does not update the
        /// procedure until it is assigned back.
        /// </summary>
        public unsafe RgbFactor ContrastColor
            {
            get
                {
                return Convert.RgbFactorToManaged (global::Module1.ixj ((global::Bentley.DgnPlatform.LxoTurfProcedure*)this.m_native));
                }
            set
                {
                global::Module1.ixi ((global::Bentley.DgnPlatform.LxoTurfProcedure*)this.m_native, value.Red, value.Green, value.Blue);
                }
            }
        }
    }

/*
 * Gives a native waves LXO procedure two colour properties over the pointer inherited from
 * LxoProcedure. Reads convert the native colour to RgbFactor. Writes pass red, green and blue
 * separately.
 */
using System;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
        using RgbFactor = Bentley.GeometryNET.RgbFactor;
    public partial class LxoWavesProcedure : LxoProcedure
        {
        /// <summary>
        /// Casts the base pointer to the waves type without a check, so it relies on the native
        /// object being a waves procedure.
        /// </summary>
        internal unsafe global::Bentley.DgnPlatform.LxoWavesProcedure* GetNativeLxoWavesProcedureP ()
            {
            return (global::Bentley.DgnPlatform.LxoWavesProcedure*)this.m_native;
            }
        public unsafe RgbFactor WavesColor
            {
            get
                {
                return Convert.RgbFactorToManaged (global::Module1.iwr ((global::Bentley.DgnPlatform.LxoWavesProcedure*)this.m_native));
                }
            set
                {
                global::Module1.iwq ((global::Bentley.DgnPlatform.LxoWavesProcedure*)this.m_native, value.Red, value.Green, value.Blue);
                }
            }
        /// <summary>
        /// Each read returns a newly converted RgbFactor, so changing it has no effect until it is
        /// assigned back.
        /// </summary>
        public unsafe RgbFactor ContrastColor
            {
            get
                {
                return Convert.RgbFactorToManaged (global::Module1.iwp ((global::Bentley.DgnPlatform.LxoWavesProcedure*)this.m_native));
                }
            set
                {
                global::Module1.iwo ((global::Bentley.DgnPlatform.LxoWavesProcedure*)this.m_native, value.Red, value.Green, value.Blue);
                }
            }
        }
    }

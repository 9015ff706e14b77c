/*
 * Wraps a native LxoFlameProcedure and exposes its flame shape, motion and color settings. Each
 * accessor casts the inherited m_native pointer to the native flame type and calls its own Module1
 * entry point, so the wrapper stores nothing itself. Five settings are plain doubles passed
 * through unchanged. The color is rebuilt as an RgbFactor on read and split into three channels on
 * write.
 */
using System;

using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.ECObjects.Schema;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Procedural texture element description.
    /// </summary>
    public partial class LxoFlameProcedure : LxoProcedure
        {
        /// <summary>
        /// The cast does no type check, so m_native must hold a native LxoFlameProcedure for these
        /// members to be valid.
        /// </summary>
        internal unsafe Bentley.DgnPlatform.LxoFlameProcedure* GetNativeLxoFlameProcedureP ()
            {
            return (Bentley.DgnPlatform.LxoFlameProcedure*)m_native;
            }

        //  PROPERTIES

        /// <summary>
        /// Flame height.
        /// </summary>
        public unsafe double FlameHeight
            {
            get
                {
                // Reads from native memory on every call rather than from a cached copy.
                return Module1.izp ((Bentley.DgnPlatform.LxoFlameProcedure*)m_native);
                }

            set
                {
                // Any double is forwarded as is; zero, negative and NaN values are not filtered in
                // managed code.
                Module1.izo ((Bentley.DgnPlatform.LxoFlameProcedure*)m_native, value);
                }
            }//FlameHeight


        /// <summary>
        /// Flame width.
        /// </summary>
        public unsafe double FlameWidth
            {
            get
                {
                return Module1.izn ((Bentley.DgnPlatform.LxoFlameProcedure*)m_native);
                }

            set
                {
                Module1.izm ((Bentley.DgnPlatform.LxoFlameProcedure*)m_native, value);
                }
            }//FlameWidth


        public unsafe double Turbulence
            {
            get
                {
                // Like the other getters, the native value is returned unchanged.
                return Module1.izl ((Bentley.DgnPlatform.LxoFlameProcedure*)m_native);
                }

            set
                {
                // No bounds are applied before the value is handed to the native setter.
                Module1.izk ((Bentley.DgnPlatform.LxoFlameProcedure*)m_native, value);
                }
            }//Turbulence


        public unsafe double Complexity
            {
            get
                {
                return Module1.izj ((Bentley.DgnPlatform.LxoFlameProcedure*)m_native);
                }

            set
                {
                Module1.izi ((Bentley.DgnPlatform.LxoFlameProcedure*)m_native, value);
                }
            }//Complexity


        /// <summary>
        /// Flicker speed.
        /// </summary>
        public unsafe double FlickerSpeed
            {
            get
                {
                return Module1.izh ((Bentley.DgnPlatform.LxoFlameProcedure*)m_native);
                }

            set
                {
                Module1.izg ((Bentley.DgnPlatform.LxoFlameProcedure*)m_native, value);
                }
            }//FlickerSpeed


        public unsafe Bentley.GeometryNET.RgbFactor Color
            {
            get
                {
                // To change one channel, read Color, adjust it and assign the whole RgbFactor
                // back.
                return Convert.RgbFactorToManaged (Module1.izf ((Bentley.DgnPlatform.LxoFlameProcedure*)m_native));
                }

            set
                {
                // The setter passes Red, Green and Blue as separate arguments, so all three
                // channels are written together.
                Module1.ize ((Bentley.DgnPlatform.LxoFlameProcedure*)m_native, value.Red, value.Green, value.Blue);
                }
            }//Color

    }//LxoFlameProcedure
}

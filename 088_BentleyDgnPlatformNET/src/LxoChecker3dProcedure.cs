/*
 * Wraps a native LxoChecker3dProcedure, exposing one density setting and two colors. Each accessor
 * casts the inherited m_native pointer to the native checker type and calls its own Module1 entry
 * point, so values live only on the native side. Colors are rebuilt as RgbFactor when read and
 * split into three channels when written.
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
    public partial class LxoChecker3dProcedure : LxoProcedure
        {
        internal unsafe Bentley.DgnPlatform.LxoChecker3dProcedure* GetNativeLxoChecker3dProcedureP ()
            {
            // The cast is unchecked; it is valid only when m_native points at a native
            // LxoChecker3dProcedure.
            return (Bentley.DgnPlatform.LxoChecker3dProcedure*)m_native;
            }

        //  PROPERTIES

        public unsafe double ChecksPerMeter
            {
            get
                {
                return Module1.jah ((Bentley.DgnPlatform.LxoChecker3dProcedure*)m_native);
                }

            set
                {
                // Any double is forwarded, including zero or a negative value, since no check is
                // made here.
                Module1.jag ((Bentley.DgnPlatform.LxoChecker3dProcedure*)m_native, value);
                }
            }//ChecksPerMeter


        public unsafe Bentley.GeometryNET.RgbFactor Color1
            {
            get
                {
                // To change one channel, read Color1, adjust it and assign the whole RgbFactor
                // back.
                return Convert.RgbFactorToManaged (Module1.jaf ((Bentley.DgnPlatform.LxoChecker3dProcedure*)m_native));
                }

            set
                {
                // Red, Green and Blue are passed separately, so all three channels are written
                // together.
                Module1.jae ((Bentley.DgnPlatform.LxoChecker3dProcedure*)m_native, value.Red, value.Green, value.Blue);
                }
            }//Color1


        public unsafe Bentley.GeometryNET.RgbFactor Color2
            {
            get
                {
                return Convert.RgbFactorToManaged (Module1.jad ((Bentley.DgnPlatform.LxoChecker3dProcedure*)m_native));
                }

            set
                {
                // Same channel split as Color1, applied to the second color.
                Module1.jac ((Bentley.DgnPlatform.LxoChecker3dProcedure*)m_native, value.Red, value.Green, value.Blue);
                }
            }//Color2

    }//LxoChecker3dProcedure
}

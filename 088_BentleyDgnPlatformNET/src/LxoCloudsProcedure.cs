/*
 * Wraps a native LxoCloudsProcedure so its cloud texture settings can be read and written from
 * managed code. Every accessor reinterprets the inherited m_native pointer as the native clouds
 * type and forwards to its own Module1 entry point, so the wrapper keeps no copy of any value. The
 * CloudsOnly flag is marshaled as a single byte, and the two colors cross as an RgbFactor on read
 * and three channel doubles on write.
 */
using System;
using System.Runtime.InteropServices;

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
    public partial class LxoCloudsProcedure : LxoProcedure
        {
        /// <summary>
        /// Returns m_native retyped without any check, so it must already point at a native
        /// LxoCloudsProcedure.
        /// </summary>
        internal unsafe Bentley.DgnPlatform.LxoCloudsProcedure* GetNativeLxoCloudsProcedureP ()
            {
            return (Bentley.DgnPlatform.LxoCloudsProcedure*)m_native;
            }

        //  PROPERTIES

        public unsafe double Thickness
            {
            get
                {
                return Module1.jab ((Bentley.DgnPlatform.LxoCloudsProcedure*)m_native);
                }

            set
                {
                // No range check is applied in managed code, so any double reaches the native
                // setter.
                Module1.jaa ((Bentley.DgnPlatform.LxoCloudsProcedure*)m_native, value);
                }
            }//Thickness


        public unsafe double Complexity
            {
            get
                {
                return Module1.izz ((Bentley.DgnPlatform.LxoCloudsProcedure*)m_native);
                }

            set
                {
                Module1.izy ((Bentley.DgnPlatform.LxoCloudsProcedure*)m_native, value);
                }
            }//Complexity


        public unsafe double Noise
            {
            get
                {
                return Module1.izx ((Bentley.DgnPlatform.LxoCloudsProcedure*)m_native);
                }

            set
                {
                Module1.izw ((Bentley.DgnPlatform.LxoCloudsProcedure*)m_native, value);
                }
            }//Noise


        public unsafe bool CloudsOnly
            {
            // The return value is marshaled as one unsigned byte to match a one-byte native bool.
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return Module1.izv ((Bentley.DgnPlatform.LxoCloudsProcedure*)m_native);
                }

            // The incoming value uses the same one-byte marshaling, keeping the setter consistent
            // with the getter.
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                Module1.izu ((Bentley.DgnPlatform.LxoCloudsProcedure*)m_native, value);
                }
            }//CloudsOnly


        public unsafe Bentley.GeometryNET.RgbFactor CloudColor
            {
            get
                {
                // The managed color is built from the native result by Convert.RgbFactorToManaged;
                // change a channel by reading, adjusting and assigning the whole value back.
                return Convert.RgbFactorToManaged (Module1.izt ((Bentley.DgnPlatform.LxoCloudsProcedure*)m_native));
                }

            set
                {
                // The RgbFactor is split into Red, Green and Blue arguments, so every write sets
                // all three channels.
                Module1.izs ((Bentley.DgnPlatform.LxoCloudsProcedure*)m_native, value.Red, value.Green, value.Blue);
                }
            }//CloudColor


        public unsafe Bentley.GeometryNET.RgbFactor SkyColor
            {
            get
                {
                return Convert.RgbFactorToManaged (Module1.izr ((Bentley.DgnPlatform.LxoCloudsProcedure*)m_native));
                }

            set
                {
                // Same channel split as CloudColor, applied to the sky color.
                Module1.izq ((Bentley.DgnPlatform.LxoCloudsProcedure*)m_native, value.Red, value.Green, value.Blue);
                }
            }//SkyColor

    }//LxoCloudsProcedure
}

/*
 * Wraps a native LxoBrickProcedure and exposes its brick texture settings as properties. Each
 * accessor reinterprets the inherited m_native pointer as the native brick type and hands off to a
 * dedicated Module1 entry point, so the wrapper holds no state of its own. Enum values cross the
 * boundary by numeric cast between the managed and native BrickBondType. Booleans are marshaled as
 * one byte. Colors are split into Red, Green and Blue on the way in and rebuilt as an RgbFactor on
 * the way out.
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
    public partial class LxoBrickProcedure : LxoProcedure
        {
        /// <summary>
        /// The cast does no checking, so m_native must really hold a native LxoBrickProcedure for
        /// any of these members to be valid.
        /// </summary>
        internal unsafe Bentley.DgnPlatform.LxoBrickProcedure* GetNativeLxoBrickProcedureP ()
            {
            return (Bentley.DgnPlatform.LxoBrickProcedure*)m_native;
            }

        //  PROPERTIES

        public unsafe double MortarWidth
            {
            get
                {
                // Each get goes to native memory, and no copy of the value is kept here.
                return Module1.jbd ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native);
                }

            set
                {
                // No validation happens in managed code, so a negative width or NaN is passed to
                // the native setter unchanged.
                Module1.jbc ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native, value);
                }
            }//MortarWidth


        public unsafe double BrightnessVariation
            {
            get
                {
                return Module1.jbb ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native);
                }

            set
                {
                Module1.jba ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native, value);
                }
            }//BrightnessVariation


        public unsafe double HorizontalVariation
            {
            get
                {
                return Module1.jaz ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native);
                }

            set
                {
                Module1.jay ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native, value);
                }
            }//HorizontalVariation


        public unsafe double Noisiness
            {
            get
                {
                return Module1.jax ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native);
                }

            set
                {
                Module1.jaw ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native, value);
                }
            }//Noisiness


        public unsafe double AspectRatio
            {
            get
                {
                return Module1.jav ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native);
                }

            set
                {
                Module1.jau ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native, value);
                }
            }//AspectRatio


        public unsafe BrickBondType BondType
            {
            get
                {
                // The native enum is cast to the managed BrickBondType by its numeric value; C#
                // does not check it, so a native value with no matching managed member comes back
                // as an unnamed BrickBondType.
                return (BrickBondType)Module1.jat ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native);
                }

            set
                {
                // The reverse cast passes any integer held in value through to the native setter,
                // including one outside the defined members, so both enums must keep matching
                // numeric values.
                Module1.jas ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native, (Bentley.DgnPlatform.LxoBrickProcedure.BrickBondType)value);
                }
            }//BondType


        public unsafe int PatternId
            {
            get
                {
                return Module1.jar ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native);
                }

            set
                {
                Module1.jaq ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native, value);
                }
            }//PatternId


        public unsafe int HeaderCourseInterval
            {
            get
                {
                // The native int is returned unchanged; zero or negative intervals are not
                // rejected on the managed side.
                return Module1.jap ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native);
                }

            set
                {
                Module1.jao ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native, value);
                }
            }//HeaderCourseInterval


        public unsafe bool FlemishHeaders
            {
            // The return value crosses the interop boundary as a single unsigned byte, matching a
            // one-byte native bool rather than the four-byte default.
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return Module1.jan ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native);
                }

            // The incoming value is marshaled as one byte as well, so getter and setter agree on
            // the size of the native flag.
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                Module1.jam ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native, value);
                }
            }//FlemishHeaders


        public unsafe Bentley.GeometryNET.RgbFactor BrickColor
            {
            get
                {
                // The color is rebuilt from the native result by Convert.RgbFactorToManaged; to
                // change one channel, read it, adjust it and assign the whole RgbFactor back.
                return Convert.RgbFactorToManaged (Module1.jal ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native));
                }

            set
                {
                // The setter always writes all three channels at once by passing Red, Green and
                // Blue as separate arguments.
                Module1.jak ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native, value.Red, value.Green, value.Blue);
                }
            }//BrickColor


        public unsafe Bentley.GeometryNET.RgbFactor MortarColor
            {
            get
                {
                return Convert.RgbFactorToManaged (Module1.jaj ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native));
                }

            set
                {
                // Same channel split as BrickColor, applied to the mortar color.
                Module1.jai ((Bentley.DgnPlatform.LxoBrickProcedure*)m_native, value.Red, value.Green, value.Blue);
                }
            }//MortarColor

    }//LxoBrickProcedure
}

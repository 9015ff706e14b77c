/*
 * Wraps a native LxoBoardsProcedure so managed code can read and write its texture settings. Every
 * property reinterprets the inherited m_native pointer as the native boards type and forwards the
 * get or set to its own Module1 entry point. Nothing is cached in the wrapper, so each read
 * reflects the native state at that moment. Colors come out as an RgbFactor built by
 * Convert.RgbFactorToManaged and go in as three separate channel arguments.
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
    public partial class LxoBoardsProcedure : LxoProcedure
        {
        /// <summary>
        /// Returns the same address as m_native, typed as the derived native struct; C# does no
        /// type check on this cast.
        /// </summary>
        internal unsafe Bentley.DgnPlatform.LxoBoardsProcedure* GetNativeLxoBoardsProcedureP ()
            {
            return (Bentley.DgnPlatform.LxoBoardsProcedure*)m_native;
            }

        //  PROPERTIES

        public unsafe double CrackWidth
            {
            get
                {
                // Reads from the native object on every call, so two reads can differ if native
                // code changes the value in between.
                return Module1.jbv ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native);
                }

            set
                {
                // No range check is done here before the value is passed on, so any double,
                // including a negative one or NaN, reaches the native setter.
                Module1.jbu ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native, value);
                }
            }//CrackWidth


        public unsafe double BrightnessVariation
            {
            get
                {
                return Module1.jbt ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native);
                }

            set
                {
                Module1.jbs ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native, value);
                }
            }//BrightnessVariation


        public unsafe double HorizontalVariation
            {
            get
                {
                return Module1.jbr ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native);
                }

            set
                {
                Module1.jbq ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native, value);
                }
            }//HorizontalVariation


        public unsafe double GrainScale
            {
            get
                {
                return Module1.jbp ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native);
                }

            set
                {
                Module1.jbo ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native, value);
                }
            }//GrainScale


        public unsafe int BoardsPerColumn
            {
            get
                {
                // The native int is returned unchanged; a zero or negative count is not filtered
                // on the managed side.
                return Module1.jbn ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native);
                }

            set
                {
                // Like the other integer setters, any int is forwarded as is, with no check that
                // it is positive.
                Module1.jbm ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native, value);
                }
            }//BoardsPerColumn


        public unsafe int BoardsPerRow
            {
            get
                {
                return Module1.jbl ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native);
                }

            set
                {
                Module1.jbk ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native, value);
                }
            }//BoardsPerRow


        public unsafe int PatternId
            {
            get
                {
                return Module1.jbj ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native);
                }

            set
                {
                Module1.jbi ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native, value);
                }
            }//PatternId


        public unsafe Bentley.GeometryNET.RgbFactor WoodColor
            {
            get
                {
                // The managed RgbFactor is produced by conversion from the native result; to
                // change a single channel, read the color, adjust it and assign the whole value
                // back.
                return Convert.RgbFactorToManaged (Module1.jbh ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native));
                }

            set
                {
                // All three channels are written together, because the setter always passes Red,
                // Green and Blue as separate arguments.
                Module1.jbg ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native, value.Red, value.Green, value.Blue);
                }
            }//WoodColor


        public unsafe Bentley.GeometryNET.RgbFactor RingColor
            {
            get
                {
                return Convert.RgbFactorToManaged (Module1.jbf ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native));
                }

            set
                {
                // Same pattern as WoodColor: the RgbFactor is split into its Red, Green and Blue
                // components for the native call.
                Module1.jbe ((Bentley.DgnPlatform.LxoBoardsProcedure*)m_native, value.Red, value.Green, value.Blue);
                }
            }//RingColor

    }//LxoBoardsProcedure
}

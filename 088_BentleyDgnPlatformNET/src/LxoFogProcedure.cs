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
    public partial class LxoFogProcedure : LxoProcedure
        {
        internal unsafe Bentley.DgnPlatform.LxoFogProcedure* GetNativeLxoFogProcedureP ()
            {
            // Reinterprets the base native pointer as fog data with no type check.
            return (Bentley.DgnPlatform.LxoFogProcedure*)m_native;
            }

        //  PROPERTIES

        /// <summary>
        /// Minimum density value
        /// </summary>
        public unsafe double MinimumDensity
            {
            get
                {
                // Neither MinimumDensity nor MaximumDensity is checked against the other here, so
                // the minimum can be set above the maximum.
                return Module1.izd ((Bentley.DgnPlatform.LxoFogProcedure*)m_native);
                }

            set
                {
                Module1.izc ((Bentley.DgnPlatform.LxoFogProcedure*)m_native, value);
                }
            }//MinimumDensity


        /// <summary>
        /// Maximum density value
        /// </summary>
        public unsafe double MaximumDensity
            {
            get
                {
                return Module1.izb ((Bentley.DgnPlatform.LxoFogProcedure*)m_native);
                }

            set
                {
                Module1.iza ((Bentley.DgnPlatform.LxoFogProcedure*)m_native, value);
                }
            }//MaximumDensity


        /// <summary>
        /// Drift Speed parameter for shifting position of the texture in Y-axis
        /// </summary>
        public unsafe double DriftSpeed
            {
            get
                {
                // Passed through unchecked; negative values are not rejected here.
                return Module1.iyz ((Bentley.DgnPlatform.LxoFogProcedure*)m_native);
                }

            set
                {
                Module1.iyy ((Bentley.DgnPlatform.LxoFogProcedure*)m_native, value);
                }
            }//DriftSpeed


        /// <summary>
        /// Swirl Speed parameter for determining the rate of scrolling the noise
        /// </summary>
        public unsafe double SwirlSpeed
            {
            get
                {
                return Module1.iyx ((Bentley.DgnPlatform.LxoFogProcedure*)m_native);
                }

            set
                {
                Module1.iyw ((Bentley.DgnPlatform.LxoFogProcedure*)m_native, value);
                }
            }//SwirlSpeed


        /// <summary>
        /// Controls the fog band produced by the fBm noise
        /// </summary>
        public unsafe double Thickness
            {
            get
                {
                // Stored as given; any limits are applied only by native code.
                return Module1.iyv ((Bentley.DgnPlatform.LxoFogProcedure*)m_native);
                }

            set
                {
                Module1.iyu ((Bentley.DgnPlatform.LxoFogProcedure*)m_native, value);
                }
            }//Thickness


        /// <summary>
        /// Thickness parameter is based on the Contrast parameter of the fBm procedural
        /// </summary>
        public unsafe double Contrast
            {
            get
                {
                // Stored unchecked, like the other fog doubles.
                return Module1.iyt ((Bentley.DgnPlatform.LxoFogProcedure*)m_native);
                }

            set
                {
                Module1.iys ((Bentley.DgnPlatform.LxoFogProcedure*)m_native, value);
                }
            }//Contrast


        /// <summary>
        /// Related to the Frequency parameter of fBm noise and is the starting frequency
        /// </summary>
        public unsafe double Complexity
            {
            get
                {
                return Module1.iyr ((Bentley.DgnPlatform.LxoFogProcedure*)m_native);
                }

            set
                {
                Module1.iyq ((Bentley.DgnPlatform.LxoFogProcedure*)m_native, value);
                }
            }//Complexity


        public unsafe Bentley.GeometryNET.RgbFactor Color
            {
            get
                {
                // Returns a managed copy; assign it back to apply any change.
                return Convert.RgbFactorToManaged (Module1.iyp ((Bentley.DgnPlatform.LxoFogProcedure*)m_native));
                }

            set
                {
                // Channels are stored as given, without clamping.
                Module1.iyo ((Bentley.DgnPlatform.LxoFogProcedure*)m_native, value.Red, value.Green, value.Blue);
                }
            }//Color

    }//LxoFogProcedure
}

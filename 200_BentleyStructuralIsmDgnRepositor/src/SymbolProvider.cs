/*
 * Builds symbol geometry into element agendas. The two orientation-axes callbacks add unit-scale
 * axes through AddAxes and then apply the default presentation, while GetTwoScaleFactors reads
 * optional scale factors from a callback's userArg.
 */
using GeometryNET = Bentley.GeometryNET;
using DgnPlatform = Bentley.DgnPlatform;
using DgnPlatformNET = Bentley.DgnPlatformNET;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    internal partial class SymbolProvider
    {
        public class ArrowOptions
        {
            public bool doubleHead;
            public bool lineShaft;

            public ArrowOptions()
            {
                this.doubleHead = false;
                this.lineShaft = false;
            }
        };

        /// <summary>
        /// Both factors default to 1.0, the same value GetTwoScaleFactors uses when no factors are
        /// supplied.
        /// </summary>
        public class TwoScaleFactors
        {
            public double factor1;
            public double factor2;

            public TwoScaleFactors()
            {
                this.factor2 = 1.0;
                this.factor1 = 1.0;
            }
        };

        /// <summary>
        /// userArg is ignored, and presentation is applied only when AddAxes succeeds. The only
        /// difference from CreateXYOrientationAxes is the true flag that method passes to AddAxes.
        /// </summary>
        public static unsafe bool CreateOrientationAxes(DgnPlatform::ElementAgenda* components, DgnPlatformNET::DgnModel dgnModel, object userArg)
        {
            if (!AddAxes(components, dgnModel, 1.0, false))
            {
                return false;
            }
            MSElementHelper.SetDefaultAgendaPresentation(components);
            return true;
        }

        public static unsafe bool CreateXYOrientationAxes(DgnPlatform::ElementAgenda* components, DgnPlatformNET.DgnModel dgnModel, object userArg)
        {
            if (!AddAxes(components, dgnModel, 1.0, true))
            {
                return false;
            }
            MSElementHelper.SetDefaultAgendaPresentation(components);
            return true;
        }

        /// <summary>
        /// Both outputs start at 1.0 and are overwritten only when userArg is a TwoScaleFactors;
        /// null or any other type leaves the defaults. Both pointers must be writable.
        /// </summary>
        private static unsafe void GetTwoScaleFactors(double* scale1, double* scale2, object userArg)
        {
            *scale2 = 1.0;
            *scale1 = 1.0;

            if (null != userArg)
            {
                TwoScaleFactors scales = userArg as TwoScaleFactors;

                if (null != scales)
                {
                    *scale1 = scales.factor1;
                    *scale2 = scales.factor2;
                }
            }
        }
    } // end class SymbolProvider
}

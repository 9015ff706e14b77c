/*
 * Declares a piping nozzle component located on a 3D line segment. It has a flexibility method, a
 * settable vessel direction, a vessel diameter, and radial, circular and longitudinal stiffnesses.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("34224AC0-E4F5-4EB5-8D3B-033801F5405F")]
    public interface IIsmPipingNozzleComponent : ValleDor.IIsmPipingComponent
    {
        /// <summary>
        /// Hides the inherited geometric Location with a line segment, as the run, reducer and
        /// flexible joint components also do.
        /// </summary>
        ValleDor.IIsmLineSegment3D Location { get; set; }


        ValleDor.INullableIsmPipingNozzleFlexibilityType FlexibilityMethod { get; }


        ValleDor.IIsmPoint3D VesselDirection { get; set; }


        CalteRio.INullableDouble VesselDiameter { get; }


        CalteRio.INullableDouble RadialStiffness { get; }


        CalteRio.INullableDouble CircularStiffness { get; }


        CalteRio.INullableDouble LongitudinalStiffness { get; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent GetInterface();
        #endregion
    }
}
#pragma warning restore 1591

/*
 * Describes a piping flange component with a settable tag, location, direction, pressure rating
 * and series. Its type, weights, placement, joint type, stress intensification factor and offsets
 * are read-only nullable values, and it gives access to the underlying API flange.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("010F6F90-2271-4210-947E-142CF9D471EC")]
    public interface IIsmPipingFlangeComponent : ValleDor.IIsmPipingComponent
    {
        string Tag { get; set; }


        /// <summary>
        /// Location and Direction share the IIsmPoint3D type, so a direction is passed as a point
        /// rather than as a separate vector type.
        /// </summary>
        ValleDor.IIsmPoint3D Location { get; set; }


        ValleDor.INullableIsmPipingFlangeType FlangeType { get; }


        string PressureRating { get; set; }


        CalteRio.INullableDouble Weight { get; }


        CalteRio.INullableDouble BoltNutWeight { get; }


        string Series { get; set; }


        ValleDor.IIsmPoint3D Direction { get; set; }


        ValleDor.INullableIsmPipingFlangePlacement Placement { get; }


        ValleDor.INullableIsmPipingJointType JointType { get; }


        CalteRio.INullableDouble JointStressIntensificationFactor { get; }


        CalteRio.INullableDouble OffsetJoint { get; }


        CalteRio.INullableDouble OffsetAverage { get; }


        CalteRio.INullableDouble OffsetMaximum { get; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent GetInterface();
        #endregion
    }
}
#pragma warning restore 1591

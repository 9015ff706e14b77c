/*
 * Declares a piping reducer component located on a 3D line segment. It adds an end diameter and an
 * end nominal diameter beside the inherited diameter values.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("AC14DA53-7E33-4C43-BF55-6FA47DA403AB")]
    public interface IIsmPipingReducerComponent : ValleDor.IIsmPipingComponent
    {
        /// <summary>
        /// Hides the inherited geometric Location with a line segment, so an implementation must
        /// supply both.
        /// </summary>
        ValleDor.IIsmLineSegment3D Location { get; set; }


        CalteRio.INullableDouble EndDiameter { get; }


        CalteRio.INullableDouble EndNominalDiameter { get; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingReducerComponent GetInterface();
        #endregion
    }
}
#pragma warning restore 1591

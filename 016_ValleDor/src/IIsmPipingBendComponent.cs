/*
 * Declares a piping bend component whose location is a 3D circular arc and whose bend type is a
 * read-only nullable value.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("2B5745BE-BEEE-4655-8E14-A29D266FD553")]
    public interface IIsmPipingBendComponent : ValleDor.IIsmPipingComponent
    {
        /// <summary>
        /// Hides the inherited IIsmGeometric3D Location with the narrower arc type, so an
        /// implementation must supply both.
        /// </summary>
        ValleDor.IIsmCircularArc3D Location { get; set; }


        ValleDor.INullableIsmPipingBendType BendType { get; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingBendComponent GetInterface();
        #endregion
    }
}
#pragma warning restore 1591

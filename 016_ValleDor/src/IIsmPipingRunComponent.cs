/*
 * Declares a piping run component located on a 3D line segment, with branching types for its start
 * and its end.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("51E83D40-5EB3-4693-8C32-37AE97DB2CAA")]
    public interface IIsmPipingRunComponent : ValleDor.IIsmPipingComponent
    {
        ValleDor.IIsmLineSegment3D Location { get; set; }


        /// <summary>
        /// The start and end branching types are separate read-only nullable values, one for each
        /// end of the segment.
        /// </summary>
        ValleDor.INullableIsmPipingBranchingType StartBranchingType { get; }


        ValleDor.INullableIsmPipingBranchingType EndBranchingType { get; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent GetInterface();
        #endregion
    }
}
#pragma warning restore 1591

/*
 * Declares a member that belongs to a piping line and has a piping member material, both of which
 * are settable.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("2744E5FB-1428-483C-BBEC-E6F421245A5C")]
    public interface IIsmPipingMember : ValleDor.IIsmMember
    {
        /// <summary>
        /// Settable from the member side, while the line's own Members list is read-only.
        /// </summary>
        ValleDor.IIsmPipingLine PipingLine { get; set; }


        ValleDor.IIsmPipingMemberMaterial Material { get; set; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingMember GetInterface();
        #endregion
    }
}
#pragma warning restore 1591

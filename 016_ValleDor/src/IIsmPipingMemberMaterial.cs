/*
 * Declares a material for piping members that exposes a read-only list of the members using it,
 * typed to piping members only.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("95B4B99C-14EF-4235-B7B2-3EC84C05C324")]
    public interface IIsmPipingMemberMaterial : ValleDor.IIsmMaterial
    {
        ValleDor.IList_IIsmPipingMember_ UsedByPipingMembers { get; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingMemberMaterial GetInterface();
        #endregion
    }
}
#pragma warning restore 1591

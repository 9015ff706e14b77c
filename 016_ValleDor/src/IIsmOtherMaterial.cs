/*
 * Declares a material that can serve at once as curve, surface, feature and piping member
 * material, and adds no properties of its own.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("7B7E2C23-5308-487D-BD5B-7A422459668F")]
    public interface IIsmOtherMaterial : ValleDor.IIsmCurveMemberMaterial, ValleDor.IIsmSurfaceMemberMaterial, ValleDor.IIsmFeatureMaterial, ValleDor.IIsmPipingMemberMaterial
    {
        #region Methods

        /// <summary>
        /// Redeclaring GetInterface removes the ambiguity between the four inherited versions for
        /// callers holding this interface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmOtherMaterial GetInterface();
        #endregion
    }
}
#pragma warning restore 1591

/*
 * Describes a piping flexible joint whose only own data is a settable location, given as a 3D line
 * segment, plus access to the underlying API joint.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("F26DD9D9-BBD8-426E-B717-5D7B770BE080")]
    public interface IIsmPipingFlexibleJointComponent : ValleDor.IIsmPipingComponent
    {
        ValleDor.IIsmLineSegment3D Location { get; set; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingFlexibleJointComponent GetInterface();
        #endregion
    }
}
#pragma warning restore 1591

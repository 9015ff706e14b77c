/*
 * Declares the common piping component contract: rigidity, a general 3D geometric location,
 * diameters, wall thickness, ordered nodes and an orientation point.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("B3500F75-644D-4F0A-832A-26D0B495CBC1")]
    public interface IIsmPipingComponent : ValleDor.IIsmPipingMember
    {
        CalteRio.INullableBool IsRigid { get; }


        /// <summary>
        /// Several component interfaces hide this property with a narrower Location type. Through
        /// this interface it stays the general geometric type.
        /// </summary>
        ValleDor.IIsmGeometric3D Location { get; set; }


        CalteRio.INullableDouble Diameter { get; }


        CalteRio.INullableDouble NominalDiameter { get; }


        CalteRio.INullableDouble WallThickness { get; }


        ValleDor.IList_IIsmNode_ NodesInOrder { get; }


        ValleDor.IIsmPoint3D Orientation { get; set; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent GetInterface();
        #endregion
    }
}
#pragma warning restore 1591

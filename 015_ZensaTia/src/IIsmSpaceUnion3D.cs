using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Space that is the union of FirstOperand and SecondOperand.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("B341DAB7-D66B-407C-B4C6-3D0EC1DE5E2E")]
    public interface IIsmSpaceUnion3D : IIsmSpace3D
    {
        /// <summary>
        /// Gets the first operand of this space.
        /// </summary>
        IIsmSpace3D FirstOperand { get; }

        /// <summary>
        /// Gets the second operand of this space.
        /// </summary>
        IIsmSpace3D SecondOperand { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSpaceUnion3D GetInterface();

        /// <summary>
        /// These transforms keep the union type in their return value.
        /// </summary>
        IIsmSpaceUnion3D Offset(IIsmPoint3D distance);

        /// <summary>
        /// Result is expressed in the given coordinate system.
        /// </summary>
        IIsmSpaceUnion3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

        /// <summary>
        /// Result is mapped from the given local system back to global coordinates.
        /// </summary>
        IIsmSpaceUnion3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

        #endregion Methods
    }
}

using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Space equal to FirstOperand minus SecondOperand. Swapping the two operands changes the
    /// result.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("2C61AF4A-94D5-4FD7-A6AE-919EF63DF703")]
    public interface IIsmSpaceDifference3D : IIsmSpace3D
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
        Bentley.Structural.Ism.Api_5_0.IIsmSpaceDifference3D GetInterface();

        /// <summary>
        /// These transforms keep the difference type in their return value.
        /// </summary>
        IIsmSpaceDifference3D Offset(IIsmPoint3D distance);

        /// <summary>
        /// Result is expressed in the given coordinate system.
        /// </summary>
        IIsmSpaceDifference3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

        /// <summary>
        /// Result is mapped from the given local system back to global coordinates.
        /// </summary>
        IIsmSpaceDifference3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

        #endregion Methods
    }
}

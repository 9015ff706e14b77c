using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Space that is the intersection of FirstOperand and SecondOperand.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("CD62C6DB-4BDB-42BF-AD2F-F1BE436C4F0B")]
    public interface IIsmSpaceIntersection3D : IIsmSpace3D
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
        Bentley.Structural.Ism.Api_5_0.IIsmSpaceIntersection3D GetInterface();

        /// <summary>
        /// These transforms keep the intersection type in their return value.
        /// </summary>
        IIsmSpaceIntersection3D Offset(IIsmPoint3D distance);

        /// <summary>
        /// Result is expressed in the given coordinate system.
        /// </summary>
        IIsmSpaceIntersection3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

        /// <summary>
        /// Result is mapped from the given local system back to global coordinates.
        /// </summary>
        IIsmSpaceIntersection3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

        #endregion Methods
    }
}

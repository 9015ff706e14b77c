namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// A class to hold three double values that were defined at three non-colinear points, and that vary linearly with location, in 3D space.
    /// </summary>
    /// <remarks>
    /// Despite the name, this method can be used to dolder double values that are bi-linear, like stress or strain for a plate.
    /// </remarks>
    internal class IsmPlanarValue3D
    {
        /// <summary>
        /// Each component of the value is interpolated by its own planar value over the same three
        /// points, so X, Y and Z are independent linear fields.
        /// </summary>
        IsmPlanarValue m_xPlanarValue;
        IsmPlanarValue m_yPlanarValue;
        IsmPlanarValue m_zPlanarValue;

        /// <summary>
        /// Constructor.
        /// </summary>
        public IsmPlanarValue3D(IsmPoint3D point0, IsmPoint3D point1, IsmPoint3D point2, 
            IsmPoint3D value0, IsmPoint3D value1, IsmPoint3D value2)
        {
            m_xPlanarValue = new IsmPlanarValue(point0, point1, point2, value0.X, value1.X, value2.X);
            m_yPlanarValue = new IsmPlanarValue(point0, point1, point2, value0.Y, value1.Y, value2.Y);
            m_zPlanarValue = new IsmPlanarValue(point0, point1, point2, value0.Z, value1.Z, value2.Z);
        }

        /// <summary>
        /// Get the value for an interpolation point.
        /// </summary>
        public IsmPoint3D ValueForPoint(IsmPoint3D point)
        {
            // The result is built component by component; a point off the plane is passed to each
            // planar value unchanged.
            double xValue = m_xPlanarValue.ValueForPoint(point);
            double yValue = m_yPlanarValue.ValueForPoint(point);
            double zValue = m_zPlanarValue.ValueForPoint(point);

            IsmPoint3D interpolatedValue = new IsmPoint3D(xValue, yValue, zValue);

            return interpolatedValue;
        }
    }
}

/*
 * Holds a disk as a placement plus one radius, set once in the constructor and read back through
 * out parameters; the proxy type answers the same query by forwarding it to a wrapped client.
 */
using System;
using System.ComponentModel;

namespace Bentley.Geometry.Common
{
    [Serializable]
    public class CircularDisk : NullGeometry, ICircularDisk
    {
        private IPlacement mPlacement;
        private double mRadius;

        /// <summary>
        /// Stores both values as given; no check is made for a null placement or for a zero or
        /// negative radius.
        /// </summary>
        public CircularDisk([Description("Center and orientation")]IPlacement placement, [Description("radius in local xy plane.")]double radius)
        {
            mPlacement = placement;
            mRadius = radius;
        }

        public void GetCircularDisk([Description("Center and orientation")]out IPlacement placement, [Description("radius in local xy plane.")] out double radius)
        {
            placement = mPlacement;
            radius = mRadius;
        }
    }

    public class CircularDiskProxy : GeometryProxy<ICircularDisk>, ICircularDisk
    {
        public CircularDiskProxy(ICircularDisk client) : base(client) { }

        #region ICircularDisk Members

        public void GetCircularDisk([Description("Center and orientation")] out IPlacement placement, [Description("radius in local xy plane.")] out double radius)
        {
            Client.GetCircularDisk(out placement, out radius);
        }

        #endregion
    }
}

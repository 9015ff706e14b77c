/*
 * Holds an elliptic disk as a placement and two radii, fixed at construction and returned together
 * through out parameters. The proxy forwards the same query to a wrapped client, so callers can
 * use either type through the same interface.
 */
using System;
using System.ComponentModel;

namespace Bentley.Geometry.Common
{
    [Serializable]
    public class EllipticDisk : NullGeometry, IEllipticDisk
    {
        private IPlacement mPlacement;
        private double mRadiusA;
        private double mRadiusB;

        /// <summary>
        /// radiusA and radiusB are stored in the order given and never swapped, so a larger second
        /// radius is kept as it is; neither value is checked for sign or zero.
        /// </summary>
        public EllipticDisk([Description("Center and orientation")]IPlacement placement, [Description("x direction radius in local xy plane.")]double radiusA, [Description("y direction radius in local xy plane.")]double radiusB)
        {
            mPlacement = placement;
            mRadiusA = radiusA;
            mRadiusB = radiusB;
        }

        public void GetEllipticDisk([Description("Center and orientation")]out IPlacement placement, [Description("x direction radius in local xy plane.")] out double radiusA, [Description("y direction radius in local xy plane.")] out double radiusB)
        {
            placement = mPlacement;
            radiusA = mRadiusA;
            radiusB = mRadiusB;
        }
    }

    public class EllipticDiskProxy : GeometryProxy<IEllipticDisk>, IEllipticDisk
    {
        public EllipticDiskProxy(IEllipticDisk client) : base(client) { }

        #region IEllipticDisk Members

        public void GetEllipticDisk([Description("Center and orientation")] out IPlacement placement, [Description("x direction radius in local xy plane.")] out double radiusA, [Description("y direction radius in local xy plane.")] out double radiusB)
        {
            Client.GetEllipticDisk(out placement, out radiusA, out radiusB);
        }

        #endregion
    }
}

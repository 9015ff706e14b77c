/*
 * Builds an IIsmRegion by wrapping an outer boundary curve and an optional array of hole curves in
 * a new Region.
 */
using Bentley.Geometry.Common;
using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.GeometryUtils
    {
    public class IsmRegionFactory : IIsmRegionFactory
        {
        public virtual IIsmRegion CreateRegion (ICurve outerBoundary, ICurve [] holes)
            {
            IIsmRegion region = new Region (outerBoundary, holes);
            return region;
            }
        }
    }

/*
 * Geometry entity holding an ordered point list. Points returns a new array copy on each read,
 * while PointList exposes the live list, through which points are added or changed.
 */
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    public class CMSPolygon : CMSGeomEntity   
    {
        private List<SpcPoint> _points = new List<SpcPoint>();

        public SpcPoint[] Points
        {
            get
            {
                return _points.ToArray();
            }
        }

        public List<SpcPoint> PointList
        {
            get
            {
                return _points;
            }
        }

        public CMSPolygon(string sID)
            :
            base(sID, CMSGeomEntityType.cmsPolygon)
        {
        }
    }
}

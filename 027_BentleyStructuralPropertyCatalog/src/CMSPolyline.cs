/*
 * Polyline geometry entity holding an ordered point list. Points returns a new array copy on each
 * read, while PointList exposes the live list used to add or edit points.
 */
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    public class CMSPolyLine : CMSGeomEntity  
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

        public CMSPolyLine(string sID)
            :
            base(sID, CMSGeomEntityType.cmsPolyLine)
        {
        }

    }
}

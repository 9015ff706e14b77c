/*
 * Extractor subclass with a private helper that appends one line segment to a VAlignment and
 * passes the segment's end point on to the next element.
 */
using System.Collections.Generic;

using boost; 
using belleno;
using belleno.ie;

using Bentley.Geometry.Common; 

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using geometry.ieexport;

using geometry;
using wrapper;
using value;

namespace handler
{
    unsafe public sealed class RoadExtractor : Extractor
    {
        public RoadExtractor(List<IExportItem> items, DexDataset* ds) : base(items, ds) {}

        private static void AddVLine(VElem first, VElem mid, VElem last, geometry.ieexport.VAlignment val) {
            // The segment starts at mid's previous point when one is set, otherwise at first.
            // Either way last.PrevPoint becomes mid's point, so consecutive calls chain segments
            // end to end.
            if( mid.PrevPoint != null) {
                val.addItem(CurveLine.toLine(mid.PrevPoint, WPoint3d.toPoint(mid)));
            } else{
                val.addItem(CurveLine.toLine(first, mid));
            }
            last.PrevPoint = WPoint3d.toPoint(mid);
        }
    }
}

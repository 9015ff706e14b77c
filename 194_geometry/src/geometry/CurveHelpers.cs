/*
 * Fills a horizontal alignment from a curve chain by checking each primitive's runtime type and
 * converting it to the matching curve piece.
 */
using System;
using Bentley.Geometry.Common;

namespace geometry
{
    public struct CurveHelpers
    {
        public static void AddCurves(ieimport.Halignment item, CurveChain curveChain)
        {
            if (curveChain != null)
            {
                // The tests run in this order: line segment, line string (split into lines),
                // transition spiral, then circular arc as a horizontal arc. The first match wins,
                // and continue skips the remaining tests.
                foreach (IPrimitiveCurve curve in curveChain.Curves())
                {
                    LineSegment line = curve as LineSegment;
                    if (line != null)
                    {
                        item.addItem(CurveLine.toLine(line));
                        continue;
                    }

                    LineString str = curve as LineString;
                    if (str != null)
                    {
                        item.addSegments(str);
                        continue;
                    }

                    TransitionSpiral sp = curve as TransitionSpiral;
                    if (sp != null)
                    {
                        item.addItem(CurveSpiral.toSpiral(sp));
                        continue;
                    }

                    CircularArc arc = curve as CircularArc;
                    if (arc != null)
                    {
                        item.addItem(CurveArc.toHorArc(arc));
                        continue;
                    }

                    // Unsupported primitives are only logged and skipped, so the alignment can end
                    // up with fewer pieces than the chain has, or with none.
                    icm.Log.Error(String.Format("Found unsupported an IPrimitiveCurve item [{0}]", curve.ToString()));
                }
            }
        }
    }
}

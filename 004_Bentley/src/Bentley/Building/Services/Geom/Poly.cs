using Bentley.GeometryNET;
using System.Collections.Generic;
namespace Bentley.Building.Services.Geom
{
    public class Poly : Poly_
    {
        // External finction like the inverse offset of a monotone polygon
        public static DPoint3d[] ExtentXY(DPoint3d[] Poly, double dOffset)
        {
            int i1, i2;

            int n = Poly.Length;
            DPoint3d[] xPointA = new DPoint3d[n];	// 'Extent' points for high end of perimeter
            DVector3d[] vNormalUL = new DVector3d[2];	// User normal U, L
            for (i1 = 0; i1 < Poly.Length; i1++)
            {
                int iStart = i1;
                // Form the normals to the edge going just in reverse to the edge.
                // Depending on the circumstances I can only do this in plane if the 
                // vertices represent a monotone polygon.  Might not need to be a strict
                // monotone polygon -- just one that can be  extented by the given normals.
                for (i2 = ((i1 != 0) ? 1 : 0); i2 < vNormalUL.Length; i2++)
                {
                    DSegment3d uSeg = Poly_.GetEdge(Poly, i2 + i1 - 1);
                    // If the user sent a zero length segment -> 
                    // try ignoring differences in Z. Other wise, replace points with good points
                    if( uSeg.Length < Utils.AbsTol)
                        while(i1 < Poly.Length - 1)
                        {
                            ++i1;
                            uSeg = Poly_.GetEdge(Poly, i2 + i1 - 1);
                            if(uSeg.Length >= Utils.AbsTol)
                                break;
                        }
                    // (dy, -dx) is the edge direction turned clockwise in XY, giving the outward
                    // normal for a counter-clockwise loop.
                    vNormalUL[i2].X =  uSeg.EndPoint.Y - uSeg.StartPoint.Y; 
                    vNormalUL[i2].Y = uSeg.StartPoint.X - uSeg.EndPoint.X;
                    vNormalUL[i2].NormalizeInPlace();
                }

                // Average the normals and offset point
                DVector3d vOffset = DVector3d.Zero; 
                vNormalUL[0].TryNormalizedBisector(vNormalUL[1], out vOffset);
                // The cosine of the half-angle between the normals. Dividing by it keeps both
                // adjacent edges dOffset away at a corner.
                double dCorr = vOffset.DotProductXY(vNormalUL[0]);
                // Direction correction
                if (dCorr < Utils.AbsTol)
                    dCorr = 1.0;
                else if (dCorr < .15)
                    dCorr = .15;
                DPoint3d pt = Poly[i1];
                vOffset.ScaleInPlace(dOffset / dCorr);
                pt = pt + vOffset;
                for (int k = iStart; k <= i1; k++)
                    xPointA[k] = pt;
                // Moves the current edge's normal into slot 0, ready to serve as the previous
                // normal for the next vertex.
                vNormalUL[0] = vNormalUL[1];
            }
            int nSeg = xPointA.Length;
            DSegment3d[] aSeg = new DSegment3d[nSeg];
            for (i1 = 0; i1 < xPointA.Length; i1++)
            {
                // Take the extent curve - if it was not monotone it become 
                // not monotone after this. ??? Does it really matter for its intended use
                DSegment3d dSeg = Poly_.GetEdge(xPointA, i1);
                aSeg[i1] = dSeg;
            }
            List<DPoint3d[]> lOuter = PolygonBoolean.FindOuterLoopsXY(aSeg);
            if (lOuter.Count > 0)
                return lOuter[0];
            return Poly;
        }
    }
}

/*
 * Tests whether two boundary-represented solids clash and reports a contact point. CheckClash is
 * the full test. It first tries the straight edges of each solid, plus extra edges added across
 * certain cone faces, against the other solid's planar and conical faces. If that finds nothing,
 * it checks whether the two solids have identical vertices, and finally runs arc-edge and
 * cone-face tests between the curved parts. Each edge's face hits are stored as distances along
 * the edge, each with a code, then merged, sorted and filtered to decide whether the edge enters
 * the other solid. CheckQuickClash is a separate test that compares bounding boxes only.
 */
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Geometry.SolidModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
namespace TALLENEX.Shared.Clash

{
    /// <summary>
    /// Has no fields and only static methods, so an instance carries no state and every check works
    /// from its arguments alone.
    /// </summary>
    public class ClashEngine
    {
        #region Constructors
        /// <summary>   
        /// Default constructor.  
        /// </summary>   
        public ClashEngine()
        { }
        #endregion

        #region Methods

        /// <summary>
        /// True only means the two boxes meet after the optional transforms and tolerance padding,
        /// not that the solids touch. Each box is taken in its transformed position when a matrix
        /// is given, otherwise in the solid's own coordinates.
        /// </summary>
        public static bool CheckQuickClash(BrepSolid solidA, BrepSolid solidB, Matrix4? solidATransform,
            Matrix4? solidBTransform, double toleranceA, double toleranceB)
        {
            Box boxA;
            if (solidATransform.HasValue)
                boxA = solidA.GetBoundingBox(solidATransform.Value);
            else
                boxA = solidA.GetBoundingBox();

            Box boxB;
            if (solidBTransform.HasValue)
                boxB = solidB.GetBoundingBox(solidBTransform.Value);
            else
                boxB = solidB.GetBoundingBox();

            // A tolerance whose magnitude is 0.001 or less is ignored and the box keeps its raw
            // extent. Each solid has its own tolerance, so A can be padded while B is not.
            if (Math.Abs(toleranceA) > 0.001)
                boxA.Inflate(toleranceA);

            if (Math.Abs(toleranceB) > 0.001)
                boxB.Inflate(toleranceB);

            if (!boxA.Intersects(boxB))
                return false;

            return true;
        }

        /// <summary>
        /// Checks for Clashes between cone faces
        /// </summary>
        static private bool ClashConeFaces(BrepSolid solidA, BrepSolid solidB,
           Box solidABox, Box solidBBox, ref Vector3 intersectionPoint)
        {
            bool bClash = false;
            Dictionary<Face, Box> facesA = new Dictionary<Face, Box>();
            Dictionary<Edge, Box> edgesA = new Dictionary<Edge, Box>();
            Dictionary<Face, Box> facesB = new Dictionary<Face, Box>();
            Dictionary<Edge, Box> edgesB = new Dictionary<Edge, Box>();
            // Only cone faces and arc edges are gathered, each with its box, and only when that
            // box meets the other solid's box. These four maps bound the pairwise loops below, so
            // elements far from the other solid never reach the exact intersection tests.
            foreach (Face faceA in solidA.FaceList)
            {
                if (faceA.Surface is Cone)
                {
                    Box faceBox = faceA.GetBoundingBox();
                    if (solidBBox.Intersects(faceBox))
                        facesA.Add(faceA, faceBox);
                }
            }

            foreach (Edge edgeA in solidA.EdgeList)
            {
                if (edgeA.Curve is Arc)
                {
                    Box edgeBox = edgeA.GetBoundingBox();
                    if (solidBBox.Intersects(edgeBox))
                        edgesA.Add(edgeA, edgeBox);
                }
            }

            foreach (Face faceB in solidB.FaceList)
            {
                if (faceB.Surface is Cone)
                {
                    Box faceBox = faceB.GetBoundingBox();
                    if (solidABox.Intersects(faceBox))
                        facesB.Add(faceB, faceBox);
                }
            }

            foreach (Edge edgeB in solidB.EdgeList)
            {
                if (edgeB.Curve is Arc)
                {
                    Box edgeBox = edgeB.GetBoundingBox();
                    if (solidABox.Intersects(edgeBox))
                        edgesB.Add(edgeB, edgeBox);
                }
            }

            // Pairs are tried in a fixed order: A's arcs against B's cone faces, then B's arcs
            // against A's cone faces, then cone faces against each other. Each pair must first
            // pass a box check. The first confirmed hit returns at once with its point in
            // intersectionPoint, and later pairs are not examined.
            foreach (Edge edgeA in edgesA.Keys)
            {
                foreach (Face faceB in facesB.Keys)
                {
                    if (edgesA[edgeA].Intersects(facesB[faceB]))
                        if (ClashArcEdgeWithConeFace(edgeA, faceB, ref intersectionPoint))
                            return true;
                }
            }

            foreach (Edge edgeB in edgesB.Keys)
            {
                foreach (Face faceA in facesA.Keys)
                {
                    if (edgesB[edgeB].Intersects(facesA[faceA]))
                        if (ClashArcEdgeWithConeFace(edgeB, faceA, ref intersectionPoint))
                            return true;
                }
            }

            foreach (Face faceA in facesA.Keys)
            {
                foreach (Face faceB in facesB.Keys)
                {
                    if (facesA[faceA].Intersects(facesB[faceB]))
                        if (ClashConeFaceWithConeFace(faceA, faceB, ref intersectionPoint))
                            return true;
                }
            }

            return bClash;
        }

        /// <summary>
        /// Looks for a point shared by two cone faces by sampling twelve lines on each cone and
        /// intersecting them with the other cone. An intersection counts only when it lies within
        /// the outer loop of both faces.
        /// </summary>
        private static bool ClashConeFaceWithConeFace(Face faceA, Face faceB, ref Vector3 intersectionPoint)
        {
            Cone coneA = faceA.Surface as Cone;
            Cone coneB = faceB.Surface as Cone;

            // When CosAngle is near zero on both cones they are handled as cylinders, which allows
            // two early rejections before sampling: axes farther apart than the sum of the radii,
            // and, for parallel axes, one cylinder lying wholly inside the other. Example: radii 1
            // and 3 on parallel axes 1 apart give 1 + 1 < 3, so the result is false.
            if (Math.Abs(coneA.CosAngle) < 0.000001 && Math.Abs(coneB.CosAngle) < 0.000001)
            {
                //Assume both cones are cylinders
                double centralDistance = Distance.LineToLine(coneA.AxisLine, coneB.AxisLine);
                if (centralDistance > coneA.Radius + coneB.Radius)
                    return false;
                // % is the dot product here. Comparing its magnitude with 1 - AngularTolerance
                // treats the axes as parallel whether they point the same way or opposite ways.
                if (Math.Abs(coneA.Axis % coneB.Axis) > (1 - Intersect.AngularTolerance))
                {
                    if (centralDistance + coneA.Radius < coneB.Radius)
                        return false;
                    if (centralDistance + coneB.Radius < coneA.Radius)
                        return false;
                }
            }
            // u takes the values index * 2π/12, that is 0°, 30° … 330°, with v = 0. Each sample is
            // a line through the surface point along its v tangent, and only these twelve lines
            // are intersected with cone B.
            for (int index = 0; index < 12; index++)
            {
                Vector2 uvParam = new Vector2(2 * index * Math.PI / 12, 0);
                Vector3 point = coneA.EvaluatePosition(uvParam);
                Vector3 tangent = coneA.EvaluateTangentV(uvParam);
                Vector3[] intersections = Intersect.LineCone(new Line(point, tangent), coneB);
                if (intersections != null)
                {
                    foreach (Vector3 intersection in intersections)
                    {
                        if (faceA.PointWithinOuterLoop(intersection) && faceB.PointWithinOuterLoop(intersection))
                        {
                            intersectionPoint = intersection;
                            return true;
                        }
                    }
                }
            }

            // The same sampling with the roles swapped, so cone B's lines are intersected with
            // cone A. Points found this way are still checked against both faces' outer loops.
            for (int index = 0; index < 12; index++)
            {
                Vector2 uvParam = new Vector2(2 * index * Math.PI / 12, 0);
                Vector3 point = coneB.EvaluatePosition(uvParam);
                Vector3 tangent = coneB.EvaluateTangentV(uvParam);
                Vector3[] intersections = Intersect.LineCone(new Line(point, tangent), coneA);
                if (intersections != null)
                {
                    foreach (Vector3 intersection in intersections)
                    {
                        if (faceA.PointWithinOuterLoop(intersection) && faceB.PointWithinOuterLoop(intersection))
                        {
                            intersectionPoint = intersection;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Intersects the arc's full curve with the cone surface, then accepts the first result
        /// that lies on the bounded edge and inside the face's outer loop. The accepted point is
        /// also written to the trace output.
        /// </summary>
        private static bool ClashArcEdgeWithConeFace(Edge edge, Face face, ref Vector3 intersectionPoint)
        {
            Arc arc = edge.Curve as Arc;
            Cone cone = face.Surface as Cone;
            Vector3[] iResult = Intersect.ArcCone(arc, cone);
            if (iResult != null && iResult.Length > 0)
            {
                foreach (Vector3 eachResult in iResult)
                {
                    if (edge.IsOnEdge(eachResult))
                    {
                        if (face.PointWithinOuterLoop(eachResult))
                        {
                            intersectionPoint = eachResult;
                            Trace.WriteLine("Arc with cone: " + intersectionPoint.ToString());
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Returns all of the solid's edges in a new list, so the solid's own edge list is not
        /// changed. For each cone face with exactly two loops, each holding one arc edge whose
        /// start vertex equals its end vertex, it also adds a new edge. That edge runs from the
        /// first loop's start point to the nearest point on the second loop's arc, spanning the
        /// face between its two loops.
        /// </summary>
        private static List<Edge> GetClashEdgeList(BrepSolid solid)
        {
            List<Edge> lEdgeList = new List<Edge>(solid.EdgeList);
            foreach (Face face in solid.FaceList)
            {
                if (face.Surface is Cone)
                {
                    if ((face.LoopList.Count == 2) &&
                         (face.LoopList[0].CoedgeList.Count == 1) &&
                         (face.LoopList[1].CoedgeList.Count == 1) &&
                         (face.LoopList[0].CoedgeList[0].Edge.Curve is Arc) &&
                         (face.LoopList[1].CoedgeList[0].Edge.Curve is Arc) &&
                         (face.LoopList[0].CoedgeList[0].Edge.StartVertex == face.LoopList[0].CoedgeList[0].Edge.EndVertex) &&
                         (face.LoopList[1].CoedgeList[0].Edge.StartVertex == face.LoopList[1].CoedgeList[0].Edge.EndVertex))
                    {
                        Vector3 startPoint = face.LoopList[0].CoedgeList[0].Edge.StartVertex.Position;
                        Arc otherArc = face.LoopList[1].CoedgeList[0].Edge.Curve as Arc;
                        double param = otherArc.NearParameter(startPoint);
                        Vector3 nearPoint = otherArc.EvaluatePosition(param);
                        Edge edge = new Edge(new Vertex(startPoint), new Vertex(nearPoint));
                        lEdgeList.Add(edge);
                    }
                }
            }
            return lEdgeList;
        }

        /// <summary>   
        /// Checks for Clashes between two solids
        /// </summary>   
        /// <param name="solidA">Solid A</param>
        /// <param name="solidB">Solid B</param>
        /// <param name="bOmitNonPlanar">True/False</param>
        /// <param name="intersectionPoint">Intersection Point</param>
        /// <returns>Returns True/False</returns>
        public static bool CheckClash(BrepSolid solidA, BrepSolid solidB, bool bOmitNonPlanar,
            out Vector3 intersectionPoint)
        {
            // On a false result intersectionPoint is Vector3.Zero. A null solid gives false
            // without any test.
            intersectionPoint = Vector3.Zero;
            if ((null != solidA) && (null != solidB))
            {
                //Check the edges of A with the faces of B
                Box solidABoundingBox = solidA.GetBoundingBox(Matrix4.Identity);
                Box solidBBoundingBox = solidB.GetBoundingBox(Matrix4.Identity);

                // Edges of A, including the added cone-face edges, are tested against B's faces
                // first, then B's edges against A's. The first test that succeeds ends the check
                // and supplies the point.
                if (!ClashEdgesWithSolid(GetClashEdgeList(solidA), solidABoundingBox, solidB,
                                solidBBoundingBox, bOmitNonPlanar, out intersectionPoint))
                {
                    if (!ClashEdgesWithSolid(GetClashEdgeList(solidB), solidBBoundingBox, solidA,
                                    solidABoundingBox, bOmitNonPlanar, out intersectionPoint))
                    {
                        // This runs only when no edge crossed a face. If both vertex lists have
                        // the same length and match pair by pair in order according to Compare,
                        // the solids are treated as coincident and clash at the first vertex. A
                        // single differing pair, a different count or an empty list skips this
                        // test.
                        IEnumerable<Vertex> vertexSetA = solidA.VertexList;
                        IEnumerable<Vertex> vertexSetB = solidB.VertexList;
                        //Check if both have same number of vertices
                        if (vertexSetA.Count() == vertexSetB.Count())
                        {
                            //Get vertexlists of each solid
                            IEnumerator<Vertex> vertexSetAList = vertexSetA.GetEnumerator();
                            IEnumerator<Vertex> vertexSetBList = vertexSetB.GetEnumerator();
                            bool bfail = true;
                            //Checkfor all vertices of each solid having same positions
                            Vertex firstVertex = null;
                            while (vertexSetAList.MoveNext() && vertexSetBList.MoveNext())
                            {
                                if (!vertexSetAList.Current.Compare(vertexSetBList.Current))
                                {
                                    bfail = false;
                                    break;
                                }
                                else
                                {
                                    if (null == firstVertex)
                                        firstVertex = vertexSetAList.Current;
                                }

                            }
                            if (bfail && null != firstVertex)
                            {
                                intersectionPoint = firstVertex.Position;
                                return true;
                            }
                        }

                        //One more check - for cones which are clashing
                        if (ClashConeFaces(solidA, solidB, solidABoundingBox, solidBBoundingBox,
                            ref intersectionPoint))
                        {
                            return true;
                        }

                        return false;
                    }
                    else
                        return true;
                }
                else
                    return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns true for the first Line edge that passes into the solid, along with the clash
        /// point; edges with other curves are skipped. For each edge, hits on the solid's faces are
        /// gathered as distances along the edge, each with a code. The edge clashes when there is
        /// one hit, or when CheckForZoneOverlap keeps a zone that overlaps the edge.
        /// </summary>
        public static bool ClashEdgesWithSolid(IEnumerable<Edge> edges, Box edgesBox,
            BrepSolid solid, Box solidBoundingBox,
            bool bOmitNonPlanar,
            out Vector3 intersectionPoint)
        {
            // n is reused for every edge. It becomes the edge's unit direction and is also used to
            // place the clash point.
            Vector3 n = default(Vector3);
            intersectionPoint = Vector3.Zero;
            List<Face> facesNearEdge = new List<Face>();
            // A planar face is kept only when the corners of edgesBox have signed distances
            // (normal · p + Distance) of both signs. A plane that misses or only touches the box
            // is dropped. Example: distances from -2 to 3 give a product of -6, so the face is
            // kept; distances from 1 to 3 give 3, so it is dropped. Curved faces are always kept.
            foreach (Face face in solid.FaceList)
            {
                if (face.Surface is Plane)
                {
                    Plane faceSurface = face.Surface as Plane;
                    double dMin = double.MaxValue, dMax = double.MinValue;
                    foreach (Vector3 p in edgesBox.GetBoundaryVertices())
                    {
                        double t = p % faceSurface.Normal;
                        dMin = Math.Min(dMin, t);
                        dMax = Math.Max(dMax, t);
                    }
                    dMin += faceSurface.Distance;
                    dMax += faceSurface.Distance;

                    if (dMin * dMax < 0)
                        facesNearEdge.Add(face);
                }
                else
                    facesNearEdge.Add(face);
            }

            foreach (Edge edge in edges)
            {
                if (edge.Curve is Line)
                {
                    double edgeLength = 0.0;
                    bool bOverLap = true;
                    List<double[]> resultSet = new List<double[]>();
                    // On each axis the edge's extent must overlap the solid's box (strictly,
                    // through CheckOverlap), and one failing axis stops the edge. The same pass
                    // builds the direction and the squared length. Example: an edge from (0,0,0)
                    // to (3,4,0) gives n = (3,4,0) and a squared length of 25.
                    for (int i = 0; i < 3; i++)
                    {
                        double min = Math.Min(edge.StartVertex.Position[i], edge.EndVertex.Position[i]);
                        double max = Math.Max(edge.StartVertex.Position[i], edge.EndVertex.Position[i]);
                        if (CheckOverlap(min, max, solidBoundingBox.MinPoint[i],
                            solidBoundingBox.MaxPoint[i]))
                        {
                            n[i] = edge.EndVertex.Position[i] - edge.StartVertex.Position[i];
                            edgeLength += n[i] * n[i];
                        }
                        else
                        {
                            bOverLap = false;
                            break;
                        }
                    }
                    // Edges with a squared length under 0.001 are not tested, which leaves
                    // resultSet empty. In the example, the length becomes 5 and n becomes (0.6,
                    // 0.8, 0).
                    if (bOverLap && (edgeLength >= 0.001))
                    {
                        edgeLength = Math.Sqrt(edgeLength);
                        for (int i = 0; i < 3; i++)
                            n[i] = n[i] / edgeLength;

                        foreach (Face face in facesNearEdge)
                        {
                            if (face.Surface is Plane)
                            {
                                double dIntersection = 0;
                                // Each face test returns -1 for no hit, otherwise a code plus the
                                // hit's distance along the edge. StoreResults merges the codes and
                                // distances.
                                int iTest = ClashLineEdgeWithPlaneFace(edge, face, n,
                                                        out dIntersection);
                                if (iTest >= 0)
                                    StoreResults(resultSet, dIntersection, iTest);
                            }
                            else if ((face.Surface is Cone) && !bOmitNonPlanar)
                            {
                                double dIntersection = 0;
                                int iTest = ClashLineEdgeWithConeFace(edge, face,
                                                        out dIntersection);
                                if (iTest >= 0)
                                    StoreResults(resultSet, dIntersection, iTest);
                            }
                        }
                    }

                    // With a single hit, CalculateClashPoint places the clash. With more hits,
                    // CheckForZoneOverlap overwrites clash. The point is the start vertex plus n
                    // times clash, a distance along the unit direction.
                    if (resultSet.Count > 0)
                    {
                        double clash = CalculateClashPoint(edgeLength, resultSet[0]);

                        if (((resultSet.Count == 1) ||
                                (resultSet.Count > 1) && CheckForZoneOverlap(0, edgeLength, resultSet, out clash)))
                        {
                            for (int i = 0; i < 3; i++)
                                intersectionPoint[i] = edge.StartVertex.Position[i] + (n[i] * clash);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Takes one stored hit [distance, code] and returns where the clash lies on an edge of
        /// length ptl2. A distance within 0 to ptl2 is returned as it is: length 5 and distance 2
        /// give 2. Because test2 stays 0, a distance outside that range falls through to the second
        /// test and yields 0, the edge start.
        /// </summary>
        private static double CalculateClashPoint(double ptl2, double[] resultSet)
        {
            double clash = 0;
            double test1 = 0;
            double test2 = 0;

            if (Math.Abs(resultSet[1] + 1) > 0.5)
                test1 = resultSet[0];
            else if (Math.Abs(resultSet[1] + 1) > 0.5)
                test2 = resultSet[0];

            if ((0 - test1) * (test1 - ptl2) >= 0)
                clash = test1;
            else if ((0 - test2) * (test2 - ptl2) >= 0)
                clash = test2;
            else if ((test1 - 0) * (0 - test2) >= 0)
                clash = 0;
            else if ((test1 - ptl2) * (ptl2 - test2) >= 0)
                clash = ptl2;

            return clash;
        }

        /// <summary>
        /// Orders the hits by distance, marks some of them with code -1 under the rules below, and
        /// uses the kept hits to bound a zone. True means that zone overlaps the range ptl1..ptl2,
        /// with clash set to a point lying in both.
        /// </summary>
        private static bool CheckForZoneOverlap(double ptl1, double ptl2, List<double[]> results, out double clash)
        {
            bool switched = true;
            double temp = 0;

            clash = 0;

            // This is a bubble sort by distance. Rows are exchanged element by element, so each
            // array keeps its place in the list while its contents move, and the caller's list
            // ends up sorted by content.
            while (switched)
            {
                switched = false;
                for (int i = 0; i < results.Count - 1; i++)
                {
                    if (results[i + 1][0] < results[i][0])
                    {
                        switched = true;
                        temp = results[i][0];

                        results[i][0] = results[i + 1][0];
                        results[i + 1][0] = temp;
                        temp = results[i][1];
                        results[i][1] = results[i + 1][1];
                        results[i + 1][1] = temp;
                    }
                }
            }

            // topfaces starts at -1 and flips with each hit that is kept. Code 10 is dropped while
            // topfaces is 1 and code 11 while it is -1. A hit with code 0 or 1 is dropped while
            // topfaces is -1 if the next hit's code is 2 or lower, or 10. Dropped hits do not flip
            // topfaces, and the last hit is never examined. Example: codes [0, 1] drop the first
            // hit.
            int topfaces = -1;

            for (int i = 0; i < results.Count - 1; i++)
            {
                double[] resultHolder = results[i];
                int index = Convert.ToInt32(resultHolder[1] + 0.001);

                if (index == 10 && topfaces == 1)
                {
                    resultHolder[1] = -1;
                    continue;
                }
                if (index == 11 && topfaces == -1)
                {
                    resultHolder[1] = -1;
                    continue;
                }
                if (index <= 1)
                {
                    if (i == results.Count - 1)
                    {
                        resultHolder[1] = -1;
                        continue;
                    }
                    else if (topfaces == -1)
                    {
                        int index2;

                        index2 = Convert.ToInt32(results[i + 1][1] + 0.001);
                        if (index2 <= 2 || index2 == 10)
                        {
                            resultHolder[1] = -1;
                            continue;
                        }
                    }
                }
                topfaces = -topfaces;
            }

            // The distances of kept hits (code not -1) give the zone bounds ptl11 and ptl21. A
            // bound that is not found stays 0.
            int index1 = 0;
            double ptl11 = 0, ptl21 = 0;

            for (int i = index1; i < results.Count; i++)
            {
                double[] resultHolder = results[i];
                if (Math.Abs(resultHolder[1] + 1) > 0.5)
                {
                    ptl11 = resultHolder[0];
                    index1++;
                    break;
                }
            }

            for (int i = index1; i < results.Count; i++)
            {
                double[] resultHolder = results[i];
                if (Math.Abs(resultHolder[1] + 1) > 0.5)
                {
                    ptl21 = resultHolder[0];
                    index1++;
                    break;
                }
            }

            // The zone must overlap the edge range strictly. Example: edge 0..5 and zone 2..7
            // overlap, and because 2 lies in 0..5, clash is 2; a zone of 6..8 returns false. With
            // ptl1 at 0, as the caller passes, a ptl21 left at 0 always fails the overlap test.
            if (CheckOverlap(ptl1, ptl2, ptl11, ptl21))
            {
                if ((ptl1 - ptl11) * (ptl11 - ptl2) >= 0)
                    clash = ptl11;
                else if ((ptl1 - ptl21) * (ptl21 - ptl2) >= 0)
                    clash = ptl21;
                else if ((ptl11 - ptl1) * (ptl1 - ptl21) >= 0)
                    clash = ptl1;
                else if ((ptl11 - ptl2) * (ptl2 - ptl21) >= 0)
                    clash = ptl2;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a hit [distance, code] to results. A hit with code 0 or 1 that lies within 0.1 of
        /// an existing hit is merged into the first such hit instead of being added. The existing
        /// code gains 10 if it is below 10, then becomes 1 if the new code is 1. Example: [3.00, 0]
        /// plus a new 3.05 with code 0 gives [3.00, 10]; with code 1 it gives [3.00, 1]. The first
        /// hit and any code of 2 or above are always appended.
        /// </summary>
        private static void StoreResults(List<double[]> results, double intersection, int output)
        {
            if (results.Count != 0 && output < 2)
            {
                bool unique = true;

                foreach (double[] value in results)
                {
                    if (Math.Abs(value[0] - intersection) <= 0.1)
                    {
                        if (value[1] < 10)
                            value[1] = value[1] + 10;
                        if (output == 1)
                            value[1] = 1;
                        unique = false;
                        break;
                    }
                }
                if (unique)
                {
                    double[] temp = new double[2];
                    temp[0] = intersection;
                    temp[1] = output;

                    results.Add(temp);
                }
            }
            else
            {
                double[] temp = new double[2];
                temp[0] = intersection;
                temp[1] = output;

                results.Add(temp);
            }
        }

        /// <summary>
        /// Intersects the edge's whole line with the cone and takes the first point that lies on
        /// the bounded edge and inside the face's outer loop. It returns that point's parameter on
        /// the line with code 12. It returns -1 when no such point exists, or when the surface is
        /// not a cone or the curve is not a line.
        /// </summary>
        private static int ClashLineEdgeWithConeFace(Edge edge, Face face, out double intersection)
        {
            intersection = 0.0;
            Cone cone = face.Surface as Cone;
            Line line = edge.Curve as Line;
            if ((null != cone) && (null != line))
            {
                Vector3[] results = Intersect.LineCone(line, cone);
                if (null != results)
                {
                    foreach (Vector3 result in results)
                    {
                        if (edge.IsOnEdge(result))
                        {
                            if (face.PointWithinOuterLoop(result))
                            {
                                intersection = line.NearParameter(result);
                                return (12);
                            }
                        }
                    }
                }
            }
            return (-1);
        }

        /// <summary>
        /// Returns -1 when the edge misses the face, otherwise a code: 0 or 1 for a hit inside the
        /// face, 2 or 12 for a hit on its boundary, where the 1 marks an edge direction running
        /// with the plane normal. intersection is set to the hit's distance from the start vertex
        /// along the unit edgeNormal.
        /// </summary>
        private static int ClashLineEdgeWithPlaneFace(Edge edge, Face face, Vector3 edgeNormal, out double intersection)
        {
            double n = 0.0;
            double d = 0.0;
            intersection = 0.0;
            Plane plane = face.Surface as Plane;
            if (null != plane)
            {
                double startDist = plane.Normal % (edge.StartVertex.Position) + plane.Distance;
                double endDist = plane.Normal % (edge.EndVertex.Position) + plane.Distance;

                // If both ends are more than 0.001 from the plane on the same side, the edge
                // cannot cross it. An end within 0.001 of the plane still counts as crossing.
                if ((startDist > 0.001 &&
                    endDist > 0.001) ||
                    (startDist < -0.001 &&
                    endDist < -0.001))
                    return -1;
                else
                {
                    // Here the plane's offset comes from the first facet point of the first loop,
                    // not from plane.Distance. n is the start's offset from that point along the
                    // normal, and d is the normal's dot product with the edge direction, so -n/d
                    // is the distance along the edge to the plane. Example: normal (0,0,1), start
                    // 2 below the point, direction (0,0,1) give n = -2, d = 1 and a distance of 2.
                    Vector3 loopFirstPoint = face.LoopList[0].GetLoopFacets().ElementAt<Vector3>(0);
                    for (int i = 0; i < 3; i++)
                    {
                        n += (edge.StartVertex.Position[i] - loopFirstPoint[i]) * plane.Normal[i];
                        d += plane.Normal[i] * edgeNormal[i];
                    }
                    // An edge nearly parallel to the plane (|d| at most 0.001) returns -1, even
                    // when it lies in the plane.
                    if (Math.Abs(d) > 0.001)
                    {
                        intersection = -n / d;

                        Vector3 v = default(Vector3);
                        for (int i = 0; i < 3; i++)
                        {
                            v[i] = edge.StartVertex.Position[i] + edgeNormal[i] * intersection;
                        }

                        // The hit point is classified against the face with its inner loops
                        // included, and a point outside the face ends the test.
                        Face.PointOnFaceState pState = face.PointInPlaneFaceCheckInnerLoops(v);

                        if (pState == Face.PointOnFaceState.Outside)
                            return -1;

                        // v lies on the plane, so the sign of (v + edgeNormal - loop point) ·
                        // normal is the sign of the edge direction against the normal. Normalizing
                        // the vector does not change that sign. In the example above the sign is
                        // positive, which gives code 1.
                        double[] checkVector = new double[3];
                        for (int i = 0; i < 3; i++)
                            checkVector[i] = v[i] + edgeNormal[i] - loopFirstPoint[i];

                        double temp = Math.Sqrt(checkVector[0] * checkVector[0] +
                                                checkVector[1] * checkVector[1] +
                                                checkVector[2] * checkVector[2]);
                        for (int i = 0; i < 3; i++)
                        {
                            checkVector[i] = checkVector[i] / temp;
                        }
                        temp = checkVector[0] * plane.Normal[0] +
                                checkVector[1] * plane.Normal[1] +
                                checkVector[2] * plane.Normal[2];

                        int output = 0;

                        if (temp > 0)
                            output = 1;
                        // Boundary hits become code * 10 + 2, so 0 becomes 2 and 1 becomes 12.
                        if (pState == Face.PointOnFaceState.Boundary)
                            output = output * 10 + 2;
                        return (output);
                    }
                    else
                        return -1;
                }
            }
            else
                return -1;
        }

        /// <summary>   
        /// Checks for overlapping zones
        /// </summary>   
        /// <param name="zone1Min">Zone 1 Minimum</param>
        /// <param name="zone1Max">Zone 1 Maximum</param>
        /// <param name="zone2Min">Zone 2 Minimum</param>
        /// <param name="zone2Max">Zone 2 Maximum</param>
        /// <returns>Returns True or False</returns>
        public static bool CheckOverlap(double zone1Min, double zone1Max, double zone2Min, double zone2Max)
        {
            // Ranges that only touch do not count as overlapping: 0..5 and 5..8 give false. The
            // test relies on each minimum being no larger than its maximum.
            if (zone2Min >= zone1Max || zone2Max <= zone1Min)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        #endregion
    }

}

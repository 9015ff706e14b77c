using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.VU
    {
    //! Class containing static methods supporting VU boolean operations.
    public sealed partial class SimpleBoolOps
        {
        /// <summary>
        /// Static methods only, so the private constructor keeps the class from being created.
        /// </summary>
        private SimpleBoolOps () {}

        //! Make a boundary around the input points.  Each edge gets the mask on both sides.
        //! A point equal to the start of the current loop closes that loop and starts a new one.
        static bool LoadLoop (Graph graph, System.Collections.Generic.IList<DPoint3d> loop, Mask mask)
            {
            int loopLength = loop.Count;
            // Fewer than 3 points cannot bound an area, so nothing is added and the caller sees
            // false.
            if (loopLength < 3) return false;
            int sideStartIndex = 0, currIndex;
            Node node       = Node.NullNode;
            for (currIndex = 0; currIndex < loopLength; currIndex++) 
                {
                // if the point repeats the start of the current loop, close that loop
                if ( currIndex > sideStartIndex)
                    {
                    DPoint3d backUp = loop[sideStartIndex];
                    DPoint3d currPos = loop[currIndex];
                    // Only the first point of the current loop closes it, so a repeat of any other
                    // point stays as a vertex.
                    if (currPos.Equals(backUp))
                        {
                        // end this loop & start a new one
                        node = Node.NullNode;
                        // The next loop starts after the closing point, so the repeated point is
                        // never inserted twice.
                        sideStartIndex = currIndex + 1;
                        continue;
                        }
                     }
                DPoint3d pos = loop[currIndex];
                // A null node starts a new edge chain, and each later call extends the chain from
                // the node just made.
                node = graph.SplitEdge(node, pos, mask, mask);
                }
            return true;
            }
        
        //! Clear the clearedMask on both sides of an edge if neither side has the markMask.
        static unsafe void ClearBothSidesIfNeitherSideMarked (Graph graph, Node node, Mask markMask, Mask clearedMask )
            {
            // Both sides are tested and cleared together so the edge never ends up with the
            // cleared mask on one side only.
            Node mate = new Node (vu_edgeMate (node.m_pNode));
            if (vu_getMask (node.m_pNode, markMask.mask) == 0 
                        && vu_getMask( mate.m_pNode, markMask.mask) == 0)
                {
                vu_clrMask (node.m_pNode, clearedMask.mask);
                vu_clrMask (mate.m_pNode, clearedMask.mask);
                }
            }

        //! Clear the clearedMask from every edge that has the markMask on neither side.
        public static void PurgeInternalizedBoundaries ( Graph graph, Mask markMask, Mask clearedMask )
            {
            foreach (Node node in graph.AllNodes ())
                {
                ClearBothSidesIfNeitherSideMarked (graph, node, markMask, clearedMask);
                }
            }
        
        //! Scan faces with null child nodes, regularizing out concave intrusions by marking those parts of the intrusion exterior.
        public static unsafe void RegularizeNullNodeFaces ( Graph graph, Mask boundaryMask, Mask exteriorMask )
            {
            // The grabbed mask is dropped before returning, so each call gives its mask back to the graph.
            Mask nodeMask = new Mask (vu_grabMask (graph.mGraph));
            // clear node mask everywhere 
            vu_clearMaskInSet (graph.mGraph, nodeMask.mask);
            foreach (Node seedNode in graph.Faces ())
                {
                // A face of exactly two nodes is a null face, marked so the vertex searches below
                // can step over it.
                if (graph.CountAroundFace (seedNode) == 2)
                    graph.SetMaskAroundFace (seedNode, nodeMask);
                }
            //! This search selects null nodes:
            NodeMaskTester searchCondition = new NodeMaskTester ( nodeMask, false );
            foreach (Node nSeed in graph.Faces ())
                {
                if (graph.GetMaskAsBool (nSeed, nodeMask))
                    {
                    Node firstNode  = graph.SearchAroundVertex         ( nSeed, searchCondition );
                    Node lastNode   = graph.SearchAroundVertexReversed ( nSeed, searchCondition );
                    // Null-face runs that lead nowhere, or that return to the same real face, are
                    // left unchanged.
                    if ( firstNode.m_pNode != null && lastNode.m_pNode != null && firstNode != lastNode)
                        {
                        // The flipped faces become exterior if either bordering real face already
                        // is.
                        bool setExterior = graph.GetMaskAsBool (firstNode, exteriorMask) 
                                        || graph.GetMaskAsBool (lastNode, exteriorMask);
                        // The loop walks around the vertex from lastNode and stops at the first
                        // face that is not a null face.
                        for (Node flipNode = graph.VertexSuccessor (lastNode); 
                                graph.GetMaskAsBool (flipNode, nodeMask);
                                flipNode = graph.VertexSuccessor (flipNode) )
                            {
                            foreach (Node node in graph.NodesAroundFace (flipNode))
                                {
                                // Clearing the null mask removes the face from the null set, so
                                // later seeds skip it.
                                graph.SetMask    (node, nodeMask, false);
                                graph.SetMask    (node, exteriorMask, setExterior);
                                }
                            ClearBothSidesIfNeitherSideMarked (graph, flipNode, exteriorMask, boundaryMask);
                            }
                        ClearBothSidesIfNeitherSideMarked (graph, firstNode, exteriorMask, boundaryMask);
                        }
                    }
                    
                }

            vu_dropMask (graph.mGraph, nodeMask.mask);
            }

        //! Execute one boolean operation on two loops.
        public static unsafe void BinaryBoolOp (Graph graph, System.Collections.Generic.IList<DPoint3d> loopA, System.Collections.Generic.IList<DPoint3d> loopB, BoolOp selector, bool fullCleanup )
            {
            // Orphaned nodes are returned before loading so they are not part of the merge.
            vu_returnOrphans (graph.mGraph);

            // If loopA has fewer than 3 points, loopB is never loaded and the graph is left
            // unchanged.
            if (LoadLoop ( graph, loopA, Mask.INPUT_A_EDGE) && LoadLoop (graph, loopB, Mask.INPUT_B_EDGE) )
                {
                      // The parity merge splits edges at crossings so the faces of both loops
                      // share one planar graph.
                      vu_vcumulateOrUnionFaceLoops (graph.mGraph, vumergetype.VUUNION_PARITY);
                      vu_markBreaks (graph.mGraph);
                      
                      Mask maskA = new Mask (vu_grabMask (graph.mGraph));
                      Mask maskB = new Mask (vu_grabMask (graph.mGraph));

                      // After this, maskA marks faces outside loop A by parity and maskB faces
                      // outside loop B, as the selector tests read them.
                      graph.MarkParity (maskA, maskA, Mask.INPUT_A_EDGE);
                      graph.MarkParity (maskB, maskB, Mask.INPUT_B_EDGE);


                      Mask exteriorMask = Mask.EXTERIOR_EDGE;
                      // The exterior mask is cleared first so only the faces chosen by the
                      // selector end up exterior.
                      vu_clearMaskInSet (graph.mGraph, exteriorMask.mask);

                      foreach (Node seedNode in graph.Faces ())
                          {
                          Node node = seedNode;
                          bool makeExternal = false;
                          // A face is exterior to the union only when it lies outside both loops.
                          if (selector == BoolOp.Union)    // exterior of union is outside both
                              {
                              makeExternal = graph.GetMaskAsBool (node, maskA) &&
                                              graph.GetMaskAsBool (node, maskB);
                              }
                          else if (selector == BoolOp.Intersect)
                              {
                              // A face is exterior to the intersection when it lies outside either
                              // loop.
                              makeExternal = graph.GetMaskAsBool (node, maskA) ||
                                              graph.GetMaskAsBool (node, maskB);
                              }
                          else if (selector == BoolOp.Minus)
                              {
                              // A face stays interior to A minus B only when it lies inside A and
                              // outside B.
                              makeExternal = graph.GetMaskAsBool (node, maskA)
                                               || !graph.GetMaskAsBool (node, maskB);
                              }
                          // Any other selector value marks no face exterior.
                          if (makeExternal)
                              graph.SetMaskAroundFace (node, Mask.EXTERIOR_EDGE);
                          }
                      if (fullCleanup)
                          {
                          GraphWriter writer = new GraphWriter();
                          // The steps run in this order: null faces are flipped, then boundary
                          // masks between same-kind faces are cleared, then unmarked edges are
                          // freed, then dangling edges are removed.
                          RegularizeNullNodeFaces (graph, Mask.BOUNDARY_EDGE, Mask.EXTERIOR_EDGE);
                          PurgeInternalizedBoundaries ( graph, Mask.EXTERIOR_EDGE, Mask.BOUNDARY_EDGE);
                          vu_freeNonMarkedEdges (graph.mGraph, Mask.BOUNDARY_EDGE.mask);
                          graph.RemoveDanglingEdges ();
                          }
                      // Both grabbed masks are returned to the graph whether or not cleanup ran.
                      vu_dropMask (graph.mGraph, maskA.mask);
                      vu_dropMask (graph.mGraph, maskB.mask);
                      }
            }

        //! Return the nodes of the boundary loop that starts at startNode, following edges with the boundary mask.
        //! The list stops before it would return to startNode.
        public static unsafe IEnumerable<Node> NodesAroundBoundaryLoop ( Graph graph, Node startNode ) 
            {
            Mask allMask        = Mask.BOUNDARY_EDGE;
            // The graph node count caps the walk, so a loop that never returns to startNode still
            // ends.
            int limit = vu_getCount (graph.mGraph);

            List<Node> nodes    = new List<Node> ();
            nodes.Add (startNode);
            Node currNode       = startNode;
            for (int i = 0; i < limit; i++)
                {
                Node node   = new Node (vu_fsucc (currNode.m_pNode));
                // The walk turns at each vertex to the next boundary edge found by the reversed
                // search.
                Node nextNode = graph.SearchAroundVertexReversed (node, new NodeMaskTester ( allMask, true));
                if (nextNode == Node.NullNode || nextNode == startNode)
                    break;
                currNode = nextNode;
                nodes.Add (nextNode);
                }
            return nodes;  
            }

        //! Integrate cross products around the boundary loop.
        //! Return the signed xy area if at least 3 distinct nodes.  Else return 0.
        public static double BoundaryLoopArea ( Graph graph, Node startNode)
            {
            double area = 0.0;
            int i = 0;
            DPoint3d xyz0, xyz1;
            // The start point is the fixed apex of every triangle in the fan below.
            graph.GetXYZ (startNode, out xyz0); xyz1 = xyz0;
            DPoint3d xyz2;
            
            foreach (Node node0 in NodesAroundBoundaryLoop (graph, startNode))
                {
                Node node2 = node0;
                graph.GetXYZ (node2, out xyz2);
                // The first two points form no triangle, so a loop with fewer than 3 nodes keeps
                // area 0.
                if (i > 1)
                    {
                    // Each triangle is start point, previous point, current point. For a unit
                    // square from (0,0), the cross products are 1 and 1, so the result is 1.
                    area += xyz0.CrossProductToPointsXY (xyz1, xyz2);
                    }
                xyz1 = xyz2;
                ++i;
                }
            // Half the summed cross products is the signed area. It is positive for a
            // counterclockwise loop in xy.
            return area * 0.5;
            }

        //! set the mask on all edges around boundaryLoop.
        public static void SetMaskAroundBoundaryLoop ( Graph graph, Node startNode, Mask mask, bool value)
            {
            foreach (Node node in NodesAroundBoundaryLoop (graph, startNode))
                {
                Node node2 = node;
                graph.SetMask (node2, mask, value);
                }
            }

        //! Find faces bounded by a CCW boundary loop.
        //! For each, return a pair (outer, outer) followed by a pair (outer, inner) for each CW inner loop.
        public static unsafe IEnumerable<NodePair> FacesWithHoles ( Graph graph )
            {
            // This mask records nodes already handled, so each face and loop is reported at most
            // once.
            Mask outputMask = new Mask (vu_grabMask (graph.mGraph));
            List<NodePair> pairs = new List<NodePair> ();
            List<Node> inLoops   = new List<Node> ();
            vu_clearMaskInSet (graph.mGraph, outputMask.mask);
            foreach (Node node0 in graph.AllNodes ())
                {
                Node node2 = node0;
                if (graph.GetMaskAsBool (node2, outputMask))
                    continue;
                if (graph.GetMaskAsBool (node2, Mask.EXTERIOR_EDGE))
                    {
                    // The whole exterior face is marked, so none of its other nodes start a new
                    // pass.
                    graph.SetMaskAroundFace (node2, outputMask);  // ignore it next time
                    continue;                                       // not interested
                    }
                Node holeNode = Node.NullNode;
                inLoops.Clear ();
                foreach (Node node1 in graph.NodesAroundFace (node2))
                    {
                    Node node3 = node1;
                    if (graph.GetMaskAsBool (node3, outputMask))
                        continue;               // ignore it
                    if (graph.GetMaskAsBool (node3, Mask.BOUNDARY_EDGE))
                        {
                        // This is a closed chain of edges marked with BOUNDARY_EDGE.
                        SetMaskAroundBoundaryLoop (graph, node3, outputMask, true);
                        // is it CCW in xy?
                        double area = BoundaryLoopArea (graph, node3);
                        // A positive-area loop is taken as the outer boundary. If several occur on
                        // one face, the last one is kept.
                        if ( area > 0.0)
                            holeNode = node3;
                        else
                            inLoops.Add (node3);    // nodes of inner loops are CW
                        }
                    else 
                        {
                        graph.SetMask (node3, outputMask);  // ignore it
                        continue;
                        }
                    }
                // A face with no counterclockwise loop adds no pairs, even if it has clockwise
                // loops.
                if ( holeNode.m_pNode != null)
                    {
                    // Drop in a node-pair for the outer loop, then one pairing the outer loop with each inner loop.
                    NodePair outerSeed = new NodePair (holeNode, holeNode);
                    pairs.Add (outerSeed);

                    foreach (Node node in inLoops)
                        {
                        Node innerLoop = node;
                        NodePair pair = new NodePair (holeNode, innerLoop);
                        pairs.Add (pair);
                        }
                    }
                }
            vu_dropMask (graph.mGraph, outputMask.mask);
            return pairs;
            }        
        }
    
    //! Class containing static methods to build VU polygons.
    public sealed partial class Builder
        {
        //! A way to verify that this class can be reached by projected assemblies.
        public static readonly int HelloBuilder = 1;
        /// <summary>
        /// Static methods only, so the private constructor keeps the class from being created.
        /// </summary>
        private Builder () {}

        //! Construct a closed loop through the points, with leftMask and rightMask on the two sides of each edge.
        //! Return the node at the first point, or NullNode if there are fewer than 3 points.
        public static Node CreateLoop (Graph graph, System.Collections.Generic.IList<DPoint3d> loop, Mask leftMask
                , Mask rightMask
                )
            {
            int numVertex = loop.Count;
            // too short?
            if (numVertex < 3)
                return Node.NullNode;
            Node currNode, returnFirstNode, nextNode = Node.NullNode;
            returnFirstNode = Node.NullNode;
            // Put in a loop
            for (int i = 0; i < numVertex; i++)
                {
                DPoint3d xyz = loop[i];
                // The first call starts from NullNode; each later call adds the next point after
                // the previous node.
                currNode = graph.SplitEdge ( nextNode, xyz, leftMask, rightMask);
                nextNode = currNode;
                if (i == 0)
                    returnFirstNode = currNode;
                }
            return returnFirstNode;
            }
        //! Construct a simple rectangular graph from two opposite corners and optionally add interpolated points on each side.
        //! All four corners of the rectangle will lie on the rectangle defined by the parameters.
        //! leftMask and rightMask are set on the two sides of each edge.
        //! Return the node at xyz00.
        public static Node CreateRectangle ( Graph graph, DPoint3d xyz00, DPoint3d xyz11, int numberOfExtraPointsBottom, int numberOfExtraPointsRight, int numberOfExtraPointsTop, int numberOfExtraPointsLeft, Mask leftMask, Mask rightMask)
            {
            Node node00, node10, node11, node01;

            // xyz10 takes its z from xyz00 and xyz01 takes its z from xyz11, so a rectangle with
            // differing z is not planar.
            DPoint3d xyz10 = new DPoint3d ( xyz11.X, xyz00.Y, xyz00.Z);
            DPoint3d xyz01 = new DPoint3d ( xyz00.X, xyz11.Y, xyz11.Z);

            node00 = graph.SplitEdge (Node.NullNode, xyz00, leftMask, rightMask);
            node10 = graph.SplitEdge ( node00, xyz10, leftMask, rightMask);
            node11 = graph.SplitEdge ( node10, xyz11, leftMask, rightMask);
            node01 = graph.SplitEdge ( node11, xyz01, leftMask, rightMask);
            
            // Each side is split after all four corners exist, so every face successor is the next
            // corner.
            InterpolateEdge (graph, node00, numberOfExtraPointsBottom, leftMask, rightMask);
            InterpolateEdge (graph, node10, numberOfExtraPointsRight, leftMask, rightMask);
            InterpolateEdge (graph, node11, numberOfExtraPointsTop, leftMask, rightMask);
            InterpolateEdge (graph, node01, numberOfExtraPointsLeft, leftMask, rightMask);

            return node00;
            }


        //! Construct a simple rectangular graph from two opposite corners.  All corners take the z of xyz0.
        //! leftMask and rightMask are set on the two sides of each edge.
        //! Return the node at xyz0.
        public static Node CreateRectangle ( Graph graph, DPoint3d xyz0, DPoint3d xyz1, Mask leftMask, Mask rightMask)
            {
            Node retNode        = Node.NullNode, next  = Node.NullNode, first = Node.NullNode;
            for (int i = 0; i < 4; i++)
                {
                DPoint3d contributeCurrPt = xyz0;
                // Corners go (x0,y0), (x1,y0), (x1,y1), (x0,y1), and all of them keep the z of
                // xyz0.
                if (i > 1)
                    contributeCurrPt.Y = xyz1.Y;
                if ((1 == i) || (2 == i))
                    contributeCurrPt.X = xyz1.X;
                next = graph.SplitEdge ( retNode, contributeCurrPt, leftMask, rightMask);
                retNode = next;
                if (0 == i) 
                    first = next;
                }
            return first;
            }

        //! Insert nodes along the edge from baseNode to its face successor, evenly spaced on the line between them. If numberOfPointsToAdd
        //! is 4, new nodes are placed at t = 0.2, 0.4, 0.6, 0.8 
        //! leftMask and rightMask are set on the two sides of each new edge.
        //! t = 0.0 would be where the baseNode's xyz exists and t = 1.0 would be the xyz of the node after baseNode.
        //! Return the last inserted node, or baseNode if none is added.
        public static unsafe Node InterpolateEdge (Graph graph, Node baseNode, int numberOfPointsToAdd, Mask leftMask, Mask rightMask)
            {
            if ( numberOfPointsToAdd <= 0)
                return baseNode;
            int numPtToAdd      = numberOfPointsToAdd;
            Node iterativeNode  = baseNode;
            DPoint3d interpolatedPt;
            double fraction;
            DPoint3d xyz0, xyz1 ;
            graph.GetXYZ (baseNode, out xyz0);
            Node node1Prt       = baseNode;
            // Both end points are read before any split, because every split changes baseNode's
            // face successor.
            Node nextNode       = new Node (vu_fsucc (node1Prt.m_pNode));
            graph.GetXYZ (nextNode, out xyz1);
            // For 4 added points the step is 1/5, giving t = 0.2, 0.4, 0.6, 0.8.
            fraction            = 1 / (double)(numPtToAdd + 1);
            for ( int r = 1; r <= numPtToAdd; r++)
                {
                interpolatedPt  = DPoint3d.Interpolate (xyz0, (double) (r) * fraction, xyz1);
                
                // Each split follows the node just added, so the new points stay in order along
                // the edge.
                iterativeNode   = graph.SplitEdge ( iterativeNode, interpolatedPt, leftMask, rightMask );
                }
            return iterativeNode;
            }

        //! Construct a line string using the given points.
        public static unsafe Node CreateLineString (Graph graph, System.Collections.Generic.IList<DPoint3d> points, Mask leftMask
                , Mask rightMask
                )
            {
            if (points.Count < 2)
                return Node.NullNode;
            Node tailNode, newEdgeHead = new Node(), iterativeNode;
            Node endNode = new Node();
            DPoint3d xyz0, xyz1, newXYZ;
            
            xyz0        = points[0];
            xyz1        = points[points.Count - 1];
            // The edge is first made from first point to last, then split at each middle point in
            // order.
            graph.CreateEdge ( xyz0, xyz1, out newEdgeHead, out endNode);
            int l;
            // Only the two sides of the first edge are set here; the loop below masks the sides of
            // each new split.
            vu_setMask     (newEdgeHead.m_pNode, leftMask.mask);
            vu_setMask     (endNode.m_pNode, rightMask.mask);
            iterativeNode   = newEdgeHead;
            for (l = 1; l < points.Count - 1; l++ )
                {
                newXYZ      = points[l];
                tailNode    = graph.SplitEdge ( iterativeNode, newXYZ, leftMask, rightMask);
                iterativeNode = tailNode;
                vu_setMask     (tailNode.m_pNode, leftMask.mask);
                // The vertex successor of the new node is taken as the other side of the edge, so
                // it gets rightMask.
                Node temp   = new Node (vu_vsucc (tailNode.m_pNode));
                vu_setMask (temp.m_pNode, rightMask.mask);
                }
            return newEdgeHead;
            }
        }
    }

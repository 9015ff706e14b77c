using System;
using Bentley.Structural.Ism.Api_5_0;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Bentley.Structural.Ism.ApiImp
{
    #region IsmAnalysisModelSimplifier

    /// <summary>
    /// Contains code that simplifies IsmModels.
    /// </summary>
    static class IsmAnalysisModelSimplifier
    {
        /// <summary>
        /// The tolerance for replacing planes.
        /// </summary>
        static private double s_cParallelPlaneTolerance;

        /// <summary>
        /// Static constructor.
        /// </summary>
        static IsmAnalysisModelSimplifier()
        {
            double? envValue = IsmUtilities.ReadEnvironmentVariableDouble("ISM_PLANE_PARALLEL_TOLERANCE");
            // The default tolerance of 0.005 applies unless the environment variable holds a
            // number.
            s_cParallelPlaneTolerance = envValue.HasValue ? envValue.GetValueOrDefault() : 0.005;
        }

        /// <summary>
        /// Merge nearby nodes to remove small dimension approximations.
        /// </summary>
        /// <param name="model">The model being simplified.</param>
        /// <param name="mergeableNodes">The nodes that are allowed to be merged with other nodes
        /// unless they have meaningful members.</param>
        /// <param name="tolerance">The distance tolerance.</param>
        static public void MergeNearbyNodes(IsmModel model, List<IsmNode> mergeableNodes, double tolerance)
        {
            List<IsmNode> allNodes = model.GetNodes();

            foreach( IsmNode node in mergeableNodes )
            {
                IsmPoint3D nodeLocation = node.Location;
                if( nodeLocation == null)
                {
                    continue;
                }

                foreach( IsmNode testNode in allNodes)
                {
                    // This is a reference comparison so that a node is never merged with itself.
                    if( (object)node == (object)testNode )
                    {
                        continue;
                    }

                    // A node that an earlier iteration removed from the model stays in the
                    // allNodes list. It has no model, so it is skipped and nothing is merged into
                    // it.
                    if( testNode.Model == null )
                    {
                        continue;
                    }

                    IsmPoint3D testNodeLocation = testNode.Location;
                    if (testNodeLocation == null)
                    {
                        continue;
                    }

                    if( nodeLocation.Distance(testNodeLocation) > tolerance)
                    {
                        continue;
                    }

                    // The members move onto the nearby node before the node is removed, so no
                    // member is left pointing at a removed node.
                    testNode.AddMembers(node.Members);

                    node.RemoveFromModel();

                    // A node is merged into the first node found within the tolerance, and then
                    // the search stops.
                    break;
                }
            }
        }

        /// <summary>
        /// Move nodes close to common planes
        /// </summary>
        /// <param name="model">The model being simplified.</param>
        /// <param name="moveableNodes">The nodes that are allowed to be moved.</param>
        /// <param name="tolerance">The distance tolerance.</param>
        static public void MoveNodesIntoCommonPlanes(IsmModel model, List<IsmNode> moveableNodes, double tolerance)
        {
            if( moveableNodes.Count == 0 )
            {
                return;
            }

            // The model is made read-only while the geometry is analysed, and the old flag is
            // restored in finally even if the analysis throws.
            bool oldFlag = model.SetReadOnly(true);
            Dictionary<IsmNode, Node> nodesDic;

            try
            {
                nodesDic = GetNodes(model, moveableNodes);
                Dictionary<IsmMember, Member> membersDic = GetMembers(model, nodesDic);
                List<NodePlane> planes = GetNodePlanes(model, membersDic, nodesDic, tolerance);

                // The sort must come before RemoveRedundantPlanes, because redundancy is only
                // checked against larger planes that come earlier in the list.
                planes.Sort(NodePlane.Compare);

                RemoveRedundantPlanes(planes);

                foreach( NodePlane plane in planes )
                {
                    plane.FindBestFitPlane();
                }

                MoveNodesToPlanes(planes);
            }
            finally
            {
                model.SetReadOnly(oldFlag);
            }

            // Locations are written only after the read-only flag has been restored, because
            // CommitLocationChange sets IsmNode.Location. If the try block throws, the exception
            // leaves the method and this loop never runs.
            foreach( Node node in nodesDic.Values )
            {
                node.CommitLocationChange();
            }
        }

        /// <summary>
        /// Aligns nodes that have members in common with each other. 
        /// </summary>
        /// <param name="model">The model being simplified.</param>
        /// <param name="moveableNodes">The nodes that are allowed to be moved.</param>
        /// <param name="considerCurveMembers">Consider coordinating nodes based on curve members.</param>
        /// <param name="considerSurfaceMembers">Consider coordinating surface nodes.</param>
        static public void AlignNodes(IsmModel model, List<IsmNode> moveableNodes, bool considerCurveMembers, bool considerSurfaceMembers)
        {
            if (moveableNodes.Count == 0)
            {
                return;
            }

            // Set up iteration info

            int maxIterations = 50;
            string maxIterationString = Environment.GetEnvironmentVariable("ISM_ALLIGN_NODES_MAX_ITERATION");
            if (!string.IsNullOrEmpty(maxIterationString))
            {
                int result = 0;
                if (int.TryParse(maxIterationString, out result))
                {
                    maxIterations = result;
                }
            }

            // A node within 1 mm of a line or plane is treated as already on it.
            double cDistanceTolerance = IsmUnits.OneMmInApiUnits(); // distance between node and reference vector line 
            double cVectorTolerance = IsmTolerances.VectorTolerance;
            double cIterationMoveThreshold = IsmUnits.OneMmInApiUnits();

            // Collect nodes

            Dictionary<IsmNode, IsmAnalysisModelSimplifier.Node> nodesDic = GetNodes(model, moveableNodes);

            Dictionary<Node, bool> movedNodesDic = new Dictionary<Node, bool>(); // Contains list of nodes that got adjusted

            // Align node pass 1. Find colinear member end nodes and align third point colinear

            if (considerCurveMembers)
            {
                // Pass 1 only records alignment lines for chains. The nodes move in the passes
                // that follow.
                AlignColinearCurveMemberEndNodes(model, nodesDic, cVectorTolerance, cDistanceTolerance);

                // Align node pass 2. Using coolinear node alignment (optional), movable box and surface nodes and align to box end nodes.

                AlignNodesPass(nodesDic, movedNodesDic, maxIterations, cIterationMoveThreshold, cVectorTolerance, cDistanceTolerance);

                // Adjust collinear nodes
                foreach (IsmCurveMember member in model.GetCurveMembers())
                {
                    // Interior nodes are lined up between the two passes, so the second pass also
                    // uses the lines added here.
                    AlignCurveMemberInteriorNodes(member, nodesDic);
                }

                // Align node pass 3. Using adjusted coolinear node alignment (optional), movable box and surface nodes and align to box end nodes.
                AlignNodesPass(nodesDic, movedNodesDic, maxIterations, cIterationMoveThreshold, cVectorTolerance, cDistanceTolerance);
            }

            // Align node pass 4.

            if (considerSurfaceMembers)
            {
                foreach (IsmSurfaceMember member in model.GetSurfaceMembers())
                {
                    if (member.IsPlanar)
                    {
                        // Only planar surface members add alignment planes.
                        AlignSurfaceMemberNodes(member, nodesDic);
                    }
                }

                // Using planar alignments, movable box and surface nodes and align to box end nodes.
                AlignNodesPass(nodesDic, movedNodesDic, maxIterations, cIterationMoveThreshold, cVectorTolerance, cDistanceTolerance);
            }

            // Final commit of moved nodes

            foreach (Node node in movedNodesDic.Keys)
            {
                // Only nodes that moved during some pass are written back to the model.
                node.CommitLocationChange();
            }
        }

        /// <summary>
        /// A single round of a node alignment
        /// </summary>
        /// <param name="nodesDic">Array of nodes to align.</param>
        /// <param name="movedNodesDic">Output containing all the nodes that were moved.</param>
        /// <param name="maxIterations">Max number of alignment iterations</param>
        /// <param name="cIterationMoveThreshold">Maximum stop tolerance for moves per iteration.</param>
        /// <param name="cCoolinearVectorTolerance">Parallelized alignment vectors are considered as continuation of the same alignment vector if they are within this distance.</param>
        /// <param name="cDistanceTolerance">Vector be parallel to an alignment plane or line if they are within this distance to it (in exported units).</param>
        /// <returns>True if the system converged to a solution.</returns>
        private static bool AlignNodesPass(Dictionary<IsmNode, IsmAnalysisModelSimplifier.Node> nodesDic, Dictionary<Node, bool> movedNodesDic, int maxIterations, double cIterationMoveThreshold, double cCoolinearVectorTolerance, double cDistanceTolerance)
        {
            int iterations = 0;
            double? minTotalMoveDistance = null;
            double totalMoveDistance = 0;
            double moveDistance = 0;

            // Work out placements
            while (iterations < maxIterations)
            {
                iterations++;

                totalMoveDistance = 0;

                foreach (Node node in nodesDic.Values)
                {
                    if (node.AlignNode(ref moveDistance, cCoolinearVectorTolerance, cDistanceTolerance))
                    {
                        totalMoveDistance += moveDistance;
                        // A node is recorded whenever it moved in any iteration of any pass. This
                        // lets AlignNodes commit each moved node once at the end.
                        movedNodesDic[node] = true;
                    }
                }

                // Watch for iteration & divergence stoppage
                if (iterations % 5 == 0)
                {
                    if (minTotalMoveDistance.HasValue && totalMoveDistance >= minTotalMoveDistance.Value)
                    {
                        // Divergence, we can't align
                        return false;
                    }

                    minTotalMoveDistance = totalMoveDistance;
                }

                // check for resolution of alignment
                if (totalMoveDistance < cIterationMoveThreshold)
                {
                    return true;
                }
            } // while

            // Running out of iterations counts as not converged. A maxIterations of zero or less
            // from the environment variable means the loop never runs and false is returned.
            return false;
        }

        /// <summary>
        /// Adds an alignment plane to constrain certain nodes to align with the surface member. (for nodes of a surface member)
        /// </summary>
        /// <param name="surfaceMember">Surface member providing alignment planes.</param>
        /// <param name="nodeDic">Pool of nodes for alignment.</param>
        private static bool AlignSurfaceMemberNodes(IsmSurfaceMember surfaceMember, Dictionary<IsmNode, IsmAnalysisModelSimplifier.Node> nodeDic)
        {
            List<IsmNode> nodes = surfaceMember.Nodes;
            if (nodes == null)
            {
                return false;
            }
            if (nodes.Count < 3)
            {
                return false;
            }

            List<IsmAnalysisModelSimplifier.Node> nodeList = new List<IsmAnalysisModelSimplifier.Node>();

            foreach (IsmNode node in nodes)
            {
                // Every node of the member must have been collected, or this lookup throws.
                nodeList.Add(nodeDic[node]);
            }

            foreach (IsmNode node in nodes)
            {
                // Each node of the surface gets a plane built from all of the surface's nodes,
                // including itself.
                nodeDic[node].AddNodeAlignmentPlane(nodeList);
            }
            return true;
        }

        /// <summary>
        /// Adds an alignment line to constrain certain nodes to align with the curve member.
        /// </summary>
        /// <param name="curveMember">Curve member providing alignment planes.</param>
        /// <param name="nodeDic">Pool of nodes for alignment.</param>
        private static bool AlignCurveMemberInteriorNodes(IsmCurveMember curveMember, Dictionary<IsmNode, IsmAnalysisModelSimplifier.Node> nodeDic)
        {
            IsmCurve3D axisLocation = curveMember.Location;
            if (axisLocation == null)
            {
                return false;
            }

            // Closed curves are rejected because their start and end points coincide, which leaves
            // no chord to align to.
            if (axisLocation.IsClosed(0, IsmTolerances.LooseClosedCurveToleranceInApiUnits))
            {
                return false;
            }

            IsmLineSegment3D baseLine = new IsmLineSegment3D(axisLocation.StartPoint, axisLocation.EndPoint);
            // A curve counts as straight only if every polyline point lies within a tenth of its
            // chord length of the chord. For a 6 m chord, a point 0.7 m off the chord rejects the
            // member.
            double maxDeviation = baseLine.Length/10;

            IsmPolyline3D polyline = axisLocation.ToDefaultPolyline();
            int polylinePointCount = polyline.PointCount;
            for (int i = 0; i < polylinePointCount; i++)
            {
                IsmPoint3D point = polyline.Point(i);
                if (baseLine.DistanceFromLine(point) > maxDeviation)
                {
                    return false;
                }
            }

            List<IsmNode> curveMemberNodesInOrder = curveMember.NodesInOrder;
            if (curveMemberNodesInOrder == null)
            {
                return false;
            }

            int nodeCount = curveMemberNodesInOrder.Count;
            // With fewer than two nodes there is nothing to align. This counts as success and is
            // not treated as a failure.
            if (nodeCount < 2)
            {
                return true;
            }

            IsmNode firstNode = curveMemberNodesInOrder[0];
            IsmNode lastNode = curveMemberNodesInOrder[nodeCount - 1];

            Node firstNodeAnalysis = nodeDic[firstNode];
            Node lastNodeAnalysis = nodeDic[lastNode];

            for (int i = 1; i < nodeCount - 1; i++)
            {
                IsmNode node = curveMemberNodesInOrder[i];
                nodeDic[node].AddNodeAlignmentLine(firstNodeAnalysis, lastNodeAnalysis);
            }

            // The end nodes also get the same line, so a movable end node is drawn back onto the
            // line through both ends while interior nodes are moved onto it.
            firstNodeAnalysis.AddNodeAlignmentLine(firstNodeAnalysis, lastNodeAnalysis);
            lastNodeAnalysis.AddNodeAlignmentLine(firstNodeAnalysis, lastNodeAnalysis);

            return true;
        }

        /// <summary>
        /// Aligns curve member end nodes to be colinear with the curve member axis.
        /// </summary>
        /// <param name="model">The model being simplified.</param>
        /// <param name="nodeDic">Pool of nodes for alignment.</param>
        /// <param name="vectorTolerance">The tolerance for considering vectors to be colinear.</param>
        /// <param name="distanceTolerance">The tolerance for considering points to be colinear.</param>
        private static void AlignColinearCurveMemberEndNodes(IsmModel model, Dictionary<IsmNode, IsmAnalysisModelSimplifier.Node> nodeDic, double vectorTolerance, double distanceTolerance)
        {
            // Any value of this variable, even an empty one, turns this step off, because only
            // null is tested.
            string cSkipThis = Environment.GetEnvironmentVariable("ISM_DONT_ALIGN_COOLINEAR_MEMBER_NODES");

            if (cSkipThis != null)
            {
                return;
            }

            Dictionary<IsmCurveMember, IsmLineSegment3D> memberLocations = new Dictionary<IsmCurveMember, IsmLineSegment3D>();

            foreach (Node node in nodeDic.Values)
            {
                List<IsmNode> chain = new List<IsmNode>();
                // The same chain can be found again from each of its nodes. This adds the same
                // alignment line more than once to its interior nodes, which yields the same
                // target point.
                if (GetAllignedBraceEndNodeChain(node.ModelNode, vectorTolerance, distanceTolerance, /* InOut */ memberLocations, out chain))
                {
                    int chainSize = chain.Count;
                    IsmNode firstNode = chain[0];
                    IsmNode lastNode = chain[chainSize - 1];
                    if (firstNode.Location != null && lastNode.Location != null)
                    {
                        double distanceBetween = firstNode.Location.Distance(lastNode.Location);
                        // A chain whose two ends almost coincide gives no usable line, so it is
                        // skipped.
                        if (distanceBetween >= distanceTolerance)
                        {
                            // We have a chain, do coolinear node alignment
                            for (int i = 1; i < chainSize - 1; i++)
                            {
                                Node chainNode = nodeDic[chain[i]];
                                Node startNode = nodeDic[firstNode];
                                Node endNode = nodeDic[lastNode];
                                chainNode.AddNodeAlignmentLine(startNode, endNode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds a chain of two or more alligned braces based on this starting node.
        /// </summary>
        /// <param name="node">The node the chain starts from.</param>
        /// <param name="vectorTolerance">The tolerance for considering vectors to be colinear.</param>
        /// <param name="distanceTolerance">The tolerance for considering points to be colinear.</param>
        private static bool GetAllignedBraceEndNodeChain(IsmNode node, double vectorTolerance, double distanceTolerance, Dictionary<IsmCurveMember, IsmLineSegment3D> memberLocations, out List<IsmNode> nodeChain)
        {
            nodeChain = null;
            foreach (IsmMember member in node.Members)
            {
                IsmCurveMember brace = member as IsmCurveMember;
                // Only axial braces and chords can start a chain, and the node must be exactly one
                // of the brace's ends. Members that are added to the chain later may be any curve
                // member.
                if (brace != null
                    && brace.Use != null
                    && (brace.Use.Value == IsmCurveMemberUse.AxialBrace || brace.Use.Value == IsmCurveMemberUse.AxialChord)
                    && brace.Nodes.Count >= 2)
                {
                    IsmNode firstNode = brace.FirstNode;
                    IsmNode lastNode = brace.LastNode;

                    bool isFirstNode = (object)node == (object)firstNode;
                    bool isLastNode = (object)node == (object)lastNode;

                    if (isFirstNode && isLastNode)
                    {
                        // Closed loop, don't try
                        continue;
                    }

                    if (!isFirstNode && !isLastNode)
                    {
                        // Don't try
                        continue;
                    }

                    List<IsmNode> chain = new List<IsmNode>();
                    // The chain always starts as the brace's two ends in axis order, and later
                    // nodes are added at the matching end so that the list stays ordered along the
                    // run.
                    chain.Add(firstNode);
                    chain.Add(lastNode);

                    IsmNode otherNode = node;
                    bool appendLast = isLastNode;
                    // The side at the starting node is extended first. The far side is only tried
                    // when that first extension found a colinear neighbour, so a single brace
                    // alone never forms a chain.
                    bool result = GetAlignedCurveMemberChain(brace, otherNode, vectorTolerance, distanceTolerance, memberLocations, chain, appendLast);
                    if (result)
                    {
                        otherNode = isLastNode ? firstNode : lastNode;
                        appendLast = !appendLast;
                        GetAlignedCurveMemberChain(brace, otherNode, vectorTolerance, distanceTolerance, memberLocations, chain, appendLast);

                        nodeChain = chain;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds up chain of curve members having alligned vectors.
        /// </summary>
        private static bool GetAlignedCurveMemberChain(IsmCurveMember curveMember, IsmNode endNode, double vectorTolerance, double distanceTolerance, Dictionary<IsmCurveMember, IsmLineSegment3D> memberLocations, List<IsmNode> nodeChain, bool appendLast)
        {
            bool result = false;

            while (true)
            {
                IsmCurveMember alignedCurveMember;
                IsmNode otherEndNode;
                if (!GetAlignedCurveMember(curveMember, endNode, vectorTolerance, distanceTolerance, memberLocations, out alignedCurveMember, out otherEndNode))
                {
                    break;
                }

                // Finding a node that is already in the chain means the members loop back on
                // themselves. Stopping here keeps the while loop from running forever.
                if (nodeChain.Contains(otherEndNode))
                {
                    System.Diagnostics.Trace.WriteLine("Invalid coolinear member node loop detected");
                    break;
                }

                if (!appendLast)
                {
                    nodeChain.Insert(0, otherEndNode);
                }
                else
                {
                    nodeChain.Add(otherEndNode);
                }

                result = true;
                curveMember = alignedCurveMember;
                endNode = otherEndNode;
            }

            return result;
        }

        /// <summary>
        /// Returns an alligned and co-parallel curve member to the given one, based on specified node.
        /// </summary>
        private static bool GetAlignedCurveMember(IsmCurveMember curveMember, IsmNode endNode, double vectorTolerance, double distanceTolerance, Dictionary<IsmCurveMember, IsmLineSegment3D> memberLocations, out IsmCurveMember allignedCurveMember, out IsmNode otherEndNode)
        {
            allignedCurveMember = null;
            otherEndNode = null;

            IsmLineSegment3D location = GetCurveMemberLocation(curveMember, memberLocations);
            if (location == null)
            {
                return false;
            }

            foreach (IsmMember member in endNode.Members)
            {
                IsmCurveMember otherCurveMember = member as IsmCurveMember;
                if (otherCurveMember == null || (object)otherCurveMember == (object)curveMember || otherCurveMember.Nodes.Count < 2)
                {
                    continue;
                }

                IsmNode otherMemberFirstNode = otherCurveMember.FirstNode;
                IsmNode otherMemberLastNode = otherCurveMember.LastNode;

                bool isFirstNode = (object)endNode == (object)otherMemberFirstNode;
                bool isLastNode = (object)endNode == (object)otherMemberLastNode;

                if (isFirstNode && isLastNode)
                {
                    // Closed loop, don't try
                    continue;
                }

                if (!isFirstNode && !isLastNode)
                {
                    // Don't try
                    continue;
                }

                IsmLineSegment3D otherLocation = GetCurveMemberLocation(otherCurveMember, memberLocations);
                if (otherLocation == null)
                {
                    continue;
                }

                if (location.NearlyColinear(otherLocation, vectorTolerance, distanceTolerance))
                {
                    // found a collinear brace
                    allignedCurveMember = otherCurveMember;
                    // The walk continues from the neighbour's end that lies away from the shared
                    // node.
                    otherEndNode = isFirstNode ? otherMemberLastNode : otherMemberFirstNode;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds a curve line segment in the axis coordinate system containing the two ends of a curve member.
        /// </summary>
        private static IsmLineSegment3D GetCurveMemberLocation(IsmCurveMember curveMember, Dictionary<IsmCurveMember, IsmLineSegment3D> memberLocations)
        {
            // Locations are cached per member for the whole alignment step. A null result is
            // cached too, so a member without an analysis location is looked up only once.
            if (!memberLocations.ContainsKey(curveMember))
            {
                memberLocations[curveMember] = IsmAnalysisCurveMember.SimplifiedAnalysisLocation(curveMember);
            }

            return memberLocations[curveMember];
        }

        /// <summary>
        /// Get all the nodes in the model being simplified into a dictionary.
        /// </summary>
        /// <param name="model">The model being simplified.</param>
        /// <param name="moveableNodes">The nodes that are allowed to be moved.</param>
        /// <returns>The dictionary with all the model nodes.</returns>
        static private Dictionary<IsmNode, Node> GetNodes(IsmModel model, List<IsmNode> moveableNodes)
        {
            Dictionary<IsmNode, int> movableNodeDic = new Dictionary<IsmNode, int>();

            foreach( IsmNode node in moveableNodes)
            {
                movableNodeDic[node] = 1;
            }

            Dictionary<IsmNode, Node> result = new Dictionary<IsmNode, Node>();

            foreach( IsmNode node in model.GetNodes())
            {
                // Nodes without a location are left out. Later lookups of such a node in this
                // dictionary will not find it.
                if( node.Location == null )
                {
                    continue; // Ignore nodes with no location
                }

                // Nodes that are not in the movable list are still included, but as fixed. They
                // take part in planes and alignment lines as anchors that never move.
                bool fixedLocation = !movableNodeDic.ContainsKey(node);
                Node analysisNode = new Node(node, fixedLocation);

                result[node] = analysisNode;
            }

            return result;
        }

        /// <summary>
        /// Get all the members in the model being simplified into a dictionary.
        /// </summary>
        /// <param name="model">The model being simplified.</param>
        /// <param name="nodeMap">The nodes in the model.</param>
        /// <returns>The dictionary with all the model members.</returns>
        static private Dictionary<IsmMember, Member> GetMembers(IsmModel model, Dictionary<IsmNode, IsmAnalysisModelSimplifier.Node> nodeMap)
        {
            Dictionary<IsmMember, Member> result = new Dictionary<IsmMember, Member>();
            foreach (IsmCurveMember member in model.GetCurveMembers())
            {
                AddCurveMember(member, nodeMap, result);
            }
            foreach (IsmSurfaceMember member in model.GetSurfaceMembers())
            {
                AddSurfaceMember(member, nodeMap, result);
            }

            return result;
        }

        /// <summary>
        /// Adds a surface member to the dictionary of existing members.
        /// </summary>
        /// <param name="surfaceMember">The surface member to add.</param>
        /// <param name="nodeMap">The nodes in the model.</param>
        /// <param name="members">The dictionary with all the existing members.</param>
        static private void AddSurfaceMember(IsmSurfaceMember surfaceMember, Dictionary<IsmNode, IsmAnalysisModelSimplifier.Node> nodeMap, Dictionary<IsmMember, Member> members)
        {
            IsmPlane3D which = IsmAnalysisSurfaceMember.SimplifiedAnalysisPlane(surfaceMember);
            // Surface members without an analysis plane are left out, and their nodes then gain no
            // plane from this member.
            if (which != null)
            {
                Member added = new Member(surfaceMember, nodeMap, which);
                members[surfaceMember] = added;
            }
        }

        /// <summary>
        /// Adds a curve member to the dictionary of existing members.
        /// </summary>
        /// <param name="curveMember">The curve member to add.</param>
        /// <param name="nodeMap">The nodes in the model.</param>
        /// <param name="members">The dictionary with all the existing members.</param>
        static private void AddCurveMember(IsmCurveMember curveMember, Dictionary<IsmNode, IsmAnalysisModelSimplifier.Node> nodeMap, Dictionary<IsmMember, Member> members)
        {
            IsmAxesOrientation3D cosysXX = curveMember.AxesOrientation();
            if (cosysXX == null)
            {
                return;
            }

            IsmLineSegment3D location = IsmAnalysisCurveMember.SimplifiedAnalysisLocation(curveMember);
            if (location == null)
            {
                return;
            }

            IsmPoint3D locationUnitVector = location.UnitVector();

            // The axes are turned so that the R axis follows the analysis line. The T and S planes
            // built below then both contain that line.
            cosysXX = cosysXX.ParallelAxesTransform(cosysXX.RAxis, locationUnitVector);

            IsmPlane3D tPlane = new IsmPlane3D(cosysXX.TAxis, location.StartPoint);
            IsmPlane3D sPlane = new IsmPlane3D(cosysXX.SAxis, location.StartPoint);

            // A curve member gives two planes that cross along its axis, so its end nodes can be
            // snapped in both directions across the member.
            Member created = new Member(curveMember, nodeMap, tPlane, sPlane, location);

            members[curveMember] = created;
        }

        /// <summary>
        /// Get a list of NodePlanes containing the nodes corresponding to each plane from
        /// a member's plane.
        /// </summary>
        /// <param name="model">The model to build node planes for.</param>
        /// <param name="memberMap">All the members in the model.</param>
        /// <param name="nodeMap">All the nodes in the model.</param>
        /// <param name="tolerance">The distance tolerance for node containment in planes.</param>
        /// <returns>The list of node planes.</returns>
        static private List<NodePlane> GetNodePlanes(IsmModel model, Dictionary<IsmMember, Member> memberMap, Dictionary<IsmNode, IsmAnalysisModelSimplifier.Node> nodeMap, double tolerance)
        {
            List<NodePlane> result = new List<NodePlane>();

            foreach( IsmMember member in memberMap.Keys)
            {
                Member asMember = memberMap[member];
                ReadOnlyCollection<IsmPlane3D> planes = asMember.Planes;

                foreach( IsmPlane3D plane in planes)
                {
                    Dictionary<Node, int> nodes = MemberPlaneNodes(asMember, plane, memberMap, nodeMap, tolerance);
                    NodePlane nodePlane = new NodePlane(plane, nodes);
                    result.Add(nodePlane);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the nodes sharing a plane given a member and one of its planes.
        /// </summary>
        /// <param name="member">The member with the plane.</param>
        /// <param name="plane">The plane to check node containment for.</param>
        /// <param name="memberMap">The map with all the members.</param>
        /// <param name="nodeMap">The map with all the nodes.</param>
        /// <param name="tolerance">The distance tolerance for node containment in the plane.</param>
        /// <returns>The dictionary containing all the nodes shared by the plane.</returns>
        static private Dictionary<Node, int> MemberPlaneNodes(Member member, IsmPlane3D plane,
            Dictionary<IsmMember, Member> memberMap, Dictionary<IsmNode, IsmAnalysisModelSimplifier.Node> nodeMap, double tolerance)
        {
            Dictionary<Node, int> result = new Dictionary<Node, int>();
            ReadOnlyCollection<Node> nodes = member.Nodes;

            foreach( Node node in nodes )
            {
                AddNodeAndLinkedNodes(node, plane, memberMap, nodeMap, tolerance, result);
            }

            return result;
        }

        /// <summary>
        /// Recursive method links all the nodes connected to the plane together.
        /// </summary>
        /// <param name="node">The node to be added recursively.</param>
        /// <param name="plane">The plane to check node containment for.</param>
        /// <param name="memberMap">The map with all the members.</param>
        /// <param name="nodeMap">The map with all the nodes.</param>
        /// <param name="tolerance">The distance tolerance for node containment in the plane.</param>
        /// <param name="resultNodes">The dictionary containing all the nodes shared by the plane.</param>
        private static void AddNodeAndLinkedNodes(Node node, IsmPlane3D plane,
            Dictionary<IsmMember, Member> memberMap, Dictionary<IsmNode, IsmAnalysisModelSimplifier.Node> nodeMap, double tolerance, Dictionary<Node, int> resultNodes)
        {
            // The visited check comes before the distance test. It stops the recursion from
            // cycling through members that share nodes.
            if( resultNodes.ContainsKey(node) )
            {
                return; // Already contained
            }

            double distance = plane.DistanceFromPoint(node.Location);

            // A node outside the tolerance is not added, and the flood fill does not continue
            // through its members.
            if( distance > tolerance)
            {
                return; // Node not in plane
            }

            resultNodes[node] = 1;

            IsmNode modelNode = node.ModelNode;
            List<IsmMember> members = modelNode.Members;

            foreach( IsmMember member in members)
            {
                if( memberMap.ContainsKey(member) )
                {
                    Member asMember = memberMap[member];
                    IsmLineSegment3D memberLine = asMember.LocationLine;
                    IsmPlane3D memberPlane = asMember.LocationPlane;

                    if( memberLine != null)
                    {
                        // The plane spreads only through members that lie along it. A member
                        // running across the plane would bring in nodes that should not be moved
                        // onto it.
                        if( !plane.NearlyParallel(memberLine, s_cParallelPlaneTolerance))
                        {
                            continue; // Line not parallel to plane
                        }
                    }
                    else if( memberPlane != null)
                    {
                        if( !plane.NearlyParallel(memberPlane, s_cParallelPlaneTolerance))
                        {
                            continue; // Plane not parallel to plane
                        }
                    }
                    else
                    {
                        continue; // Member lies in nothing
                    }

                    // Add nodes for this parallel member
                    ReadOnlyCollection<Node> nodes = asMember.Nodes;

                    foreach( Node addMe in nodes)
                    {
                        // This recursion walks the whole connected set of parallel members. Its
                        // depth can reach the number of nodes in that set.
                        AddNodeAndLinkedNodes(addMe, plane, memberMap, nodeMap, tolerance, resultNodes);
                    }
                }
            }

        }

        /// <summary>
        /// Remove the redundant planes that contain a subset of another plane.
        /// </summary>
        /// <param name="planes">The list of planes. The result of this function's execution is that all planes with
        /// subsets of other planes are removed. This occurs by examining planes in reverse order by number of nodes.</param>
        static private void RemoveRedundantPlanes(List<NodePlane> planes)
        {
            int iCount = planes.Count;
            // Walking backward keeps RemoveAt from shifting the indices of planes that are still
            // to be visited. Every earlier plane j has at least as many nodes as plane i, so only
            // an earlier plane can hold all of plane i's nodes.
            for( int i = iCount - 1; i > 0; i--) // Don't process index 0 because it can't have an inner plane
            {
                NodePlane plane = planes[i];

                if( plane.IsEmpty())
                {
                    planes.RemoveAt(i);
                    continue;
                }

                for( int j = 0; j < i; j++)
                {
                    NodePlane comparePlane = planes[j];

                    // Holding the same nodes is not enough. The planes must also be parallel,
                    // because nodes that are shared by two crossing planes lie on their line of
                    // intersection and need both planes.
                    if( comparePlane.IsParallelTo(plane, s_cParallelPlaneTolerance) && comparePlane.ContainsAllNodesOf(plane))
                    {
                        planes.RemoveAt(i); // Plane is redundant
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Move the nodes for each plane to their respective best fit plane.
        /// </summary>
        /// <param name="planes">The planes per member.</param>
        static private void MoveNodesToPlanes(List<NodePlane> planes)
        {
            double cIterationMoveThreshold = IsmUnits.OneMmInApiUnits();
            double totalMoveDistance = Double.MaxValue;
            int iterations = 0;

            // Each pass measures the largest single node move rather than a sum. The passes stop
            // once no node moves more than 1 mm, or after 10 passes, because planes that share
            // nodes can keep pulling those nodes back and forth.
            while (totalMoveDistance > cIterationMoveThreshold && iterations < 10)
            {
                totalMoveDistance = 0;
                iterations++;

                foreach (NodePlane plane in planes)
                {
                    double moveDistance = plane.MoveNodesToBestPlane();
                    totalMoveDistance = Math.Max(totalMoveDistance, moveDistance);
                }
            }

            // If the passes did not settle, one last pass runs in reverse order. The largest
            // plane, at index 0, is then applied last, so its nodes end up exactly on it.
            if (totalMoveDistance > cIterationMoveThreshold)
            {
                int iCount = planes.Count;
                for (int i = iCount - 1; i >= 0; i--)
                {
                    NodePlane plane = planes[i];
                    plane.MoveNodesToBestPlane();
                }
            }
        }

        #region "Private types"

        /// <summary>
        /// Contains information about the member being simplified.
        /// </summary>
        private class Member
        {
            private IsmMember m_member;
            private ReadOnlyCollection<IsmPlane3D> m_planes;
            private ReadOnlyCollection<Node> m_nodes;

            // Curve member info
            private IsmLineSegment3D m_locationLine;
            // Surface member info
            private IsmPlane3D m_locationPlane;

            /// <summary>
            /// Gets the ISM member being simplified.
            /// </summary>
            public IsmMember ModelMember
            {
                get { return m_member; }
            }

            /// <summary>
            /// Gets the planes associated with the member.
            /// </summary>
            public ReadOnlyCollection<IsmPlane3D> Planes
            {
                get { return m_planes; }
            }

            /// <summary>
            /// Gets the nodes associated with the member.
            /// </summary>
            public ReadOnlyCollection<Node> Nodes
            {
                get { return m_nodes; }
            }

            /// <summary>
            /// Gets the analysis model curve member segment.
            /// </summary>
            public IsmLineSegment3D LocationLine
            {
                get { return m_locationLine; }
            }

            /// <summary>
            /// Gets the analysis model surface member plane.
            /// </summary>
            public IsmPlane3D LocationPlane
            {
                get { return m_locationPlane; }
            }

            /// <summary>
            /// Constructs a member that contains planes from its nodes.
            /// </summary>
            /// <param name="member">The ISM member.</param>
            /// <param name="nodeMap">The map of all nodes.</param>
            /// <param name="plane">The analysis model plane.</param>
            public Member(IsmMember member, Dictionary<IsmNode, IsmAnalysisModelSimplifier.Node> nodeMap, IsmPlane3D plane)
            {
                List<IsmPlane3D> planes = new List<IsmPlane3D>();
                planes.Add(plane);

                this.m_planes = planes.AsReadOnly();

                SetNodes(member, nodeMap);

                this.m_member = member;
                this.m_locationPlane = plane;
            }

            /// <summary>
            /// Constructs a member that contains planes from its nodes.
            /// </summary>
            /// <param name="member">The ISM member.</param>
            /// <param name="nodeMap">The map of all nodes.</param>
            /// <param name="plane1">The analysis model first plane.</param>
            /// <param name="plane2">The analysis model second plane.</param>
            /// <param name="location">The analysis model line segment.</param>
            public Member(IsmMember member, Dictionary<IsmNode, IsmAnalysisModelSimplifier.Node> nodeMap, IsmPlane3D plane1, IsmPlane3D plane2, IsmLineSegment3D location)
            {
                List<IsmPlane3D> planes = new List<IsmPlane3D>();
                planes.Add(plane1);
                planes.Add(plane2);

                this.m_planes = planes.AsReadOnly();

                SetNodes(member, nodeMap);

                this.m_member = member;
                this.m_locationLine = location;
            }

            /// <summary>
            /// Sets the node list based on a node map.
            /// </summary>
            /// <param name="member">The ISM member.</param>
            /// <param name="nodeMap">The map of all nodes.</param>
            private void SetNodes(IsmMember member, Dictionary<IsmNode, IsmAnalysisModelSimplifier.Node> nodeMap)
            {
                List<Node> nodes = new List<Node>();
                foreach (IsmNode node in member.Nodes)
                {
                    if (nodeMap.ContainsKey(node))
                    {
                        Node analysisNode = nodeMap[node];
                        nodes.Add(analysisNode);
                    }
                }
                this.m_nodes = nodes.AsReadOnly();
            }
        }

        /// <summary>
        /// Contains information about the node being simplified.
        /// </summary>
        private class Node
        {
            IsmPoint3D m_originalLocation; // location of node in model
            IsmPoint3D m_workingLocation;  // working location for node calculations
            IsmNode m_node;                // direct pointer to node in model
            bool m_fixed;                  // flag indicates whether node is fixed in place

            List<NodeAlignmentLine> m_alignmentLines; // line(s) for alignment
            List<NodeAlignmentPlane> m_alignmentPlanes; // plane(s) for alignment

            /// <summary>
            /// Gets the current node location in analysis units.
            /// </summary>
            public IsmPoint3D Location
            {
                get { return m_workingLocation; }
            }

            /// <summary>
            /// Gets a value indicating the node is fixed in place.
            /// </summary>
            public bool Fixed
            {
                get { return m_fixed; }
            }

            /// <summary>
            /// Gets the model node associated with this node.
            /// </summary>
            public IsmNode ModelNode
            {
                get { return m_node; }
            }

            /// <summary>
            /// Constructs a node from an IsmNode.
            /// </summary>
            public Node(IsmNode node, bool fixedLocation)
            {
                m_node = node;
                m_fixed = fixedLocation;
                m_originalLocation = node.Location;
                m_workingLocation = m_originalLocation;

                m_alignmentLines = new List<NodeAlignmentLine>();
                m_alignmentPlanes = new List<NodeAlignmentPlane>();
            }

            /// <summary>
            /// Adds an alignment line to constrain the node to.
            /// </summary>
            /// <param name="startNode">Node at the start of the alignment line.</param>
            /// <param name="endNode">Node at the end of the alignment line.</param>
            internal void AddNodeAlignmentLine(Node startNode, Node endNode)
            {
                IsmExceptionHelper.CheckForNullArgument(startNode, "startNode");
                IsmExceptionHelper.CheckForNullArgument(endNode, "endNode");

                m_alignmentLines.Add(new NodeAlignmentLine(startNode, endNode));
            }

            /// <summary>
            /// Adds an alignment plane to constrain the node to.
            /// </summary>
            /// <param name="nodes">Nodes from which to get the plane.</param>
            internal void AddNodeAlignmentPlane(List<Node> nodes)
            {
                IsmExceptionHelper.CheckForNullArgument(nodes, "nodes");

                m_alignmentPlanes.Add(new NodeAlignmentPlane(nodes));
            }

            /// <summary>
            /// Moves the node onto the given plane.
            /// </summary>
            /// <param name="plane">Plane to move node into.</param>
            /// <returns>The moved node distance in analysis units.</returns>
            internal double SnapToPlane(IsmPlane3D plane)
            {
                // Fixed nodes report a move of zero, so they never keep the plane iteration
                // running.
                if (m_fixed)
                {
                    return 0;
                }

                IsmPoint3D movedLocation = plane.ClosestPoint(m_workingLocation);
                double moveDistance = movedLocation.Distance(m_workingLocation);

                m_workingLocation = movedLocation;
                return moveDistance;
            }

            /// <summary>
            /// Moves the node onto the given line.
            /// </summary>
            /// <param name="lineSegment">Line to move node into.</param>
            /// <returns>The moved node distance in analysis units.</returns>
            internal double SnapToLine(IsmLineSegment3D lineSegment)
            {
                if (m_fixed)
                {
                    return 0;
                }

                IsmPoint3D movedLocation = lineSegment.ClosestLinePoint(m_workingLocation);
                double moveDistance = movedLocation.Distance(m_workingLocation);

                m_workingLocation = movedLocation;
                return moveDistance;
            }

            /// <summary>
            /// Aligns the node passed into this method to the alignment lines and planes
            /// this node contains.
            /// </summary>
            /// <param name="distanceMoved">The distance node moved.</param>
            /// <param name="vectorTolerance">The vector tolerance within which vectors are considered parallel.</param>
            /// <param name="distanceTolerance">The tolerance for distance from a point to a line, or,
            /// from a point to a plane, within which the line or point are considered coincident.</param>
            /// <returns>True if the node moved.</returns>
            internal bool AlignNode(ref double distanceMoved, double vectorTolerance, double distanceTolerance)
            {
                distanceMoved = 0;

                if (m_fixed)
                {
                    return false;
                }

                // The location is copied, so it is not only a reference. This lets the distance
                // check below compare against the position at the start of this call.
                IsmPoint3D oldLocation = new IsmPoint3D(m_workingLocation.X, m_workingLocation.Y, m_workingLocation.Z);

                // Try to get two lines from alignment lines
                IsmLineSegment3D alignmentLine1 = null;
                IsmLineSegment3D alignmentLine2 = null;

                // Get the line alignments
                int alignmentLinesCount = m_alignmentLines.Count;
                for (int i = 0; i < alignmentLinesCount; i++)
                {
                    NodeAlignmentLine alignment = m_alignmentLines[i];
                    IsmLineSegment3D line = alignment.GetLineSegment(distanceTolerance);
                    if (line == null)
                    {
                        continue;
                    }

                    // The node is first projected onto the first usable line. A second line that
                    // is not parallel to the first replaces this with the closest point between
                    // the two lines, which fixes the node in all three directions.
                    if (alignmentLine1 == null)
                    {
                        alignmentLine1 = line;
                        m_workingLocation = alignmentLine1.ClosestLinePoint(m_workingLocation);
                    }
                    else if (!alignmentLine1.NearlyParallel(line, vectorTolerance))
                    {
                        IsmPoint3D linesIntersection = alignmentLine1.ClosestLinePoint(line);
                        if (linesIntersection == null)
                        {
                            continue; // no 'intersection' point, they're parallel, try next line
                        }
                        m_workingLocation = linesIntersection;
                        alignmentLine2 = line; // Found a second line not parallel to the first; intersect them
                        break;
                    }
                }

                bool lineAlignmentExists = alignmentLine2 == null;

                // Plane alignment is used only when no second line was found, because two crossing
                // lines already fix the node completely.
                if (lineAlignmentExists)
                {
                    // Capture possible plane intersections
                    List<IsmPoint3D> possiblePlaneIntersections = new List<IsmPoint3D>();

                    foreach (NodeAlignmentPlane alignment in m_alignmentPlanes)
                    {
                        IsmPlane3D plane = alignment.GetPlane(distanceTolerance);
                        if (plane == null)
                        {
                            continue;
                        }

                        if (alignmentLine1 != null)
                        {
                            // When the node is bound to a line, a plane is used only if the line
                            // crosses it at a clear angle. A dot product of 0.1 between the unit
                            // normal and the line direction is roughly 84 degrees off the normal,
                            // and a line closer than that to lying in the plane would give an
                            // intersection far away or none.
                            double angle = Math.Abs(plane.Normal.DotProduct(alignmentLine1.UnitVector()));
                            if (angle <= 0.1)
                            {
                                // Line isn't all that perpendicular to plane; it either goes into or out of the plane
                                // we want it to get to a little more than 85 and a little less than 95 before we intersect
                                continue;
                            }

                            IsmPoint3D planeLineIntersection = plane.IntersectLine(alignmentLine1);

                            if (planeLineIntersection != null)
                            {
                                possiblePlaneIntersections.Add(planeLineIntersection);
                                break;
                            }
                        }
                        else
                        {
                            // With no line, the node is simply projected onto the plane.
                            IsmPoint3D closestPoint = plane.ClosestPoint(m_workingLocation);
                            if (closestPoint != null)
                            {
                                possiblePlaneIntersections.Add(closestPoint);
                                break;
                            }
                        }
                    }

                    if (possiblePlaneIntersections.Count > 0)
                    {
                        // We found at least one intersection
                        // Choose the closest one to begin with
                        IsmPoint3D possible = possiblePlaneIntersections[0];
                        double distanceToPossible = possible.Distance(m_workingLocation);
                        for (int i = 1; i < possiblePlaneIntersections.Count; i++)
                        {
                            double newDistance = possiblePlaneIntersections[i].Distance(m_workingLocation);
                            if (newDistance < distanceToPossible)
                            {
                                newDistance = distanceToPossible;
                                possible = possiblePlaneIntersections[i];
                            }
                        }
                        m_workingLocation = possible;
                    }
                }

                // Check how far the node moved
                double distanceMovedNow = oldLocation.Distance(m_workingLocation);

                // A move below the distance tolerance is undone and reported as no move. Tiny
                // adjustments therefore never add to the pass total or mark the node as moved.
                if (distanceMovedNow < distanceTolerance)
                {
                    m_workingLocation = oldLocation;
                    return false;
                }

                distanceMoved = distanceMovedNow;
                return true;
            }

            /// <summary>
            /// Moves the working location to the model node.
            /// </summary>
            internal void CommitLocationChange()
            {
                // This is a reference comparison. A node is written back only if some snap
                // replaced its working location object, even when the new point is equal to the
                // old one.
                if ((object)m_workingLocation != (object)m_originalLocation)
                {
                    m_node.Location = m_workingLocation;
                }
            }

            /// <summary>
            /// Contains alignment information for a node.
            /// </summary>
            private struct NodeAlignmentLine
            {
                private Node m_startNode;
                private Node m_EndNode;

                /// <summary>
                /// Constructs an AlignmentLine from two nodes.
                /// </summary>
                /// <param name="startNode">One end of the aligned line and the first node possibly aligned to the line.</param>
                /// <param name="endNode">The end of the aligned line.</param>
                public NodeAlignmentLine(Node startNode, Node endNode)
                {
                    this.m_startNode = startNode;
                    this.m_EndNode = endNode;
                }

                /// <summary>
                /// Builds a line segment using the start and end node. Returns null if start point equals end point within a tolerance.
                /// </summary>
                /// <param name="distanceTolerance">Tolerance to consider start and end point equal).</param>
                /// <returns>A line segment.</returns>
                public IsmLineSegment3D GetLineSegment(double distanceTolerance)
                {
                    if (m_startNode.Location == null)
                    {
                        return null;
                    }

                    if (m_EndNode.Location == null)
                    {
                        return null;
                    }

                    // Start and end nodes closer than the tolerance give no usable direction, so
                    // no line is produced.
                    if (m_startNode.Location.Distance(m_EndNode.Location) < distanceTolerance)
                    {
                        // If start point is close to endpoint we don't consider this a line
                        return null;
                    }

                    return new IsmLineSegment3D(m_startNode.Location, m_EndNode.Location);
                }
            }

            /// <summary>
            /// Contains alignment plane information for a node.
            /// </summary>
            private struct NodeAlignmentPlane
            {
                private List<Node> m_nodes;

                /// <summary>
                /// Constructs plane from alignment info.
                /// </summary>
                /// <param name="nodes">Nodes to build plane from.</param>
                public NodeAlignmentPlane(List<Node> nodes)
                {
                    this.m_nodes = nodes;
                }

                /// <summary>
                /// Gets a plane object based on the alignment nodes.
                /// </summary>
                /// <param name="distanceTolerance">Tolerance of minimum distance between nodes.</param>
                /// <returns>Returns null if alignment plane can't be determined.</returns>
                public IsmPlane3D GetPlane(double distanceTolerance)
                {
                    List<IsmPoint3D> points = new List<IsmPoint3D>();

                    foreach (Node node in m_nodes)
                    {
                        if (node.Location != null)
                        {
                            points.Add(node.Location);
                        }
                    }

                    // At least three located nodes are needed to fit a plane. Nodes without a
                    // location are left out of the count.
                    if (points.Count < 3)
                    {
                        return null;
                    }

                    // The plane is fitted to the nodes' current working locations, so it follows
                    // earlier moves made during the same pass.
                    return IsmPlane3D.FitToPoints(points);
                }
            }
        }

        /// <summary>
        /// Recursively finds all the nodes owned by the node planes.
        /// </summary>
        private class NodePlane
        {
            private IsmPlane3D m_basePlane; // Plane that comes from a member
            private IsmPlane3D m_bestPlane; // Plane that gets moved into

            /// <summary>
            /// The value is only a presence marker, so the dictionary works as a set with fast
            /// membership checks.
            /// </summary>
            private Dictionary<Node, int> m_nodes; // Contains list of nodes above the Node pointer

            /// <summary>
            /// Constructs a NodePlane.
            /// </summary>
            /// <param name="basePlane">Plane that comes from a member.</param>
            /// <param name="nodes">Contains list of nodes above the Node pointer.</param>
            public NodePlane(IsmPlane3D basePlane, Dictionary<Node, int> nodes)
            {
                this.m_basePlane = basePlane;
                this.m_nodes = nodes;
            }

            /// <summary>
            /// Compares two NodePlanes.
            /// </summary>
            /// <param name="nodePlane1">The first NodePlane to compare.</param>
            /// <param name="nodePlane2">The second NodePlane to compare.</param>
            /// <returns>The NodePlanes in order of comparison.</returns>
            public static int Compare(NodePlane nodePlane1, NodePlane nodePlane2)
            {
                // Counts of the node sets are compared, so the sort puts the largest plane first.
                int sizeX1 = nodePlane1.m_nodes.Count;
                int sizeX2 = nodePlane2.m_nodes.Count;
                // Planes are ordered by node count with the largest first. RemoveRedundantPlanes
                // depends on this order, since it only tests a plane against planes that come
                // before it.
                if (sizeX1 < sizeX2)
                {
                    return 1;
                }
                if (sizeX1 > sizeX2)
                {
                    return -1;
                }
                return 0;
            }

            /// <summary>
            /// Checks if this plane contains all the other planes.
            /// </summary>
            /// <param name="otherPlane">The other plane to check containment for.</param>
            internal bool ContainsAllNodesOf(NodePlane otherPlane)
            {
                foreach (Node node in otherPlane.m_nodes.Keys)
                {
                    if (!m_nodes.ContainsKey(node))
                    {
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Checks if this plane retains nodes.
            /// </summary>
            internal bool IsEmpty()
            {
                return m_nodes.Count == 0;
            }

            /// <summary>
            /// Checks if planes are all parallel.
            /// </summary>
            /// <param name="otherPlane">The other plane to check parallelism for.</param>
            /// <param name="tolerance">Tolerance threshold for parallelism between planes.</param>
            /// <returns>True if the base planes are nearly parallel.</returns>
            internal bool IsParallelTo(NodePlane otherPlane, double tolerance)
            {
                return m_basePlane.NearlyParallel(otherPlane.m_basePlane, tolerance);
            }

            /// <summary>
            /// Finds the best plane to represent the entire node plane.
            /// </summary>
            internal void FindBestFitPlane()
            {
                // Create an array with the base plane as element 1, and then all the other planes.
                List<PlaneOffset> planes = new List<PlaneOffset>();
                foreach (Node node in m_nodes.Keys)
                {
                    double signedDistance = m_basePlane.SignedDistanceFromPoint(node.Location);
                    // Fixed nodes cannot move, so their offset counts ten times as much in the sum
                    // below. This pulls the best plane toward them, because any plane away from a
                    // fixed node leaves that node off the plane.
                    double weightFactor = node.Fixed ? 10.0 : 1.0;
                    PlaneOffset asPlane = new PlaneOffset(signedDistance, weightFactor);
                    planes.Add(asPlane);
                }

                // Sort this array by distance.
                planes.Sort(PlaneOffset.Compare);

                // Iterate, starting at the local minimum, until the maximum factored minimum distance is less than the next interval's.
                int iCount = planes.Count;
                // Candidates are tried from the largest signed offset downward, since the offsets
                // were sorted in descending order. The weighted sum of distances to every node is
                // falling while we approach the weighted median and starts rising after it, so the
                // first rise stops the search. With offsets 3, 1 and 0, all of weight 1, the sums
                // are 5, 3 and 4, so the search stops at 0 and keeps 1. Starting at
                // double.MaxValue means the first real offset is always taken.
                const double transition = double.MaxValue;
                double minimum = transition;
                double minimumValue = transition;

                int i;
                for (i = 0; i < iCount; i++)
                {
                    PlaneOffset asPlane = planes[i];
                    double test = asPlane.SignedDistance;

                    // Equal offsets give an equal sum, so a repeat of the current minimum is
                    // skipped rather than recomputed.
                    if (test != minimum)
                    {
                        double sum = 0;
                        foreach (PlaneOffset subtract in planes)
                        {
                            double difference = Math.Abs(subtract.SignedDistance - test) * subtract.WeightFactor;
                            sum += difference;
                        }

                        if (sum > minimumValue)
                        {
                            break;
                        }

                        minimum = test;
                        minimumValue = sum;
                    }
                }

                // Assign the new minimum offset to the best plane
                if (minimum == transition)
                {
                    m_bestPlane = m_basePlane;
                    return;
                }

                // The best plane is the base plane shifted along its normal by the chosen signed
                // offset. It is never tilted.
                m_bestPlane = m_basePlane.Offset(minimum);
            }

            /// <summary>
            /// Moves the nodes in the node plane to its best fit plane.
            /// </summary>
            /// <returns>The moved distance.</returns>
            internal double MoveNodesToBestPlane()
            {
                double distanceMoved = 0;

                // Move each node to the offset plane
                foreach (Node node in m_nodes.Keys)
                {
                    double nodeDistanceMoved = node.SnapToPlane(m_bestPlane);
                    distanceMoved = Math.Max(distanceMoved, nodeDistanceMoved);
                }
                return distanceMoved;
            }

            /// <summary>
            /// Contains plane offset information.
            /// </summary>
            private struct PlaneOffset
            {
                /// <summary>
                /// The distance from the original plane to a point in meters.
                /// </summary>
                public double SignedDistance;
                /// <summary>
                /// The factor to multiply the distance by.
                /// </summary>
                public double WeightFactor;

                /// <summary>
                /// Constructs the the plane offset.
                /// </summary>
                /// <param name="signedDistance">The distance from the original plane to a point in meters.</param>
                /// <param name="weightFactor">The factor to multiply the distance by.</param>
                public PlaneOffset(double signedDistance, double weightFactor)
                {
                    this.SignedDistance = signedDistance;
                    this.WeightFactor = weightFactor;
                }

                /// <summary>
                /// Compares two plane offsets.
                /// </summary>
                /// <param name="offset1">The first offset to compare.</param>
                /// <param name="offset2">The second offset to compare.</param>
                /// <returns>The offsets in descending order.</returns>
                public static int Compare(PlaneOffset offset1, PlaneOffset offset2)
                {
                    // The sort is in descending order, from the largest signed offset to the
                    // smallest, which sets the order in which FindBestFitPlane tries offsets.
                    if (offset1.SignedDistance < offset2.SignedDistance)
                    {
                        return 1;
                    }
                    if (offset1.SignedDistance > offset2.SignedDistance)
                    {
                        return -1;
                    }
                    return 0;
                }
            }
        }

        #endregion

    } // IsmAnalysisModelSimplifier

    #endregion

} // Bentley.Structural.Ism.ApiImp

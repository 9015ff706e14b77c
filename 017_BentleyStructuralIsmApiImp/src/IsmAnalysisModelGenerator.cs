/*
 * Builds an analytical node model for an IsmModel: it wraps the model's supports, curve members
 * and surface members as analysis members, finds which pairs are adjacent, and creates nodes where
 * each adjacent pair meets. AddMissingNodes runs the whole path: ExistingAnalysisModel prepares
 * sorted members and wraps the existing nodes, AddNodesForMember generates pairwise and end nodes,
 * OptimizeNodes merges nearby nodes through rigid links, and new IsmNodes are written back to the
 * model. RemoveBadNodes and AddNodesForConnectivityOnly reuse the same preparation step. Static
 * state is shared across calls: merging tolerances set by AddMissingNodes, and node snapshots kept
 * by PreserveModelNodes so that regenerated nodes can take back their old id and name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
    {
    ///<summary>
    /// This class generates analysis nodes and the rigid links between them.
    ///</summary>    
    internal static class IsmAnalysisModelGenerator
        {
        /// <summary>
        /// Where a point lies along a multi-segment curve member, as returned by
        /// CurveMemberPosition. NodesBeforeStart and NodesBeyondEnd test only for AtStart and
        /// AtEnd, so a node classed InMember, Undeterminable or Unset is left out of end-zone
        /// grouping.
        /// </summary>
        enum CurveMemberPointPosition
            { Unset = 0,
            AtStart = 1,
            AtEnd = 2,
            InMember = 3,
            Undeterminable = 4};

        #region Properties

        /// <summary>
        /// Set by AddMissingNodes to twice the node merging tolerance. AddNodeLocationToMembers
        /// collapses a segment location shorter than this to a single midpoint node, and
        /// CreateSegmentSegmentNode requires this overlap length before it makes a line node. With
        /// a merging tolerance of 10, the limit is 20, so a 15-long shared edge gives one node at
        /// its midpoint.
        /// </summary>
        private static double s_minimumLineNodeLength;          // if the intersection of two lines is less than this length then use a point node at the center instead
        /// <summary>
        /// Equal to the node merging tolerance passed to AddMissingNodes. It is the distance for
        /// proximity links, the lower bound of the curve member merging limit, and the coincidence
        /// test for parallel plate edges. This field and the one above are static and written only
        /// in AddMissingNodes, so helpers read whatever the latest call left there; before any call
        /// both hold the default 0.0.
        /// </summary>
        private static double s_minimumAllowedNodeSeparation;   // this node separation (in API units) is allowed and can be ignored if it is caused by tolerance roundoff errors.
        /// <summary>
        /// Multiplied by a curve member's minimum section dimension to get the node merging
        /// distance near its ends and along it. Defaults to 0.5, so a 300 deep section merges nodes
        /// closer than 150.
        /// </summary>
        private static double s_curveMemberNodeMergingSectionSizeFactor;
        /// <summary>
        /// Multiplied by a surface member's minimum section dimension to get the distance under
        /// which two of its nodes are rigidly linked. Defaults to 1.0.
        /// </summary>
        private static double s_surfaceMemberNodeMergingThicknessFactor;
        /// <summary>
        /// Lets CreateSegmentSegmentNode accept a node on the extended axis of a crossing member
        /// out to this multiple of the normal separation limit. Defaults to 2.0.
        /// </summary>
        private static double s_curveMemberPreferAxialFactor;

        #endregion
        #region Construction

        /// <summary>
        /// Runs once, before the first use of the class. Each factor comes from an environment
        /// variable when the reader returns a value and falls back to a fixed default when it
        /// returns null, so these factors can be tuned without rebuilding. It also creates the
        /// preserved-node list, so PreserveModelNodes and ClearPreserveModelNodes work before any
        /// other call.
        /// </summary>
        static IsmAnalysisModelGenerator()
            {
            Double? d = IsmUtilities.ReadEnvironmentVariableDouble("ISM_CM_NODE_MERGING_SIZE_FACTOR");
            s_curveMemberNodeMergingSectionSizeFactor = (d == null) ? 0.5 : Convert.ToDouble(d);

            d = IsmUtilities.ReadEnvironmentVariableDouble("ISM_NODE_LOCATION_AXIAL_FACTOR");
            s_curveMemberPreferAxialFactor = (d == null) ? 2.0 : Convert.ToDouble(d);

            d = IsmUtilities.ReadEnvironmentVariableDouble("ISM_SM_NODE_MERGING_SIZE_FACTOR");
            s_surfaceMemberNodeMergingThicknessFactor = (d == null) ? 1.0 : Convert.ToDouble(d);

            // One list shared by every caller in the process. PreserveModelNodes fills it and
            // GetMatchingPreservedNode reads it during AddMissingNodes.
            s_preservedNodes = new List<PreservedNode>();
            }

        #endregion

        /// <summary>
        /// Keeps track of the id, name and location of all nodes in an analysis model.
        /// </summary>
        /// <param name="model">Model to preserve nodes for.</param>
        public static void PreserveModelNodes(IsmModel model)
            {
            // Rejects a null model before the list is cleared, so a bad call leaves any earlier
            // snapshot in place.
            IsmExceptionHelper.CheckForNullArgument(model, "model");

            // Clearing first replaces the previous snapshot instead of adding to it. Without this,
            // a second call would keep duplicates of the same nodes as competing match candidates.
            ClearPreserveModelNodes();

            // Each PreservedNode copies the id, location, name and member list as they are now.
            // Later changes to a model node's members do not change its snapshot.
            foreach (IsmNode node in model.GetNodes())
                {
                s_preservedNodes.Add(new PreservedNode(node));
                }
            }

        /// <summary>
        /// Irreversibly forgets preserved node data.
        /// </summary>
        public static void ClearPreserveModelNodes()
            {
            // After this, GetMatchingPreservedNode returns null for every analysis node, so
            // AddMissingNodes creates nodes with model-chosen ids and no names.
            s_preservedNodes.Clear();
            }

        /// <summary>
        /// Finds the snapshot that a newly generated analysis node should inherit its id and name
        /// from. First it keeps every snapshot whose MatchAnalysisNode accepts the node, which
        /// means the same member set and an id not already in the model. If several remain, it
        /// picks the one whose saved location is nearest the new node.
        /// </summary>
        private static PreservedNode GetMatchingPreservedNode(IsmModel model, IsmAnalysisNode analysisNode)
            {
            int preservedNodeCount = s_preservedNodes.Count;

            // With nothing preserved there is nothing to match, and the candidate list is never
            // allocated.
            if (0 == preservedNodeCount)
                return null;

            //match unresolved candidates
            List<PreservedNode> candidates = new List<PreservedNode>();

            // Scans by index over the shared list. Order matters only for ties in the distance
            // step below.
            for (int iPreservedNode = 0; iPreservedNode < preservedNodeCount; iPreservedNode++)
                {
                PreservedNode candidate = s_preservedNodes[iPreservedNode];

                if (candidate.MatchAnalysisNode(model, analysisNode))
                    candidates.Add(candidate);
                }

            int candidateCount = candidates.Count;

            if (0 == candidateCount)
                return null;

            // A single candidate is returned even when its saved location is null, because
            // distance is used only to break ties between several candidates.
            if (1 == candidateCount)
                return candidates[0];

            //find the best fit if we end up with more candidates
            PreservedNode bestFit = null;
            // Nullable so that the first candidate with a location is accepted without comparison.
            // After that, a candidate replaces it only when its distance is strictly smaller.
            double? minDist = null;
            IsmPoint3D analysisNodeLocation = analysisNode.Location;

            foreach (PreservedNode candidate in candidates)
                {
                IsmPoint3D candidateLocation = candidate.Location;

                // Candidates without a saved location cannot be ranked and are passed over. If
                // every candidate lacks one, the method returns null even though matches exist.
                if (null != candidateLocation)
                    {
                    double dist = candidateLocation.Distance(analysisNodeLocation);

                    // Ties keep the earlier candidate. Distances 5, 3, 3 select the second
                    // candidate in list order.
                    if ((null != minDist) && (dist >= (double)minDist))
                        continue;

                    minDist = dist;
                    bestFit = candidate;
                    }
                }

            return bestFit;
            }

        #region General public static methods
        /// <summary>
        /// Adds nodes to connect curve and plate members at boundary edges, line intersections, etc.
        /// This method is useful when analytical connectivity is needed without generating a complete analytical model.
        /// All added nodes will be standard (isolated) nodes which implies members and substructure references should not be added to them.
        /// </summary>
        /// <param name="model">The model to add connectivity nodes to.</param>
        /// <param name="connectivityTolerance">Members closer than this tolerance will be considered to connect.</param>
        /// <param name="ignoreCurveMemberSections">Set true to use curve member centroid locations, false to use their finite section location boundaries.</param>
        /// <param name="ignoreSurfaceMemberSections">Set true to use surface member centroid locations, false to use their finite section location boundaries.</param>
        public static List<IsmNode> AddNodesForConnectivityOnly(IsmModel model, double connectivityTolerance,
                                                                bool ignoreCurveMemberSections, bool ignoreSurfaceMemberSections)
            {
            #region InputPreConditions
            // The full connectivity tolerance is passed on. PrepMemberData halves it into expandBy
            // for each member it builds.
            double adjacencyTolerance = connectivityTolerance;
            #endregion
            #region Code

            List<IsmNode> addedNodes = new List<IsmNode>();

            List<IsmAnalysisMember> members;
            bool useCurveMemberSections = !ignoreCurveMemberSections;
            bool useSurfaceMemberSections = !ignoreSurfaceMemberSections;

            // Only the sorted member list is used here. The analysis model and its wrapped
            // existing nodes are built and then dropped.
            ExistingAnalysisModel(model, useCurveMemberSections, useSurfaceMemberSections, adjacencyTolerance /*not expandBy*/, out members);

            int memberCount = members.Count;

            // Visits each unordered pair once, with j above i. Three mutually adjacent members
            // produce three nodes, one per pair, each holding just that pair.
            for (int iMember = 0; iMember < memberCount; iMember++)
                {
                IsmAnalysisMember member = members[iMember];

                for (int jMember = iMember + 1; jMember < memberCount; jMember++)
                    {
                    IsmAnalysisMember nextMember = members[jMember];

                    // Uses the adjacency lists set during preparation. No geometry is computed
                    // here, so the created node gets members but no location.
                    if (!member.IsAdjacentMember(nextMember))
                        continue;

                    // A null id lets the model assign one. Unlike AddMissingNodes, nothing is
                    // matched against preserved nodes.
                    IsmNode addedNode = model.AddNode(null);

                    addedNode.AddMember(member.Member);
                    addedNode.AddMember(nextMember.Member);

                    addedNodes.Add(addedNode);
                    }
                }

            return addedNodes;

            #endregion
            }

        /// <summary>
        /// Adds nodes to connect curve and plate members at boundary edges, line intersections, etc.
        /// </summary>
        /// <param name="model">The model to add analytical model nodes to.</param>
        /// <param name="connectivityTolerance">Members closer than this tolerance will be considered to connect.</param>
        /// <param name="nodeMergingTolerance">Coincident locations closer than this tolerance will be merged into one.</param>
        /// <param name="ignoreCurveMemberSections">Set true to use curve member centroid locations, false to use their finite section location boundaries.</param>
        /// <param name="ignoreSurfaceMemberSections">Set true to use surface member centroid locations, false to use their finite section location boundaries.</param>
        public static List<IsmNode> AddMissingNodes(IsmModel model, double connectivityTolerance, double nodeMergingTolerance,
                                                        bool ignoreCurveMemberSections, bool ignoreSurfaceMemberSections)
            {
            // Both statics are set before any other work, because node-location and rigid-link
            // helpers called below read them instead of taking parameters.
            s_minimumAllowedNodeSeparation = nodeMergingTolerance;
            // Example: a merging tolerance of 5 gives a minimum line-node length of 10.
            s_minimumLineNodeLength = 2 * nodeMergingTolerance;

            #region InputPreConditions
            double adjacencyTolerance = connectivityTolerance;
            #endregion

            #region Code

            IsmAnalysisModel analyticalModel;

            // SetReadOnly returns the earlier setting so the finally block can restore exactly
            // that. ExistingAnalysisModel locks again and restores to true, so the model stays
            // locked until this method's finally block runs.
            bool origModelReadOnly = model.SetReadOnly(true);   // in an IsmAnalysisModel, we typically don't want to write to our model until the model is fully formed and ready to analyze.
            try
                {
                List<IsmAnalysisMember> members;
                bool useCurveMemberSections = !ignoreCurveMemberSections; // controls whether we generate member nodes at the centroid locations of the members or at their boundaries

                // Builds sorted analysis members and analysis nodes for the model's existing
                // located nodes. Every new node generated below is added to this same analytical
                // model.
                analyticalModel = ExistingAnalysisModel(model, useCurveMemberSections, useSurfaceMemberSections: !ignoreSurfaceMemberSections, 
                                                            adjacencyTolerance: adjacencyTolerance, sortedMembers: out members); 
                
                // Members are handled in their sorted priority order. Each AddNodesFor call
                // removes the adjacency between its member and every neighbour, so when a later
                // member's turn comes, the earlier one is gone from its list and the pair's nodes
                // are not made twice.
                foreach (IsmAnalysisMember member in members)
                    {
                    List<IsmAnalysisNode> memberNodes = AddNodesForMember(member);

                    analyticalModel.AddNodes(memberNodes);
                    }

                // Merges coincident and nearly coincident nodes while the model is still
                // read-only. Only analysis nodes are reshaped here.
                OptimizeNodes(analyticalModel, members);
                }
            finally
                {
                // Restore the models original setting and save our work.
                model.SetReadOnly(origModelReadOnly);
                }

            // Now generate an optimized node model.
            List<IsmNode> addedNodes = new List<IsmNode>();

            // Runs after the read-only flag is restored, because this loop writes new nodes into
            // the model.
            foreach (IsmAnalysisNode analyticalNode in analyticalModel.Nodes)
                {
                // A non-null PreExistingNode means the node is already in the model. Only its
                // members are topped up below; its location is not rewritten.
                IsmNode node = analyticalNode.PreExistingNode;

                if (null == node)
                    {
                    string preservedNodeId = null;
                    string preservedNodeName = null;

                    // Reuses the id and name of a preserved node with the same member set, so that
                    // repeated regeneration keeps node identities stable for the caller.
                    PreservedNode matchingPreservedNode = GetMatchingPreservedNode(model, analyticalNode);

                    if (null != matchingPreservedNode)
                        {
                        preservedNodeId = matchingPreservedNode.Id;
                        preservedNodeName = matchingPreservedNode.Name;
                        }

                    // The id is either the preserved one or null. A null or empty preserved name
                    // leaves the new node's name as the model set it.
                    node = model.AddNode(preservedNodeId);

                    if (!string.IsNullOrEmpty(preservedNodeName))
                        node.Name = preservedNodeName;

                    // New nodes take the location that the analysis node ended up at after
                    // optimisation.
                    node.Location = analyticalNode.Location;
                    addedNodes.Add(node);
                    }

                // Attaches every analysis member, including those gained through node lines and
                // rigid-link consolidation, to the model node.
                foreach (IsmAnalysisMember analyticalMember in analyticalNode.Members)
                    {
                    node.AddMember(analyticalMember.Member);
                    }

                //add substructure references if the analytical node wasn't assigned to some structure (which implies it was preexisting)
                if (null == analyticalNode.PreExistingNode)
                    {
                    // Runs only for nodes created in this call. It gathers the substructures of
                    // every member now on the node; a substructure shared by two members appears
                    // in the list once for each member.
                    List<IsmSubStructure> subStructures = new List<IsmSubStructure>();

                    foreach (IsmMember member in node.Members)
                        {
                        foreach (IsmSubStructure subStructure in member.AssignedToSubStructures)
                            {
                            subStructures.Add(subStructure);
                            }
                        }

                    foreach (IsmSubStructure subStructure in subStructures)
                        node.AssignToSubStructure(subStructure);
                    }
                }

            // Return the optimized node model.
            return addedNodes;

            #endregion
            }
        /// <summary>
        /// Removes nodes which don't have any members connected to them or are too far away from nearby members.
        /// </summary>
        /// <param name="model">The model to clean up.</param>
        /// <param name="connectivityTolerance">Members closer than this tolerance will be considered to connect.</param>
        /// <param name="nodeMemberSeparationFactor">The node must not separate from members by more than half the bounding box of the members by this factor.</param>
        /// <param name="ignoreCurveMemberSections">Set true to use curve member centroid locations, false to use their finite section location boundaries.</param>
        /// <param name="ignoreSurfaceMemberSections">Set true to use surface member centroid locations, false to use their finite section location boundaries.</param>
        public static void RemoveBadNodes(IsmModel model, double connectivityTolerance, double nodeMemberSeparationFactor, bool ignoreCurveMemberSections, bool ignoreSurfaceMemberSections)
        {
            // With no nodes there is nothing to prune, and no analytical model is built.
            if (model.GetNodes().Count == 0)
                return;

            #region InputPreConditions
            double adjacencyTolerance = connectivityTolerance;
            #endregion

            #region Code

            List<IsmAnalysisMember> members;
            bool useCurveMemberSections = !ignoreCurveMemberSections; // controls whether we generate member nodes at the centroid locations of the members or at their boundaries

            // Existing nodes come back wrapped as analysis nodes with their members matched. No
            // new nodes are generated here.
            IsmAnalysisModel analyticalModel = ExistingAnalysisModel(model, useCurveMemberSections, useSurfaceMemberSections: !ignoreSurfaceMemberSections,
                                                                                                             adjacencyTolerance: adjacencyTolerance, sortedMembers: out members);

            //first remove bad members from nodes
            List<IsmAnalysisMember> badNodeMembers = new List<IsmAnalysisMember>();

            // First pass: detach members that are too far from a node. The second pass then judges
            // each node by what is left on it.
            foreach (IsmAnalysisNode analyticalNode in analyticalModel.Nodes)
                {
                badNodeMembers.Clear();

                foreach (IsmAnalysisMember analyticalMember in analyticalNode.Members)
                    {
                    // Too far means beyond half the member's section size scaled by the factor,
                    // and not within reach of an adjacent member also on the node.
                    if (MemberTooFarFromNode(analyticalMember, analyticalNode, nodeMemberSeparationFactor))
                        {
                        badNodeMembers.Add(analyticalMember);
                        }
                    }

                // Members are collected first and removed after the scan, so Members is not
                // changed while it is being enumerated.
                foreach (IsmAnalysisMember badMember in badNodeMembers)
                    {
                    analyticalNode.RemoveMember(badMember);
                    // Both the analysis node and the model node lose the member, keeping the two
                    // in step for the second pass and for the caller.
                    analyticalNode.PreExistingNode.RemoveMember(badMember.Member);
                    }
                }

            //then remove bad nodes
            List<IsmAnalysisNode> badNodes = new List<IsmAnalysisNode>();

            // Second pass: mark nodes that have no location, no members left, or a single member
            // that does not make them a key node.
            foreach (IsmAnalysisNode analyticalNode in analyticalModel.Nodes)
                {
                if (null == analyticalNode.Location)
                    {
                    //its manditory to have a location. if we can't determine one then discard
                    badNodes.Add(analyticalNode);
                    continue;
                    }

                // Counts the members that survived the first pass.
                int memberCount = analyticalNode.Members.Count;

                if (0 == memberCount)
                    {
                    //no valid members, node must be bad
                    badNodes.Add(analyticalNode);
                    continue;
                    }

                // A node holding one member is kept only if it is the nearest node to one of that
                // member's key points, such as a point support location or a member or opening
                // vertex.
                if (1 == memberCount)
                    {
                    //If there is only one member with no others in the neighbourhood, we might as well throw it away
                    IsmAnalysisMember singleMember = analyticalNode.Members[0];

                    // The factor here scales the member's section size, or 300 mm for point
                    // members, to give the reach allowed around each key point.
                    if (IsNodeSingleMemberKeyNode(analyticalNode, singleMember, nodeMemberSeparationFactor))
                        {
                        //its preserved
                        continue;
                        }
                    else
                        {
                        //discard it
                        analyticalNode.RemoveMember(singleMember);
                        // The lone member is detached from the model node before the node itself
                        // is removed below.
                        analyticalNode.PreExistingNode.RemoveMember(singleMember.Member);
                        badNodes.Add(analyticalNode);
                        }
                    }
                }

            //then finish off bad nodes
            foreach (IsmAnalysisNode badNode in badNodes)
                {
                // Removal happens after classification so that analyticalModel.Nodes is not
                // changed while it is being iterated.
                badNode.PreExistingNode.RemoveFromModel();
                analyticalModel.RemoveNode(badNode);
                }

            #endregion
            }
        #endregion
        #region Analytical model generation

        /// <param name="model">The model to return an analytical model of.</param>
        /// <param name="useCurveMemberSections">Set true to use curve member finite section location boundaries, false to use their centroid locations.</param>
        /// <param name="useSurfaceMemberSections">Set true to use surface member finite section location boundaries, false to use their centroid locations.</param>
        /// <param name="adjacencyTolerance">Members within this distance are considered to be adjacent</param>
        /// <param name="sortedMembers">The image of input members in the analytical model.</param>
        private static IsmAnalysisModel ExistingAnalysisModel(IsmModel model, bool useCurveMemberSections, bool useSurfaceMemberSections,
                                                              double adjacencyTolerance, 
                                                              out List<IsmAnalysisMember> sortedMembers)
            {
            // Locks the model while the analysis wrappers are built. The finally block restores
            // the earlier setting even when preparation throws.
            bool origModelReadOnly = model.SetReadOnly(true);

            IsmAnalysisModel analysisModel = new IsmAnalysisModel();

            try
                {
                // Returns analysis members with adjacencies set and sorted by
                // IsmAnalysisMember.Compare. The callers rely on that order as member priority.
                sortedMembers = PrepMemberData(model, useCurveMemberSections, useSurfaceMemberSections, adjacencyTolerance);

                //  -set up the analyical nodes
                List<IsmAnalysisNode> neededNodes = AddExistingNodes(model, sortedMembers);

                // generate an analytical model of the existing members' nodes
                analysisModel.AddMembers(sortedMembers);
                // Only existing nodes with a location are added. Generated nodes are added later
                // by AddMissingNodes.
                analysisModel.AddNodes(neededNodes);
                }
            finally
                {
                // Restore the models original setting and save our work.
                model.SetReadOnly(origModelReadOnly);
                }

            return analysisModel;
            }

        /// <summary>
        /// Picks the threaded or single-threaded path from IsmTask.UseThreads. Both build analysis
        /// members, set adjacencies and sort, so callers get the same kind of list either way.
        /// </summary>
        private static List<IsmAnalysisMember> PrepMemberData(IsmModel model, bool useCurveMemberSections, bool useSurfaceMemberSections, double adjacencyTolerance)
            {
            int processorCount = IsmTask.ProcessorCount;

            bool useThreads = IsmTask.UseThreads;
            
            if(useThreads)
                return MultiThreaded_PrepMemberData(model, useCurveMemberSections, useSurfaceMemberSections, adjacencyTolerance);

            return SingleThreaded_PrepMemberData(model, useCurveMemberSections, useSurfaceMemberSections, adjacencyTolerance);
            }

        /// <summary>
        /// Splits member creation across one task per processor. The tasks read one shared
        /// read-only list of model members in a strided pattern and return their own result lists,
        /// which are then merged.
        /// </summary>
        private static List<IsmAnalysisMember> MultiThreaded_PrepMemberData(IsmModel model, bool useCurveMemberSections, bool useSurfaceMemberSections, double adjacencyTolerance)
            {
            int processorCount = IsmTask.ProcessorCount;

            GenerateAnalysisMemberTask[] tasks = new GenerateAnalysisMemberTask[processorCount];
            int taskCount = processorCount;

            //  -set up the analyical members
            List<IsmAnalysisMember> analysisMembers = new List<IsmAnalysisMember>();

            // point supports
            List<IsmMember> ismMembers = model.GetObjects<IsmMember>(IsmObjectType.PointSupport);

            //curve supports
            ismMembers.AddRange(model.GetObjects<IsmMember>(IsmObjectType.CurveSupport));

            //curve members
            ismMembers.AddRange(model.GetObjects<IsmMember>(IsmObjectType.CurveMember));

            //surface members
            ismMembers.AddRange(model.GetObjects<IsmMember>(IsmObjectType.SurfaceMember));

            // One read-only wrapper is handed to every task, so all of them index the same
            // snapshot of the member list.
            ReadOnlyCollection<IsmMember> inMembers = ismMembers.AsReadOnly();
            // Drops the local reference so the list can be reached only through the read-only
            // wrapper from here on.
            ismMembers = null;

            int memberCount = inMembers.Count;

            try
                {
                // Each member is built with half the adjacency tolerance as expandBy.
                double expandBy = adjacencyTolerance / 2;

                int memberStartIndex = 0;

                for (int iProcessor = 0; iProcessor < processorCount; iProcessor++)
                    {
                    int processorMemberIndex = iProcessor;

                    // The task for processor p reads indices p, p + stride, p + 2·stride and so
                    // on, for the count returned here. The stride is taskCount, equal to
                    // processorCount.
                    int iProcessorMemberCount = IsmTask.StrideListCountToProcess(processorMemberIndex, memberCount, processorCount);

                    // Stops at the first processor given no work. Its slot and any later ones stay
                    // null, and the collection loop skips null slots.
                    if (iProcessorMemberCount <= 0)
                        break;

                    GenerateAnalysisMemberTask task = new GenerateAnalysisMemberTask(inMembers, processorMemberIndex, iProcessorMemberCount,
                                                                                        taskCount, useCurveMemberSections, useSurfaceMemberSections,
                                                                                        expandBy);

                    tasks[iProcessor] = task;

                    task.Start();

                    memberStartIndex += iProcessorMemberCount;
                    }

                // Collects in processor order. Finish waits for the task, and
                // ThrowIfHadTaskException raises its failure here, which sends control to the
                // catch block so the remaining tasks are abandoned.
                for (int jProcessor = 0; jProcessor < processorCount; jProcessor++)
                    {
                    GenerateAnalysisMemberTask task = tasks[jProcessor];

                    if (null == task)
                        continue;

                    task.Finish();
                    task.ThrowIfHadTaskException();

                    // Concatenates per-task results. The resulting order differs from the
                    // single-threaded path until the sort below.
                    analysisMembers.AddRange(task.Result);

                    task.Dispose();
                    }
                }
            catch (Exception)
                {
                // Abandons every task slot, started or not, then rethrows the original exception
                // unchanged.
                IsmTask.AbandonTasks(tasks);
                throw;
                }

            // Adjacencies are found before sorting. Each pair is tested once whatever order the
            // list is in.
            MultiThreaded_SetMemberAdjacencies(analysisMembers);

            // Sorting after adjacency leaves the adjacency links unchanged while giving later
            // stages their priority order.
            analysisMembers.Sort(IsmAnalysisMember.Compare);   // sorting makes later logic much, much more efficient

            return analysisMembers;
            }

        /// <summary>
        /// Same output as the threaded path: filtered analysis members with symmetric adjacencies,
        /// sorted by priority. The single-threaded path builds them type by type in one pass.
        /// </summary>
        private static List<IsmAnalysisMember> SingleThreaded_PrepMemberData(IsmModel model, bool useCurveMemberSections, bool useSurfaceMemberSections, double adjacencyTolerance)
            {
            double expandBy = adjacencyTolerance / 2;

            //  -set up the analyical members
            List<IsmAnalysisMember> analysisMembers = new List<IsmAnalysisMember>();

            // point supports
            foreach (IsmPointSupport pointSupport in model.GetPointSupports())
                {
                // Members whose wrappers report they cannot take part in analytical calculations
                // are dropped here and never get nodes.
                IsmAnalysisPointMember analysisMember = new IsmAnalysisPointMember(pointSupport, expandBy);

                if (analysisMember.CanDoAnalyticalModelCalcs)
                    analysisMembers.Add(analysisMember);
                }

            // curve supports
            foreach (IsmCurveSupport curveSupport in model.GetCurveSupports())
                {
                IsmAnalysisCurveMember analysisMember = new IsmAnalysisCurveMember(curveSupport, expandBy);

                if (analysisMember.CanDoAnalyticalModelCalcs)
                    analysisMembers.Add(analysisMember);
                }

            // curve members
            foreach (IsmCurveMember curveMember in model.GetCurveMembers())
                {
                IsmAnalysisCurveMember analysisMember = new IsmAnalysisCurveMember(curveMember, useCurveMemberSections, expandBy);

                if (analysisMember.CanDoAnalyticalModelCalcs)
                    analysisMembers.Add(analysisMember);
                }

            // surface supports / planar plates  if its not planar, it gets handled as a series of analysis members
            foreach (IsmSurfaceMember surfaceMember in model.GetSurfaceMembers())
                {
                // A planar surface becomes one analysis member. A non-planar one is split by its
                // generator into several segment members that share the same underlying IsmMember.
                if (surfaceMember.IsPlanar)
                    {
                    IsmAnalysisSurfaceMember analysisMember = new IsmAnalysisSurfaceMember(surfaceMember, useSurfaceMemberSections, expandBy);
                    if (analysisMember.CanDoAnalyticalModelCalcs)
                        analysisMembers.Add(analysisMember);
                    }
                else
                    {
                    // The generated segment members are added without a CanDoAnalyticalModelCalcs
                    // check. AddExistingNodes recognises them by IsNonPlanarSurfaceMemberSegment.
                    IsmAnalysisSurfaceMember.NonPlanarMemberGenerator analysisMemberCreator = new IsmAnalysisSurfaceMember.NonPlanarMemberGenerator(surfaceMember, useSurfaceMemberSections);
                    analysisMembers.AddRange(analysisMemberCreator.GenerateAnalysisMembers(expandBy));
                    }
                }

            // - Set member adjacencies.
            //mirror image of the multithreaded code
            SingleThreaded_SetMemberAdjacencies(analysisMembers);
            // The sort runs after adjacency, the same order of steps as the threaded path.
            analysisMembers.Sort(IsmAnalysisMember.Compare);    // sorting makes later logic much, much more efficient
            return analysisMembers;
            }

        /// <summary>
        /// Tests every unordered pair once, n·(n−1)/2 tests: 4 members give 6. A pair that needs
        /// adjacency is linked on both sides, so adjacency is symmetric.
        /// </summary>
        private static void SingleThreaded_SetMemberAdjacencies(List<IsmAnalysisMember> members)
            {
            int memberCount = members.Count;

            for (int i = 0; i < memberCount - 1; i++)
                {
                IsmAnalysisMember member1 = members[i];

                for (int j = i + 1; j < memberCount; j++)
                    {
                    IsmAnalysisMember member2 = members[j];

                    if (member1.NeedsAdjacencyTo(member2))
                        {
                        member1.AddAdjacentMember(member2);
                        member2.AddAdjacentMember(member1);
                        }
                    }
                }
            }

        /// <summary>
        /// Splits the pair tests so that each task gets about the same number of pairs. A task
        /// takes a contiguous index range and pairs each member in it with every member below it,
        /// so pair (i, j) with j below i is tested once, by the task that owns i.
        /// </summary>
        private static void MultiThreaded_SetMemberAdjacencies(List<IsmAnalysisMember> members)
            {
            // All tasks read this wrapper. Adjacency lists on the member objects themselves are
            // still updated from several tasks.
            ReadOnlyCollection<IsmAnalysisMember> inMembers = members.AsReadOnly();
            members = null;

            int memberCount = inMembers.Count;

            int processorCount = IsmTask.ProcessorCount;

            IsmTask[] tasks = new IsmTask[processorCount];

            try
                {
                int startMemberIndex = 0;

                //tasks calculate adjacencies to members above them in the priority list
                for (int iProcessor = 0; iProcessor < processorCount; iProcessor++)
                    {
                    //tasks get progressively bigger as we go,
                    //so we can equalize the number of member pairs in each task
                    int endMemberIndex = (int)System.Math.Ceiling(System.Math.Sqrt((memberCount * memberCount) / (double)processorCount + 
                                                                                   startMemberIndex * startMemberIndex));
                    // The end index solves end² − start² ≈ n²/p, which keeps the pair counts
                    // equal. For 100 members and 4 processors the ranges end at 50, 71, 87 and
                    // 101, clamped to 100, giving 50, 21, 16 and 13 members: later ranges are
                    // shorter because each of their members pairs with more members below it.
                    endMemberIndex = System.Math.Min(endMemberIndex, memberCount);

                    int taskMemberCount = endMemberIndex - startMemberIndex;

                    // Once the clamped range is empty, every remaining processor slot stays null.
                    if (taskMemberCount <= 0)
                        break;
                    
                    IsmTask task = new SetAdjacenciesTask(inMembers, startMemberIndex, taskMemberCount);
                    tasks[iProcessor] = task;

                    task.Start();

                    startMemberIndex += taskMemberCount;
                    }

                // Waits for, disposes and checks every task. Any failure leads to the catch block,
                // which abandons the rest and rethrows.
                IsmTask.FinishDisposeTasksThrowIfException(tasks);
                }
            catch (Exception)
                {
                IsmTask.AbandonTasks(tasks);
                throw;
                }
            }

        /// <summary>
        /// Wraps each located model node as an analysis node and links it to the analysis members
        /// for its model members. A model member that has no analysis member, because it was
        /// filtered out, is not linked.
        /// </summary>
        private static List<IsmAnalysisNode> AddExistingNodes(IsmModel model, List<IsmAnalysisMember> analysisMembers)
            {
            #region Code

            //  -set up the analyical nodes
            List<IsmAnalysisNode> neededNodes = new List<IsmAnalysisNode>();

            // rigid links and pre-existing nodes
            List<IsmNode> preexistingNodes = model.GetNodes();

            foreach (IsmNode preexistingNode in preexistingNodes)
                {
                // A node without a location can't be matched geometrically, so it is skipped and
                // never appears in the analytical model.
                if (null == preexistingNode.Location)
                    {
                    // we don't add nodes whose location is unknown.
                    continue;
                    }

                IsmAnalysisNode analysisNode = new IsmAnalysisNode(preexistingNode);
                neededNodes.Add(analysisNode);
                }

            // The lookups are built only when at least one node needs them.
            if (0 < neededNodes.Count)
                {
                // Set up a Dictionary for quicker indexing
                Dictionary<IsmMember, IsmAnalysisMember> nonPlanarSurfaceMemberBases = new Dictionary<IsmMember, IsmAnalysisMember>();

                // only needed for non-planar surface members
                Dictionary<IsmMember, List<IsmAnalysisMember>> sufaceMemberBases = new Dictionary<IsmMember, List<IsmAnalysisMember>>();

                // Builds two lookups from the analysis members. Non-planar surface segments are
                // grouped in lists by their shared IsmMember. Every other analysis member is
                // stored one-to-one under its IsmMember in the dictionary named
                // nonPlanarSurfaceMemberBases; a later entry for the same member overwrites an
                // earlier one.
                foreach (IsmAnalysisMember analysisMember in analysisMembers)
                    {
                    if (analysisMember.IsNonPlanarSurfaceMemberSegment)
                        {
                        if (!sufaceMemberBases.ContainsKey(analysisMember.Member))
                            {
                            sufaceMemberBases.Add(analysisMember.Member, new List<IsmAnalysisMember>());
                            }
                        sufaceMemberBases[analysisMember.Member].Add(analysisMember);
                        }
                    else
                        {
                        // save it based on the Analytical member.
                        nonPlanarSurfaceMemberBases[analysisMember.Member] = analysisMember;
                        }
                    }

                //match all nodes to members
                foreach (IsmAnalysisNode analysisNode in neededNodes)
                    {
                    IsmNode preexistingNode = analysisNode.PreExistingNode;

                    // Each model member of the node is resolved through the one-to-one lookup
                    // first, then through the segment groups.
                    foreach (IsmMember nodeMember in preexistingNode.Members)
                        {
                        // A direct entry means one analysis member stands for the whole model
                        // member, so it is attached without a geometry check.
                        if (nonPlanarSurfaceMemberBases.ContainsKey(nodeMember))
                            {
                            // Add the member that is identified by its base member
                            IsmAnalysisMember memberToAdd = nonPlanarSurfaceMemberBases[nodeMember];
                            analysisNode.AddMember(memberToAdd);
                            }
                        else if (sufaceMemberBases.ContainsKey(nodeMember)) 
                            {
                            // Is a non-planar member so look at the base surface members
                            List<IsmAnalysisMember> surfaceBaseMembers = sufaceMemberBases[nodeMember];
                            // For a split non-planar surface, only the segments the node actually
                            // lies on are attached. A node on a fold line between two segments
                            // gets both segments.
                            foreach (IsmAnalysisMember member in surfaceBaseMembers)
                                {
                                // Is the node on the base surfaces of the non-planar member? 
                                if (Math.Abs(member.AnalyticalDistanceFromPoint(analysisNode.Location)) < IsmTolerances.LengthTolerance)
                                    {
                                    analysisNode.AddMember(member);
                                    }
                                }

                            }
                        }
                    }
                }
            // Also returns nodes that matched no members; callers such as RemoveBadNodes treat
            // those as bad.
            return neededNodes;
            #endregion
            }

        /// <summary>
        /// Decides whether a member should be detached from a node during RemoveBadNodes. The
        /// member stays if the node is within half its section size times the factor, or if an
        /// adjacent member on the same node is large enough to bridge the gap. Rigid end zones and
        /// columns get a wider bridging allowance.
        /// </summary>
        private static bool MemberTooFarFromNode(IsmAnalysisMember analysisMember, IsmAnalysisNode analysisNode, double allowedSeparationFactor)
        {
            // Distance from the node to the member's centroid geometry when present, otherwise to
            // its analysis geometry.
            double nodeSeparationDistance = MemberNodeDistance(analysisMember, analysisNode);
            double maxSectionSize = analysisMember.MaxSectionDimension;

            // if the node is very close to the member we don't prune the member (because it's within allowed tolerance).
            double maxAllowedSeparationDistance = allowedSeparationFactor * (maxSectionSize / 2);

            // Near-equal counts as inside. With factor 1.0 and a 400 section, the allowed distance
            // is 200, so a node 150 away keeps the member.
            if (IsmMath.DoubleEquals(maxAllowedSeparationDistance, nodeSeparationDistance, 0.0, IsmTolerances.UnitVectorTolerance)
                                || (maxAllowedSeparationDistance > nodeSeparationDistance) )
                {
                return false;
                }

            // treat certain rigid end zones as part of the member, don't prune the member.
            bool isRigidEndZone = false;
            // Curve members used as rigid end zones or columns are treated as part of the joint
            // and get the larger allowance below.
            if (analysisMember.IsCurveMember)
                {
                IsmCurveMember curveMember = analysisMember.Member as IsmCurveMember;

                if (curveMember != null && curveMember.Use != null &&
                    (curveMember.Use.Value == IsmCurveMemberUse.RigidEndZone || curveMember.Use.Value == IsmCurveMemberUse.Column))
                    {
                    isRigidEndZone = true;
                    }
                }

            // if the node is at the end of another member with comparable section size we don't add the member (we'll use the other member).
            // if the packing separation distance is a fraction of a member's maximum dimension it doesn't count.
            // note that this member has a generous allowance for being connected at its end, it should pretty much always be pruned if its the only member.
            ReadOnlyCollection<IsmAnalysisMember> nodeMembers = analysisNode.Members;

            // Only other members on the node that are adjacent to this one can justify keeping it.
            foreach (IsmAnalysisMember nodeMember in nodeMembers)
                {
                if (object.ReferenceEquals(nodeMember, analysisMember) || !analysisMember.IsAdjacentMember(nodeMember))
                    {
                    continue;
                    }
                double memberAllowedSeparationDistance = 0.0;

                if (isRigidEndZone)
                    {
                    // Be conservative... if its a rigid end zone we don't want to prune it.
                    memberAllowedSeparationDistance =  allowedSeparationFactor * ((1.0 * maxSectionSize) + (1.5 * nodeMember.MaxSectionDimension));
                    }
                else
                    {
                    // Example with factor 1.0, a 400 member and a 300 neighbour: 0.5·400 + 300 =
                    // 500, so a node 500 away is kept. A rigid end zone would allow 400 + 450 =
                    // 850.
                    memberAllowedSeparationDistance = allowedSeparationFactor * ((0.5 * maxSectionSize) + (1.0 * nodeMember.MaxSectionDimension));
                    }

                // One qualifying neighbour is enough. The loop returns as soon as one is found.
                if (memberAllowedSeparationDistance >= nodeSeparationDistance)
                    {
                    // if the node is at the end of a member and the node is adjacent to a member whose section width is >= half the member to prune's, 
                    // then we don't add it (no accomodation for plates).
                    return false;
                    }
                }

            // Reached when the member is beyond its own allowance and no adjacent member on the
            // node covers the gap.
            return true;
            }

        /// <summary>
        /// Measures the gap from a node to a member by type: straight distance to a point member,
        /// nearest point on the segments of a curve member, nearest point on the polygon of a
        /// surface member.
        /// </summary>
        private static double MemberNodeDistance(IsmAnalysisMember analysisMember, IsmAnalysisNode analysisNode)
            {
            IsmPoint3D nodeLocation = analysisNode.Location;
            if (analysisMember.IsPointMember)
                {
                IsmAnalysisPointMember pointMember = (IsmAnalysisPointMember)analysisMember;
                return nodeLocation.Distance(pointMember.Location);
                }
            else if (analysisMember.IsCurveMember)
                {
                IsmAnalysisCurveMember badNodeCurveMember = (IsmAnalysisCurveMember)analysisMember;

                // Centroid segments are used when present, otherwise analysis segments, matching
                // the centroid-or-boundary choice made when the member was built.
                ReadOnlyCollection<IsmLineSegment3D> badMemberSegments = badNodeCurveMember.CentroidSegments;

                if (null == badMemberSegments)
                    badMemberSegments = badNodeCurveMember.AnalysisSegments;

                IsmPoint3D badMemberPoint = IsmLineSegment3D.ClosestSegmentPoint(badMemberSegments, nodeLocation);
                double separationDistance = nodeLocation.Distance(badMemberPoint);
                return separationDistance;
                }
            else if (analysisMember.IsSurfaceMember)
                {
                IsmAnalysisSurfaceMember badNodeSurfaceMember = (IsmAnalysisSurfaceMember)analysisMember;
                // Same preference for surfaces: the centroid polygon when set, otherwise the
                // analysis polygon.
                IsmPolygon3D badMemberLocation = badNodeSurfaceMember.CentroidLocation;
                if (null == badMemberLocation)
                    badMemberLocation = badNodeSurfaceMember.AnalysisLocation;
                IsmPoint3D badMemberPoint = badMemberLocation.ClosestPoint(nodeLocation);
                return nodeLocation.Distance(badMemberPoint);
                }
            else
                {
                IsmExceptionHelper.ThrowInternalError("Unknown analysis member type");
                return 0.0;
                }
            }

        /// <summary>
        /// Decides whether a node that holds one member is worth keeping, by testing it against
        /// that member's key points. Point members use their location, curve members their
        /// simplified segment, and surface members their perimeter and then each opening's
        /// perimeter.
        /// </summary>
        private static bool IsNodeSingleMemberKeyNode(IsmAnalysisNode analysisNode, IsmAnalysisMember analysisMember, double nodeMemberSeparationFactor)
            {
            if (analysisMember.IsPointMember)
                {
                IsmAnalysisPointMember pointMember = (IsmAnalysisPointMember)analysisMember;
                return IsNodeSingleMemberKeyNode(analysisNode, pointMember, pointMember.Location, nodeMemberSeparationFactor);
                }
            else if (analysisMember.IsCurveMember)
                {
                IsmAnalysisCurveMember badNodeCurveMember = (IsmAnalysisCurveMember)analysisMember;
                // The simplified segment is passed as a curve, so its control points, its two
                // ends, are the key points.
                return IsNodeSingleMemberKeyNode(analysisNode, badNodeCurveMember, badNodeCurveMember.SimplifiedAnalysisSegment, nodeMemberSeparationFactor);
                }
            else if (analysisMember.IsSurfaceMember)
                {
                IsmAnalysisSurfaceMember badNodeSurfaceMember = (IsmAnalysisSurfaceMember)analysisMember;
                IsmPolygon3D badMemberLocation = badNodeSurfaceMember.AnalysisLocation;

                // To be on the safe side we'll decline to remove any node that's either close to a single surface member's boundary
                // or any surface member's opening's boundary, we're not generating correct opening->miniface->surroundingEdgePlate links.
                if (IsNodeSingleMemberKeyNode(analysisNode, badNodeSurfaceMember, badMemberLocation.Perimeter, nodeMemberSeparationFactor))
                    return true;

                // A node near any opening vertex is kept as well as one near the outer perimeter.
                // The first match returns true.
                foreach (IsmPolygon3D openingLocation in badNodeSurfaceMember.OpeningAnalysisLocations)
                    {
                    if (IsNodeSingleMemberKeyNode(analysisNode, badNodeSurfaceMember, openingLocation.Perimeter, nodeMemberSeparationFactor))
                            return true;
                    }

                return false;
                }
            IsmExceptionHelper.ThrowInternalError("Unknown member type.");
            return true;
            }

        /// <summary>
        /// Keeps the node if it lies within a fixed 300 mm times the factor of the point member's
        /// location and no other node of that member is strictly closer to it.
        /// </summary>
        private static bool IsNodeSingleMemberKeyNode(IsmAnalysisNode analysisNode, IsmAnalysisPointMember analysisMember, 
                                                        IsmPoint3D location, double nodeMemberSeparationFactor)
            {
            // Use a section size of 300mm so that with a separation factor of 1.0
            // we don't keep anything further than 300mm from the member.
            double maxSectionSize = 300 * IsmUnits.OneMmInApiUnits();

            // Example: factor 0.5 allows 150 mm. A node 200 mm away is discarded before any other
            // node is compared.
            double memberAllowedSeparationDistance = nodeMemberSeparationFactor * maxSectionSize;
            double nodeMemberSeparationDistance = analysisNode.Location.Distance(location);
            if (nodeMemberSeparationDistance > memberAllowedSeparationDistance)
                {
                return false;
                }
            // Any other node on the member that is closer to the location takes over as key node.
            // Equal distance does not take over.
            foreach (IsmAnalysisNode memberNode in analysisMember.Nodes)
                {
                if (object.ReferenceEquals(memberNode, analysisNode))
                    continue;

                double otherSeparationDistance = memberNode.Location.Distance(location);
                if (otherSeparationDistance < nodeMemberSeparationDistance)
                    return false;
                }
            return true;
            }

        /// <summary>
        /// Keeps the node if, for at least one control point of the curve or boundary, it is within
        /// the factor times the member's largest section dimension and no other node of that member
        /// is strictly closer to that point.
        /// </summary>
        private static bool IsNodeSingleMemberKeyNode(IsmAnalysisNode analysisNode, IsmAnalysisMember analysisMember, IsmCurve3D locationOrBoundary, double nodeMemberSeparationFactor)
            {
            // Example: factor 1.0 and a 250 plate thickness give a reach of 250 around each
            // vertex.
            double memberAllowedSeparationDistance = nodeMemberSeparationFactor * analysisMember.MaxSectionDimension;

            // Control points are checked in order, and the first one where this node is the
            // closest node decides true.
            int pointCount = locationOrBoundary.ControlPointCount;
            for (int iPoint = 0; iPoint < pointCount; iPoint++)
                {
                IsmPoint3D location = locationOrBoundary.ControlPoint(iPoint);

                double nodeMemberSeparationDistance = analysisNode.Location.Distance(location);
                if (nodeMemberSeparationDistance > memberAllowedSeparationDistance)
                    continue;

                bool thisPointIsAdjustedToOtherPoint = false;

                // See if this analysis node is the only one close to this location
                foreach (IsmAnalysisNode memberNode in analysisMember.Nodes)
                    {
                    // The node under test is skipped so that it is compared only with the member's
                    // other nodes.
                    if (object.ReferenceEquals(memberNode, analysisNode))
                        continue;

                    double otherSeparationDistance = memberNode.Location.Distance(location);
                    if (otherSeparationDistance < nodeMemberSeparationDistance)
                        {
                        thisPointIsAdjustedToOtherPoint = true;
                        break;
                        }
                    }

                // No other node is closer to this control point, so this node is the one that
                // represents it.
                if (!thisPointIsAdjustedToOtherPoint)
                    {
                    // didn't have a closer other analytical node to this location so return true.
                    // Note we could return the analysis node at the closest location but that could result in having to 
                    // do this calculation on all member locations and we want to optimize as we go.
                    // We'll check all the locations around the curve because there may be a different set of nodes close 
                    // to the start or end of a plate so we don't necessarily only need to compare unique locations.
                    return true;
                    }
                }

            // Either no control point was within reach, or every one within reach had a closer
            // node.
            return false;
            }
        #endregion
        #region Node generation for unconnected members
        /// <summary>
        /// Generates nodes for one member against its remaining adjacent members, plus the member's
        /// own end or corner nodes. Any member that is neither point nor curve is cast as a surface
        /// member.
        /// </summary>
        private static List<IsmAnalysisNode> AddNodesForMember(IsmAnalysisMember member)
            {
            if (member.IsPointMember)
                {
                return AddNodesForPointMember((IsmAnalysisPointMember)member);
                }
            else if (member.IsCurveMember)
                {
                return AddNodesForCurveMember((IsmAnalysisCurveMember)member);
                }
            else
                {
                return AddNodesForSurfaceMember((IsmAnalysisSurfaceMember)member);
                }
            }

        /// <summary>
        /// Makes a node location for each remaining neighbour using the overload for the
        /// neighbour's type, then adds the support's own location node.
        /// </summary>
        private static List<IsmAnalysisNode> AddNodesForPointMember(IsmAnalysisPointMember member)
            {
            List<IsmAnalysisMember> adjacentMembers = member.AdjacentMembers();
            
            List<IsmAnalysisNode> addedNodes = new List<IsmAnalysisNode>();

            foreach (IsmAnalysisMember adjacentMember in adjacentMembers)
                {
                if (adjacentMember.IsPointMember)
                    AddPairWiseNodes(member, (IsmAnalysisPointMember)adjacentMember, addedNodes);
                else if (adjacentMember.IsCurveMember)
                    AddPairWiseNodes(member, (IsmAnalysisCurveMember)adjacentMember, addedNodes);
                else
                    AddPairWiseNodes(member, (IsmAnalysisSurfaceMember)adjacentMember, addedNodes);

                // Unlinks the pair on both sides, so when the neighbour's own turn comes it does
                // not create nodes for this pair again.
                member.RemoveAdjacentMember(adjacentMember);
                adjacentMember.RemoveAdjacentMember(member);
                }

            // Primary and secondary are the same point and there is no secondary member, so this
            // node holds the support alone until optimisation merges it.
            IsmAnalysisNodeLocation pointLocation = new IsmAnalysisNodeLocation(primaryPoint: member.Location, secondaryPoint: member.Location);

            AddNodeLocationToMembers(pointLocation, member, null, addedNodes);
            return addedNodes;
            }

        /// <summary>
        /// Same pairing pattern as for point members, followed by nodes at the curve's two ends so
        /// that a member with no connections still gets end nodes.
        /// </summary>
        private static List<IsmAnalysisNode> AddNodesForCurveMember(IsmAnalysisCurveMember member)
            {
            List<IsmAnalysisMember> adjacentMembers = member.AdjacentMembers();
            
            List<IsmAnalysisNode> addedNodes = new List<IsmAnalysisNode>();

            foreach (IsmAnalysisMember adjacentMember in adjacentMembers)
                {
                if (adjacentMember.IsPointMember)
                    AddPairWiseNodes(member, (IsmAnalysisPointMember)adjacentMember, addedNodes);
                else if (adjacentMember.IsCurveMember)
                    AddPairWiseNodes(member, (IsmAnalysisCurveMember)adjacentMember, addedNodes);
                else
                    AddPairWiseNodes(member, (IsmAnalysisSurfaceMember)adjacentMember, addedNodes);

                member.RemoveAdjacentMember(adjacentMember);
                adjacentMember.RemoveAdjacentMember(member);
                }

            // Add member end nodes.
            ReadOnlyCollection<IsmLineSegment3D> segments = member.AnalysisSegments;
            // Start of the first segment. AnalysisSegments must hold at least one segment or this
            // index fails.
            IsmLineSegment3D startSegment = segments[0];
            IsmPoint3D startPoint = startSegment.StartPoint;
            IsmAnalysisNodeLocation location = new IsmAnalysisNodeLocation(primaryPoint: startPoint, secondaryPoint: startPoint);

            AddNodeLocationToMembers(location, member, null, addedNodes);

            int segmentCount = segments.Count;
            // End of the last segment. A single-segment member uses the same segment for both
            // ends.
            IsmLineSegment3D endSegment = segments[segmentCount - 1];
            IsmPoint3D endPoint = endSegment.EndPoint;

            location = new IsmAnalysisNodeLocation(primaryPoint: endPoint, secondaryPoint: endPoint);

            AddNodeLocationToMembers(location, member, null, addedNodes);

            return addedNodes;
            }

        /// <summary>
        /// Same pairing pattern, followed by one node at each polygon vertex so the plate's corners
        /// carry nodes.
        /// </summary>
        private static List<IsmAnalysisNode> AddNodesForSurfaceMember(IsmAnalysisSurfaceMember member)
            {
            List<IsmAnalysisMember> adjacentMembers = member.AdjacentMembers();

            List<IsmAnalysisNode> addedNodes = new List<IsmAnalysisNode>();

            foreach (IsmAnalysisMember adjacentMember in adjacentMembers)
                {
                if (adjacentMember.IsPointMember)
                    AddPairWiseNodes(member, (IsmAnalysisPointMember)adjacentMember, addedNodes);
                else if (adjacentMember.IsCurveMember)
                    AddPairWiseNodes(member, (IsmAnalysisCurveMember)adjacentMember, addedNodes);
                else
                    AddPairWiseNodes(member, (IsmAnalysisSurfaceMember)adjacentMember, addedNodes);

                member.RemoveAdjacentMember(adjacentMember);
                adjacentMember.RemoveAdjacentMember(member);
                }

            /* Add the corners, attached to the member and having vertical forces be constrained
             *  to be located on the area plate's plane.
             */
            IsmPolygon3D analysisLocation = member.AnalysisLocation;

            // Ensure that the polygon has read and cached its points up-front... we'll make a pass for each.
            IsmPlane3D temp = analysisLocation.Plane();

            // Each corner node is constrained to its own vertex point and has no secondary member.
            int pointCount = analysisLocation.PointCount;

            for (int iPoint = 0; iPoint < pointCount; iPoint++)
                {
                IsmPoint3D point = analysisLocation.Point(iPoint);
                IsmAnalysisNodeLocation location = new IsmAnalysisNodeLocation(primaryPoint: point, secondaryPoint: point);
                location.AddConstraint(point);  // keep the node from floating off to some other location
                AddNodeLocationToMembers(location, member, null, addedNodes);
                }

            return addedNodes;
            }
        #endregion
        #region Pairwise node Location generation

        /// <summary>
        /// The allowed gap for a pair is the sum of both members' largest section dimensions, and
        /// the same rule holds in every overload below. Example: 300 and 200 give 500, so two
        /// supports 450 apart get a shared node and two 600 apart get none.
        /// </summary>
        private static void AddPairWiseNodes(IsmAnalysisPointMember primaryMember, IsmAnalysisPointMember secondaryMember, List<IsmAnalysisNode> addedNodes)
            {
            // -create node location info
            double maxMemberNodeSeparation = primaryMember.MaxSectionDimension + secondaryMember.MaxSectionDimension;

            #region point - point

            IsmAnalysisNodeLocation location
                = CreatePointPointPointNode(primaryMember.Location, secondaryMember.Location, maxMemberNodeSeparation);

            AddNodeLocationToMembers(location, primaryMember, secondaryMember, addedNodes);

            #endregion
            }

        /// <summary>
        /// One node at the curve point nearest the support, if within the combined size.
        /// </summary>
        private static void AddPairWiseNodes(IsmAnalysisPointMember primaryMember, IsmAnalysisCurveMember secondaryMember, List<IsmAnalysisNode> addedNodes)
            {
            // -create node location info
            double maxMemberNodeSeparation = primaryMember.MaxSectionDimension + secondaryMember.MaxSectionDimension;

            #region point - curve

            IsmAnalysisNodeLocation location
                = CreatePointCurvePointNode(primaryMember.Location, secondaryMember.AnalysisSegments, maxMemberNodeSeparation);

            AddNodeLocationToMembers(location, primaryMember, secondaryMember, addedNodes);

            #endregion
            }

        /// <summary>
        /// One node at the polygon point nearest the support, if within the combined size.
        /// </summary>
        private static void AddPairWiseNodes(IsmAnalysisPointMember primaryMember, IsmAnalysisSurfaceMember secondaryMember, List<IsmAnalysisNode> addedNodes)
            {
            // -create node location info
            double maxMemberNodeSeparation = primaryMember.MaxSectionDimension + secondaryMember.MaxSectionDimension;

            #region point - surface

            IsmAnalysisNodeLocation location
                = CreatePointSurfacePointNode(primaryMember.Location, secondaryMember.AnalysisLocation, maxMemberNodeSeparation);

            AddNodeLocationToMembers(location, primaryMember, secondaryMember, addedNodes);

            #endregion
            }

        /// <summary>
        /// Mirror of the point-curve case with the curve as primary.
        /// </summary>
        private static void AddPairWiseNodes(IsmAnalysisCurveMember primaryMember, IsmAnalysisPointMember secondaryMember, List<IsmAnalysisNode> addedNodes)
            {
            // -create node location info
            double maxMemberNodeSeparation = primaryMember.MaxSectionDimension + secondaryMember.MaxSectionDimension;

            #region curve - point

            IsmAnalysisNodeLocation location
                = CreateCurvePointPointNode(primaryMember.AnalysisSegments, secondaryMember.Location, maxMemberNodeSeparation);

            AddNodeLocationToMembers(location, primaryMember, secondaryMember, addedNodes);

            #endregion
            }

        /// <summary>
        /// Curve pairs can meet at several places, one candidate per segment pair, so a list of
        /// locations is produced and thinned.
        /// </summary>
        private static void AddPairWiseNodes(IsmAnalysisCurveMember primaryMember, IsmAnalysisCurveMember secondaryMember, List<IsmAnalysisNode> addedNodes)
            {
            // -create node location info
            double maxMemberNodeSeparation = primaryMember.MaxSectionDimension + secondaryMember.MaxSectionDimension;

            #region curve - curve

            List<IsmAnalysisNodeLocation> locations
                = CreateCurveCurvePointNodes(primaryMember.AnalysisSegments, secondaryMember.AnalysisSegments, maxMemberNodeSeparation);

            AddNodeLocationsToMembers(locations, primaryMember, secondaryMember, addedNodes);

            #endregion
            }

        /// <summary>
        /// A beam lying along a plate gets line nodes first. A null list means none were found.
        /// </summary>
        private static void AddPairWiseNodes(IsmAnalysisCurveMember primaryMember, IsmAnalysisSurfaceMember secondaryMember, List<IsmAnalysisNode> addedNodes)
            {
            // -create node location info
            double maxMemberNodeSeparation = primaryMember.MaxSectionDimension + secondaryMember.MaxSectionDimension;

            #region curve - surface
            ReadOnlyCollection<IsmLineSegment3D> primarySegments = primaryMember.AnalysisSegments;
            IsmPolygon3D secondaryPolygon = secondaryMember.AnalysisLocation;

            List<IsmAnalysisNodeLocation> lineLocations
                = CreateCurveSurfaceLineNodes(primarySegments, secondaryPolygon, maxMemberNodeSeparation);

            AddNodeLocationsToMembers(lineLocations, primaryMember, secondaryMember, addedNodes);

            if (null != lineLocations)  // got some so don't need a  point node
                return;

            // Reached only when no line node was found, so a crossing beam gets one point node
            // where its axis meets the plate.
            IsmAnalysisNodeLocation pointLocation
                = CreateCurveSurfacePointNode(primarySegments, secondaryPolygon, maxMemberNodeSeparation);

            AddNodeLocationToMembers(pointLocation, primaryMember, secondaryMember, addedNodes);
            #endregion
            }
        
        /// <summary>
        /// A point member against a plate gets one point node at the nearest polygon point; no line
        /// connection is attempted.
        /// </summary>
        private static void AddPairWiseNodes(IsmAnalysisSurfaceMember primaryMember, IsmAnalysisPointMember secondaryMember, List<IsmAnalysisNode> addedNodes)
            {
            // -create node location info
            double maxMemberNodeSeparation = primaryMember.MaxSectionDimension + secondaryMember.MaxSectionDimension;

            #region surface - point
            IsmPolygon3D primaryPolygon = primaryMember.AnalysisLocation;
            IsmPoint3D secondaryPoint = secondaryMember.Location;

            // Won't try line connection for this.
            IsmAnalysisNodeLocation location = CreateSurfacePointPointNode(primaryPolygon, secondaryPoint, maxMemberNodeSeparation);

            AddNodeLocationToMembers(location, primaryMember, secondaryMember, addedNodes);
            #endregion
            }

        /// <summary>
        /// Mirror of the curve-surface case with the plate as primary: line nodes first, point node
        /// as a fallback.
        /// </summary>
        private static void AddPairWiseNodes(IsmAnalysisSurfaceMember primaryMember, IsmAnalysisCurveMember secondaryMember, List<IsmAnalysisNode> addedNodes)
            {
            // -create node location info
            double maxMemberNodeSeparation = primaryMember.MaxSectionDimension + secondaryMember.MaxSectionDimension;

            #region surface - curve

            IsmPolygon3D primaryPolygon = primaryMember.AnalysisLocation;
            ReadOnlyCollection<IsmLineSegment3D> secondarySegments = secondaryMember.AnalysisSegments;

            List<IsmAnalysisNodeLocation> lineLocations
                = CreateSurfaceCurveLineNodes(primaryPolygon, secondarySegments, maxMemberNodeSeparation);

            AddNodeLocationsToMembers(lineLocations, primaryMember, secondaryMember, addedNodes);

            if (null != lineLocations)  // got some so don't need a  point node
                return;

            IsmAnalysisNodeLocation pointLocation
                = CreateSurfaceCurvePointNode(primaryPolygon, secondarySegments, maxMemberNodeSeparation);

            AddNodeLocationToMembers(pointLocation, primaryMember, secondaryMember, addedNodes);
            #endregion
            }

        /// <summary>
        /// Line connections along shared or intersecting edges come first. The point fallback picks
        /// the nearest vertex-to-polygon approach.
        /// </summary>
        private static void AddPairWiseNodes(IsmAnalysisSurfaceMember primaryMember, IsmAnalysisSurfaceMember secondaryMember, List<IsmAnalysisNode> addedNodes)
            {
            // -create node location info
            double maxMemberNodeSeparation = primaryMember.MaxSectionDimension + secondaryMember.MaxSectionDimension;

            #region surface - surface

            // Try to make a surface - surface line connection.
            IsmPolygon3D primaryPolygon = primaryMember.AnalysisLocation;
            IsmPolygon3D secondaryPolygon = secondaryMember.AnalysisLocation;
            
            List<IsmAnalysisNodeLocation> lineLocations
                = CreateSurfaceSurfaceLineNodes(primaryPolygon, secondaryPolygon, maxMemberNodeSeparation);

            AddNodeLocationsToMembers(lineLocations, primaryMember, secondaryMember, addedNodes);

            if (null != lineLocations)  // got some so don't need a  point node
                return;

            // No line connection so just generate a point connection.
            IsmAnalysisNodeLocation pointLocation
                = CreatePointNode(primaryPolygon, secondaryPolygon, maxMemberNodeSeparation);

            AddNodeLocationToMembers(pointLocation, primaryMember, secondaryMember, addedNodes);

            #endregion
            }
        #endregion
        #region Node optimization

        /// <summary>
        /// Merges generated nodes in a fixed order. Node lines first give members their neighbours'
        /// nodes. Then end-zone links, two rounds of per-member links, proximity links under the
        /// merging tolerance, and end-zone links once more. Each ConsolidateRigidLinks call changes
        /// the nodes the next step sees.
        /// </summary>
        private static void OptimizeNodes(IsmAnalysisModel analyticalModel, List<IsmAnalysisMember> membersInPriorityOrder)
        {
            // Must run before the rigid-link steps, because it adds the neighbouring members to
            // nodes that lie on shared lines and the linking rules read each member's nodes.
            IncorporateNodeLines(membersInPriorityOrder);

            // link the ends of curve member rigid end zones by joining up nodes closer than the node joining size limits
            List<IsmAnalysisNodeRigidLink> rigidLinks = new List<IsmAnalysisNodeRigidLink>();

            // Only curve members have end zones. Other member types are skipped here.
            foreach (IsmAnalysisMember member in membersInPriorityOrder)
                {
                if (!member.IsCurveMember)
                    continue;

                List<IsmAnalysisNodeRigidLink> endZoneRigidLinks = CurveMemberEndZoneRigidLinks((IsmAnalysisCurveMember)member);

                if (null != endZoneRigidLinks)
                    rigidLinks.AddRange(endZoneRigidLinks);
                }

            // Merges overlapping links, then consolidates each merged link's nodes in the
            // analytical model.
            ConsolidateRigidLinks(rigidLinks, analyticalModel);

            // The list is emptied because the member rounds below build their own lists.
            rigidLinks.Clear();

            // join up all the member nodes that link coincident lines
            for(int iCycle = 0; iCycle < 2; iCycle++)
                {
                // Each round recomputes links from the member node lists as the previous
                // consolidation left them, so the second round works on the result of the first.
                List<IsmAnalysisNodeRigidLink> memberRigiLinks = MemberRigidLinks(membersInPriorityOrder);
                ConsolidateRigidLinks(memberRigiLinks, analyticalModel);
                }

            // allow overshoots to be joined up to ease modelling problems
            rigidLinks = LinkNodesByProximity(analyticalModel);
            // Links any two nodes within the merging tolerance regardless of members, which joins
            // the ends of members that overshoot each other slightly.
            ConsolidateRigidLinks(rigidLinks, analyticalModel);

            // do it all again to get the node links around the edges
            rigidLinks = new List<IsmAnalysisNodeRigidLink>();
            // Repeats the end-zone step on nodes changed by the member and proximity rounds.
            foreach (IsmAnalysisMember member in membersInPriorityOrder)
                {
                if (!member.IsCurveMember)
                    continue;

                List<IsmAnalysisNodeRigidLink> endZoneRigidLinks = CurveMemberEndZoneRigidLinks((IsmAnalysisCurveMember)member);

                if (null != endZoneRigidLinks)
                    rigidLinks.AddRange(endZoneRigidLinks);
                }

            ConsolidateRigidLinks(rigidLinks, analyticalModel);
            rigidLinks.Clear();
            }

        /// <summary>
        /// Spreads node lines onto the nodes of curve and surface members. Point members are
        /// skipped.
        /// </summary>
        private static void IncorporateNodeLines(List<IsmAnalysisMember> membersInPriorityOrder)
            {
            foreach (IsmAnalysisMember member in membersInPriorityOrder)
                {
                if(member.IsPointMember)
                    continue;   // Sharing nodes in point members is just trouble.

                if (member.IsCurveMember)
                    IncorporateNodeLines((IsmAnalysisCurveMember)member);
                else
                    IncorporateNodeLines((IsmAnalysisSurfaceMember)member);
                }
            }

        /// <summary>
        /// For each analysis segment paired with a node line running along it, every node of the
        /// member whose projection falls within the node line gains the node line's other member.
        /// On multi-segment members, nodes farther off the axis than the section size are left out.
        /// </summary>
        private static void IncorporateNodeLines(IsmAnalysisCurveMember curveMember)
            {
            double maxSectionDimension = curveMember.MaxSectionDimension;

            // don't share nodes if the node's less than this parallel distance from the member major axis
            double minShareRigidEndZoneDistance = IsmUnits.OneMmInApiUnits();

            // Segments of the member's own analysis path, tested one by one against each node
            // line.
            ReadOnlyCollection<IsmLineSegment3D> curveMemberLocations 
                = curveMember.AnalysisSegments;

            foreach (IsmLineSegment3D memberLocation in curveMemberLocations)
                {
                foreach (IsmAnalysisNodeLine nodeLine in curveMember.NodeLines)
                    {
                    IsmLineSegment3D nodeLineLocation = nodeLine.Location;

                    // Lines that are not nearly colinear, with 1 mm passed as the distance
                    // argument, do not share nodes.
                    if (!nodeLineLocation.NearlyColinear(memberLocation, IsmTolerances.VectorTolerance, minShareRigidEndZoneDistance))
                        continue;

                    foreach (IsmAnalysisNode analysisNode in curveMember.Nodes)
                        {
                        IsmPoint3D location = analysisNode.Location;
                        
                        // distance between where the nodeLine crosses perpendicular to the memberLocation
                        IsmPoint3D nodePerpendicularPoint = memberLocation.ClosestLinePoint(location);

                        // 0 and 1 are the node line's ends. Example: a node projecting 3 m along a
                        // 10 m node line gives 0.3 and shares; one projecting past the end gives
                        // more than 1 and is skipped.
                        double ratio = nodeLineLocation.Ratio(nodePerpendicularPoint);

                        if (ratio < 0 || ratio > 1)
                            continue;

                        // a single segment member always shares the node
                        if (nodePerpendicularPoint.Distance(location) > maxSectionDimension && curveMemberLocations.Count > 1)
                            continue;

                        // The node gains the member on the far side of the node line.
                        analysisNode.AddMember(nodeLine.OtherMember);
                        }
                    }
                }
            }

        /// <summary>
        /// For each node of a plate, projects it onto the plate polygon. Each node line within half
        /// the plate's minimum section dimension of that point, with the point inside the line's
        /// span, adds its other member to the node.
        /// </summary>
        private static void IncorporateNodeLines(IsmAnalysisSurfaceMember surfaceMember)
            {
            //don't share nodes if the node's less than this parallel distance from the member (as a proportion of the member thickness)
            double maxDistanceFraction = 0.5;
            // Example: a 200 thick plate gives a 100 reach around each node line.
            double maxDistance = maxDistanceFraction * surfaceMember.MinSectionDimension;

            IsmPolygon3D surfaceLocation = surfaceMember.AnalysisLocation;
            foreach (IsmAnalysisNode node in surfaceMember.Nodes)
                {
                IsmPoint3D nodeLocation = node.Location;
                // The projected point is worked out once per node and reused for every node line.
                IsmPoint3D nodePerpendicularPoint = surfaceLocation.ClosestPoint(nodeLocation);
                
                foreach (IsmAnalysisNodeLine nodeLine in surfaceMember.NodeLines)
                    {
                    IsmLineSegment3D nodeLineLocation = nodeLine.Location;

                    // The perpendicular-gap test comes before the ratio test, so nodes far from
                    // the line are skipped early.
                    if (nodeLineLocation.DistanceFromSegment(nodePerpendicularPoint) > maxDistance)
                        continue;

                    double ratio = nodeLineLocation.Ratio(nodePerpendicularPoint);
                    if (ratio < 0 || ratio > 1)
                        continue;

                    node.AddMember(nodeLine.OtherMember);
                    }
                }
            }

        /// <summary>
        /// Pairs every two nodes closer than the merging tolerance, a quadratic scan: 1,000 nodes
        /// need 499,500 distance tests.
        /// </summary>
        private static List<IsmAnalysisNodeRigidLink> LinkNodesByProximity(IsmAnalysisModel analyticalModel)
            {
            double linkingSeparationLimit = s_minimumAllowedNodeSeparation;

            List<IsmAnalysisNodeRigidLink> rigidLinks = new List<IsmAnalysisNodeRigidLink>();

            IList<IsmAnalysisNode> nodes = analyticalModel.Nodes;
            int nodeCount = nodes.Count;

            // Each unordered pair is tested once.
            for (int iNode = 0; iNode < nodeCount - 1; iNode++)
                {
                IsmAnalysisNode node = nodes[iNode];
                IsmPoint3D location = node.Location;

                for (int jNode = iNode + 1; jNode < nodeCount; jNode++)
                    {
                    IsmAnalysisNode nextNode = nodes[jNode];

                    if (location.Distance(nextNode.Location) > linkingSeparationLimit)
                        continue;

                    rigidLinks.Add(new IsmAnalysisNodeRigidLink(node, nextNode));
                    }
                }

            return rigidLinks;
            }

        /// <summary>
        /// Groups the links that can merge, then lets each surviving group consolidate its nodes in
        /// the analytical model.
        /// </summary>
        private static void ConsolidateRigidLinks(List<IsmAnalysisNodeRigidLink> rigidLinks,  IsmAnalysisModel analyticalModel)
        {
            // Merge all overlapping rigid node links
            int rigidLinkCount = rigidLinks.Count;

            // Each live link absorbs every other live link it can merge with. Absorbed links
            // become null and are skipped when their own turn comes.
            for (int jLink = 0; jLink < rigidLinkCount; jLink++)
                {
                IsmAnalysisNodeRigidLink rigidNodeLink = rigidLinks[jLink];

                if (null == rigidNodeLink)
                    continue;

                for (int hLink = 0; hLink < rigidLinkCount; hLink++)
                    {
                    if (jLink == hLink)
                        continue;

                    IsmAnalysisNodeRigidLink otherLink = rigidLinks[hLink];

                    if (null == otherLink)
                        continue;

                    if (!rigidNodeLink.CanMergeWith(otherLink))
                        continue;

                    rigidNodeLink.MergeIn(otherLink);
                    // The index is nulled rather than removed so that the loop bounds stay fixed.
                    rigidLinks[hLink] = null;
                    }
                }

            // Compacts out the absorbed links before consolidation.
            IsmUtilities.RemoveNulls(rigidLinks);

            // Update the nodes.
            foreach (IsmAnalysisNodeRigidLink rigidNodeLink in rigidLinks)
                {
                // Consolidation runs after all merging, so each node group is consolidated once.
                rigidNodeLink.Consolidate(analyticalModel);
                }
            }

        /// <summary>
        /// Builds per-member rigid links, threaded or not. Both paths return a list that may be
        /// empty but not null.
        /// </summary>
        private static List<IsmAnalysisNodeRigidLink> MemberRigidLinks(List<IsmAnalysisMember> analysisMembers)
            {
            //rigid links for curve member rigid end zones

            if (IsmTask.UseThreads)
                return MultiThreaded_MemberRigidLinks(analysisMembers);

            return SingleThreaded_MemberRigidLinks(analysisMembers);
            }

        /// <summary>
        /// Adds the links of each member, skipping members whose helper returns null.
        /// </summary>
        private static List<IsmAnalysisNodeRigidLink> SingleThreaded_MemberRigidLinks(List<IsmAnalysisMember> analysisMembers)
            {
            List<IsmAnalysisNodeRigidLink> rigidLinks = new List<IsmAnalysisNodeRigidLink>();
            
            foreach (IsmAnalysisMember member in analysisMembers)
                {
                List<IsmAnalysisNodeRigidLink> memberLinks = MemberRigidLinks(member);
                if (null != memberLinks)
                    rigidLinks.AddRange(memberLinks);
                }

            return rigidLinks;
            }

        /// <summary>
        /// Splits the members across tasks in the same strided pattern as member generation. Each
        /// task returns its own list, and the lists are concatenated in processor order.
        /// </summary>
        private static List<IsmAnalysisNodeRigidLink> MultiThreaded_MemberRigidLinks(List<IsmAnalysisMember> analysisMembers)
            {
            ReadOnlyCollection<IsmAnalysisMember> members = analysisMembers.AsReadOnly();
            int memberCount = analysisMembers.Count;

            int processorCount = IsmTask.ProcessorCount;

            RigidLinksTask[] tasks = new RigidLinksTask[processorCount];

            int taskCount = processorCount;

            try
                {
                int startMemberIndex = 0;

                for (int iProcessor = 0; iProcessor < processorCount; iProcessor++)
                    {
                    int processorMemberIndex = iProcessor;

                    // The task for processor p handles indices p, p + taskCount and so on, for the
                    // count returned here.
                    int iProcessorMemberCount = IsmTask.StrideListCountToProcess(processorMemberIndex, memberCount, taskCount);

                    // Unlike the generation loop, a processor with no work is skipped rather than
                    // ending the loop.
                    if (iProcessorMemberCount > 0)
                        {
                        RigidLinksTask task = new RigidLinksTask(members, processorMemberIndex, iProcessorMemberCount, taskCount);
                        tasks[iProcessor] = task;
                        task.Start();
                        }

                    startMemberIndex += iProcessorMemberCount;
                    }

                List<IsmAnalysisNodeRigidLink> rigidLinks = new List<IsmAnalysisNodeRigidLink>();

                // Waits for each task in turn, and rethrows the first failure found so that the
                // catch block abandons all tasks.
                for (int jProcessor = 0; jProcessor < processorCount; jProcessor++)
                    {
                    RigidLinksTask task = tasks[jProcessor];

                    if (null == task)
                        continue;

                    task.Finish();
                    task.ThrowIfHadTaskException();

                    rigidLinks.AddRange(task.Result);

                    task.Dispose();
                    }

                return rigidLinks;
                }
            catch (Exception)
                {
                IsmTask.AbandonTasks(tasks);
                throw;
                }
            }

        /// <summary>
        /// Chooses the linking rule by member type. Anything not point or curve is treated as a
        /// surface.
        /// </summary>
        private static List<IsmAnalysisNodeRigidLink> MemberRigidLinks(IsmAnalysisMember analysisMember)
            {
            if (analysisMember.IsPointMember)
                return PointMemberRigidLinks((IsmAnalysisPointMember)analysisMember);
            else if (analysisMember.IsCurveMember)
                return CurveMemberRigidLinks((IsmAnalysisCurveMember)analysisMember);
            else
                return SurfaceMemberRigidLinks((IsmAnalysisSurfaceMember)analysisMember);
            }

        /// <summary>
        /// Every node attached to a point member is linked to every other one, n·(n−1)/2 links,
        /// because a support is one physical point. Three nodes give three links, which
        /// consolidation then merges into one group.
        /// </summary>
        private static List<IsmAnalysisNodeRigidLink> PointMemberRigidLinks(IsmAnalysisPointMember pointMember)
            {
            ReadOnlyCollection<IsmAnalysisNode> pointMemberNodes = pointMember.Nodes;
            int nodeCount = pointMemberNodes.Count;

            // If there are less than 2 nodes we're done.
            if (nodeCount <= 1)
                return null;

            List<IsmAnalysisNodeRigidLink> rigidLinks = new List<IsmAnalysisNodeRigidLink>();

            for (int iNode = 0; iNode < nodeCount - 1; iNode++)
                {
                IsmAnalysisNode node = pointMemberNodes[iNode];

                for (int jNode = iNode + 1; jNode < nodeCount; jNode++)
                    {
                    IsmAnalysisNode nextNode = pointMemberNodes[jNode];
                    rigidLinks.Add(new IsmAnalysisNodeRigidLink(node, nextNode));
                    }
                }

            return rigidLinks;
            }

        /// <summary>
        /// Groups the curve member's nodes that lie within the merging limit of its start, and
        /// those within it of its end, into at most two multi-node links. Nodes along the interior
        /// are not linked here.
        /// </summary>
        private static List<IsmAnalysisNodeRigidLink> CurveMemberEndZoneRigidLinks(IsmAnalysisCurveMember curveMember)
            {
            double sectionSizeBasedLimit = s_curveMemberNodeMergingSectionSizeFactor * curveMember.MinSectionDimension;
            double curveLengthFractionLimit = 0.2;
            double curveLengthLimit = curveLengthFractionLimit * curveMember.NominalLocation.Length;
            // The limit is the smaller of the section-based limit and a fifth of the nominal
            // length. Example: a 300 section and a 6,000 length give min(150, 1,200) = 150, while
            // a 500 long stub gives min(150, 100) = 100.
            double nodeSeparationDistanceLimit = System.Math.Min(sectionSizeBasedLimit, curveLengthLimit);

            ReadOnlyCollection<IsmLineSegment3D> analysisLocations = curveMember.AnalysisSegments;

            // It's easier to work with a list we can change as we go.
            List<IsmAnalysisNode> nodes = new List<IsmAnalysisNode>(curveMember.Nodes);

            // Split the nodes by whether they're before the start of the analysis location, or after its end.
            // Note we don't merge nodes within the member.

            // First the start.
            List<IsmAnalysisNode> preStartNodes = NodesBeforeStart(analysisLocations, nodes, nodeSeparationDistanceLimit);

            // Both groups are taken from the same full node list, so a node classed AtStart is not
            // also classed AtEnd.
            List<IsmAnalysisNode> postEndNodes = NodesBeyondEnd(analysisLocations, nodes, nodeSeparationDistanceLimit);

            // Generate the rigidLinks.
            List<IsmAnalysisNodeRigidLink> rigidLinks = null;

            // A group of one has nothing to link with, so only groups of two or more become links.
            if (null != preStartNodes && preStartNodes.Count > 1)
                {
                IsmUtilities.CreateListIfNull(ref rigidLinks);
                rigidLinks.Add(new IsmAnalysisNodeRigidLink(preStartNodes));
                }

            if (null != postEndNodes && postEndNodes.Count > 1)
                {
                IsmUtilities.CreateListIfNull(ref rigidLinks);
                rigidLinks.Add(new IsmAnalysisNodeRigidLink(postEndNodes));
                }

            return rigidLinks;
            }

        /// <summary>
        /// Links pairs of a curve member's nodes whose projections onto the member are closer than
        /// the limit, wherever they lie along it. It works through a copy of the node list and
        /// clears entries as they are taken, so each node joins at most one link as the later node.
        /// </summary>
        private static List<IsmAnalysisNodeRigidLink> CurveMemberRigidLinks(IsmAnalysisCurveMember calcCurveMember)
            {
            #region Code
            double sectionSizeBasedLimit = s_curveMemberNodeMergingSectionSizeFactor * calcCurveMember.MinSectionDimension;
            double curveLengthFractionLimit = 0.2;
            double curveLengthLimit = curveLengthFractionLimit * calcCurveMember.NominalLocation.Length;
            // Same limit as the end-zone rule, but raised to at least the merging tolerance. With
            // a merging tolerance of 10, a tiny 15 section giving 7.5 is raised to 10.
            double nodeSeparationDistanceLimit 
                = Math.Max(Math.Min(sectionSizeBasedLimit, curveLengthLimit), s_minimumAllowedNodeSeparation);

            ReadOnlyCollection<IsmLineSegment3D> analysisLocations = calcCurveMember.AnalysisSegments;

            // It's easier to work with a copy of the list whose nodes we can erase as we go.
            List<IsmAnalysisNode> nodes = new List<IsmAnalysisNode>(calcCurveMember.Nodes);
            List<IsmAnalysisNodeRigidLink> rigidLinks = null;

            int nodeCount = nodes.Count;

            // Compares each remaining node with every later one. A node cleared earlier is
            // skipped.
            for (int iNode = 0; iNode < nodeCount - 1; iNode++)
                {
                IsmAnalysisNode node = nodes[iNode];

                if (null == node)
                    continue;

                IsmPoint3D nodeLocation = node.Location;

                // Nodes are compared by where they project onto the member, so an offset
                // perpendicular to the axis does not count toward the separation.
                IsmPoint3D nodePerpendicularPoint = IsmLineSegment3D.ClosestSegmentPoint(analysisLocations, nodeLocation);

                // compare to other nodes
                for (int jNode = iNode + 1; jNode < nodeCount; jNode++)
                    {
                    IsmAnalysisNode otherNode = nodes[jNode];

                    if (null == otherNode)
                        continue;

                    IsmPoint3D otherNodeLocation = otherNode.Location;

                    IsmPoint3D otherNodePerpendicularPoint = IsmLineSegment3D.ClosestSegmentPoint(analysisLocations, otherNodeLocation);

                    double separationDistance = nodePerpendicularPoint.Distance(otherNodePerpendicularPoint);

                    // Strictly under the limit links: at exactly 150 against a limit of 150 the
                    // nodes stay apart.
                    if (separationDistance >= nodeSeparationDistanceLimit)
                        continue;

                    // OK, so record it to build rigid links around.
                    IsmUtilities.CreateListIfNull(ref rigidLinks);
                    // A two-node link. Consolidation later merges links that share nodes into
                    // larger groups.
                    rigidLinks.Add(new IsmAnalysisNodeRigidLink(node, otherNode));

                    // Drop it from our node list... it will be consolidated into another rigid link.
                    nodes[jNode] = null;
                    }

                // Clearing the current node as well means it cannot be paired again as a later
                // node.
                nodes[iNode] = null;
                }

            return rigidLinks;
            #endregion
            }

        /// <summary>
        /// Links pairs of a plate's nodes whose projections onto the plate polygon are within the
        /// factor times the plate's minimum section dimension.
        /// </summary>
        private static List<IsmAnalysisNodeRigidLink> SurfaceMemberRigidLinks(IsmAnalysisSurfaceMember surfaceMember)
            {
            // Example: with the default factor of 1.0, a 200 thick plate links nodes whose
            // projections are up to 200 apart.
            double sectionBasedNodeMergingLimit = s_surfaceMemberNodeMergingThicknessFactor * surfaceMember.MinSectionDimension;

            IsmPolygon3D analysisLocation = surfaceMember.AnalysisLocation;

            // It's easier to work with a copy of the list whose nodes we can erase as we go.
            List<IsmAnalysisNode> nodes = new List<IsmAnalysisNode>(surfaceMember.Nodes);
            List<IsmAnalysisNodeRigidLink> rigidLinks = null;

            int nodeCount = nodes.Count;

            for (int iNode = 0; iNode < nodeCount - 1; iNode++)
                {
                IsmAnalysisNode node = nodes[iNode];

                if (null == node)
                    continue;

                IsmPoint3D nodePerpendicularPoint = analysisLocation.ClosestPoint(node.Location);

                // compare to other nodes
                for (int jNode = iNode + 1; jNode < nodeCount; jNode++)
                    {
                    IsmAnalysisNode otherNode = nodes[jNode];

                    if (null == otherNode)
                        continue;

                    IsmPoint3D otherNodePerpendicularPoint = analysisLocation.ClosestPoint(otherNode.Location);

                    double perpendicularSeparationDistance = nodePerpendicularPoint.Distance(otherNodePerpendicularPoint);

                    // At or under the limit links, so exactly 200 links here, unlike the strict
                    // test used for curve members.
                    if (perpendicularSeparationDistance > sectionBasedNodeMergingLimit)
                        continue;

                    IsmUtilities.CreateListIfNull(ref rigidLinks);
                    rigidLinks.Add(new IsmAnalysisNodeRigidLink(node, otherNode));

                    // Drop it from our node list... it will be consolidated into another rigid link.
                    nodes[jNode] = null;
                    }
                }

            return rigidLinks;
            }
        #endregion

        #region Auxiliary methods

        /// <summary>
        /// Accepts a null list, as returned when no line node was found, and does nothing with it.
        /// </summary>
        private static void AddNodeLocationsToMembers(IList<IsmAnalysisNodeLocation> nodeLocations, IsmAnalysisMember primaryMember,
                                                                                         IsmAnalysisMember secondaryMember, List<IsmAnalysisNode> addedNodes)
            {
            if (null == nodeLocations)
                return;

            foreach (IsmAnalysisNodeLocation nodeLocation in nodeLocations)
                {
                AddNodeLocationToMembers(nodeLocation, primaryMember, secondaryMember, addedNodes);
                }
            }

        /// <summary>
        /// Turns one node location into analysis nodes. A long enough segment location gives a node
        /// at each end and records node lines on both members; a shorter segment gives one node at
        /// its midpoint; a point location gives one node at its primary point.
        /// </summary>
        private static void AddNodeLocationToMembers(IsmAnalysisNodeLocation nodeLocation, IsmAnalysisMember primaryMember, 
                                                                                         IsmAnalysisMember secondaryMember, List<IsmAnalysisNode> addedNodes)
            {
            if (null == nodeLocation)
                return;

            double minimumLineNodeLength = s_minimumLineNodeLength;

            // Segment locations come from line connections such as shared edges or a beam along a
            // plate.
            if (nodeLocation.IsSegment)
                {
                IsmLineSegment3D nodeSegment = nodeLocation.PrimarySegment;

                // Compared against twice the merging tolerance. With a tolerance of 10, a 25
                // overlap gives two end nodes and a 12 overlap gives a midpoint node.
                if (nodeSegment.Length >= minimumLineNodeLength)
                    {
                    AddNodeToMembers(nodeSegment.StartPoint, nodeLocation, primaryMember, secondaryMember, addedNodes);
                    AddNodeToMembers(nodeSegment.EndPoint, nodeLocation, primaryMember, secondaryMember, addedNodes);

                    // Save the location (which is a segment) on the primary member so that we can recreate the link if the other member is omitted from the model.
                    if (null != primaryMember && null != secondaryMember)
                        {
                        // Each member keeps the segment on its own side and points at the other
                        // member, so IncorporateNodeLines can later attach that member to nodes
                        // lying along the line.
                        IsmAnalysisNodeLine primaryNodeLine = new IsmAnalysisNodeLine(nodeLocation.PrimarySegment, secondaryMember);
                        primaryMember.AddNodeLine(primaryNodeLine);

                        IsmAnalysisNodeLine secondaryNodeLine = new IsmAnalysisNodeLine(nodeLocation.SecondarySegment, primaryMember);
                        secondaryMember.AddNodeLine(secondaryNodeLine);
                        }
                    }
                else        // just use the center point
                    AddNodeToMembers(nodeSegment.MidPoint(), nodeLocation, primaryMember, secondaryMember, addedNodes);

                return;
                }

            // Only the primary point is used. The secondary point serves the separation
            // comparisons made before this.
            AddNodeToMembers(nodeLocation.PrimaryPoint, nodeLocation, primaryMember, secondaryMember, addedNodes);
            }

        /// <summary>
        /// Creates one analysis node at the given point holding the primary member, and the
        /// secondary if there is one, and copies every constraint of the location onto it.
        /// </summary>
        private static void AddNodeToMembers(IsmPoint3D nodePoint, IsmAnalysisNodeLocation constraints, IsmAnalysisMember primaryMember, 
                                                                IsmAnalysisMember secondaryMember, List<IsmAnalysisNode> addedNodes)
            {
            IsmAnalysisNode analysisNode = new IsmAnalysisNode(nodePoint);
            analysisNode.AddMember(primaryMember);

            if (null != secondaryMember)
                analysisNode.AddMember(secondaryMember);

            // Records which members drove the location. The secondary may be null for end and
            // corner nodes.
            analysisNode.SetLocationDrivingMembers(primaryMember, secondaryMember);

            // add the node's constraints to our analytical member
            foreach (object constraint in constraints.Constraints)
                {
                analysisNode.AddConstraint(constraint);
                }

            // Called after all constraints are in place, as the last step before the node is
            // handed out.
            analysisNode.FinishedAddingConstraints();
            addedNodes.Add(analysisNode);
            }

        /// <summary>
        /// Collects nodes classed AtStart with the given tolerance. Returns null rather than an
        /// empty list when there are none.
        /// </summary>
        private static List<IsmAnalysisNode> NodesBeforeStart(ReadOnlyCollection<IsmLineSegment3D> segments, IList<IsmAnalysisNode> nodes, double tolerance)
            {
            List<IsmAnalysisNode> nodesBeforeStart = null;

            foreach (IsmAnalysisNode node in nodes)
                {
                if (CurveMemberPointPosition.AtStart ==  CurveMemberPosition(segments, node.Location, tolerance))
                    {
                    IsmUtilities.CreateListIfNull(ref nodesBeforeStart);
                    nodesBeforeStart.Add(node);
                    }
                }

            return nodesBeforeStart;
            }

        /// <summary>
        /// Collects nodes classed AtEnd with the given tolerance. Returns null when there are none.
        /// </summary>
        private static List<IsmAnalysisNode> NodesBeyondEnd(ReadOnlyCollection<IsmLineSegment3D> segments, IList<IsmAnalysisNode> nodes, double tolerance)
            {
            List<IsmAnalysisNode> nodesBeyondEnd = null;

            foreach (IsmAnalysisNode node in nodes)
                {
                if (CurveMemberPointPosition.AtEnd == CurveMemberPosition(segments, node.Location, tolerance))
                    {
                    IsmUtilities.CreateListIfNull(ref nodesBeyondEnd);
                    nodesBeyondEnd.Add(node);
                    }
                }

            return nodesBeyondEnd;
            }
        /// <summary>
        /// Finds the segment nearest the point, then classes the point as in the member unless that
        /// segment is an end segment and the point falls within the tolerance of that end. When a
        /// single segment makes both ends match, the tolerance is shrunk and the test repeated.
        /// </summary>
        private static CurveMemberPointPosition CurveMemberPosition(ReadOnlyCollection<IsmLineSegment3D> segments, IsmPoint3D point, double tolerance)
            {
            int segmentCount = segments.Count;

            // Where is the segment closest to the point
            double minDistance = double.MaxValue;
            int minIndex = -1;
            // Strict less-than keeps the first of equally near segments, so a point at the joint
            // between segments 0 and 1 belongs to segment 0.
            for (int iSegment = 0; iSegment < segmentCount; iSegment++)
                {
                IsmLineSegment3D segment = segments[iSegment];
                double distance = segment.DistanceFromSegment(point);
                if (distance < minDistance)
                    {
                    minIndex = iSegment;
                    minDistance = distance;
                    }
                }

            // Is the nearest segment the start or end of a multisegment member?
            bool isAtStart = (0 == minIndex);
            // On a single-segment member, index 0 is both the first and the last segment, so both
            // flags are set.
            bool isAtEnd = ((segmentCount - 1) == minIndex);
            bool isInSegment = (!isAtStart && !isAtEnd);

            if (isInSegment)
                return CurveMemberPointPosition.InMember;

            // it's at an end, is it at the end?
            IsmLineSegment3D relevantSegment = segments[minIndex];

            // The tolerance becomes a fraction of the segment. Example: tolerance 50 on a 1,000
            // long segment gives 0.05, so a start match needs a ratio of 0.05 or less and an end
            // match 0.95 or more.
            double fractionalTolerance = tolerance / relevantSegment.Length;

            double minRatio = 0.0 + fractionalTolerance;
            double maxRatio = 1.0 - fractionalTolerance;
            double relevantStartRatio = relevantSegment.Ratio(point);
            double relevantEndRatio = relevantSegment.Ratio(point);

            bool isAtRelevantStart = (isAtStart && relevantStartRatio <= minRatio);
            bool isAtRelevantEnd = (isAtEnd && relevantEndRatio >= maxRatio);

            // Exactly one end matched, so the answer is clear.
            if (isAtRelevantStart && !isAtRelevantEnd)
                return CurveMemberPointPosition.AtStart;

            if (isAtRelevantEnd && !isAtRelevantStart)
                return CurveMemberPointPosition.AtEnd;

            // An end segment whose point lies away from the matching end is in the member.
            if (!isAtRelevantStart && !isAtRelevantEnd)
                return CurveMemberPointPosition.InMember;

            // Both ends matched; without a tolerance left to shrink we can't decide.
            if (tolerance <= 0)
                return CurveMemberPointPosition.Undeterminable;

            // Retry with a smaller tolerance.
            double toleranceShift = tolerance - (10 * IsmUnits.OneMmInApiUnits());
            // Shrinks to the smaller of half the tolerance and the tolerance less 10 mm, floored
            // at zero. Example in mm for a 100 long single segment with tolerance 60: the bands
            // 0.6 and 0.4 overlap and a ratio of 0.5 matches both, so the retry uses min(30, 50) =
            // 30, giving bands 0.3 and 0.7, and the point is classed InMember.
            double shiftTolerance = Math.Min(tolerance / 2, toleranceShift);
            shiftTolerance = Math.Max(shiftTolerance, 0.0);

            // Each retry lowers the tolerance, and once it reaches zero the branch above returns
            // Undeterminable, so the recursion ends.
            return CurveMemberPosition(segments, point, shiftTolerance);
            }
        #endregion

        #region Node Location Generation
        #region point - point

        /// <summary>
        /// Makes a node between two supports only if they are no farther apart than the combined
        /// section sizes; otherwise returns null and the pair gets no shared node.
        /// </summary>
        private static IsmAnalysisNodeLocation CreatePointPointPointNode(IsmPoint3D primaryPoint, IsmPoint3D secondaryPoint, double maxMemberNodeSeparation)
        {
            // when they're cheek by jowl we use the center
            double nodeSeparationDistance = primaryPoint.Distance(secondaryPoint);
            if (nodeSeparationDistance > maxMemberNodeSeparation)
                {
                return null;
                }

            IsmAnalysisNodeLocation nodeLocation = new IsmAnalysisNodeLocation(primaryPoint, secondaryPoint);
            return nodeLocation;
        }
        #endregion

        #region Point - linear
        /// <summary>
        /// Pairs the point with its nearest point on the curve segments, with no constraint added.
        /// Example: a support 120 off a beam axis with a 500 limit gets a node.
        /// </summary>
        private static IsmAnalysisNodeLocation CreatePointCurvePointNode(IsmPoint3D primaryPoint, IList<IsmLineSegment3D> secondarySegments, double maxMemberNodeSeparation)
        {
            IsmPoint3D secondaryPoint = IsmLineSegment3D.ClosestSegmentPoint(secondarySegments, primaryPoint);

            // when they're cheek by jowl we use the center
            double nodeSeparationDistance = primaryPoint.Distance(secondaryPoint);
            if (nodeSeparationDistance > maxMemberNodeSeparation)
                {
                return null;
                }

            IsmAnalysisNodeLocation nodeLocation = new IsmAnalysisNodeLocation(primaryPoint, secondaryPoint);
            return nodeLocation;
        }
        #endregion

        #region Point - planar
        /// <summary>
        /// Uses the polygon point nearest the support, first projecting onto the plane and then
        /// onto the polygon, and rejects gaps over the limit.
        /// </summary>
        private static IsmAnalysisNodeLocation CreatePointSurfacePointNode(IsmPoint3D primaryPoint, IsmPolygon3D secondaryPolygon, double maxMemberNodeSeparation)
        {
            double nodeSeparationDistance;
            IsmPoint3D secondaryPoint = BestPointNodeLocation(secondaryPolygon, primaryPoint, out nodeSeparationDistance);

            if (nodeSeparationDistance > maxMemberNodeSeparation)
                return null;

            return new IsmAnalysisNodeLocation(primaryPoint, secondaryPoint);
        }
        #endregion

        #region Linear - Point
        /// <summary>
        /// Mirror of the point-curve case, with the primary point taken on the curve.
        /// </summary>
        private static IsmAnalysisNodeLocation CreateCurvePointPointNode(IList<IsmLineSegment3D> primarySegments, IsmPoint3D secondaryPoint, double maxMemberNodeSeparation)
        {   
            // when they're cheek by jowl we use the center
            IsmPoint3D primaryPoint = IsmLineSegment3D.ClosestSegmentPoint(primarySegments, secondaryPoint);
            double nodeSeparationDistance = primaryPoint.Distance(secondaryPoint);

            if (nodeSeparationDistance > maxMemberNodeSeparation)
                return null;

            IsmAnalysisNodeLocation nodeLocation = new IsmAnalysisNodeLocation(primaryPoint, secondaryPoint);
            return nodeLocation;
        }
        #endregion

        #region curve - curve
        /// <summary>
        /// Tests every segment pair, m × n candidates, then keeps the best few. Candidates are
        /// sorted by separation, and any later point candidate whose primary point is within the
        /// pair limit of a kept one is dropped.
        /// </summary>
        private static List<IsmAnalysisNodeLocation> CreateCurveCurvePointNodes(IList<IsmLineSegment3D> primarySegments, IList<IsmLineSegment3D> secondarySegments, double maxMemberNodeSeparation)
        {
            List<IsmAnalysisNodeLocation> nodes = null;

            foreach (IsmLineSegment3D primarySegment in primarySegments)
                {
                foreach (IsmLineSegment3D secondarySegment in secondarySegments)
                    {
                    IsmAnalysisNodeLocation node = CreateSegmentSegmentNode(primarySegment, secondarySegment, maxMemberNodeSeparation);

                    if (null != node)
                        {
                        IsmUtilities.CreateListIfNull(ref nodes);
                        nodes.Add(node);
                        }
                    }
                }

            if (null == nodes)
                return nodes;

            // Smallest separation first, so the thinning loop keeps the tightest connection in
            // each neighbourhood.
            nodes.Sort(IsmAnalysisNodeLocation.CompareBySeparationDistance);

            // Reuses the pair limit as the thinning radius. Example: with a 500 limit, candidates
            // 300 apart along the primary member collapse to the better one, while candidates 800
            // apart both stay.
            double minSeparation = maxMemberNodeSeparation;    // in API units
            
            int nodeCount = nodes.Count;
            for (int iNode = 0; iNode < nodeCount; iNode++)
                {
                IsmAnalysisNodeLocation node = nodes[iNode];

                if (null == node)
                    continue;

                for (int jNode = iNode + 1; jNode < nodeCount; jNode++)
                    {
                    IsmAnalysisNodeLocation nextNode = nodes[jNode];

                    if (null == nextNode)
                        continue;

                    // drop nodes whose primary point is too close to a better one
                    if (node.PrimaryPoint == null || nextNode.PrimaryPoint == null)
                        continue;
                    // Segment candidates have no primary point, skip this test and are never
                    // dropped here.
                    if (node.PrimaryPoint.Distance(nextNode.PrimaryPoint) < minSeparation)
                        {
                        nodes[jNode] = null;
                        }
                    }
                }

            // Compacts the list after nulling, the same pattern ConsolidateRigidLinks uses.
            IsmUtilities.RemoveNulls(nodes);

            return nodes;
            }

        /// <summary>
        /// Chooses a connection between two segments. Zero-length segments are handled as points.
        /// Nearly parallel segments get a line node when they overlap long enough, otherwise a
        /// point node. Crossing segments get a point node that may lie on an extension of the
        /// primary axis, within a limit widened by the axial factor.
        /// </summary>
        private static IsmAnalysisNodeLocation CreateSegmentSegmentNode(IsmLineSegment3D primarySegment, IsmLineSegment3D secondarySegment, double maxMemberNodeSeparation)
            {
            double limit = maxMemberNodeSeparation;

            // Only an exact zero length counts as a point. A very short segment is handled by the
            // general cases.
            bool isPrimarySegmentAPoint = (0.0 == primarySegment.Length);
            bool isSecondarySegmentAPoint = (0.0 == secondarySegment.Length);
            
            IsmPoint3D secondaryPoint = null;
            IsmPoint3D primaryPoint = null;
            IsmPoint3D parallelPoint = null;

            double separation = 0.0;
            
            if (isPrimarySegmentAPoint)
                {
                // Two points: a node joins them if they are within the limit.
                if (isSecondarySegmentAPoint)
                    {
                    primaryPoint = primarySegment.StartPoint;
                    secondaryPoint = secondarySegment.StartPoint;

                    separation = primaryPoint.Distance(secondaryPoint);
                    if (separation <= limit)
                        {
                        IsmAnalysisNodeLocation primarySegmentNode = new IsmAnalysisNodeLocation(primaryPoint, secondaryPoint);
                        primarySegmentNode.AddConstraint(parallelPoint);
                        return primarySegmentNode; // allows plate corner to lie on plate!
                        }

                    return null;
                    }

                // The primary is a point: pair it with the nearest point on the secondary segment
                // and constrain the node to that segment.
                primaryPoint = primarySegment.StartPoint;
                secondaryPoint = secondarySegment.ClosestSegmentPoint(primaryPoint);

                separation = primaryPoint.Distance(secondaryPoint);

                if (separation <= limit)
                    {
                    IsmAnalysisNodeLocation pointNode = new IsmAnalysisNodeLocation(primaryPoint, secondaryPoint);
                    AddSegmentConstraint(pointNode, secondarySegment);

                    return pointNode;
                    }

                return null;
                }

            if (isSecondarySegmentAPoint)
                {
                secondaryPoint = secondarySegment.StartPoint;
                // The secondary is a point: the node's primary point is on the primary's line,
                // while the gap is measured from the nearest point on the primary segment itself.
                // A point beyond the end of the primary is therefore judged by its distance to
                // that end.
                primaryPoint = primarySegment.ClosestLinePoint(secondaryPoint);
                parallelPoint = primarySegment.ClosestSegmentPoint(primaryPoint);
                separation = parallelPoint.Distance(secondaryPoint);

                if (separation <= limit)
                    {
                    IsmAnalysisNodeLocation nodeLocation = new IsmAnalysisNodeLocation(primaryPoint, secondaryPoint);
                    AddSegmentConstraint(nodeLocation, primarySegment);

                    return nodeLocation;
                    }

                return null;
                }

            // Unfortunately this function was too readily adjusting a parallel and close coordinate into absolute alignment. 
            // Causing overly rigid analytical members.  I added the parallel to the equation.
            if (primarySegment.NearlyParallel(secondarySegment, IsmTolerances.LooseVectorTolerance))
                {
                // consider a line node
                IsmPoint3D primaryStart = primarySegment.ClosestSegmentPoint(secondarySegment.StartPoint);
                // Projects the secondary's ends onto the primary, giving the primary's share of
                // the overlap, and then projects those back onto the secondary to form matching
                // rails.
                IsmPoint3D primaryEnd = primarySegment.ClosestSegmentPoint(secondarySegment.EndPoint);

                IsmPoint3D secondaryStart = secondarySegment.ClosestSegmentPoint(primaryStart);
                IsmPoint3D secondaryEnd = secondarySegment.ClosestSegmentPoint(primaryEnd);

                double primarySideLength = primaryStart.Distance(primaryEnd);
                
                double primaryStartSeparationDistance = primaryStart.Distance(secondaryStart);
                double primaryEndSeparationDistance = primaryEnd.Distance(secondaryEnd);

                // A line node needs an overlap of at least the minimum line-node length and both
                // rail ends within the limit. Example: a 2,000 overlap with end gaps of 40 and 60
                // under a 500 limit qualifies.
                if (primarySideLength >= s_minimumLineNodeLength && Math.Max(primaryStartSeparationDistance, primaryEndSeparationDistance) <= limit)
                    {
                    IsmLineSegment3D primaryRailSegment = new IsmLineSegment3D(primaryStart, primaryEnd);
                    IsmLineSegment3D secondaryRailSegment = new IsmLineSegment3D(secondaryStart, secondaryEnd);

                    IsmAnalysisNodeLocation lineNodeLocation = new IsmAnalysisNodeLocation(primaryRailSegment, secondaryRailSegment);
                    AddSegmentConstraint(lineNodeLocation, primarySegment);
                    AddSegmentConstraint(lineNodeLocation, secondarySegment);

                    return lineNodeLocation;
                    }

                // consider a point node
                parallelPoint = primarySegment.ClosestSegmentPoint(secondarySegment);
                // Otherwise the nearly parallel pair falls back to one point node at the segments'
                // closest approach.
                secondaryPoint = secondarySegment.ClosestSegmentPoint(parallelPoint);
                separation = parallelPoint.Distance(secondaryPoint);

                if (separation <= limit)
                    {
                    IsmAnalysisNodeLocation pointNodeLocation = new IsmAnalysisNodeLocation(parallelPoint, secondaryPoint);
                    AddSegmentConstraint(pointNodeLocation, primarySegment);
                    AddSegmentConstraint(pointNodeLocation, secondarySegment);

                    return pointNodeLocation; // allows plate corner to lie on plate!
                    }
                return null;
                }

            // Crossing case: primaryPoint is taken from the primary's line, and parallelPoint is
            // that point brought back onto the primary segment. distance1 is how far the node
            // would sit off the primary segment, distance2 the gap to the secondary.
            primaryPoint = primarySegment.ClosestLinePoint(secondarySegment);
            parallelPoint = primarySegment.ClosestSegmentPoint(primaryPoint);
            secondaryPoint = secondarySegment.ClosestSegmentPoint(primaryPoint);
            
            double distance1 = parallelPoint.Distance(primaryPoint);
            double distance2 = secondaryPoint.Distance(primaryPoint);
            separation = Math.Max(distance1, distance2);

            // Prefer the axial node if the separation is less than the prefer axial factor (>1) times the limit. 
            IsmLineSegment3D segmentApproach = primarySegment.ClosestSegmentApproach(secondarySegment);

            // Compares the line-based choice with the segments' true closest approach.
            if (null != segmentApproach)
                {
                double approachLength = segmentApproach.Length;

                // Example with factor 2: if the line point sits 800 beyond the primary's end and
                // the segment approach is 300, then 600 is under 800, so the node moves to the
                // segment-to-segment closest points and the separation becomes 300. With an
                // approach of 450, 900 is not under 800 and the extended-axis point is kept.
                if ((approachLength * s_curveMemberPreferAxialFactor) < separation)
                    {
                    primaryPoint = primarySegment.ClosestSegmentPoint(secondarySegment);
                    parallelPoint = primaryPoint;
                    secondaryPoint = secondarySegment.ClosestSegmentPoint(primaryPoint);

                    separation = segmentApproach.Length;
                    }
                }

            // Check the axial node... have to account for the factor used above.
            if (separation <= (limit * s_curveMemberPreferAxialFactor))
                {
                // Accepted under the widened limit. With a 500 limit and factor 2, an
                // extended-axis node up to 1,000 out is allowed.
                IsmAnalysisNodeLocation nodeLocation1 = new IsmAnalysisNodeLocation(primaryPoint, secondaryPoint);
                AddSegmentConstraint(nodeLocation1, primarySegment);
                AddSegmentConstraint(nodeLocation1, secondarySegment);

                return nodeLocation1;
                }
            else
                {
                // Fallback with the plain limit, using closest points on both segments.
                primaryPoint = primarySegment.ClosestSegmentPoint(secondarySegment);
                secondaryPoint = secondarySegment.ClosestSegmentPoint(primaryPoint);

                separation = secondaryPoint.Distance(primaryPoint);
                if (separation <= limit)
                    {
                    IsmAnalysisNodeLocation nodeLocation1 = new IsmAnalysisNodeLocation(primaryPoint, secondaryPoint);
                    AddSegmentConstraint(nodeLocation1, primarySegment);
                    AddSegmentConstraint(nodeLocation1, secondarySegment);

                    return nodeLocation1;
                    }
                }
            return null;
            }

        #endregion

        #region surface - surface
        /// <summary>
        /// Surface-surface point fallback: for each secondary vertex, finds the nearest point on
        /// the primary polygon, keeps the closest pair, and builds a node there if within the
        /// limit. The secondary point is that primary point projected onto the secondary plane.
        /// </summary>
        private static IsmAnalysisNodeLocation CreatePointNode(IsmPolygon3D primaryPolygon, IsmPolygon3D secondaryPolygon, double maxMemberNodeSeparation)
            {
            double limit = maxMemberNodeSeparation;

            double bestSeparationDistance = double.MaxValue;
            IsmPoint3D bestPrimaryPoint = null;

            int secondaryPointCount = secondaryPolygon.PointCount;

            // Only the secondary's vertices are tried, so the search is linear in its vertex
            // count.
            for (int iPoint = 0; iPoint < secondaryPointCount; iPoint++)
                {
                IsmPoint3D point = secondaryPolygon.Point(iPoint);
                double separationDistance;

                IsmPoint3D primaryPoint = BestPointNodeLocation(primaryPolygon, point, out separationDistance);

                if (null == primaryPoint || separationDistance >= bestSeparationDistance)
                    continue;

                bestSeparationDistance = separationDistance;
                bestPrimaryPoint = primaryPoint;
                }

            if (null != bestPrimaryPoint && bestSeparationDistance <= limit)
                {
                // Projecting onto the secondary plane gives the matching point on the other plate
                // even when the plates are offset.
                IsmPlane3D secondaryPlane = secondaryPolygon.Plane();
                IsmPoint3D secondaryPoint = secondaryPlane.ClosestPoint(bestPrimaryPoint);

                IsmAnalysisNodeLocation nodeLocation = new IsmAnalysisNodeLocation(bestPrimaryPoint, secondaryPoint);

                AddPolygonConstraint(nodeLocation, primaryPolygon);

                return nodeLocation;
                }

            return null;
            }
        #endregion
        #region Planar - Point
        /// <summary>
        /// One node at the polygon point nearest the secondary point, rejected beyond the limit,
        /// with no constraints added.
        /// </summary>
        private static IsmAnalysisNodeLocation CreateSurfacePointPointNode(IsmPolygon3D primaryPolygon, IsmPoint3D secondaryPoint, double maxMemberNodeSeparation)
            {
            double nodeSeparationDistance;
            IsmPoint3D primaryPoint = BestPointNodeLocation(primaryPolygon, secondaryPoint, out nodeSeparationDistance);

            if (nodeSeparationDistance > maxMemberNodeSeparation)
                return null;

            return new IsmAnalysisNodeLocation(primaryPoint, secondaryPoint);
            }
        #endregion
        #region Linear - Planar

        /// <summary>
        /// Tries each primary segment against the polygon and keeps the one with the smallest
        /// separation. The node is constrained to that segment and to the polygon's plane.
        /// </summary>
        private static IsmAnalysisNodeLocation CreateCurveSurfacePointNode(IList<IsmLineSegment3D> primarySegments, IsmPolygon3D secondaryPolygon, double maxMemberNodeSeparation)
            {
            double limit = maxMemberNodeSeparation;

            double bestSeparationDistance = double.MaxValue;
            IsmPoint3D bestPrimaryPoint = null;
            IsmPoint3D bestSecondaryPoint = null;
            IsmLineSegment3D bestPrimarySegment = null;

            foreach (IsmLineSegment3D primarySegment in primarySegments)
                {
                double separationDistance;

                // Gives the segment's plane crossing point, or for a segment parallel to the plane
                // the endpoint nearer the polygon, together with its gap.
                IsmPoint3D primaryPoint = BestCurveSurfacePointNodeLocation(primarySegment, secondaryPolygon, out separationDistance);

                if (null == primaryPoint || separationDistance >= bestSeparationDistance)
                    continue;

                bestSeparationDistance = separationDistance;
                bestPrimaryPoint = primaryPoint;
                bestSecondaryPoint = primarySegment.ClosestLinePoint(primaryPoint);
                bestPrimarySegment = primarySegment;
                }

            // Rejected if no segment produced a point or the best gap exceeds the limit.
            if (null != bestPrimaryPoint && bestSeparationDistance <= limit)
                {
                IsmAnalysisNodeLocation nodeLocation = new IsmAnalysisNodeLocation(bestPrimaryPoint, bestSecondaryPoint);

                AddSegmentConstraint(nodeLocation, bestPrimarySegment);
                AddPolygonConstraint(nodeLocation, secondaryPolygon);

                return nodeLocation;
                }

            return null;
            }

        /// <summary>
        /// Mirror of the curve-surface point node with the plate as primary. Constraints go on the
        /// best secondary segment and the primary plane.
        /// </summary>
        private static IsmAnalysisNodeLocation CreateSurfaceCurvePointNode(IsmPolygon3D primaryPolygon, IList<IsmLineSegment3D> secondarySegments, double maxMemberNodeSeparation)
            {
            double limit = maxMemberNodeSeparation;
            
            double bestSeparationDistance = double.MaxValue;
            IsmPoint3D bestPrimaryPoint = null;
            IsmPoint3D bestSecondaryPoint = null;
            IsmLineSegment3D bestSecondarySegment = null;

            foreach (IsmLineSegment3D secondarySegment in secondarySegments)
                {
                double separationDistance;

                IsmPoint3D primaryPoint = BestPointNodeLocation(primaryPolygon, secondarySegment, out separationDistance);

                if (null == primaryPoint || separationDistance >= bestSeparationDistance)
                    continue;

                bestSeparationDistance = separationDistance;
                bestPrimaryPoint = primaryPoint;
                bestSecondaryPoint = secondarySegment.ClosestLinePoint(primaryPoint);
                bestSecondarySegment = secondarySegment;
                }

            if (null != bestPrimaryPoint && bestSeparationDistance <= limit)
                {
                IsmAnalysisNodeLocation nodeLocation = new IsmAnalysisNodeLocation(bestPrimaryPoint, bestSecondaryPoint);

                AddSegmentConstraint(nodeLocation, bestSecondarySegment);
                AddPolygonConstraint(nodeLocation, primaryPolygon);

                return nodeLocation;
                }

            return null;
            }

        /// <summary>
        /// Finds where a segment should meet a polygon. A zero-length segment becomes the point
        /// case. A segment nearly parallel to the plane uses whichever end projects closer to the
        /// polygon. Otherwise the segment's line is intersected with the plane, and the gap is from
        /// the polygon to the segment near that crossing.
        /// </summary>
        public static IsmPoint3D BestPointNodeLocation(IsmPolygon3D primaryPolygon, IsmLineSegment3D secondarySegment, out double separationDistance)
            {
            bool isSecondarySegmentAPoint = (0.0 == secondarySegment.Length);
            if (isSecondarySegmentAPoint)
                {
                IsmPoint3D segmentPoint = secondarySegment.StartPoint;
                return BestPointNodeLocation(primaryPolygon, segmentPoint, out separationDistance);
                }

            // Intersecting a nearly parallel line with the plane is unstable, so such segments
            // take the endpoint branch.
            if (primaryPolygon.Plane().NearlyParallel(secondarySegment, IsmTolerances.VectorTolerance))
                {
                IsmPlane3D primaryPlane = primaryPolygon.Plane();
                IsmPoint3D secondaryPoint1 = secondarySegment.StartPoint;
                IsmPoint3D secondaryPoint2 = secondarySegment.EndPoint;

                // If the secondary segment is not on the plane, we need to use the primary plane's perpendicular dimensions
                // so that the node snugs it down despite the perpendicular offset dimension in the opposite (typically Z)
                // direction.

                // presume we should work on the primary plane since that's in effect what we're doing
                IsmPoint3D primaryPoint1 = primaryPlane.ClosestPoint(secondaryPoint1);
                // Projecting onto the plane first removes the out-of-plane offset, so a beam lying
                // over a plate is compared by its in-plane position.
                IsmPoint3D primaryPoint2 = primaryPlane.ClosestPoint(secondaryPoint2);

                IsmPoint3D primaryPolygonPrimaryPoint1 = primaryPolygon.ClosestPoint(primaryPoint1);
                IsmPoint3D primaryPolygonPrimaryPoint2 = primaryPolygon.ClosestPoint(primaryPoint2);


                double distance1 = primaryPolygonPrimaryPoint1.Distance(secondaryPoint1);
                double distance2 = primaryPolygonPrimaryPoint2.Distance(secondaryPoint2);

                // Ties go to the start point.
                if (distance1 <= distance2)
                    {
                    separationDistance = distance1;
                    return primaryPoint1;
                    }

                separationDistance = distance2;
                return primaryPoint2;
                }

            IsmPlane3D primaryPolygonPlane = primaryPolygon.Plane();

            // The crossing of the segment's line with the plane, which may lie beyond the
            // segment's ends. The separation below is still measured to the segment itself.
            IsmPoint3D secondaryIntersection = primaryPolygonPlane.IntersectLine(secondarySegment); 

            IsmPoint3D primaryPoint = primaryPolygon.ClosestPoint(secondaryIntersection);

            IsmPoint3D secondaryPoint = secondarySegment.ClosestSegmentPoint(secondaryIntersection);

            separationDistance = primaryPoint.Distance(secondaryPoint);
            return secondaryIntersection;
            }

        /// <summary>
        /// Same logic as the segment-polygon case, but it returns a point of the primary segment,
        /// either an endpoint or its line's crossing with the plate plane.
        /// </summary>
        public static IsmPoint3D BestCurveSurfacePointNodeLocation(IsmLineSegment3D primarySegment, IsmPolygon3D secondaryPolygon, out double separationDistance)
            {
            bool isPrimarySegmentAPoint = (0.0 == primarySegment.Length);
            if (isPrimarySegmentAPoint)
                {
                IsmPoint3D segmentPoint = primarySegment.StartPoint;
                return BestPointNodeLocation(secondaryPolygon, segmentPoint, out separationDistance);
                }

            // A segment parallel to the plate returns the endpoint closer to the polygon. Ties go
            // to the start point.
            if (secondaryPolygon.Plane().NearlyParallel(primarySegment, IsmTolerances.VectorTolerance))
                {
                IsmPlane3D secondaryPlane = secondaryPolygon.Plane();

                IsmPoint3D primaryPoint1 = primarySegment.StartPoint;
                IsmPoint3D primaryPoint2 = primarySegment.EndPoint;

                // If the primary segment is not on the plane, we need to use the secondary plane's perpendicular dimensions
                // so that the node snugs it down despite the perpendicular offset dimension in the opposite (typically Z)
                // direction.

                IsmPoint3D secondaryPlanePoint1 = secondaryPlane.ClosestPoint(primaryPoint1);
                IsmPoint3D secondaryPlanePoint2 = secondaryPlane.ClosestPoint(primaryPoint2);

                IsmPoint3D secondaryPolygonSecondaryPoint1 = secondaryPolygon.ClosestPoint(secondaryPlanePoint1);
                IsmPoint3D secondaryPolygonSecondaryPoint2 = secondaryPolygon.ClosestPoint(secondaryPlanePoint2);


                double distance1 = secondaryPolygonSecondaryPoint1.Distance(primaryPoint1);
                double distance2 = secondaryPolygonSecondaryPoint2.Distance(primaryPoint2);

                if (distance1 <= distance2)
                    {
                    separationDistance = distance1;
                    return primaryPoint1;
                    }

                separationDistance = distance2;
                return primaryPoint2;
                }

            IsmPlane3D primaryPolygonPlane = secondaryPolygon.Plane();

            // Measures the gap to the segment's nearest point, so a crossing beyond the segment's
            // end reports the distance from that end.
            IsmPoint3D primaryIntersection = primaryPolygonPlane.IntersectLine(primarySegment);

            IsmPoint3D secondaryPoint = secondaryPolygon.ClosestPoint(primaryIntersection);

            IsmPoint3D primaryPoint = primarySegment.ClosestSegmentPoint(primaryIntersection);

            separationDistance = secondaryPoint.Distance(primaryPoint);
            return primaryIntersection;
            }

        /// <summary>
        /// Projects onto the polygon's plane and then onto the polygon itself, and returns that
        /// polygon point with its distance to the original point.
        /// </summary>
        public static IsmPoint3D BestPointNodeLocation(IsmPolygon3D primaryPolygon, IsmPoint3D secondaryPoint, out double separationDistance)
            {
            IsmPoint3D primaryPoint = primaryPolygon.ClosestPlanePoint(secondaryPoint);
            IsmPoint3D primaryPolygonPrimaryPoint = primaryPolygon.ClosestPoint(primaryPoint);

            separationDistance = primaryPolygonPrimaryPoint.Distance(secondaryPoint);
            return primaryPolygonPrimaryPoint;
            }

        #endregion

        #region surface - surface
        /// <summary>
        /// Finds where two plates meet along a line. Parallel plates go to the edge-overlap search.
        /// Otherwise each plate's span of the two planes' intersection line is found in its own 2D
        /// frame, the shared parts of the two spans are kept, and each shared piece becomes a line
        /// node constrained to both planes.
        /// </summary>
        private static List<IsmAnalysisNodeLocation> CreateSurfaceSurfaceLineNodes(IsmPolygon3D primaryPolygon, IsmPolygon3D secondaryPolygon, double maxMemberNodeSeparation)
            {
            double limit = maxMemberNodeSeparation;

            IsmPlane3D primaryPlane = primaryPolygon.Plane();
            IsmPlane3D secondaryPlane = secondaryPolygon.Plane();

            // Parallel planes have no intersection line to work with.
            if (primaryPlane.NearlyParallel(secondaryPlane, IsmTolerances.VectorTolerance))
                return CreateLineNodesForParallel(primaryPolygon, secondaryPolygon, maxMemberNodeSeparation);

            // The intersection line of the two planes, in global coordinates.
            IsmLineSegment3D globalIntersection = primaryPlane.Intersect(secondaryPlane);

            IsmPlaneTransform primaryTransform = primaryPlane.Transform;
            IsmPlaneTransform secondaryTransform = secondaryPlane.Transform;

            primaryTransform.ToPlaneCoordinates2D(globalIntersection);
            secondaryTransform.ToPlaneCoordinates2D(globalIntersection);

            IsmPolygon2D primaryPolygon2D = primaryTransform.ToPlaneCoordinates2D(primaryPolygon);
            IsmPolygon2D secondaryPolygon2D = secondaryTransform.ToPlaneCoordinates2D(secondaryPolygon);

            IsmLineSegment2D primary2DIntersection = primaryTransform.ToPlaneCoordinates2D(globalIntersection);


            // The parts of the intersection line lying on or within the limit of the primary
            // polygon, found in the primary plane's 2D frame.
            IList<IsmLineSegment2D> primaryIntersections 
                = primaryPolygon2D.LineIntersection(primary2DIntersection, IsmTolerances.LooseVectorTolerance, limit);

            

            List<IsmLineSegment3D> primaryGlobals = new List<IsmLineSegment3D>();

            foreach (IsmLineSegment2D intersection in primaryIntersections)
                {
                IsmLineSegment3D global = primaryTransform.ToGlobalCoordinates(intersection);
                // Pieces that collapse to near zero length when brought back to global coordinates
                // are dropped.
                if (!(global.Length > IsmTolerances.LengthToleranceInApiUnits))
                    continue;

                primaryGlobals.Add(global);
                }

            IsmLineSegment2D secondary2DIntersection = secondaryTransform.ToPlaneCoordinates2D(globalIntersection);

            IList<IsmLineSegment2D> secondaryIntersections 
                = secondaryPolygon2D.LineIntersection(secondary2DIntersection, IsmTolerances.LooseVectorTolerance, limit);

            List<IsmLineSegment3D> secondaryGlobals = new List<IsmLineSegment3D>();

            foreach (IsmLineSegment2D intersection in secondaryIntersections)
                {
                IsmLineSegment3D global = secondaryTransform.ToGlobalCoordinates(intersection);
                if (!(global.Length > IsmTolerances.LengthToleranceInApiUnits))
                    continue;

                secondaryGlobals.Add(global);
                }

            double tolerance = IsmTolerances.LengthToleranceInApiUnits;

            // Keeps only the parts of the line covered by both plates. A slab edge meeting a wall
            // over 3 m of a 5 m wall gives one 3 m piece.
            List<IsmLineSegment3D> segmentList 
                = IsmMath3D.ColinearSegmentSetIntersection(globalIntersection, primaryGlobals, secondaryGlobals, tolerance);

            if (segmentList.Count == 0)
                return null;

            List <IsmAnalysisNodeLocation> nodeLocations = new List<IsmAnalysisNodeLocation>();
            foreach (IsmLineSegment3D globalSegment in segmentList)
                {
                // The secondary rail is the same piece projected onto the secondary plane.
                IsmLineSegment3D secondarySegment = secondaryPlane.ClosestSegment(globalSegment);

                IsmAnalysisNodeLocation nodeLocation = new IsmAnalysisNodeLocation(globalSegment, secondarySegment);

                AddPolygonConstraint(nodeLocation, primaryPolygon);
                AddPolygonConstraint(nodeLocation, secondaryPolygon);
                nodeLocations.Add(nodeLocation);
                }

            return nodeLocations;
            }

        /// <summary>
        /// Finds line connections between parallel plates by comparing their edges in the primary
        /// plane. Overlapping edge pairs closer than the merging tolerance are coincident and are
        /// merged per primary edge. If there are none, the closest overlapping pair within the
        /// limit is used instead. Results farther than the limit from the secondary plane are then
        /// dropped.
        /// </summary>
        private static List<IsmAnalysisNodeLocation> CreateLineNodesForParallel(IsmPolygon3D primaryPolygon, IsmPolygon3D secondaryPolygon, double maxMemberNodeSeparation)
            {
            // coincident edges must be closer than this.
            double nodeMergingTolerance = s_minimumAllowedNodeSeparation;

            double limit = maxMemberNodeSeparation;
            // The same limit serves for in-plane edge gaps and for the out-of-plane gap checked at
            // the end.
            double planeSeparationLimit = maxMemberNodeSeparation;
            
            // Test if we have coincident rims
            IsmPlane3D primaryPlane = primaryPolygon.Plane();
            IsmPlaneTransform primaryTransform = primaryPlane.Transform;

            // Both polygons use the primary plane's frame, which flattens any offset between the
            // plates; the plane-distance filter below deals with that offset.
            IsmPolygon2D primaryPolygon2D = primaryTransform.ToPlaneCoordinates2D(primaryPolygon);
            IsmPolygon2D secondaryPolygon2D = primaryTransform.ToPlaneCoordinates2D(secondaryPolygon);
            
            List<IsmLineSegment2D> mergedIntersections = new List<IsmLineSegment2D>();

            IsmLineSegment2D bestClosestLine = null;
            double bestClosestLineSeparation = limit;

            List<IsmLineSegment2D> coincidentIntersections = new List<IsmLineSegment2D>();

            List<IsmLineSegment2D> primaryPolygon2DEdges = primaryPolygon2D.Edges();
            List<IsmLineSegment2D> secondaryPolygon2DEdges = secondaryPolygon2D.Edges();

            foreach (IsmLineSegment2D primaryEdge in primaryPolygon2DEdges)
                {
                coincidentIntersections.Clear();

                foreach (IsmLineSegment2D secondaryEdge in secondaryPolygon2DEdges)
                    {
                    // Only nearly parallel edges can share a line.
                    if (!primaryEdge.NearlyParallel(secondaryEdge, IsmTolerances.LooseVectorTolerance))
                        continue;

                    // The secondary edge's ends as ratios along the primary edge, clamped to the
                    // edge. Example: ratios 1.3 and 0.4 become 0.4 to 1.0, so only the last 60% of
                    // the primary edge overlaps.
                    double startRatio = primaryEdge.Ratio(secondaryEdge.StartPoint);
                    double endRatio = primaryEdge.Ratio(secondaryEdge.EndPoint);

                    double minRatio = Math.Min(startRatio, endRatio);
                    double maxRatio = Math.Max(startRatio, endRatio);

                    minRatio = Math.Max(minRatio, 0);
                    maxRatio = Math.Min(maxRatio, 1.0);

                    if (minRatio >= maxRatio)
                        continue;

                    IsmLineSegment2D primaryEdgeOverlap = primaryEdge.Portion(minRatio, maxRatio);
                   
                    // The in-plane gap is the larger of the two end offsets of the overlap from
                    // the secondary edge's line.
                    double separationDistance = Math.Max(secondaryEdge.DistanceFromLine(primaryEdgeOverlap.StartPoint), 
                                                         secondaryEdge.DistanceFromLine(primaryEdgeOverlap.EndPoint));
                    
                    // Coincident overlaps are collected for merging and are not also considered as
                    // best-close candidates.
                    if (separationDistance < nodeMergingTolerance)
                        {
                        coincidentIntersections.Add(primaryEdgeOverlap);
                        continue;
                        }

                    // Tracks one best near-miss across all edges. It is used only if no coincident
                    // overlap was found anywhere.
                    if (separationDistance < bestClosestLineSeparation)
                        {
                        bestClosestLine = primaryEdgeOverlap;
                        bestClosestLineSeparation = separationDistance;
                        }
                    }

                // Merges the coincident overlaps along this primary edge, so several touching
                // secondary edges give one continuous line.
                List<IsmLineSegment2D> merged = IsmMath2D.ColinearSegmentUnion(primaryEdge, coincidentIntersections);

                mergedIntersections.AddRange(merged);
                }

            if (mergedIntersections.Count == 0 && null != bestClosestLine)
                mergedIntersections.Add(bestClosestLine);

            List<IsmLineSegment3D> globalIntersections = primaryTransform.ToGlobalCoordinates(mergedIntersections);  
            // Removes lines whose offset from the secondary plane exceeds the limit, such as
            // stacked slabs far apart vertically.
            IsmMath3D.RemoveSegmentsFurtherFromPlaneThan(globalIntersections, secondaryPolygon.Plane(), planeSeparationLimit);

            if(globalIntersections.Count == 0)
                return null;

            List<IsmAnalysisNodeLocation> nodeLocations = new List<IsmAnalysisNodeLocation>();

            IsmPlane3D secondaryPlane = secondaryPolygon.Plane();
            foreach (IsmLineSegment3D globalSegment in globalIntersections)
                {
                // As in the crossing case, the secondary rail is the line projected onto the other
                // plate, but only the primary plane constraint is added here.
                IsmLineSegment3D secondarySegment = secondaryPlane.ClosestSegment(globalSegment);

                IsmAnalysisNodeLocation nodeLocation = new IsmAnalysisNodeLocation(globalSegment, secondarySegment);

                AddPolygonConstraint(nodeLocation, primaryPolygon);

                nodeLocations.Add(nodeLocation);
                }

            return nodeLocations;
            }
        #endregion
        #region curve - surface
        /// <summary>
        /// Collects line nodes for each secondary segment that runs along the primary plate.
        /// Returns null when no segment gives one, which the callers treat as no line connection.
        /// </summary>
        private static List<IsmAnalysisNodeLocation> CreateSurfaceCurveLineNodes(IsmPolygon3D primaryPolygon, ReadOnlyCollection<IsmLineSegment3D> secondarySegments, double maxMemberNodeSeparation)
        {
            List<IsmAnalysisNodeLocation> allLocations = null;

            foreach (IsmLineSegment3D secondarySegment in secondarySegments)
                {
                List<IsmAnalysisNodeLocation> locations = BestLineNodeLocations(primaryPolygon, secondarySegment, maxMemberNodeSeparation);

                if (null == locations || locations.Count <= 0)
                    continue;

                IsmUtilities.CreateListIfNull(ref allLocations);
                allLocations.AddRange(locations);
                }

            return allLocations;
            }

        /// <summary>
        /// Same as above with the curve as primary. Each location is flipped so primary and
        /// secondary keep the caller's roles.
        /// </summary>
        private static List<IsmAnalysisNodeLocation> CreateCurveSurfaceLineNodes(ReadOnlyCollection<IsmLineSegment3D> primarySegments, IsmPolygon3D secondaryPolygon, double maxMemberNodeSeparation)
            {
            List<IsmAnalysisNodeLocation> allLocations = null;

            foreach (IsmLineSegment3D primarySegment in primarySegments)
                {
                List<IsmAnalysisNodeLocation> locations = BestLineNodeLocations(primarySegment, secondaryPolygon, maxMemberNodeSeparation);

                if (null == locations || locations.Count <= 0)
                    continue;

                IsmUtilities.CreateListIfNull(ref allLocations);
                allLocations.AddRange(locations);
                }

            return allLocations;
            }

        /// <summary>
        /// Finds where a segment lying along a plate overlaps it. Zero-length segments and segments
        /// not nearly parallel to the plane give null.
        /// </summary>
        private static List<IsmAnalysisNodeLocation> BestLineNodeLocations(IsmPolygon3D primaryPolygon, IsmLineSegment3D secondarySegment, double maxMemberNodeSeparation)
            {
            bool isSecondaryAPoint = 0.0 == secondarySegment.Length;
            if (isSecondaryAPoint)
                return null;

            if (!primaryPolygon.Plane().NearlyParallel(secondarySegment, IsmTolerances.LooseVectorTolerance))
                return null;

            double limit = maxMemberNodeSeparation;
            double shareAreaLimit = maxMemberNodeSeparation;

            IsmPlaneTransform primaryTransform = primaryPolygon.Plane().Transform;

            IsmPolygon2D primaryPolygon2D = primaryTransform.ToPlaneCoordinates2D(primaryPolygon);

            // The segment is projected onto the plate's plane before the 2D overlap test, so a
            // beam above a slab is compared by its footprint.
            IsmLineSegment3D primaryMatch = primaryPolygon.Plane().ClosestSegment(secondarySegment);

            IsmLineSegment2D warpedSecondarySegment = primaryTransform.ToPlaneCoordinates2D(primaryMatch);
            
            // The polygon's overlap with the projected segment, counting material within the
            // limit.
            List<IsmLineSegment2D> intersections 
                = primaryPolygon2D.SegmentIntersection(warpedSecondarySegment, IsmTolerances.LooseVectorTolerance, limit);

            // Merges touching overlap pieces into continuous runs.
            List<IsmLineSegment2D> mergedIntersections = IsmMath2D.ColinearSegmentUnion(warpedSecondarySegment, intersections);

            List<IsmLineSegment3D> globalMajorSegments = primaryTransform.ToGlobalCoordinates(mergedIntersections);
            // Drops runs whose distance from the original segment is above the limit.
            IsmMath3D.RemoveSegmentsFurtherFromLineThan(globalMajorSegments, secondarySegment, shareAreaLimit);


            List<IsmAnalysisNodeLocation> locations = new List<IsmAnalysisNodeLocation>(globalMajorSegments.Count);

            foreach (IsmLineSegment3D globalSegment in globalMajorSegments)
                {
                // The secondary rail is each run snapped onto the original segment's line, so the
                // node keeps its place on the member.
                IsmLineSegment3D snappedToLine = globalSegment.SnappedToLine(secondarySegment);
                IsmAnalysisNodeLocation newLocation = new IsmAnalysisNodeLocation(globalSegment, snappedToLine);

                AddPolygonConstraint(newLocation, primaryPolygon);
                AddSegmentConstraint(newLocation, secondarySegment);

                locations.Add(newLocation);
                }

            return locations;
            }

        /// <summary>
        /// Reuses the polygon-primary search and swaps each result's sides.
        /// </summary>
        private static List<IsmAnalysisNodeLocation> BestLineNodeLocations(IsmLineSegment3D primarySegment, IsmPolygon3D secondaryPolygon, double maxMemberNodeSeparation)
            {
            List<IsmAnalysisNodeLocation> locations = BestLineNodeLocations(secondaryPolygon, primarySegment, maxMemberNodeSeparation);

            if (null == locations)
                return null;

            int locationCount = locations.Count;

            for (int iLocation = 0; iLocation < locationCount; iLocation++)
                {
                // Flipped returns a new location with the same constraints.
                locations[iLocation] = locations[iLocation].Flipped();
                }

            return locations;
            }

        #endregion
        #region Auxiliary Methods
        /// <summary>
        /// Constrains a node location to the polygon's plane rather than to its outline.
        /// </summary>
        private static void AddPolygonConstraint(IsmAnalysisNodeLocation nodeLocation, IsmPolygon3D polygon)
        {
            IsmPlane3D plane = polygon.Plane();
            nodeLocation.AddConstraint(plane);
        }

        /// <summary>
        /// The segment object itself is stored as the constraint.
        /// </summary>
        private static void AddSegmentConstraint(IsmAnalysisNodeLocation nodeLocation, IsmLineSegment3D segment)
        {
            nodeLocation.AddConstraint(segment);
        }

        #endregion
        #endregion

        #region Member Alignment

        /// <summary>
        /// Moves the nodes of a nearly straight curve member onto the line between its two
        /// outermost nodes and returns the largest move. Members that are not straight, have no
        /// length, or have fewer than two distinct node locations are left alone and return 0.0.
        /// </summary>
        private static double AlignCurveMemberNodes(IsmAnalysisCurveMember member)
            {
            // Is the curve straight?
            IsmLineSegment3D simpleSegment = member.SimplifiedAnalysisSegment;

            // Did we know the section location?
            if (null == simpleSegment || 0.0 == simpleSegment.Length)
                return 0.0;

            // Allowed deviation is a tenth of the member length. Example: a 5,000 member tolerates
            // segment ends up to 500 off the simplified segment.
            double memberTolerance = simpleSegment.Length / 10;

            // Are all it's segments pretty much collinear...
            foreach (IsmLineSegment3D segment in member.AnalysisSegments)
                {
                // Check if they're all pretty much straight
                double startError = simpleSegment.DistanceFromSegment(segment.StartPoint);
                double endError = simpleSegment.DistanceFromSegment(segment.EndPoint);

                if (startError <= memberTolerance && endError <= memberTolerance)
                    continue;

                // If we have a curved member we don't want to mess with it.
                return 0.0;
                }

            // Align along the axis between the most extreme points anchoring that section
            double minPoint = double.MaxValue;
            double maxPoint = double.MinValue;
            IsmAnalysisNode minNode = null;
            IsmAnalysisNode maxNode = null;

            // Finds the nodes with the smallest and largest ratio along the simplified segment.
            // Nodes with no model location are ignored.
            foreach (IsmAnalysisNode node in member.Nodes)
                {
                IsmPoint3D nodeLocation = node.PreExistingNode.Location;
                if (null == nodeLocation)
                    continue;

                double ratio = simpleSegment.Ratio(nodeLocation);

                if (ratio < minPoint)
                    {
                    minNode = node;
                    minPoint = ratio;
                    }

                // The minimum and maximum are tracked independently, so a member with a single
                // located node gets it as both, and the zero-length check below then stops.
                if (ratio <= maxPoint)
                    continue;

                maxNode = node;
                maxPoint = ratio;
                }

            if (null == minNode)
                return 0.0; // Couldn't since we didn't have nodes with a location.

            IsmPoint3D minLocation = minNode.PreExistingNode.Location;
            IsmPoint3D maxLocation = maxNode.PreExistingNode.Location;

            // The axis runs between the two outer nodes, not along the simplified segment, so the
            // end nodes keep their places.
            IsmLineSegment3D anchoringSegment = new IsmLineSegment3D(minLocation, maxLocation);

            // If they both have the same location, it'll cause trouble - overly large/small range...
            if (anchoringSegment.Length <= 0)
                return 0.0;

            double maxErrorDistance = 0.0;

            // Move the nodes to the closest point on the axis
            // (they should already be there unless something weird happened).
            foreach (IsmAnalysisNode node in member.Nodes)
                {
                // The anchor nodes are not moved.
                if (object.ReferenceEquals(node, minNode) || object.ReferenceEquals(node, maxNode))
                    continue;

                IsmPoint3D location = node.PreExistingNode.Location;

                if (null == location)
                    continue;

                IsmPoint3D newLocation = anchoringSegment.ClosestLinePoint(location);
                // Writes the new location straight into the model node.
                node.PreExistingNode.Location = newLocation;

                double error = location.Distance(newLocation);
                maxErrorDistance = Math.Max(maxErrorDistance, error);
                }

            return maxErrorDistance;
            }

        /// <summary>
        /// Moves each located node of a plate onto the plate's plane and returns the largest move.
        /// A missing polygon or plane returns 0.0.
        /// </summary>
        private static double AlignSurfaceMemberNodes(IsmAnalysisSurfaceMember member)
            {
            IsmPolygon3D location = member.AnalysisLocation;

            // Did we know the section location?
            if (null == location)
                return 0.0;

            IsmPlane3D plane = location.Plane();
            if (null == plane)
                return 0.0;

            double maxErrorDistance = 0.0;

            // Move the nodes to the closest point on the plane (they should already be there unless something weird happened).
            foreach (IsmAnalysisNode node in member.Nodes)
                {
                // Nodes without a model location are skipped and don't count toward the error.
                IsmPoint3D nodeLocation = node.PreExistingNode.Location;
                if (null == nodeLocation)
                    continue;

                IsmPoint3D newLocation = plane.ClosestPoint(nodeLocation);
                node.PreExistingNode.Location = newLocation;

                double error = nodeLocation.Distance(newLocation);
                maxErrorDistance = Math.Max(maxErrorDistance, error);
                }

            return maxErrorDistance;
            }

        #endregion

        #region Helper classes
        /// <summary>
        /// Background task that builds analysis members for an evenly strided share of the model
        /// members. Its result list is read by MultiThreaded_PrepMemberData after Finish.
        /// </summary>
        private class GenerateAnalysisMemberTask : IsmTask
            {
            public List<IsmAnalysisMember> Result
                {
                get { return m_result; }
                }

            public GenerateAnalysisMemberTask(ReadOnlyCollection<IsmMember> members, int memberStartIndex, int memberCount, int memberStride, 
                                        bool useCurveMemberSections, bool useSurfaceMemberSections, double expandBy)
                {
                m_members = members;
                m_memberStartIndex = memberStartIndex;
                m_memberCount = memberCount;
                m_memberStride = memberStride;
                m_useCurveMemberSections = useCurveMemberSections;
                m_useSurfaceMemberSections = useSurfaceMemberSections;
                m_expandBy = expandBy;
                }

            protected override void Process()
            {
                List<IsmAnalysisMember> workMembers = new List<IsmAnalysisMember>();

                for (int iMember = 0; iMember < m_memberCount; iMember++)
                {
                    // Strided index. With start 1, stride 4 and count 3, it reads members 1, 5 and
                    // 9.
                    int memberIndex = (iMember * m_memberStride) + m_memberStartIndex;

                    IsmMember member = m_members[memberIndex];

                    IsmAnalysisMember newMember;

                    // Type tests run in this order, and anything that is not a curve support,
                    // point support or curve member is taken as a surface member.
                    if (member is IsmCurveSupport)
                    {
                        newMember = new IsmAnalysisCurveMember((IsmCurveSupport)member, m_expandBy);
                    }
                    else if (member is IsmPointSupport)
                    {
                        newMember = new IsmAnalysisPointMember((IsmPointSupport)member, m_expandBy);
                    }
                    else if (member is IsmCurveMember)
                    {			
                        newMember = new IsmAnalysisCurveMember((IsmCurveMember)member, m_useCurveMemberSections, m_expandBy);
                    }
                    else
                    {
                        IsmSurfaceMember workSurfaceMember = member as IsmSurfaceMember;
                        if (workSurfaceMember.IsPlanar)
                        {
                            newMember = new IsmAnalysisSurfaceMember(workSurfaceMember, m_useSurfaceMemberSections, m_expandBy);
                        }
                        else
                        {
                            // Non-planar surfaces add their generated segment members and skip the
                            // filter below, matching the single-threaded path.
                            IsmAnalysisSurfaceMember.NonPlanarMemberGenerator analysisMemberCreator = new IsmAnalysisSurfaceMember.NonPlanarMemberGenerator(workSurfaceMember, m_useSurfaceMemberSections);
                            workMembers.AddRange(analysisMemberCreator.GenerateAnalysisMembers(m_expandBy));
                            continue;
                        }
                    }

                    // Same filter as the single-threaded path, so both paths keep the same
                    // members.
                    if (newMember.CanDoAnalyticalModelCalcs)
                        workMembers.Add(newMember);
                }

                // Set once at the end of processing. The owner reads it only after Finish returns.
                m_result = workMembers;
            }

            private ReadOnlyCollection<IsmMember> m_members;
            private int m_memberStartIndex;
            private int m_memberCount;
            private int m_memberStride;

            private bool m_useCurveMemberSections;
            private bool m_useSurfaceMemberSections;
            private double m_expandBy;

            private List<IsmAnalysisMember> m_result;
            }

        /// <summary>
        /// Background task that links adjacent members for a contiguous range of indices, each
        /// paired with every member below it.
        /// </summary>
        private class SetAdjacenciesTask : IsmTask
            {
            public SetAdjacenciesTask(ReadOnlyCollection<IsmAnalysisMember> members, int startMemberIndex, int memberCount)
                {
                m_members = members;
                m_startMemberIndex = startMemberIndex;
                m_memberCount = memberCount;
                }

            protected override void Process()
                {
                for (int iMember = 0; iMember < m_memberCount; iMember++)
                    {
                    int member1Index = iMember + m_startMemberIndex;

                    IsmAnalysisMember member1 = m_members[member1Index];

                    // Counts down to index 0, so every lower member is tested once.
                    for (int jMember = member1Index - 1; jMember >= 0; jMember--)
                        {
                        int member2Index = jMember;

                        IsmAnalysisMember member2 = m_members[member2Index];

                        if (member1.NeedsAdjacencyTo(member2))
                            {
                            // Links both members. Member2 may belong to another task's range.
                            member1.AddAdjacentMember(member2);
                            member2.AddAdjacentMember(member1);
                            }
                        }
                    }
            }

            private ReadOnlyCollection<IsmAnalysisMember> m_members;
            private int m_startMemberIndex;
            private int m_memberCount;
            }

        /// <summary>
        /// Background task that computes per-member rigid links for a strided share of the members,
        /// using the outer class's dispatcher.
        /// </summary>
        private class RigidLinksTask : IsmTask
            {
            public List<IsmAnalysisNodeRigidLink> Result
                {
                get { return m_result; }
                }

            public RigidLinksTask(ReadOnlyCollection<IsmAnalysisMember> members, int memberStartIndex, int memberCount, int memberStride)
                {
                m_members = members;
                m_memberStartIndex = memberStartIndex;
                m_memberCount = memberCount;
                m_memberStride = memberStride;
                }

            protected override void Process()
            {
                List<IsmAnalysisNodeRigidLink> workRigidLinks = new List<IsmAnalysisNodeRigidLink>();

                for (int iMember = 0; iMember < m_memberCount; iMember++)
                {
                    int memberIndex = (iMember * m_memberStride) + m_memberStartIndex;

                    IsmAnalysisMember member = m_members[memberIndex];

                    // The same helper as the single-threaded path, so both paths produce the same
                    // links for each member.
                    List<IsmAnalysisNodeRigidLink> links = MemberRigidLinks(member);

                    if (null != links)
                        workRigidLinks.AddRange(links);
                }

                m_result = workRigidLinks;
            }

            private ReadOnlyCollection<IsmAnalysisMember> m_members;
            private int m_memberStartIndex;
            private int m_memberCount;
            private int m_memberStride;

            private List<IsmAnalysisNodeRigidLink> m_result;
            }

        /// <summary>
        /// A candidate connection between two members: either a pair of points or a pair of
        /// segments, one on each member, plus the geometric constraints the resulting nodes must
        /// respect.
        /// </summary>
        private class IsmAnalysisNodeLocation
            {
            public IsmPoint3D PrimaryPoint
                {
                get { return m_primaryPoint; }
                }

            public IsmPoint3D SecondaryPoint
                {
                get { return m_secondaryPoint; }
                }

            public IsmLineSegment3D PrimarySegment
                {
                get { return m_primarySegment; }
                }

            public IsmLineSegment3D SecondarySegment
                {
                get { return m_secondarySegment; }
                }

            public IEnumerable<object> Constraints
                {
                get { return m_constraints; }
                }

            /// <summary>
            /// Each constructor sets either the point pair or the segment pair and leaves the other
            /// null, so at most one of these is true.
            /// </summary>
            public bool IsPoint
                {
                get { return (null != m_primaryPoint);}
                }

            public bool IsSegment
                {
                get { return (null != m_primarySegment); }
                }

            public IsmAnalysisNodeLocation(IsmPoint3D primaryPoint, IsmPoint3D secondaryPoint)
                {
                m_primaryPoint = primaryPoint;
                m_secondaryPoint = secondaryPoint;
                m_constraints = new List<object>();
                }

            public IsmAnalysisNodeLocation(IsmLineSegment3D primarySegment, IsmLineSegment3D secondarySegment)
                {
                m_primarySegment = primarySegment;
                m_secondarySegment = secondarySegment;
                m_constraints = new List<object>();
                }

            /// <summary>
            /// Swaps the primary and secondary sides and copies the constraint references into the
            /// new location's own list.
            /// </summary>
            public IsmAnalysisNodeLocation Flipped()
                {
                IsmAnalysisNodeLocation flippedLocation = null;

                if (IsPoint)
                    {
                    flippedLocation = new IsmAnalysisNodeLocation(m_secondaryPoint, m_primaryPoint);
                    }
                else if(IsSegment)
                    {
                    flippedLocation = new IsmAnalysisNodeLocation(m_secondarySegment, m_primarySegment);
                    }
                else
                    {
                    IsmExceptionHelper.ThrowInternalError("IsmAnalysisNodeLocation.Flipped");
                    return null;
                    }

                // Constraint objects are shared by reference between the original and the flipped
                // location.
                foreach(object constraint in m_constraints)
                    {
                    flippedLocation.AddConstraint(constraint);
                    }

                return flippedLocation;
                }

            // Typically a plane, segment or point the node is constrained to lie on.
            public void AddConstraint(object constraint)
                {
                m_constraints.Add(constraint);
                }

            /// <summary>
            /// Gap between the two sides for whatever pair is set. Point-point uses the direct
            /// distance and segment-segment the closest approach length; a location with neither
            /// pair gives 0.0.
            /// </summary>
            public double SeparationDistance()
                {
                if(null != m_primaryPoint)
                    {
                    if (null != m_secondaryPoint)
                        return m_primaryPoint.Distance(m_secondaryPoint);
                    
                    if (null != m_secondarySegment)
                        return m_secondarySegment.DistanceFromSegment(m_primaryPoint);
                    }

                if (null != m_primarySegment)
                    {
                    if (null != m_secondaryPoint)
                        return m_primarySegment.DistanceFromSegment(m_secondaryPoint);

                    if (null != m_secondarySegment)
                        {
                        // Segment pairs are measured by their closest approach, so overlapping
                        // rails report the gap between them.
                        return m_primarySegment.ClosestSegmentApproach(m_secondarySegment).Length;
                        }
                    }

                return 0.0;
                }

            /// <summary>
            /// Comparison for List.Sort: smaller separation first, and equal distances compare as
            /// 0.
            /// </summary>
            public static int CompareBySeparationDistance(IsmAnalysisNodeLocation node1, IsmAnalysisNodeLocation node2)
                {
                if (object.ReferenceEquals(node1, node2))
                    return 0;

                double distance1 = node1.SeparationDistance();
                double distance2 = node2.SeparationDistance();

                if (distance1 < distance2)
                    return -1;

                if (distance2 < distance1)
                    return 1;

                return 0;
                }
            private IsmPoint3D m_primaryPoint;
            private IsmPoint3D m_secondaryPoint;

            private IsmLineSegment3D m_primarySegment;
            private IsmLineSegment3D m_secondarySegment;

            private List<object> m_constraints;
            }

        /// <summary>
        /// Snapshot of a model node taken by PreserveModelNodes: its id, location, name and member
        /// list. A regenerated node with the same members can take back the id and name.
        /// </summary>
        private class PreservedNode
            {
            public PreservedNode(IsmNode node)
                {
                IsmExceptionHelper.CheckForNullArgument(node, "node");

                m_id = node.Id;
                m_location = node.Location;
                m_name = node.Name;

                // A separate list, so later membership changes on the model node do not reach the
                // snapshot.
                m_members = new List<IsmMember>();

                foreach (IsmMember nodeMember in node.Members)
                    {
                    m_members.Add(nodeMember);
                    }
                }

            public string Id
                {
                get { return m_id; }
                }

            public IsmPoint3D Location
                {
                get { return m_location; }
                }

            public string Name
                {
                get { return m_name; }
                }

            /// <summary>
            /// Matches when the snapshot's id is not already in the model, the analysis node is
            /// newly generated, and the node's analysis members come from the saved members, in
            /// equal number.
            /// </summary>
            public bool MatchAnalysisNode(IsmModel model, IsmAnalysisNode analysisNode)
                {
                IsmExceptionHelper.CheckForNullArgument(model, "model");
                IsmExceptionHelper.CheckForNullArgument(analysisNode, "analysisNode");

                //matching happens on these 3 things
                //1) id
                IsmObject insertedObject = model.FindObject(m_id);
                // A preserved node whose id already resolves in the model is not matched, so the
                // same preserved id is not handed out twice.
                if(null != insertedObject)
                    return false;   //already inserted node

                //2) location ... is not a reliable match key

                //3) axis combos of members

                IsmNode preexistingNode = analysisNode.PreExistingNode;
                // Existing model nodes keep their own identity and are never matched.
                if(null != preexistingNode)
                    return false;   //already matching preexisting node

                int memberCount = m_members.Count;
                ReadOnlyCollection<IsmAnalysisMember> analysisMembers = analysisNode.Members;

                // The counts must be equal. Two segments of one non-planar surface count as two
                // analysis members.
                if (analysisMembers.Count != memberCount)
                    return false;   //different member counts cant match

                // Each analysis member's model member must be in the snapshot. Together with the
                // count check, this means the same member set in the common case.
                foreach (IsmAnalysisMember analysisMember in analysisMembers)
                    {
                    if (!m_members.Contains(analysisMember.Member))
                        return false;   //current analysis node uses members not used by this node
                    }

                return true;
                }

            private string m_id;

            private IsmPoint3D m_location;

            private string m_name;

            private List<IsmMember> m_members;
            }
        #endregion

        #region node preservation static data
            /// <summary>
            /// Process-wide snapshot list, created by the static constructor and replaced by
            /// PreserveModelNodes.
            /// </summary>
            private static List<PreservedNode> s_preservedNodes;
        #endregion
        }
    }

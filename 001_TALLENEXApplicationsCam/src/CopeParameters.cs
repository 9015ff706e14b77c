using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TALLENEX.Applications.Cam
{
    public class CopeParameters
    {
        #region Member vars
        /// <summary>
        /// This counter is shared by all instances and is not synchronised, so IDs are unique only
        /// when copes are created on one thread.
        /// </summary>
        private static int msNextUniqueID;

        // Static versus dynamic (in plate) data
        PieceView mPieceView;
        CopePattern mPattern;
        Cope mCope;
        CopeSide mCopeSide;
        int mUID;                // Unique ID for each cope, mainly for debug info
        CopeVariable mLastModifiedVariable;

        // Dynamic, per-cope data, List by CopePatternID in the pattern library, array by face type
        Dictionary<FaceType, ProfileParameters> mProfileParameters = new Dictionary<FaceType, ProfileParameters>();
        // Calculated data resulting from layout of the cope on the piece
        Dictionary<FaceType, List<InternalPlateIntersection>> mIntersectionData = new Dictionary<FaceType, List<InternalPlateIntersection>>();

        /// <summary>
        /// The mid origin will usually hold the base origin value
        /// </summary>
        Vector2 mMidOrigin = new Vector2(0.0, 0.0);
        Dictionary<FaceType, int> mMidCopeStartingEdgeIndices = new Dictionary<FaceType, int>();
        Dictionary<string, CopeVariable> mVariables = new Dictionary<string, CopeVariable>();
        Dictionary<string, CopeEdgeComponent> mEdgeComponents = new Dictionary<string, CopeEdgeComponent>();

        #endregion
        #region Properties
        public Cope Cope { get { return mCope; } }
        public PieceView PieceView { get { return mPieceView; } }
        public CopePattern Pattern { get { return mPattern; } }
        public CopeSide CopeSide { get { return mCopeSide; } }
        public Vector2 MidOrigin { get { return mMidOrigin; } }
        public CopeVariable LastModifiedVariable { get { return mLastModifiedVariable; } set { mLastModifiedVariable = value; } }
        public int UID { get { return mUID; } }
        public Dictionary<FaceType, ProfileParameters> ProfileParameters { get { return mProfileParameters; } }
        public Dictionary<FaceType, List<InternalPlateIntersection>> IntersectionData { get { return mIntersectionData; } set { mIntersectionData = value; } }
        public Dictionary<string, CopeVariable> Variables { get { return mVariables; } }
        public Dictionary<string, CopeEdgeComponent> EdgeComponents { get { return mEdgeComponents; } } 
        
        #endregion
        /// <param name="midOrigin">The base(i.e. first) cope origin relative to the end of the piece. For Mid-copes this is just an
        /// exprssion whose value is used, after that only the ParametersMidOrigin is used thereafter, and this value is discarded.
        /// </param>
        public CopeParameters(Cope cope, CopePattern pattern, CopeSide copeSide, Vector2 midOrigin, Dictionary<FaceType, int> midCopeStartingEdgeIndices = null, int UID = -1)
        {
            /// N.B.not clear why/if this is used - means unique IDs will never be the same as the
            /// row indices of the copes collection within the piece which is somewhat confusing.
            if (UID == -1)
                mUID = msNextUniqueID++;
            else
                mUID = UID;

            mCope = cope;
            mPieceView = cope.PieceView;
            mPattern = pattern;
            mCopeSide = copeSide;
            mMidOrigin = midOrigin;

            // If no indices were passed, use the defaults (i.e. the first edge of each face is the start of the cope)
            if (midCopeStartingEdgeIndices != null )
            {
                // The entries are copied, not referenced, so a clone and its source never share
                // this dictionary.
                foreach (KeyValuePair<FaceType, int> i in midCopeStartingEdgeIndices)
                    mMidCopeStartingEdgeIndices.Add(i.Key, i.Value);
            }
            else
            {
                // By default every face's mid-cope sequence starts at edge 0.
                // RebuildMidCopeSequence overwrites this once the copes are ordered.
                foreach (FaceType faceType in Cope.AllFaces)
                    mMidCopeStartingEdgeIndices.Add(faceType, 0);
            }

            #region Set up profile and edge parameters objects
            /// <summary>
            /// Set-up the profile and edge parameters objects for this cope, referring to the pattern's parameters as a template.
            /// LH/RH or HIDE logic is handled at a higher level, and is invisible here. Essentially, if this cope is on the left
            /// or right side being drawn currently, is Mid or Full span, just draw it in the current detault state. It is only when
            /// we're in "Both sides" mode that we hide the LH half of a "Mid-side" cope e.g...
            /// </summary>
            foreach (FaceType faceType in Cope.AllFaces)
            {
                if (pattern.ProfilePatterns.ContainsKey(faceType))
                {
                    ProfileParameters profileParams = new ProfileParameters(faceType, this);
                    foreach (EdgePattern ep in pattern.ProfilePatterns[faceType].EdgePatterns)
                    {
                        // Only Edge2D and ArcEdge2D patterns are supported; any other edge type
                        // throws and stops construction.
                        if (ep.EdgeType == typeof(Edge2D))
                        {
                            /// Line - no orientation to worry about - just the direction along the
                            /// transformed edge.
                            profileParams.AddEdgeParameter(new LineEdgeParameters( ep, Vector2.Zero ));
                        }
                        else if (ep.EdgeType == typeof(ArcEdge2D))
                        {
                            /// The Cope Origin defines the placement origin for the cope. The
                            /// Range start position ('p' 1 or 2) defines the position on the profile in
                            /// inner cope-edge space that coincides with the origin, but it's not a translation since the scale into piece dims
                            /// is included in the ranges. So in order to create the parameters targeted at its
                            /// position along the piece, we have to transform the range start by the
                            /// start of the cope (plus reference-face origin if any) to get it into piece coords
                            /// Just as an example, range start may be 10,175 which transforms into 7,172 in a piece
                            /// sized 7x174. We don't know this yet, but if this corresponds to bay geometry no
                            /// modification is required - we can just transform by the cope start coords to
                            /// give us an edge parameters object for this cope in this position in piece coords.
                            ArcEdgeLimit limit = ep.RangeStart as ArcEdgeLimit;
                            // An arc pattern whose range start is not an ArcEdgeLimit is skipped
                            // without an error, so that profile has one edge fewer than its
                            // pattern.
                            if (limit != null)
                            {
                                ArcEdgeParameters arcParams;
                                arcParams = new ArcEdgeParameters(ep, limit.Direction, limit.StartAngle, limit.EndAngle, 0.0);

                                // Only arcs on the right side of a face whose cope edges run
                                // reversed are flipped in X. Lines need no flip because they carry
                                // no orientation.
                                if (Cope.CopeEdgesReversed(faceType, copeSide) && copeSide == CopeSide.Right)
                                    arcParams = arcParams.GenerateXFlippedCopy() as ArcEdgeParameters;

                                profileParams.AddEdgeParameter(arcParams);
                            }
                        }
                        else
                            throw new Exception("CopeParameters c'tor - unknown edge pattern type");
                    }

                    mProfileParameters.Add(faceType, profileParams);
                }
            }

            // Default edges are set only after every face has its edge parameters, and using the
            // profile side that matches this cope side.
            foreach (ProfileParameters profileParams in mProfileParameters.Values)
            {
                ProfileSide profileSide = Cope.CopeSideToProfileSide(profileParams.FaceType, copeSide);
                profileParams.SetDefaultEdges(profileSide);
            }

            // Edge components are mapped to this cope before variables are created, since
            // variables are built after them and may refer to them.
            foreach (KeyValuePair<string, string> pair in Pattern.EdgeComponentExpressions)
            {
                CopeEdgeComponent fce = new CopeEdgeComponent(pair.Key, pair.Value, Pattern);
                fce.MapToCope(this);
                mEdgeComponents.Add(fce.Name, fce);
            }

            foreach (CopeVariablePattern varPattern in Pattern.VariablePatterns.Values)
            {
                CopeVariable var = new CopeVariable(varPattern, this);
                mVariables.Add(var.Name, var);
            }
            #endregion

        }
        /// <summary>
        /// Executed as part of clone operation in the piece object, only clones the dynamic parameters,
        /// does not clone static data like the pattern or the qualified target expressions - copies
        /// references to them instead
        /// </summary>
        public CopeParameters Clone(Cope clonedCope)
        {
            /// Clone the static data - reference only
            CopeParameters parameters = new CopeParameters(clonedCope, mPattern, mCopeSide, mMidOrigin, mMidCopeStartingEdgeIndices, mUID);

            /// Clone of the dynamic data
            foreach (FaceType face in new FaceType[]{FaceType.TopFlange,FaceType.WebFront,
                                   FaceType.BotFlange, FaceType.WebRear} ) 
            {
                // Copy the profile parameters
                if (this.ProfileParameters.ContainsKey(face))
                {
                    // This replaces the default profile parameters that the constructor built from
                    // the pattern, so edited edges and bevels carry over. The clone is parented to
                    // the new parameters object, not to this one.
                    parameters.ProfileParameters[face] = this.ProfileParameters[face].Clone(parameters);
                }

                // Copy the intersection data
                if (this.IntersectionData.ContainsKey(face))
                {
                    List<InternalPlateIntersection> dataSet = new List<InternalPlateIntersection>();
                    for (int i = 0; i < this.IntersectionData[face].Count; i++)
                    {
                        dataSet.Add( this.IntersectionData[face][i].Clone());
                    }
                    // Add is safe here only because the constructor never fills IntersectionData,
                    // so the cloned dictionary starts empty.
                    parameters.IntersectionData.Add(face, dataSet);
                }
                // This save, disable and restore sits inside the face loop, so the variable copy
                // and the last-modified relinking run once per face. The result is the same each
                // pass, since every pass copies identical values.
                bool savedBoundsCheckSetting = CopeVariable.BoundsCheckEnabled;
                CopeVariable.BoundsCheckEnabled = false;

                // Set each variable equal to the corresponding variable in the cope being cloned
                foreach (CopeVariable var in Variables.Values)
                {
                    // Bounds checking is switched off around this copy so that a value the source
                    // cope already holds is taken as is. The saved setting is restored afterwards,
                    // so a checked call made outside the clone is unaffected.
                    parameters.Variables[var.Name].SetValue(var.Value);
                }

                // Maintain linkage between cloned cope and the last modified variable
                if (mLastModifiedVariable == null)
                {
                    parameters.LastModifiedVariable = null;
                }
                else
                {
                    // The clone must point at its own variable object of the same name, not at the
                    // source's. Otherwise a later ApplyVariablesToPiece on the clone would feed
                    // the source cope's variable to the setters.
                    parameters.LastModifiedVariable = parameters.Variables[mLastModifiedVariable.Name];
                }
                    
                CopeVariable.BoundsCheckEnabled = savedBoundsCheckSetting;
            }

            return parameters;
        }


        /// <summary>
        /// Sometimes the mid placement can just be set based on a constant value. But this might
        /// upset the parameters in objects like left-end cut length or central MITRE geometry. To
        /// overcome this, the mit cope origin may hold a constant value or an absolute value from
        /// an expression - if the latter, this is used only to create ParametersMidOrigin, the static
        /// data object. This object is used to set the origin when this function is called.
        /// An important facet of this function is that it allows ProfileParameters.ResolveChanges
        /// to work for all layouts.
        /// </summary>
        internal void SetMidPlacement( double origin, bool insertNewNonePatternsBetweenCopes = true)
        {
            // Only patterns whose spans are all mid have a movable mid origin. Any other pattern
            // throws, and nothing is changed.
            if (Pattern.IsAllMidSpans())
            {
                // Only the X component carries the mid placement; Y is always reset to 0.
                mMidOrigin = new Vector2(origin, 0.0);
                RebuildMidCopeSequence( insertNewNonePatternsBetweenCopes );
            }
            else
                throw new Exception("CopeParameters - Attempt to set mid-placement of none-mid cope"); 
        }
        public void RebuildMidCopeSequence( bool insertNewNonePatternsBetweenCopes=true )
        {
            if ( insertNewNonePatternsBetweenCopes )
            {
                // None patterns are re-inserted first, so that they are counted in the ordered
                // list. Otherwise the running edge index would skip their edges.
                this.mCope.GetSideParameters( mCopeSide ).ReInsertNonePatternsBetweenMidCopes();
            }

            foreach (FaceType faceType in Cope.AllFaces)
            {
                List<ProfileParameters> orderedParamsList = this.mCope.GetSideParameters( mCopeSide ).GetOrderedParametersForFace(faceType);
                // The index restarts at 0 for every face, because each face's edge sequence is
                // numbered on its own.
                int edgeIndex = 0;
                for (int i = 0; i < orderedParamsList.Count; i++)
                {
                    // Each cope in the ordered list starts where the previous one's edges end on
                    // the shared face. For example, copes with 3, 2 and 4 edges get starting
                    // indices 0, 3 and 5.
                    orderedParamsList[i].CopeParameters.SetStartingEdgeIndexForMidCope(faceType, edgeIndex);
                    edgeIndex += orderedParamsList[i].EdgeParameters.Count;
                }
            }
        }

        private void SetStartingEdgeIndexForMidCope(FaceType face, int edgeIndex)
        {
            mMidCopeStartingEdgeIndices[face] = edgeIndex;
        }

        internal bool GetStartingEdgeIndexForMidCope(FaceType face, out int edgeIndex)
        {
            bool neverSet = !mMidCopeStartingEdgeIndices.ContainsKey(face);
            if (!neverSet)
            {
                edgeIndex = mMidCopeStartingEdgeIndices[face];
                return !neverSet;
            }
            else
            {
                edgeIndex = -1;
                return !neverSet;
            }

        }
        internal bool GetVariable(string variableName, out CopeVariable var)
        {
            bool foundIt = false;
            var = null;
            if (Variables.ContainsKey(variableName))
            {
                var = Variables[variableName];
                foundIt = true;
            }
            return foundIt;
        }
        public bool ExtractVariablesValuesFromPiece()
        {
            // Map all the variables - some setters use other variable objects
            foreach (CopeVariable variable in mVariables.Values)
            {
                // Every variable is mapped before any getter runs, because a getter for one
                // variable may read another variable's mapping.
                variable.MapToCope(this);
            }

            // Bounds checking is off while the getters read values out of the piece, so geometry
            // outside a variable's range is still reported as it stands. The previous setting is
            // restored afterwards.
            bool savedBoundsCheckSetting = CopeVariable.BoundsCheckEnabled;
            CopeVariable.BoundsCheckEnabled = false;

            foreach (CopeVariable variable in mVariables.Values)
            {
                foreach (DelegateVariableGet getter in mPattern.DelegateVariableGetters)
                {
                    getter(variable);
                }
            }

            CopeVariable.BoundsCheckEnabled = savedBoundsCheckSetting;

            // Returns false when there are no variables or no getters, meaning that nothing was
            // extracted.
            return ( mVariables.Count > 0 && mPattern.DelegateVariableGetters.Count > 0 );
        }

        public bool ApplyVariablesToPiece()
        {
            /// List of faces - each face in the list will need to be updated with respect to mirroring effects
            /// once the variable sweep is complete
            List<FaceType> facesWithMirroringParametersToProcess = new List<FaceType>();

            // Maps any externally altered variables to their target changes
            foreach (CopeVariable var in mVariables.Values)
                var.MapToCope(this);

            // This is quicker to do out here once rather than in the delegates - saves marking Dirty
            // usually 5 times
            foreach (CopeVariable var in mVariables.Values)
            {
                // Default edges are cleared once per face here, before the setters run, rather
                // than inside each setter delegate.
                foreach (FaceType faceType in var.AllAssociatedFaces)
                {
                    if (mProfileParameters.ContainsKey(faceType))
                    {
                        if (mProfileParameters[faceType].EdgeParameters.Count > 0)
                        {
                            mProfileParameters[faceType].ClearDefaultEdges();
                        }
                    }
                }
            }

            // Inform all setter delgates that the "current" variable was modified
            if (mLastModifiedVariable != null)
            {
                // The last modified variable is pushed through every setter first, so its value
                // drives the others before the full sweep below.
                foreach (DelegateVariableSet varSetter in mPattern.DelegateVariableSetters)
                {
                    varSetter(mLastModifiedVariable);
                }
            }

            // Then execute each setter delegate with each variable, since each one being set path is not
            // linked to other variables and calling the "current" one first is intended to speed-up/reduce
            // total number of iterations required. The order and scope is important for ordering dependent
            // setter methods.
            foreach (CopeVariable var in mVariables.Values)
            {
                // Every setter is called with every variable, so the cost is variables × setters
                // calls. The order of the pattern's setter list matters for setters that depend on
                // one another.
                foreach (DelegateVariableSet varSetter in mPattern.DelegateVariableSetters)
                {
                    varSetter(var);
                    // ProfileParameters is a member in an embedded class of Cope - so have to access via mCope
                    foreach (FaceType faceType in mCope.GetAllFacesAssociatedWithVariable(mPattern.ID, var.Name, mCopeSide))
                    {
                        // Each face is recorded only once, so it is mirrored once after all
                        // setters have run, not after each one.
                        if ( ! facesWithMirroringParametersToProcess.Contains(faceType) )
                            facesWithMirroringParametersToProcess.Add(faceType);

                    }
                }
            }

            // Process any mirrored faces now that all edits are done
            foreach (FaceType face in facesWithMirroringParametersToProcess)
            {
                // Mirroring waits until every variable is applied. Mirroring mid-sweep would copy
                // edges that a later setter still changes.
                this.MirrorSharedFaceParameters(face, mCopeSide);
            }

            // Cleared so that the next apply does not push the same variable through the setters
            // first again.
            mLastModifiedVariable = null;              // Reset last modified variable
            return (mVariables.Count > 0 && mPattern.DelegateVariableSetters.Count > 0);
        }


        /// <summary>
        /// Used to find out whether a token edit in the ui has actually modified the params, by comparing with another params
        /// object, typically one which has recently flipped from one cope to another, restored from undo, etc
        /// The semantics of this function are "modified" parameters, since this is the only case where edits can be generted
        /// by switching copes - otherwise the new cope "inheres" the curent params.
        /// </summary>
        /// <param name="otherParams"></param>
        internal List<ProfileParameters> FindParametersWithEdits(CopeParameters otherParams, bool checkEdgeVectors, bool checkBevels)
        {
            List<ProfileParameters> differentParams = new List<ProfileParameters>();
            foreach (ProfileParameters profileParams1 in this.ProfileParameters.Values)
            {
                //Match the faces
                foreach (ProfileParameters profileParams2 in otherParams.ProfileParameters.Values)
                {
                    if (profileParams1.FaceType == profileParams2.FaceType)
                    {
                        // N.B. top & bot span copes are on mutually exclusive faces, so cannot differ in span
                        if ((profileParams1.Pattern.Span == CopeSpan.Full && profileParams2.Pattern.Span != CopeSpan.Full) ||
                            ((profileParams1.Pattern.Span != CopeSpan.Full && profileParams2.Pattern.Span == CopeSpan.Full)) )
                        {
                            differentParams.Add(profileParams1);
                        }
                        else if (profileParams1.Pattern.Span == profileParams2.Pattern.Span)
                        {
                            //Match the pattern
                            if (profileParams1.CopeParameters.Pattern.ID != profileParams2.CopeParameters.Pattern.ID)
                            {
                                differentParams.Add(profileParams1);
                            }
                            else
                            {
                                //Match the contents
                                if (!profileParams1.AreEdgeParametersSame(profileParams2, checkEdgeVectors, checkBevels) ||
                                    this.MidOrigin != otherParams.MidOrigin)
                                {
                                    // The guard keeps a face from being listed twice if the other
                                    // parameters held more than one entry for that face.
                                    if (!differentParams.Contains(profileParams1))
                                    {
                                        differentParams.Add(profileParams1);
                                    }
                                }
                            }
                        }

                    }
                }

            }
            return differentParams;
        }

        /// <summary>
        /// Returns the corrsponding profile parameters for the cope based on face, side, and span
        /// </summary>
        /// <param name="faceType">The requested face of the cope</param>
        /// <param name="side">LH, RH, Hide, None, Both</param>
        /// <param name="span">Full, Mid, NonePattern</param>
        /// <returns>Corresponding profile parameters if the cope implements such a combination, otherwise null</returns>
        public ProfileParameters GetProfileParametersFor(FaceType faceType, CopeSide side, CopeSpan span)
        {
            ProfileParameters variables = null;

            // Null is returned when the pattern lacks the face, when no parameters exist for it,
            // or when the span differs. The side argument is not used in this test.
            if (mPattern.ProfilePatterns.ContainsKey(faceType) && this.ProfileParameters.ContainsKey(faceType))
            {
                ProfileParameters parameters = this.ProfileParameters[faceType];
                if (parameters != null && parameters.Pattern.Span == span)
                {
                    variables = parameters;
                }
            }
            return variables;
        }

        internal void DetectHaunches(FaceType editedFace, CopeSide editedCopeSide)
        {
            /// Detect & complain about no-large-enough haunch intersections between parallel opposite-face cope edges..
            /// The following detects this and detects intersections on other profiles, but if the intersection does not
            /// occur within the profile, no problems can exist:e.g a top-drawn cope cannot intersect anything lower than
            /// the top flange (shoetop can be beveled to avoid legality errors) and vice-versa.
            /// But we do need to check for a complete top cope going on the RH half of an I - in that case we'll get a
            /// floating-point invaliud operation when calculating coincident edge intersection - exit bnow if so.
            /// 
            /// Notationally. RH Cope in Left-Right views means "on the right", but when (editedCopeSide == right), it should
            /// mean that if the two copes were in an edited left-right view, the RHS copes are the ones edited which are on the
            /// left here, since they are placed against the left of the profile and consequently are edited in the 
            /// left-right split.
            ProfileView editedProfile = mCope.PieceView.GetProfileView(editedFace);
            if (editedProfile == null)
                return;

            // The earlier haunch for this face is cleared before detection, so a cleared clash
            // does not linger.
            mCope.ClearDetectedHaunch(editedFace);

            // The opposite side comes from the edited side, so edgesA and edgesB are taken from
            // opposite sides.
            CopeSide oppositeSide = editedCopeSide == CopeSide.Left ? CopeSide.Right : CopeSide.Left;

            List<Edge2D> edgesA = mCope.EdgesForFace(editedFace, editedCopeSide);
            List<Edge2D> edgesB = mCope.EdgesForFace(editedFace, oppositeSide);

            if (edgesB != null && edgesA != null)
            {
                Vector2[] intersections;
                foreach (Edge2D edge1 in edgesA)
                {
                    foreach (Edge2D edge2 in edgesB)
                    {
                        // Any intersection at zero tolerance counts, including edges that only
                        // touch at an end.
                        if (edge1.IntersectsWith(edge2, out intersections, 0.0))
                        {
                            // What if the pattern has EndMitre or MitreCut as one of its edges?
                            // Do the check & do not complain since MitreCut patterns or EndMitres imply
                            // a haunch being detected in this way as given, and it's OK to join copes
                            // or overlap them internally by ignoring these conditions.
                            // As of rev 3.9.1, we can just terminate one of the two copes at any
                            // intersecting coordinate, so if the intersection is non-existent, we
                            // just shift one cope to terminate at the intersection of the other one.
                            // Only apparent complication is in determining which cope to terminate and
                            // which place the terminating cope will go on. In these cases, clashing copes
                            // cannot be treated as applying to the same object, but if the intersecting cope
                            // line lays within either primary cope, say on the flange of a bridle, this should work
                            if (Pattern.IsMitreCutPattern())
                            {
                                // A mitre cut meeting an end mitre on the opposite side is allowed
                                // to intersect it: one cope is told to terminate at the first
                                // intersection point instead of raising an error.
                                if (mCope.ImplementsPattern(oppositeSide, CopeLibrary.IDEndMitre) ||
                                    mCope.ImplementsPattern(oppositeSide, CopeLibrary.IDEndMitreB))
                                {
                                    bool leftCopeDominates = false;
                                    // determine dominance: the half-cope with the shortest horizontal component
                                    // is to be the one that terminates at the intersection. But we can end-up
                                    // entering an infinite loop if editing one causes the other cope to need it
                                    // to be editted and then the edit is re-editted and passed round again each
                                    // time editing a different cope. To prevent this we need to make a decision
                                    // which is always consistent.
                                    if (editedCopeSide == CopeSide.Left)
                                    {
                                        // we're editing the left cope and the right one must be the other one - we
                                        // want to determine if it's got a longer horizontal component than the LH one
                                        // has.
                                        if (Math.Abs(edgesA[0].DirectionVector.X) > Math.Abs(edgesB[0].DirectionVector.X))
                                            leftCopeDominates = edgesA[0].DirectionVector.X < 0;   // Always going in a -ve direction
                                        else
                                            //otherwise if LH is shorter, terminate RH cope 
                                            leftCopeDominates = edgesB[0].DirectionVector.X > 0;
                                    }
                                    else // Edited the RH cope - so the other one is going to be a left cope
                                    {
                                        // The signs are inverted compared with the left branch,
                                        // because edgesA now belongs to the right cope.
                                        if (Math.Abs(edgesA[0].DirectionVector.X) > Math.Abs(edgesB[0].DirectionVector.X))
                                            leftCopeDominates = edgesA[0].DirectionVector.X > 0;
                                        else
                                            leftCopeDominates = edgesB[0].DirectionVector.X < 0;
                                    }
                                    mCope.OnDetectedHaunch(editedFace, intersections[0], leftCopeDominates);
                                    // If left dominates (true) we're editing a right cope to fit so callback triggers leftCopeDominates
                                    // to be set, but just signal the cope to adjust itself when this happens we're editing the wrong one.
                                    if (Cope.LastError == Cope.Error.EdgeOutsidePieceBounds)
                                        // Exception to no crossing profile bounds rule for this pattern
                                        Cope.LastError = Cope.Error.None;
                                    // Moves on to the next opposite edge, so each further
                                    // intersection is passed to OnDetectedHaunch as well.
                                    continue;
                                }
                            }
                            // Any other intersection is an error. The break leaves only the inner
                            // loop, so later edges of edgesA still run and can set the same error
                            // again.
                            Cope.LastError = Cope.Error.EdgeIntersectsOppositeCope;
                            break;
                        }
                    }
                }
            }
            // Inner profile checks run only when no error or warning is already set, so the first
            // problem found is the one reported.
            if (Cope.LastError == Cope.Error.None && Cope.LastWarning == Cope.Error.None && edgesA != null && editedProfile.EdgesIntersectAnyInnerProfile(edgesA))
            {
                Cope.LastWarning = Cope.Error.EdgeIntersectsInnerprofile;
            }
            if (Cope.LastError == Cope.Error.None && Cope.LastWarning == Cope.Error.None && edgesA != null
                 && editedProfile.IsAnyInnerProfileFullyOnSideOfEdges(Cope.CopeSideToProfileSide(editedProfile.FaceType, editedCopeSide), edgesA))
            {
                Cope.LastWarning = Cope.Error.RemovesInnerprofile;
            }

            if (Cope.LastError == Cope.Error.None)
            {
                /// added to resolve incorrect temporary origins being reported by the error reporting pathways
                /// for right hand copes which have lengths that are the same as applicable feature lengths (e.g cleats)
                int absoluteCopeOriginOffset = -1;
                int origin = -1;
                Loop2D loop;
                Loop2D otherLoop;
                // Both offsets start at -1, so the origin error fires when FindCopeEndsInProfile
                // leaves either unresolved.
                mCope.FindCopeEndsInProfile(mCopeSide, editedFace, out loop /*ignored*/, out absoluteCopeOriginOffset, out otherLoop /*ignored*/, out origin);

                if (absoluteCopeOriginOffset == -1 || origin == -1)
                    Cope.LastError = Cope.Error.UnableToDetermineCopeOrigin;
            }
        }

        internal void ResolveInternalPlateBevels()
        {
            FaceType[] ALLFACES = new FaceType[] { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear };

            /// First get up-to-date intersection datasets - we're looking for effects on faces other than the one
            /// actually edited and per-intersection we need to know what face generated it, so store them
            /// in a dictionary by face too.
            /// This is very similar to the mid-plate location code, but we'll keep it separate so it doesn't break in future
            Dictionary<FaceType, List<InternalPlateIntersection>> newBevelIntersections = new Dictionary<FaceType, List<InternalPlateIntersection>>();
            foreach (FaceType faceType in ALLFACES)
            {
                if (mProfileParameters.ContainsKey(faceType))
                {
                    // Only faces whose parameters bevel internal faces take part in this.
                    if (mProfileParameters[faceType].BevelsInternalFaces)
                    {
                        List<InternalPlateIntersection> dataSet = GatherInternalPlateIntersectionData(faceType, InternalPlateIntersection.TypeMask.Bevels);
                        newBevelIntersections[faceType] = dataSet;
                    }
                }
            }
            /// Now clear out the previously applied bevels to allow us to apply new ones on the
            /// internal faces of this edited cope.
            foreach (FaceType faceType in ALLFACES)
            {
                if (newBevelIntersections.ContainsKey(faceType))
                {
                    foreach (InternalPlateIntersection intersection in newBevelIntersections[faceType])
                    {
                        /// now resize this section based on the origin of this intersection with the internal
                        /// plate in question
                        if (intersection.NumFaceIntersectionsFound != 0)
                        {
                            // Only the plate's first face is used to find the parameters to clear,
                            // and the shared face is covered inside the call.
                            FaceType internalPlateFace = ProfileView.InternalFaceTypeToFaceType(intersection.InternalPlateDef.FaceTypes.First);
                            ClearIntersectionBevels(internalPlateFace, intersection);
                        }
                    }
                }
            }
            /// And set the new ones derived from the currently edited cope
            foreach (FaceType faceType in ALLFACES)
            {
                if (newBevelIntersections.ContainsKey(faceType))
                {
                    foreach (InternalPlateIntersection intersection in newBevelIntersections[faceType])
                    {
                        /// now resize this section based on the origin of this intersection with the internal
                        /// plate in question
                        if (intersection.NumFaceIntersectionsFound != 0)
                        {
                            FaceType internalPlateFace = ProfileView.InternalFaceTypeToFaceType(intersection.InternalPlateDef.FaceTypes.First);
                            // Plates whose face lies inside the section have their bevels mirrored
                            // through the plate depth before they are applied.
                            bool flipBevels = ProfileView.InternalFaceTypeIsInside(intersection.InternalPlateDef.FaceTypes.First);
                            ApplyEditedFaceInternalPlateBevelChanges(faceType, internalPlateFace, flipBevels, intersection);
                        }
                    }
                }
            }



        }

        private void ClearIntersectionBevels(FaceType internalPlateFace, InternalPlateIntersection postEditIntersection)
        {
            double plateDepth = postEditIntersection.PlateDepth;
            ProfileParameters internalPlateParams = mCope.GetParametersForFace(mCopeSide, internalPlateFace, CopeSpan.Full);
            ProfileParameters sharedPlateParams = null;
            if (mPieceView.IsSharedFace(internalPlateFace))
            {
                FaceType sharedPlatetFace = FaceTypeFunctions.GetSharedFaceType(internalPlateFace);
                sharedPlateParams = mCope.GetParametersForFace(mCopeSide, sharedPlatetFace, CopeSpan.Full);
            }

            if (internalPlateParams != null)
            {
                foreach (EdgeParameters edgeParams in internalPlateParams.EdgeParameters)
                {
                    // Only bevels made by plate intersections are reset; user-set bevels on the
                    // same edges are kept.
                    if (edgeParams.FirstBevel.IsGeneratedByInternalPlateIntersection)
                        edgeParams.FirstBevel = new Bevel2D();
                    if (edgeParams.SecondBevel.IsGeneratedByInternalPlateIntersection)
                        edgeParams.SecondBevel = new Bevel2D();
                }
            }
            if (sharedPlateParams != null)
            {
                foreach (EdgeParameters edgeParams in sharedPlateParams.EdgeParameters)
                {
                    if (edgeParams.FirstBevel.IsGeneratedByInternalPlateIntersection)
                        edgeParams.FirstBevel = new Bevel2D();
                    if (edgeParams.SecondBevel.IsGeneratedByInternalPlateIntersection)
                        edgeParams.SecondBevel = new Bevel2D();
                }
            }

        }


        private void ApplyEditedFaceInternalPlateBevelChanges(FaceType editedFaceType, FaceType internalPlateFace,
                                                             bool flipBevels, InternalPlateIntersection postEditIntersection)
        {
            double plateDepth = postEditIntersection.PlateDepth;
            ProfileParameters internalPlateParams = mCope.GetParametersForFace(mCopeSide, internalPlateFace, CopeSpan.Full);
            ProfileParameters sharedPlateParams = null;
            if (mPieceView.IsSharedFace(internalPlateFace))
            {
                FaceType sharedPlatetFace = FaceTypeFunctions.GetSharedFaceType(internalPlateFace);
                sharedPlateParams = mCope.GetParametersForFace(mCopeSide, sharedPlatetFace, CopeSpan.Full);
            }

            foreach (BevelToApply inBevel in postEditIntersection.Bevels)
            {
                BevelToApply actualBevel = inBevel.Clone();

                // setup some flips depending on the closure type - these don't apply if the intersection is alongside the profile outside
                if (flipBevels)
                {
                    actualBevel.FlipSides(plateDepth);                    
                }


                // Zero-angle bevels are ignored. The sign of the angle chooses the slot: zero or
                // positive goes to the first bevel, negative to the second.
                if (internalPlateParams != null && actualBevel.AngleDegrees != 0)
                {

                    int edgeIndex = actualBevel.EdgeIndex;
                    if (edgeIndex != -1)
                    {
                        // we don't  need to clone here 'cos they're one-off changes to the params but we need to for the shared plate setter
                        if (actualBevel.AngleDegrees >= 0)
                            internalPlateParams.EdgeParameters[edgeIndex].FirstBevel = new Bevel2D(actualBevel.AngleDegrees, actualBevel.Depth, true);
                        else
                            internalPlateParams.EdgeParameters[edgeIndex].SecondBevel = new Bevel2D(actualBevel.AngleDegrees, actualBevel.Depth, true);

                        if (sharedPlateParams != null)
                        {
                            // The shared face runs in the opposite edge order and on the opposite
                            // side of the plate. So the bevels are cloned, flipped through the
                            // plate depth, and swapped between first and second.
                            Bevel2D firstBevel = internalPlateParams.EdgeParameters[edgeIndex].FirstBevel.Clone();
                            Bevel2D secondBevel = internalPlateParams.EdgeParameters[edgeIndex].SecondBevel.Clone();
                            firstBevel.FlipSides(plateDepth);
                            secondBevel.FlipSides(plateDepth);

                            // Reverses the index: with 5 edges, edge 1 maps to edge 3.
                            int mirrorEdgeIndex = sharedPlateParams.EdgeParameters.Count - 1 - edgeIndex;
                            if (mirrorEdgeIndex != -1)
                            {
                                sharedPlateParams.EdgeParameters[mirrorEdgeIndex].SecondBevel = firstBevel;
                                sharedPlateParams.EdgeParameters[mirrorEdgeIndex].FirstBevel = secondBevel;
                            }
                        }

                    }
                }
            }



        }


        internal void ResolveInternalPlateOffsets(FaceType editedFace, CopeSide editedCopeSide)
        {
            // Apply the resizes caused by the intersections on any face. This CANNOT be factored out into a convenient static method that can
            // be done outside this class since the intersection data lists are owned by the plates, not the copes - so they're all bound to the original.
            if (mProfileParameters.ContainsKey(editedFace))
            {
                // Only the edited face's intersections drive origin changes, and only when this
                // cope has parameters for that face.
                foreach (InternalPlateIntersection intersection in GatherInternalPlateIntersectionData(editedFace, InternalPlateIntersection.TypeMask.Origins))
                {
                    /// now resize this section based on the origin of this intersection with the internal
                    /// plate in question, checking first that we've found at least one face intersection
                    if (intersection.NumFaceIntersectionsFound != 0)
                    {
                        FaceType plateFrontFace = ProfileView.InternalFaceTypeToFaceType(intersection.InternalPlateDef.FaceTypes.First);
                        FaceType plateRearFace = ProfileView.InternalFaceTypeToFaceType(intersection.InternalPlateDef.FaceTypes.Second);
                        // A plate with distinct front and rear faces has both origins adjusted
                        // from the same intersection.
                        if (plateRearFace != plateFrontFace)
                        {
                            ApplyEditedFaceInternalPlateOriginChanges(editedFace, plateFrontFace, intersection);
                            ApplyEditedFaceInternalPlateOriginChanges(editedFace, plateRearFace, intersection);
                        }
                        else
                        {
                            ApplyEditedFaceInternalPlateOriginChanges(editedFace, plateFrontFace, intersection);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// USe the edited cope's intersection with the spcified internal plate to adjust the origin of the specified internal plate
        /// such that the extents exclude the edited icope
        /// </summary>
        private void ApplyEditedFaceInternalPlateOriginChanges(FaceType editedFaceType, FaceType internalPlateFace, InternalPlateIntersection plateIntersection)
        {
            /// Basic method:
            /// New cope has to adjust the piece origins of any connected internal plate-face
            /// The general algorithm in the calling function determines whether either or both faces of
            /// the plate should be adjusted - do not adust the origin of a plate pulling a cope into it,
            /// but use this logic to determine the offset for those which do..
            /// Changing the PlateOrigin will do the resizing, we just have to get the proper
            /// coordinates, which will involve the plate logic because offset is -ve in internal plate space.
            /// Affects counterpart plate face too
            /// 
            /// A plate start terminated by a bridle is actually an intersection test to find the smallest
            /// start-fo-profle-to-start-of-cope intersection. That's all it takes to find out how any plate
            /// connected to the profile in question should resize.
            /// So find the first-encountered intersection and determine which, if any, face of the plate is
            /// to be adjusted
            /// look at other faces connected via internal plate socket

            double ofs = mCope.FaceOrigin(this.CopeSide, internalPlateFace);

            // On the left, the plate origin comes from the minimum X of the intersection; on the
            // right, from the maximum. For example, an IntersectMin.X of 120 with an xIntersect of
            // 20 gives an origin of 100.
            if (this.CopeSide == CopeSide.Left)
            {
                double xIntersect;
                if (GetIntersectionWithInternalPlateNoFaceOrigin(mCopeSide, internalPlateFace, editedFaceType, out xIntersect) == true)
                {
                    double newOrigin = plateIntersection.IntersectMin.X - xIntersect;
                    mCope.SetFaceOrigin(internalPlateFace, mCopeSide, newOrigin);
                }
            }
            else if (this.CopeSide == CopeSide.Right)
            {
                double xIntersect;
                if (GetIntersectionWithInternalPlateNoFaceOrigin(mCopeSide, internalPlateFace, editedFaceType, out xIntersect) == true)
                {
                    double newOrigin = plateIntersection.IntersectMax.X - xIntersect;
                    mCope.SetFaceOrigin(internalPlateFace, mCopeSide, newOrigin);

                }
            }
            else
            {
                throw new Exception("ApplyEditedFaceInternalPlateChanges - Invalid face side " + this.CopeSide.ToString());
            }
        }

        private bool GetIntersectionWithInternalPlateNoFaceOrigin(CopeSide copeSide, FaceType faceType, FaceType internalFaceType, out double xIntersect)
        {
            bool foundIt = false;
            // The start value lies at the far end for the side, but it is overwritten by each
            // plate that hits rather than reduced to a minimum or maximum, so the last matching
            // plate wins.
            xIntersect = copeSide == CopeSide.Left ? double.MaxValue : double.MinValue;
            foreach (InternalPlateDef def in this.PieceView.GetProfileView(faceType).InternalPlates)
            {
                FaceType frontFace = ProfileView.InternalFaceTypeToFaceType(def.FaceTypes.First);
                FaceType rearFace = ProfileView.InternalFaceTypeToFaceType(def.FaceTypes.Second);
                if (frontFace == internalFaceType || rearFace == internalFaceType)
                {
                    double saveOrigin = mCope.FaceOrigin(copeSide, faceType);
                    List<Edge2D> edges = mCope.GenerateAndStitchEdgesForFace(faceType, copeSide);
                    if (edges != null)
                    {
                        foreach (Edge2D edge in edges)
                        {
                            // The face origin is subtracted from every vertex, putting the edges
                            // in plate coordinates, where plates have no origin offset.
                            edge.StartVertex.Position = new Vector2(edge.StartVertex.Position.X - saveOrigin, edge.StartVertex.Position.Y);
                            edge.EndVertex.Position = new Vector2(edge.EndVertex.Position.X - saveOrigin, edge.EndVertex.Position.Y);
                        }

                        InternalPlateIntersection intersection = new InternalPlateIntersection(def);
                        intersection.GatherIntersections(mCopeSide, edges, InternalPlateIntersection.TypeMask.Origins);
                        if (intersection.NumFaceIntersectionsFound > 0)
                        {
                            foundIt = true;
                            // Since the internal plates do not know about bay origins we don't have to translate back into
                            // global piece data - Remember though, if we do, we'll introduce a floating-point tolerance issue
                            // instead of dealing purely with integer plate coords - not that it matters as we haven't done that
                            // yet :(
                            xIntersect = copeSide == CopeSide.Left ? intersection.IntersectMin.X : intersection.IntersectMax.X;
                        }
                    }
                }
            }

            return foundIt;

        }


        public List<InternalPlateIntersection> GatherInternalPlateIntersectionData(FaceType faceType, InternalPlateIntersection.TypeMask intersectionTypes)
        {
            List<InternalPlateIntersection> allIntersections = new List<InternalPlateIntersection>();
            ProfileView profile = this.PieceView.GetProfileView(faceType);
            List<Edge2D> edges = mCope.EdgesForFace(faceType, mCopeSide);
            // A face with no edges for this side or no profile view yields an empty list, not
            // null.
            if (edges != null && profile != null)
            {
                foreach (InternalPlateDef def in this.PieceView.GetProfileView(faceType).InternalPlates)
                {
                    InternalPlateIntersection intersection = new InternalPlateIntersection(def);
                    intersection.GatherIntersections(mCopeSide, edges, intersectionTypes );
                    allIntersections.Add(intersection);
                }
            }
            return allIntersections;
        }

        internal FaceType MirrorSharedFaceParameters(FaceType editedFaceType, CopeSide editedCopeSide)
        { 
            bool isShared = this.PieceView.IsSharedFace(editedFaceType);
            FaceType sharedFace = FaceType.Unknown;
            if ( isShared )
            {
                sharedFace = FaceTypeFunctions.GetSharedFaceType( editedFaceType );
            }

            // N.B. As of rev 3.9.6, support copes cutting through webs, so force the shared plate to
            // mirror all edited copes on the appropriate web. This avoids making the changes in RH half
            // of the ups window clip interactively to the web.
            if (mPattern.ProfilePatterns.ContainsKey(editedFaceType) && mPattern.ProfilePatterns[editedFaceType].CutsThroughToOtherSide)
            {
                // A cut-through pattern mirrors onto the opposite face of the same kind, even when
                // the face is not shared. The pattern must then define that face, or this throws.
                if (editedFaceType == FaceType.WebFront)
                    sharedFace = FaceType.WebRear;
                if (editedFaceType == FaceType.WebRear)
                    sharedFace = FaceType.WebFront;

                if (editedFaceType == FaceType.TopFlange)
                    sharedFace = FaceType.BotFlange;
                if (editedFaceType == FaceType.BotFlange)
                    sharedFace = FaceType.TopFlange;
                if (!this.ProfileParameters.ContainsKey(sharedFace))
                    throw new Exception("CopeParameters: Pattern " + Pattern.ID + " cuts through from " + editedFaceType.ToString() + " to " + sharedFace.ToString() +
                                        " but does not include " + sharedFace.ToString() + " in its parameters set.");
            }


            if (sharedFace != FaceType.Unknown)
            {
                if (this.ProfileParameters.ContainsKey(editedFaceType) && this.ProfileParameters.ContainsKey(sharedFace))
                {
                    ProfileParameters profileParamsA = this.ProfileParameters[editedFaceType];
                    ProfileParameters profileParamsB = this.ProfileParameters[sharedFace];
                    // Mirroring pairs edges one to one by index, so a count mismatch throws rather
                    // than mixing up edges.
                    if (profileParamsA.EdgeParameters.Count != profileParamsB.EdgeParameters.Count)
                        throw new Exception("MirrorSharedFaceParameters: Opposite face has different parameter count!");
                    if (profileParamsA != null && profileParamsB != null)
                    {
                        {
                            // The edge geometry is in bay-space dims, so let's just use the largest dims in the bay to set-up the datum origin.
                            Vector3 sectionDims = new Vector3(PieceView.OriginalPiece.Section.Depth, PieceView.OriginalPiece.Section.Width, PieceView.PieceLength);
                            // Web faces use the length and depth; flanges use the length and
                            // width. Depth is the plate thickness used to mirror through the
                            // plate.
                            Vector2 dims = editedFaceType == FaceType.WebFront || editedFaceType == FaceType.WebRear ?
                                                            /*   web faces         */ new Vector2(sectionDims.Z, sectionDims.X) :
                                                            /*   flange faces      */ new Vector2(sectionDims.Z, sectionDims.Y);
                            double depth = editedFaceType == FaceType.WebFront || editedFaceType == FaceType.WebRear ?
                                                            /*   web faces         */ PieceView.OriginalPiece.Section.WebThickness :
                                                            /*   flange faces      */ PieceView.OriginalPiece.Section.FlangeThickness;

                            // Generate & set the new shared face parameters one edge at a time - could do it in one line really, but this gives more control later probably.
                            for (int i = 0; i < profileParamsB.EdgeParameters.Count; i++)
                            {
                                EdgeParameters editedEdge;
                                // For best results we employ the convention that in right-Left-Right mode the left projected view also exists in bikon form -
                                // If the edited face is the RH one of the two, turn it around since it's drawn in a different order on the piece
                                // Since we now require the convention: LH/RH => the piece form is LH/RH left-to-right, we always mirror right copes to the left,
                                // and right copes are always defined on the right side and mirrored back.
                                if (Cope.LeftRightSides.Contains(editedCopeSide))
                                    editedEdge = profileParamsA.EdgeParameters[profileParamsB.EdgeParameters.Count - 1 - i];
                                else
                                    editedEdge = profileParamsA.EdgeParameters[i];

                                bool isSharedFace = isShared;
                                EdgeParameters newEdgeA = editedEdge.GenerateMirroredSharedFaceCopy(editedCopeSide, isSharedFace, depth);
                                profileParamsB.SetEdgeParameter(i, newEdgeA);

                            }
                        }
                    }
                }
            }
            // Returns Unknown when nothing was mirrored.
            return sharedFace;          
        }

    }
}

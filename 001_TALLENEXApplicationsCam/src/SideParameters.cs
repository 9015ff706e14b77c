/*
 * Keeps the cope parameter sets that belong to one side of a parent cope, together with per-face
 * origin offsets and the stitched edges generated for each face. GetOrderedParametersForFace turns
 * the sets into an ordered list of one face's profile parameters by span.
 * ReInsertNonePatternsBetweenMidCopes uses that list on top and bottom sides to rebuild the
 * none-cut gap entries between copes. GetBounds measures the generated part edges of the stored
 * sets, and Clone rebuilds the whole state under a new parent cope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{
    internal class SideParameters
    {
        private Cope mParentCope;
        private CopeSide mCopeSide;
        internal Dictionary<FaceType, double> mFaceOrigins = new Dictionary<FaceType, double>(); // Face offsets are distance along originalprofile edge - not actual distance along edge
        private List<CopeParameters> mCopeParameters = new List<CopeParameters>();
        /// <summary>
        /// Filled by SetGeneratedStitchedEdges; while it is empty, GetBounds reports no bounds even
        /// if profile parameters have part edges.
        /// </summary>
        private Dictionary<FaceType, List<Edge2D>> mGeneratedStitchedEdges = new Dictionary<FaceType, List<Edge2D>>();

        private SideParameters()
        {
        }

        public SideParameters(Cope parentCope, CopeSide copeSide)
        {
            mParentCope = parentCope;
            mCopeSide = copeSide;

            // Each of the four faces starts at origin 0, and Clone relies on this when it reads
            // mFaceOrigins by face.
            FaceType[] faceTypes = new FaceType[] {FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear};

            foreach (FaceType face in faceTypes)
            {
                mFaceOrigins.Add(face, 0);
            }
        }

        internal int NumCopeParameters
        {
            get { return mCopeParameters.Count; }
        }

        internal List<CopeParameters> CopeParameters
        {
            get { return mCopeParameters; }
        }

        internal CopeSide CopeSide
        {
            get { return mCopeSide; }
        }		

        internal Dictionary<FaceType, List<Edge2D>> GeneratedStitchedEdges
		{
			get { return mGeneratedStitchedEdges; }
		}

        public SideParameters Clone(Cope newParentCope, CopeSide copeSide)
        {
            FaceType[] faceTypes = new FaceType[] { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear };

            // The new instance already has zero origins for all four faces; the loop below
            // overwrites them with this instance's values.
            SideParameters clone = new SideParameters(newParentCope, copeSide);

            foreach (FaceType face in faceTypes)
            {
                clone.mFaceOrigins[face] = mFaceOrigins[face];
            }

            foreach (CopeParameters copeParameters in mCopeParameters)
            {
                // Each parameter set is cloned against the new parent rather than shared.
                CopeParameters clonedCopeParameters = copeParameters.Clone(newParentCope);

                clone.mCopeParameters.Add(clonedCopeParameters);
            }
            
            foreach (FaceType face in faceTypes)
			{
                // Stitched edges come from the side that the current parent cope returns for
                // copeSide; faces with no entry or a null list get none in the clone, and each
                // copied edge is cloned.
                if (mParentCope.GetSideParameters(copeSide).GeneratedStitchedEdges.ContainsKey(face))
				{
                    List<Edge2D> edges = mParentCope.GetSideParameters(copeSide).GeneratedStitchedEdges[face];

                    if (edges != null)
					{
                        List<Edge2D> clonedEdges = new List<Edge2D>();
                        foreach (Edge2D edge in edges)
						{
                            clonedEdges.Add(edge.Clone());
						}

                        clone.SetGeneratedStitchedEdges(face, clonedEdges);
					}
				}
			}

            return clone;
        }

		internal void SetGeneratedStitchedEdges(FaceType faceType, List<Edge2D> edges)
		{
			// Replaces any list already stored for the face; the list object itself is stored by
			// reference.
			mGeneratedStitchedEdges[faceType] = edges;
		}

        internal List<ProfileParameters> GetOrderedParametersForFace(FaceType faceType)
        {
            List<ProfileParameters> orderedParams = new List<ProfileParameters>();

            foreach (CopeParameters copeParameters in mCopeParameters)
            {
                if (copeParameters.ProfileParameters.ContainsKey(faceType))
                {
                    ProfileParameters faceParameters = copeParameters.ProfileParameters[faceType];

                    // Span decides placement: Full is accepted only as the first entry, Top goes
                    // to the front and Bot to the back while fewer than two entries exist, and Mid
                    // is appended without limit; breaking these limits throws.
                    switch (faceParameters.Pattern.Span)
                    {
                        case CopeSpan.Full:
                            {
                                if (orderedParams.Count == 0)
                                {
                                    orderedParams.Add(faceParameters);
                                }
                                else
                                {
                                    throw new Exception("SideParameters - Adding full span when count > 0");
                                }
                                break;
                            }

                        case CopeSpan.Top:
                            {
                                if (orderedParams.Count < 2)
                                {
                                    orderedParams.Insert(0, faceParameters);
                                }
                                else
                                {
                                    throw new Exception("SideParameters - Adding top span when count >= 2");
                                }

                                break;
                            }

                        case CopeSpan.Bot:
                            {
                                if (orderedParams.Count < 2)
                                {
                                    orderedParams.Add(faceParameters);
                                }
                                else
                                {
                                    throw new Exception("SideParameters - Adding bot span when count >= 2");
                                }

                                break;
                            }

                        case CopeSpan.Mid:
                            {
                                orderedParams.Add(faceParameters);
                                break;
                            }


                    }

                    
                }
            }

            // On top and bottom sides, judged by the first entry's side, the list is re-sorted by
            // mid origin X with none-cut patterns ahead of the others at equal X, since descending
            // order puts true before false.
            if (orderedParams.Count > 0 && Cope.TopBotSides.Contains(orderedParams[0].CopeSide))
            {
                orderedParams = orderedParams.OrderBy(x => x.CopeParameters.MidOrigin.X).ThenByDescending(x => x.CopeParameters.Pattern.IsNoneCutPattern()).ToList();
            }

            return orderedParams;
        }

        internal void ReInsertNonePatternsBetweenMidCopes()
        {
            if (Cope.TopBotSides.Contains(mCopeSide))
            {
                // Selection membership is checked before the none-cut entries are removed, so a
                // lost selection can be restored afterwards.
                bool copeSelected = mCopeParameters.Contains(mParentCope.SelectedParameters);

                mCopeParameters.RemoveAll(x => x.Pattern.IsNoneCutPattern());

                bool removedCopeSelected = copeSelected && !mCopeParameters.Contains(mParentCope.SelectedParameters);
                Dictionary<FaceType, List<ProfileParameters>> faceParamPairs = new Dictionary<FaceType, List<ProfileParameters>>();

                // The ordered lists for all faces are built before any insertion, so the none-cut
                // entries added below never feed into them.
                foreach (FaceType faceType in Cope.AllFaces)
                {
                    faceParamPairs[faceType] = GetOrderedParametersForFace(faceType);
                }

                foreach (FaceType faceType in Cope.AllFaces)
                {
                    //Insert a pattern set using a none cut + default cope params between every cope

                    List<ProfileParameters> parameters = faceParamPairs[faceType];

                    Vector2 pos = new Vector2(0, 0);

                    // One Mid none-cut pattern per face is shared by every gap entry inserted for
                    // that face.
                    CopePattern noneCutPattern = CopeLibrary.Impl.GetNoneCutPatternFor(faceType, CopeSpan.Mid);

                    foreach (ProfileParameters parameter in parameters)
                    {
                        mCopeParameters.Add(new CopeParameters(mParentCope, noneCutPattern, mCopeSide, pos, null, -1));

                        // The next gap starts where this cope ends: copes at X 100 with delta 50
                        // and at X 300 with delta 20 give gaps at 0, 150 and 320, and each gap
                        // after the first takes its Y from the previous cope's mid origin.
                        pos = parameter.CopeParameters.MidOrigin;
                        pos.X += parameter.DeltaSumAllEdges.X;
                    }

                    // A final gap follows the last cope, so a face with no copes still gets one
                    // gap at the origin.
                    mCopeParameters.Add(new CopeParameters(mParentCope, noneCutPattern, mCopeSide, pos, null, -1));
                }

                if (removedCopeSelected)
                {
                    // When the selected set was a removed none-cut, selection moves to the first
                    // list entry while keeping the current side, face and span. That entry is the
                    // first surviving cope if any remain, otherwise the first inserted gap.
                    mParentCope.SetSelection(mParentCope.SelectedSide, mParentCope.SelectedFace, mParentCope.SelectedSpan, mCopeParameters.First().UID);
                }
            }

        }

        internal bool GetBounds(FaceType face, out Vector2[] bounds, bool ignoreNonePatternCopes = true)
        {
            bool anyEdges = false;
            // Bounds are the min corner then the max corner, seeded inverted so an empty result
            // can be recognised; the return value tells whether any edge was found.
            bounds = new Vector2[] {new Vector2(Double.MaxValue, Double.MaxValue), new Vector2(Double.MinValue, Double.MinValue)};

            if (mGeneratedStitchedEdges != null && mGeneratedStitchedEdges.Count > 0)
            {
                foreach (CopeParameters cope in mCopeParameters)
                {
                    ProfileParameters profileParameters = cope.ProfileParameters.ContainsKey(face) ? cope.ProfileParameters[face] : null;

                    if (profileParameters != null && profileParameters.GeneratedPartEdges != null)
                    {
                        // By default none-cut gap copes are left out, so only real cuts
                        // contribute.
                        if (ignoreNonePatternCopes == false || cope.Pattern.IsNoneCutPattern() == false)
                        {
                            foreach (Edge2D edge in profileParameters.GeneratedPartEdges)
                            {
                                Vector2[] edgeBounds = edge.GetBounds();

                                if (anyEdges == false)
                                {
                                    // The first edge's bounds seed the result and later edges
                                    // widen it, e.g. (0,0)-(10,5) and (-2,1)-(8,9) give
                                    // (-2,0)-(10,9).
                                    bounds = edgeBounds;
                                    anyEdges = true;
                                }
                                else
                                {
                                    bounds[0].X = Math.Min(bounds[0].X, edgeBounds[0].X);
                                    bounds[0].Y = Math.Min(bounds[0].Y, edgeBounds[0].Y);
                                    bounds[1].X = Math.Max(bounds[1].X, edgeBounds[1].X);
                                    bounds[1].Y = Math.Max(bounds[1].Y, edgeBounds[1].Y);
                                }
                            }
                        }
                    }
                }
            }

            return anyEdges;
        }
    }
}

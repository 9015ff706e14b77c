/*
 * Matches an ordered list of edge patterns for one face and span against a list of 2D edges and
 * builds ProfileParameters from the result. Match walks patterns and edges in step: forwards from
 * the first edge for Full, Top and Mid spans, and backwards from the last edge for Bot. Each
 * EdgePattern is asked to match its edge. An optional pattern that finds no edge gets default
 * parameters and a generated edge, chained onto the previous edge's end point and returned in
 * missingOptionalEdges. On success the collected parameters are added in edge order to a new
 * ProfileParameters; otherwise null is returned.
 */
using System;
using System.Collections.Generic;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Geometry;
using System.Linq;

namespace TALLENEX.Applications.Cam
{
    public class ProfilePattern
    {
        private FaceType mFaceType;
        private CopeSpan mSpan;
        private List<EdgePattern> mEdgePatterns;
        private bool mCutsThroughToOtherSide;

        /// <summary>
        /// The list is stored as given and returned by EdgePatterns, so later changes to it alter
        /// what Match compares against.
        /// </summary>
        public ProfilePattern(FaceType faceType, CopeSpan span, bool cutsThroughToOtherSide, List<EdgePattern> edgePatterns)
        {
            mFaceType = faceType;
            mSpan = span;
            mEdgePatterns = edgePatterns;
            mCutsThroughToOtherSide = cutsThroughToOtherSide;
        }

        /// <summary>
        /// Wraps the single pattern in a new list; the third argument is stored as
        /// CutsThroughToOtherSide.
        /// </summary>
        public ProfilePattern(FaceType faceType, CopeSpan span, bool mirrorsOppositeFace, EdgePattern edgePattern)
        {
            mFaceType = faceType;
            mSpan = span;
            mEdgePatterns = new List<EdgePattern>();
            mEdgePatterns.Add(edgePattern);
            mCutsThroughToOtherSide = mirrorsOppositeFace;
        }

        public FaceType FaceType
        {
            get { return mFaceType; }
        }

        public CopeSpan Span
        {
            get { return mSpan; }
        }

        public List<EdgePattern> EdgePatterns
        {
            get { return mEdgePatterns; }
        }

        public bool CutsThroughToOtherSide
        {
            get { return mCutsThroughToOtherSide; }
        }

        //if missingOptionalEdges and matchedEdges are populated it is because the topSide pattern (top/bot) is matching the bot section which has its edges
        //the other way arounf i.e. from right to left instead of left to right.
        public ProfileParameters Match(ProfileSide profileSide, List<Edge2D> edges, CopeParameters buildCopeParams, out Dictionary<int, Edge2D> missingOptionalEdges, out List<Edge2D> matchedEdges)
        {
            // Stays null when edges is empty, too few edges are given, a required pattern fails,
            // or the Full span count check fails.
            ProfileParameters parameters = null;
            missingOptionalEdges = new Dictionary<int, Edge2D>();
            matchedEdges = new List<Edge2D>();

            if (edges.Count > 0)
            {
                bool match = false;
                List<EdgeParameters> profileEdgesParameters = new List<EdgeParameters>();
                
                bool expectedEdgesAvailable = false;
                // Only required patterns set the minimum edge count, because optional patterns may
                // end up with no edge.
                int nonOptionalEdgesCount = mEdgePatterns.Count(d => d.Optional == false);

                //forward
                int startIndex = 0;
                int patStartIndex = 0;
                int patLimit = mEdgePatterns.Count;
                int patInc = 1;

                // Spans other than these four leave expectedEdgesAvailable false, so match stays
                // false and null is returned.
                if (mSpan == CopeSpan.Full || mSpan == CopeSpan.Top || mSpan == CopeSpan.Mid)
                {
                    expectedEdgesAvailable = (edges.Count >= nonOptionalEdgesCount);
                }
                else if (mSpan == CopeSpan.Bot)
                {
                    expectedEdgesAvailable = (edges.Count >= nonOptionalEdgesCount);
                    // Bot starts at the last edge and the last pattern and steps down; a patLimit
                    // of -1 stops the loop after pattern 0.
                    startIndex = edges.Count - 1;
                    patStartIndex = mEdgePatterns.Count - 1;
                    patInc = -1;
                    patLimit = -1;
                }
                            
                // The face's profile size is passed to GenerateEdge when building edges for
                // missing optional patterns.
                Vector2 size = buildCopeParams.PieceView.GetProfileView(mFaceType).ProfileSize;
                // The chain point starts at the first walked edge's start going forwards, or its end
                // going backwards, so generated optional edges join onto that vertex.
                Vector2 prevEdgeEndPoint = patInc > 0 ? edges[0].StartVertex.Position : edges[edges.Count - 1].EndVertex.Position;

                int index = startIndex;
                int patIndex = patStartIndex;

                if (expectedEdgesAvailable)
                {
                    match = true;

                    for (; patIndex != patLimit; index += patInc, patIndex += patInc)
                    {
                        Edge2D edge = null;
                        EdgeParameters edgeParameters = null;
                        EdgePattern pattern = mEdgePatterns[patIndex];

                        // When patterns outlast the edges, edge stays null, so the pattern must be
                        // optional or the match fails.
                        if (index < edges.Count && index > -1)
                        {
                            edge = edges[index];
                            edgeParameters = pattern.Match(profileSide, edge);
                        }

                        if (edgeParameters != null)
                        {
                            matchedEdges.Add(edge);
                            profileEdgesParameters.Add(edgeParameters);
                        }
                        else
                        {
                            if (pattern.Optional == true)
                            {
                                EdgeParameters optionalParam = null;

                                // The arc default takes its direction and angles from the
                                // pattern's RangeStart limit; the line default uses a zero vector.
                                if (pattern.EdgeType == typeof(ArcEdge2D))
                                {
                                    ArcEdgeLimit arcLimit = pattern.RangeStart as ArcEdgeLimit;
                                    optionalParam = new ArcEdgeParameters(pattern, arcLimit.Direction, arcLimit.StartAngle, arcLimit.EndAngle, 0);
                                }
                                else
                                {
                                    optionalParam = new LineEdgeParameters(pattern, Vector2.Zero);
                                }

                                // Right-side profiles get the X-flipped defaults, mirroring the
                                // left-side ones.
                                if (profileSide == ProfileSide.Right)
                                {
                                    optionalParam = optionalParam.GenerateXFlippedCopy();
                                }

                                profileEdgesParameters.Add(optionalParam);

                                if (patInc > 0)
                                {
                                    Edge2D optEdge = optionalParam.GenerateEdge(prevEdgeEndPoint, size, true);
                                    prevEdgeEndPoint = optEdge.EndVertex.Position;
                                    // The key is the generated edge's position in the combined
                                    // list of real and generated edges. For example, with edges A,
                                    // B, if P0 matches A and optional P1 fails on B, the key is
                                    // 1+0=1, which places the generated edge between A and B.
                                    missingOptionalEdges.Add(index + missingOptionalEdges.Count, optEdge);
                                }
                                else
                                {
                                    //not sure i like this - its just because it feels odd to me doing the reverse match with missingoptional edges not being zero indexed
                                    Dictionary<int, Edge2D> d = new Dictionary<int, Edge2D>();
                                    foreach (var pair in missingOptionalEdges)
                                    {
                                        d.Add(pair.Key + 1, pair.Value);
                                    }
                                    missingOptionalEdges = d;

                                    Edge2D optEdge = optionalParam.GenerateEdge(prevEdgeEndPoint, size, true);
                                    prevEdgeEndPoint = optEdge.EndVertex.Position;
                                    // For example, with edges A, B and Bot patterns P0, P1 and
                                    // optional P2 failing on B at index 1, the key is 2, which
                                    // places the generated edge after B.
                                    missingOptionalEdges.Add(index + 1, optEdge);
                                }

                                // The loop's increment cancels this step, so the next pattern is
                                // tried against the same edge.
                                index -= patInc;//step back an index so we can try and match the last edgepattern with an edge the next time round
                            }
                            else //no match - exit
                            {
                                // A required pattern with no matching edge rejects the whole
                                // profile.
                                match = false;
                                break;
                            }                            
                        }

                        // Only a matched edge moves the chain point; the generated
                        // optional edge has already moved it.
                        if (edge != null && edgeParameters != null)
                        {
                            // Backwards the chain point becomes the start vertex, since the next
                            // edge visited precedes this one.
                            prevEdgeEndPoint = (patInc > 0) ? edge.EndVertex.Position : edge.StartVertex.Position;
                        }
                    }
                }

                //if we specified a default span param we ignore this comparison as its possible we will be matching to greater number of bevel profiles on that side
                if (match && mSpan == CopeSpan.Full)
                {
                    // Full must consume every edge: the parameter count must equal the real edges
                    // plus the generated ones, so extra unmatched edges fail. Other spans may
                    // leave edges unconsumed.
                    match = (profileEdgesParameters != null) && (profileEdgesParameters.Count == (edges.Count + missingOptionalEdges.Count));
                }

                if ((match) && (profileEdgesParameters != null) && (profileEdgesParameters.Count > 0))
                {
                    // The backward walk gathered parameters from last to first; reversing restores
                    // edge order.
                    if (patInc == -1) profileEdgesParameters.Reverse();

                    parameters = new ProfileParameters(mFaceType, buildCopeParams);

                    foreach (EdgeParameters edgeParams in profileEdgesParameters)
                    {
                        parameters.AddEdgeParameter(edgeParams);
                    }
                }
            }

            return parameters;
        }
    }
}

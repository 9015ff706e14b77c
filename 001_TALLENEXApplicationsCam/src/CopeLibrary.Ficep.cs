/*
 * Builds cope pattern definitions for the shared CopeLibrary: square corner notches at full and
 * partial depth, two G1F33 rounded bullnose patterns that differ in profile set and flange trims,
 * and a bevelled mitre. Every builder assigns a new CopePattern to the shared mBuildCopePattern
 * field and then, in order, adds profile patterns, adds edge components as "name=wfN.field"
 * expressions, maps user variables with defaults, and attaches delegates. The G1F33 and mitre
 * builders then hand the finished pattern to AddPattern. For G1F33, the Match delegate accepts a
 * cope only if its lead-in and lead-out lines are tangent to the arc, and the Bounds delegate
 * limits each variable. The Set delegate turns the four variables (two widths, the arc origin and
 * the radius) into arc angles, straight widths and heights. The Get delegate reads those
 * components back into the variables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Shared.Geometry;






namespace TALLENEX.Applications.Cam
{
    public partial class CopeLibrary
    {
        /// <summary>
        /// Builds eight square notch patterns on mProfilesM. The first four are full depth: each
        /// copes one axis, trims the opposite face with a vertical-down line and adds two
        /// cut-through profiles. The last four are partial depth: each copes a flange and a web
        /// face together and carries two sets of edge components. Every block reassigns
        /// mBuildCopePattern, so a block's setup must be complete before the next "new CopePattern"
        /// replaces the field.
        /// </summary>
        private void Build_SquareNotch_M()
        {
            // Notch: Square Bullnose Bot Flange Top:
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeTop_Full_M, CutTypeFlags.CornerNotchSquareFullDepth,
                mProfilesM, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);

                // Bottom Edge Trim (use line as reference against plate):
                mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, false,
                    mEdgeLineVerticalDown));
                mBuildCopePattern.AddProfilePattern(mNotchSquareBFTopProfileCutThrough);
                mBuildCopePattern.AddProfilePattern(mNotchSquareTFBotProfileCutThrough);

                // Notch:
                mBuildCopePattern.AddEdgeComponents(mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius);

                // Variable Mapping:
                AddSquareNotch(0, mNotchSquareBFTopComponents);

            // Notch: Square Bullnose Bot Flange Bot:
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeBot_Full_M, CutTypeFlags.CornerNotchSquareFullDepth,
                mProfilesM, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);

                // Bottom Edge Trim (use line as reference against plate):
                mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, false, mEdgeLineVerticalDown));
                // This block mirrors the one above for the rear web face: the trim moves to
                // WebRear, and the cut-through pair becomes BFBot and TFTop.
                mBuildCopePattern.AddProfilePattern(mNotchSquareBFBotProfileCutThrough);
                mBuildCopePattern.AddProfilePattern(mNotchSquareTFTopProfileCutThrough);

                // Notch:
                mBuildCopePattern.AddEdgeComponents(mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius);

                // Variable Mapping:
                AddSquareNotch(0, mNotchSquareBFBotComponents);

            // Notch: Square Bullnose Web Front Top:
            mBuildCopePattern = new CopePattern(IDNotchSquareWebFrontTop_Full_M, CutTypeFlags.CornerNotchSquareFullDepth,
                mProfilesM, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);

                // Bottom Edge Trim (use line as reference against plate):
                mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
                // The web coping axis moves the trim onto TopFlange, and the cut-through pair is
                // taken from the web front top and web rear bottom profiles.
                mBuildCopePattern.AddProfilePattern(mNotchSquareWFTopProfileCutThrough);
                mBuildCopePattern.AddProfilePattern(mNotchSquareWRBotProfileCutThrough);

                // Notch:
                mBuildCopePattern.AddEdgeComponents(mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius);

                // Variable Mapping:
                AddSquareNotch(0, mNotchSquareWFTopComponents);

            // Notch: Square Bullnose Web Front Bot:
            mBuildCopePattern = new CopePattern(IDNotchSquareWebFrontBot_Full_M, CutTypeFlags.CornerNotchSquareFullDepth,
                mProfilesM, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);

                // Bottom Edge Trim (use line as reference against plate):
                mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
                // This block mirrors the web front top case, with the trim on BotFlange and the
                // WFBot and WRTop cut-through profiles.
                mBuildCopePattern.AddProfilePattern(mNotchSquareWFBotProfileCutThrough);
                mBuildCopePattern.AddProfilePattern(mNotchSquareWRTopProfileCutThrough);

                // Notch:
                mBuildCopePattern.AddEdgeComponents(mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius);

                // Variable Mapping:
                AddSquareNotch(0, mNotchSquareWFBotComponents);

            // Notch: Square Bullnose Bot Flange Top - Partial Depth (WF Bot Only):
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeTop_Partial_M, CutTypeFlags.CornerNotchSquarePartialDepth,
                mProfilesM, mSidesLeftRight, mCopingAxisBotFlangeAndWebFront, CopePattern.Flags.None);

                // Profile Edges:
                mBuildCopePattern.AddProfilePattern(mNotchSquareBFTopProfile);
                // In the partial-depth case the notch is cut on two faces at once, so two plain
                // (not cut-through) profiles are added: one flange profile and one web profile.
                mBuildCopePattern.AddProfilePattern(mNotchSquareWFBotProfile);

                // Edge Components:
                mBuildCopePattern.AddEdgeComponents(mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius);
                // The second component set comes from the depth-axis components.
                // AddSquareNotchPartialDepth below receives the two sets in the same order they
                // are added here.
                mBuildCopePattern.AddEdgeComponents(mDepthAxisNotchSquareWFBotComponents.Width,
                        mDepthAxisNotchSquareWFBotComponents.Height, mDepthAxisNotchSquareWFBotComponents.Radius);

                // Variable Mapping:
                AddSquareNotchPartialDepth(0, mNotchSquareBFTopComponents, mDepthAxisNotchSquareWFBotComponents);

            // Notch: Square Bullnose Bot Flange Bot - Partial Depth (WF Top Only):
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeBot_Partial_M, CutTypeFlags.CornerNotchSquarePartialDepth,
                mProfilesM, mSidesLeftRight, mCopingAxisBotFlangeAndWebRear, CopePattern.Flags.None);

                // Profile Edges:
                mBuildCopePattern.AddProfilePattern(mNotchSquareBFBotProfile);
                // This block pairs the bottom flange bottom profile with the web rear top profile,
                // matching the BotFlangeAndWebRear coping axis given to the constructor.
                mBuildCopePattern.AddProfilePattern(mNotchSquareWRTopProfile);

                // Edge Components:
                mBuildCopePattern.AddEdgeComponents(mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius);
                mBuildCopePattern.AddEdgeComponents(mDepthAxisNotchSquareWRTopComponents.Width,
                        mDepthAxisNotchSquareWRTopComponents.Height, mDepthAxisNotchSquareWRTopComponents.Radius);

                // Variable Mapping:
                AddSquareNotchPartialDepth(0, mNotchSquareBFBotComponents, mDepthAxisNotchSquareWRTopComponents);

            // Notch: Square Bullnose Top Flange Top - Partial Depth (WF Rear Only):
            mBuildCopePattern = new CopePattern(IDNotchSquareTopFlangeTop_Partial_M, CutTypeFlags.CornerNotchSquarePartialDepth,
                mProfilesM, mSidesLeftRight, mCopingAxisTopFlangeAndWebRear, CopePattern.Flags.None);

                // Profile Edges:
                mBuildCopePattern.AddProfilePattern(mNotchSquareTFTopProfile);
                // For the top flange top case, the web partner is the web rear bottom profile,
                // with its depth-axis components from mDepthAxisNotchSquareWRBotComponents.
                mBuildCopePattern.AddProfilePattern(mNotchSquareWRBotProfile);

                // Edge Components:
                mBuildCopePattern.AddEdgeComponents(mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius);
                mBuildCopePattern.AddEdgeComponents(mDepthAxisNotchSquareWRBotComponents.Width,
                        mDepthAxisNotchSquareWRBotComponents.Height, mDepthAxisNotchSquareWRBotComponents.Radius);

                // Variable Mapping:
                AddSquareNotchPartialDepth(0, mNotchSquareTFTopComponents, mDepthAxisNotchSquareWRBotComponents);

            // Notch: Square Bullnose Top Flange Bot - Partial Depth (WF Front Only):
            mBuildCopePattern = new CopePattern(IDNotchSquareTopFlangeBot_Partial_M, CutTypeFlags.CornerNotchSquarePartialDepth,
                mProfilesM, mSidesLeftRight, mCopingAxisTopFlangeAndWebFront, CopePattern.Flags.None);

                // Profile Edges:
                mBuildCopePattern.AddProfilePattern(mNotchSquareTFBotProfile);
                // The top flange bottom notch pairs with the web front top profile, matching the
                // TopFlangeAndWebFront coping axis.
                mBuildCopePattern.AddProfilePattern(mNotchSquareWFTopProfile);

                // Edge Components:
                mBuildCopePattern.AddEdgeComponents(mNotchSquareTFBotComponents.Width, mNotchSquareTFBotComponents.Height, mNotchSquareTFBotComponents.Radius);
                mBuildCopePattern.AddEdgeComponents(mDepthAxisNotchSquareWFTopComponents.Width,
                        mDepthAxisNotchSquareWFTopComponents.Height, mDepthAxisNotchSquareWFTopComponents.Radius);

                // Variable Mapping:
                AddSquareNotchPartialDepth(0, mNotchSquareTFBotComponents, mDepthAxisNotchSquareWFTopComponents);
        }

        /// <summary>
        /// Identifier of the G1F33 pattern built on the mProfilesB profile set; it is passed as the
        /// first CopePattern argument in Build_Ficep_G1F33.
        /// </summary>
        public static string IDFicepG1F33_B
        {
            get { return "G1F33_B"; }
        }

        // Ficep G1F33 Inelco-Unimec
        public static string IDFicepG1F33_IU
        {
            // Identifier of the G1F33 variant built on mProfilesIU, which also trims both flanges.
            get { return "G1F33_IU"; }
        }

        /// <summary>
        /// Builds this library's patterns; the only step is Build_Ficep_G1F33, which creates and
        /// registers both G1F33 variants.
        /// </summary>
        private void BuildFicepLibrary()
        {
            Build_Ficep_G1F33();
        }

        /// <summary>
        /// Builds two rounded bullnose patterns with identical components, variable mappings and
        /// delegates. They differ only in profile set (mProfilesB versus mProfilesIU) and in the IU
        /// variant's extra vertical line profiles on both flanges. Local arrays hold the component
        /// names each variable drives, plus init and deIni expression lists. Those lists are handed
        /// to AddEdgeComponents and MapVariable for both patterns.
        /// </summary>
        private void Build_Ficep_G1F33()
        {
            // The edge order is skew line, arc, skew line. The expressions below read arc fields
            // (arcAngleS, radius, boundsArcCentreY) from wf1 and straight-edge bounds from wf0 and
            // wf2, matching the positions in this list.
            List<EdgePattern> curvedProfileEdges = new List<EdgePattern>() { mEdgeLineSkewLeft,
                        mArcEdgeLHalfOppositeQuadrantsACW, mEdgeLineSkewRight };
            // Both web profiles, and both patterns built below, are given this same edge list
            // instance and these same ProfilePattern instances.
            ProfilePattern profileWebFront = new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, curvedProfileEdges);
            ProfilePattern profileWebRear = new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, curvedProfileEdges);
            string[] componentsArcRadius = new string[] { BullNoseComponentArcRadius };
            string[] componentsArcTopSideZeroAngle = new string[] { BullNoseComponentTopWidth, BullNoseComponentArcRadius };
            // These init expressions bind sideOrigin, topStartX and topEndY to the first edge's
            // bounds. The matching deIni array lists the same three names.
            string[] initTopSideZeroAngle = new string[] { "sideOrigin=wf0.BoundsSideOrigin", "topStartX=wf0.boundsEdgeStartX",
                        "topEndY=wf0.boundsEdgeStartY" };

            string[] deIniTopSideZeroAngle = new string[] { "sideOrigin", "topStartX", "topEndY" };
            string[] componentsArcBotSideNinetyAngle = new string[] { BullNoseComponentBotWidth, BullNoseComponentArcRadius };
            // The bottom init binds only botEndX and botStartY from the third edge. Its deIni list
            // also names sideOrigin, which is bound in initTopSideZeroAngle.
            string[] initBotSideNinetyAngle = new string[] { "botEndX=wf2.boundsEdgeEndX", "botStartY=wf2.boundsEdgeEndY" };
            string[] deIniBotSideNinetyAngle = new string[] { "sideOrigin", "botEndX", "botStartY" };
            string[] componentArcCentreY = new string[] { BullNoseComponentCentreY };
            // The arc centre init reads the arc's bounds centre Y and also the third edge's end Y.
            // These are the two names released by deintArcCentreY.
            string[] initArcCentreY = new string[] { "arcCentreY=wf1.boundsArcCentreY", "botEndY=wf2.boundsEdgeEndY" };
            string[] deintArcCentreY = new string[] { "arcCentreY", "botEndY" };
            // The width default is one notch size and the radius default is twice that; a notch
            // size of 10 gives widths of 10 and a radius of 20.
            double defaultWidth = mDefaultNotchSize;
            double defaultRadius = mDefaultNotchSize * 2;
            // 0.5 is the default for SpanVariableNames[2]. The delegates treat that variable as
            // the arc centre's distance back from profileHeight.
            double defaultAngle = 0.5;

            // Build G1F33 for Bisect Chop Saw M3201:
            mBuildCopePattern = new CopePattern(IDFicepG1F33_B, CutTypeFlags.RoundedBullnose, mProfilesB, mSidesLeftRight,
                mCopingAxisWeb, CopePattern.Flags.None);
                // The _B variant copes only the two web faces; neither flange gets a profile
                // pattern.
                mBuildCopePattern.AddProfilePattern(profileWebFront);
                mBuildCopePattern.AddProfilePattern(profileWebRear);
                // TopWidth is stored as the negative of the first edge's x, while BotWidth takes
                // the third edge's x unchanged.
                mBuildCopePattern.AddEdgeComponents(BullNoseComponentTopWidth + "=-wf0.x");
                mBuildCopePattern.AddEdgeComponents(BullNoseComponentTopHeight + "=wf0.y");
                mBuildCopePattern.AddEdgeComponents(BullNoseComponentBotWidth + "=wf2.x");
                mBuildCopePattern.AddEdgeComponents(BullNoseComponentBotHeight + "=wf2.y");
                mBuildCopePattern.AddEdgeComponents(BullNoseComponentArcAngleStart + "=wf1.arcAngleS");
                mBuildCopePattern.AddEdgeComponents(BullNoseComponentArcAngleEnd + "=wf1.arcAngleE");
                mBuildCopePattern.AddEdgeComponents(BullNoseComponentArcRadius + "=wf1.radius");
                mBuildCopePattern.AddEdgeComponents(BullNoseComponentCentreY + "=wf1.y");
                // The expression lists are added after the single components, with the bottom, top
                // and arc centre inits in that order.
                mBuildCopePattern.AddEdgeComponents(initBotSideNinetyAngle);
                mBuildCopePattern.AddEdgeComponents(initTopSideZeroAngle);
                mBuildCopePattern.AddEdgeComponents(initArcCentreY);
                // SpanVariableNames[0] drives the bottom width and the radius components, and
                // SpanVariableNames[1] drives the top width and the radius. SpanVariableNames[2]
                // drives the arc centre Y, and RadiusVariableNames[0] drives the radius alone.
                mBuildCopePattern.MapVariable(CopeLibrary.SpanVariableNames[0], defaultWidth, componentsArcBotSideNinetyAngle, deIniBotSideNinetyAngle);
                mBuildCopePattern.MapVariable(CopeLibrary.SpanVariableNames[1], defaultWidth, componentsArcTopSideZeroAngle, deIniTopSideZeroAngle);
                mBuildCopePattern.MapVariable(CopeLibrary.SpanVariableNames[2], defaultAngle, componentArcCentreY, deintArcCentreY);
                mBuildCopePattern.MapVariable(CopeLibrary.RadiusVariableNames[0], defaultRadius, componentsArcRadius);
                // All three delegates belong to this class. Bounds limits values, Set writes
                // components from variables, Get reads them back, and Match decides whether
                // extracted geometry fits.
                mBuildCopePattern.AddDelegateVariableBounds(new DelegateVariableBounds(DelegateBounds_G1F33));
                mBuildCopePattern.AddDelegateGetAndSet(new DelegateVariableGet(DelegateGet_G1F33), new DelegateVariableSet(DelegateSet_G1F33));
                mBuildCopePattern.AddDelegateMatch(new DelegateCopeMatch(DelegateMatch_G1F33));
            // After this call mBuildCopePattern is reassigned for the IU variant, so anything
            // still to be added to the _B pattern must come before this line.
            AddPattern(mBuildCopePattern);

            // Build G1F33 for Inelco Unimec M2002:
            mBuildCopePattern = new CopePattern(IDFicepG1F33_IU, CutTypeFlags.RoundedBullnose, mProfilesIU, mSidesLeftRight,
                mCopingAxisWeb, CopePattern.Flags.None);
                mBuildCopePattern.AddProfilePattern(profileWebFront);
                mBuildCopePattern.AddProfilePattern(profileWebRear);
                // Only the IU variant adds vertical-down line profiles on both flanges, so its
                // profile pattern dictionary holds four faces instead of two.
                mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
                mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
                mBuildCopePattern.AddEdgeComponents(BullNoseComponentTopWidth + "=-wf0.x");
                mBuildCopePattern.AddEdgeComponents(BullNoseComponentTopHeight + "=wf0.y");
                mBuildCopePattern.AddEdgeComponents(BullNoseComponentBotWidth + "=wf2.x");
                mBuildCopePattern.AddEdgeComponents(BullNoseComponentBotHeight + "=wf2.y");
                mBuildCopePattern.AddEdgeComponents(BullNoseComponentArcAngleStart + "=wf1.arcAngleS");
                mBuildCopePattern.AddEdgeComponents(BullNoseComponentArcAngleEnd + "=wf1.arcAngleE");
                mBuildCopePattern.AddEdgeComponents(BullNoseComponentArcRadius + "=wf1.radius");
                mBuildCopePattern.AddEdgeComponents(BullNoseComponentCentreY + "=wf1.y");
                mBuildCopePattern.AddEdgeComponents(initBotSideNinetyAngle);
                mBuildCopePattern.AddEdgeComponents(initTopSideZeroAngle);
                mBuildCopePattern.AddEdgeComponents(initArcCentreY);
                mBuildCopePattern.MapVariable(CopeLibrary.SpanVariableNames[0], defaultWidth, componentsArcBotSideNinetyAngle, deIniBotSideNinetyAngle);
                mBuildCopePattern.MapVariable(CopeLibrary.SpanVariableNames[1], defaultWidth, componentsArcTopSideZeroAngle, deIniTopSideZeroAngle);
                mBuildCopePattern.MapVariable(CopeLibrary.SpanVariableNames[2], defaultAngle, componentArcCentreY, deintArcCentreY);
                mBuildCopePattern.MapVariable(CopeLibrary.RadiusVariableNames[0], defaultRadius, componentsArcRadius);
                mBuildCopePattern.AddDelegateVariableBounds(new DelegateVariableBounds(DelegateBounds_G1F33));
                mBuildCopePattern.AddDelegateGetAndSet(new DelegateVariableGet(DelegateGet_G1F33), new DelegateVariableSet(DelegateSet_G1F33));
                mBuildCopePattern.AddDelegateMatch(new DelegateCopeMatch(DelegateMatch_G1F33));
            AddPattern(mBuildCopePattern);
        }

        /// <summary>
        /// Accepts a G1F33 match only when the cope has a PieceView and the straight lead-in and
        /// lead-out lines meet the arc tangentially within 1 degree. The test runs for each face in
        /// Cope.AllFaces other than the two flanges that the pattern has a profile for. Each such
        /// face tests the WebFront edge list: index 0 is the lead-in line, 1 the arc and 2 the
        /// lead-out line. isValidMatch starts true and can only be cleared, so one failing test
        /// decides the result. delegateParams is not read.
        /// </summary>
        public bool DelegateMatch_G1F33(Dictionary<FaceType, List<TALLENEX.Applications.Cam.Geometry.Edge2D>> extractedCopeEdges,
            CopePattern copePattern, Cope cope, CopeSide copeSide, List<ValueType> delegateParams)
        {
            // The tolerance is in degrees, because both angles are converted from radians before
            // they are compared.
            const double tolerance = 1;
            bool isValidMatch = false;

            // A null PieceView leaves isValidMatch false, so such a cope never matches.
            if (cope.PieceView != null)
            {
                isValidMatch = true;
                foreach (FaceType faceType in Cope.AllFaces)
                {
                    if (faceType != FaceType.TopFlange && faceType != FaceType.BotFlange && copePattern.ProfilePatterns.ContainsKey(faceType))
                    {
                        // If the middle WebFront edge is not an ArcEdge2D, the cast yields null
                        // and this face adds no failure. The indexers still require a WebFront
                        // entry holding at least three edges.
                        TALLENEX.Applications.Cam.Geometry.ArcEdge2D arcEdge = (extractedCopeEdges[FaceType.WebFront][1] as TALLENEX.Applications.Cam.Geometry.ArcEdge2D);
                        if (arcEdge != null)
                        {
                            // test start edge tangency:
                            TALLENEX.Shared.Geometry.Vector2 edgeStart = extractedCopeEdges[FaceType.WebFront][0].StartVertex.Position;
                            TALLENEX.Shared.Geometry.Vector2 edgeEnd = extractedCopeEdges[FaceType.WebFront][0].EndVertex.Position;
                            TALLENEX.Shared.Geometry.Vector2 edge2Start = extractedCopeEdges[FaceType.WebFront][2].StartVertex.Position;
                            TALLENEX.Shared.Geometry.Vector2 edge2End = extractedCopeEdges[FaceType.WebFront][2].EndVertex.Position;

                            double angleT1, angleT2;
                            // The tangent directions are taken from the lead-in line's start
                            // point. The call fails when that point lies on the arc centre or
                            // inside the circle, and the match fails with it.
                            if (!CalculateArcTangentsForPoint(arcEdge.Centre, arcEdge.Radius, edgeStart,
                                    out angleT1, out angleT2))
                            {
                                isValidMatch = false;
                            }
                            else
                            {
                                double angleT1InDegrees = angleT1 * 180 / Math.PI;
                                double angleT2InDegrees = angleT2 * 180 / Math.PI;
                                // Direction of the lead-in line, start to end, in degrees in the
                                // range -180 to 180, compared with the tangent angle; the
                                // difference is wrapped so that angles either side of 180 compare
                                // as close.
                                double edgeToEdgeAngle = Math.Atan2(edgeEnd.Y - edgeStart.Y, edgeEnd.X - edgeStart.X) * 180 / Math.PI;
                                double expectedAngle;
                                // The left side compares against the centre direction plus the
                                // tangent offset (angleT2), and the right side against the
                                // direction minus it (angleT1).
                                if (copeSide == CopeSide.Left)
                                {
                                    expectedAngle = angleT2InDegrees;
                                }
                                else
                                {
                                    expectedAngle = angleT1InDegrees;
                                }

                                double startAngleDiff = Math.Abs(edgeToEdgeAngle - expectedAngle) % 360;
                                // With an edge angle of 179.5 and an expected angle of -179.8, the
                                // raw difference is 359.3. The minimum of 359.3 and 0.7 is 0.7,
                                // which is within the 1 degree tolerance.
                                if (Math.Min(startAngleDiff, 360 - startAngleDiff) > tolerance)
                                {
                                    isValidMatch = false;
                                }
                            }

                            // test end edge tangency:
                            if (!CalculateArcTangentsForPoint(arcEdge.Centre, arcEdge.Radius, edge2End, out angleT1, out angleT2))
                            {
                                isValidMatch = false;
                            }
                            else
                            {
                                double angleT1InDegrees = angleT1 * 180 / Math.PI;
                                double angleT2InDegrees = angleT2 * 180 / Math.PI;
                                double edgeToEdgeAngle = Math.Atan2(edge2Start.Y - edge2End.Y, edge2Start.X - edge2End.X) * 180 / Math.PI;
                                double expectedAngle;
                                // The tangent choice is swapped relative to the start test: left
                                // uses angleT1 and right uses angleT2.
                                if (copeSide == CopeSide.Left)
                                {
                                    expectedAngle = angleT1InDegrees;
                                }
                                else
                                {
                                    expectedAngle = angleT2InDegrees;
                                }

                                double endAngleDiff = Math.Abs(edgeToEdgeAngle - expectedAngle) % 360;
                                if (Math.Min(endAngleDiff, 360 - endAngleDiff) > tolerance)
                                {
                                    isValidMatch = false;
                                }
                            }
                        }
                    }
                }
            }

            return isValidMatch;
        }

        /// <summary>
        /// Supplies variable limits for G1F33. The two width variables get only a maximum: the
        /// piece length or the X limit set by other cope sides, whichever is smaller. The origin
        /// variable gets both limits from the cut depths at the top and bottom. The radius gets a
        /// maximum that keeps its centre within the internal plate limits. min is left as passed
        /// in, except for the origin. Any other variable name returns false and changes nothing.
        /// </summary>
        private bool DelegateBounds_G1F33(CopeVariable var, ref double min, ref double max)
        {
            bool success = false;
            CopeVariable width, width2, origin, radius;
            PieceView pieceView = var.Cope.PieceView;
            // All four sibling variables of the same cope are fetched up front, whichever variable
            // is being bounded.
            var.GetCoVariable(CopeLibrary.SpanVariableNames[0], out width);
            var.GetCoVariable(CopeLibrary.SpanVariableNames[1], out width2);
            var.GetCoVariable(CopeLibrary.SpanVariableNames[2], out origin);
            var.GetCoVariable(CopeLibrary.RadiusVariableNames[0], out radius);
            FaceType copingFace = var.GetCopingFace();
            double profileHeight = pieceView.GetProfileView(copingFace).ProfileSize.Y;
            Vector2 otherLimits = GetLimitsDefinedByOtherCopeSidesForVariableBounds(var);

            if (var.NameIs(CopeLibrary.SpanVariableNames[0]) || var.NameIs(CopeLibrary.SpanVariableNames[1]))
            {
                success = true;
                max = System.Math.Min(pieceView.PieceLength, otherLimits.X);
            }
            if (var.NameIs(CopeLibrary.SpanVariableNames[2]))
            {
                success = true;
                double originMin, originMax;
                GetInternalPlateLimitsForVariableBounds(var, out originMin, out originMax);
                double topCutDepth, botCutDepth;

                // If the top width exceeds the radius, the top cut depth is simply originMin plus
                // the radius: width2 30, radius 20 and originMin 8 give 28.
                if (width2.Value > radius.Value)
                {
                    topCutDepth = originMin + radius.Value;
                }
                else
                {
                    // For a narrow width, the depth comes from a triangle of opposite and
                    // hypotenuse. With radius 20, width2 10 and originMin 8: h is 4, opposite 14,
                    // hypotenuse 24 and sine about 0.583, giving sqrt(772 - 392), about 19.49.
                    double h = originMin / 2;
                    double opposite = radius.Value + h - width2.Value;
                    double hypotenuse = radius.Value + h;
                    double sine = opposite / hypotenuse;
                    topCutDepth = System.Math.Sqrt(opposite * opposite + hypotenuse * hypotenuse - 2 * opposite * hypotenuse * sine);
                }
                // The bottom side uses the same two cases measured from originMax. The
                // narrow-width branch takes h as the distance from originMax to profileHeight and
                // converts the depth back by subtracting it from profileHeight.
                if (width.Value > radius.Value)
                {
                    botCutDepth = originMax - radius.Value;
                }
                else
                {
                    double h = profileHeight - originMax;
                    double opposite = radius.Value + h - width.Value;
                    double hypotenuse = radius.Value + h;
                    double sine = opposite / hypotenuse;
                    double TravelCutDepth = System.Math.Sqrt(opposite * opposite + hypotenuse * hypotenuse - 2 * opposite * hypotenuse * sine);
                    botCutDepth = profileHeight - TravelCutDepth;
                }
                // The origin is measured back from profileHeight, so the cut depths turn into
                // bounds reversed. With profileHeight 300 and depths of 28 at the top and 272 at
                // the bottom, the bounds are 28 to 272.
                min = profileHeight - botCutDepth;
                max = profileHeight - topCutDepth;
            }
            else if (var.NameIs(CopeLibrary.RadiusVariableNames[0]))
            {
                double originMin, originMax;
                GetInternalPlateLimitsForVariableBounds(var, out originMin, out originMax);
                // The radius must fit between the arc centre and both plate limits. With
                // profileHeight 300 and origin 150, the centre is at 150; limits of 8 and 292
                // leave 142 on each side, so the maximum radius is 142.
                double centerOfRadius = profileHeight - origin.Value;
                double offsetMin = centerOfRadius - originMin;
                double offsetMax = originMax - centerOfRadius;
                max = System.Math.Min(offsetMin, offsetMax);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Rebuilds every G1F33 edge component from the current four variables, whichever variable
        /// triggered the call. The arc start and end angles come from the tangents at the top and
        /// bottom end points. The arc is then split into top and bottom halves: each straight width
        /// is the total width minus that half's horizontal extent, and the heights are what remains
        /// of the profile height.
        /// </summary>
        public void DelegateSet_G1F33(CopeVariable var)
        {
            FaceType copingFace = var.GetCopingFace();
            double profileHeight = var.Cope.PieceView.GetProfileView(copingFace).ProfileSize.Y;
            CopeVariable width, width2, origin, radius;
            var.GetCoVariable(CopeLibrary.SpanVariableNames[0], out width);
            var.GetCoVariable(CopeLibrary.SpanVariableNames[1], out width2);
            var.GetCoVariable(CopeLibrary.SpanVariableNames[2], out origin);
            var.GetCoVariable(CopeLibrary.RadiusVariableNames[0], out radius);

            // The centre's x equals the radius, so the circle touches x = 0. Its y sits
            // origin.Value back from profileHeight, the y used for the bottom end point.
            Vector2 arcCentre = new Vector2(radius.Value, profileHeight - origin.Value);

            Vector2 topPoint1 = new Vector2(width2.Value, 0.0);

            Vector2 botPoint2 = new Vector2(width.Value, profileHeight);

            double startAngle, endAngle;
            CalculateArcStartEndAngle(var.CopeSide, arcCentre, radius.Value, topPoint1, botPoint2, out startAngle, out endAngle);

            var.EdgeComponents[CopeLibrary.BullNoseComponentArcAngleStart].SetComponentValue(startAngle);
            var.EdgeComponents[CopeLibrary.BullNoseComponentArcAngleEnd].SetComponentValue(endAngle);

            // When both widths are zero the radius component is written as 0, even though the
            // radius variable keeps its value. The angles above are written regardless.
            if (width.Value == 0.0 && width2.Value == 0.0)
            {
                var.EdgeComponents[CopeLibrary.BullNoseComponentArcRadius].SetComponentValue(0);
            }
            else
            {
                var.EdgeComponents[CopeLibrary.BullNoseComponentArcRadius].SetComponentValue(radius.Value);
            }
            
            Vector2[] topArcBounds, botArcBounds;
            // The arc parameters are fetched after the start, end and radius components have been
            // written above. The halves are then split from those parameters.
            ArcEdgeParameters arcEdgeParams = (var.EdgeComponents[CopeLibrary.BullNoseComponentArcRadius].EdgeParameters as ArcEdgeParameters);
            GetBoundsOfArcTopAndBottomHalfs(var.CopeSide, arcEdgeParams, out topArcBounds, out botArcBounds);

            // With width2 of 30 and a top half arc that spans 20 in x, the top straight edge gets
            // a width of 10.
            var.EdgeComponents[CopeLibrary.BullNoseComponentTopWidth].SetComponentValue(width2.Value - (topArcBounds[1].X - topArcBounds[0].X));
            var.EdgeComponents[CopeLibrary.BullNoseComponentBotWidth].SetComponentValue(width.Value - (botArcBounds[1].X - botArcBounds[0].X));

            // Assuming square bounds:
            double botCutHeight = topArcBounds[1].Y - topArcBounds[0].Y;
            // The names are crossed: botCutHeight is the top half's vertical extent and
            // topCutHeight the bottom half's.
            double topCutHeight = botArcBounds[1].Y - botArcBounds[0].Y;
            // With the centre at y 150 and a top half 20 high, the top height is 130. With
            // profileHeight 300 and a bottom half also 20 high, the bottom height becomes 300 -
            // (20 + 20 + 130) = 130.
            double originTopHeight = arcCentre.Y - botCutHeight;

            var.EdgeComponents[CopeLibrary.BullNoseComponentTopHeight].SetComponentValue(originTopHeight);
            var.EdgeComponents[CopeLibrary.BullNoseComponentBotHeight].SetComponentValue(profileHeight - (botCutHeight + topCutHeight + originTopHeight));
        }

        /// <summary>
        /// Splits an arc at 180 degrees on the left side or 0 degrees on the right, and returns the
        /// bounds of each half. It works on two clones, so the arcParams passed in keep their
        /// angles. Each half is generated at the origin with unlimited bounds. A half whose sweep
        /// is under 0.0001 degrees gets a pair of zero vectors instead of GetBounds, so its extent
        /// counts as 0 in the callers' [1] minus [0] subtraction.
        /// </summary>
        private void GetBoundsOfArcTopAndBottomHalfs(CopeSide copeSide, ArcEdgeParameters arcParams, out Vector2[] arcTopBounds, out Vector2[] arcBotBounds)
        {
            ArcEdgeParameters topHalfArcParams = arcParams.Clone() as ArcEdgeParameters;
            ArcEdgeParameters botHalfArcParams = arcParams.Clone() as ArcEdgeParameters;
            topHalfArcParams.EndAngle = copeSide == CopeSide.Left ? 180 : 0;
            botHalfArcParams.StartAngle = copeSide == CopeSide.Left ? 180 : 0;
            TALLENEX.Applications.Cam.Geometry.ArcEdge2D arcTop = topHalfArcParams.GenerateEdge(TALLENEX.Shared.Geometry.Vector2.Zero, new Vector2(double.MaxValue, double.MaxValue)) as Applications.Cam.Geometry.ArcEdge2D;
            TALLENEX.Applications.Cam.Geometry.ArcEdge2D arcBot = botHalfArcParams.GenerateEdge(TALLENEX.Shared.Geometry.Vector2.Zero, new Vector2(double.MaxValue, double.MaxValue)) as Applications.Cam.Geometry.ArcEdge2D;
            double angleTolerance = 0.0001;
            if ((Math.Abs(arcTop.StartAngleDegrees - arcTop.EndAngleDegrees)) < angleTolerance)
            {
                arcTopBounds = new Vector2[] { new Vector2(0, 0), new Vector2(0, 0) };
            }
            else
            {
                arcTopBounds = arcTop.GetBounds();
            }
            if ((Math.Abs(arcBot.StartAngleDegrees - arcBot.EndAngleDegrees)) < angleTolerance)
            {
                arcBotBounds = new Vector2[] { new Vector2(0, 0), new Vector2(0, 0) };
            }
            else
            {
                arcBotBounds = arcBot.GetBounds();
            }
        }

        /// <summary>
        /// Turns the tangent directions at the two end points into arc start and end angles. Only
        /// the plus-offset tangent of the top point and the minus-offset tangent of the bottom
        /// point are used. The tangent helper's success flags are ignored, so a point inside the
        /// circle still yields clamped ±90 degree offsets. On the left this reduces to start = T2 +
        /// 90 and end = T3 - 90, so T2 of 0 gives a start of 90. On the right it reduces to start =
        /// 90 - T2 and end = 270 - T3.
        /// </summary>
        private void CalculateArcStartEndAngle(CopeSide copeSide, Vector2 arcCentre, double arcRadius, Vector2 topEndPoint, Vector2 botEndPoint,
            out double arcStartAngle, out double arcEndAngle)
        {
            double angleT1, angleT2;
            CalculateArcTangentsForPoint(arcCentre, arcRadius, topEndPoint, out angleT1, out angleT2);
            double angleT2InDegress = angleT2 * 180 / Math.PI;

            double angleT3, angleT4;
            CalculateArcTangentsForPoint(arcCentre, arcRadius, botEndPoint, out angleT3, out angleT4);
            double angleT3InDegree = angleT3 * 180 / Math.PI;

            double endAngle;
            double startAngle;
            if (copeSide == CopeSide.Left)
            {
                endAngle = angleT2InDegress + 180;
                startAngle = angleT3InDegree;
                arcStartAngle = 90 - (180 - endAngle);
                arcEndAngle = 90 - (180 - startAngle);
            }
            else
            {
                double startAngleFactor = 90 - (angleT2InDegress - 90);
                double endAngleFactor = 90 + (270 - angleT3InDegree);
                arcStartAngle = 90 - (180 - startAngleFactor);
                arcEndAngle = 90 - (180 - endAngleFactor);
            }
        }

        /// <summary>
        /// Returns, in radians, the two directions from a point to its tangent points on a circle:
        /// the direction to the centre plus and minus asin(radius / distance). For centre (0,0),
        /// radius 1 and point (2,0), the centre lies at π and the offset is π/6, giving 150 and 210
        /// degrees. At zero distance the sine stays 0, so both angles equal Atan2(0,0) and the
        /// result is false. When the radius exceeds the distance, the sine is clamped to ±1, giving
        /// offsets of ±90 degrees, and the result is also false.
        /// </summary>
        private bool CalculateArcTangentsForPoint(TALLENEX.Shared.Geometry.Vector2 arcCentre, double arcRadius, TALLENEX.Shared.Geometry.Vector2 point,
            out double angleT1, out double angleT2)
        {
            bool success = true;
            Vector2 centreToPoint = (arcCentre - point);
            double hypotenuse = centreToPoint.Length;
            double sine = 0;
            if (hypotenuse == 0)
            {
                success = false;
            }
            else
            {
                sine = arcRadius / hypotenuse;
            }
            if (sine > 1 || sine < -1)
            {
                success = false;
                sine = sine > 1 ? 1 : -1;
            }

            double angleInRad = Math.Asin(sine);
            double angleCentrePt = Math.Atan2(centreToPoint.Y, centreToPoint.X);
            angleT1 = angleCentrePt - angleInRad;
            angleT2 = angleCentrePt + angleInRad;
            return success;
        }

        /// <summary>
        /// Reverses DelegateSet_G1F33 for the variable named. A width is its straight-edge
        /// component plus the horizontal extent of the matching arc half, computed inline on a
        /// cloned arc. The origin is profileHeight minus the found arc's centre Y, and the radius
        /// is read directly. Set subtracts the same half extent that Get adds, so a value written
        /// and then read returns unchanged. If no associated arc edge is found, the origin variable
        /// keeps its current value.
        /// </summary>
        public void DelegateGet_G1F33(CopeVariable var)
        {
            if (var.NameIs(CopeLibrary.SpanVariableNames[0]))
            {
                double botEdgeLength;
                var.EdgeComponents[CopeLibrary.BullNoseComponentBotWidth].GetComponentValue(out botEdgeLength);
                ArcEdgeParameters arcParamsBot = var.EdgeComponents[CopeLibrary.BullNoseComponentArcRadius].EdgeParameters.Clone() as ArcEdgeParameters;
                // The bottom half starts at 180 on the left or 0 on the right, matching the split
                // in GetBoundsOfArcTopAndBottomHalfs.
                arcParamsBot.StartAngle = var.CopeSide == CopeSide.Left ? 180 : 0;
                Vector2[] arcBoundsBot = (arcParamsBot.GenerateEdge(TALLENEX.Shared.Geometry.Vector2.Zero, new Vector2(double.MaxValue, double.MaxValue))
                    as TALLENEX.Applications.Cam.Geometry.ArcEdge2D).GetBounds();
                double widthBot = arcBoundsBot[1].X - arcBoundsBot[0].X;

                var.SetValue(botEdgeLength + widthBot);
            }
            else if (var.NameIs(CopeLibrary.SpanVariableNames[1]))
            {
                double topEdgeLength;
                var.EdgeComponents[CopeLibrary.BullNoseComponentTopWidth].GetComponentValue(out topEdgeLength);
                ArcEdgeParameters arcParamsTop = var.EdgeComponents[CopeLibrary.BullNoseComponentArcRadius].EdgeParameters.Clone() as ArcEdgeParameters;
                // The top half ends where the bottom half starts, so the two extents together
                // cover the whole arc.
                arcParamsTop.EndAngle = var.CopeSide == CopeSide.Left ? 180 : 0;
                Vector2[] arcBoundsTop = (arcParamsTop.GenerateEdge(TALLENEX.Shared.Geometry.Vector2.Zero, new Vector2(double.MaxValue, double.MaxValue))
                    as TALLENEX.Applications.Cam.Geometry.ArcEdge2D).GetBounds();
                double widthTop = arcBoundsTop[1].X - arcBoundsTop[0].X;

                var.SetValue(topEdgeLength + widthTop);
            }
            else if (var.NameIs(CopeLibrary.SpanVariableNames[2]))
            {
                Applications.Cam.Geometry.ArcEdge2D arcEdge = var.EdgeComponents[CopeLibrary.BullNoseComponentArcRadius].FindAssociatedEdge(false) as
                    Applications.Cam.Geometry.ArcEdge2D;

                if (arcEdge != null)
                {
                    FaceType copingFace = var.GetCopingFace();
                    double profileHeight = var.Cope.PieceView.GetProfileView(copingFace).ProfileSize.Y;
                    var.SetValue(profileHeight - arcEdge.Centre.Y);
                }
            }
            else if (var.NameIs(CopeLibrary.RadiusVariableNames[0]))
            {
                double arcRadius;
                var.EdgeComponents[CopeLibrary.BullNoseComponentArcRadius].GetComponentValue(out arcRadius);
                var.SetValue(arcRadius);
            }
        }

        public static string IDEndMitreB
        {
            get { return "EndMitreB"; }
        }

        public static string IDEndMitre
        {
            get { return "EndMitre"; }
        }

        /// <summary>
        /// Identifier of the pattern created in Build_Bevelled_Mitre.
        /// </summary>
        public static string IDBevelledMitre
        {
            get { return "BevelledMitre"; }
        }

        /// <summary>
        /// Each builder reassigns mBuildCopePattern and registers its pattern before the next one
        /// starts, so the two builds run one after the other.
        /// </summary>
        private void BuildMitreLibrary()
        {
            Build_Bevelled_Mitre();
            Build_Standard_Mitre();
        }

        /// <summary>
        /// Builds a mitre coped on the web axis, with any-line profiles on all four faces. webAngle
        /// and faceHeight are bound to the first web front edge's angle and y.
        /// AngleVariableNames[0] drives the mitre angle (default 10). Two bevels on the web front
        /// face are mapped to angles of 45 and -45, each with a depth of 0.3.
        /// </summary>
        private void Build_Bevelled_Mitre()
        {
            // Mitre with bevels:
            mBuildCopePattern = new CopePattern(IDBevelledMitre, CutTypeFlags.MitreWithBevels, mProfilesB, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineAny));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineAny));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineAny));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineAny));
            mBuildCopePattern.AddEdgeComponents("webAngle=wf0.angle", "faceHeight=wf0.y");
            mBuildCopePattern.MapVariable(AngleVariableNames[0], 10, "webAngle");
            // The bevel00 component names mapped below are not added anywhere else in this method,
            // so this call must stay ahead of those mappings.
            AddBevelEdgeComponents(mBuildCopePattern, FaceType.WebFront, 0, 0);
            mBuildCopePattern.MapVariable(AngleVariableNames[1], 45, "bevel00AngleA");
            mBuildCopePattern.MapVariable(SpanVariableNames[0], 0.3, "bevel00DepthA");
            mBuildCopePattern.MapVariable(AngleVariableNames[2], -45, "bevel00AngleB");
            mBuildCopePattern.MapVariable(SpanVariableNames[1], 0.3, "bevel00DepthB");
            // The list of three booleans is passed through to DelegateMatch_Mitre as its
            // delegateParams.
            mBuildCopePattern.AddDelegateMatch(new DelegateCopeMatch(DelegateMatch_Mitre), new List<ValueType>() { false, false, true });
            mBuildCopePattern.AddDelegateGetAndSet(new DelegateVariableGet(DelegateGet_BevelledMitre), new DelegateVariableSet(DelegateSet_BevelledMitre));
            mBuildCopePattern.AddDelegateVariableBounds(new DelegateVariableBounds(Delegate_BevelledMitreVariableBounds));
            AddPattern(mBuildCopePattern);
        }

        /// <summary>
        /// The mitre angle is limited to -89 to 89 degrees. Every other variable is handed to the
        /// shared bevel bounds with this pattern's two angle and span names. The result is always
        /// true.
        /// </summary>
        private bool Delegate_BevelledMitreVariableBounds(CopeVariable var, ref double min, ref double max)
        {
            if (var.NameIs(AngleVariableNames[0]))
            {
                min = -(90 - 1);
                max = (90 - 1);
            }
            else
            {
                Delegate_BevelVariableBounds(var, ref min, ref max,
                    AngleVariableNames[1], SpanVariableNames[0], AngleVariableNames[2], SpanVariableNames[1]);
            }
            return true;
        }

        /// <summary>
        /// faceHeight is rewritten from the section depth on every call. webAngle is written only
        /// when the mitre angle variable is the one set. Both bevel setters run every time, each
        /// with its own angle and span names.
        /// </summary>
        public void DelegateSet_BevelledMitre(CopeVariable var)
        {
            var.EdgeComponents["faceHeight"].SetComponentValue(var.Cope.PieceView.OriginalPiece.Section.Depth);
            if (var.NameIs(AngleVariableNames[0]))
            {
                var.EdgeComponents["webAngle"].SetComponentValue(var.Value);
            }
            DelegateSet_Bevel(var, 0, AngleVariableNames[1], SpanVariableNames[0]);
            DelegateSet_Bevel(var, 0, AngleVariableNames[2], SpanVariableNames[1]);
        }

        /// <summary>
        /// This mirrors DelegateSet_BevelledMitre: the mitre angle is read back from webAngle, and
        /// both bevel getters run on every call.
        /// </summary>
        public void DelegateGet_BevelledMitre(CopeVariable var)
        {
            if (var.NameIs(AngleVariableNames[0]))
            {
                double webAngle;
                var.EdgeComponents["webAngle"].GetComponentValue(out webAngle);
                var.SetValue(webAngle);
            }
            DelegateGet_Bevel(var, 0, 0, AngleVariableNames[1], SpanVariableNames[0]);
            DelegateGet_Bevel(var, 0, 0, AngleVariableNames[2], SpanVariableNames[1]);
        }
    }
}

/*
 * Builds the chamfered corner-notch entries of the cope library.
 * BuildNotchChamferedCornerComponents first fills the shared edge lists, the component name pairs
 * and the per-face profile patterns. BuildNotchChamferedCornerLibrary then runs the section
 * builders, which read those fields, so the components step has to come first. Each builder
 * assigns a new CopePattern to mBuildCopePattern, adds profiles, edge components and sometimes an
 * inner-plate match delegate, and then calls AddChamferedNotch, which attaches the variables and
 * delegates and registers the pattern. At run time the get, set and bounds delegates move values
 * between the span variables and the width and height edge components.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using TALLENEX.Applications.Cam;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{
    public partial class CopeLibrary
    {
        /// <summary>
        /// Must run before any Build_ChamferedNotch_* builder. Those builders dereference these
        /// fields, for example by reading Width from a components object, so calling them first
        /// would throw a NullReferenceException.
        /// </summary>
        private void BuildNotchChamferedCornerComponents()
        {
            // Edges
            mNotchChamferedTopEdgePattern = new List<EdgePattern>();
            // This one list instance holds the single top edge, and every top profile below
            // receives the same instance. The bottom list likewise serves every bottom profile.
            mNotchChamferedTopEdgePattern.Add(mEdgeLineSkewLeft);

            mNotchChamferedBotEdgePattern = new List<EdgePattern>();
            mNotchChamferedBotEdgePattern.Add(mEdgeLineSkewRight);

            // Components
            mNotchChamferedBFTopComponents = new NotchChamferedComponents("-bf0.x", "bf0.y");
            // Each face gets a top and a bottom pair built from the same two strings. The top pair
            // differs only by a leading minus on the first string.
            mNotchChamferedBFBotComponents = new NotchChamferedComponents("bf0.x", "bf0.y");
            mNotchChamferedTFTopComponents = new NotchChamferedComponents("-tf0.x", "tf0.y");
            mNotchChamferedTFBotComponents = new NotchChamferedComponents("tf0.x", "tf0.y");
            mNotchChamferedWFTopComponents = new NotchChamferedComponents("-wf0.x", "wf0.y");
            mNotchChamferedWFBotComponents = new NotchChamferedComponents("wf0.x", "wf0.y");
            mNotchChamferedWRTopComponents = new NotchChamferedComponents("-wr0.x", "wr0.y");
            mNotchChamferedWRBotComponents = new NotchChamferedComponents("wr0.x", "wr0.y");

            // Profiles
            mNotchChamferedBFTopProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Top, false, mNotchChamferedTopEdgePattern);
            mNotchChamferedBFBotProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Bot, false, mNotchChamferedBotEdgePattern);
            mNotchChamferedTFTopProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Top, false, mNotchChamferedTopEdgePattern);
            mNotchChamferedTFBotProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Bot, false, mNotchChamferedBotEdgePattern);

            // The cut-through set repeats the four flange profiles above with the third
            // constructor argument set to true. Each builder picks whichever of the two sets it
            // needs.
            mNotchChamferedBFTopProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Top, true, mNotchChamferedTopEdgePattern);
            mNotchChamferedBFBotProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Bot, true, mNotchChamferedBotEdgePattern);
            mNotchChamferedTFTopProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Top, true, mNotchChamferedTopEdgePattern);
            mNotchChamferedTFBotProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Bot, true, mNotchChamferedBotEdgePattern);

            // Web front and web rear get the same top/bottom and normal/cut-through combinations
            // as the flanges.
            mNotchChamferedWFTopProfile = new ProfilePattern(FaceType.WebFront, CopeSpan.Top, false, mNotchChamferedTopEdgePattern);
            mNotchChamferedWFBotProfile = new ProfilePattern(FaceType.WebFront, CopeSpan.Bot, false, mNotchChamferedBotEdgePattern);
            mNotchChamferedWRTopProfile = new ProfilePattern(FaceType.WebRear, CopeSpan.Top, false, mNotchChamferedTopEdgePattern);
            mNotchChamferedWRBotProfile = new ProfilePattern(FaceType.WebRear, CopeSpan.Bot, false, mNotchChamferedBotEdgePattern);

            mNotchChamferedWFTopProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Top, true, mNotchChamferedTopEdgePattern);
            mNotchChamferedWFBotProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Bot, true, mNotchChamferedBotEdgePattern);
            mNotchChamferedWRTopProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Top, true, mNotchChamferedTopEdgePattern);
            mNotchChamferedWRBotProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Bot, true, mNotchChamferedBotEdgePattern);
        }

        /// <summary>
        /// Runs the section builders in a fixed sequence. Each one registers its patterns through
        /// AddChamferedNotch, so this sequence is also the order in which patterns reach
        /// AddPattern. BuildNotchChamferedCornerComponents must have run before this.
        /// </summary>
        void BuildNotchChamferedCornerLibrary()
        {
            Build_ChamferedNotch_Shared();

            Build_ChamferedNotch_B();

            Build_ChamferedNotch_U();

            Build_ChamferedNotch_L();

            Build_ChamferedNotch_I();

            Build_ChamferedNotch_T();

            Build_ChamferedNotch_M();
        }

        #region ChamferedNotch construction

        /// <summary>
        /// Common bounds constraints for a chamfered notch.
        /// </summary>
        bool Delegate_ChamferedNotchVariableBounds(CopeVariable var, ref double min, ref double max)
        {
            bool              boundsModified = false;
            CopeVariable      varWidth, varHeight, varLength;
            PieceView         pieceView = var.Cope.PieceView;

            var.GetCoVariable(SpanVariableNames[0], out varWidth);
            var.GetCoVariable(SpanVariableNames[1], out varHeight);
            var.GetCoVariable(SpanVariableNames[2], out varLength);

            // Get the min and max values of the other two notches. This will be better so ensure this one doesn't overshoot the other 
            // cope bounds
            Vector2 otherBounds = GetLimitsDefinedByOtherCopeSidesForVariableBounds(var, false);

            // The variable's own name picks the case. The index 0 variable keeps the incoming min,
            // and its max is capped at the smaller of the piece length and the X limit from the
            // other cope sides. For example, a piece length of 3000 and an X limit of 250 give a
            // max of 250.
            if (var.NameIs(SpanVariableNames[0]))
            {
                // Case 1
                boundsModified = true;
                max = Math.Min(pieceView.PieceLength, otherBounds.X);
            }
            else
            {
                double minPlateLimit, maxPlateLimit;

                // The plate limits are fetched only for the non-index-0 names. They set the range
                // of both the index 1 and the index 2 variable.
                GetInternalPlateLimitsForVariableBounds(var, out minPlateLimit, out maxPlateLimit);

                if (var.NameIs(SpanVariableNames[1]))
                {
                    // Case 2.1
                    boundsModified = true;
                    min = minPlateLimit;
                    // The index 1 variable is further capped by the Y limit of the other sides.
                    // For example, plate limits of 10..400 with a Y limit of 300 give a range of
                    // 10..300.
                    max = Math.Min(maxPlateLimit, otherBounds.Y);
                }
                else if (var.NameIs(SpanVariableNames[2]))
                {
                    // Case 2.2
                    boundsModified = true;
                    min = minPlateLimit;
                    // The index 2 variable takes the plate limits unchanged, with no cap from the
                    // other sides.
                    max = maxPlateLimit;
                }
            }

            // Returns false when the name matches none of the three span names, which leaves min
            // and max exactly as the caller passed them.
            return boundsModified;
        }

        /// <summary>
        /// Pushes the span variables into the pattern's edge components: the index 0 value becomes
        /// the width component and the index 1 value becomes the height component. Both components
        /// are written whichever variable triggered the call, so after any set both reflect the
        /// current variables.
        /// </summary>
        public void DelegateSet_ChamferedNotch(CopeVariable var)
        {
            CopeVariable varNear, varDepth, varLength;

            var.GetCoVariable(SpanVariableNames[0], out varNear);
            var.GetCoVariable(SpanVariableNames[1], out varDepth);
            var.GetCoVariable(SpanVariableNames[2], out varLength);

            var.EdgeComponents[NotchComponentWidth].SetComponentValue(varNear.Value);
            var.EdgeComponents[NotchComponentHeight].SetComponentValue(varDepth.Value);
        }

        /// <summary>
        /// This is the general GET delegate but in this case both spans for chamfered notch utilize this code for their get.
        /// </summary>
        /// <param name="var">N/A</param>
        public void DelegateGet_ChamferedNotch(CopeVariable var)
        {
            // Works in the reverse direction of DelegateSet_ChamferedNotch. Only the variable
            // being read is refreshed from its own component, and any name other than index 0 or 1
            // is left untouched.
            if (var.NameIs(SpanVariableNames[0]))
            {
                double value;
                var.EdgeComponents[NotchComponentWidth].GetComponentValue(out value);
                var.SetValue(value);
            }
            else if (var.NameIs(SpanVariableNames[1]))
            {
                double value;
                var.EdgeComponents[NotchComponentHeight].GetComponentValue(out value);
                var.SetValue(value);
            }
        }

        /// <summary>
        /// Finishes whatever pattern the caller placed in mBuildCopePattern. It maps the two span
        /// variables, attaches the bounds, get/set and two match delegates, and then registers the
        /// pattern with AddPattern. Callers must add profile patterns, edge components and any
        /// extra match delegate before calling, and must assign a new CopePattern before the next
        /// call.
        /// </summary>
        void AddChamferedNotch(double defaultSideOffsetY)
        {
            // Edge variable names. The first variable is mapped to a edge component, the second variable is calculated
            string[] nearComponents = new string[1] { NotchComponentWidth };
            // Both variables are tied to a component: the near value to the width component and
            // the depth value to the height component.
            string[] depthComponents = new string[1] { NotchComponentHeight };

            mBuildCopePattern.MapVariable(SpanVariableNames[0], mDefaultNotchSize, nearComponents, 0, false);
            mBuildCopePattern.MapVariable(SpanVariableNames[1], mDefaultNotchSize + defaultSideOffsetY, depthComponents, 0, false);

            mBuildCopePattern.AddDelegateVariableBounds(Delegate_ChamferedNotchVariableBounds);

            mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_ChamferedNotch, DelegateSet_ChamferedNotch);

            // These match delegates are added after any the caller already attached. Both are
            // registered with null parameter lists.
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_ChamferedNotch, null);

            mBuildCopePattern.AddDelegateMatch(DelegateMatch_AnyVertexMustSitOnLeftOrRightSideOfPiece, null);

            AddPattern(mBuildCopePattern);
        }

        /// <summary>
        /// Accepts the shape only when cope edges were extracted on at least one face; none is
        /// rejected. The pattern, side, cope and parameters are not consulted.
        /// </summary>
        public bool DelegateMatch_ChamferedNotch(
                        Dictionary<FaceType, List<Geometry.Edge2D>> extractedCopeEdges,
                        CopePattern copePattern,
                        Cope cope,
                        CopeSide copeSide,
                        List<ValueType> delegateParams)
        {
            // A face key whose edge list is empty still counts, because only the number of keys is
            // tested.
            return extractedCopeEdges.Count > 0;
        }

        #endregion

        #region Build ChamferedNotch patterns

        /// <summary>
        /// Flange-axis, full-depth pattern for the UL profile set. Both webs are cut through over
        /// the full span with vertical edges, while the notch runs on the top flange's bottom span
        /// and the bottom flange's top span.
        /// </summary>
        void Build_ChamferedNotch_Shared()
        {
            mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeTop_Full_UL, CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesUL, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);

            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchChamferedTFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchChamferedBFTopProfileCutThrough);

            // The width and depth names come from the top-flange bottom component pair. The
            // I-section full-depth bottom-flange-top pattern uses the bottom-flange top pair
            // instead, so changing one leaves the other as is.
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedTFBotComponents.Width, mNotchChamferedTFBotComponents.Depth });

            // Requires the notch edge to intersect both faces of an inner plate. The parameter
            // list names the two faces, top flange first here, followed by a trailing 0 that is
            // interpreted by that delegate.
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType>() { FaceType.TopFlange, FaceType.BotFlange, 0 });

            // An offset of 0 gives both span variables the default mDefaultNotchSize.
            AddChamferedNotch(0);
        }

        /// <summary>
        /// Build all of the B single web section chamfered top and bottom patterns
        /// </summary>
        void Build_ChamferedNotch_B()
        {
            // WEB FRONT TOP - SLOTTED 
            mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontTop_B, CutTypeFlags.CornerNotchChamfered, mProfilesB, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);

            // The web front top notch is paired with the rear web's bottom span, and both are cut
            // through. The bottom pattern below swaps this to front bottom with rear top.
            mBuildCopePattern.AddProfilePattern(mNotchChamferedWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchChamferedWRBotProfileCutThrough);

            // No inner-plate match delegate is added here, so these B patterns carry only the two
            // match delegates that AddChamferedNotch attaches.
            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFTopComponents.Width, mNotchChamferedWFTopComponents.Depth });
            AddChamferedNotch(0);

            mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontBot_B, CutTypeFlags.CornerNotchChamfered, mProfilesB, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);

            mBuildCopePattern.AddProfilePattern(mNotchChamferedWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchChamferedWRTopProfileCutThrough);

            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFBotComponents.Width, mNotchChamferedWFBotComponents.Depth });
            AddChamferedNotch(0);
        }

        /// <summary>
        /// Builds the I-section set: two full-depth web notches, two full-depth flange notches
        /// across the webs, and four flange-only notches that match only when no inner plate face
        /// is crossed.
        /// </summary>
        void Build_ChamferedNotch_I()
        {
            // *************************************************
            // ********** CENTRAL WEB NOTCHES ******************
            // *************************************************
            mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontTop_I, CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);

            // The top flange gets a full-span vertical edge that is not cut through, alongside the
            // web front top and web rear bottom cut-through notches.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchChamferedWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchChamferedWRBotProfileCutThrough);

            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFTopComponents.Width, mNotchChamferedWFTopComponents.Depth });

            AddChamferedNotch(0);

            // WEB FRONT BOTTOM - SLOTTED 
            mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontBot_I, CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);

            // Mirrors the pattern above: the bottom flange gets the full-span edge and the web
            // spans are swapped.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchChamferedWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchChamferedWRTopProfileCutThrough);

            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFBotComponents.Width, mNotchChamferedWFBotComponents.Depth });

            AddChamferedNotch(0);

            // *************************************************
            // ********** CENTRAL FLANGE NOTCHES ***************
            // *************************************************
            mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeTop_Full_I, CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);

            // Both webs are cut through over the full span. The notch sits on the bottom flange's
            // top span and the top flange's bottom span.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchChamferedBFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchChamferedTFBotProfileCutThrough);

            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedBFTopComponents.Width, mNotchChamferedBFTopComponents.Depth });

            // Requires crossing both faces of an inner plate, with the bottom flange listed first.
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });

            // An offset of 0.5 makes the depth default 0.5 larger than the width default.
            AddChamferedNotch(0.5);

            // BOTTOM FLANGE BOTTOM - SLOTTED 
            mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeBot_Full_I, CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);

            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
            // Same as the previous pattern with both flange spans flipped, giving bottom flange
            // bottom and top flange top.
            mBuildCopePattern.AddProfilePattern(mNotchChamferedBFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchChamferedTFTopProfileCutThrough);

            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedBFBotComponents.Width, mNotchChamferedBFBotComponents.Depth });

            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });

            AddChamferedNotch(0.5);

            // *************************************************
            // ********** SIDE FLANGE ONLY NOTCHES ***************
            // *************************************************

            // BOTTOM FLANGE - SLOTTED TOP
            mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeOnlyTop_I, CutTypeFlags.CornerNotchChamfered, mProfilesI, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);

            // Flange-only patterns pass the flange face itself as the coping axis and use a single
            // profile that is not cut through.
            mBuildCopePattern.AddProfilePattern(mNotchChamferedBFTopProfile);

            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedBFTopComponents.Width, mNotchChamferedBFTopComponents.Depth });

            // This is the opposite test to the central patterns: these patterns match only when
            // the edge crosses no face of any inner plate.
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });

            AddChamferedNotch(0);

            // BOTTOM FLANGE - SLOTTED BOT
            mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeOnlyBot_I, CutTypeFlags.CornerNotchChamfered, mProfilesI, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);

            mBuildCopePattern.AddProfilePattern(mNotchChamferedBFBotProfile);

            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedBFBotComponents.Width, mNotchChamferedBFBotComponents.Depth });

            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });

            AddChamferedNotch(0);

            // TOP FLANGE - SLOTTED TOP
            mBuildCopePattern = new CopePattern(IDNotchChamferedTopFlangeOnlyTop_I, CutTypeFlags.CornerNotchChamfered, mProfilesI, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);

            // These are the top flange counterparts of the two bottom flange patterns, using the
            // same match test and offset.
            mBuildCopePattern.AddProfilePattern(mNotchChamferedTFTopProfile);

            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedTFTopComponents.Width, mNotchChamferedTFTopComponents.Depth });

            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });

            AddChamferedNotch(0);

            // TOP FLANGE - SLOTTED BOT
            mBuildCopePattern = new CopePattern(IDNotchChamferedTopFlangeOnlyBot_I, CutTypeFlags.CornerNotchChamfered, mProfilesI, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);

            mBuildCopePattern.AddProfilePattern(mNotchChamferedTFBotProfile);

            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedTFBotComponents.Width, mNotchChamferedTFBotComponents.Depth });

            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });

            AddChamferedNotch(0);
        }

        /// <summary>
        /// Builds the U-section set: two full-depth web notches checked against web inner plates,
        /// plus one flange-only notch on the top flange's top span and one on the bottom flange's
        /// bottom span.
        /// </summary>
        void Build_ChamferedNotch_U()
        {
            // WEB FRONT TOP - SLOTTED 
            mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontTop_U, CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesU, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);

            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchChamferedWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchChamferedWRBotProfileCutThrough);

            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFTopComponents.Width, mNotchChamferedWFTopComponents.Depth });

            // Here the inner-plate check uses the two web faces rather than the flanges.
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType>() { FaceType.WebFront, FaceType.WebRear, 0 });

            AddChamferedNotch(0);

            // WEB FRONT BOTTOM - SLOTTED 
            mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontBot_U, CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesU, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);

            // The bottom web notch puts the full-span edge on the top flange.
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchChamferedWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchChamferedWRTopProfileCutThrough);

            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFBotComponents.Width, mNotchChamferedWFBotComponents.Depth });

            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType>() { FaceType.WebFront, FaceType.WebRear, 0 });

            AddChamferedNotch(0);

            // *********************************
            // ********** SIDE NOTCHES *********
            // *********************************
            // ********** TOP FLANGE ***********
            // TOP FLANGE - SLOTTED TOP
            mBuildCopePattern = new CopePattern(IDNotchChamferedTopFlangeOnlyTop_U, CutTypeFlags.CornerNotchChamfered, mProfilesU, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);

            // U has only two side notches, top flange top span and bottom flange bottom span. Both
            // are rejected when an inner plate face is crossed.
            mBuildCopePattern.AddProfilePattern(mNotchChamferedTFTopProfile);

            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedTFTopComponents.Width, mNotchChamferedTFTopComponents.Depth });

            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });

            AddChamferedNotch(0);
            // ********** BOTTOM FLANGE ***********
            // BOTTOM FLANGE - SLOTTED BOT
            mBuildCopePattern = new CopePattern(IDNotchChamferedBotFlangeOnlyBot_U, CutTypeFlags.CornerNotchChamfered, mProfilesU, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);

            mBuildCopePattern.AddProfilePattern(mNotchChamferedBFBotProfile);

            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedBFBotComponents.Width, mNotchChamferedBFBotComponents.Depth });

            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });

            AddChamferedNotch(0);
        }

        /// <summary>
        /// Builds the L-section set: one full-depth web notch that cuts through both flanges, one
        /// web-only notch, and one top-flange notch on the flange coping axis.
        /// </summary>
        void Build_ChamferedNotch_L()
        {
            // *************************************************
            // ********** CENTRAL WEB NOTCHES ******************
            // *************************************************
            // WEB FRONT BOTTOM - SLOTTED 
            mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontBot_L, CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesL, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);

            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchChamferedWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchChamferedWRTopProfileCutThrough);

            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFBotComponents.Width, mNotchChamferedWFBotComponents.Depth });

            // Must cross both web faces of an inner plate.
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType>() { FaceType.WebFront, FaceType.WebRear, 0 });

            AddChamferedNotch(0);

            // WEB FRONT ONLY - SLOTTED TOP
            mBuildCopePattern = new CopePattern(IDNotchChamferedWebFrontOnlyTop_L, CutTypeFlags.CornerNotchChamfered, mProfilesL, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);

            // This one is not full depth: it covers only the web front top and web rear bottom
            // spans, and it matches only when no web inner-plate face is crossed.
            mBuildCopePattern.AddProfilePattern(mNotchChamferedWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchChamferedWRBotProfileCutThrough);

            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedWFTopComponents.Width, mNotchChamferedWFTopComponents.Depth });

            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.WebFront, FaceType.WebRear, 0 });

            AddChamferedNotch(0);

            // *************************************************
            // ********** SIDE NOTCHES *************************
            // *************************************************
            // TOP FLANGE - SLOTTED TOP
            mBuildCopePattern = new CopePattern(IDNotchChamferedTopFlangeOnlyTop_L, CutTypeFlags.CornerNotchChamfered, mProfilesL, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);

            mBuildCopePattern.AddProfilePattern(mNotchChamferedTFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchChamferedBFBotProfileCutThrough);

            mBuildCopePattern.AddEdgeComponents(new string[] { mNotchChamferedTFTopComponents.Width, mNotchChamferedTFTopComponents.Depth });

            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });

            // This is the last pattern of the L set. Its offset of 0 makes the depth default equal
            // to the width default.
            AddChamferedNotch(0);
        }
        #endregion
    }
 }

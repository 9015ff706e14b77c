using System;
using System.Collections.Generic;

namespace TALLENEX.Applications.Cam
{
    public partial class CopeLibrary
    {
        /// <summary>
        /// IDs of the middle square notches with ratholes; each equals its property name without
        /// the ID prefix and with "NotchSquareMiddleRathole" for "MidNotchRathole".
        /// </summary>
        public static string IDMidNotchRatholeWebBot_B { get { return "NotchSquareMiddleRatholeWebBot_B"; } }
        public static string IDMidNotchRatholeWebTop_B { get { return "NotchSquareMiddleRatholeWebTop_B"; } }
        public static string IDMidNotchRatholeFlangeBot_L { get { return "NotchSquareMiddleRatholeFlangeBot_L"; } }
        public static string IDMidNotchRatholeWebTop_L { get { return "NotchSquareMiddleRatholeWebTop_L"; } }
        public static string IDMidNotchRatholeBotFlangeBot_U { get { return "NotchSquareMiddleRatholeBotFlangeBot_U"; } }
        public static string IDMidNotchRatholeTopFlangeBot_U { get { return "NotchSquareMiddleRatholeTopFlangeBot_U"; } }
        public static string IDMidNotchRatholeBotFlangeBot_I { get { return "NotchSquareMiddleRatholeBotFlangeBot_I"; } }
        public static string IDMidNotchRatholeBotFlangeTop_I { get { return "NotchSquareMiddleRatholeBotFlangeTop_I"; } }
        public static string IDMidNotchRatholeTopFlangeBot_I { get { return "NotchSquareMiddleRatholeTopFlangeBot_I"; } }
        public static string IDMidNotchRatholeTopFlangeTop_I { get { return "NotchSquareMiddleRatholeTopFlangeTop_I"; } }
        public static string IDMidNotchRatholeWebBot_T { get { return "NotchSquareMiddleRatholeWebBot_T"; } }
        public static string IDMidNotchRatholeFlangeBot_T { get { return "NotchSquareMiddleRatholeFlangeBot_T"; } }
        public static string IDMidNotchRatholeFlangeTop_T { get { return "NotchSquareMiddleRatholeFlangeTop_T"; } }

        public static string IDNotchCentreRathole_BF_Full_I { get { return "NotchSquareRatholeCentreBotFlange_Full_I"; } }
        public static string IDNotchCentreRathole_WF_Full_I { get { return "NotchSquareRatholeCentreWebFront_Full_I"; } }
        public static string IDNotchCentreRathole_BF_Full_M { get { return "NotchSquareRatholeCentreBotFlange_Full_M"; } }
        public static string IDNotchCentreRathole_WF_Full_M { get { return "NotchSquareRatholeCentreWebFront_Full_M"; } }

        /// <summary>
        /// Which flange corner a partial depth notch cuts; the web notch of set depth is on the
        /// web face that meets that corner.
        /// </summary>
        private enum PartialNotch
        {
            BotFlangeTop,
            BotFlangeBot,
            TopFlangeTop,
            TopFlangeBot
        }

        /// <summary>
        /// The Hadfab library is the GalvoLin set of machine macros.
        /// </summary>
        private void BuildHadFabLibrary()
        {
            BuildGalvoLinLibrary();
        }

        private void DelegateSet_Bevel(CopeVariable var, int bevelIndex, string bevelAngleVariableName, string bevelDepthVariableName)
        {
            DelegateSet_Bevel(var, bevelIndex, bevelAngleVariableName, bevelDepthVariableName, null, null, null, null, null);
        }

        /// <summary>
        /// A flange corner notch paired with a web notch of set depth, as the M partial notches:
        /// bottom flange top with web front bottom, bottom flange bottom with web rear top, top
        /// flange top with web rear bottom, top flange bottom with web front top.
        /// </summary>
        private void AddSquareNotchPartial(string id, DSTVShapeType profiles, PartialNotch which, bool rathole = false)
        {
            List<FaceType>[] axes = { mCopingAxisBotFlangeAndWebFront, mCopingAxisBotFlangeAndWebRear, mCopingAxisTopFlangeAndWebRear, mCopingAxisTopFlangeAndWebFront };
            ProfilePattern[] flange = rathole
                ? new[] { mNotchSquareRatholeBFTopProfile, mNotchSquareRatholeBFBotProfile, mNotchSquareRatholeTFTopProfile, mNotchSquareRatholeTFBotProfile }
                : new[] { mNotchSquareBFTopProfile, mNotchSquareBFBotProfile, mNotchSquareTFTopProfile, mNotchSquareTFBotProfile };
            ProfilePattern[] web = rathole
                ? new[] { mNotchSquareRatholeWFBotProfile, mNotchSquareRatholeWRTopProfile, mNotchSquareRatholeWRBotProfile, mNotchSquareRatholeWFTopProfile }
                : new[] { mNotchSquareWFBotProfile, mNotchSquareWRTopProfile, mNotchSquareWRBotProfile, mNotchSquareWFTopProfile };
            NotchSquareComponents[] flangeComponents = { mNotchSquareBFTopComponents, mNotchSquareBFBotComponents, mNotchSquareTFTopComponents, mNotchSquareTFBotComponents };
            NotchSquareComponents[] depthComponents = { mDepthAxisNotchSquareWFBotComponents, mDepthAxisNotchSquareWRTopComponents, mDepthAxisNotchSquareWRBotComponents, mDepthAxisNotchSquareWFTopComponents };
            int i = (int)which;

            mBuildCopePattern = new CopePattern(id, CutTypeFlags.CornerNotchSquarePartialDepth, profiles, mSidesLeftRight, axes[i], CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(flange[i]);
            mBuildCopePattern.AddProfilePattern(web[i]);
            mBuildCopePattern.AddEdgeComponents(flangeComponents[i].Width, flangeComponents[i].Height, flangeComponents[i].Radius);
            mBuildCopePattern.AddEdgeComponents(depthComponents[i].Width, depthComponents[i].Height, depthComponents[i].Radius);
            if (rathole)
                AddSquareNotchRatholePartialDepth(0, flangeComponents[i], depthComponents[i]);
            else
                AddSquareNotchPartialDepth(0, flangeComponents[i], depthComponents[i]);
        }

        /// <summary>
        /// AddSquareNotch with the rathole delegates.
        /// </summary>
        private void AddSquareNotchRathole(double defaultSideOffsetY, NotchSquareComponents copingAxisComponents)
        {
            mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramWidthExpressions);
            mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramHeightExpressions);
            mBuildCopePattern.MapVariable(SpanVariableNames[0], mDefaultNotchSize, new[] { NotchComponentWidth }, new[] { NotchComponent_DiagramWidthExpression + "0", NotchComponent_DiagramWidthExpression + "1" });
            mBuildCopePattern.MapVariable(SpanVariableNames[1], mDefaultNotchSize + defaultSideOffsetY, new[] { NotchComponentHeight }, new[] { NotchComponent_DiagramHeightExpression + "0", NotchComponent_DiagramHeightExpression + "1" });
            mBuildCopePattern.MapVariable(RadiusVariableNames[0], mDefaultNotchRadius, new[] { NotchComponentRadius });
            mBuildCopePattern.AddDelegateVariableBounds(DelegateBounds_SquareNotchRathole);
            mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_SquareNotchRathole, DelegateSet_SquareNotchRathole);
            AddPattern(mBuildCopePattern);
        }

        /// <summary>
        /// AddSquareNotchPartialDepth with the rathole delegates.
        /// </summary>
        private void AddSquareNotchRatholePartialDepth(double defaultSideOffsetY, NotchSquareComponents copingAxisComponents, NotchSquareComponents depthAxisComponents)
        {
            mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramWidthExpressions);
            mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramHeightExpressions);
            mBuildCopePattern.AddEdgeComponents(depthAxisComponents.diagramHeightExpressions);
            mBuildCopePattern.MapVariable(SpanVariableNames[0], mDefaultNotchSize, new[] { NotchComponentWidth }, new[] { NotchComponent_DiagramWidthExpression + "0", NotchComponent_DiagramWidthExpression + "1" });
            mBuildCopePattern.MapVariable(SpanVariableNames[1], mDefaultNotchSize + defaultSideOffsetY, new[] { NotchComponentHeight }, new[] { NotchComponent_DiagramHeightExpression + "0", NotchComponent_DiagramHeightExpression + "1" });
            mBuildCopePattern.MapVariable(SpanVariableNames[2], mDefaultNotchSize, new[] { NotchComponentDepthHeight, NotchComponentDepthRadius }, new[] { NotchComponentDepth_DiagramHeightExpression + "0", NotchComponentDepth_DiagramHeightExpression + "1" });
            mBuildCopePattern.MapVariable(RadiusVariableNames[0], mDefaultNotchRadius, new[] { NotchComponentRadius });
            mBuildCopePattern.MapVariable(RadiusVariableNames[1], mDefaultNotchRadius, new[] { NotchComponentDepthRadius });
            mBuildCopePattern.AddDelegateVariableBounds(DelegateBounds_SquareNotchRathole);
            mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_SquareNotchRathole, DelegateSet_SquareNotchRathole);
            AddPattern(mBuildCopePattern);
        }

        private void Build_SquareNotch_I()
        {
            mBuildCopePattern = new CopePattern(IDNotchSquareWebFrontTop_I, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius);
            AddSquareNotch(0, mNotchSquareWFTopComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareWebFrontBot_I, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRTopProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius);
            AddSquareNotch(0, mNotchSquareWFBotComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeTop_Full_I, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotch(0.5, mNotchSquareBFTopComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeBot_Full_I, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFTopProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotch(0.5, mNotchSquareBFBotComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeOnlyTop_I, CutTypeFlags.CornerNotchSquare, mProfilesI, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFTopProfile);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotch(0, mNotchSquareBFTopComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeOnlyBot_I, CutTypeFlags.CornerNotchSquare, mProfilesI, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFBotProfile);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotch(0, mNotchSquareBFBotComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareTopFlangeOnlyTop_I, CutTypeFlags.CornerNotchSquare, mProfilesI, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFTopProfile);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotch(0, mNotchSquareTFTopComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareTopFlangeOnlyBot_I, CutTypeFlags.CornerNotchSquare, mProfilesI, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFBotProfile);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareTFBotComponents.Width, mNotchSquareTFBotComponents.Height, mNotchSquareTFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotch(0, mNotchSquareTFBotComponents);
            AddSquareNotchPartial(IDNotchSquareBotFlangeTop_Partial_I, mProfilesI, PartialNotch.BotFlangeTop);
            AddSquareNotchPartial(IDNotchSquareBotFlangeBot_Partial_I, mProfilesI, PartialNotch.BotFlangeBot);
            AddSquareNotchPartial(IDNotchSquareTopFlangeTop_Partial_I, mProfilesI, PartialNotch.TopFlangeTop);
            AddSquareNotchPartial(IDNotchSquareTopFlangeBot_Partial_I, mProfilesI, PartialNotch.TopFlangeBot);
        }

        private void Build_SquareNotch_U()
        {
            mBuildCopePattern = new CopePattern(IDNotchSquareWebFrontTop_U, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesU, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType>() { FaceType.WebFront, FaceType.WebRear, 0 });
            AddSquareNotch(0, mNotchSquareWFTopComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareWebFrontBot_U, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesU, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRTopProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType>() { FaceType.WebFront, FaceType.WebRear, 0 });
            AddSquareNotch(0, mNotchSquareWFBotComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareTopFlangeOnlyTop_U, CutTypeFlags.CornerNotchSquare, mProfilesU, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFTopProfile);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotch(0, mNotchSquareTFTopComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareBotFlangeOnlyBot_U, CutTypeFlags.CornerNotchSquare, mProfilesU, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFBotProfile);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotch(0, mNotchSquareBFBotComponents);
            AddSquareNotchPartial(IDNotchSquareBotFlangeTop_Partial_U, mProfilesU, PartialNotch.BotFlangeTop);
            AddSquareNotchPartial(IDNotchSquareTopFlangeBot_Partial_U, mProfilesU, PartialNotch.TopFlangeBot);
        }

        private void Build_SquareNotch_L()
        {
            mBuildCopePattern = new CopePattern(IDNotchSquareWebFrontBot_L, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesL, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRTopProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType>() { FaceType.WebFront, FaceType.WebRear, 0 });
            AddSquareNotch(0, mNotchSquareWFBotComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareWebFrontOnlyTop_L, CutTypeFlags.CornerNotchSquare, mProfilesL, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareWRBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.WebFront, FaceType.WebRear, 0 });
            AddSquareNotch(0, mNotchSquareWFTopComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareTopFlangeOnlyTop_L, CutTypeFlags.CornerNotchSquare, mProfilesL, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareTFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareBFBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotch(0, mNotchSquareTFTopComponents);
            AddSquareNotchPartial(IDNotchSquareBotFlangeTop_Partial_L, mProfilesL, PartialNotch.BotFlangeTop);
        }

        private void Build_SquareNotch_T()
        {
            mBuildCopePattern = new CopePattern( IDNotchSquareWebFrontTop_T, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesT,
                                                 mSidesLeftRight, mCopingAxisWeb );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( mNotchSquareWFTopProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchSquareWRBotProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents(mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.WebFront, FaceType.WebRear, 0} );
            AddSquareNotch(0, mNotchSquareWFTopComponents);
            mBuildCopePattern = new CopePattern( IDNotchSquareWebFrontBot_T, CutTypeFlags.CornerNotchSquare,
                                                 mProfilesT, mSidesLeftRight, mCopingAxisWeb );
            mBuildCopePattern.AddProfilePattern( mNotchSquareWFBotProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchSquareWRTopProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents(mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.WebFront, FaceType.WebRear, 0} );
            AddSquareNotch(0, mNotchSquareWFBotComponents);
            mBuildCopePattern = new CopePattern( IDNotchSquareBotFlangeTop_Full_T, CutTypeFlags.CornerNotchSquareFullDepth, 
                                                 mProfilesT, mSidesLeftRight, mCopingAxisFlanges );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebRear,  CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( mNotchSquareBFTopProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchSquareTFBotProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.TopFlange, FaceType.BotFlange, 0} );
            AddSquareNotch(0.5, mNotchSquareBFTopComponents);
            mBuildCopePattern = new CopePattern( IDNotchSquareBotFlangeBot_Full_T, CutTypeFlags.CornerNotchSquareFullDepth,
                                                 mProfilesT, mSidesLeftRight, mCopingAxisFlanges );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebRear,  CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( mNotchSquareBFBotProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchSquareTFTopProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.TopFlange, FaceType.BotFlange, 0} );
            AddSquareNotch(0.5, mNotchSquareBFBotComponents);
            mBuildCopePattern = new CopePattern( IDNotchSquareBotFlangeOnlyTop_T, CutTypeFlags.CornerNotchSquare, 
                                                 mProfilesT, mSidesLeftRight, mCopingAxisFlanges );
            mBuildCopePattern.AddProfilePattern( mNotchSquareBFTopProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchSquareTFBotProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.TopFlange, FaceType.BotFlange, 0} );
            AddSquareNotch(0, mNotchSquareBFTopComponents);
            mBuildCopePattern = new CopePattern( IDNotchSquareBotFlangeOnlyBot_T, CutTypeFlags.CornerNotchSquare, 
                                                 mProfilesT, mSidesLeftRight, mCopingAxisFlanges );
            mBuildCopePattern.AddProfilePattern( mNotchSquareBFBotProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchSquareTFTopProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.TopFlange, FaceType.BotFlange, 0} );
            AddSquareNotch(0, mNotchSquareBFBotComponents);
            AddSquareNotchPartial(IDNotchSquareBotFlangeTop_Partial_T, mProfilesT, PartialNotch.BotFlangeTop);
            AddSquareNotchPartial(IDNotchSquareBotFlangeBot_Partial_T, mProfilesT, PartialNotch.BotFlangeBot);
        }

        private void Build_SquareNotchRathole_Shared()
        {
			mBuildCopePattern = new CopePattern(
				IDNotchSquareRatholeBotFlangeTop_Full_UL, 
				CutTypeFlags.CornerNotchSquareFullDepth, 
				mProfilesUL, 
				mSidesLeftRight, 
				mCopingAxisFlanges,
				CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFBotProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFTopProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
			mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
			mBuildCopePattern.AddEdgeComponents(new string[] {
				mNotchSquareTFBotComponents.Width,
				mNotchSquareTFBotComponents.Height,
				mNotchSquareTFBotComponents.Radius });
			AddSquareNotchRathole(0.0, mNotchSquareTFBotComponents);
        }

        private void Build_SquareNotchRathole_B()
        {
			mBuildCopePattern = new CopePattern(
				IDNotchSquareRatholeWebFrontTop_B, 
				CutTypeFlags.CornerNotchSquare,
				mProfilesB, 
				mSidesLeftRight, 
				mCopingAxisWeb,
				CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfileCutThrough);
			mBuildCopePattern.AddEdgeComponents(new string[] {
				mNotchSquareWFTopComponents.Width,
				mNotchSquareWFTopComponents.Height,
				mNotchSquareWFTopComponents.Radius });
			AddSquareNotchRathole(0.0, mNotchSquareWFTopComponents);
			mBuildCopePattern = new CopePattern(
				IDNotchSquareRatholeWebFrontBot_B, 
				CutTypeFlags.CornerNotchSquare,
				mProfilesB, 
				mSidesLeftRight, 
				mCopingAxisWeb,
				CopePattern.Flags.None);
			mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfileCutThrough);
			mBuildCopePattern.AddEdgeComponents(new string[] {
				mNotchSquareWFBotComponents.Width,
				mNotchSquareWFBotComponents.Height,
				mNotchSquareWFBotComponents.Radius });
			AddSquareNotchRathole(0.0, mNotchSquareWFBotComponents);
        }

        private void Build_SquareNotchRathole_I()
        {
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeWebFrontTop_I, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius);
            AddSquareNotchRathole(0, mNotchSquareWFTopComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeWebFrontBot_I, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius);
            AddSquareNotchRathole(0, mNotchSquareWFBotComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeTop_Full_I, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotchRathole(0.5, mNotchSquareBFTopComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeBot_Full_I, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFTopProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotchRathole(0.5, mNotchSquareBFBotComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeOnlyTop_I, CutTypeFlags.CornerNotchSquare, mProfilesI, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFTopProfile);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotchRathole(0, mNotchSquareBFTopComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeOnlyBot_I, CutTypeFlags.CornerNotchSquare, mProfilesI, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFBotProfile);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotchRathole(0, mNotchSquareBFBotComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeTopFlangeOnlyTop_I, CutTypeFlags.CornerNotchSquare, mProfilesI, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFTopProfile);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotchRathole(0, mNotchSquareTFTopComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeTopFlangeOnlyBot_I, CutTypeFlags.CornerNotchSquare, mProfilesI, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFBotProfile);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareTFBotComponents.Width, mNotchSquareTFBotComponents.Height, mNotchSquareTFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotchRathole(0, mNotchSquareTFBotComponents);
            AddSquareNotchPartial(IDNotchSquareRatholeBotFlangeTop_Partial_I, mProfilesI, PartialNotch.BotFlangeTop, true);
            AddSquareNotchPartial(IDNotchSquareRatholeBotFlangeBot_Partial_I, mProfilesI, PartialNotch.BotFlangeBot, true);
            AddSquareNotchPartial(IDNotchSquareRatholeTopFlangeTop_Partial_I, mProfilesI, PartialNotch.TopFlangeTop, true);
            AddSquareNotchPartial(IDNotchSquareRatholeTopFlangeBot_Partial_I, mProfilesI, PartialNotch.TopFlangeBot, true);
        }

        private void Build_SquareNotchRathole_U()
        {
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeWebFrontTop_U, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesU, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType>() { FaceType.WebFront, FaceType.WebRear, 0 });
            AddSquareNotchRathole(0, mNotchSquareWFTopComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeWebFrontBot_U, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesU, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType>() { FaceType.WebFront, FaceType.WebRear, 0 });
            AddSquareNotchRathole(0, mNotchSquareWFBotComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeTopFlangeOnlyTop_U, CutTypeFlags.CornerNotchSquare, mProfilesU, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFTopProfile);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotchRathole(0, mNotchSquareTFTopComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeOnlyBot_U, CutTypeFlags.CornerNotchSquare, mProfilesU, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFBotProfile);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotchRathole(0, mNotchSquareBFBotComponents);
            AddSquareNotchPartial(IDNotchSquareRatholeBotFlangeTop_Partial_U, mProfilesU, PartialNotch.BotFlangeTop, true);
            AddSquareNotchPartial(IDNotchSquareRatholeTopFlangeBot_Partial_U, mProfilesU, PartialNotch.TopFlangeBot, true);
        }

        private void Build_SquareNotchRathole_L()
        {
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeWebFrontBot_L, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesL, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate, new List<ValueType>() { FaceType.WebFront, FaceType.WebRear, 0 });
            AddSquareNotchRathole(0, mNotchSquareWFBotComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeWebFrontOnlyTop_L, CutTypeFlags.CornerNotchSquare, mProfilesL, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.WebFront, FaceType.WebRear, 0 });
            AddSquareNotchRathole(0, mNotchSquareWFTopComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeTopFlangeOnlyTop_L, CutTypeFlags.CornerNotchSquare, mProfilesL, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFBotProfileCutThrough);
            mBuildCopePattern.AddEdgeComponents(mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch(DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate, new List<ValueType>() { FaceType.BotFlange, FaceType.TopFlange, 0 });
            AddSquareNotchRathole(0, mNotchSquareTFTopComponents);
            AddSquareNotchPartial(IDNotchSquareRatholeBotFlangeTop_Partial_L, mProfilesL, PartialNotch.BotFlangeTop, true);
        }

        private void Build_SquareNotchRathole_T()
        {
            mBuildCopePattern = new CopePattern( IDNotchSquareRatholeWebFrontTop_T, CutTypeFlags.CornerNotchSquareFullDepth, mProfilesT,
                                                 mSidesLeftRight, mCopingAxisWeb );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( mNotchSquareRatholeWFTopProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchSquareRatholeWRBotProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents(mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.WebFront, FaceType.WebRear, 0} );
            AddSquareNotchRathole(0, mNotchSquareWFTopComponents);
            mBuildCopePattern = new CopePattern( IDNotchSquareRatholeWebFrontBot_T, CutTypeFlags.CornerNotchSquare,
                                                 mProfilesT, mSidesLeftRight, mCopingAxisWeb );
            mBuildCopePattern.AddProfilePattern( mNotchSquareRatholeWFBotProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchSquareRatholeWRTopProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents(mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.WebFront, FaceType.WebRear, 0} );
            AddSquareNotchRathole(0, mNotchSquareWFBotComponents);
            mBuildCopePattern = new CopePattern( IDNotchSquareRatholeBotFlangeTop_Full_T, CutTypeFlags.CornerNotchSquareFullDepth, 
                                                 mProfilesT, mSidesLeftRight, mCopingAxisFlanges );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebRear,  CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( mNotchSquareRatholeBFTopProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchSquareRatholeTFBotProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.TopFlange, FaceType.BotFlange, 0} );
            AddSquareNotchRathole(0.5, mNotchSquareBFTopComponents);
            mBuildCopePattern = new CopePattern( IDNotchSquareRatholeBotFlangeBot_Full_T, CutTypeFlags.CornerNotchSquareFullDepth,
                                                 mProfilesT, mSidesLeftRight, mCopingAxisFlanges );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebRear,  CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( mNotchSquareRatholeBFBotProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchSquareRatholeTFTopProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.TopFlange, FaceType.BotFlange, 0} );
            AddSquareNotchRathole(0.5, mNotchSquareBFBotComponents);
            mBuildCopePattern = new CopePattern( IDNotchSquareRatholeBotFlangeOnlyTop_T, CutTypeFlags.CornerNotchSquare, 
                                                 mProfilesT, mSidesLeftRight, mCopingAxisFlanges );
            mBuildCopePattern.AddProfilePattern( mNotchSquareRatholeBFTopProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchSquareRatholeTFBotProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius);
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.TopFlange, FaceType.BotFlange, 0} );
            AddSquareNotchRathole(0, mNotchSquareBFTopComponents);
            mBuildCopePattern = new CopePattern( IDNotchSquareRatholeBotFlangeOnlyBot_T, CutTypeFlags.CornerNotchSquare, 
                                                 mProfilesT, mSidesLeftRight, mCopingAxisFlanges );
            mBuildCopePattern.AddProfilePattern( mNotchSquareRatholeBFBotProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchSquareRatholeTFTopProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents(mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius);
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.TopFlange, FaceType.BotFlange, 0} );
            AddSquareNotchRathole(0, mNotchSquareBFBotComponents);
            AddSquareNotchPartial(IDNotchSquareRatholeBotFlangeTop_Partial_T, mProfilesT, PartialNotch.BotFlangeTop, true);
            AddSquareNotchPartial(IDNotchSquareRatholeBotFlangeBot_Partial_T, mProfilesT, PartialNotch.BotFlangeBot, true);
        }

        private void Build_SquareNotchRathole_M()
        {
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeTop_Full_M, CutTypeFlags.CornerNotchSquareFullDepth,
                mProfilesM, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
                mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, false,
                    mEdgeLineVerticalDown));
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFTopProfileCutThrough);
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFBotProfileCutThrough);
                mBuildCopePattern.AddEdgeComponents(mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius);
                AddSquareNotchRathole(0, mNotchSquareBFTopComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeBot_Full_M, CutTypeFlags.CornerNotchSquareFullDepth,
                mProfilesM, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
                mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, false, mEdgeLineVerticalDown));
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFBotProfileCutThrough);
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFTopProfileCutThrough);
                mBuildCopePattern.AddEdgeComponents(mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius);
                AddSquareNotchRathole(0, mNotchSquareBFBotComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeWebFrontTop_Full_M, CutTypeFlags.CornerNotchSquareFullDepth,
                mProfilesM, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
                mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfileCutThrough);
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfileCutThrough);
                mBuildCopePattern.AddEdgeComponents(mNotchSquareWFTopComponents.Width, mNotchSquareWFTopComponents.Height, mNotchSquareWFTopComponents.Radius);
                AddSquareNotchRathole(0, mNotchSquareWFTopComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeWebFrontBot_Full_M, CutTypeFlags.CornerNotchSquareFullDepth,
                mProfilesM, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
                mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown));
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfileCutThrough);
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfileCutThrough);
                mBuildCopePattern.AddEdgeComponents(mNotchSquareWFBotComponents.Width, mNotchSquareWFBotComponents.Height, mNotchSquareWFBotComponents.Radius);
                AddSquareNotchRathole(0, mNotchSquareWFBotComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeTop_Partial_M, CutTypeFlags.CornerNotchSquarePartialDepth,
                mProfilesM, mSidesLeftRight, mCopingAxisBotFlangeAndWebFront, CopePattern.Flags.None);
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFTopProfile);
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFBotProfile);
                mBuildCopePattern.AddEdgeComponents(mNotchSquareBFTopComponents.Width, mNotchSquareBFTopComponents.Height, mNotchSquareBFTopComponents.Radius);
                mBuildCopePattern.AddEdgeComponents(mDepthAxisNotchSquareWFBotComponents.Width,
                        mDepthAxisNotchSquareWFBotComponents.Height, mDepthAxisNotchSquareWFBotComponents.Radius);
                AddSquareNotchRatholePartialDepth(0, mNotchSquareBFTopComponents, mDepthAxisNotchSquareWFBotComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeBotFlangeBot_Partial_M, CutTypeFlags.CornerNotchSquarePartialDepth,
                mProfilesM, mSidesLeftRight, mCopingAxisBotFlangeAndWebRear, CopePattern.Flags.None);
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeBFBotProfile);
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRTopProfile);
                mBuildCopePattern.AddEdgeComponents(mNotchSquareBFBotComponents.Width, mNotchSquareBFBotComponents.Height, mNotchSquareBFBotComponents.Radius);
                mBuildCopePattern.AddEdgeComponents(mDepthAxisNotchSquareWRTopComponents.Width,
                        mDepthAxisNotchSquareWRTopComponents.Height, mDepthAxisNotchSquareWRTopComponents.Radius);
                AddSquareNotchRatholePartialDepth(0, mNotchSquareBFBotComponents, mDepthAxisNotchSquareWRTopComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeTopFlangeTop_Partial_M, CutTypeFlags.CornerNotchSquarePartialDepth,
                mProfilesM, mSidesLeftRight, mCopingAxisTopFlangeAndWebRear, CopePattern.Flags.None);
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFTopProfile);
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWRBotProfile);
                mBuildCopePattern.AddEdgeComponents(mNotchSquareTFTopComponents.Width, mNotchSquareTFTopComponents.Height, mNotchSquareTFTopComponents.Radius);
                mBuildCopePattern.AddEdgeComponents(mDepthAxisNotchSquareWRBotComponents.Width,
                        mDepthAxisNotchSquareWRBotComponents.Height, mDepthAxisNotchSquareWRBotComponents.Radius);
                AddSquareNotchRatholePartialDepth(0, mNotchSquareTFTopComponents, mDepthAxisNotchSquareWRBotComponents);
            mBuildCopePattern = new CopePattern(IDNotchSquareRatholeTopFlangeBot_Partial_M, CutTypeFlags.CornerNotchSquarePartialDepth,
                mProfilesM, mSidesLeftRight, mCopingAxisTopFlangeAndWebFront, CopePattern.Flags.None);
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeTFBotProfile);
                mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeWFTopProfile);
                mBuildCopePattern.AddEdgeComponents(mNotchSquareTFBotComponents.Width, mNotchSquareTFBotComponents.Height, mNotchSquareTFBotComponents.Radius);
                mBuildCopePattern.AddEdgeComponents(mDepthAxisNotchSquareWFTopComponents.Width,
                        mDepthAxisNotchSquareWFTopComponents.Height, mDepthAxisNotchSquareWFTopComponents.Radius);
                AddSquareNotchRatholePartialDepth(0, mNotchSquareTFBotComponents, mDepthAxisNotchSquareWFTopComponents);
        }

        /// <summary>
        /// As BuildNotchSquareMidComponents, with rathole corners.
        /// </summary>
        private void BuildNotchSquareMidRatholeComponents()
        {
            mMidNotchSquareRatholeEdgePatternProfileBot = new List<EdgePattern>() { mEdgeLineVerticalUp, mArcEdgeTLQuadrantCWRathole, mEdgeLineHorizRight, mArcEdgeTRQuadrantCWRathole, mEdgeLineVerticalDown };
            mMidNotchSquareRatholeEdgePatternProfileTop = new List<EdgePattern>() { mEdgeLineVerticalDown, mArcEdgeBLQuadrantACWRathole, mEdgeLineHorizRight, mArcEdgeBRQuadrantACWRathole, mEdgeLineVerticalUp };
            for (int i = 1; i <= 3; i++)
            {
                mMidNotchSquareRatholeEdgePatternProfileBot[i] = mMidNotchSquareRatholeEdgePatternProfileBot[i].CloneAndSetOptional();
                mMidNotchSquareRatholeEdgePatternProfileTop[i] = mMidNotchSquareRatholeEdgePatternProfileTop[i].CloneAndSetOptional();
            }

            mMidNotchSquareRatholeBFBotProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Mid, true, mMidNotchSquareRatholeEdgePatternProfileBot);
            mMidNotchSquareRatholeTFTopProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Mid, true, mMidNotchSquareRatholeEdgePatternProfileTop);
            mMidNotchSquareRatholeBFTopProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Mid, true, mMidNotchSquareRatholeEdgePatternProfileTop);
            mMidNotchSquareRatholeTFBotProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Mid, true, mMidNotchSquareRatholeEdgePatternProfileBot);

            mMidNotchSquareRatholeBFBotProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Mid, false, mMidNotchSquareRatholeEdgePatternProfileBot);
            mMidNotchSquareRatholeTFTopProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Mid, false, mMidNotchSquareRatholeEdgePatternProfileTop);
            mMidNotchSquareRatholeBFTopProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Mid, false, mMidNotchSquareRatholeEdgePatternProfileTop);
            mMidNotchSquareRatholeTFBotProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Mid, false, mMidNotchSquareRatholeEdgePatternProfileBot);

            mMidNotchSquareRatholeWFTopProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Mid, true, mMidNotchSquareRatholeEdgePatternProfileTop);
            mMidNotchSquareRatholeWFBotProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Mid, true, mMidNotchSquareRatholeEdgePatternProfileBot);
            mMidNotchSquareRatholeWRTopProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Mid, true, mMidNotchSquareRatholeEdgePatternProfileTop);
            mMidNotchSquareRatholeWRBotProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Mid, true, mMidNotchSquareRatholeEdgePatternProfileBot);
        }

        private void BuildNotchSquareMidRatholeLibrary()
        {
            Build_SquareMidRatholeNotch_B();
            Build_SquareMidRatholeNotch_L();
            Build_SquareMidRatholeNotch_U();
            Build_SquareMidRatholeNotch_I();
            Build_SquareMidRatholeNotch_T();
        }

        /// <summary>
        /// As BuildNotchSquareCentreComponents' edge list, with rathole corners; the centre notch
        /// components are shared.
        /// </summary>
        private void BuildNotchSquareCentreRatholeComponents()
        {
            mNotchSquareRatholeCentrePattern = new List<EdgePattern>() { mEdgeLineVerticalDown, mEdgeLineHorizRight, mArcEdgeTRQuadrantCWRathole, mEdgeLineVerticalDown, mArcEdgeBRQuadrantCWRathole, mEdgeLineHorizLeft, mEdgeLineVerticalDown };
            mNotchSquareRatholeCentrePattern[2] = mNotchSquareRatholeCentrePattern[2].CloneAndSetOptional();
            mNotchSquareRatholeCentrePattern[4] = mNotchSquareRatholeCentrePattern[4].CloneAndSetOptional();

            mNotchSquareRatholeCentreBFProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mNotchSquareRatholeCentrePattern);
            mNotchSquareRatholeCentreTFProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mNotchSquareRatholeCentrePattern);
            mNotchSquareRatholeCentreBFProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mNotchSquareRatholeCentrePattern);
            mNotchSquareRatholeCentreTFProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mNotchSquareRatholeCentrePattern);
            mNotchSquareRatholeCentreWFProfile = new ProfilePattern(FaceType.WebFront, CopeSpan.Full, false, mNotchSquareRatholeCentrePattern);
            mNotchSquareRatholeCentreWRProfile = new ProfilePattern(FaceType.WebRear, CopeSpan.Full, false, mNotchSquareRatholeCentrePattern);
            mNotchSquareRatholeCentreWFProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mNotchSquareRatholeCentrePattern);
            mNotchSquareRatholeCentreWRProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mNotchSquareRatholeCentrePattern);
        }

        /// <summary>
        /// The full depth centre notches of Build_SquareCentreNotch, with rathole corners.
        /// </summary>
        private void BuildNotchSquareCentreRatholeLibrary()
        {
            mBuildCopePattern = new CopePattern(IDNotchCentreRathole_BF_Full_I, CutTypeFlags.CentreNotchSquareFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreTFProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreBFProfileCutThrough);
            AddCentreNotch(mNotchSquareCentreBFComponents);

            mBuildCopePattern = new CopePattern(IDNotchCentreRathole_WF_Full_I, CutTypeFlags.CentreNotchSquareFullDepth, mProfilesI, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreWFProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreWRProfileCutThrough);
            AddCentreNotch(mNotchSquareCentreWFComponents);

            mBuildCopePattern = new CopePattern(IDNotchCentreRathole_BF_Full_M, CutTypeFlags.CentreNotchSquareFullDepth, mProfilesM, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreTFProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreBFProfileCutThrough);
            AddCentreNotch(mNotchSquareCentreBFComponents);

            mBuildCopePattern = new CopePattern(IDNotchCentreRathole_WF_Full_M, CutTypeFlags.CentreNotchSquareFullDepth, mProfilesM, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreWFProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mNotchSquareRatholeCentreWRProfileCutThrough);
            AddCentreNotch(mNotchSquareCentreWFComponents);
        }
    }
}

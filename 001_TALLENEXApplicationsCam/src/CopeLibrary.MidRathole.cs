using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{
    public partial class CopeLibrary
    {
        /// <summary>
        /// Lazy&lt;T&gt; builds the single CopeLibrary on first access to Value, and by default
        /// only one thread runs the factory.
        /// </summary>
        private static readonly Lazy<CopeLibrary> _impl = new Lazy<CopeLibrary>(() => new CopeLibrary());

        // Various arrays of static variable names for ease of use
        public static string[] SpanVariableNames = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n" };
        public static string[] RadiusVariableNames = { "r", "s" };
        public static string[] AngleVariableNames = { "α", "β", "γ", "δ", "ε", "ζ", "η", "θ" };

        /// <summary>
        /// These two maps are inverses of each other, so a face added to one must also be added to
        /// the other. Using the indexer with a code that is not present throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<FaceType, string> FaceTypeToFaceCode
    = new Dictionary<FaceType, string>() { { FaceType.WebFront,"wf"},{FaceType.WebRear,"wr"},{FaceType.TopFlange,"tf"},{FaceType.BotFlange,"bf" }} ;

        public static Dictionary<string, FaceType> FaceCodeToFaceType
            = new Dictionary<string, FaceType>() { {"wf",FaceType.WebFront},{"wr",FaceType.WebRear },{ "tf",FaceType.TopFlange}, { "bf",FaceType.BotFlange} };

        /// <summary>
        /// Holds the assignment strings for a square centre notch: two widths, three heights and
        /// two radii, plus three diagram width and three diagram height entries derived from the
        /// expressions' prefixes.
        /// </summary>
        internal class NotchSquareCentreComponents
        {
            readonly string[] mWidthExpression;
            readonly string[] mHeightExpression;
            readonly string[] mRadiusExpression;
            readonly string[] mDiagramWidthExpressions;
            readonly string[] mDiagramHeightExpressions;

            /// <summary>
            /// If this private constructor is used, every array stays null.
            /// </summary>
            NotchSquareCentreComponents()
            {
            }

            public NotchSquareCentreComponents(string widthExpression0, string widthExpression1,
                string heightExpression0, string heightExpression1, string heightExpression2,
                string radiusExpression0, string radiusExpression1)
            {
                // Each entry joins a component name constant, "=" and the caller's expression. For
                // example, a widthExpression0 of "x" gives CentreNotchComponentWidth0 + "=x".
                mWidthExpression = new []
                {
                    CentreNotchComponentWidth0 + "=" + widthExpression0,
                    CentreNotchComponentWidth1+ "=" +widthExpression1
                };

                mHeightExpression = new[]
                {
                    CentreNotchComponentHeight0 + "=" + heightExpression0,
                    CentreNotchComponentHeight1 + "=" +heightExpression1,
                    CentreNotchComponentHeight2 + "=" + heightExpression2
                };

                mRadiusExpression = new[]
                {
                    CentreNotchComponentRadius0 + "=" + radiusExpression0,
                    CentreNotchComponentRadius1 + "=" +radiusExpression1,
                };

                // The prefix is the text up to and including the first '.', so "-tf.a" gives
                // "-tf." and then "tf." once the minus signs are removed. With no '.', IndexOf
                // returns -1, the length becomes 0 and the prefix is empty. A null expression
                // throws.
                string prefix0 = widthExpression0.Substring(0, widthExpression0.IndexOf(".") + 1);
                string prefix1 = widthExpression1.Substring(0, widthExpression1.IndexOf(".") + 1);
                // The third prefix is taken from the first height expression, not from a width
                // expression, and feeds the entries with suffix 2.
                string prefix2 = heightExpression0.Substring(0, heightExpression0.IndexOf(".") + 1);

                prefix0 = prefix0.Replace("-","");
                prefix1 = prefix1.Replace("-","");
                prefix2 = prefix2.Replace("-","");

                // With prefix0 "tf.", the first entry is NotchComponent_DiagramWidthExpression +
                // "0=tf.boundsEdge".
                mDiagramWidthExpressions = new[]
                {
                    NotchComponent_DiagramWidthExpression +"0=" +prefix0+"boundsEdge",
                    NotchComponent_DiagramWidthExpression+"1="+prefix1+"boundsEdge",
                    NotchComponent_DiagramWidthExpression+"2="+prefix2+"boundsEdge"
                };

                // Uses the same three prefixes as the width entries, so each height entry differs
                // from its width entry only in the name constant.
                mDiagramHeightExpressions = new[]
                {
                    NotchComponent_DiagramHeightExpression +"0=" + prefix0 +"boundsEdge",
                    NotchComponent_DiagramHeightExpression+"1="+prefix1+"boundsEdge",
                    NotchComponent_DiagramHeightExpression+"2="+prefix2+"boundsEdge"
                };
            }

            /// <summary>
            /// These properties return the stored arrays themselves, so changing an element from
            /// outside alters this object.
            /// </summary>
            public string[] Width => mWidthExpression;
            public string[] Height => mHeightExpression;
            public string[] Radius => mRadiusExpression;
            public string[] diagramWidthExpressions
            {
                get { return mDiagramWidthExpressions; }
            }

            public string[] diagramHeightExpressions
            {
                get { return mDiagramHeightExpressions; }
            }
        }

        /// <summary>
        /// For B shapes, two web patterns are built, one per cope side. Each pairs a front-face
        /// profile with the rear-face profile of the opposite side, such as WF bottom with WR top.
        /// </summary>
        private void Build_SquareMidRatholeNotch_B()
        {
            // web Cope
              mBuildCopePattern = new CopePattern(IDMidNotchRatholeWebBot_B,
                CutTypeFlags.MiddleNotchSquareRathole, mProfilesB, CopeSide.Bot, mCopingAxisWeb);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeWRTopProfileCutThrough);
            AddMidSquareNotch(mMidNotchSquareWFBotComponents);

            mBuildCopePattern = new CopePattern(IDMidNotchRatholeWebTop_B,
                CutTypeFlags.MiddleNotchSquareRathole, mProfilesB, CopeSide.Top, mCopingAxisWeb);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeWRBotProfileCutThrough);
            AddMidSquareNotch(mMidNotchSquareWFTopComponents);
        }
        
        /// <summary>
        /// For L shapes, the bottom pattern cuts the flanges along mCopingAxisFlanges, pairing the
        /// top-flange top profile with the bottom-flange bottom profile. The top pattern cuts the
        /// web.
        /// </summary>
        private void Build_SquareMidRatholeNotch_L()
        {
            mBuildCopePattern = new CopePattern(IDMidNotchRatholeFlangeBot_L,
                CutTypeFlags.MiddleNotchSquareRathole, mProfilesL, CopeSide.Bot, mCopingAxisFlanges);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeTFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeBFBotProfileCutThrough);
            AddMidSquareNotch(mMidNotchSquareBFBotComponents);

            mBuildCopePattern = new CopePattern(IDMidNotchRatholeWebTop_L,
                CutTypeFlags.MiddleNotchSquareRathole, mProfilesL, CopeSide.Top, mCopingAxisWeb);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeWFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeWRBotProfileCutThrough);
            AddMidSquareNotch(mMidNotchSquareWFTopComponents);

        }

        /// <summary>
        /// For U shapes, each flange gets its own pattern with a single profile that is not
        /// cut-through, and both patterns use CopeSide.Bot.
        /// </summary>
        private void Build_SquareMidRatholeNotch_U()
        {

            mBuildCopePattern = new CopePattern(IDMidNotchRatholeBotFlangeBot_U,
        CutTypeFlags.MiddleNotchSquareRathole, mProfilesU, CopeSide.Bot, FaceType.BotFlange);
          mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeBFBotProfile);

        AddMidSquareNotch(mMidNotchSquareBFBotComponents);

            mBuildCopePattern = new CopePattern(IDMidNotchRatholeTopFlangeBot_U,
        CutTypeFlags.MiddleNotchSquareRathole, mProfilesU, CopeSide.Bot, FaceType.TopFlange);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeTFTopProfile);

        AddMidSquareNotch(mMidNotchSquareTFTopComponents);
        }
        private void Build_SquareMidRatholeNotch_I()
        {
            mBuildCopePattern = new CopePattern(IDMidNotchRatholeBotFlangeBot_I,
                CutTypeFlags.MiddleNotchSquareRathole, mProfilesI, CopeSide.Bot, FaceType.BotFlange);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeBFBotProfile);
            AddMidSquareNotch(mMidNotchSquareBFBotComponents);

            mBuildCopePattern = new CopePattern(IDMidNotchRatholeBotFlangeTop_I,
                CutTypeFlags.MiddleNotchSquareRathole, mProfilesI, CopeSide.Top, FaceType.BotFlange);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeBFTopProfile);
            AddMidSquareNotch(mMidNotchSquareBFTopComponents);

            mBuildCopePattern = new CopePattern(IDMidNotchRatholeTopFlangeBot_I,
                CutTypeFlags.MiddleNotchSquareRathole, mProfilesI, CopeSide.Bot, FaceType.TopFlange);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeTFTopProfile);

            AddMidSquareNotch(mMidNotchSquareTFTopComponents);

            mBuildCopePattern = new CopePattern(IDMidNotchRatholeTopFlangeTop_I,
                CutTypeFlags.MiddleNotchSquareRathole, mProfilesI, CopeSide.Top, FaceType.TopFlange);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeTFBotProfile);

        AddMidSquareNotch(mMidNotchSquareTFBotComponents);

        }

        /// <summary>
        /// For T shapes, one web pattern on the bottom side is built, plus flange patterns on both
        /// sides, all using cut-through profiles on two faces.
        /// </summary>
        private void Build_SquareMidRatholeNotch_T()
        {
            mBuildCopePattern = new CopePattern(IDMidNotchRatholeWebBot_T,
                CutTypeFlags.MiddleNotchSquareRathole, mProfilesT, CopeSide.Bot, mCopingAxisWeb);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeWFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeWRTopProfileCutThrough);
            AddMidSquareNotch(mMidNotchSquareWFBotComponents);

            mBuildCopePattern = new CopePattern(IDMidNotchRatholeFlangeBot_T,
   CutTypeFlags.MiddleNotchSquareRathole, mProfilesT, CopeSide.Bot, mCopingAxisFlanges);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeTFTopProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeBFBotProfileCutThrough);
            AddMidSquareNotch(mMidNotchSquareBFBotComponents);

            mBuildCopePattern = new CopePattern(IDMidNotchRatholeFlangeTop_T,
                CutTypeFlags.MiddleNotchSquareRathole, mProfilesT, CopeSide.Top, mCopingAxisFlanges);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeTFBotProfileCutThrough);
            mBuildCopePattern.AddProfilePattern(mMidNotchSquareRatholeBFTopProfileCutThrough);
            AddMidSquareNotch(mMidNotchSquareBFTopComponents);

        }
        public static string IDTest
        {
            get { return "Test"; }
        }

        private void BuildTestLibrary()
        {
            Build_Test();
        }

        /// <summary>
        /// Reports a range of zero to zero for any variable.
        /// </summary>
        private void Delegate_TestGetVariableBounds(CopeVariable @var, out double min, out double max)
        {
            min = max = 0;
        }

        public void DelegateSet_Test(CopeVariable @var)
        {
        }

        public void DelegateGet_Test(CopeVariable @var)
        {
        }

        /// <summary>
        /// Empty, so BuildTestLibrary registers no patterns.
        /// </summary>
        private void Build_Test()
        {
        }

        // The name of the library
        public static string IDUnknownCut
        {
            get { return "Unknown"; }
        }

        /// <summary>
        /// Defines all unknown cut-types for each shape.
        /// </summary>
        void BuildUnknownLibrary()
        {
            // One read-only pattern covers all profiles and sides with FaceType.Unknown.
            mBuildCopePattern = new CopePattern(IDUnknownCut, CutTypeFlags.Unknown,
                mProfilesAll, mSidesAll, FaceType.Unknown, CopePattern.Flags.ReadOnly);

            // For each face in Cope.AllFaces, adds one full-span profile on mEdgeLineVerticalDown
            // and one DelegateMatch_Never delegate with a null second argument. The pattern ends
            // up with one profile and one delegate per face.
            foreach (FaceType faceType in Cope.AllFaces)
            {
                CopeSpan span = CopeSpan.Full;

                mBuildCopePattern.AddProfilePattern(
                    new ProfilePattern(faceType, span, false, mEdgeLineVerticalDown));

                mBuildCopePattern.AddDelegateMatch(DelegateMatch_Never, null);
            }

            // Registered once, after the loop, so the pattern is complete when added.
            AddPattern(mBuildCopePattern);
        }
    }
}

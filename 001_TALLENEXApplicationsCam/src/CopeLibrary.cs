/*
 * Holds a shared library of cope patterns keyed by string ID, built through a private constructor
 * that calls BuildLibrary and reached by callers only through the static Impl property and the
 * helpers that forward to it. The fields are the building blocks for that library: angle limits
 * and edge patterns for straight edges, limits and patterns for arcs by quadrant and direction,
 * face orderings for coping, and edge lists, profile patterns and per-face component sets for each
 * cut family. Only the dictionary and the side and shape masks get values from field initializers;
 * every other field keeps its default until code inside this partial class assigns it. Validation
 * helpers check names and pattern IDs against the built library, and a small tolerance test
 * compares positions.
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
        /// Single angle limits for straight edges, one each for the 180, +90, -90 and zero
        /// directions; these fields are private, so only code in this partial class can set them.
        /// </summary>
        EdgeLimit		mEdgeAngleLimit180;
        EdgeLimit		mEdgeAngleLimitPlus90;
        EdgeLimit		mEdgeAngleLimitMinus90;
        EdgeLimit		mEdgeAngleLimitZero;

        /// <summary>
        /// Min and Max variants come in pairs for each of the +90, -90 and zero directions; the 180
        /// direction has only the single limit above and no pair.
        /// </summary>
        EdgeLimit       mEdgeAngleLimitPlus90Min;
        EdgeLimit       mEdgeAngleLimitPlus90Max;

        EdgeLimit		mEdgeAngleLimitMinus90Min;
        EdgeLimit		mEdgeAngleLimitMinus90Max;

        EdgeLimit		mEdgeAngleLimitZeroMin;
        EdgeLimit		mEdgeAngleLimitZeroMax;

        /// <summary>
        /// Seven straight-line edge patterns: one named Any, then one each for vertical down and
        /// up, horizontal left and right, and skew left and right.
        /// </summary>
        EdgePattern		mEdgeLineAny;
        EdgePattern		mEdgeLineVerticalDown;
        EdgePattern		mEdgeLineVerticalUp;
        EdgePattern		mEdgeLineHorizLeft;
        EdgePattern		mEdgeLineHorizRight;
        EdgePattern		mEdgeLineSkewLeft;
        EdgePattern		mEdgeLineSkewRight;

        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        // ARCS
        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        private EdgeLimit		mArcEdgeLimitBLQuadrantCW;
        /// <summary>
        /// Arc limits form four quadrant sets (BL, BR, TL, TR) for each of CW, CWRathole, ACW and
        /// ACWRathole, giving sixteen quadrant limits, plus eight half limits (L, R, T, B for CW
        /// and ACW).
        /// </summary>
        private EdgeLimit		mArcEdgeLimitBRQuadrantCW;
        private EdgeLimit		mArcEdgeLimitTLQuadrantCW;
        private EdgeLimit		mArcEdgeLimitTRQuadrantCW;

        private EdgeLimit		mArcEdgeLimitBLQuadrantCWRathole;
        private EdgeLimit		mArcEdgeLimitBRQuadrantCWRathole;
        private EdgeLimit		mArcEdgeLimitTLQuadrantCWRathole;
        private EdgeLimit		mArcEdgeLimitTRQuadrantCWRathole;

        private EdgeLimit		mArcEdgeLimitBLQuadrantACW;
        private EdgeLimit		mArcEdgeLimitBRQuadrantACW;
        private EdgeLimit		mArcEdgeLimitTLQuadrantACW;
        private EdgeLimit		mArcEdgeLimitTRQuadrantACW;

        private EdgeLimit		mArcEdgeLimitBLQuadrantACWRathole;
        private EdgeLimit		mArcEdgeLimitBRQuadrantACWRathole;
        private EdgeLimit		mArcEdgeLimitTLQuadrantACWRathole;
        private EdgeLimit		mArcEdgeLimitTRQuadrantACWRathole;

        private EdgeLimit		mArcEdgeLimitLHalfCW;
        private EdgeLimit		mArcEdgeLimitRHalfCW;
        private EdgeLimit		mArcEdgeLimitTHalfCW;
        private EdgeLimit		mArcEdgeLimitBHalfCW;
        private EdgeLimit		mArcEdgeLimitLHalfACW;
        private EdgeLimit		mArcEdgeLimitRHalfACW;
        private EdgeLimit		mArcEdgeLimitTHalfACW;
        private EdgeLimit		mArcEdgeLimitBHalfACW;

        /// <summary>
        /// Arc edge patterns follow the same layout as the arc limits above: sixteen quadrant
        /// patterns across the CW, CWRathole, ACW and ACWRathole sets.
        /// </summary>
        private EdgePattern		mArcEdgeBLQuadrantCW;
        private EdgePattern		mArcEdgeBRQuadrantCW;
        private EdgePattern		mArcEdgeTLQuadrantCW;
        private EdgePattern		mArcEdgeTRQuadrantCW;

        private EdgePattern		mArcEdgeBLQuadrantCWRathole;
        private EdgePattern		mArcEdgeBRQuadrantCWRathole;
        private EdgePattern		mArcEdgeTLQuadrantCWRathole;
        private EdgePattern		mArcEdgeTRQuadrantCWRathole;

        private EdgePattern		mArcEdgeBLQuadrantACW;
        private EdgePattern		mArcEdgeBRQuadrantACW;
        private EdgePattern		mArcEdgeTLQuadrantACW;
        private EdgePattern		mArcEdgeTRQuadrantACW;

        private EdgePattern		mArcEdgeBLQuadrantACWRathole;
        private EdgePattern		mArcEdgeBRQuadrantACWRathole;
        private EdgePattern		mArcEdgeTLQuadrantACWRathole;
        private EdgePattern		mArcEdgeTRQuadrantACWRathole;

        /// <summary>
        /// The eight half patterns are named OppositeQuadrants, while their matching limits above
        /// are named only by half and direction.
        /// </summary>
        private EdgePattern		mArcEdgeLHalfOppositeQuadrantsCW;
        private EdgePattern		mArcEdgeRHalfOppositeQuadrantsCW;
        private EdgePattern		mArcEdgeTHalfOppositeQuadrantsCW;
        private EdgePattern		mArcEdgeBHalfOppositeQuadrantsCW;
        private EdgePattern		mArcEdgeLHalfOppositeQuadrantsACW;
        private EdgePattern		mArcEdgeRHalfOppositeQuadrantsACW;
        private EdgePattern		mArcEdgeTHalfOppositeQuadrantsACW;
        private EdgePattern		mArcEdgeBHalfOppositeQuadrantsACW;

        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        // COPE AXIS
        ///////////////////////////////////////////////////////////////////////////////////////////////////////

        List<FaceType>      mCopingAxisAll_WebFirst;
        /// <summary>
        /// Face orderings for coping; since each is a List, its order is kept, which is the only
        /// difference the _WebFirst and _FlangesFirst pair can carry if they hold the same faces.
        /// </summary>
        List<FaceType>      mCopingAxisAll_FlangesFirst;
        List<FaceType>		mCopingAxisBotFlangeAndWebFront;
        List<FaceType>		mCopingAxisBotFlangeAndWebRear;
        List<FaceType>		mCopingAxisTopFlangeAndWebFront;
        List<FaceType>		mCopingAxisTopFlangeAndWebRear;
        List<FaceType>      mCopingAxisFlanges;
        List<FaceType>      mCopingAxisFlangesTopFirst;
        List<FaceType>      mCopingAxisWeb;


        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        // OPERATIONS
        ///////////////////////////////////////////////////////////////////////////////////////////////////////

        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        // PLAIN OPERATIONS
        ///////////////////////////////////////////////////////////////////////////////////////////////////////

        CopePattern         mBuildCopePattern;

        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        // HANGING V SHAPE OPERATIONS
        ///////////////////////////////////////////////////////////////////////////////////////////////////////

        List<EdgePattern>   mHangingVShapeEdgePattern;

        /// <summary>
        /// The hanging V shape has one edge pattern list and only two cut-through profiles, WF and
        /// WR; no BF or TF profiles are declared for it, unlike the other families.
        /// </summary>
        ProfilePattern      mHangingVShapeWFProfileCutThrough;
        ProfilePattern      mHangingVShapeWRProfileCutThrough;

        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        // ROUNDED CORNERS
        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        private List<EdgePattern>   mRoundedCornerTopPattern;
        /// <summary>
        /// Rounded corners keep separate top and bottom edge pattern lists, one per end of the cut.
        /// </summary>
        private List<EdgePattern>   mRoundedCornerBotPattern;

        /// <summary>
        /// Sixteen rounded-corner profiles: each face (BF, TF, WF, WR) has a top and a bottom
        /// profile, each in a plain and a CutThrough form.
        /// </summary>
        private ProfilePattern		mRoundedCornerBFTopProfile;
        private ProfilePattern		mRoundedCornerBFBotProfile;
        private ProfilePattern		mRoundedCornerTFTopProfile;
        private ProfilePattern		mRoundedCornerTFBotProfile;

        private ProfilePattern		mRoundedCornerBFTopProfileCutThrough;
        private ProfilePattern		mRoundedCornerBFBotProfileCutThrough;
        private ProfilePattern		mRoundedCornerTFTopProfileCutThrough;
        private ProfilePattern		mRoundedCornerTFBotProfileCutThrough;

        private ProfilePattern		mRoundedCornerWFTopProfile;
        private ProfilePattern		mRoundedCornerWFBotProfile;
        private ProfilePattern		mRoundedCornerWRTopProfile;
        private ProfilePattern		mRoundedCornerWRBotProfile;

        private ProfilePattern		mRoundedCornerWFTopProfileCutThrough;
        private ProfilePattern		mRoundedCornerWFBotProfileCutThrough;
        private ProfilePattern		mRoundedCornerWRTopProfileCutThrough;
        private ProfilePattern		mRoundedCornerWRBotProfileCutThrough;


        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        // BEVELLED SQUARE
        ///////////////////////////////////////////////////////////////////////////////////////////////////////

        List<EdgePattern>           mBevelledDoubleChamferdgePattern;
        /// <summary>
        /// Two edge pattern lists for the bevelled double chamfer, one for the outer faces and one
        /// named InternalFace; the first field name is spelt as it stands.
        /// </summary>
        List<EdgePattern>			mBevelledDoubleChamferInternalFaceEdgePattern;

        /// <summary>
        /// Only CutThrough profiles are declared for this family, one per face; there is no plain
        /// variant as there is for rounded corners and notches.
        /// </summary>
        ProfilePattern				mBevelledDoubleChamferBFProfileCutThrough;
        ProfilePattern				mBevelledDoubleChamferTFProfileCutThrough;
        ProfilePattern				mBevelledDoubleChamferWFProfileCutThrough;
        ProfilePattern				mBevelledDoubleChamferWRProfileCutThrough;

        /// <summary>
        /// A parallel set of four CutThrough profiles for the internal plate, again one per face.
        /// </summary>
        ProfilePattern				mBevelledDoubleChamferInternalPlateBFProfileCutThrough;
        ProfilePattern				mBevelledDoubleChamferInternalPlateTFProfileCutThrough;
        ProfilePattern				mBevelledDoubleChamferInternalPlateWFProfileCutThrough;
        ProfilePattern				mBevelledDoubleChamferInternalPlateWRProfileCutThrough;


        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        // NOTCH SQUARE CENTRE
        ///////////////////////////////////////////////////////////////////////////////////////////////////////

        private NotchSquareCentreComponents		mNotchSquareCentreBFComponents;
        /// <summary>
        /// Notch square centre uses one component set per face, with no top and bottom split,
        /// unlike the square, chamfered and mid notch families below.
        /// </summary>
        private NotchSquareCentreComponents		mNotchSquareCentreTFComponents;
        private NotchSquareCentreComponents		mNotchSquareCentreWFComponents;
        private NotchSquareCentreComponents		mNotchSquareCentreWRComponents;

        /// <summary>
        /// A single edge pattern list serves the centre notch, matching the lack of a top and
        /// bottom split.
        /// </summary>
        private List<EdgePattern>       mNotchSquareCentrePattern;

        /// <summary>
        /// Eight centre-notch profiles: plain and CutThrough for each of BF, TF, WF and WR.
        /// </summary>
        private ProfilePattern			mNotchSquareCentreBFProfile;
        private ProfilePattern			mNotchSquareCentreTFProfile;
        private ProfilePattern			mNotchSquareCentreBFProfileCutThrough;
        private ProfilePattern			mNotchSquareCentreTFProfileCutThrough;
        private ProfilePattern			mNotchSquareCentreWFProfile;
        private ProfilePattern			mNotchSquareCentreWRProfile;
        private ProfilePattern			mNotchSquareCentreWFProfileCutThrough;
        private ProfilePattern			mNotchSquareCentreWRProfileCutThrough;

        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        // NOTCH CHAMFERED
        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        private List<EdgePattern>   mNotchChamferedTopEdgePattern;
        /// <summary>
        /// Chamfered notches return to separate top and bottom edge pattern lists.
        /// </summary>
        private List<EdgePattern>   mNotchChamferedBotEdgePattern;

        /// <summary>
        /// Sixteen chamfered-notch profiles, laid out as face by top or bottom by plain or
        /// CutThrough, the same grid as rounded corners.
        /// </summary>
        private ProfilePattern		mNotchChamferedBFTopProfile;
        private ProfilePattern		mNotchChamferedBFBotProfile;
        private ProfilePattern		mNotchChamferedTFTopProfile;
        private ProfilePattern		mNotchChamferedTFBotProfile;

        private ProfilePattern		mNotchChamferedBFTopProfileCutThrough;
        private ProfilePattern		mNotchChamferedBFBotProfileCutThrough;
        private ProfilePattern		mNotchChamferedTFTopProfileCutThrough;
        private ProfilePattern		mNotchChamferedTFBotProfileCutThrough;

        private ProfilePattern		mNotchChamferedWFTopProfile;
        private ProfilePattern		mNotchChamferedWFBotProfile;
        private ProfilePattern		mNotchChamferedWRTopProfile;
        private ProfilePattern		mNotchChamferedWRBotProfile;

        private ProfilePattern		mNotchChamferedWFTopProfileCutThrough;
        private ProfilePattern		mNotchChamferedWFBotProfileCutThrough;
        private ProfilePattern		mNotchChamferedWRTopProfileCutThrough;
        private ProfilePattern		mNotchChamferedWRBotProfileCutThrough;

        /// <summary>
        /// Eight component sets for chamfered notches, one for each face and end pair.
        /// </summary>
        private NotchChamferedComponents	mNotchChamferedBFTopComponents;
        private NotchChamferedComponents	mNotchChamferedBFBotComponents;
        private NotchChamferedComponents	mNotchChamferedTFTopComponents;
        private NotchChamferedComponents	mNotchChamferedTFBotComponents;
        private NotchChamferedComponents	mNotchChamferedWFTopComponents;
        private NotchChamferedComponents	mNotchChamferedWFBotComponents;
        private NotchChamferedComponents	mNotchChamferedWRTopComponents;
        private NotchChamferedComponents	mNotchChamferedWRBotComponents;

        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        // MID NOTCH SQUARE
        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        private double      mDefaultMidNotchSize;
        /// <summary>
        /// Mid notch defaults; with no initializers, size, radius and origin all read as 0.0 until
        /// assigned elsewhere in the class.
        /// </summary>
        private double      mDefaultMidNotchRadius;
        private double      mDefaultMidNotchOrigin;

        /// <summary>
        /// Mid notch square edge patterns are split by profile top and bottom.
        /// </summary>
        private List<EdgePattern>       mMidNotchSquareEdgePatternProfileTop;
        private List<EdgePattern>       mMidNotchSquareEdgePatternProfileBot;

        /// <summary>
        /// Flange profiles for the mid notch square appear in both plain and CutThrough forms,
        /// eight in all.
        /// </summary>
        private ProfilePattern		mMidNotchSquareBFTopProfile;
        private ProfilePattern		mMidNotchSquareBFBotProfile;
        private ProfilePattern		mMidNotchSquareTFTopProfile;
        private ProfilePattern		mMidNotchSquareTFBotProfile;

        private ProfilePattern		mMidNotchSquareBFTopProfileCutThrough;
        private ProfilePattern		mMidNotchSquareBFBotProfileCutThrough;
        private ProfilePattern		mMidNotchSquareTFTopProfileCutThrough;
        private ProfilePattern		mMidNotchSquareTFBotProfileCutThrough;

        /// <summary>
        /// For the web faces only CutThrough profiles are declared here; there are no plain WF or
        /// WR mid notch profiles.
        /// </summary>
        private ProfilePattern		mMidNotchSquareWFTopProfileCutThrough;
        private ProfilePattern		mMidNotchSquareWFBotProfileCutThrough;
        private ProfilePattern		mMidNotchSquareWRTopProfileCutThrough;
        private ProfilePattern		mMidNotchSquareWRBotProfileCutThrough;

        /// <summary>
        /// Eight component sets for mid notch square, one per face and end; the declaration order
        /// does not follow a fixed pattern and nothing here depends on it.
        /// </summary>
        private MidNotchSquareComponents	mMidNotchSquareBFBotComponents;
        private MidNotchSquareComponents	mMidNotchSquareBFTopComponents;
        private MidNotchSquareComponents	mMidNotchSquareTFTopComponents;
        private MidNotchSquareComponents	mMidNotchSquareTFBotComponents;
        private MidNotchSquareComponents	mMidNotchSquareWFTopComponents;
        private MidNotchSquareComponents	mMidNotchSquareWFBotComponents;
        private MidNotchSquareComponents	mMidNotchSquareWRBotComponents;
        private MidNotchSquareComponents	mMidNotchSquareWRTopComponents;

        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        // NOTCH SQUARE
        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        private double      mDefaultNotchSize;
        /// <summary>
        /// Notch square defaults cover size and radius but, unlike the mid notch, no origin; both
        /// read as 0.0 until assigned.
        /// </summary>
        private double      mDefaultNotchRadius;

        /// <summary>
        /// Top and bottom edge pattern lists for the square notch.
        /// </summary>
        private List<EdgePattern>       mNotchSquareTopEdgePattern;
        private List<EdgePattern>       mNotchSquareBotEdgePattern;

        /// <summary>
        /// Sixteen square-notch profiles over the full face, end and CutThrough grid.
        /// </summary>
        private ProfilePattern		mNotchSquareBFTopProfile;
        private ProfilePattern		mNotchSquareBFBotProfile;
        private ProfilePattern		mNotchSquareTFTopProfile;
        private ProfilePattern		mNotchSquareTFBotProfile;

        private ProfilePattern		mNotchSquareBFTopProfileCutThrough;
        private ProfilePattern		mNotchSquareBFBotProfileCutThrough;
        private ProfilePattern		mNotchSquareTFTopProfileCutThrough;
        private ProfilePattern		mNotchSquareTFBotProfileCutThrough;

        private ProfilePattern		mNotchSquareWFTopProfile;
        private ProfilePattern		mNotchSquareWFBotProfile;
        private ProfilePattern		mNotchSquareWRTopProfile;
        private ProfilePattern		mNotchSquareWRBotProfile;

        private ProfilePattern		mNotchSquareWFTopProfileCutThrough;
        private ProfilePattern		mNotchSquareWFBotProfileCutThrough;
        private ProfilePattern		mNotchSquareWRTopProfileCutThrough;
        private ProfilePattern		mNotchSquareWRBotProfileCutThrough;

        /// <summary>
        /// Eight component sets for square notches, one per face and end.
        /// </summary>
        private NotchSquareComponents	mNotchSquareBFTopComponents;
        private NotchSquareComponents	mNotchSquareBFBotComponents;
        private NotchSquareComponents	mNotchSquareTFTopComponents;
        private NotchSquareComponents	mNotchSquareTFBotComponents;
        private NotchSquareComponents	mNotchSquareWFTopComponents;
        private NotchSquareComponents	mNotchSquareWFBotComponents;
        private NotchSquareComponents	mNotchSquareWRTopComponents;
        private NotchSquareComponents	mNotchSquareWRBotComponents;

        /// <summary>
        /// A second, parallel set of eight square-notch component sets, distinguished only by the
        /// DepthAxis prefix.
        /// </summary>
        private NotchSquareComponents	mDepthAxisNotchSquareBFTopComponents;
        private NotchSquareComponents	mDepthAxisNotchSquareBFBotComponents;
        private NotchSquareComponents	mDepthAxisNotchSquareTFTopComponents;
        private NotchSquareComponents	mDepthAxisNotchSquareTFBotComponents;
        private NotchSquareComponents	mDepthAxisNotchSquareWFTopComponents;
        private NotchSquareComponents	mDepthAxisNotchSquareWFBotComponents;
        private NotchSquareComponents	mDepthAxisNotchSquareWRTopComponents;
        private NotchSquareComponents	mDepthAxisNotchSquareWRBotComponents;


        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        // NOTCH SQUARE RATHOLE
        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        // Profile Patterns
        private List<EdgePattern>       mNotchSquareRatholeTopEdgePattern;
        /// <summary>
        /// Rathole square notches keep their own top and bottom edge pattern lists, separate from
        /// the plain square notch lists above.
        /// </summary>
        private List<EdgePattern>       mNotchSquareRatholeBotEdgePattern;

        /// <summary>
        /// Sixteen rathole-notch profiles over the same face, end and CutThrough grid as the square
        /// notch.
        /// </summary>
        private ProfilePattern		mNotchSquareRatholeBFTopProfile;
        private ProfilePattern		mNotchSquareRatholeBFBotProfile;
        private ProfilePattern		mNotchSquareRatholeTFTopProfile;
        private ProfilePattern		mNotchSquareRatholeTFBotProfile;

        private ProfilePattern		mNotchSquareRatholeBFTopProfileCutThrough;
        private ProfilePattern		mNotchSquareRatholeBFBotProfileCutThrough;
        private ProfilePattern		mNotchSquareRatholeTFTopProfileCutThrough;
        private ProfilePattern		mNotchSquareRatholeTFBotProfileCutThrough;

        private ProfilePattern		mNotchSquareRatholeWFTopProfile;
        private ProfilePattern		mNotchSquareRatholeWFBotProfile;
        private ProfilePattern		mNotchSquareRatholeWRTopProfile;
        private ProfilePattern		mNotchSquareRatholeWRBotProfile;

        private ProfilePattern 		mNotchSquareRatholeWFTopProfileCutThrough;
        private ProfilePattern		mNotchSquareRatholeWFBotProfileCutThrough;
        private ProfilePattern 		mNotchSquareRatholeWRTopProfileCutThrough;
        private ProfilePattern 		mNotchSquareRatholeWRBotProfileCutThrough;

        // Rathole Centre
        private List<EdgePattern>       mNotchSquareRatholeCentrePattern;

        /// <summary>
        /// Centre rathole profiles mirror the notch square centre: eight profiles, plain and
        /// CutThrough per face, with no top and bottom split.
        /// </summary>
        private ProfilePattern		mNotchSquareRatholeCentreBFProfile;
        private ProfilePattern		mNotchSquareRatholeCentreTFProfile;
        private ProfilePattern		mNotchSquareRatholeCentreBFProfileCutThrough;
        private ProfilePattern		mNotchSquareRatholeCentreTFProfileCutThrough;
        private ProfilePattern		mNotchSquareRatholeCentreWFProfile;
        private ProfilePattern		mNotchSquareRatholeCentreWRProfile;
        private ProfilePattern		mNotchSquareRatholeCentreWFProfileCutThrough;
        private ProfilePattern		mNotchSquareRatholeCentreWRProfileCutThrough;

        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        // MID NOTCH SQUARE RATHOLE
        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        private List<EdgePattern>       mMidNotchSquareRatholeEdgePatternProfileTop;
        /// <summary>
        /// Mid notch square rathole edge patterns, split by profile top and bottom like the mid
        /// notch square.
        /// </summary>
        private List<EdgePattern>       mMidNotchSquareRatholeEdgePatternProfileBot;

        /// <summary>
        /// Plain and CutThrough profiles for the flange faces, eight in all.
        /// </summary>
        private ProfilePattern		mMidNotchSquareRatholeBFTopProfile;
        private ProfilePattern		mMidNotchSquareRatholeBFBotProfile;
        private ProfilePattern		mMidNotchSquareRatholeTFTopProfile;
        private ProfilePattern		mMidNotchSquareRatholeTFBotProfile;

        private ProfilePattern		mMidNotchSquareRatholeBFTopProfileCutThrough;
        private ProfilePattern		mMidNotchSquareRatholeBFBotProfileCutThrough;
        private ProfilePattern 		mMidNotchSquareRatholeTFTopProfileCutThrough;
        private ProfilePattern		mMidNotchSquareRatholeTFBotProfileCutThrough;

        /// <summary>
        /// As with the mid notch square, web faces have only CutThrough profiles, and no component
        /// set fields are declared for this family.
        /// </summary>
        private ProfilePattern		mMidNotchSquareRatholeWFTopProfileCutThrough;
        private ProfilePattern		mMidNotchSquareRatholeWFBotProfileCutThrough;
        private ProfilePattern 		mMidNotchSquareRatholeWRTopProfileCutThrough;
        private ProfilePattern		mMidNotchSquareRatholeWRBotProfileCutThrough;


        /// <summary>
        /// Private, so no code outside this class can create an instance. Field initializers run
        /// before this body, so mLibrary and the side and shape masks already hold values when
        /// BuildLibrary starts.
        /// </summary>
        private CopeLibrary()
        {
            BuildLibrary();
        }

        /// <summary>
        /// Returns true when the name appears in any of the three name collections. The || chain
        /// checks span names first, then angle and radius names, and stops at the first match, so a
        /// name in more than one collection still yields a single true.
        /// </summary>
        public static bool IsValidVarName(string varName)
        {
            return SpanVariableNames.Contains(varName) ||
                   AngleVariableNames.Contains(varName) ||
                   RadiusVariableNames.Contains(varName);
        }

        /// <summary>
        /// Checks the ID against the keys of the shared library returned by AllPatterns. Because
        /// that is a Dictionary, a null ID makes ContainsKey throw ArgumentNullException instead of
        /// returning false.
        /// </summary>
        public static bool IsValidCopePatternID(string patternID)
        {
            return AllPatterns.ContainsKey(patternID);
        }

        #region LIBRARY_MANAGEMENT

        /// <summary>
        /// Pattern ID to pattern map, created empty by its initializer before the constructor body
        /// runs. With the default string comparer, keys match by exact, case-sensitive comparison.
        /// </summary>
        Dictionary<String, CopePattern>	mLibrary = new Dictionary<String, CopePattern>();

        /// <summary>
        /// Holds no state of its own; each read forwards to GetAllPatterns on the shared instance
        /// from Impl.
        /// </summary>
        public static Dictionary<String, CopePattern> AllPatterns
        {
            get { return Impl.GetAllPatterns(); }
        }

        /// <summary>
        /// Looks a pattern up by name on the shared instance. IsValidCopePatternID checks a name
        /// against the same AllPatterns collection before this call.
        /// </summary>
        public static CopePattern Pattern(string name)
        {
            return Impl.GetPattern(name);
        }

        /// <summary>
        /// Every static lookup in this class goes through this property, which returns the Value of
        /// the static _impl field.
        /// </summary>
        public static CopeLibrary Impl
        {
            get { return _impl.Value; }
        }

        /// <summary>
        /// True when two positions differ by strictly less than 0.02. For example, a = 100.0 and b
        /// = 100.015 differ by 0.015, so the result is true; with b = 100.03 the difference is 0.03
        /// and the result is false. The argument order does not matter because of Math.Abs.
        /// </summary>
        public static bool PosWithinEndOfPieceTolerence(double a, double b)
        {
            double tol = 0.02;
            return Math.Abs(a - b) < tol;
        }

        #endregion LIBRARY_MANAGEMENT

        #region GENERIC_TOLERANCES
            /// <summary>
            /// Masks of CopeSide flags combined with bitwise OR; mSidesAll takes the enum's own All
            /// value instead of listing sides.
            /// </summary>
            CopeSide			mSidesAll = CopeSide.All;
        /// <summary>
        /// Combines the BottomFlange and TopFlange flags.
        /// </summary>
        CopeSide			mSidesLeftRight = CopeSide.BottomFlange | CopeSide.TopFlange;
        /// <summary>
        /// Combines the LeftWeb and RightWeb flags.
        /// </summary>
        CopeSide			mSidesTopBot = CopeSide.LeftWeb | CopeSide.RightWeb;

        /// <summary>
        /// Shape-type masks combine DSTVShapeType flags with bitwise OR so a single mask can name
        /// several shapes; mProfilesAll holds all six shapes listed in these masks.
        /// </summary>
        DSTVShapeType		mProfilesAll = DSTVShapeType.I | DSTVShapeType.U | DSTVShapeType.M | DSTVShapeType.L | DSTVShapeType.T | DSTVShapeType.B;
        /// <summary>
        /// The same as mProfilesAll except for B.
        /// </summary>
        DSTVShapeType		mProfilesIULMT = DSTVShapeType.I | DSTVShapeType.U | DSTVShapeType.L | DSTVShapeType.M | DSTVShapeType.T;
        DSTVShapeType		mProfilesIUT = DSTVShapeType.I | DSTVShapeType.U | DSTVShapeType.T;
        DSTVShapeType		mProfilesIUL = DSTVShapeType.I | DSTVShapeType.U | DSTVShapeType.L;
        DSTVShapeType		mProfilesIUB = DSTVShapeType.I | DSTVShapeType.U | DSTVShapeType.B;
        DSTVShapeType		mProfilesIL = DSTVShapeType.I | DSTVShapeType.L;
        DSTVShapeType		mProfilesIU = DSTVShapeType.I | DSTVShapeType.U;
        DSTVShapeType		mProfilesLB = DSTVShapeType.B | DSTVShapeType.L;
        /// <summary>
        /// Masks from here to mProfilesT each hold exactly one shape flag.
        /// </summary>
        DSTVShapeType		mProfilesB = DSTVShapeType.B;
        DSTVShapeType		mProfilesI = DSTVShapeType.I;
        DSTVShapeType		mProfilesM = DSTVShapeType.M;
        DSTVShapeType		mProfilesU = DSTVShapeType.U;
        DSTVShapeType		mProfilesL = DSTVShapeType.L;
        DSTVShapeType		mProfilesT = DSTVShapeType.T;
        /// <summary>
        /// Combines the U and L flags, the only two-shape mask declared after the single-shape
        /// ones.
        /// </summary>
        DSTVShapeType		mProfilesUL = DSTVShapeType.U | DSTVShapeType.L;

        #endregion
    }

}

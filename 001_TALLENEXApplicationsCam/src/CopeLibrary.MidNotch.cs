/*
 * Builds the square middle-notch cope patterns and supplies the delegates that move cope variables
 * to and from edge components and that compute each variable's allowed min and max.
 * BuildNotchSquareMidComponents fills the edge-pattern lists, component sets and profile patterns
 * that the Build_SquareMidNotch_* methods read, so it has to run before
 * BuildNotchSquareMidLibrary. Each Build_* step assigns the shared mBuildCopePattern, adds profile
 * patterns to it, then calls AddMidSquareNotch. AddMidSquareNotch maps the span, width, height and
 * radius variables, attaches the bounds, get and set delegates and registers the finished pattern.
 * The HFND01 delegates route each variable to either the HFNL01 helpers or the HFNR01 helpers by
 * its name.
 */
using TALLENEX.Shared.Geometry;
using System.Collections.Generic;

namespace TALLENEX.Applications.Cam
{
    //---------------------------------------------------------------------------------------
    // @class CLibraryBuilder |
    //
    //          CCopeLibraryBuilder Cope Pattern Creation
    //          
    // @comm
    //---------------------------------------------------------------------------------------

    public partial class CopeLibrary
    {
        /// <summary>
        /// Works out min and max for the four span variables at SpanVariableNames[0..3] on the
        /// bottom flange profile. Returns true only when varNameInNR matches one of them. On any
        /// other name it returns false, but min and max are still overwritten with the defaults 0
        /// and bfHeight.
        /// </summary>
        private bool Bounds_HFNR01 (CopeVariable var, string varNameInNR, double nlWidth, double a, double b, double c, double d, ref double min, ref double max)
        {
            // A false result lets DelegateBounds_HFND01 tell a name this helper handles from one
            // it does not.
            bool retVal = false;

            PieceView pv = var.Cope.PieceView;
            ProfileView profileView = pv.GetProfileView (FaceType.BotFlange);

            // Get components 
            //
            double webThickness = pv.OriginalPiece.Section.WebThickness;
            // The flange height excludes the web thickness. For example, ProfileSize (100, 60)
            // with webThickness 10 gives bfWidth 100 and bfHeight 50.
            double bfWidth = profileView.ProfileSize.X;
            double bfHeight = profileView.ProfileSize.Y - webThickness;

            // Takes a margin of one tenth of the smaller of flange width and height off the usable
            // width. With the numbers above, this is 100 - min(10, 5) = 95.
            double bfMaxWidth = bfWidth - System.Math.Min (bfWidth * 0.1, bfHeight * 0.1);

            // Get limits reflecting defined by the space occupied by other copes.
            //
            Vector2 leftRightLimits = GetLimitsDefinedByOtherCopeSidesForVariableBounds (var, true);

            // Get the default conditions
            //
            min = 0.0;
            // These defaults are the final result for SpanVariableNames[1] and [3] when
            // leftRightLimits.Y is at least bfHeight.
            max = bfHeight;

            // Then go for individual corrections
            //
            if (string.Compare (varNameInNR, SpanVariableNames[0], System.StringComparison.Ordinal) == 0) {
                // Index 0 is limited by c plus nlWidth, and index 2 below by a plus nlWidth. The
                // total must fit inside both the flange margin and the X limit left by other
                // copes. Example: bfMaxWidth 95, c 20, nlWidth 5 and limit X 80 give max = min(70,
                // 55) = 55.
                double adjustedNlWidth = c + nlWidth;
                max = System.Math.Min (bfMaxWidth - adjustedNlWidth, leftRightLimits.X - adjustedNlWidth);
                retVal = true;
            }
            else if (string.Compare (varNameInNR, SpanVariableNames[1], System.StringComparison.Ordinal) == 0) {
                // Indices 1 and 3 are capped by the flange height or by the Y limit from other
                // copes, whichever is smaller.
                max = System.Math.Min (bfHeight, leftRightLimits.Y);
                retVal = true;
            }
            else if (string.Compare (varNameInNR, SpanVariableNames[2], System.StringComparison.Ordinal) == 0) {
                double adjustedNlWidth = a + nlWidth;
                max = System.Math.Min (bfMaxWidth - adjustedNlWidth, leftRightLimits.X - adjustedNlWidth);
                retVal = true;
            }
            else if (string.Compare (varNameInNR, SpanVariableNames[3], System.StringComparison.Ordinal) == 0) {
                max = System.Math.Min (bfHeight, leftRightLimits.Y);
                retVal = true;
            }
            // The b and d arguments play no part in the result.
            return retVal;
        }

        // Pattern F: Nl plate from top right cut - Delegates 
        //
        public void DelegateSet_HFND01_L (CopeVariable var)
        {
            // The order is the preset, then the eight co-variable reads, then the NL set, then the
            // NR set. The reads therefore see whatever state the preset leaves behind.
            PreSet_HFNR01_L (var);

            PieceView pvFixed = var.Cope.PieceView;

            // SpanVariableNames[0..3] form the group tagged Rv, and [4..7] the group tagged Nl.
            // Both Bounds_HFNR01 and DelegateBounds_HFND01 index the same names this way.
            CopeVariable bf12Var, bf23Var, bf34Var, bf45Var;        // Rv's
            var.GetCoVariable (SpanVariableNames[0], out bf12Var);   // Rv's
            var.GetCoVariable (SpanVariableNames[1], out bf23Var);   // Rv's
            var.GetCoVariable (SpanVariableNames[2], out bf34Var);   // Rv's
            var.GetCoVariable (SpanVariableNames[3], out bf45Var);   // Rv's

            CopeVariable nlWidthVar, nlHeight12Var, nlRadius24Var, nlHeight34Var;     // Nl's
            var.GetCoVariable (SpanVariableNames[4], out nlWidthVar); // Nl's
            var.GetCoVariable (SpanVariableNames[5], out nlHeight12Var); // Nl's
            var.GetCoVariable (SpanVariableNames[6], out nlRadius24Var); // Nl's
            var.GetCoVariable (SpanVariableNames[7], out nlHeight34Var); // Nl's

            // The NL edges are set from the four Nl values before the NR edges are set from the
            // four Rv values.
            Set_HFNL01_L (var, nlWidthVar.Value, nlHeight12Var.Value, nlRadius24Var.Value, nlHeight34Var.Value);

            double webThickness = pvFixed.OriginalPiece.Section.WebThickness;

            // Here the NR set receives the section's web thickness as its second argument. The
            // bounds delegate passes the Nl width value in that position instead.
            Set_HFNR01_L (var, webThickness, bf12Var.Value, bf23Var.Value, bf34Var.Value, bf45Var.Value);
        }

        /// <summary>
        /// Reads a variable back from its edge components. Names e to h are translated to a to d
        /// and answered by the NL getter; every other name goes to the NR getter unchanged.
        /// </summary>
        public void DelegateGet_HFND01_L (CopeVariable var)
        {
            // Receives the value from whichever getter runs, and that value is written into var.
            double r34 = 0.0;

            PieceView pvFixed = var.Cope.PieceView;

            CopeVariable nlRadius34Var; // Nl's
            var.GetCoVariable (SpanVariableNames[6], out nlRadius34Var); // Nl's
            CopeVariable nlHeight34Var; // Nl's
            var.GetCoVariable (SpanVariableNames[7], out nlHeight34Var); // Nl's

            // Maps names e to h onto the names a to d used by the HFNL01 helpers. Without it,
            // those helpers would be asked about names that are not theirs.
            Dictionary<string, string> tNames = new Dictionary<string, string> ();
            tNames.Add ("e", "a");
            tNames.Add ("f", "b");
            tNames.Add ("g", "c");
            tNames.Add ("h", "d");

            // For example, var named "f" calls Get_HFNL01_L with "b", and its result becomes the
            // value of "f".
            if (tNames.ContainsKey (var.Name)) {
                Get_HFNL01_L (var, tNames[var.Name], out r34);
                var.SetValue (r34);
                return;
            }

            // Names outside the map, such as the span names, fall through to the NR getter under
            // their own name.
            Get_HFNR01_L (var, var.Name, out r34);
            var.SetValue (r34);           
        }

        /// <summary>
        /// Computes bounds by trying the NL helper first for names e to h. If the name is not
        /// mapped, or the NL helper returns false, it falls back to Bounds_HFNR01. The result is
        /// false only when neither helper recognises the name.
        /// </summary>
        public bool DelegateBounds_HFND01 (CopeVariable var, ref double min, ref double max)
        {
            bool retVal = false;

            Dictionary<string, string> tNames = new Dictionary<string, string> ();
            tNames.Add ("e", "a");
            tNames.Add ("f", "b");
            tNames.Add ("g", "c");
            tNames.Add ("h", "d");

            CopeVariable bf12Var, bf23Var, bf34Var, bf45Var;        // Rv's
            var.GetCoVariable (SpanVariableNames[0], out bf12Var);   // Rv's
            var.GetCoVariable (SpanVariableNames[1], out bf23Var);   // Rv's
            var.GetCoVariable (SpanVariableNames[2], out bf34Var);   // Rv's
            var.GetCoVariable (SpanVariableNames[3], out bf45Var);   // Rv's

            CopeVariable nlWidthVar, nlHeight12Var, nlRadius24Var, nlHeight34Var;     // Nl's
            var.GetCoVariable (SpanVariableNames[4], out nlWidthVar); // Nl's
            var.GetCoVariable (SpanVariableNames[5], out nlHeight12Var); // Nl's
            var.GetCoVariable (SpanVariableNames[6], out nlRadius24Var); // Nl's
            var.GetCoVariable (SpanVariableNames[7], out nlHeight34Var); // Nl's

            if (tNames.ContainsKey (var.Name)) {
                // The NL helper is given the sum of the Rv values at indices 0 and 2 as its width.
                // For example, 10 and 15 give 25.
                double adjustedNlWidth = bf12Var.Value + bf34Var.Value;
                retVal = Bounds_HFNL01 (var, tNames[var.Name], adjustedNlWidth, nlWidthVar.Value, nlHeight12Var.Value, nlRadius24Var.Value, nlHeight34Var.Value, ref min, ref max);
            }

            // This fallback also runs after a mapped name that the NL helper rejected, and in that
            // case it overwrites any min and max the NL helper wrote.
            if (!retVal) {
                // Bounds_HFNR01 adds this Nl width value to a or c when limiting indices 2 and 0.
                double webThickness = nlWidthVar.Value;
                retVal = Bounds_HFNR01 (var, var.Name, webThickness, bf12Var.Value, bf23Var.Value, bf34Var.Value, bf45Var.Value, ref min, ref max);
            }
            return retVal;
        }


        /// <summary>
        /// Pattern identifiers passed to the CopePattern constructors below. The trailing letter
        /// matches the profile set (mProfilesT, mProfilesI, mProfilesU, mProfilesL, mProfilesB)
        /// used with it.
        /// </summary>
        public static string IDMidNotchFlangeBot_T { get { return "NotchSquareMiddleFlangeBot_T"; } }
        public static string IDMidNotchFlangeTop_T { get { return "NotchSquareMiddleFlangeTop_T"; } }
        public static string IDMidNotchWebBot_T { get { return "NotchSquareMiddleWebBot_T"; } }

        public static string IDMidNotchBotFlangeBot_I { get { return "NotchSquareMiddleBotFlangeBot_I"; } }
        public static string IDMidNotchBotFlangeTop_I { get { return "NotchSquareMiddleBotFlangeTop_I"; } }
        public static string IDMidNotchTopFlangeBot_I { get { return "NotchSquareMiddleTopFlangeBot_I"; } }
        public static string IDMidNotchTopFlangeTop_I { get { return "NotchSquareMiddleTopFlangeTop_I"; } }

        public static string IDMidNotchBotFlangeBot_U { get { return "NotchSquareMiddleBotFlangeBot_U"; } }
        public static string IDMidNotchTopFlangeBot_U { get { return "NotchSquareMiddleTopFlangeBot_U"; } }

        public static string IDMidNotchFlangeBot_L { get { return "NotchSquareMiddleFlangeBot_L"; } }
        public static string IDMidNotchWebTop_L { get { return "NotchSquareMiddleWebTop_L"; } }

        public static string IDMidNotchWebTop_B { get { return "NotchSquareMiddleWebTop_B"; } }
        public static string IDMidNotchWebBot_B { get { return "NotchSquareMiddleWebBot_B"; } }

        /// <summary>
        /// Edge component names. They serve as keys into var.EdgeComponents in the get and set
        /// delegates, and as mapping targets in AddMidSquareNotch.
        /// </summary>
        public static string MidNotchComponentOrigin { get { return "notchOrigin"; } }
        public static string MidNotchComponentWidth { get { return "notchWidth"; } }
        public static string MidNotchComponentHeightL { get { return "notchHeightL"; } }
        public static string MidNotchComponentHeightR { get { return "notchHeightR"; } }
        public static string MidNotchComponentRadiusL { get { return "notchRadiusL"; } }
        public static string MidNotchComponentRadiusR { get { return "notchRadiusR"; } }
        public static string MidNotchComponentDepthWidth { get { return "depthNotchWidth"; } }
        public static string MidNotchComponentDepthHeightL { get { return "depthNotchHeightL"; } }
        public static string MidNotchComponentDepthHeightR { get { return "depthNotchHeightR"; } }
        public static string MidNotchComponentDepthRadiusL { get { return "depthNotchRadiusL"; } }
        public static string MidNotchComponentDepthRadiusR { get { return "depthNotchRadiusR"; } }

        /// <summary>
        /// Creates the shared edge-pattern lists, component expression sets and profile patterns
        /// that every middle-notch builder below reads. It must run before
        /// BuildNotchSquareMidLibrary, or those fields would not yet hold these objects.
        /// </summary>
        private void BuildNotchSquareMidComponents ()
        {
            // Profiles and cut patterns
            //
            mDefaultMidNotchSize = 0.2;
            // The defaults are handed to MapVariable: size for both width and height, radius for
            // the radius variable and origin for the span variable.
            mDefaultMidNotchRadius = 0;
            mDefaultMidNotchOrigin = 1;

            // The building Blocks for our patterns are these side patterns
            //
            mMidNotchSquareEdgePatternProfileBot = new List<EdgePattern> () { mEdgeLineVerticalUp, mArcEdgeTLQuadrantCW, mEdgeLineHorizRight, mArcEdgeTRQuadrantCW, mEdgeLineVerticalDown };
            // Only the two corner arcs and the line joining them are replaced with optional
            // versions. The vertical legs at index 0 and 4 stay as given, and the replacement only
            // affects this list.
            mMidNotchSquareEdgePatternProfileBot[1] = mMidNotchSquareEdgePatternProfileBot[1].CloneAndSetOptional ();
            mMidNotchSquareEdgePatternProfileBot[2] = mMidNotchSquareEdgePatternProfileBot[2].CloneAndSetOptional ();
            mMidNotchSquareEdgePatternProfileBot[3] = mMidNotchSquareEdgePatternProfileBot[3].CloneAndSetOptional ();

            // This list mirrors the bottom list: it goes down, around two anticlockwise bottom
            // arcs, right, then up. Indices 1 to 3 are made optional in the same way.
            mMidNotchSquareEdgePatternProfileTop = new List<EdgePattern> () { mEdgeLineVerticalDown, mArcEdgeBLQuadrantACW, mEdgeLineHorizRight, mArcEdgeBRQuadrantACW, mEdgeLineVerticalUp};
            mMidNotchSquareEdgePatternProfileTop[1] = mMidNotchSquareEdgePatternProfileTop[1].CloneAndSetOptional ();
            mMidNotchSquareEdgePatternProfileTop[2] = mMidNotchSquareEdgePatternProfileTop[2].CloneAndSetOptional ();
            mMidNotchSquareEdgePatternProfileTop[3] = mMidNotchSquareEdgePatternProfileTop[3].CloneAndSetOptional ();

            // Components
            //
            mMidNotchSquareBFBotComponents = new MidNotchSquareComponents ("bf2.x", "-bf0.y", "bf4.y", "bf1.radius", "bf3.radius", false);
            // Each set refers to segments 0 to 4 of an edge list by index, prefixed with a face
            // tag. The four faces use the same pattern, and for the same face the Bot and Top sets
            // differ only in which of the segment 0 and segment 4 y values is negated.
            mMidNotchSquareTFTopComponents = new MidNotchSquareComponents ("tf2.x", "tf0.y", "-tf4.y", "tf1.radius", "tf3.radius", false);
            mMidNotchSquareBFTopComponents = new MidNotchSquareComponents ("bf2.x", "bf0.y", "-bf4.y", "bf1.radius", "bf3.radius", false);
            mMidNotchSquareTFBotComponents = new MidNotchSquareComponents ("tf2.x", "-tf0.y", "tf4.y", "tf1.radius", "tf3.radius", false);
            mMidNotchSquareWRBotComponents = new MidNotchSquareComponents ("wr2.x", "-wr0.y", "wr4.y", "wr1.radius", "wr3.radius", false);
            mMidNotchSquareWRTopComponents = new MidNotchSquareComponents ("wr2.x", "wr0.y", "-wr4.y", "wr1.radius", "wr3.radius", false);
            mMidNotchSquareWFTopComponents = new MidNotchSquareComponents ("wf2.x", "wf0.y", "-wf4.y", "wf1.radius", "wf3.radius", false);
            mMidNotchSquareWFBotComponents = new MidNotchSquareComponents ("wf2.x", "-wf0.y", "wf4.y", "wf1.radius", "wf3.radius", false);

            // Patterns
            // Profiles
            //
            mMidNotchSquareBFBotProfileCutThrough = new ProfilePattern (FaceType.BotFlange, CopeSpan.Mid, true, mMidNotchSquareEdgePatternProfileBot);
            // The true flag marks the cut-through variants. The face and the list direction are
            // chosen independently: the bottom flange takes the top list here and the top flange
            // takes the bottom list.
            mMidNotchSquareTFTopProfileCutThrough = new ProfilePattern (FaceType.TopFlange, CopeSpan.Mid, true, mMidNotchSquareEdgePatternProfileTop);
            mMidNotchSquareBFTopProfileCutThrough = new ProfilePattern (FaceType.BotFlange, CopeSpan.Mid, true, mMidNotchSquareEdgePatternProfileTop);
            mMidNotchSquareTFBotProfileCutThrough = new ProfilePattern (FaceType.TopFlange, CopeSpan.Mid, true, mMidNotchSquareEdgePatternProfileBot);

            mMidNotchSquareBFBotProfile = new ProfilePattern (FaceType.BotFlange, CopeSpan.Mid, false, mMidNotchSquareEdgePatternProfileBot);
            mMidNotchSquareTFTopProfile = new ProfilePattern (FaceType.TopFlange, CopeSpan.Mid, false, mMidNotchSquareEdgePatternProfileTop);
            mMidNotchSquareBFTopProfile = new ProfilePattern (FaceType.BotFlange, CopeSpan.Mid, false, mMidNotchSquareEdgePatternProfileTop);
            mMidNotchSquareTFBotProfile = new ProfilePattern (FaceType.TopFlange, CopeSpan.Mid, false, mMidNotchSquareEdgePatternProfileBot);

            // Web
            //
            mMidNotchSquareWFTopProfileCutThrough = new ProfilePattern (FaceType.WebFront, CopeSpan.Mid, true, mMidNotchSquareEdgePatternProfileTop);
            // Web patterns exist only as cut-through variants, for both the front and rear web
            // faces and both list directions.
            mMidNotchSquareWFBotProfileCutThrough = new ProfilePattern (FaceType.WebFront, CopeSpan.Mid, true, mMidNotchSquareEdgePatternProfileBot);
            mMidNotchSquareWRTopProfileCutThrough = new ProfilePattern (FaceType.WebRear, CopeSpan.Mid, true, mMidNotchSquareEdgePatternProfileTop);
            mMidNotchSquareWRBotProfileCutThrough = new ProfilePattern (FaceType.WebRear, CopeSpan.Mid, true, mMidNotchSquareEdgePatternProfileBot);
        }

        /// <summary>
        /// Each builder appends its patterns through AddMidSquareNotch, so this call order sets the
        /// order in which the patterns are added.
        /// </summary>
        private void BuildNotchSquareMidLibrary ()
        {
            // Build
            //
            Build_SquareMidNotch_B ();
            Build_SquareMidNotch_L ();
            Build_SquareMidNotch_U ();
            Build_SquareMidNotch_I ();
            Build_SquareMidNotch_T ();
        }

        /// <summary>
        /// Finishes mBuildCopePattern, which the caller must already have created and given its
        /// profile patterns. It registers the edge expressions, maps the four user variables,
        /// attaches the delegates and adds the pattern to the library.
        /// </summary>
        private void AddMidSquareNotch (MidNotchSquareComponents copingAxisComponents)
        {
            string[] OriginVariables = { MidNotchComponentOrigin };
            // Width, height and radius each map onto the radius components as well as their own.
            // This matches DelegateSet_MidSquareNotch, which subtracts the radius from the width
            // and height components.
            string[] WidthVariables = { MidNotchComponentWidth, MidNotchComponentRadiusL, MidNotchComponentRadiusR };
            string[] HeightVariables = { MidNotchComponentHeightL, MidNotchComponentHeightR, MidNotchComponentRadiusL, MidNotchComponentRadiusR };
            string[] RadiusVariables = { MidNotchComponentRadiusL, MidNotchComponentRadiusR };

            // The three diagram width and three diagram height names end in the suffixes 0, 1 and
            // 2.
            string[] DiagramWidthVariables = { NotchComponent_DiagramWidthExpression + "0", NotchComponent_DiagramWidthExpression + "1", NotchComponent_DiagramWidthExpression + "2" };
            string[] DiagramHeightVariables = { NotchComponent_DiagramHeightExpression + "0", NotchComponent_DiagramHeightExpression + "1", NotchComponent_DiagramHeightExpression + "2" };

            // Edge vectors 
            // No need to set the dependent flags as only the vector expressions are getting in the way of this functionality here.
            //
            mBuildCopePattern.AddEdgeComponents (new string[] { copingAxisComponents.MidOrigin, copingAxisComponents.Width, copingAxisComponents.HeightL, copingAxisComponents.HeightR, copingAxisComponents.RadiusL, copingAxisComponents.RadiusR });
            // Besides the six geometric expressions, the set's diagram width and height
            // expressions are registered as edge components too.
            mBuildCopePattern.AddEdgeComponents (copingAxisComponents.diagramWidthExpressions);
            mBuildCopePattern.AddEdgeComponents (copingAxisComponents.diagramHeightExpressions);

            // Variables
            //
            mBuildCopePattern.MapVariable (SpanVariableNames[0], mDefaultMidNotchOrigin, OriginVariables, 0, false);
            mBuildCopePattern.MapVariable (SpanVariableNames[1], mDefaultMidNotchSize, WidthVariables, DiagramWidthVariables, 0, false);
            mBuildCopePattern.MapVariable (SpanVariableNames[2], mDefaultMidNotchSize, HeightVariables, DiagramHeightVariables, 0, false);
            mBuildCopePattern.MapVariable (RadiusVariableNames[0], mDefaultMidNotchRadius, RadiusVariables, 0, false);
            mBuildCopePattern.AddDelegateVariableBounds (DelegateBounds_MidSquareNotch);
            // The get and set delegates are attached before the next step passes the pattern to
            // AddPattern.
            mBuildCopePattern.AddDelegateGetAndSet (DelegateGet_MidSquareNotch, DelegateSet_MidSquareNotch);

            // Now add new completed cope pattern to internal collection.
            //
            AddPattern (mBuildCopePattern);
        }

        /// <summary>
        /// Gives min and max for the span, width, height and radius of a middle notch. Each limit
        /// is derived from the current values of the other three. Unknown names return false with
        /// min and max both 0.
        /// </summary>
        private bool DelegateBounds_MidSquareNotch (CopeVariable var, ref double min, ref double max)
        {
            bool retVal = false;
            PieceView pv = var.Cope.PieceView;

            CopeVariable spanVar, widthVar, heightVar, radiusVar;
            var.GetCoVariable (SpanVariableNames[0], out spanVar);   // Span
            var.GetCoVariable (SpanVariableNames[1], out widthVar); // Width
            var.GetCoVariable (SpanVariableNames[2], out heightVar); // height
            var.GetCoVariable (RadiusVariableNames[0], out radiusVar); // radius

            // Get Values
            //
            double curSpan = spanVar.Value;

            // Get the limits of this piece
            //
            Vector2[] segExtremes1 = new Vector2[2], segExtremes2 = new Vector2[2];
            // The notch can lie only between the end of whatever the left side occupies on this
            // face and the start of whatever the right side occupies.
            FaceType faceType = var.GetCopingFace ();
            pv.Cope.GetSideParameters (CopeSide.Left).GetBounds (faceType, out segExtremes1, false);
            pv.Cope.GetSideParameters (CopeSide.Right).GetBounds (faceType, out segExtremes2, false);

            double profileStart = segExtremes1[1].X;
            double profileEnd = segExtremes2[0].X;

            // Reset so that an unmatched name leaves 0 and 0 rather than the caller's values.
            min = max = 0.0;

            // Span
            //
            if (var.NameIs (SpanVariableNames[0])) {
                // The centre must keep half the width clear of each end. Example: ends 50 and 950
                // with width 100 give a span range of 100 to 900.
                min = profileStart + widthVar.Value * 0.5;
                max = profileEnd - widthVar.Value * 0.5;
                retVal = true;
            }

            // Width
            //
            else if (var.NameIs (SpanVariableNames[1])) {
                double leftLimit = profileStart;
                double rightLimit = profileEnd;
                // Looks at other cut patterns on the same cope side, skipping this variable's own
                // parameters and none-cut patterns. Each profile lying wholly right of the current
                // centre pulls rightLimit in, and each lying wholly left pushes leftLimit out. A
                // profile that straddles the centre changes neither limit.
                foreach (CopeParameters copeSideParameter in var.Cope.GetSideParameters (var.CopeSide).CopeParameters) {
                    if (copeSideParameter.UID == var.PrimaryEdgeComponent.CopeParameters.UID || copeSideParameter.Pattern.IsNoneCutPattern ())
                        continue;

                    foreach (ProfileParameters profileParameters in copeSideParameter.ProfileParameters.Values) {
                        Vector2[] extremes;
                        profileParameters.GetBounds (out extremes, false);
                        if (extremes[0].X > curSpan)
                            rightLimit = System.Math.Min (rightLimit, extremes[0].X);
                        else if (extremes[1].X < curSpan)
                            leftLimit = System.Math.Max (leftLimit, extremes[1].X);
                    }
                }

                // The width must hold both arcs, so its floor is twice the radius. Its ceiling is
                // twice the smaller gap from the centre to a neighbour. Example: centre 500,
                // leftLimit 50 and rightLimit 700 give max = min(900, 400) = 400.
                min = radiusVar.Value * 2;
                max = (curSpan - leftLimit) * 2;
                max = System.Math.Min (max, (rightLimit - curSpan) * 2);
                retVal = true;
            }

            // Height
            //
            else if (var.NameIs (SpanVariableNames[2])) {
                // Get limits for each side that we are coping
                // Now limit for this side
                double lim1, lim2;
                // The plate limits for the coping side bound the height. The lower bound is raised
                // by the radius so the straight legs never go negative.
                GetInternalPlateLimitsForVariableBounds (var, out lim1, out lim2);

                // And go
                min = lim1 + radiusVar.Value;
                max = lim2;
                retVal = true;
            }

            // Radius
            //
            else if (var.NameIs (RadiusVariableNames[0])) {
                min = 0.0;
                // The radius cannot exceed the height or half the width. Example: height 40 and
                // width 60 give a maximum of 30.
                max = System.Math.Min (heightVar.Value, widthVar.Value * 0.5);
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Writes the four variables into edge components. It turns the centre span into a left
        /// origin and takes the arcs out of the straight lengths. Both corners get the same radius.
        /// </summary>
        public void DelegateSet_MidSquareNotch (CopeVariable var)
        {
            CopeVariable spanVar, widthVar, heightVar, radiusVar;
            var.GetCoVariable (SpanVariableNames[0], out spanVar); // Span
            var.GetCoVariable (SpanVariableNames[1], out widthVar); // Width
            var.GetCoVariable (SpanVariableNames[2], out heightVar); // height
            var.GetCoVariable (RadiusVariableNames[0], out radiusVar); // radius

            // Put the variables to where they want to go - the edge vectors that define our cut
            //
            double curWidth = widthVar.Value;
            // Example: span 500, width 100 and radius 10 give origin 450, straight width 80 and
            // straight heights of height minus 10.
            double origin = spanVar.Value - curWidth * 0.5;

            var.EdgeComponents[MidNotchComponentOrigin].SetComponentValue (origin);
            var.EdgeComponents[MidNotchComponentRadiusL].SetComponentValue (radiusVar.Value);
            var.EdgeComponents[MidNotchComponentRadiusR].SetComponentValue (radiusVar.Value);
            var.EdgeComponents[MidNotchComponentWidth].SetComponentValue (widthVar.Value - radiusVar.Value * 2);
            var.EdgeComponents[MidNotchComponentHeightL].SetComponentValue (heightVar.Value - radiusVar.Value);
            var.EdgeComponents[MidNotchComponentHeightR].SetComponentValue (heightVar.Value - radiusVar.Value);
        }

        /// <summary>
        /// Inverse of DelegateSet_MidSquareNotch. It rebuilds each variable from the components and
        /// reads only the left radius and left height, which the setter keeps equal to the right
        /// ones. Unmatched names leave var unchanged.
        /// </summary>
        public void DelegateGet_MidSquareNotch (CopeVariable var)
        {
            double radiusLeft;
            var.EdgeComponents[MidNotchComponentRadiusL].GetComponentValue (out radiusLeft);

            if (var.NameIs (RadiusVariableNames[0])) {
                var.SetValue (radiusLeft);
                return;
            }

            if (var.NameIs (SpanVariableNames[0])) {
                double noseWidth;
                var.EdgeComponents[MidNotchComponentWidth].GetComponentValue (out noseWidth);
                // Example: straight width 80 with radius 10 gives a full width of 100. Origin 450
                // then gives span 450 + 50 = 500.
                double widthR = noseWidth + radiusLeft * 2;
                double heightOrigin;
                var.EdgeComponents[MidNotchComponentOrigin].GetComponentValue (out heightOrigin);
                var.SetValue (heightOrigin + widthR * 0.5);
                return;
            }

            if (var.NameIs (SpanVariableNames[1])) {
                double noseWidth;
                var.EdgeComponents[MidNotchComponentWidth].GetComponentValue (out noseWidth);
                var.SetValue (noseWidth + radiusLeft * 2);
                return;
            }

            if (var.NameIs (SpanVariableNames[2])) {
                double noseHeight;
                var.EdgeComponents[MidNotchComponentHeightL].GetComponentValue (out noseHeight);
                var.SetValue (noseHeight + radiusLeft);
            }
        }

        /// <summary>
        /// Builds two web patterns for the B profiles, one per cope side. Each pairs a web front
        /// cut-through with the web rear cut-through that runs in the opposite direction.
        /// </summary>
        private void Build_SquareMidNotch_B ()
        {
            // Web Front - Bottom
            // 
            mBuildCopePattern = new CopePattern (IDMidNotchWebBot_B, CutTypeFlags.MiddleNotchSquare, mProfilesB, CopeSide.Bot, mCopingAxisWeb, CopePattern.Flags.None);

            // Profiles
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareWFBotProfileCutThrough);

            // Other Web's
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareWRTopProfileCutThrough);

            // Coping Axis Components
            AddMidSquareNotch (mMidNotchSquareWFBotComponents);

            // Web Front - Top
            // 
            mBuildCopePattern = new CopePattern (IDMidNotchWebTop_B, CutTypeFlags.MiddleNotchSquare, mProfilesB, CopeSide.Top, mCopingAxisWeb, CopePattern.Flags.None);

            // Profiles
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareWFTopProfileCutThrough);

            // Other Web's
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareWRBotProfileCutThrough);

            // Coping Axis Components
            AddMidSquareNotch (mMidNotchSquareWFTopComponents);
        }

        /// <summary>
        /// Builds the L patterns: a bottom pattern on the flange coping axis that cuts both
        /// flanges, and a top pattern on the web axis that cuts the front and rear webs.
        /// </summary>
        private void Build_SquareMidNotch_L ()
        {
            // Flange Structural Left - Bottom
            // 
            mBuildCopePattern = new CopePattern (IDMidNotchFlangeBot_L, CutTypeFlags.MiddleNotchSquare, mProfilesL, CopeSide.Bot, mCopingAxisFlanges, CopePattern.Flags.None);

            // Profiles
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareTFTopProfileCutThrough);

            // Other Flange's
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareBFBotProfileCutThrough);

            // Coping Axis Components
            AddMidSquareNotch (mMidNotchSquareBFBotComponents);

            // Web Front - Top
            mBuildCopePattern = new CopePattern (IDMidNotchWebTop_L, CutTypeFlags.MiddleNotchSquare, mProfilesL, CopeSide.Top, mCopingAxisWeb, CopePattern.Flags.None);

            // Profiles
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareWFTopProfileCutThrough);

            // Other Web's
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareWRBotProfileCutThrough);

            // Coping Axis Components
            AddMidSquareNotch (mMidNotchSquareWFTopComponents);
        }

        /// <summary>
        /// Builds two U patterns, one for each flange and both on the bottom side. They use the
        /// non-cut-through profiles, and each pattern's coping axis is set directly to that flange
        /// face.
        /// </summary>
        private void Build_SquareMidNotch_U ()
        {
            // Flange Structural Bottom - Bottom
            // 
            mBuildCopePattern = new CopePattern (IDMidNotchBotFlangeBot_U, CutTypeFlags.MiddleNotchSquare, mProfilesU, CopeSide.Bot, FaceType.BotFlange, CopePattern.Flags.None);

            // Profiles
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareBFBotProfile);

            // Coping Axis Components
            AddMidSquareNotch (mMidNotchSquareBFBotComponents);

            // Flange Structural Top - Bottom
            // 
            mBuildCopePattern = new CopePattern (IDMidNotchTopFlangeBot_U, CutTypeFlags.MiddleNotchSquare, mProfilesU, CopeSide.Bot, FaceType.TopFlange, CopePattern.Flags.None);

            // Profiles
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareTFTopProfile);

            // Coping Axis Components
            AddMidSquareNotch (mMidNotchSquareTFTopComponents);
        }

        private void Build_SquareMidNotch_I ()
        {
            // Flange Structural Bottom - Bottom
            // 
            mBuildCopePattern = new CopePattern (IDMidNotchBotFlangeBot_I, CutTypeFlags.MiddleNotchSquare, mProfilesI, CopeSide.Bot, FaceType.BotFlange, CopePattern.Flags.None);

            // Profiles
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareBFBotProfile);

            // Coping Axis Components
            AddMidSquareNotch (mMidNotchSquareBFBotComponents);

            // Flange Structural Bottom - Top
            // 
            mBuildCopePattern = new CopePattern (IDMidNotchBotFlangeTop_I, CutTypeFlags.MiddleNotchSquare, mProfilesI, CopeSide.Top, FaceType.BotFlange, CopePattern.Flags.None);

            // Profiles
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareBFTopProfile);

            // Coping Axis Components
            AddMidSquareNotch (mMidNotchSquareBFTopComponents);

            // Flange Structural Top - Bottom
            // 
            mBuildCopePattern = new CopePattern (IDMidNotchTopFlangeBot_I, CutTypeFlags.MiddleNotchSquare, mProfilesI, CopeSide.Bot, FaceType.TopFlange, CopePattern.Flags.None);

            // Profiles
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareTFTopProfile);

            // Coping Axis Components
            AddMidSquareNotch (mMidNotchSquareTFTopComponents);

            // Flange Structural Top - Top
            // 
            mBuildCopePattern = new CopePattern (IDMidNotchTopFlangeTop_I, CutTypeFlags.MiddleNotchSquare, mProfilesI, CopeSide.Top, FaceType.TopFlange, CopePattern.Flags.None);

            // Profiles
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareTFBotProfile);

            // Coping Axis Components
            AddMidSquareNotch (mMidNotchSquareTFBotComponents);
        }

        /// <summary>
        /// Builds three T patterns: a web pattern on the bottom side, and two flange-axis patterns
        /// for the bottom and top sides that cut both flanges.
        /// </summary>
        private void Build_SquareMidNotch_T ()
        {
            // Web Structural - Web
            // 
            mBuildCopePattern = new CopePattern (IDMidNotchWebBot_T, CutTypeFlags.MiddleNotchSquare, mProfilesT, CopeSide.Bot, mCopingAxisWeb, CopePattern.Flags.None);

            // Profiles
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareWFBotProfileCutThrough);
            // The rear web profile runs in the direction opposite to the front one, as in the B
            // builder.
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareWRTopProfileCutThrough);

            // Coping Axis Components
            AddMidSquareNotch (mMidNotchSquareWFBotComponents);

            // Flange Structural Bottom - Bottom
            // 
            mBuildCopePattern = new CopePattern (IDMidNotchFlangeBot_T, CutTypeFlags.MiddleNotchSquare, mProfilesT, CopeSide.Bot, mCopingAxisFlanges, CopePattern.Flags.None);

            // Profiles
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareTFTopProfileCutThrough);
            // The notch variables are mapped through the bottom flange component set, even though
            // the top flange profile is added first.
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareBFBotProfileCutThrough);

            // Coping Axis Components
            AddMidSquareNotch (mMidNotchSquareBFBotComponents);

            // Flange Structural Bottom - Top
            // 
            mBuildCopePattern = new CopePattern (IDMidNotchFlangeTop_T, CutTypeFlags.MiddleNotchSquare, mProfilesT, CopeSide.Top, mCopingAxisFlanges, CopePattern.Flags.None);

            // Profiles
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareTFBotProfileCutThrough);
            // On the top side, the top flange uses the bottom-direction list and the bottom flange
            // the top-direction list, and the variables map through the BFTop set.
            mBuildCopePattern.AddProfilePattern (mMidNotchSquareBFTopProfileCutThrough);

            // Coping Axis Components
            AddMidSquareNotch (mMidNotchSquareBFTopComponents);
        }

        /// <summary>
        /// Identifier strings for the other square notch patterns, grouped by the profile letter at
        /// the end of each name. Each returns a fixed literal.
        /// </summary>
        public static string IDNotchSquareWebFrontTop_B { get { return "NotchSquareWebFrontTop_B"; } }
        public static string IDNotchSquareWebFrontBot_B { get { return "NotchSquareWebFrontBot_B"; } }
        public static string IDNotchSquareWebFrontTop_I { get { return "NotchSquareWebFrontTop_I"; } }
        public static string IDNotchSquareWebFrontBot_I { get { return "NotchSquareWebFrontBot_I"; } }

        public static string IDNotchSquareBotFlangeTop_Full_I { get { return "NotchSquareBotFlangeTop_Full_I"; } }
        public static string IDNotchSquareBotFlangeBot_Full_I { get { return "NotchSquareBotFlangeBot_Full_I"; } }
        public static string IDNotchSquareBotFlangeTop_Partial_I { get { return "NotchSquareBotFlangeTop_Partial_I"; } }
        public static string IDNotchSquareBotFlangeBot_Partial_I { get { return "NotchSquareBotFlangeBot_Partial_I"; } }
        public static string IDNotchSquareTopFlangeTop_Partial_I { get { return "NotchSquareTopFlangeTop_Partial_I"; } }
        public static string IDNotchSquareTopFlangeBot_Partial_I { get { return "NotchSquareTopFlangeBot_Partial_I"; } }
        public static string IDNotchSquareBotFlangeOnlyTop_I { get { return "NotchSquareBotFlangeOnlyTop_I"; } }
        public static string IDNotchSquareBotFlangeOnlyBot_I { get { return "NotchSquareBotFlangeOnlyBot_I"; } }
        public static string IDNotchSquareTopFlangeOnlyTop_I { get { return "NotchSquareTopFlangeOnlyTop_I"; } }
        public static string IDNotchSquareTopFlangeOnlyBot_I { get { return "NotchSquareTopFlangeOnlyBot_I"; } }

        public static string IDNotchSquareWebFrontTop_U { get { return "NotchSquareWebFrontTop_U"; } }
        public static string IDNotchSquareWebFrontBot_U { get { return "NotchSquareWebFrontBot_U"; } }
        public static string IDNotchSquareBotFlangeOnlyBot_U { get { return "NotchSquareBotFlangeOnlyBot_U"; } }
        public static string IDNotchSquareTopFlangeOnlyTop_U { get { return "NotchSquareTopFlangeOnlyTop_U"; } }
        public static string IDNotchSquareBotFlangeTop_Partial_U { get { return "NotchSquareBotFlangeTop_Partial_U"; } }
        public static string IDNotchSquareTopFlangeBot_Partial_U { get { return "NotchSquareTopFlangeBot_Partial_U"; } }

        public static string IDNotchSquareWebFrontBot_L { get { return "NotchSquareWebFrontBot_L"; } }
        public static string IDNotchSquareWebFrontOnlyTop_L { get { return "NotchSquareWebFrontOnlyTop_L"; } }
        public static string IDNotchSquareBotFlangeTop_Partial_L { get { return "NotchSquareBotFlangeTop_Partial_L"; } }
        public static string IDNotchSquareTopFlangeOnlyTop_L { get { return "NotchSquareTopFlangeOnlyTop_L"; } }
        /// <summary>
        /// This identifier carries the suffix UL, though it is listed with the L group.
        /// </summary>
        public static string IDNotchSquareBotFlangeTop_Full_UL { get { return "NotchSquareBotFlangeTop_Full_UL"; } }

        public static string IDNotchSquareWebFrontTop_T { get { return "NotchSquareWebFrontTop_T"; } }
        public static string IDNotchSquareWebFrontBot_T { get { return "NotchSquareWebFrontBot_T"; } }
        public static string IDNotchSquareBotFlangeTop_Full_T { get { return "NotchSquareBotFlangeTop_Full_T"; } }
        public static string IDNotchSquareBotFlangeBot_Full_T { get { return "NotchSquareBotFlangeBot_Full_T"; } }
        public static string IDNotchSquareBotFlangeTop_Partial_T { get { return "NotchSquareBotFlangeTop_Partial_T"; } }
        public static string IDNotchSquareBotFlangeBot_Partial_T { get { return "NotchSquareBotFlangeBot_Partial_T"; } }
        public static string IDNotchSquareBotFlangeOnlyTop_T { get { return "NotchSquareBotFlangeOnlyTop_T"; } }
        public static string IDNotchSquareBotFlangeOnlyBot_T { get { return "NotchSquareBotFlangeOnlyBot_T"; } }

        /// <summary>
        /// The M group has Full and Partial forms for the bottom flange, and Full forms only for
        /// the web front.
        /// </summary>
        public static string IDNotchSquareBotFlangeTop_Full_M { get { return "NotchSquareBotFlangeTop_Full_M"; } }
        public static string IDNotchSquareBotFlangeBot_Full_M { get { return "NotchSquareBotFlangeBot_Full_M"; } }
        public static string IDNotchSquareWebFrontTop_Full_M { get { return "NotchSquareWebFrontTop_Full_M"; } }
        public static string IDNotchSquareWebFrontBot_Full_M { get { return "NotchSquareWebFrontBot_Full_M"; } }

        public static string IDNotchSquareBotFlangeTop_Partial_M { get { return "NotchSquareBotFlangeTop_Partial_M"; } }
        public static string IDNotchSquareBotFlangeBot_Partial_M { get { return "NotchSquareBotFlangeBot_Partial_M"; } }
    }
}

/*
 * Defines the three GalvoLin cope patterns for L profiles and the delegates that translate between
 * their span variables and edge components. Build_GalvoLin_L registers each pattern with per-face
 * edge sequences, "name=expression" edge-component strings, span variables mapped to component
 * names with defaults, and get, set and bounds delegates. For the NL and NR patterns, the Set
 * delegate reads sibling variables through GetCoVariable and writes every related component in
 * EdgeComponents by name. It derives the leftover lengths so that the pieces along a face add back
 * up to that face's height. The Get delegate reads a component back, and the Bounds delegate
 * limits a variable using the web size and the other variables.
 */
using System;
using System.Collections.Generic;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{
    public partial class CopeLibrary
    {
        /// <summary>
        /// Each identifier is passed as the ID of one CopePattern in Build_GalvoLin_L.
        /// </summary>
        public static string IDFicepHFL_NL_01 { get { return "HF_L_NL01"; } }
        public static string IDFicepHFL_NR_01 { get { return "HF_L_NR01"; } }
        public static string IDFicepHFL_ND_01 { get { return "HF_L_ND01"; } }

        private  void BuildGalvoLinLibrary( )
        {
            Build_GalvoLin_L();
        }

        /// <summary>
        /// Registers the NL, NR and ND patterns in that order, each passed to AddPattern once fully
        /// configured. ND combines the other two. Its web faces use the same sequences and optional
        /// slots as NL, its flanges carry six-edge sequences, and it registers both component
        /// families and both variable groups, with the NR variables in SpanVariableNames 0–3 and
        /// the NL ones moved to 4–7.
        /// </summary>
        private void Build_GalvoLin_L( )
        {

            // Defaults of 0.2 for the four NL span variables; the ND pattern reuses these and the
            // NL name arrays below.
            double xMax = 0.2;
            double yMax = 0.2;
            double xMin = 0.2;
            double yMin = 0.2;
            // The part before "=" is the component name that Set_HFNL01_L and Get_HFNL01_L use as
            // the key into EdgeComponents, so these names and those string keys must stay
            // identical.
            string[] altOneComponentsPart1 = { "nl_wfx0=-wf0.x", "nl_wfx2=wf2.x" };
            string[] altOneComponentsPart2 = { "nl_wfy0=wf0.y", "nl_wfy1=wf1.y", "nl_wfy2=wf2.y" };
            string[] altOneComponentsPart3 = { "nl_bfx1=bf1.x" };
            string[] altTwoComponentsPart1 = { "nl_bfy0=bf0.y", "nl_bfy2=bf2.y" };
            // Each array lists the components one span variable drives; every NL variable drives
            // exactly one component.
            string[] getVariableNamesXMaxTONL = { "nl_wfx0" };
            string[] getVariableNamesYMaxTONL = { "nl_wfy0" };
            string[] getVariableNamesXMinTONL = { "nl_wfx2" };
            string[] getVariableNamesYMinTONL = { "nl_wfy2" };
            // altPattern0 and altPattern1 start with the same three shared edge patterns and
            // differ only in which slot is replaced below.
            List<EdgePattern> altPattern0 = new List<EdgePattern> {mEdgeLineSkewLeft, mEdgeLineVerticalDown,
                                                                   mEdgeLineSkewRight};
            List<EdgePattern> altPattern1 = new List<EdgePattern> {mEdgeLineSkewLeft, mEdgeLineVerticalDown,
                                                                   mEdgeLineSkewRight};
            List<EdgePattern> altPattern2 = new List<EdgePattern> {mEdgeLineVerticalDown, mEdgeLineHorizRight,
                                                                   mEdgeLineVerticalDown };
            List<EdgePattern> altPattern3 = new List<EdgePattern> {mEdgeLineVerticalDown, mEdgeLineHorizLeft,
                                                                   mEdgeLineVerticalDown };

            // Only this list's slot is reassigned, so the mEdgeLine field and every other list
            // holding it keep their own references. The rear web's last edge and the front web's
            // first edge are the ones changed.
            altPattern1[2] = altPattern1[2].CloneAndSetOptional();
            altPattern0[0] = altPattern0[0].CloneAndSetOptional();
            // NL cuts all four faces over the full span and uses the web-first coping axis.
            mBuildCopePattern = new CopePattern( IDFicepHFL_NL_01, CutTypeFlags.GalvoLin_NL_01, mProfilesL, mSidesLeftRight,
                                                 mCopingAxisAll_WebFirst );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, altPattern0));
            mBuildCopePattern.AddProfilePattern( new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, altPattern1));
            mBuildCopePattern.AddProfilePattern( new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, altPattern3));
            mBuildCopePattern.AddProfilePattern( new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, altPattern2));
            mBuildCopePattern.AddEdgeComponents( altOneComponentsPart1 );
            mBuildCopePattern.AddEdgeComponents( altOneComponentsPart2 );
            mBuildCopePattern.AddEdgeComponents( altOneComponentsPart3 );
            mBuildCopePattern.AddEdgeComponents( altTwoComponentsPart1 );
            // MapVariable binds a span variable name to its default and to the components it
            // drives. The trailing argument is 0 for every one-component mapping in this method
            // and 1 only for the two-component angled-distance mapping.
            mBuildCopePattern.MapVariable( SpanVariableNames[0], xMax, getVariableNamesXMaxTONL, 0);
            mBuildCopePattern.MapVariable( SpanVariableNames[1], yMax, getVariableNamesYMaxTONL, 0);
            mBuildCopePattern.MapVariable( SpanVariableNames[2], xMin, getVariableNamesXMinTONL, 0);
            mBuildCopePattern.MapVariable( SpanVariableNames[3], yMin, getVariableNamesYMinTONL, 0);
            // These delegates address the nl_ components by the names registered above, so
            // renaming a component requires changing both places.
            mBuildCopePattern.AddDelegateGetAndSet( DelegateGet_HFNL01_L, DelegateSet_HFNL01_L );
            mBuildCopePattern.AddDelegateVariableBounds( Delegate_HFNL01Bounds );
            AddPattern( mBuildCopePattern );



            // NR defaults give 0.2 for notch length, notch depth and xMin and 0.4 for the angled
            // distance. The default distance is therefore not smaller than the default depth, the
            // order PreSet_HFNR01_L maintains.
            double xMaxNR = 0.2;
            double yMaxNR = 0.2;
            double xMinNR = 0.2;
            double angledDist = 0.4;
            string[] nrAltFlangeOneComponentsPart1 = { "nr_bfx3=bf3.x", "nr_bfx1=bf1.x" };
            string[] nrAltFlangeOneComponentsPart2 = { "nr_bfy3=bf3.y", "nr_bfy2=bf2.y", "nr_bfy0=bf0.y" };
            string[] getVariableNamesXMaxTONR = { "nr_bfx3" };
            string[] getVariableNamesYMaxTONR = { "nr_bfy3" };
            string[] getVariableNamesXMinTONR = { "nr_bfx1" };
            // The angled distance drives two components, nr_bfy2 and nr_bfy3, and Get_HFNR01_L
            // rebuilds it as their sum.
            string[] getVariableNamesYAngledTONR = { "nr_bfy2", "nr_bfy3" };

            // Four-edge flange sequences with no optional slots; the two web faces get a single
            // full-span vertical edge each.
            List<EdgePattern> flangeAltPattern0 = new List<EdgePattern> { mEdgeLineSkewLeft, mEdgeLineVerticalDown,
                                                                          mEdgeLineHorizLeft, mEdgeLineVerticalDown };
            List<EdgePattern> flangeAltPattern1 = new List<EdgePattern> {mEdgeLineVerticalDown, mEdgeLineHorizRight,
                                                                         mEdgeLineVerticalDown, mEdgeLineSkewRight };

            // NR uses the flanges-first coping axis, while NL and ND use web-first.
            mBuildCopePattern = new CopePattern(IDFicepHFL_NR_01, CutTypeFlags.GalvoLin_NR_01, mProfilesL, mSidesLeftRight,
                                                mCopingAxisAll_FlangesFirst);
            mBuildCopePattern.AddProfilePattern( new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, flangeAltPattern0));
            mBuildCopePattern.AddProfilePattern( new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, flangeAltPattern1));
            mBuildCopePattern.AddProfilePattern( new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddProfilePattern( new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
            mBuildCopePattern.AddEdgeComponents( nrAltFlangeOneComponentsPart1 );
            mBuildCopePattern.AddEdgeComponents( nrAltFlangeOneComponentsPart2 );
            mBuildCopePattern.MapVariable( SpanVariableNames[0], xMaxNR, getVariableNamesXMaxTONR, 0);
            mBuildCopePattern.MapVariable( SpanVariableNames[1], yMaxNR, getVariableNamesYMaxTONR, 0);
            mBuildCopePattern.MapVariable( SpanVariableNames[2], xMinNR, getVariableNamesXMinTONR, 0);
            mBuildCopePattern.MapVariable( SpanVariableNames[3], angledDist, getVariableNamesYAngledTONR, 1);
            mBuildCopePattern.AddDelegateGetAndSet( DelegateGet_HFNR01_L, DelegateSet_HFNR01_L );
            mBuildCopePattern.AddDelegateVariableBounds( DelegateBounds_HFNR01);
            AddPattern( mBuildCopePattern );



            // Same nr_ names as NR but bound to higher flange indices, matching ND's six-edge
            // flange sequences; NR's four-edge sequences reach index 3 at most.
            string[] altThreeComponentsPart1 = { "nr_bfx3=bf5.x", "nr_bfx1=bf3.x" };
            string[] altThreeComponentsPart2 = { "nr_bfy3=bf5.y", "nr_bfy2=bf4.y", "nr_bfy0=bf2.y" };


            List<EdgePattern> altPattern4 = new List<EdgePattern> {mEdgeLineSkewLeft,mEdgeLineVerticalDown,
                                                                   mEdgeLineHorizLeft,mEdgeLineVerticalDown,
                                                                   mEdgeLineHorizLeft,mEdgeLineVerticalDown};
            List<EdgePattern> altPattern5 = new List<EdgePattern> {mEdgeLineVerticalDown,mEdgeLineHorizRight,
                                                                   mEdgeLineVerticalDown,mEdgeLineHorizRight,
                                                                   mEdgeLineVerticalDown,mEdgeLineSkewRight};
            List<EdgePattern> altPattern6 = new List<EdgePattern> {mEdgeLineSkewLeft, mEdgeLineVerticalDown,
                                                                   mEdgeLineSkewRight};
            List<EdgePattern> altPattern7 = new List<EdgePattern> {mEdgeLineSkewLeft, mEdgeLineVerticalDown,
                                                                   mEdgeLineSkewRight};
            // On the top flange every edge except index 3, the middle vertical, is optional. On
            // the bottom flange every edge except index 2 is optional.
            altPattern4[0] = altPattern4[0].CloneAndSetOptional();
            altPattern4[1] = altPattern4[1].CloneAndSetOptional();
            altPattern4[2] = altPattern4[2].CloneAndSetOptional();
            altPattern4[4] = altPattern4[4].CloneAndSetOptional();
            altPattern4[5] = altPattern4[5].CloneAndSetOptional();
            altPattern5[0] = altPattern5[0].CloneAndSetOptional();
            altPattern5[1] = altPattern5[1].CloneAndSetOptional();
            altPattern5[3] = altPattern5[3].CloneAndSetOptional();
            altPattern5[4] = altPattern5[4].CloneAndSetOptional();
            altPattern5[5] = altPattern5[5].CloneAndSetOptional();
            // As in NL, the web front's first skew and the web rear's last skew are the optional
            // ones.
            altPattern7[2] = altPattern7[2].CloneAndSetOptional();
            altPattern6[0] = altPattern6[0].CloneAndSetOptional();
            mBuildCopePattern = new CopePattern( IDFicepHFL_ND_01, CutTypeFlags.GalvoLin_ND_01, mProfilesL, mSidesLeftRight,
                                                 mCopingAxisAll_WebFirst );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, altPattern6));
            mBuildCopePattern.AddProfilePattern( new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, altPattern7));
            mBuildCopePattern.AddProfilePattern( new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, altPattern4));
            mBuildCopePattern.AddProfilePattern( new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, altPattern5));
            // The NL components are registered under their NL names as well, so both component
            // families live in one pattern.
            mBuildCopePattern.AddEdgeComponents( altOneComponentsPart1 );
            mBuildCopePattern.AddEdgeComponents( altOneComponentsPart2 );
            mBuildCopePattern.AddEdgeComponents( altOneComponentsPart3 );
            mBuildCopePattern.AddEdgeComponents( altTwoComponentsPart1 );
            mBuildCopePattern.AddEdgeComponents( altThreeComponentsPart1 );
            mBuildCopePattern.AddEdgeComponents( altThreeComponentsPart2 );
            // The NR variables keep indices 0–3 as in NR, and the NL variables shift to 4–7 with
            // the NL defaults and name arrays.
            mBuildCopePattern.MapVariable( SpanVariableNames[0], xMaxNR, getVariableNamesXMaxTONR, 0);
            mBuildCopePattern.MapVariable( SpanVariableNames[1], yMaxNR, getVariableNamesYMaxTONR, 0);
            mBuildCopePattern.MapVariable( SpanVariableNames[2], xMinNR, getVariableNamesXMinTONR, 0);
            mBuildCopePattern.MapVariable( SpanVariableNames[3], angledDist, getVariableNamesYAngledTONR, 1);
            mBuildCopePattern.MapVariable( SpanVariableNames[4], xMax, getVariableNamesXMaxTONL, 0);
            mBuildCopePattern.MapVariable( SpanVariableNames[5], yMax, getVariableNamesYMaxTONL, 0);
            mBuildCopePattern.MapVariable( SpanVariableNames[6], xMin, getVariableNamesXMinTONL, 0);
            mBuildCopePattern.MapVariable( SpanVariableNames[7], yMin, getVariableNamesYMinTONL, 0);
            mBuildCopePattern.AddDelegateGetAndSet( DelegateGet_HFND01_L, DelegateSet_HFND01_L );
            mBuildCopePattern.AddDelegateVariableBounds( DelegateBounds_HFND01 );
            AddPattern( mBuildCopePattern );



        }

        /// <summary>
        /// Returns 0 when either input is 0, which also keeps the slope from dividing by zero.
        /// Otherwise it clamps the length to the top flange's PlateDepth and divides by
        /// length/height, giving clamped length × height ÷ length. Example: height 0.2, length 0.4,
        /// depth 0.3 gives clamp 0.3, slope 2, width 0.15. With length 0.2 the clamp stays 0.2,
        /// slope 1, width 0.2. A negative height gives a negative width.
        /// </summary>
        private double GetWidthOfFlangeBevelCreatedByWebChamfer(PieceView pieceView, double chamferHeightOnWeb,
                                                                double chamferLengthOnWeb)
        {
            var chamferWidthOnFlange = 0d;
            if (chamferHeightOnWeb != 0d && chamferLengthOnWeb != 0d)
            {
                var topFlangeDepth = pieceView.GetProfileView( FaceType.TopFlange ).PlateDepth;
                var chamferHeight = chamferLengthOnWeb < topFlangeDepth ? chamferLengthOnWeb : topFlangeDepth;
                var slope = chamferLengthOnWeb / chamferHeightOnWeb;
                chamferWidthOnFlange = chamferHeight / slope;
            }
            return chamferWidthOnFlange;
        }



        // NotchLength is always at flange top   
        // NotchDepth below top flange, but can also be below bot flange   
        // ChamferLength is always from web front to rear, but can overlap through web (chamferHeightOnWeb<=0)
        // ChamferHeightOnWeb is below top flange and or below bot flange     
        public void DelegateSet_HFNL01_L( CopeVariable var )
        {
            // The four co-variables come from SpanVariableNames 0–3 and go together to
            // Set_HFNL01_L, which rewrites every nl_ component. Setting any one variable therefore
            // recomputes the whole notch from the current values of all four.
            CopeVariable xMax;
            var.GetCoVariable( SpanVariableNames[0], out xMax ); // notch length
            CopeVariable yMax;
            var.GetCoVariable( SpanVariableNames[1], out yMax ); // notch depth
            CopeVariable xMin;
            var.GetCoVariable( SpanVariableNames[2], out xMin ); // chamfer length
            CopeVariable yMin;
            var.GetCoVariable( SpanVariableNames[3], out yMin ); // chamfer height
            Set_HFNL01_L( var, xMax.Value, yMax.Value, xMin.Value, yMin.Value );
        }

        /// <summary>
        /// Copies the backing component into the variable; a name outside SpanVariableNames 0–3
        /// yields 0.
        /// </summary>
        public void DelegateGet_HFNL01_L( CopeVariable var )
        {
            var outputValue = 0d;
            Get_HFNL01_L( var, var.Name, out outputValue );
            var.SetValue( outputValue );
        }

        /// <summary>
        /// Passes a fixed 0 as the width argument, so Bounds_HFNL01 gives the chamfer-length
        /// variable the same cap as the notch length. Returns whether the variable's name was
        /// recognized.
        /// </summary>
        public bool Delegate_HFNL01Bounds( CopeVariable var, ref double min, ref double max )
        {
            var hasBeenSet = false;
            var webRearLength = 0d;
            CopeVariable xMax;
            var.GetCoVariable( SpanVariableNames[0], out xMax );
            CopeVariable yMax;
            var.GetCoVariable( SpanVariableNames[1], out yMax );
            CopeVariable xMin;
            var.GetCoVariable( SpanVariableNames[2], out xMin );
            CopeVariable yMin;
            var.GetCoVariable( SpanVariableNames[3], out yMin );
            hasBeenSet = Bounds_HFNL01( var, var.Name, webRearLength, xMax.Value, yMax.Value, xMin.Value, yMin.Value,
                                        ref min, ref max );
            return hasBeenSet;
        }

        /// <summary>
        /// Writes the four direct components, then derives the rest. nl_wfy1 is what remains of the
        /// web front height after depth and chamfer height. nl_bfy0 and nl_bfy2 split the BotFlange
        /// profile height at the web thickness, and nl_bfx1 takes the bevel width computed from
        /// xMin and yMin. Example: web front height 1.0 with the 0.2 defaults gives nl_wfy1 0.6. A
        /// flange height of 0.5 with a 0.05 web gives 0.05 and 0.45.
        /// </summary>
        private void Set_HFNL01_L( CopeVariable var, double xMax, double yMax, double xMin, double yMin )
        {
            var flangeBevel = GetWidthOfFlangeBevelCreatedByWebChamfer( var.Cope.PieceView, xMin, yMin );
            var pieceView = var.Cope.PieceView;
            var webFrontH = pieceView.GetProfileView( FaceType.WebFront ).ProfileSize.Y;
            var webThk = pieceView.OriginalPiece.Section.WebThickness;
            var topFlangeH = pieceView.GetProfileView( FaceType.BotFlange ).ProfileSize.Y;
            var COMPOX0 = var.EdgeComponents["nl_wfx0"];
            COMPOX0.SetComponentValue( xMax );
            var COMPOY0 = var.EdgeComponents["nl_wfy0"];
            COMPOY0.SetComponentValue( yMax );
            var COMPOX2 = var.EdgeComponents["nl_wfx2"];
            COMPOX2.SetComponentValue( xMin );
            var COMPOY2 = var.EdgeComponents["nl_wfy2"];
            COMPOY2.SetComponentValue( yMin );
            // Bounds_HFNL01 caps depth at web height minus chamfer height, and chamfer height at
            // web height minus depth. When both are within bounds, this remainder is not negative.
            var y1 = webFrontH - ( yMax + yMin );
            var COMPOY1 = var.EdgeComponents["nl_wfy1"];
            COMPOY1.SetComponentValue( y1 );
            var COMPBFX1 = var.EdgeComponents["nl_bfx1"];
            COMPBFX1.SetComponentValue( flangeBevel );
            var COMPBFY0 = var.EdgeComponents["nl_bfy0"];
            COMPBFY0.SetComponentValue( webThk );
            var COMPBFY2 = var.EdgeComponents["nl_bfy2"];
            COMPBFY2.SetComponentValue( topFlangeH - webThk );
        }

        /// <summary>
        /// Ordinal comparison against SpanVariableNames 0–3 selects the one component each variable
        /// maps to; for any other name the value stays 0.
        /// </summary>
        private void Get_HFNL01_L( CopeVariable var, string varNameInNL, out double value )
        {
            value = 0;
            if (string.Compare( varNameInNL, SpanVariableNames[0] , StringComparison.Ordinal) == 0)
            {
                var COMPOX0 = var.EdgeComponents["nl_wfx0"];
                COMPOX0.GetComponentValue( out value );
            }
            else
            {
                if (string.Compare( varNameInNL, SpanVariableNames[1], StringComparison.Ordinal ) == 0)
                {
                    var COMPOY0 = var.EdgeComponents["nl_wfy0"];
                    COMPOY0.GetComponentValue( out value );
                }
                else
                {
                    if (string.Compare( varNameInNL, SpanVariableNames[2], StringComparison.Ordinal ) == 0)
                    {
                        var COMPOX2 = var.EdgeComponents["nl_wfx2"];
                        COMPOX2.GetComponentValue( out value );
                    }
                    else
                    {
                        if( string.Compare( varNameInNL, SpanVariableNames[3], StringComparison.Ordinal ) == 0)
                        {
                            var COMPOY2 = var.EdgeComponents["nl_wfy2"];
                            COMPOY2.GetComponentValue( out value );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts every name with the range 0 to web height, so an unrecognized name still gets min
        /// and max overwritten while the method returns false. Width caps use 90% of the web front
        /// width and the X of the limit from GetLimitsDefinedByOtherCopeSidesForVariableBounds.
        /// Depth and chamfer height cap each other: web 1.0 with chamfer height 0.2 allows a depth
        /// up to 0.8.
        /// </summary>
        private bool Bounds_HFNL01( CopeVariable var, string varNameInNR, double ndWidth, double xMax, double yMax,
                                    double xMin, double yMin, ref double min, ref double max )
        {
            var bNLdef = false;
            var pieceView = var.Cope.PieceView;
            var profileView = pieceView.GetProfileView( FaceType.WebFront );
            var flangeThk = pieceView.OriginalPiece.Section.FlangeThickness;
            var webH = profileView.ProfileSize.Y;
            var webW = profileView.ProfileSize.X * 0.9;
            min = 0;
            max = webH;
            var ndAffectsLimits = GetLimitsDefinedByOtherCopeSidesForVariableBounds( var, true);
            if (string.Compare( varNameInNR, SpanVariableNames[0], StringComparison.Ordinal) == 0)
            {
                max = Math.Min( webW, ndAffectsLimits.X );
                bNLdef = true;
            }
            else if (string.Compare( varNameInNR, SpanVariableNames[1] , StringComparison.Ordinal) == 0)
            {
                max = webH - yMin;
                bNLdef = true;
            }
            else if (string.Compare( varNameInNR, SpanVariableNames[2], StringComparison.Ordinal ) == 0)
            {
                // Both caps for the chamfer length lose the width argument; with the 0 from
                // Delegate_HFNL01Bounds they equal the notch-length caps.
                var remainingWebWhenNDisDOne = ndWidth;
                max = Math.Min( (webW - remainingWebWhenNDisDOne), (ndAffectsLimits.X - remainingWebWhenNDisDOne));
                bNLdef = true;
            }
            else if (string.Compare( varNameInNR, SpanVariableNames[3], StringComparison.Ordinal) == 0)
            {
                min = 0;
                max = webH - yMax;
                bNLdef = true;
            }
            return bNLdef;
        }


        public void DelegateSet_HFNR01_L( CopeVariable var )
        {
            // PreSet runs before the co-variables are read, so any adjustment it makes to depth or
            // distance reaches Set_HFNR01_L.
            PreSet_HFNR01_L( var );
            CopeVariable xMaxFlange;
            var.GetCoVariable( SpanVariableNames[0], out xMaxFlange );
            CopeVariable yMaxFlange;
            var.GetCoVariable( SpanVariableNames[1], out yMaxFlange );
            CopeVariable xMinFlange;
            var.GetCoVariable( SpanVariableNames[2], out xMinFlange );
            CopeVariable yAnglezFlange;
            var.GetCoVariable( SpanVariableNames[3], out yAnglezFlange );
            // A fixed 0 makes Set_HFNR01_L split the full BotFlange profile height.
            var notchSpanY = 0d;
            Set_HFNR01_L( var, notchSpanY, xMaxFlange.Value, yMaxFlange.Value, xMinFlange.Value,
                          yAnglezFlange.Value );
        }

        /// <summary>
        /// Same read-back path as the NL getter; a name outside SpanVariableNames 0–3 yields 0.
        /// </summary>
        public void DelegateGet_HFNR01_L( CopeVariable var )
        {
            var outputValue = 0d;
            Get_HFNR01_L( var, var.Name, out outputValue );
            var.SetValue( outputValue );
        }

        /// <summary>
        /// As in the NL bounds delegate, a fixed 0 is passed as the width argument.
        /// </summary>
        public bool DelegateBounds_HFNR01( CopeVariable var, ref double min, ref double max )
        {
            var hasBeenSet = false;
            var webRearLength = 0d;
            CopeVariable xMaxFlange;
            var.GetCoVariable( SpanVariableNames[0], out xMaxFlange );
            CopeVariable yMaxFlange;
            var.GetCoVariable( SpanVariableNames[1], out yMaxFlange );
            CopeVariable xMinFlange;
            var.GetCoVariable( SpanVariableNames[2], out xMinFlange );
            CopeVariable yAnglezFlange;
            var.GetCoVariable( SpanVariableNames[3], out yAnglezFlange );
            hasBeenSet = Bounds_HFNR01( var, var.Name, webRearLength, xMaxFlange.Value, yMaxFlange.Value,
                                        xMinFlange.Value, yAnglezFlange.Value,
                                        ref min, ref max );
            return hasBeenSet;
        }

        /// <summary>
        /// When the depth (index 1) is the variable being set, EnsureOtherVariableIsNotLessThanThis
        /// is called on the distance. When the distance (index 3) is being set,
        /// EnsureOtherVariableIsNotGreaterThanThis is called on the depth. Both calls aim at
        /// distance ≥ depth, the condition that keeps nr_bfy2 = dist − yMax in Set_HFNR01_L from
        /// going negative.
        /// </summary>
        private void PreSet_HFNR01_L( CopeVariable var )
        {
            CopeVariable xMax;
            var.GetCoVariable( SpanVariableNames[0], out xMax );
            CopeVariable yMax;
            var.GetCoVariable( SpanVariableNames[1], out yMax );
            CopeVariable xMin;
            var.GetCoVariable( SpanVariableNames[2], out xMin );
            CopeVariable dist;
            var.GetCoVariable( SpanVariableNames[3], out dist );

            if (var.NameIs( SpanVariableNames[1] ))
            {
                var.EnsureOtherVariableIsNotLessThanThis( dist );
            }
            else if (var.NameIs( SpanVariableNames[3] ))
            {
                var.EnsureOtherVariableIsNotGreaterThanThis( yMax );
            }

        }

        /// <summary>
        /// Splits the flange height h into three vertical pieces that sum back to h: yMax, dist −
        /// yMax and h − dist. With the defaults and h = 1.0 these are 0.2, 0.2 and 0.6. The two
        /// widths are written directly.
        /// </summary>
        private void Set_HFNR01_L( CopeVariable var, double notchSpanY, double xMax, double yMax,double xMin,
                                   double dist)
        {
            var pieceView = var.Cope.PieceView;
            var webFrontH = pieceView.GetProfileView( FaceType.BotFlange ).ProfileSize.Y;
            var h = webFrontH - notchSpanY;
            var COMPX0 = var.EdgeComponents["nr_bfx3"];
            COMPX0.SetComponentValue( xMax );
            var COMPY0 = var.EdgeComponents["nr_bfy3"];
            COMPY0.SetComponentValue( yMax );
            var COMPX2 = var.EdgeComponents["nr_bfx1"];
            COMPX2.SetComponentValue( xMin );
            var COMPY2 = var.EdgeComponents["nr_bfy2"];
            COMPY2.SetComponentValue( dist - yMax );
            var COMPY1 = var.EdgeComponents["nr_bfy0"];
            COMPY1.SetComponentValue( h - dist );
        }

        /// <summary>
        /// Index 3 has no single component. It is rebuilt as nr_bfy3 + nr_bfy2, which Set_HFNR01_L
        /// wrote as yMax + (dist − yMax) = dist, for example 0.2 + 0.2 = 0.4. Any other unmatched
        /// name leaves 0.
        /// </summary>
        private void Get_HFNR01_L( CopeVariable var, string varNameInNR, out double value )
        {
            value = 0;
            if (string.Compare( varNameInNR, SpanVariableNames[0], StringComparison.Ordinal) == 0)
            {
                var COMPX0 = var.EdgeComponents["nr_bfx3"];
                COMPX0.GetComponentValue( out value );
            }
            // This test starts a new if chain instead of continuing the one above. For an index-0
            // name nothing below matches as long as the SpanVariableNames entries differ, so the
            // value read above is kept.
            if (string.Compare( varNameInNR, SpanVariableNames[1], StringComparison.Ordinal) == 0)
            {
                var COMPY0 = var.EdgeComponents["nr_bfy3"];
                COMPY0.GetComponentValue( out value );
            }
            else if (string.Compare( varNameInNR, SpanVariableNames[2], StringComparison.Ordinal) == 0)
            {
                var COMPX2 = var.EdgeComponents["nr_bfx1"];
                COMPX2.GetComponentValue( out value );
            }
            else if (var.NameIs( SpanVariableNames[3] ) )
            {
                double compY0;
                var edgeComponentY0 = var.EdgeComponents["nr_bfy3"];
                edgeComponentY0.GetComponentValue( out compY0 );
                double compY2;
                var edgeComponentY2 = var.EdgeComponents["nr_bfy2"];
                edgeComponentY2.GetComponentValue( out compY2 );
                value = compY0 + compY2;
            }
        }
    }
}

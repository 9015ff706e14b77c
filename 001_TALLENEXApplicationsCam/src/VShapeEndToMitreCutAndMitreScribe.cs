/*
 * Converts a V-shaped end on the web front face of B, I, U or M pieces into a single mitre cut
 * plus a scribe line. A V-shaped end is either two notch-chamfered copes or one hanging V-shape
 * cope. The constructor reads the machine's minimum and maximum mitre angles from a settings file.
 * PerformOperation builds a VShapeEndHandler for each qualifying end and reports its angles.
 * DetermineCutSideAndPerformOperation then checks the angles against the machine range, picks the
 * top or bottom chamfer to extend, and runs each handler. A handler replaces the end's copes with
 * none-cut patterns, chops or extends the piece, applies a mitre pattern at the computed angle,
 * refreshes the copes and adds a clipped scribe. Handlers clone their edges when built, so they
 * keep the geometry from before any change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Graphics3D;
using System.IO;



namespace TALLENEX.Applications.Cam
{
    [Serializable]
    public class VShapeEndToMitreCutAndMitreScribe
    {
        /// <summary>
        /// These initial values are replaced by whatever the constructor computes.
        /// </summary>
        double mMachineMitreMinCutAngle = 0.0;
        double mMachineMitreMaxCutAngle = 80.0;

        PieceView mPieceView = null;
        Cope mCope = null;
        
        //constructor
        public VShapeEndToMitreCutAndMitreScribe(PieceView pieceView)
        {
            //work out machine min/max angles
            double minangle = 0;
            // Used when the settings file cannot be read or lacks a key.
            double maxangle = 80;

            // Settings come from an options file under the machine-wide common application data
            // folder, so every user on the machine shares the same limits.
            string lastUsedLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BrivoRix Ltd\\BIMReview\\");
            string optionsFile = Path.Combine(lastUsedLocation, "BIMReviewOptions.xml");
            SettingsFile settings = new SettingsFile(optionsFile);
            if (settings.Read())
            {
                // A missing key leaves its default in place; a value of any numeric type is
                // converted.
                if (settings.Contains("MachineMitreMinCutAngle"))
                    minangle = Convert.ToDouble(settings["MachineMitreMinCutAngle"]);
                if (settings.Contains("MachineMitreMaxCutAngle"))
                    maxangle = Convert.ToDouble(settings["MachineMitreMaxCutAngle"]);
            }

            mPieceView = pieceView;
            // pieceView is dereferenced here, so passing null throws instead of building a
            // handler-less object.
            mCope = pieceView.Cope;
            mMachineMitreMinCutAngle = minangle;
            mMachineMitreMaxCutAngle = maxangle;
        }

        public PieceView PieceView
        {
            get
            {
                return mPieceView;
            }
            // Keeps the cached cope in step with the piece view; setting null clears both.
            set
            {
                mPieceView = value;
                mCope = mPieceView == null ? null : mPieceView.Cope;
            }
        }

        /// <summary>
        /// minMitreAngle and maxMitreAngle report the machine limits. Each end angle stays null
        /// when that end has no V-shape handler. Both handlers are built before any cope is
        /// changed.
        /// </summary>
        internal bool PerformOperation(out int numVShapesConverted, out int numCutsFullyClippedByClash, out double minMitreAngle,
            out double maxMitreAngle, out double? topAngleL, out double? topAngleR, out double? botAngleL, out double? botAngleR,
            out bool beyondMachineMitreAngleRange, out bool cutSideIsTop, out bool cutPreferredSide,
            out double topMaterialAdded, out double botMaterialAdded)
        {
            bool vshapeFullyClippedByClash = false;

            //determine if each end is a vshape and store handlers for each end
            VShapeEndHandler leftSideHandler = GetVShapeEndParameters(CopeSide.Left);
            VShapeEndHandler rightSideHandler = GetVShapeEndParameters(CopeSide.Right);

            minMitreAngle = mMachineMitreMinCutAngle;
            maxMitreAngle = mMachineMitreMaxCutAngle;
            topAngleR = null;
            botAngleR = null;
            topAngleL = null;
            botAngleL = null;
            if (leftSideHandler != null)
            {
                topAngleL = leftSideHandler.TopAngleFromVertical;
                botAngleL = leftSideHandler.BotAngleFromVertical;
            }
            if (rightSideHandler != null)
            {
                topAngleR = rightSideHandler.TopAngleFromVertical;
                botAngleR = rightSideHandler.BotAngleFromVertical;
            }

            DetermineCutSideAndPerformOperation(leftSideHandler, rightSideHandler, out numVShapesConverted, out numCutsFullyClippedByClash,
                out beyondMachineMitreAngleRange, out cutSideIsTop, out cutPreferredSide, out topMaterialAdded, out botMaterialAdded);

            return vshapeFullyClippedByClash;
        }

        /// <summary>
        /// Returns a handler when this side holds a V-shape that the mitre conversion can replace,
        /// otherwise null. Only shapes in the list are examined, and only the web front face is
        /// checked. Two notch-chamfered copes or one hanging V-shape cope qualify when their spans
        /// cover the full face height and both chamfers have positive size.
        /// </summary>
        private VShapeEndHandler GetVShapeEndParameters(CopeSide side)
        {
            VShapeEndHandler ret = null;

            //only do this if the piece geometry is one of these shapes
            List<DSTVShapeType> blackListShapes = new List<DSTVShapeType>();
            blackListShapes.Add(DSTVShapeType.B);
            blackListShapes.Add(DSTVShapeType.I);
            blackListShapes.Add(DSTVShapeType.U);
            blackListShapes.Add(DSTVShapeType.M);


            List<FaceType> faceTypesToCheck = new List<FaceType> { FaceType.WebFront };

            // A shape type missing from the lookup throws a KeyNotFoundException here.
            DSTVShapeType pieceShapeType = Cope.ShapeTypeToDSTV[mPieceView.ShapeType];

            if (blackListShapes.Contains(pieceShapeType))
            {
                double tolerance = 0.01;
                SideParameters sideParams = mCope.GetSideParameters(side);
                foreach (FaceType thisFace in faceTypesToCheck)
                {
                    //find the handles that affect this face (bevel)
                    List<CopeParameters> relevantCopeParams = sideParams.CopeParameters.Where(x => x.Pattern.CopingAxes[0] == thisFace).ToList();
                    
                    //if we find an UnknownCutPattern here, we need to check to see if we have two handles, the top handle referring to 'TopHandle'
                    //spann1 and the bot handle referring to 'BotHandle'span2
                    if (relevantCopeParams.Count == 2)
                    {
                        CopeParameters cp1 = relevantCopeParams[0];
                        CopeParameters cp2 = relevantCopeParams[1];
                        if (cp1.Pattern.IsNotchChamferedPattern() && cp2.Pattern.IsNotchChamferedPattern())
                        {
                            FaceType copeFace = cp1.Pattern.CopingAxes[0];

                            double faceProfileHeight = mPieceView.GetProfileView(copeFace).ProfileSize.Y;

                            // The cope implementing the top span becomes topCp, and the other
                            // becomes botCp.
                            CopeParameters topCp = cp1.Pattern.ImplementsFaceAndSpan(copeFace, CopeSpan.Top, true) ? cp1 : cp2;
                            CopeParameters botCp = topCp == cp2 ? cp1 : cp2;

                            double topParamCp1 = topCp.Variables[CopeLibrary.SpanVariableNames[0]].Value;
                            double botParamCp2 = botCp.Variables[CopeLibrary.SpanVariableNames[0]].Value;

                            double topParam2Cp1 = topCp.Variables[CopeLibrary.SpanVariableNames[1]].Value;
                            double botParam2Cp2 = botCp.Variables[CopeLibrary.SpanVariableNames[1]].Value;

                            // The two second span values must together reach the profile height,
                            // to within 0.01, and both first span values must be positive.
                            // Example: height 300 with 150 and 150 gives 0, which passes. The test
                            // also passes when the sum exceeds the height.
                            if ((faceProfileHeight - (topParam2Cp1 + botParam2Cp2) < tolerance) && //ignore the nuanced webchamf error 
                                (topParamCp1 > tolerance) && (botParamCp2 > tolerance))
                            {
                                //make sure this cope has a couple of edges (vertical end grip for example)
                                List<Edge2D> stitchedEdges = sideParams.GeneratedStitchedEdges[copeFace];
                                // At least two stitched edges are needed, because the first and
                                // last become the top and bottom mitre edges.
                                if (stitchedEdges.Count > 1)
                                {
                                    List<CopeParameters> copeParams = new List<CopeParameters>() { topCp, botCp };

                                    // Clones are passed so that later cope edits cannot alter the
                                    // edges the handler measures.
                                    ret = new VShapeEndHandler(mCope, side, copeFace, copeParams, stitchedEdges.First().Clone(), stitchedEdges.Last().Clone());
                                    break;
                                }
                            }
                        }
                    }
                    //if we find an hanging vshape pattern, we need to use the profileheight instead (from generated stitched edges)
                    else if (relevantCopeParams.Count == 1)
                    {
                        // A single hanging V-shape cope carries both chamfers in one set of
                        // variables. Span variables 1 and 3 must cover the height, and variables 0
                        // and 2 must be positive.
                        CopeParameters cp = relevantCopeParams[0];

                        if (cp.Pattern.IsHangingVShapePattern())
                        {
                            FaceType copeFace = cp.Pattern.CopingAxes[0];

                            double faceProfileHeight = mPieceView.GetProfileView(copeFace).ProfileSize.Y;

                            double topParamCp1 = cp.Variables[CopeLibrary.SpanVariableNames[0]].Value;
                            double botParamCp2 = cp.Variables[CopeLibrary.SpanVariableNames[2]].Value;

                            double topParam2Cp1 = cp.Variables[CopeLibrary.SpanVariableNames[1]].Value;
                            double botParam2Cp2 = cp.Variables[CopeLibrary.SpanVariableNames[3]].Value;

                            if ((faceProfileHeight - (topParam2Cp1 + botParam2Cp2) < tolerance) && //ignore the nuanced webchamf error 
                                (topParamCp1 > tolerance) && (botParamCp2 > tolerance))
                            {
                                //make sure this cope has a couple of edges (vertical end grip for example)
                                List<Edge2D> stitchedEdges = sideParams.GeneratedStitchedEdges[copeFace];
                                if (stitchedEdges.Count > 1)
                                {
                                    List<CopeParameters> copeParams = new List<CopeParameters>() { cp };

                                    ret = new VShapeEndHandler(mCope, side, copeFace, copeParams, stitchedEdges.First().Clone(), stitchedEdges.Last().Clone());
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Checks each chamfer angle against the inclusive machine range, requiring it at every end
        /// that has a handler. It adds up each side's extension length across the ends, and the
        /// side needing less material is preferred. If neither side is in range, nothing is cut.
        /// Otherwise the preferred side is used when it is in range, and the other side when it is
        /// not. Example: top 5 and bottom 8, both in range, cuts the top.
        /// </summary>
        private void DetermineCutSideAndPerformOperation(VShapeEndHandler leftSideHandler, VShapeEndHandler rightSideHandler,
            out int numVShapesConverted, out int numCutsFullyClippedByClash, out bool beyondMachineMitreAngleRange,
            out bool cutSideIsTop, out bool cutPreferredSide, out double topMaterialAdded, out double botMaterialAdded)
        {
            numVShapesConverted = numCutsFullyClippedByClash = 0;
            beyondMachineMitreAngleRange = cutSideIsTop = cutPreferredSide = false;
            topMaterialAdded = botMaterialAdded = 0;

            if (leftSideHandler != null || rightSideHandler != null)
            {
                bool minMaxAngleOkTop;
                bool minMaxAngleOkBot;
                if (leftSideHandler == null)
                {
                    minMaxAngleOkTop = rightSideHandler.TopAngleFromVertical >= mMachineMitreMinCutAngle && rightSideHandler.TopAngleFromVertical <= mMachineMitreMaxCutAngle;
                    minMaxAngleOkBot = rightSideHandler.BotAngleFromVertical >= mMachineMitreMinCutAngle && rightSideHandler.BotAngleFromVertical <= mMachineMitreMaxCutAngle;

                    topMaterialAdded = rightSideHandler.LengthToExtendTopChamferToMitre;
                    botMaterialAdded = rightSideHandler.LengthToExtendBotChamferToMitre;
                }
                else if (rightSideHandler == null)
                {
                    minMaxAngleOkTop = leftSideHandler.TopAngleFromVertical >= mMachineMitreMinCutAngle && leftSideHandler.TopAngleFromVertical <= mMachineMitreMaxCutAngle;
                    minMaxAngleOkBot = leftSideHandler.BotAngleFromVertical >= mMachineMitreMinCutAngle && leftSideHandler.BotAngleFromVertical <= mMachineMitreMaxCutAngle;

                    topMaterialAdded = leftSideHandler.LengthToExtendTopChamferToMitre;
                    botMaterialAdded = leftSideHandler.LengthToExtendBotChamferToMitre;
                }
                else
                {
                    minMaxAngleOkTop = rightSideHandler.TopAngleFromVertical >= mMachineMitreMinCutAngle && rightSideHandler.TopAngleFromVertical <= mMachineMitreMaxCutAngle;
                    minMaxAngleOkBot = rightSideHandler.BotAngleFromVertical >= mMachineMitreMinCutAngle && rightSideHandler.BotAngleFromVertical <= mMachineMitreMaxCutAngle;

                    minMaxAngleOkTop = minMaxAngleOkTop && leftSideHandler.TopAngleFromVertical >= mMachineMitreMinCutAngle && leftSideHandler.TopAngleFromVertical <= mMachineMitreMaxCutAngle;
                    minMaxAngleOkBot = minMaxAngleOkBot && leftSideHandler.BotAngleFromVertical >= mMachineMitreMinCutAngle && leftSideHandler.BotAngleFromVertical <= mMachineMitreMaxCutAngle;

                    // With both ends present, the material added is the sum of the two ends'
                    // extensions.
                    topMaterialAdded = leftSideHandler.LengthToExtendTopChamferToMitre + rightSideHandler.LengthToExtendTopChamferToMitre;
                    botMaterialAdded = leftSideHandler.LengthToExtendBotChamferToMitre + rightSideHandler.LengthToExtendBotChamferToMitre;
                }

                bool cutTopEdge = topMaterialAdded < botMaterialAdded;

                if (!minMaxAngleOkBot && !minMaxAngleOkTop)
                {
                    beyondMachineMitreAngleRange = true;
                }
                else if(cutTopEdge)
                {
                    cutPreferredSide = minMaxAngleOkTop;
                    cutSideIsTop = minMaxAngleOkTop;
                }
                else
                {
                    // When bottom is preferred but out of range, cutSideIsTop becomes true, so the
                    // top side is cut instead.
                    cutPreferredSide = minMaxAngleOkBot;
                    cutSideIsTop = !minMaxAngleOkBot;
                }

                //perform the operation
                if (!beyondMachineMitreAngleRange)
                {
                    // The right end is processed before the left, and each handler that reports
                    // success adds one to the converted count and its clipped-scribe count.
                    if (rightSideHandler != null)
                    {
                        int thisNumCutsClashClipped = 0;
                        if (rightSideHandler.PerformOperation(cutSideIsTop, out thisNumCutsClashClipped))
                        {
                            numVShapesConverted++;
                            numCutsFullyClippedByClash += thisNumCutsClashClipped;
                        }
                    }

                    if (leftSideHandler != null)
                    {
                        int thisNumCutsClashClipped = 0;
                        if (leftSideHandler.PerformOperation(cutSideIsTop, out thisNumCutsClashClipped))
                        {
                            numVShapesConverted++;
                            numCutsFullyClippedByClash += thisNumCutsClashClipped;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Captures one V-shaped end: its cope, side, face, the copes forming the V, and cloned top and
    /// bottom mitre edges. From these, the constructor derives the end angles, the extension each
    /// chamfer would need, and the distance from the apex to the piece end.
    /// </summary>
    internal class VShapeEndHandler
    {
        private Cope mCope;
        private CopeSide mSide;
        private FaceType mFace;
        private List<CopeParameters> mCopeParams;
        private Edge2D mTopMitreEdge;
        private Edge2D mBotMitreEdge;

        private double mTopAngleFromVertical;
        private double mBotAngleFromVertical;

        private double mLengthToExtendTopChamferToMitre;
        /// <summary>
        /// Holds the bottom extension despite the spelling; it is read through
        /// LengthToExtendBotChamferToMitre.
        /// </summary>
        private double mLengthToExtendBotChanferToMitre;

        /// <summary>
        /// X distance from the piece end to the top edge's end vertex. On the left it is measured
        /// from zero, on the right from the piece length.
        /// </summary>
        private double mDistanceFromApexToEnd;


        public VShapeEndHandler(Cope cope, CopeSide side, FaceType face, List<CopeParameters> copeParams, Edge2D topEdge, Edge2D botEdge)
        {
            mCope = cope;
            mSide = side;
            mFace = face;
            mCopeParams = copeParams;
            mTopMitreEdge = topEdge;
            mBotMitreEdge = botEdge;

            CalculateEndAngles();
            CalculateMaterialAddedByExtendingEachMitre();

            if (mSide == CopeSide.Left)
            {
                mDistanceFromApexToEnd = mTopMitreEdge.EndVertex.Position.X;
            }
            else
            {
                double length = mCope.PieceView.PieceLength;
                // Example: piece length 5000 and end vertex X 4980 give 20.
                mDistanceFromApexToEnd = length - mTopMitreEdge.EndVertex.Position.X;
            }
        }

        public double TopAngleFromVertical
        {
            get
            {
                return mTopAngleFromVertical;
            }
        }

        public double BotAngleFromVertical
        {
            get
            {
                return mBotAngleFromVertical;
            }
        }

        public double LengthToExtendTopChamferToMitre
        {
            get
            {
                return mLengthToExtendTopChamferToMitre;
            }
        }

        public double LengthToExtendBotChamferToMitre
        {
            get
            {
                return mLengthToExtendBotChanferToMitre;
            }
        }

        public double DistanceFromApexToEnd
        {
            get
            {
                return mDistanceFromApexToEnd;
            }
        }

        /// <summary>
        /// Turns each edge direction into degrees in [0,360), then measures it from the vertical,
        /// mirroring the formula by side. Example: a left-end top edge at 135° gives 90 - (180 -
        /// 135) = 45, and a left-end bottom edge at 45° gives 90 - 45 = 45. On the right, top at
        /// 45° and bottom at 135° each give 45.
        /// </summary>
        private void CalculateEndAngles()
        {
            Vector2 topEdgeVector = mTopMitreEdge.DirectionVector;
            Vector2 botEdgeVector = mBotMitreEdge.DirectionVector;
            double angleToTop = Math.Atan2(topEdgeVector.Y, topEdgeVector.X) * (180 / System.Math.PI);
            double angleToBot = Math.Atan2(botEdgeVector.Y, botEdgeVector.X) * (180 / System.Math.PI);

            //adjust angles if they are -ve 
            if (angleToTop < 0d)
            {
                angleToTop += 360d;
            }
            if (angleToBot < 0d)
            {
                angleToBot += 360d;
            }

            //descide which vertical angle to subtract based on which end we are on
            if (mSide == CopeSide.Left)
            {
                //convert the top angle to be relative to vertical
                mTopAngleFromVertical = 90d - (180d - angleToTop);

                //convert the bot angle to be relative to vertical
                mBotAngleFromVertical = 90d - angleToBot;
            }
            else
            {
                //convert the top angle to be relative to vertical
                mTopAngleFromVertical = 90d - angleToTop;

                //convert the bot angle to be relative to vertical
                mBotAngleFromVertical = 90d - (180d - angleToBot);
            }
        }

        private void CalculateMaterialAddedByExtendingEachMitre()
        {
            mLengthToExtendTopChamferToMitre = MaterialAddedByExtendingMitre(mTopAngleFromVertical, mTopMitreEdge);
            mLengthToExtendBotChanferToMitre = MaterialAddedByExtendingMitre(mBotAngleFromVertical, mBotMitreEdge);
        }

        /// <summary>
        /// Finds the horizontal run a mitre at this angle needs across the full profile height,
        /// rounded to 6 decimals, minus the edge's current horizontal run. Example: 45° and height
        /// 300 give 300; a leg of 120 leaves 180.
        /// </summary>
        private double MaterialAddedByExtendingMitre(double absMitreAngle, Edge2D mitreEdge)
        {
            double angle = absMitreAngle * (Math.PI / 180);
            double height = mCope.PieceView.GetProfileView(mFace).ProfileSize.Y;
            double maxLength = Math.Round(Math.Tan(angle) * height, 6);
            double originalLegLength = Math.Abs(mitreEdge.EndVertex.Position.X - mitreEdge.StartVertex.Position.X);

            return maxLength - originalLegLength;
        }

        /// <summary>
        /// Works in a fixed order. It replaces the end's copes with none-cut patterns, chops or
        /// extends the piece, applies the mitre pattern with its angle, refreshes the copes, and
        /// then builds and clips the scribe. The clipped-scribe count comes from that final
        /// clipping.
        /// </summary>
        public bool PerformOperation(bool cutTop, out int numCutsFullyClippedByClash)
        {
            bool holdCutAndScribe = false;

            numCutsFullyClippedByClash = 0;

            double length = mCope.PieceView.PieceLength;
            double faceHeight = mCope.PieceView.GetProfileView(mFace).ProfileSize.Y;

            foreach (CopeParameters cp in mCopeParams)
            {
                // Copes on the top or full span get the top none-cut pattern; copes on the bottom
                // span get the bottom one.
                if (cp.Pattern.ImplementsFaceAndSpan(mFace, CopeSpan.Top) || cp.Pattern.ImplementsFaceAndSpan(mFace, CopeSpan.Full))
                {
                    mCope.SetSelection(mSide, mFace, CopeSpan.Top, cp.UID);
                    CopePattern NoneCutPattern = CopeLibrary.Impl.GetNoneCutPatternFor(mFace, CopeSpan.Top);
                    mCope.PieceView.ApplyNewPatternToSelectedCope(NoneCutPattern.ID, false);
                    holdCutAndScribe = true;
                }
                else if (cp.Pattern.ImplementsFaceAndSpan(mFace, CopeSpan.Bot))
                {
                    mCope.SetSelection(mSide, mFace, CopeSpan.Bot, cp.UID);
                    CopePattern NoneCutPattern = CopeLibrary.Impl.GetNoneCutPatternFor(mFace, CopeSpan.Bot);
                    mCope.PieceView.ApplyNewPatternToSelectedCope(NoneCutPattern.ID, false);
                    holdCutAndScribe = true;
                }
            }

            holdCutAndScribe = true;

            double extendLength = 0.0;

            if (holdCutAndScribe)
            {
                extendLength = cutTop ? mLengthToExtendTopChamferToMitre : mLengthToExtendBotChanferToMitre;                

                //if the endgrip isnt 90 then we need to remove the original material we add on, so we trim it off again and then extend by the correct amount
                extendLength -= mDistanceFromApexToEnd;

                if (extendLength != 0)
                {
                    // The right end passes the amount alongside the piece length; the left end
                    // passes it in the start position instead.
                    if (mSide == CopeSide.Right)
                    {
                        mCope.PieceView.ChopExtendPiece(0.0, 0.0, false, length, extendLength, false, ChopExtendDirection.X);
                    }
                    else
                    {
                        mCope.PieceView.ChopExtendPiece(0.0, extendLength, false, length, 0.0, true, ChopExtendDirection.X);
                    }
                }
            }

            if (holdCutAndScribe)
            {
                //work out the angle to set the cut to
                double cutAngle = 0.0;
                // The sign depends on both side and chamfer. A left end uses the negative top
                // angle or the positive bottom angle, and a right end the reverse. Example: a left
                // top cut of 45 gives -45.
                if (mSide == CopeSide.Left)
                {
                    cutAngle = cutTop ? -mTopAngleFromVertical : mBotAngleFromVertical;
                }
                else
                {
                    cutAngle = cutTop ? mTopAngleFromVertical : -mBotAngleFromVertical;
                }

                ProfileParameters topProfParams = mCope.GetParametersForFace(mSide, mFace, CopeSpan.Top);

                if (topProfParams != null)
                {
                    // The cope found for the top span is selected under the bottom span, and the
                    // mitre pattern is applied to that selection.
                    mCope.SetSelection(mSide, mFace, CopeSpan.Bot, topProfParams.CopeParameters.UID);

                    CopePattern cp = CopeLibrary.Impl.GetMitreCutPatternFor(mCope.PieceView.ShapeType, mFace);

                    // With no mitre pattern for this shape and face, no mitre is applied, but the
                    // scribe below is still added.
                    if (cp != null)
                    {
                        int uid = mCope.PieceView.ApplyNewPatternToSelectedCope(cp.ID, false);
                        CopeParameters mitreCp = mCope.GetParametersWithUID(uid);

                        // The angle variable change is made between PrepareToEdit and
                        // ResolveEdits.
                        mCope.PrepareToEdit();

                        mCope.SetVariable(mitreCp, CopeLibrary.AngleVariableNames[0], cutAngle);
                        mCope.ResolveEdits(false);
                    }
                }
            }

            if (holdCutAndScribe)
            {
                //refresh the cope
                mCope.PieceView.RefreshCopes(null);

                //create a mitre edge
                Edge2D mitreEdge = cutTop ? mBotMitreEdge : mTopMitreEdge;
                Vector2 edgePos = mitreEdge.StartVertex.Position;
                if (mSide == CopeSide.Left)
                {
                    // Only the left end shifts the start in X by the extension. Example: start
                    // (20,0) with an extension of 160 gives (180,0).
                    edgePos = new Vector2(edgePos.X + extendLength, edgePos.Y);
                }
                Vector2 normDirVector = mitreEdge.DirectionVector.GetNormalizedCopy();
                Edge2D edge = new Edge2D(new Vertex2D(edgePos),
                            new Vertex2D(edgePos + normDirVector * faceHeight),
                            new Bevel2D(), new Bevel2D());

                //if the shape is a 'U' we need to keep track and render the mitreCut to the rear face instead in UpdateBounds
                FaceType thisFace = mFace;
                // On U shapes, the web front scribe goes on the web rear face and is mirrored in
                // profile Y across the face height.
                if (Cope.ShapeTypeToDSTV[mCope.PieceView.ShapeType] == DSTVShapeType.U && thisFace == FaceType.WebFront)
                {
                    thisFace = FaceType.WebRear;
                    edge.FlipInProfileY(faceHeight);
                }

                //add the scribe edge
                Dictionary<FaceType, List<Edge2D>> genFaceEdges = new Dictionary<FaceType, List<Edge2D>>();
                genFaceEdges.Add(thisFace, new List<Edge2D>() { edge });

                CutsToScribes cts = new CutsToScribes(mCope.PieceView);
                Dictionary<FaceType, List<Scribe>> faceScribes;
                // The last argument is false, and the number of scribes removed entirely by
                // clashes is returned through the out parameter.
                cts.ClipScribesToPiece(genFaceEdges, out faceScribes, out numCutsFullyClippedByClash, false);

                //add the scribes - must happen after all cuts are complete, so that we dont clip to just the rear face.
                foreach (List<Scribe> scribes in faceScribes.Values)
                {
                    // The clipped scribes are added to the piece's own scribe list.
                    mCope.PieceView.Scribes.AddRange(scribes);
                }
            }

            return holdCutAndScribe;
        }
    }
}

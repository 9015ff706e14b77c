/*
 * Turns the piece view's edited state (original piece, profile views, holes, bends, stamp and cope
 * parameters) into CAM, DSTV or Fenice output files. The CAM and DSTV saves both go through
 * PreparePieceForOutput. It deep-clones the original piece and clears its bends, holes, profiles,
 * fittings and fitting groups. It then rebuilds bends, holes and profiles from the view's edits
 * and prepares scribes, applies channel or angle adjustments, and finally writes mitre skew
 * angles. The Fenice save skips that path and maps the cope parameters of each side and end
 * straight to named macros, reporting whether every non-empty pattern could be mapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.StruCam;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Utility;
using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Shared.Geometry;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using TALLENEX.CamDstv;
using ObteVel.EntityClasses;
using FeniceWriter;
using TALLENEX.Applications.Cam.Forms;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Represents a piece being viewed in the application
    /// </summary>
    public partial class PieceView : IUnitsProvider
    {
        #region Private Methods

        /// <summary>
        /// Builds a fresh Solid3D on every call from mOriginalPiece and the current profile views,
        /// then drills the current Holes into it, replacing any previous mSolid3D. The view
        /// back-reference is set before the solid is created, so the build can already reach this
        /// view. It is set again after drilling, which leaves it pointing at this view once both
        /// calls return.
        /// </summary>
        internal void UpdateSolidsWithCurrentEdits()
        {
            mSolid3D = new Solid3D();
            mSolid3D.PieceView = this;
            mSolid3D.CreateSolidFromProfileViews(mOriginalPiece,mProfileViews);

            mSolid3D.DrillTheSolid(Holes);

            mSolid3D.PieceView = this;
        }
     
        #endregion
        #region Static Methods
        /// <summary>
        /// Perform a deep copy of the object.
        /// </summary>
        /// <typeparam name="T">The type of object being copied.</typeparam>
        /// <param name="obj">An Serializeable instance that is to be copied</param>
        /// <returns>A deep copy of the object passed in.</returns>
        internal static T DeepClone<T>(T obj)
        {
            // Serializes the whole object graph into memory and reads it back, so every type
            // reachable from obj must be serializable or Serialize throws.
            using (var ms = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                // Serialize leaves the stream positioned at its end. Rewinding is needed so that
                // Deserialize reads from the first byte rather than finding nothing to read.
                ms.Position = 0;

                return (T)formatter.Deserialize(ms);
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Save the Profile/Hole/Fitting internals as a CAM piece format file
        /// Typically this provides an intermediate file saving option
        /// when the cope-edit LHS is used and cope-editing is required
        /// Input Version number
        /// </summary>
        public void SavePiece(string filename, int versionNumber)
        {
            // The CAM format is prepared with seam creation requested, unlike the DSTV save, which
            // passes false.
            Piece pieceForOutput = PreparePieceForOutput(true);

            // For each Internal profile, the Maximum profiles on the same face are gathered and
            // counted. This pass leaves pieceForOutput as it is, so the writer below receives the
            // prepared piece unchanged.
            List<Profile> internalProfiles = pieceForOutput.Profiles.Where(x => x.ProfileTypeSetting == Profile.ProfileType.Internal).ToList();

            if (internalProfiles.Count > 0)
            {
                List<Profile> internalMaximums = pieceForOutput.Profiles.Where(x => x.ProfileTypeSetting == Profile.ProfileType.Maximum).ToList();


                foreach (var currentInternalProfile in internalProfiles)
                {
                    var matchingMax = internalMaximums.Where(x => x.Face == currentInternalProfile.Face).ToList();

                    var count = matchingMax.Count;

                }
            }

            // The caller's version number is passed straight through to the writer, which chooses
            // the file layout from it.
            new CamWriter(pieceForOutput).Write(filename, versionNumber);
        }

        /// <summary>
        /// Save this Piece as a DSTV file
        /// </summary>
        public void SavePieceAsDstv(string filename, ParDstv.NotchVersion notchVersion)
        {
            // Prepared without seam creation, because this path does not pass true to
            // PreparePieceForOutput.
            Piece pieceForOutput = PreparePieceForOutput(false);

            // Create the Piece Processor
            CamDstvPostProcessor processor = new CamDstvPostProcessor();

            // Initialize the processor
            processor.IsRunningAsPostProcessor = false;
            // Only the two listed notch versions load standard defaults. Any other enum value
            // leaves the processor with whatever defaults its constructor set.
            switch (notchVersion)
            {
                case ParDstv.NotchVersion.v1990:
                    processor.Set1990StandardDefaults();
                    break;
                case ParDstv.NotchVersion.v1998:
                    processor.Set1998StandardDefaults();
                    break;

            }
            // When enabled, the stored cope comment block is rebuilt from the current mCope on
            // every save. It keeps the version of any previous block, or falls back to the current
            // version when none exists yet, so this save also replaces mCopeCommentBlock.
            if (mWriteCopeCommentBlock)
            {
                int version = CopeCommentBlock.ms_CurrentVersion;
                if (mCopeCommentBlock != null)
                {
                    version = mCopeCommentBlock.Version;
                }
                mCopeCommentBlock = new CopeCommentBlock(version, mCope);
                // A block that produced no comment lines adds no header comments.
                if (mCopeCommentBlock.CommentLineStrings != null)
                {
                    processor.HeaderComments.AddRange(mCopeCommentBlock.CommentLineStrings);
                }
            }

            // The processor is handed its own DstvParameters, already shaped by the chosen
            // defaults above.
            processor.ProcessPiece(pieceForOutput, filename, processor.DstvParameters);
        }

        /// <summary>
        /// Builds Fenice macros only from the cope parameters; no prepared piece is used here. The
        /// file is always written, even when the return value is false. False means at least one
        /// side or end carried a pattern, other than a none-cut pattern, that has no macro mapping.
        /// Macros added for that side before the unmapped pattern was met stay in the output.
        /// </summary>
        public bool SavePieceAsFenice(string filename, string machineParameterFileName)
        {
            // Starts true and is only ever and-ed with each side's and end's result, so one
            // unmapped side or end makes the whole save report false.
            bool saveResult = true;
            FenicePiece macroPiece = new FenicePiece();
       
            // Left and right sides are handled first. Each can emit direct macros for the three
            // mapped patterns, plus at most one combined macro built from the chamfered and square
            // notch patterns.
            foreach (CopeSide currentSide in Cope.LeftRightSides)
            {
                // The side code is inserted between the two-letter prefix and "01" in every macro
                // name for this side.
                string sideCode = FeniceUtil.GetMacroSideCode(currentSide);

                List<CopeParameters> sideParameters = mCope.GetSideParameters(currentSide).CopeParameters;

                // These hold span and radius pairs from the three single-notch patterns, so they
                // can be combined after the loop. If the same pattern appears twice, the later one
                // overwrites the earlier one.
                Tuple<double, double> highNotchVars1 = null;
                Tuple<double, double> highNotchVars2 = null;
                Tuple<double, double> lowNotchVars = null;
                
                bool sideCutOutsCanBeMade = true;
                foreach (CopeParameters parameters in sideParameters)
                {
                    // web
                    if (parameters.Pattern.ID == CopeLibrary.IDFicepHFL_ND_01)
                    {
                        // The eight span variables map in order to macro parameters A to H.
                        double topFlangeSpan = parameters.Variables[CopeLibrary.SpanVariableNames[0]].Value;
                        double topFlangeSpanRadius = parameters.Variables[CopeLibrary.SpanVariableNames[1]].Value;
                        double botFlangeSpan = parameters.Variables[CopeLibrary.SpanVariableNames[2]].Value;
                        double webTopSpan = parameters.Variables[CopeLibrary.SpanVariableNames[3]].Value;
                        double webTopSpanRadius = parameters.Variables[CopeLibrary.SpanVariableNames[4]].Value;
                        double webMiddleSpan = parameters.Variables[CopeLibrary.SpanVariableNames[5]].Value;
                        double webMiddleSpanRadius = parameters.Variables[CopeLibrary.SpanVariableNames[6]].Value;
                        double webBottomSpan = parameters.Variables[CopeLibrary.SpanVariableNames[7]].Value;

                        // Zeroing is applied to consecutive letter pairs (A,B), (C,D), (E,F) and
                        // (G,H), whatever each value stands for. For example, botFlangeSpan 25
                        // with webTopSpan 0 writes both C and D as 0.
                        PrepareNotchVariablesForFeniceMacro(ref topFlangeSpan, ref topFlangeSpanRadius);
                        PrepareNotchVariablesForFeniceMacro(ref botFlangeSpan, ref webTopSpan);
                        PrepareNotchVariablesForFeniceMacro(ref webTopSpanRadius, ref webMiddleSpan);
                        PrepareNotchVariablesForFeniceMacro(ref webMiddleSpanRadius, ref webBottomSpan);
                                              
                        FeniceMacro macro = new FeniceMacro() {_MacroName = "ND" + sideCode + "01"};
                        macro._NumericParameters.Add("A", topFlangeSpan);
                        macro._NumericParameters.Add("B", topFlangeSpanRadius);
                        macro._NumericParameters.Add("C", botFlangeSpan);
                        macro._NumericParameters.Add("D", webTopSpan);
                        macro._NumericParameters.Add("E", webTopSpanRadius);
                        macro._NumericParameters.Add("F", webMiddleSpan);
                        macro._NumericParameters.Add("G", webMiddleSpanRadius);
                        macro._NumericParameters.Add("H", webBottomSpan);
                        macroPiece.Macros.Add(macro);
                    }
                    else  if (parameters.Pattern.ID == CopeLibrary.IDFicepHFL_NL_01)
                    {
                        // Four span variables map in order to A to D, and the pairs (A,B) and
                        // (C,D) go through the same zeroing.
                        double flangeSpan = parameters.Variables[CopeLibrary.SpanVariableNames[0]].Value;
                        double flangeSpanRadius = parameters.Variables[CopeLibrary.SpanVariableNames[1]].Value;
                        double webSpan = parameters.Variables[CopeLibrary.SpanVariableNames[2]].Value;
                        double webSpanRadius = parameters.Variables[CopeLibrary.SpanVariableNames[3]].Value;

                        PrepareNotchVariablesForFeniceMacro(ref flangeSpan, ref flangeSpanRadius);
                        PrepareNotchVariablesForFeniceMacro(ref webSpan, ref webSpanRadius);
                        
                        FeniceMacro macro = new FeniceMacro() {_MacroName = "NL" + sideCode + "01"};
                        macro._NumericParameters.Add("A", flangeSpan);
                        macro._NumericParameters.Add("B", flangeSpanRadius);
                        macro._NumericParameters.Add("C", webSpan);
                        macro._NumericParameters.Add("D", webSpanRadius);
                        macroPiece.Macros.Add(macro);

                    }
                    else  if (parameters.Pattern.ID == CopeLibrary.IDFicepHFL_NR_01)
                    {
                        // Same layout as the previous pattern: four span variables become A to D,
                        // with zeroing applied to each pair.
                        double nrSpan1 = parameters.Variables[CopeLibrary.SpanVariableNames[0]].Value;
                        double nrSpan1Radius = parameters.Variables[CopeLibrary.SpanVariableNames[1]].Value;
                        double nrSpan2 = parameters.Variables[CopeLibrary.SpanVariableNames[2]].Value;
                        double nrSpan2Radius = parameters.Variables[CopeLibrary.SpanVariableNames[3]].Value;

                        PrepareNotchVariablesForFeniceMacro(ref nrSpan1, ref nrSpan1Radius);
                        PrepareNotchVariablesForFeniceMacro(ref nrSpan2, ref nrSpan2Radius);
                        
                        FeniceMacro macro = new FeniceMacro() {_MacroName = "NR" + sideCode + "01"};
                        macro._NumericParameters.Add("A", nrSpan1);
                        macro._NumericParameters.Add("B", nrSpan1Radius);
                        macro._NumericParameters.Add("C", nrSpan2);
                        macro._NumericParameters.Add("D", nrSpan2Radius);
                        macroPiece.Macros.Add(macro);
                    }

                    else  if (parameters.Pattern.ID == CopeLibrary.IDNotchChamferedTopFlangeOnlyTop_L)
                    {
                        // This pattern and the square one below feed the flange part of the
                        // combined macro; the web pattern feeds the web part.
                        double span = parameters.Variables[CopeLibrary.SpanVariableNames[0]].Value;
                        double spanRadius = parameters.Variables[CopeLibrary.SpanVariableNames[1]].Value;
                        highNotchVars1 = new Tuple<double, double>(span, spanRadius);
                    }
                    else  if (parameters.Pattern.ID == CopeLibrary.IDNotchChamferedWebFrontOnlyTop_L)
                    {
                        double span = parameters.Variables[CopeLibrary.SpanVariableNames[0]].Value;
                        double spanRadius = parameters.Variables[CopeLibrary.SpanVariableNames[1]].Value;
                        highNotchVars2 = new Tuple<double, double>(span, spanRadius);
                    }
                    else  if (parameters.Pattern.ID == CopeLibrary.IDNotchSquareTopFlangeOnlyTop_L)
                    {
                        double span = parameters.Variables[CopeLibrary.SpanVariableNames[0]].Value;
                        double spanRadius = parameters.Variables[CopeLibrary.SpanVariableNames[1]].Value;
                        lowNotchVars = new Tuple<double, double>(span, spanRadius);
                    }
                    
                    else  if (parameters.Pattern.IsNoneCutPattern() == false)
                    {
                        sideCutOutsCanBeMade = false;
                    }
                }

                // The combined macro is chosen as follows. Web notch only gives an NL macro.
                // Flange notch only gives an NR macro. Both give an ND macro with eight
                // parameters. Neither gives no combined macro at all.
                bool needToPerformNRNotch = ((highNotchVars2 !=  null));

                bool hasAFlangeNotch = ((highNotchVars1 != null) || (lowNotchVars != null));

                if ( (sideCutOutsCanBeMade) && ((needToPerformNRNotch == true) || (hasAFlangeNotch == true)) )
                {
                    if (needToPerformNRNotch == false)
                    {
                        // flange notches only
                        double highA = highNotchVars1 != null ? highNotchVars1.Item1 : 0d;
                        // A missing high or low flange notch contributes a 0,0 pair. For example,
                        // only a high notch of span 40 and radius 10 writes A=40, B=10, C=0, D=0.
                        double highB = highNotchVars1 != null ? highNotchVars1.Item2 : 0d;
                        double lowC  = lowNotchVars != null ? lowNotchVars.Item1 : 0d;
                        double lowD  = lowNotchVars != null ? lowNotchVars.Item2 : 0d;

                        PrepareNotchVariablesForFeniceMacro(ref highA, ref highB);
                        PrepareNotchVariablesForFeniceMacro(ref lowC, ref lowD);
                        
                        FeniceMacro macro = new FeniceMacro() {_MacroName = "NR" + sideCode + "01"};
                        macro._NumericParameters.Add("A", highA);
                        macro._NumericParameters.Add("B", highB);
                        macro._NumericParameters.Add("C", lowC);
                        macro._NumericParameters.Add("D", lowD);
                                               
                        macroPiece.Macros.Add(macro);
                    }
                    else if (hasAFlangeNotch == false)
                    {
                        // just the web notch
                        double highA = highNotchVars2 != null ? highNotchVars2.Item1 : 0d;
                        // highNotchVars2 is always non-null in this branch, so the fallbacks to 0
                        // never apply. C and D are always written as zero.
                        double highB = highNotchVars2 != null ? highNotchVars2.Item2 : 0d;
                        double lowC  = 0;
                        double lowD  = 0;

                        PrepareNotchVariablesForFeniceMacro(ref highA, ref highB);
                        PrepareNotchVariablesForFeniceMacro(ref lowC, ref lowD);
                    
                        FeniceMacro macro = new FeniceMacro() {_MacroName = "NL" + sideCode + "01"};
                        macro._NumericParameters.Add("A", highA);
                        macro._NumericParameters.Add("B", highB);
                        macro._NumericParameters.Add("C", lowC);
                        macro._NumericParameters.Add("D", lowD);

                        macroPiece.Macros.Add(macro);
                    }
                    else
                    {
                        // The flange pairs fill A to D, the web pair fills E and F, and G and H
                        // are always zero. Zeroing the G,H pair therefore has no effect.
                        double highA = highNotchVars1 != null ? highNotchVars1.Item1 : 0d;
                        double highB = highNotchVars1 != null ? highNotchVars1.Item2 : 0d;
                        double lowC  = lowNotchVars != null ? lowNotchVars.Item1 : 0d;
                        double lowD  = lowNotchVars != null ? lowNotchVars.Item2 : 0d;
                        double highE = highNotchVars2 != null ? highNotchVars2.Item1 : 0d;
                        double highF = highNotchVars2 != null ? highNotchVars2.Item2 : 0d;
                        double lowG  = 0;
                        double lowH  = 0;

                        PrepareNotchVariablesForFeniceMacro(ref highA, ref highB);
                        PrepareNotchVariablesForFeniceMacro(ref lowC, ref lowD);
                        PrepareNotchVariablesForFeniceMacro(ref highE, ref highF);
                        PrepareNotchVariablesForFeniceMacro(ref lowG, ref lowH);

                        FeniceMacro macro = new FeniceMacro() {_MacroName = "ND" + sideCode + "01"};
                        macro._NumericParameters.Add("A", highA);
                        macro._NumericParameters.Add("B", highB);
                        macro._NumericParameters.Add("C", lowC);
                        macro._NumericParameters.Add("D", lowD);
                        macro._NumericParameters.Add("E", highE);
                        macro._NumericParameters.Add("F", highF);
                        macro._NumericParameters.Add("G", lowG);
                        macro._NumericParameters.Add("H", lowH);
                        macroPiece.Macros.Add(macro);
                    }
                }

                // A single unmappable side makes the whole save report false, because the result
                // is only ever and-ed.
                saveResult &= sideCutOutsCanBeMade;
            }
            bool endCutoutsCanBeMade = true;
            // Top and bottom ends accept only the mid-notch pattern; any other real cut marks that
            // end as unmappable.
            foreach (CopeSide currentSide in Cope.TopBotSides)
            {
                string sideCode = FeniceUtil.GetMacroSideCode(currentSide);
                
                List<CopeParameters> sideParameters = mCope.GetSideParameters(currentSide).CopeParameters;

                bool sideCutOutsCanBeMade = true;
                foreach (CopeParameters parameters in sideParameters)
                {
                    if (parameters.Pattern.ID == CopeLibrary.IDMidNotchFlangeBot_L)
                    {
                        // A to C take the first three span variables. Unlike the side macros,
                        // these values are not passed through PrepareNotchVariablesForFeniceMacro,
                        // so a zero in one of them is written as it is.
                        double rightA = parameters.Variables[CopeLibrary.SpanVariableNames[0]].Value;
                        double rightB = parameters.Variables[CopeLibrary.SpanVariableNames[1]].Value;
                        double rightC = parameters.Variables[CopeLibrary.SpanVariableNames[2]].Value;
                        double rightD = parameters.Variables[CopeLibrary.RadiusVariableNames[0]].Value;

                        double leftA = rightA;
                        double leftB = rightB;
                        double leftC = rightC;
                        FeniceMacro macro = new FeniceMacro() {_MacroName = "NR" + sideCode + "01"};
                        macro._NumericParameters.Add("A", leftA);
                        macro._NumericParameters.Add("B", leftB);
                        macro._NumericParameters.Add("C", leftC);
                        macroPiece.Macros.Add(macro);
                    }
                    else if (parameters.Pattern.IsNoneCutPattern() == false)
                    {
                        sideCutOutsCanBeMade = false;
                    }
                }

                endCutoutsCanBeMade &= sideCutOutsCanBeMade;
            }
            saveResult &= endCutoutsCanBeMade;

            // The single macro piece is wrapped in a data set and written with macro output
            // switched on; the two constructor strings are passed as they stand.
            FeniceData macroData = new FeniceData();
            macroData.Pieces.Add(macroPiece);

            FeniceWriter.FeniceOutputOptions options = new FeniceWriter.FeniceOutputOptions();
            options.OutputMacros = true;
            
            FeniceWriter.FeniceWriter writer = new FeniceWriter.FeniceWriter(macroData, "C1", "M1", options);
            writer.Output(filename);

            return saveResult;
        }

        /// <summary>
        /// If either value of the pair is exactly zero, both become zero, so a macro never carries
        /// half of a pair. For example, (30, 0) becomes (0, 0), while (30, 5) is left unchanged.
        /// The comparison is exact, so a tiny non-zero value is kept.
        /// </summary>
        private void PrepareNotchVariablesForFeniceMacro(ref double variableA, ref double variableB)
        {
            if ((variableA == 0) || (variableB == 0))
            {
                variableA = variableB = 0;
            }
        }

        /// <summary>
        /// prepareall the things in the piece for output.
        /// The output is calculated from the orginal data in the 
        /// original piece and any of the edits that have happened in the
        /// piece view.
        /// </summary>
        /// <param name="bCreateSeam">
        /// Indicate that a seam is to be created if the current seam flag is true.
        /// This is required because the cope drawing by the DSTV writer relies on the 
        /// profile boundary information and not the profile points.
        /// Also note that he input seam flag result (from the current seam flag) that 
        /// therefore can be different from the input parameter if there is no real cope information
        /// to be stampped onto the profiles
        /// </param>
        private Piece PreparePieceForOutput(bool bCreateSeam)
        {

            // Cloning keeps mOriginalPiece unchanged by everything below. The length is replaced
            // by the view's current PieceLength, which the channel mirroring later uses as the
            // length to reflect against.
            Piece outputPiece = DeepClone(mOriginalPiece);
            outputPiece.Length = PieceLength;

            // Clear the bends - will regenerate all of them later
            outputPiece.Bends.Clear();
            // Bends, holes and profiles are rebuilt from the view's edits after the copied lists
            // are emptied, so nothing from the original piece is duplicated.
            PrepareBendsForOutput(outputPiece);

            // Clear the holes - will regenerate all of them later
            outputPiece.HoleList.Clear();
            outputPiece.HoleGroups.Clear();
            PrepareHolesForOutput(outputPiece);

            // Clear the profiles
            outputPiece.Profiles.Clear();
            PrepareProfilesForOutput(outputPiece, bCreateSeam);

            // Clear the fittings
            outputPiece.Fittings.Clear();

            // Clear the fittinggroups
            outputPiece.FittingGroups.Clear();
            // Scribes are prepared after the fitting and fitting group lists have been emptied.
            PrepareScribesForOutput(outputPiece);

            // The section adjustments run after every element has been regenerated, because they
            // rewrite those regenerated coordinates and faces. A piece that passes the channel
            // test gets only the channel treatment.
            if (outputPiece.IsAChannel())
            {
                PrepareChannel(outputPiece);
            }
            else if (outputPiece.IsAAngle())
            {
                PrepareAngle(outputPiece);
            }
            // Mitres come last and only set skew angles on the piece, using the cope parameters
            // rather than the regenerated geometry.
            PrepareHeaderMitresForOutput(outputPiece);
            return outputPiece;
        }

        /// <summary>
        /// Swaps the Top and Right faces on holes, profiles, fittings, fitting contours and SL
        /// polylines. Items on any other face are left as they are, and hole, profile and polyline
        /// coordinates are not changed here.
        /// </summary>
        private void PrepareAngle(Piece piece)
        {
            foreach (Hole hole in piece.HoleList)
            {
                if (hole.Face == Face.dstvCFaceTop)
                {
                    hole.Face = Face.dstvCFaceRight;
                }
                else if (hole.Face == Face.dstvCFaceRight)
                {
                    hole.Face = Face.dstvCFaceTop;
                }
            }

            double width = piece.Section.Width;
            List<Profile> topFaces = new List<Profile>();
            foreach (Profile profile in piece.Profiles)
            {
                if (profile.Face == Face.dstvCFaceTop)
                {
                    profile.Face = Face.dstvCFaceRight;
                    topFaces.Add(profile);
                }
                else if (profile.Face == Face.dstvCFaceRight)
                {
                    profile.Face = Face.dstvCFaceTop;
                    topFaces.Add(profile);
                }
            }

            foreach (Fitting fitting in piece.Fittings)
            {
                if (fitting.Face == Face.dstvCFaceTop)
                {
                    fitting.Face = Face.dstvCFaceRight;
                }
                else if (fitting.Face == Face.dstvCFaceRight)
                {
                    fitting.Face = Face.dstvCFaceTop;
                }

                foreach (Contour contour in fitting.Contours)
                {
                    if (contour.Face == Face.dstvCFaceTop)
                    {
                        contour.Face = Face.dstvCFaceRight;
                    }
                    else if (contour.Face == Face.dstvCFaceRight)
                    {
                        contour.Face = Face.dstvCFaceTop;
                    }

                    // After the swap, only the contours that were moved between Top and Right are
                    // on one of those faces, so exactly those contours are flipped about the
                    // face's Y axis.
                    if ((contour.Face == Face.dstvCFaceTop) || (contour.Face == Face.dstvCFaceRight))
                        contour.FlipInFaceYAxis(false);
                }


            }

            foreach (SLPolyLine slPolyLine in piece.SLPolyLines)
            {
                if (slPolyLine.Face == Face.dstvCFaceTop)
                {
                    slPolyLine.Face = Face.dstvCFaceRight;
                }
                else if (slPolyLine.Face == Face.dstvCFaceRight)
                {
                    slPolyLine.Face = Face.dstvCFaceTop;
                }

            }
        }

        /// <summary>
        /// Mirrors the whole piece end to end, so X becomes length minus X. Across the face, Y
        /// becomes depth minus Y on WebTop and Bottom, and width minus Y on Top and Right. For
        /// example, with length 6000 a hole at X 250 moves to 5750. The length used is the one set
        /// from PieceLength.
        /// </summary>
        private void PrepareChannel(Piece piece)
        {
            double originalLength = piece.Length;
            double originalHeight = piece.Section.Depth;
            
            foreach (Bend bend in piece.Bends)
            {
                // Bend axes are mirrored in both X and Y against the section depth, whatever face
                // they lie on.
                bend.BendAxisStart = new Vector2(originalLength - bend.BendAxisStart.X, originalHeight - bend.BendAxisStart.Y);
                bend.BendAxisEnd = new Vector2(originalLength - bend.BendAxisEnd.X, originalHeight - bend.BendAxisEnd.Y);
            }

            foreach (Hole hole in piece.HoleList)
            {
                // Stamp marks keep their X. This includes the stamp hole that
                // PrepareHolesForOutput always appends.
                if (hole.ToolType != ToolType.Stamp)
                    hole.X = originalLength - hole.X;
                // Reflecting along the length turns a slot angle of 30 degrees into 150 degrees.
                if (hole.IsSlot)
                    hole.SlotAngle = 180.0 - hole.SlotAngle;
            }

            foreach (Profile profile in piece.Profiles)
            {
                foreach (ProfilePoint profilePoint in profile.ProfilePoints)
                {
                    // Every profile point is mirrored in X. Y is mirrored only on the four faces
                    // listed, so points on any other face keep their Y.
                    profilePoint.Point.X = originalLength - profilePoint.Point.X;
                    
                    if (profile.Face == Face.dstvCFaceWebTop)
                    {
                        double currentHeightOrWidth = piece.Section.Depth;
                        profilePoint.Point.Y = currentHeightOrWidth - profilePoint.Point.Y;
                    }
                    else if (profile.Face == Face.dstvCFaceTop)
                    {
                        double currentHeightOrWidth = piece.Section.Width;
                        profilePoint.Point.Y = currentHeightOrWidth - profilePoint.Point.Y;
                    }
                    else if (profile.Face == Face.dstvCFaceBottom)
                    {
                        double currentHeightOrWidth = piece.Section.Depth;
                        profilePoint.Point.Y = currentHeightOrWidth - profilePoint.Point.Y;
                    }
                    else if (profile.Face == Face.dstvCFaceRight)
                    {
                        double currentHeightOrWidth = piece.Section.Width;
                        profilePoint.Point.Y = currentHeightOrWidth - profilePoint.Point.Y;
                    }
                }

                // Mirroring can reverse the order in which the points wind. This call
                // re-establishes clockwise winding for every profile, whichever way the mirroring
                // left it.
                profile.SetRotation(Profile.WindingOrder.Clockwise);
            }

            // Fittings use the same face-dependent mirroring as profiles. Their contours are
            // flipped in both axes regardless of the fitting's face.
            foreach (Fitting fitting in piece.Fittings)
            {
                fitting.X = originalLength - fitting.X;
                if (fitting.Face == Face.dstvCFaceWebTop)
                {
                    double currentHeightOrWidth = piece.Section.Depth;
                    fitting.Y = currentHeightOrWidth - fitting.Y;
                }
                else if (fitting.Face == Face.dstvCFaceTop)
                {
                    double currentHeightOrWidth = piece.Section.Width;
                    fitting.Y = currentHeightOrWidth - fitting.Y;
                }
                else if (fitting.Face == Face.dstvCFaceBottom)
                {
                    double currentHeightOrWidth = piece.Section.Depth;
                    fitting.Y = currentHeightOrWidth - fitting.Y;
                }
                else if (fitting.Face == Face.dstvCFaceRight)
                {
                    double currentHeightOrWidth = piece.Section.Width;
                    fitting.Y = currentHeightOrWidth - fitting.Y;
                }
                foreach (ScribeContour contour in fitting.Contours)
                {
                    contour.FlipInFaceXAxis(false);
                    contour.FlipInFaceYAxis(false);
                }
            }

            foreach (SLPolyLine slPolyLine in piece.SLPolyLines)
            {
                foreach (SLPoint slPoint in slPolyLine.SLPoints)
                {
                    // Each SL point chooses its Y mirror from its own Face, not from the face of
                    // its polyline.
                    slPoint.Point.X = originalLength - slPoint.Point.X;
                    if (slPoint.Face == Face.dstvCFaceWebTop)
                    {
                        double currentHeightOrWidth = piece.Section.Depth;
                        slPoint.Point.Y = currentHeightOrWidth - slPoint.Point.Y;
                    }
                    else if (slPoint.Face == Face.dstvCFaceTop)
                    {
                        double currentHeightOrWidth = piece.Section.Width;
                        slPoint.Point.Y = currentHeightOrWidth - slPoint.Point.Y;
                    }
                    else if (slPoint.Face == Face.dstvCFaceBottom)
                    {
                        double currentHeightOrWidth = piece.Section.Depth;
                        slPoint.Point.Y = currentHeightOrWidth - slPoint.Point.Y;
                    }
                    else if (slPoint.Face == Face.dstvCFaceRight)
                    {
                        double currentHeightOrWidth = piece.Section.Width;
                        slPoint.Point.Y = currentHeightOrWidth - slPoint.Point.Y;
                    }
                }
            }
        }

        /// <summary>
        /// This is one of the three main functions the other two being PrepareHolesForOutput and PrepareProfilesForOutput
        /// These basically take the internal profile representations and convert them into something that will be output in the 
        /// hole and profile data structures contained within outputPiece
        /// </summary>
        private void PrepareHeaderMitresForOutput(Piece outputPiece)
        {
            // All four skews default to zero. With no cope, or no usable mitre on an end, zero is
            // what gets written for that end.
            double leftWebSkewAngleDegrees = 0;
            double rightWebSkewAngleDegrees = 0;
            double leftFlangeSkewAngleDegrees = 0;
            double rightFlangeSkewAngleDegrees = 0;

            if (mCope != null)
            {
                #region Mitres
                // Plates look up a different end mitre pattern than other sections.
                string typeOfMitre = OriginalPiece.IsAPlate() ? CopeLibrary.IDEndMitreB : CopeLibrary.IDEndMitre;
                
                CopeParameters leftEndMitrePreparation = mCope.GetParametersImplementingPattern(CopeSide.Left, typeOfMitre );
                CopeParameters rightEndMitrePreparation = mCope.GetParametersImplementingPattern(CopeSide.Right, typeOfMitre );

                // Detect a bevelled mitre and set the mitre pattern to null on detection
                if (leftEndMitrePreparation == null)
                {
                    // If no plain mitre is found, a bevelled mitre pattern is tried instead. It is
                    // dropped (set back to null) when either its first web edge or its first
                    // flange edge carries two real bevels. For example, with a web thickness of
                    // 10, bevels of 45° depth 4 and 30° depth 6 count as bevelled, and that end
                    // keeps zero skew.
                    leftEndMitrePreparation = mCope.GetParametersImplementingPattern(CopeSide.Left, CopeLibrary.IDBevelledMitre);
                    if (leftEndMitrePreparation != null)
                    {
                        bool isABevelledMitre = false;
                        
                        // The first web-front and bottom-flange edges must be LineEdgeParameters
                        // here. Both casts are dereferenced below without a null check.
                        LineEdgeParameters firstWebProfileLineEdgeParameters =
                            leftEndMitrePreparation.ProfileParameters[FaceType.WebFront].EdgeParameters[0] as LineEdgeParameters;

                        LineEdgeParameters firstFlangeProfileLineEdgeParameters =
                            leftEndMitrePreparation.ProfileParameters[FaceType.BotFlange].EdgeParameters[0] as LineEdgeParameters;

                        // A bevel counts only if its angle and depth are both non-zero and its
                        // depth differs from the full thickness. A bevel through the whole
                        // thickness therefore does not count.
                        if ((firstWebProfileLineEdgeParameters.FirstBevel.AngleDegrees != 0) &&
                            (firstWebProfileLineEdgeParameters.FirstBevel.Depth != 0) &&
                            (firstWebProfileLineEdgeParameters.FirstBevel.Depth != OriginalPiece.Section.WebThickness) &&
                            (firstWebProfileLineEdgeParameters.SecondBevel.AngleDegrees != 0) &&
                            (firstWebProfileLineEdgeParameters.SecondBevel.Depth != 0) &&
                            (firstWebProfileLineEdgeParameters.SecondBevel.Depth != OriginalPiece.Section.WebThickness))
                        {
                            // definitely a bevelled mitre and frig it so the appropriate cutout will be ignored.
                            isABevelledMitre = true;
                        }

                        if ((firstFlangeProfileLineEdgeParameters.FirstBevel.AngleDegrees != 0) &&
                            (firstFlangeProfileLineEdgeParameters.FirstBevel.Depth != 0) &&
                            (firstFlangeProfileLineEdgeParameters.FirstBevel.Depth != OriginalPiece.Section.FlangeThickness) &&
                            (firstFlangeProfileLineEdgeParameters.SecondBevel.AngleDegrees != 0) &&
                            (firstFlangeProfileLineEdgeParameters.SecondBevel.Depth != 0) &&
                            (firstFlangeProfileLineEdgeParameters.SecondBevel.Depth != OriginalPiece.Section.FlangeThickness))
                        {
                            // definitely a bevelled mitre and frig it so the appropriate cutout will be ignored.
                            isABevelledMitre = true;
                        }

                        if (isABevelledMitre == true)
                        {
                            leftEndMitrePreparation = null;
                        }

                    }
                    else if (mCope.GetSideParameters(CopeSide.Left).CopeParameters.Count > 0)
                    {
                        var noneCut = mCope.GetSideParameters(CopeSide.Left).CopeParameters[0].Pattern.IsNoneCutPattern();
                    }
                }
                // The right end uses the same bevelled-mitre detection as the left end.
                if (rightEndMitrePreparation == null)
                {
                    rightEndMitrePreparation = mCope.GetParametersImplementingPattern(CopeSide.Right, CopeLibrary.IDBevelledMitre);
                    if (rightEndMitrePreparation != null)
                    {
                        bool isABevelledMitre = false;
                        
                        LineEdgeParameters firstWebProfileLineEdgeParameters =
                            rightEndMitrePreparation.ProfileParameters[FaceType.WebFront].EdgeParameters[0] as LineEdgeParameters;

                        LineEdgeParameters firstFlangeProfileLineEdgeParameters =
                            rightEndMitrePreparation.ProfileParameters[FaceType.BotFlange].EdgeParameters[0] as LineEdgeParameters;

                        if ((firstWebProfileLineEdgeParameters.FirstBevel.AngleDegrees != 0) &&
                            (firstWebProfileLineEdgeParameters.FirstBevel.Depth != 0) &&
                            (firstWebProfileLineEdgeParameters.FirstBevel.Depth != OriginalPiece.Section.WebThickness) &&
                            (firstWebProfileLineEdgeParameters.SecondBevel.AngleDegrees != 0) &&
                            (firstWebProfileLineEdgeParameters.SecondBevel.Depth != 0) &&
                            (firstWebProfileLineEdgeParameters.SecondBevel.Depth != OriginalPiece.Section.WebThickness))
                        {
                            // definitely a bevelled mitre and frig it so the appropriate cutout will be ignored.
                            isABevelledMitre = true;
                        }

                        if ((firstFlangeProfileLineEdgeParameters.FirstBevel.AngleDegrees != 0) &&
                            (firstFlangeProfileLineEdgeParameters.FirstBevel.Depth != 0) &&
                            (firstFlangeProfileLineEdgeParameters.FirstBevel.Depth != OriginalPiece.Section.FlangeThickness) &&
                            (firstFlangeProfileLineEdgeParameters.SecondBevel.AngleDegrees != 0) &&
                            (firstFlangeProfileLineEdgeParameters.SecondBevel.Depth != 0) &&
                            (firstFlangeProfileLineEdgeParameters.SecondBevel.Depth != OriginalPiece.Section.FlangeThickness))
                        {
                            // definitely a bevelled mitre and frig it so the appropriate cutout will be ignored.
                            isABevelledMitre = true;
                        }

                        if (isABevelledMitre == true)
                        {
                            rightEndMitrePreparation = null;
                        }
                    }
                    else if (mCope.GetSideParameters(CopeSide.Right).CopeParameters.Count > 0)
                    {
                        var noneCut = mCope.GetSideParameters(CopeSide.Right).CopeParameters[0].Pattern.IsNoneCutPattern();
                    }
                }

                // The web skew is taken from the angle of the first web-front edge. A flange skew
                // is read only for sections with flanges; otherwise it stays zero.
                if (leftEndMitrePreparation != null)
                {
                    LineEdgeParameters leftEndWebFrontFlange =
                        leftEndMitrePreparation.ProfileParameters[FaceType.WebFront].EdgeParameters[0] as LineEdgeParameters;

                    if (leftEndWebFrontFlange != null)
                        leftWebSkewAngleDegrees = leftEndWebFrontFlange.AngleDegrees;

                    if (HasFlanges())
                    {
                        LineEdgeParameters leftEndBottomFlange =
                            leftEndMitrePreparation.ProfileParameters[FaceType.BotFlange].EdgeParameters[0] as
                            LineEdgeParameters;

                        if (leftEndBottomFlange != null)
                        {
                            leftFlangeSkewAngleDegrees = leftEndBottomFlange.AngleDegrees;
                        }
                    }
                }

                // The right end reads its skews in the same way as the left end.
                if (rightEndMitrePreparation != null)
                {
                    LineEdgeParameters rightEndWebFrontFlange =
                        rightEndMitrePreparation.ProfileParameters[FaceType.WebFront].EdgeParameters[0] as LineEdgeParameters;

                    if (rightEndWebFrontFlange != null)
                    {
                        rightWebSkewAngleDegrees = rightEndWebFrontFlange.AngleDegrees;
                    }

                    if (HasFlanges())
                    {
                        LineEdgeParameters rightEndBottomFlange =
                            rightEndMitrePreparation.ProfileParameters[FaceType.BotFlange].EdgeParameters[0] as
                            LineEdgeParameters;
                        if (rightEndBottomFlange != null)
                        {
                            rightFlangeSkewAngleDegrees = rightEndBottomFlange.AngleDegrees;
                        }
                    }
                }
                #endregion

            }

            // Save the web skews back into the piece object - the LineToLineIntersectionStrategyStragey requires the web skews
            WebFlangeSkewAnglesToToPieceMitres(outputPiece, leftWebSkewAngleDegrees, rightWebSkewAngleDegrees, leftFlangeSkewAngleDegrees,
                                              rightFlangeSkewAngleDegrees);
        }

        /// <summary>
        /// Copies each edited bend into a new output Bend. When the web front is flipped
        /// vertically, each axis Y is mirrored against the original section depth. For example, a
        /// depth of 300 turns Y 50 into 250. One flip decision taken from the web front applies to
        /// every bend.
        /// </summary>
        private void PrepareBendsForOutput(Piece outputPiece)
        {
            double originalHeight = mOriginalPiece.Section.Depth;
            bool flipHoleAndBend = FlipHoleVertically(FaceType.WebFront);

            foreach (BendView bend in mBends)
            {
                Bend outputBend = new Bend();

                Vector2 bendStart = flipHoleAndBend
                                        ? new Vector2(bend.BendAxisStart.X, originalHeight - bend.BendAxisStart.Y)
                                        : bend.BendAxisStart;
                Vector2 bendEnd = flipHoleAndBend
                                      ? new Vector2(bend.BendAxisEnd.X, originalHeight - bend.BendAxisEnd.Y)
                                      : bend.BendAxisEnd;

                outputBend.BendAxisStart = bendStart;
                outputBend.BendAxisEnd = bendEnd;
                outputBend.BendAngle = bend.BendAngle;
                outputBend.BendRadius = bend.BendRadius;

                outputPiece.Bends.Add(outputBend);
            }
        }

        /// <summary>
        /// Rebuilds the output hole list from the edited holes. Each slot becomes a real hole plus
        /// a virtual end hole, and both share a slot id that starts at 1 and rises by one per slot.
        /// One output group is created for each editor group and shared by all of its holes. The
        /// stamp hole is appended last, after the groups are added.
        /// </summary>
        private void PrepareHolesForOutput(Piece outputPiece)
        {
            int slotId = 1;
            
            // Dictionary of each input hole group lined with the corresponding output hole group instance
            Dictionary<HoleViewGroup, HoleGroup> dctOutputHoleGroupsForInputHoleGroups = new Dictionary<HoleViewGroup, HoleGroup>();

            // The dictionary keys on the editor group, so every hole of one editor group lands in
            // the same output group. The group's ordering type follows the editor group's ordering
            // axis.
            foreach (HoleView editHole in mHoles)
            {
                // First, create and link the new output hole group if necessary

                // The outputGroup will remain null if 
                //      a) the hole is not in a group, or
                //      b) the output hole group has already been created (it will be in the DCT)
                // It will be assigned a valid hole group instance if
                //      c) the hole is in a group, and the output hole group has not already been created (it will not be in the DCT)
                HoleGroup holeGroup = null;

                if (editHole.Group != null)
                {
                    // Editor hole has a group
                    if (!dctOutputHoleGroupsForInputHoleGroups.ContainsKey(editHole.Group))
                    {
                        // An output hole group needs to be created as one does not already exist
                        holeGroup = editHole.Group.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis
                                        ? new HoleGroup(HoleGroup.GroupType.dstvXBfirst)
                                        : new HoleGroup(HoleGroup.GroupType.dstvYBfirst);
                        dctOutputHoleGroupsForInputHoleGroups.Add(editHole.Group,holeGroup);
                    }
                    else
                    {
                        // The corresponding output hole group already exists
                        holeGroup = dctOutputHoleGroupsForInputHoleGroups[editHole.Group];
                    }
                }

                // Next create the output hole
                List<Hole> holesToOutput = new List<Hole>();

                // A profile view must exist for every hole's face, because its size and dimension
                // reference are read below without a null check.
                ProfileView currProfileView = GetProfileView(editHole.Face);
                
                bool flip = FlipHoleVertically(editHole.Face);

                Hole creHole = new Hole(outputPiece);

                // Settings defaults
                creHole.Depth = 0;
                creHole.CounterSunkAngle = 0.0;
                creHole.HeadDiameter = 0;
                

                Vector2 originalEditHolePosition = editHole.Position;
                double originalEdithHoleDiameter = (double)editHole.Diameter;
                // display the slot with the reference being at the end posn not the center
                Vector2 originalEditHoleSlotPosition = editHole.SlotEndPosition;

                creHole.Diameter = originalEdithHoleDiameter;

                double slotAngle = editHole.SlotAngleDegrees;
                
                // On flipped faces, Y is measured from the opposite edge of the profile, and slot
                // angles change sign. For example, with a profile height of 200, Y 40 becomes 160
                // and a 30° slot becomes -30°.
                if (flip)
                {
                    originalEditHolePosition.Y = currProfileView.ProfileSize.Y - originalEditHolePosition.Y;
                    originalEditHoleSlotPosition.Y = currProfileView.ProfileSize.Y - originalEditHoleSlotPosition.Y;
                    slotAngle = -slotAngle;
                }

                creHole.X = originalEditHolePosition.X;
                creHole.Y = originalEditHolePosition.Y;

                creHole.Face = ConvertFaceType(editHole.Face);

                // Slot, square slot, blind hole and any other type not listed fall through to the
                // 'R' code.
                switch (editHole.HoleType)
                {
                    case HoleType.Regular:
                        creHole.HoleCode = 'R';
                        break;
                    case HoleType.Square:
                        creHole.HoleCode = 'S';
                        break;
                    case HoleType.CounterSunk:
                        creHole.HoleCode = 'C';
                        break;
                    case HoleType.PopMark:
                        creHole.HoleCode = 'M';
                        break;
                    default:
                        creHole.HoleCode = 'R';
                        break;
                }
                // The converted tool type is overridden for both slot kinds, so ConvertHoleType's
                // result for slots is never used.
                creHole.ToolType = ConvertHoleType( editHole.HoleType );
                
                if (editHole.HoleType == HoleType.Slot)
                {
                    creHole.ToolType = ToolType.Hole;
                }
                if (editHole.HoleType == HoleType.SquareSlot){ 

                    creHole.ToolType = ToolType.Drill;                
                }

                creHole.HoleDirection = ProfileDirection.dstvCProfileCounterClockWise;
                creHole.DimReference = ConvertDimensionalReference(currProfileView.HolesDimensionalReference);

                // The real hole carries the slot's size and angle. The virtual hole marks the
                // slot's end position with the same face, diameter, code, tool and slot id. It is
                // flagged as virtual and not as a slot, and it receives no slot size or angle.
                if ((editHole.HoleType == HoleType.Slot || editHole.HoleType == HoleType.SquareSlot))
                {
                    creHole.IsSlot = true;
                    creHole.SlotLength = editHole.SlotLength;
                    creHole.SlotHeight = editHole.SlotHeight;
                    creHole.SlotAngle = slotAngle;
                    creHole.SlotId = slotId;

                    Hole virtualHole = new Hole(outputPiece);
                    virtualHole.X = originalEditHoleSlotPosition.X;
                    virtualHole.Y = originalEditHoleSlotPosition.Y;
                    virtualHole.Face = creHole.Face;
                    virtualHole.Diameter = creHole.Diameter;
                    virtualHole.HoleCode = creHole.HoleCode;
                    virtualHole.ToolType = creHole.ToolType;
                    virtualHole.SlotId = creHole.SlotId;
                    virtualHole.IsVirtual = true;
                    virtualHole.IsSlot = false;
                    virtualHole.HoleDirection = creHole.HoleDirection;
                    virtualHole.DimReference = creHole.DimReference;


                    holesToOutput.Add(creHole);
                    holesToOutput.Add(virtualHole);
                    
                    // Only slots advance the id, so the slot ids in a piece run 1, 2, 3 and so on
                    // without gaps.
                    slotId++;                    
                }
                else if (editHole.HoleType == HoleType.CounterSunk)
                {
                    // Set the Hole diameter will be set with diameter
                    creHole.HeadDiameter = (double)editHole.HeadDiameter;
                    // Countersunk holes also carry head diameter, depth and angle. Every other
                    // type keeps the zero defaults set above, apart from blind holes, which take a
                    // depth.
                    creHole.Depth = (double)editHole.Depth;
                    creHole.CounterSunkAngle = editHole.CounterSunkAngle;
                    holesToOutput.Add(creHole);
                }
                else if (editHole.HoleType == HoleType.BlindHole)
                {
                    creHole.Depth = (double)editHole.Depth;
                    holesToOutput.Add(creHole);
                }
                else
                {
                    holesToOutput.Add(creHole);
                }

                // Add the created hole(s) to the output piece
                foreach (Hole hole in holesToOutput)
                {
                    outputPiece.HoleList.Add(hole);
                    // Both holes of a slot join the same output group as the editor hole.
                    if (holeGroup != null) 
                        holeGroup.AddHole(hole);
                }
            }

            // Add the created hole groups to the output piece
            foreach (HoleGroup holeGroup in dctOutputHoleGroupsForInputHoleGroups.Values)
            {
                outputPiece.HoleGroups.Add(holeGroup);
            }

            // A stamp hole is always added at the stored stamp position and face. Its Y is not
            // flipped the way editor holes are. Its Stamp tool type is what makes PrepareChannel
            // leave its X unchanged.
            Hole stampHole = new Hole(outputPiece);
            stampHole.X = mStampPosition.X;
            stampHole.Y = mStampPosition.Y;
            stampHole.ToolType = ToolType.Stamp;
            stampHole.Face = ConvertFaceType(mStampFace);
            outputPiece.HoleList.Add(stampHole);
        }        
        #endregion
    }
}

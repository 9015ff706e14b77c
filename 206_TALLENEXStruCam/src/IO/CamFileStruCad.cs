/*
 * Reads a tokenised CAM text file and turns it into a Piece. Load stores every non-empty line, and
 * Process then reads fixed header records and keyword-located blocks to fill the piece's header
 * data, user attributes, outlines, contours, holes, shape profile and scribe fittings. A block is
 * found by scanning lines for a keyword, either as the first token or as the token after a lone
 * "*", and each reader finds its data at offsets from the block's header line. The version number
 * parsed from the first line decides which hole layout is read and whether the shape-profile and
 * scribe blocks are read at all. After parsing, holes are sorted and the faces, directions and
 * sometimes Y positions of countersunk and pop-mark holes are adjusted by section shape. Load must
 * run before Process, because every reader works on the lines held in the shared token store.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using TALLENEX.StruCam.Utility;

namespace TALLENEX.StruCam.IO
{
    /// <summary>
    /// The only state is the token store; Process and its readers only read from it, and all
    /// results are written into the Piece passed in.
    /// </summary>
    public class CamFileStruCad
    {
        /// <summary>
        /// Token store shared by every reader. Lines are indexed in the order they were added, and
        /// blank lines are never added, so the fixed header indices and block offsets used below
        /// count only non-blank lines of the file.
        /// </summary>
        private CamFile mCamFile;

        public CamFileStruCad()
        {
            mCamFile = new CamFile();
        }


        /// <summary>
        /// Hands each non-empty line of the file to the token store. Any exception (missing file,
        /// no access, read failure) is reported through the output helper and turns into false.
        /// Lines added before the failure stay in the store.
        /// </summary>
        public bool Load(string fileName)
        {
            bool returnValue = true;

            try
            {
                using (StreamReader sr = new StreamReader(fileName))
                {
                    string line;

                    while ((line = sr.ReadLine()) != null)
                    {
                        // Blank lines are dropped here, which is why every record index used later
                        // counts only lines with content.
                        if (line.Length > 0)
                        {
                            mCamFile.AddLine(line);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.Output.OutputMessage(
                        String.Format(
                        GeneralStrings.CamFileLoadProblem,
                        ex.Message, CultureInfo.InvariantCulture), true);
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Fills objPiece in a fixed order. The header goes first because it yields the version
        /// that selects later steps and the section shape that the RSA and final shape steps test.
        /// Any exception stops the remaining steps and returns false, leaving the piece partly
        /// filled.
        /// </summary>
        public bool Process(Piece objPiece)
        {
            bool returnValue = true;

            try
            {

                // The result is 15 when the header line has no version field, so such files take
                // the older hole layout and skip the shape-profile and scribe blocks.
                int version = ProcessHeader(objPiece);

                ProcessUserAttributes(objPiece);

                // Outline blocks are read before contour blocks, and each contour added afterwards
                // sets IsProfile back to false.
                ProcessProfile(objPiece);

                ProcessContours(objPiece);

                // Version 29, for example, reads the reference as a suffix on the Y token ("45o"),
                // while version 30 reads it from the next column.
                if (version < 30)
                {
                    ProcessHoles(objPiece);
                }
                else if (version >= 30)
                {
                    // Processes v30 and above, where the hole reference is stored in its own column.
                    ProcessHolesV12(objPiece);
                }

                // Slots are processed only after every hole, including the second holes added for
                // "w" references, is in the list.
                objPiece.ProcessSlots();

                if (version >= 20)
                {
                    // Needs version 20 or higher. Inside the method, versions above 31 also read
                    // an extra flag line.
                    ProcessShapeProfileData(objPiece,version);
                }

                bool isRSAShape = objPiece.PieceSection.Shape == "RSA";
                // force correct handling for mitres
                // mitres are now w.r.t. the feed direction
                if (objPiece.PieceSection.Shape == "RSA")
                {
                    objPiece.SwapWebMitres();
                }

                if (isRSAShape)
                {
                    // The RSA reversal happens before the sort below, so the sort works on the
                    // reversed list.
                    objPiece.HolesReverse();
                }

                // Sorting follows all hole creation and the RSA changes. The later scribe and
                // shape steps change faces, directions or Y values but never reorder the list.
                objPiece.HoleList.Sort();

                if (version >= 21)
                {
                    // Scribe fittings are read only from version 21 on.
                    ProcessScribeData(objPiece);
                }

                objPiece.ProcessInternalContours();

                // Runs last, so the shape-specific changes act on the final, sorted hole list.
                ProcessShapesOnInput(objPiece);

            }
            catch (Exception ex)
            {
                // The message carries the exception text; the caller only sees false.
                Utility.Output.OutputMessage(
                        "Error Processing Cam File" + Environment.NewLine + ex.Message, true);
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Reads the fixed header records that follow the first line. Their values sit at stored
        /// indices 4 to 24, one record per field group. Returns the version taken from the first
        /// line.
        /// </summary>
        private int ProcessHeader(Piece currentPiece)
        {
            int returnValue = ProcessHeaderLine(currentPiece);

            // A first token of 2 sets FeedLeft; any other value clears it.
            if (mCamFile.WordGetInteger(4, 0) == 2)
            {
                currentPiece.FeedLeft = true;
            }
            else
            {
                currentPiece.FeedLeft = false;
            }

            currentPiece.Quantity = mCamFile.WordGetInteger(6, 0);
            currentPiece.Section.StockSize = mCamFile.WordGetString(8, 0);
            currentPiece.Grade = mCamFile.WordGetString(10, 0);
            currentPiece.Section.Shape = mCamFile.WordGetString(12, 0);
            // Every token on record 14 is added as a section parameter, in order, so a record with
            // five numbers adds five parameters.
            int nCol = mCamFile.NumberOfTokensOnLine(14);
            for (int i = 0; i < nCol; i++)
            {
                double sd = mCamFile.WordGetDouble(14, i);
                currentPiece.Section.Parameters.Add(sd);
            }

            currentPiece.Weight = mCamFile.WordGetDouble(16, 0);
            currentPiece.Area = mCamFile.WordGetDouble(16, 1);

            // Only a one- or two-token record sets Length, and both cases take the first token.
            // Any other token count leaves Length unchanged.
            nCol = mCamFile.NumberOfTokensOnLine(18);
            if (nCol == 1)
            {
                currentPiece.Length = mCamFile.WordGetDouble(18, 0);
            }
            else if (nCol == 2)
            {
                currentPiece.Length = mCamFile.WordGetDouble(18, 0);
            }

            // The two web mitres come from the first tokens of records 20 and 22, in that order.
            currentPiece.WebMitres.Add(mCamFile.WordGetDouble(20, 0));
            currentPiece.WebMitres.Add(mCamFile.WordGetDouble(22, 0));

            // FlangeMitres always gets two entries: the first token, then the second token when
            // present or 0 when not.
            currentPiece.FlangeMitres.Add(mCamFile.WordGetDouble(24, 0));
            if (mCamFile.CamLines[24].Count > 1)
            {
                currentPiece.FlangeMitres.Add(mCamFile.WordGetDouble(24, 1));
            }
            else
            {
                //cam files v10 and below do not store RSA bottom mitre.
                currentPiece.FlangeMitres.Add(0);
            }

            return returnValue;
        }

        /// <summary>
        /// Walks the first line from token 3 through contract, mark, revision, revision date and
        /// version, in that fixed order. For each field, a token equal to the label of the next
        /// field means this field is absent, and the cursor moves 2 tokens. Otherwise the token is
        /// the value and the cursor moves 3. Example: token 3 = "Mark" gives the no-contract text
        /// and moves the cursor to token 5 to look for the mark.
        /// </summary>
        private int ProcessHeaderLine(Piece objPiece)
        {
            //0 TEST Ref 17 Jul 2014 9:39:54 v2.0:UB180x18.2:100.0:BS EN 10025 S275:UB
            int returnValue = 15;
            // Returns 15 unless a version value is actually found.
            int iCol = 3;
            int nCol = mCamFile.CamLines[0].Count;

            // seek contract
            if (iCol < nCol)
            {
                if (string.Equals(mCamFile.WordGetString(0, iCol), "Mark"))
                {
                    objPiece.Contract = GeneralStrings.NoContractInHeader;
                    iCol += 2;
                }
                else
                {
                    objPiece.Contract = mCamFile.WordGetString(0, iCol);
                    iCol += 3;
                }
            }

            // seek mark
            if (iCol < nCol)
            {
                if (string.Equals(mCamFile.WordGetString(0, iCol), "Revision"))
                {
                    objPiece.Mark = GeneralStrings.NoMarkInHeader;
                    iCol += 2;
                }
                else
                {
                    objPiece.Mark = mCamFile.WordGetString(0, iCol);
                    iCol += 3;
                }
            }

            // seek revision
            if (iCol < nCol)
            {
                if (string.Equals(mCamFile.WordGetString(0, iCol), "Date"))
                {
                    iCol += 2;
                }
                else
                {
                    objPiece.Revision = mCamFile.WordGetString(0, iCol);
                    iCol += 3;
                }
            }

            // seek revision date 
            if (iCol < nCol)
            {
                if (string.Equals(mCamFile.WordGetString(0, iCol), "Version"))
                {
                    iCol += 2;
                }
                else
                {
                    objPiece.RevisionDate = mCamFile.WordGetString(0, iCol);
                    iCol += 3;
                }
            }
            // seek version
            if (iCol < nCol)
            {
                if (string.Equals(mCamFile.WordGetString(0, iCol), "Type"))
                {
                    iCol += 2;
                }
                else
                {
                    string strType = mCamFile.WordGetString(0, iCol);
                    // A version token that does not parse as a number still yields 30, so the
                    // newer hole layout is used.
                    objPiece.Version = 30;
                    double vernum;
                    if (Double.TryParse(strType, NumberStyles.Any, CultureInfo.InvariantCulture, out vernum))
                    {
                        // The number is scaled by ten and rounded: "3.2" gives 32 and "2.0" gives
                        // 20.
                        objPiece.Version = (int)Math.Round(10 * vernum);
                    }
                    returnValue = objPiece.Version;
                    iCol += 3;
                }
            }

            // The Member flag depends only on the last token of the line: "FI" in any letter case
            // clears it, and anything else sets it.
            nCol = mCamFile.CamLines[0].Count;

            // end of line FI: finished
            if (mCamFile.WordGetString(0, nCol - 1).ToUpper(CultureInfo.InvariantCulture).Equals("FI"))
            {
                objPiece.Member = false;
            }
            else
            {
                // otherwise member cutting
                objPiece.Member = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Picks a hole adjustment by section shape. ASB, TEE and UB share one rule, RSC and PFC
        /// share another, and any other shape leaves the holes as parsed.
        /// </summary>
        private void ProcessShapesOnInput(Piece objPiece)
        {
            switch (objPiece.Section.Shape)
            {
                case "FLAT":
                    ModifyFlatCounterSunkHolesOnInput(objPiece);
                    break;
                case "ASB":
                case "TEE":
                case "UB":
                    ModifyUBContourSunkHolesOnInput(objPiece);
                    break;
                case "RSA":
                    ModifyRSACountersunkHoles(objPiece);
                    break;
                case "RSC":
                case "PFC":
                    ModifyRSCContourSunkHolesOnInput(objPiece);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// On flats every web countersink ends with positive direction: negative ones stay on the
        /// web, and positive ones move to the rear web. Web pop marks move to the rear web with
        /// their direction unchanged. Other holes are untouched.
        /// </summary>
        private void ModifyFlatCounterSunkHolesOnInput(Piece objPiece)
        {
            foreach (Hole h in objPiece.HoleList)
            {
                if (h.Face == Face.Web && h.ToolType == ToolType.Countersunk)
                {
                    if (h.HoleDirection == ProfileDirection.Negative)
                    {
                        h.Face = Face.Web;
                        h.HoleDirection = ProfileDirection.Positive;
                    }
                    else
                    {
                        h.Face = Face.RearWeb;
                        h.HoleDirection = ProfileDirection.Positive;
                    }
                }
                else if (h.Face == Face.Web && h.ToolType == ToolType.PopMark)
                {
                    h.Face = Face.RearWeb;
                }
            }
        }

        /// <summary>
        /// Top-flange countersinks with negative direction move to the bottom flange and become
        /// positive. All web countersinks end up positive: negative ones move to the rear web, and
        /// positive ones stay. The flange test runs first, and a hole it moves is no longer on the
        /// web, so the web test cannot change it a second time.
        /// </summary>
        private void ModifyRSACountersunkHoles(Piece objPiece)
        {
            foreach (Hole h in objPiece.HoleList)
            {
                if ((h.Face == Face.TopFlange) && (h.ToolType == ToolType.Countersunk) && (h.HoleDirection == ProfileDirection.Negative))
                {
                    h.Face = Face.BottomFlange;
                    h.HoleDirection = ProfileDirection.Positive;
                }

                if ((h.Face == Face.Web) && (h.ToolType == ToolType.Countersunk))
                {
                    if (h.HoleDirection == ProfileDirection.Negative)
                    {
                        h.Face = Face.RearWeb;
                        h.HoleDirection = ProfileDirection.Positive;
                    }
                    else
                    {
                        h.HoleDirection = ProfileDirection.Positive;
                    }
                }
            }
        }

        private void ModifyFlatonInput(Piece currentPiece)
        {
            double depth = currentPiece.Section.Depth;
            foreach (Hole hole in currentPiece.HoleList)
            {
                if (hole.Face == Face.Web)
                {
                    if (hole.HoleDirection == ProfileDirection.Negative) hole.HoleDirection = ProfileDirection.Negative;
                    else hole.HoleDirection = ProfileDirection.Positive;

                    hole.Y = depth - hole.Y;

                    if (hole.IsSlot)
                    {
                        hole.SlotAngle = -hole.SlotAngle;
                    }
                }

            }

            foreach (Profile profile in currentPiece.Profiles)
            {
                foreach (ProfilePoint point in profile.ProfilePoints)
                {
                    point.Point.Y = depth - point.Point.Y;
                }

            }
        }


        private static void ModifyPlateonInput(Piece currentPiece)
        {
            double depth = currentPiece.Section.Depth;
            foreach (Hole hole in currentPiece.HoleList)
            {
                if (hole.Face == Face.Web)
                {
                    if (hole.HoleDirection == ProfileDirection.Negative) hole.HoleDirection = ProfileDirection.Negative;
                    else hole.HoleDirection = ProfileDirection.Positive;

                    hole.Y = depth - hole.Y;

                    if (hole.IsSlot)
                    {
                        hole.SlotAngle = -hole.SlotAngle;
                    }
                }
            }

            foreach (Profile profile in currentPiece.Profiles)
            {
                foreach (ProfilePoint point in profile.ProfilePoints)
                {
                    point.Point.Y = depth - point.Point.Y;
                }
            }
        }

        private void ModifyRSAonInput(Piece currentPiece)
        {
            double length = currentPiece.Length;
            foreach (Hole hole in currentPiece.HoleList)
            {
                if (currentPiece.FeedLeft == false)
                {
                    hole.X = length - hole.X;

                    if (hole.IsSlot)
                    {
                        if (hole.SlotAngle <= 180)
                        {
                            hole.SlotAngle = 180 - hole.SlotAngle;
                        }
                        else
                        {
                            hole.SlotAngle = 540 - hole.SlotAngle;
                        }
                    }
                }

            }
        }

        private void ModifyRSConInput(Piece objPiece)
        {
            foreach (Hole h in objPiece.HoleList)
            {
                if (h.Face == Face.Web)
                {
                    h.Face = Face.RearWeb;

                    if (h.HoleDirection == ProfileDirection.Negative)
                        h.HoleDirection = ProfileDirection.Negative;
                    else
                        h.HoleDirection = ProfileDirection.Positive;
                }
            }
        }

        /// <summary>
        /// Negative web countersinks and negative web pop marks move to the rear web, become
        /// positive and have Y mirrored across the section depth: with depth 150, Y 40 becomes 110.
        /// Positive web countersinks only have their direction set to positive, and positive web
        /// pop marks are left alone. A countersink moved by the first test is no longer on the web,
        /// so the second test cannot mirror it again.
        /// </summary>
        private void ModifyRSCContourSunkHolesOnInput(Piece objPiece)
        {
            foreach (Hole h in objPiece.HoleList)
            {
                if (h.Face == Face.Web && h.ToolType == ToolType.Countersunk)
                {
                    if (h.HoleDirection == ProfileDirection.Negative)
                    {
                        h.Face = Face.RearWeb;
                        h.Y = objPiece.Section.Depth - h.Y;   // Until StruCAD updates the RSC Cam write out, and we update the version number, we need to flip Y dims.
                        h.HoleDirection = ProfileDirection.Positive;
                    }
                    else
                    {
                        h.HoleDirection = ProfileDirection.Positive;
                    }
                }

                if (h.Face == Face.Web && h.ToolType == ToolType.PopMark)
                {
                    if (h.HoleDirection == ProfileDirection.Negative)
                    {
                        h.Face = Face.RearWeb;
                        h.Y = objPiece.Section.Depth - h.Y;  // Until StruCAD updates the RSC Cam write out, and we update the version number, we need to flip Y dims.
                        h.HoleDirection = ProfileDirection.Positive;
                    }
                }
            }
        }

        /// <summary>
        /// Each negative web countersink moves to the rear web and becomes positive. Y is kept,
        /// unlike under the RSC rule.
        /// </summary>
        private void ModifyUBContourSunkHolesOnInput(Piece objPiece)
        {
            foreach (Hole h in objPiece.HoleList)
            {
                //only change csunks on the web - not for FLTs.
                if (h.Face == Face.Web && 
                    h.ToolType == ToolType.Countersunk && 
                    h.HoleDirection == ProfileDirection.Negative)
                {
                    h.Face = Face.RearWeb;
                    h.HoleDirection = ProfileDirection.Positive;
                }
            }
        }

        /// <summary>
        /// Returns the index of the first stored line at or after lookAfterIndex that opens the
        /// named block, or -1 if there is none. A line matches when its first token equals the
        /// name, or when its first token is a lone "*" and its second token equals the name.
        /// Matches are exact and case-sensitive. The start line itself is checked, so looping
        /// callers pass a start past their last match.
        /// </summary>
        public int FindStruCadBlock(string strucadBlockName, int lookAfterIndex)
        {
            int returnValue = -1;

            for (int iLine = lookAfterIndex; iLine < mCamFile.CamLines.Count; iLine++)
            {
                CamFileRecord rCurrentLine = mCamFile.CamLines[iLine];
                string sKeyWord = rCurrentLine.GetItem(0);

                // A "*" line with no second token falls through to the plain first-token
                // comparison.
                if (sKeyWord.Equals("*") && rCurrentLine.Count > 1)
                {
                    string blockname = rCurrentLine.GetItem(1);
                    if (blockname.Equals(strucadBlockName))
                    {
                        returnValue = iLine;
                        break;
                    }
                }
                else if (sKeyWord.Equals(strucadBlockName))
                {
                    returnValue = iLine;
                    break;
                }
            }

            return returnValue;
        }


        /// <summary>
        /// Processes the holes for CAM versions below 30
        /// </summary>
        /// <param name="currentPiece">The current piece.</param>

        private void ProcessHoles(Piece currentPiece)
        {
            // The hole count is the first token of the line just before the X-ABS header, and the
            // hole records follow the header one per line.
            int lineIndex = FindStruCadBlock("X-ABS", 0);

            if (lineIndex > -1)
            {
                int nHoles = mCamFile.WordGetInteger(lineIndex - 1, 0);
                for (int i = 0; i < nHoles; i++)
                {
                    Hole h = new Hole(currentPiece);

                    double xPos = mCamFile.WordGetDouble(lineIndex + 1 + i, 0);
                    h.X = xPos;

                    string faceCode = mCamFile.WordGetString(lineIndex + 1 + i, 1);
                    // "s" in the face column marks a stamp. Only X and the tool type are set, and
                    // the rest of the record is ignored.
                    if (faceCode == "s")
                    {
                        h.ToolType = ToolType.Stamp;
                    }

                    if (h.ToolType != ToolType.Stamp)
                    {
                        h.Face = Utility.Utility.GetFaceFromHoleCode(faceCode);

                        //convert the YRef to a double
                        string yString = mCamFile.WordGetString(lineIndex + 1 + i, 2);
                        string yType = "";
                        double yDim;
                        // A plain number is a distance from the top edge with no suffix. Otherwise
                        // the last character is the reference suffix and the rest is the number,
                        // so "45o" gives 45 with suffix "o". If the remainder fails to parse, yDim
                        // becomes 0.
                        if (Double.TryParse(yString, NumberStyles.Any, CultureInfo.InvariantCulture, out yDim))
                        {
                            h.HoleRef = HoleReference.TopEdge;
                        }
                        else
                        {
                            // get the dimension
                            int yStringLength = yString.Length;
                            yType = yString.Substring(yStringLength - 1, 1);
                            Double.TryParse(yString.Substring(0, yStringLength - 1), NumberStyles.Any, CultureInfo.InvariantCulture, out yDim);
                        }
                        // "o" and "u" give single holes referenced to the centre line in the
                        // positive and negative directions. "w" gives a pair, marked with SlotId
                        // -1 and completed by the second hole added below. Any other suffix leaves
                        // HoleRef as the new Hole had it.
                        switch (yType)
                        {
                            case "o":
                                h.HoleRef = HoleReference.CentreLinePositiveDirection;
                                h.SlotId = 0;
                                break;
                            case "u":
                                h.HoleRef = HoleReference.CentreLineNegativeDirection;
                                h.SlotId = 0;
                                break;
                            case "w":
                                h.HoleRef = HoleReference.CentreLineNegativeDirection;
                                h.SlotId = -1;
                                break;
                        }
                        // convert the stored position to distance from the top edge
                        h.Y = ConvertStruCadYDim(yDim, h.HoleRef, h.Face, currentPiece);

                        // next Column "Diameter"
                        h.Diameter = mCamFile.WordGetDouble(lineIndex + 1 + i, 3);

                        // next Column "Code"
                        string code = mCamFile.WordGetString(lineIndex + 1 + i, 4);
                        // "m" is a pop mark whose direction is in the sixth token. For any other
                        // code, the first character gives the tool and the second gives the
                        // direction, so "x+" means tool code x with positive direction.
                        if (code.Equals("m"))
                        {
                            h.ToolType = ToolType.PopMark;
                            if (mCamFile.WordGetString(lineIndex + 1 + i, 5).Equals("+"))
                            {
                                h.HoleDirection = ProfileDirection.Positive;
                            }
                            else
                            {
                                h.HoleDirection = ProfileDirection.Negative;
                            }
                        }
                        else
                        {
                            string tCode = code.Substring(0, 1);
                            // compute the type
                            h.ToolType = Cam.ConvertToolCodeToType(tCode);
                            h.HoleCode = tCode[0];

                            if (code.Substring(1, 1).Equals("+"))
                            {
                                h.HoleDirection = ProfileDirection.Positive;
                            }
                            else
                            {
                                h.HoleDirection = ProfileDirection.Negative;
                            }

                            // if the number of columns==6 then this must be a slot hole so add 
                            int nCols = mCamFile.NumberOfTokensOnLine(lineIndex + 1 + i);
                            // Exactly six tokens means the sixth holds a slot reference: "S12"
                            // gives SlotId 12. A token not starting with S, or with a non-numeric
                            // tail, keeps the SlotId set above.
                            if (nCols == 6)
                            {
                                string slotId = mCamFile.WordGetString(lineIndex + 1 + i, 5);
                                if (slotId[0] == 'S')
                                {
                                    int slotIdStringLength = slotId.Length;
                                    int slotIdNumber;
                                    if (Int32.TryParse(slotId.Substring(1, slotIdStringLength - 1), NumberStyles.Any, CultureInfo.InvariantCulture, out slotIdNumber))
                                    {
                                        h.SlotId = slotIdNumber;
                                    }
                                }
                            }
                        }

                        // For "w", a second hole at the same X with the positive centre-line
                        // reference is added before the original. A value of 40 on a web 200 deep
                        // gives holes at Y 80 and 120, 40 apart.
                        if (yType.Equals("w"))
                        {
                            // need to add a second hole for first write out hole
                            // duplicate the hole
                            Hole h2 = new Hole(currentPiece);
                            h2.X = h.X;
                            h2.ToolType = h.ToolType;
                            h2.HoleRef = HoleReference.CentreLinePositiveDirection;
                            h2.Face = h.Face;
                            h2.Y = ConvertStruCadYDim(yDim, h2.HoleRef, h2.Face, currentPiece);
                            h2.Diameter = h.Diameter;
                            h2.HoleDirection = h.HoleDirection;
                            h2.SlotId = h.SlotId;
                            currentPiece.HoleList.Add(h2);
                        }
                    }

                    // Stamps are added too, with only X and tool type set.
                    currentPiece.HoleList.Add(h);

                }
            }
        }

        /// <summary>
        /// Converts the value to an internally-used Y-dimension
        /// </summary>
        /// <param name="value">The value as a double</param>
        /// <param name="holeReference">Type of the reference.</param>
        /// <param name="face">The face.</param>
        /// <param name="currentPiece">The current piece.</param>
        /// <returns></returns>
        private static double ConvertStruCadYDim(double value, HoleReference holeReference, Face face, Piece currentPiece)
        {
            // Flange faces use the section width and a sign of -1, and web faces use the depth and
            // +1. Angles force the sign to -1 whatever the face. Any other face gets a dimension
            // of 0 and a sign of 0, unless the piece is an angle.
            int NegFlag = 0;
            double sectionDim = 0;
            if (face == Face.TopFlange || face == Face.BottomFlange)
            {
                // flange hole
                sectionDim = currentPiece.PieceSection.Width;
                NegFlag = -1;

            }
            else if (face == Face.Web || face == Face.RearWeb)
            {
                // Web hole
                NegFlag = 1;
                sectionDim = currentPiece.PieceSection.Depth; ;
            }

            if (currentPiece.IsAAngle())
            {
                NegFlag = -1;
            }

            double y;
            // Top-edge values are measured back from the depth on the web faces of non-angles
            // (depth 200, value 40 gives 160). On angles and flanges the value is used as given.
            if (holeReference == HoleReference.TopEdge)
            {
                if (currentPiece.IsAAngle())
                {
                    y = value;
                }
                else
                {
                    if (face == Face.Web || face == Face.RearWeb)
                    {
                        y = sectionDim - value;
                    }
                    else
                    {
                        y = value;
                    }
                }
            }
            else if (holeReference == HoleReference.CentreLineNegativeDirection)
            {
                // A centre-line value is halved, so it is the full spacing of a symmetric pair.
                // Web, depth 200, value 40: 100 + 20 = 120. On a flange 100 wide the sign flips,
                // giving 50 - 20 = 30.
                y = 0.5 * sectionDim + 0.5 * NegFlag * value;
            }
            else if (holeReference == HoleReference.CentreLinePositiveDirection)
            {
                // Mirror of the previous case: the same web example gives 100 - 20 = 80.
                y = 0.5 * sectionDim - 0.5 * NegFlag * value;
            }
            else
            {
                // Any other reference keeps the value unchanged.
                y = value;
            }
            return y;
        }

        /// <summary>
        /// Processes the V12 holes.
        /// </summary>
        /// <param name="currentPiece">The current piece.</param>
        private void ProcessHolesV12(Piece currentPiece)
        {
            int lineIndex = FindStruCadBlock("X-ABS", 0);
            if (lineIndex < 0)
            {
                return;
            }

            // Same block and count layout as the older reader, but Y is a plain number and the
            // reference has its own column. The order is x, face, y, reference, diameter, tool,
            // code, then an optional slot id.
            int nHoles = mCamFile.WordGetInteger(lineIndex - 1, 0);

            for (int i = 0; i < nHoles; i++)
            {
                const int minNumHoleTokens = 6;//x,face,y,dia,tool,code
                int nCols = mCamFile.CamLines[lineIndex + 1 + i].Count;
                // A record with fewer than six tokens adds no hole, but it still uses up one of
                // the counted lines.
                if (nCols >= minNumHoleTokens)
                {
                    double xPos = mCamFile.WordGetDouble(lineIndex + 1 + i, 0); //x

                    string faceCode = mCamFile.WordGetString(lineIndex + 1 + i, 1); //face

                    Hole h = new Hole(currentPiece);

                    h.X = xPos;

                    if (faceCode == "s")
                    {
                        h.ToolType = ToolType.Stamp;
                    }

                    if (h.ToolType != ToolType.Stamp)
                    {
                        h.Face = Utility.Utility.GetFaceFromHoleCode(faceCode);

                        // V12 holes modifications 

                        double yDim = mCamFile.WordGetDouble(lineIndex + 1 + i, 2); //y  

                        string yType = mCamFile.WordGetString(lineIndex + 1 + i, 3);//holeRef

                        // Unlike the older reader, an unknown or empty reference falls back to top
                        // edge with SlotId 0.
                        switch (yType)
                        {
                            case "o":
                                h.HoleRef = HoleReference.CentreLinePositiveDirection;
                                h.SlotId = 0;
                                break;
                            case "u":
                                h.HoleRef = HoleReference.CentreLineNegativeDirection;
                                h.SlotId = 0;
                                break;
                            case "w":
                                h.HoleRef = HoleReference.CentreLineNegativeDirection;
                                h.SlotId = -1;
                                break;
                            default:
                                h.HoleRef = HoleReference.TopEdge;
                                h.SlotId = 0;
                                break;
                        }
                        // convert the stored position to distance from the top edge
                        h.Y = ConvertStruCadYDim(yDim, h.HoleRef, h.Face, currentPiece);
                        // next Column "Diameter"
                        h.Diameter = mCamFile.WordGetDouble(lineIndex + 1 + i, 4); //dia

                        // next Column "Code"
                        string toolType = mCamFile.WordGetString(lineIndex + 1 + i, 5); //tool
                        string code = mCamFile.WordGetString(lineIndex + 1 + i, 6); //code

                        string tCode;
                        // Tool "m" gives a pop mark with a blank hole code; otherwise the code's
                        // first character names the tool. In both cases the direction is the
                        // code's last character: "+" means positive, and anything else means
                        // negative.
                        if (toolType == "m")
                        {
                            tCode = string.Empty;
                            h.HoleCode = ' ';
                            h.ToolType = ToolType.PopMark;
                        }
                        else
                        {
                            tCode = code.Substring(0, 1);
                            h.HoleCode = tCode[0];
                            h.ToolType = Cam.ConvertToolCodeToType(tCode);
                        }
                        if (code.Substring(code.Length - 1, 1) == "+")
                        {
                            h.HoleDirection = ProfileDirection.Positive;
                        }
                        else
                        {
                            h.HoleDirection = ProfileDirection.Negative;
                        }

                        // if the number of columns>7 then this may be a slot hole so add 
                        if (nCols > 7)
                        {
                            // Eight or more tokens allow a slot id in column 7, read as in the
                            // older layout: "S3" gives SlotId 3.
                            const int slotIdIndex = 7;
                            string slotId = mCamFile.WordGetString(lineIndex + 1 + i, slotIdIndex);
                            if (slotId[0] == 'S')
                            {
                                int slotIdStringLength = slotId.Length;
                                int slotIdNumber;
                                if (Int32.TryParse(slotId.Substring(1, slotIdStringLength - 1), NumberStyles.Any, CultureInfo.InvariantCulture, out slotIdNumber))
                                {
                                    h.SlotId = slotIdNumber;
                                }
                            }
                        }

                        // Same second-hole rule for "w" as in the older reader, so the pair sits
                        // symmetrically about the centre line.
                        if (yType == "w")
                        {
                            // need to add a second hole for first write out hole
                            // duplicate the hole
                            Hole h2 = new Hole(currentPiece);
                            h2.X = h.X;
                            h2.ToolType = h.ToolType;
                            h2.HoleRef = HoleReference.CentreLinePositiveDirection;
                            h2.Face = h.Face;
                            h2.Y = ConvertStruCadYDim(yDim, h2.HoleRef, h2.Face, currentPiece);
                            h2.Diameter = h.Diameter;
                            h2.HoleDirection = h.HoleDirection;
                            h2.SlotId = h.SlotId;
                            currentPiece.HoleList.Add(h2);
                        }
                    }

                    // Stamps are added with only X and tool type set.
                    currentPiece.HoleList.Add(h);
                }
            }
        }

        /// <summary>
        /// Processes the user attributes.
        /// </summary>
        /// <param name="currentPiece">The current piece.</param>
        private void ProcessUserAttributes(Piece currentPiece)
        {
            // The line after the User header holds the count, and each following line contributes
            // its first token. Attributes are appended in file order; with no User block, nothing
            // is added.
            int iLine = FindStruCadBlock("User", 0);
            if (iLine > -1) //found there is a user block
            {
                int nOfAttributes = mCamFile.WordGetInteger(iLine + 1, 0);
                for (int i = 0; i < nOfAttributes; i++)
                {
                    string sd = mCamFile.WordGetString(iLine + 2 + i, 0);
                    currentPiece.UserAttributes.Add(sd);
                }
            }
        }

        private void ProcessContours(Piece currentPiece)
        {
            int iLine = 0;
            int startIndex = 0;

            // Each pass restarts the search one line after the last header found, so every contour
            // block is read once, in file order.
            while ((iLine = FindStruCadBlock("*Contour", startIndex)) != -1)
            {
                Profile c = ProcessContour(currentPiece, iLine);

                if (c != null)
                {
                    currentPiece.Profiles.Add(c);
                    // Each added contour clears IsProfile, overriding the true set earlier by
                    // outline blocks.
                    currentPiece.IsProfile = false;
                }
                startIndex = iLine + 1;
            }
        }

        /// <summary>
        /// Offsets from the header line: vertex count at +1, face code at +3, and vertices from +4.
        /// Each vertex has x and y and optional bevel pairs. A count of zero or less gives a
        /// profile with no points and no face set.
        /// </summary>
        private Profile ProcessContour(Piece currentPiece, int lineIndex)
        {
            Profile profile = new Profile(currentPiece);

            int nvCols = mCamFile.WordGetInteger(lineIndex + 1, 0);

            if (nvCols > 0)
            {
                string faceCode = mCamFile.WordGetString(lineIndex + 3, 0);//face code

                const int numberRecordsBeforeCorners = 3;
                int nextLine = lineIndex + numberRecordsBeforeCorners + 1;

                profile.Face = Utility.Utility.GetFaceFromProfileCode(faceCode);


                for (int i = 0; i < nvCols; i++)
                {
                    int currentIndex = nextLine + i;
                    double xPos = mCamFile.WordGetDouble(currentIndex, 0);
                    double yPos = mCamFile.WordGetDouble(currentIndex, 1);

                    Pair position = new Pair(xPos, yPos);

                    ProfilePoint pp = new ProfilePoint(currentPiece, profile.Face, position);
                    // More than three tokens adds a first bevel from tokens 2 and 3, and more than
                    // five adds a second from tokens 4 and 5. A vertex with exactly three tokens
                    // gets no bevel.
                    if (mCamFile.CamLines[currentIndex].Count > 3)
                    {
                        Pair pzBevel = GetBevel(currentIndex, 2);
                        pp.FirstBevel = pzBevel;

                    }
                    if (mCamFile.CamLines[currentIndex].Count > 5)
                    {
                        Pair mzBevel = GetBevel(currentIndex, 4);
                        pp.SecondBevel = mzBevel;
                    }
                    profile.ProfilePoints.Add(pp);
                }
            }


            return profile;
        }

        /// <summary>
        /// Reads every Profile outline block as a rear-web profile, with the count at +1 and
        /// vertices from +2.
        /// </summary>
        private void ProcessProfile(Piece currentPiece)
        {
            int iLine;
            int startIndex = 0;
            //while there are more profile blocks
            while ((iLine = FindStruCadBlock("Profile", startIndex)) != -1)
            {
                int numProfileVertices = mCamFile.WordGetInteger(iLine + 1, 0);
                if (numProfileVertices > 0)
                {
                    int nextLine = iLine + 2;
                    Profile profile = new Profile(currentPiece);
                    Face face = Face.RearWeb;
                    profile.Face = face;
                    //NOTE: the last x-value is excluded because the cam is written with a duplicate
                    for (int i = 0; i < (numProfileVertices - 1); i++)
                    {
                        int currentIndex = nextLine + i;
                        double xPos = mCamFile.WordGetDouble(currentIndex, 0);
                        double yPos = mCamFile.WordGetDouble(currentIndex, 1);

                        Pair position = new Pair(xPos, yPos);

                        ProfilePoint pp = new ProfilePoint(currentPiece, face, position);
                        profile.ProfilePoints.Add(pp);
                    }
                    currentPiece.IsProfile = true;
                    currentPiece.Profiles.Add(profile);
                }
                startIndex = iLine + 1 + (int)numProfileVertices;
            }
        }

        /// <summary>
        /// Processes the shape profile data.
        /// </summary>
        /// <param name="currentPiece">The current piece.</param>
        /// <param name="version"></param>
        private void ProcessShapeProfileData(Piece currentPiece, int version)
        {
            // Offsets from the header line: thickness at +2, vertex count at +3, and vertices from
            // +4 with 17 columns each. Then comes the direction line, and for versions above 31 a
            // reversed-holes flag line.
            int iLine = 0;
            // One ShapeProfile is created before the loop and assigned to the piece after each
            // block.
            ShapeProfile shapeProfile = new ShapeProfile();
            while ((iLine = FindStruCadBlock("[ShapeProfile]", iLine)) != -1)
            {
                shapeProfile.Thickness = mCamFile.WordGetDouble(iLine + 2, 0);

                int numberOfVertices = mCamFile.WordGetInteger(iLine + 3, 0);

                if (numberOfVertices > 0)
                {
                    int nextLine = iLine + 4;

                    for (int i = 0; i < numberOfVertices; i++)
                    {
                        ShapeProfileVertex vertex = new ShapeProfileVertex();
                        int currentIndex = nextLine + i;

                        vertex.X = mCamFile.WordGetDouble(currentIndex, 0);
                        vertex.Y = mCamFile.WordGetDouble(currentIndex, 1);
                        vertex.Radius = mCamFile.WordGetDouble(currentIndex, 2);
                        vertex.ContourFaceCode = mCamFile.WordGetString(currentIndex, 3);
                        vertex.HoleFaceCode = mCamFile.WordGetString(currentIndex, 4);
                        vertex.ContourYOriginX = mCamFile.WordGetDouble(currentIndex, 5);
                        vertex.ContourYOriginY = mCamFile.WordGetDouble(currentIndex, 6);
                        vertex.ContourYDirectionX = mCamFile.WordGetDouble(currentIndex, 7);
                        vertex.ContourYDirectionY = mCamFile.WordGetDouble(currentIndex, 8);
                        vertex.HoleYOriginX = mCamFile.WordGetDouble(currentIndex, 9);
                        vertex.HoleYOriginY = mCamFile.WordGetDouble(currentIndex, 10);
                        vertex.HoleYDirection = mCamFile.WordGetInteger(currentIndex, 11);
                        vertex.CentreOrigin = mCamFile.WordGetInteger(currentIndex, 12);
                        vertex.PlateThickness = mCamFile.WordGetDouble(currentIndex, 13);
                        vertex.MinYBoundary = mCamFile.WordGetDouble(currentIndex, 14);
                        vertex.MaxYBoundary = mCamFile.WordGetDouble(currentIndex, 15);
                        vertex.SideBoundary = mCamFile.WordGetDouble(currentIndex, 16);

                        shapeProfile.Vertices.Add(vertex);
                    }
                }

                // position at the line after the vertices
                iLine = iLine + 4 + numberOfVertices;
                shapeProfile.Direction = mCamFile.WordGetInteger(iLine, 0);

                if (version > 31)
                {
                    // flag for reversed holes
                    iLine++;
                    // Only a value of 1 sets HolesReversed; any other value clears it.
                    if (mCamFile.WordGetInteger(iLine, 0) == 1)
                    {
                        shapeProfile.HolesReversed = true;
                    }
                    else
                    {
                        shapeProfile.HolesReversed = false;
                    }
                }
                currentPiece.ShapeProfileData = shapeProfile;
            }
        }

        /// <summary>
        /// Builds a bevel pair from two adjacent tokens of one record, starting at recordIndex.
        /// </summary>
        private Pair GetBevel(int currentIndex, int recordIndex)
        {
            var pzx = mCamFile.WordGetDouble(currentIndex, recordIndex);
            var pzy = mCamFile.WordGetDouble(currentIndex, recordIndex + 1);
            var pzBevel = new Pair(pzx, pzy);
            return pzBevel;
        }

        /// <summary>
        /// Each [ScribeFitting] block holds the mark name at +1 and the fitting count at +3. The
        /// fitting record follows (x, y, angle, face code), then a contour block count and the
        /// contour blocks.
        /// </summary>
        private void ProcessScribeData(Piece currentPiece)
        {
            int iLine;
            int startIndex = 0;
            while ((iLine = FindStruCadBlock("[ScribeFitting]", startIndex)) != -1)
            {
                //Get the fitting information
                string markName = mCamFile.WordGetString(iLine + 1, 0);
                int numberOfContours = mCamFile.WordGetInteger(iLine + 3, 0);
                int headerLineLength = 3;

                startIndex = iLine + headerLineLength;

                List<Fitting> upperFittings = new List<Fitting>();

                // Only the first fitting record is read, even when the count is larger. The count
                // still sets how many lines are skipped.
                if (numberOfContours > 0)
                {
                    double markX = mCamFile.WordGetDouble(startIndex + 1, 0);
                    double markY = mCamFile.WordGetDouble(startIndex + 1, 1);
                    double angle = mCamFile.WordGetDouble(startIndex + 1, 2);
                    string faceCode = mCamFile.WordGetString(startIndex + 1, 3);
                    Fitting fitting = new Fitting();
                    fitting.MarkName = markName;
                    fitting.X = markX;
                    fitting.Y = markY;
                    fitting.Angle = angle;
                    fitting.Face = Utility.Utility.GetFaceFromProfileCode(faceCode);
                    upperFittings.Add(fitting);
                }

                // skip past the fitting records to the contour block count
                startIndex = startIndex + numberOfContours + 2;

                int numberOfContourBlocks = mCamFile.WordGetInteger(startIndex, 0);

                for (int i = 0; i < numberOfContourBlocks; i++)
                {
                    //the second row is the profile type
                    string code = mCamFile.WordGetString(startIndex + 1, 0);
                    // the profile type is the last character in the string
                    int codeLength = code.Length;
                    // Only the final character of the code is converted to a scribe type, whatever
                    // comes before it.
                    ScribeType t = Cam.ConvertScribeCodeToType(code.Substring(codeLength - 1, 1));
                    int rowsInHeader = 2;
                    // The contour header sits two lines below the cursor, so the shared contour
                    // reader finds its count, face and vertices at the usual offsets.
                    int index = startIndex + rowsInHeader;

                    Profile c = ProcessContour(currentPiece, index);
                    if (c != null)
                    {
                        int slotRows = 3;

                        ScribeContour sc = new ScribeContour(c);
                        foreach (Fitting f in upperFittings)
                        {
                            // The contour is attached to every fitting on the same face, and its
                            // type is set only then. A contour that matches no fitting is dropped.
                            if (f.Face == sc.Face)
                            {
                                sc.ScribeProfileType = t;
                                f.Contours.Add(sc);
                            }
                        }
                        // Advancing by points + 3 puts the next code line right after this
                        // contour's last vertex: a header at 108 with 4 points ends at 112 + 3 =
                        // 115, so the next cursor is 115.
                        index = index + c.ProfilePoints.Count + slotRows;

                    }
                    startIndex = index;

                }
                // Fittings are added once their contours are attached, and the search for the next
                // block resumes one line past the last cursor.
                currentPiece.Fittings.AddRange(upperFittings);
                startIndex++;
            }
        }
    }
}

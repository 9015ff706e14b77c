/*
 * Turns one parsed DSTV piece into a FenicePiece for the machine. Map fills the piece by running a
 * fixed series of private passes: header, profile (skipped for plates), holes, plate outline,
 * material, stamp mark, scribes and finally the off-load code. Holes and scribes share the same X
 * origin offset, which comes from the profile height and the web mitres. Their faces are turned
 * into face codes A to D, and each code picks a tool set from the machine parameters. The hole
 * pass changes hole faces in the DstvData passed in, so that data is altered by mapping.
 */
using System;
using System.Collections.Generic;
using AC.DSTV;
using ObteVel.EntityClasses;
using ObteVel.Enums;
using ObteVel.Scribing;

namespace ObteVel
{
    public class MapDstvPieceToFenicePiece
    {
        /// <summary>
        /// This is the source piece. Its Holes list is changed in place by
        /// ObtainSharableFaceIfNeeded during Map.
        /// </summary>
        private readonly DstvData _data;
        private readonly Interfaces.IMachineParameters _machineParameters;
        private readonly string _contract;
        private readonly string _mark;
        /// <summary>
        /// Set on each call to Map from the shape factory, using the piece's header.
        /// </summary>
        private Interfaces.IFeniceCoordinateSystem feniceCoordinateSystem;
        /// <summary>
        /// Created once per mapper and reused for every call to Map.
        /// </summary>
        private readonly TrimScribes trimScribes;
     
        /// <summary>
        /// Tolerance for deciding that a radius or an offset is effectively zero.
        /// </summary>
        double TOLD3 = 0.001;
        public MapDstvPieceToFenicePiece(DstvData data, string contract, string mark, Interfaces.IMachineParameters machineParameters)
        {
            _data = data;
            _machineParameters = machineParameters;
            _contract = contract;
            _mark = mark;

            trimScribes = new TrimScribes();
        }

        /// <summary>
        /// The order of the passes matters only where passes share state. CreateHoleData rewrites
        /// hole faces on _data before anything later reads them. CalculateOffLoadCode writes into
        /// piece.Header after CreateHeaderData has filled it.
        /// </summary>
        public FenicePiece Map()
        {
            var piece = new FenicePiece();

            feniceCoordinateSystem = CoordinateSystem.FactoryShapeChoice.GetShapeObject(_data.Header);

            DstvHeader header = _data.Header;


            CreateHeaderData(_data, piece);
            if (_data.Header.Shape != DstvUtility.Shape.Plate)  // no need to outpt beam data
                CreateProfileData(_data, piece);
            CreateHoleData(_data, piece);
            CreateShapeData(_data, piece);
            CreateMaterialData(_data, piece);
            CreateMarkData(_data, piece);
            CreateScribeData(_data, piece);
            CalculateOffLoadCode(_data, _machineParameters, piece);

            return piece;
        }
  

        private void AdjustPlateProfileExtents(DstvHeader header)
        {
            if (header.Shape == DstvUtility.Shape.Plate && _data.ExternalContours.Count == 1)
            {
                DstvContour exCon = _data.ExternalContours[0];
                double originalRefX = double.MaxValue;

                foreach (var p in exCon.ContourPoints)
                {
                    if (p.X < originalRefX)
                        originalRefX = p.X;
                }

                // adjust shape
                if (Math.Abs(originalRefX) > TOLD3)
                {
                    foreach (var p in exCon.ContourPoints)
                        p.X -= originalRefX;
                    foreach (var h in _data.Holes)
                        h.X -= originalRefX;

                    double newlength = double.MinValue;
                    foreach (var p in exCon.ContourPoints)
                    {
                        if (p.X > newlength)
                            newlength = p.X;
                    }
                    _data.Header.Length = newlength;
                }
            }
        }
       

        /// <summary>
        /// Only a plate with exactly one external contour gets an outline; in every other case
        /// ShapePointList is left untouched. In DSTV, a radius on a point describes the arc from
        /// that point to the next one. Here the radius is moved onto the arc's end point instead,
        /// so each Fenice point carries the radius of the arc that arrives at it.
        /// </summary>
        private void CreateShapeData(DstvData dstvData, FenicePiece piece)
        {
            DstvHeader header = dstvData.Header;
            if (header.Shape != DstvUtility.Shape.Plate)
                return;
            if (dstvData.ExternalContours.Count != 1)
                return;
            DstvContour dstvShapeContour = dstvData.ExternalContours[0];

            double xOffset = 0d;

            TALLENEX.StruCam.Face face = dstvShapeContour.Face;
            double plateHeight = GetPlateHeight(face, header);

            var piecePointShape = new FeniceShapeData();


            for (int i = 0; i < dstvShapeContour.ContourPoints.Count; i++)
            {
                DstvContourPoint contourPoint = dstvShapeContour.ContourPoints[i];

                double feniceXPoint = contourPoint.X;
                double xValue = feniceXPoint - xOffset;

                double dstvYPoint = contourPoint.Y;
                double yValue = GetHoleYValue(header.Shape, plateHeight, face, dstvYPoint);

                var shapePoint = new FeniceShapePoint { X = xValue, Y = yValue };

                // The first point has no previous point, so it never ends an arc and keeps a zero
                // radius.
                if (i > 0)
                {
                    if (Math.Abs(dstvShapeContour.ContourPoints[i - 1].Radius) > TOLD3)
                    {
                        double radius = dstvShapeContour.ContourPoints[i - 1].Radius;
                        double centreX, centreY;

                        TALLENEX.StruCam.Geometry.FindCentreFromRadiusAndTwoPoints(dstvShapeContour.ContourPoints[i - 1].X, dstvShapeContour.ContourPoints[i - 1].Y, contourPoint.X, contourPoint.Y, radius, out centreX, out centreY);
                        // The start and end angles around the centre are measured with Atan2, so
                        // each lies between −π and π. Their absolute difference is then compared
                        // with π.
                        double startAngle = Math.Atan2(dstvShapeContour.ContourPoints[i - 1].Y - centreY, dstvShapeContour.ContourPoints[i - 1].X - centreX);
                        double endAngle = Math.Atan2(contourPoint.Y - centreY, contourPoint.X - centreX);
                        double angle = Math.Abs(startAngle - endAngle);

                        // A half circle (angle near pi) is ambiguous from two end points and a
                        // radius, so one more point on the arc is added before the end point: a
                        // quarter turn on from the start, anticlockwise for a positive radius.
                        if (Math.Abs(angle - Math.PI) < TOLD3) // need to insert an additional point on the arc 
                        {
                            // For example, with centre (0,0), radius 50 and start (50,0), the
                            // start angle is 0, so the extra point lands at (0,50).
                            double midPointX = centreX + radius * Math.Cos(startAngle + Math.PI / 2);
                            double midPointY = centreY + radius * Math.Sin(startAngle + Math.PI / 2);
                            var midshapePoint = new FeniceShapePoint { X = midPointX, Y = midPointY, Radius = radius };

                            piecePointShape.ShapePoints.Add(midshapePoint);
                        }
                        shapePoint.Radius = radius;
                    }       
                }
                piecePointShape.ShapePoints.Add(shapePoint);
            }

            // If the outline ends on an arc, a copy of the last point with zero radius is
            // appended, so the list always finishes on a straight-line point. This reads index
            // Count − 1, so the contour must have at least one point.
            var p0 = piecePointShape.ShapePoints[piecePointShape.ShapePoints.Count - 1];
            if (Math.Abs(p0.Radius) > TOLD3)    // need to add an addtional point with no radius
            {
                var endPoint = new FeniceShapePoint { X = p0.X, Y = p0.Y, Radius = 0.0 };
                piecePointShape.ShapePoints.Add(endPoint);
            }

            piece.ShapePointList = piecePointShape;


        }

        /// <summary>
        /// Scribes are trimmed only when the piece has mark contours. The trimming is given a tool
        /// width of 10 and an end tolerance of 5. The origin offset uses the same formula as
        /// CreateHoleData, so scribe and hole X values share one origin.
        /// </summary>
        private void CreateScribeData(DstvData dstvData, FenicePiece piece)
        {
            DstvHeader header = dstvData.Header;
            var mitres = new Mitres(header.WebStartMitre, header.WebEndMitre);

            List<DstvScribeContour> trimmedScribeContours = new List<DstvScribeContour>();

            if (dstvData.MarkContours.Count > 0)
            {
                    trimmedScribeContours = this.trimScribes.TrimScribeContours(dstvData, header, TOOLWIDTH: 10.0, ENDTOLERANCE: 5);
            }

            double originOffset = FenicePieceProperties.CalculateOriginOffset(header.ProfileHeight, mitres);

            if (trimmedScribeContours.Count > 0)
            {
                ConvertDstvMarkContourToFeniceContour(piece, trimmedScribeContours, originOffset, header);
            }

        }
        
        /// <summary>
        /// One FeniceScribeData is added for every trimmed contour. If the face has no tool set, or
        /// the tool set has no scribe tool, the entry is still added with its face code but with no
        /// tool and no points.
        /// </summary>
        private void ConvertDstvMarkContourToFeniceContour(FenicePiece piece, List<DstvScribeContour> trimmedContours, double originOffset, DstvHeader header)
        {
            double length = header.Length;

            foreach (var contour in trimmedContours)
            {
                TALLENEX.StruCam.Face dstvFace = contour.Face;
                double plateHeight = GetPlateHeight(dstvFace, header);

                FeniceFace faceCodes = ObteVel.GetFeniceFaceCode(header.Shape, dstvFace);

                ToolSet tool = GetToolSet(faceCodes, _machineParameters);
                var scribeData = new FeniceScribeData { Face = faceCodes };

                if (tool != null && tool.HasScribeTool)
                {
                    scribeData.ScribingTool = tool.ScribingTool;

                    foreach (DstvScribePoint p in contour.MarkPoint)
                    {
                        // On UA sections X is measured from the other end. For example, with
                        // length 6000 and X 1000, the value is 5000 before the origin offset is
                        // taken off.
                        double value = (header.Shape == DstvUtility.Shape.UA) ? (length - p.X) : p.X;

                        double xValue = value - originOffset;

                        double yValue = GetHoleYValue(header.Shape, plateHeight, dstvFace, p.Y);

                        var point = new FeniceScribePoints { X = xValue, Y = yValue };

                        scribeData.ScribePoints.Add(point);
                    }
                }
                piece.ScribeData.Add(scribeData);
            }
        }

      
        private ToolSet GetToolSet(Interfaces.IMachineParameters parameters, string faceCode)
        {
            ToolSet tool = null;

            if (faceCode.Equals("A"))
                tool = parameters.GetBottomFlangeToolSet();
            if (faceCode.Equals("B"))
                tool = parameters.GetTopFlangeToolSet();
            if (faceCode.Equals("C"))
                tool = parameters.GetWebToolSet();
            if (faceCode.Equals("D"))
                tool = parameters.GetRearWebToolSet();

            return tool;
        }

        bool DoesContourOnlyContainPoints(DstvScribeContour contour)
        {
            bool bRetVal = true;
            foreach (DstvScribePoint d in contour.MarkPoint)
            {
                if (Math.Abs(d.Radius) > TOLD3 )
                {
                    bRetVal = false;
                    break;
                }
            }
            return bRetVal;
        }
 
        /// <summary>
        /// Only the first stamp is used; any further stamps are ignored. If there are no stamps,
        /// piece.Mark is not set.
        /// </summary>
        private void CreateMarkData(DstvData dstvData, FenicePiece piece)
        {
            if (dstvData.StampLists.Count > 0)
            {
                var stamp = dstvData.StampLists[0];
                var fMark = new FeniceMark {X = stamp.X, Mark = stamp.Text };
                piece.Mark = fMark;
            }
        }

        /// <summary>
        /// The off-load codes are tried in the order the machine parameters return them. The first
        /// code whose shape and profile filters accept the piece, and whose range holds the length
        /// within ±0.010, wins. For example, a length of 6000.005 matches a range of 5000 to 6000.
        /// If nothing matches, piece.Header.OffLoadCode is left as it was.
        /// </summary>
        private void CalculateOffLoadCode(DstvData data, Interfaces.IMachineParameters parameters, FenicePiece piece)
        {
            string offLoadCode = string.Empty;

            double tol = 0.010;
            double length = data.Header.Length;

            foreach (OffLoadCode c in parameters.OffLoadCodes())
            {
                if (c.ApplyToShape(data.Header.Shape) == false)
                    continue;

                if (c.ApplyToProfile(data.Header.ProfileName) == false)
                    continue;


                if (length >= (c.StartValue - tol) && length <= (c.EndVale + tol))
                {
                    offLoadCode = c.Code;
                    break;
                }
            }

            if (!string.IsNullOrEmpty(offLoadCode))
                piece.Header.OffLoadCode = offLoadCode;
        }

        private void CreateMaterialData(DstvData data, FenicePiece piece)
        {
            piece.Material._TextParameters.Add("M", data.Header.SteelQuality);
        }

        /// <summary>
        /// SA and SB hold different dimensions depending on the shape. For UB, SA is the flange
        /// width and SB is the profile height. For any other non-plate shape, SA is the profile
        /// height and SB is the flange width. Map does not call this method for plates, so the
        /// plate branch only runs when it is called directly.
        /// </summary>
        private void CreateProfileData(DstvData data, FenicePiece piece)
        {
            FaceCodes c = ObteVel.GetSectionCode(data.Header.Shape);

            piece.Profile._TextParameters.Add("CP", c.ToString());
            DstvHeader h = data.Header;
            piece.Profile._TextParameters.Add("P", data.Header.ProfileName);

            if (data.Header.Shape == DstvUtility.Shape.UB)
            {
                piece.Profile._NumericParameters.Add("SA", h.FlangeWidth);
                piece.Profile._NumericParameters.Add("TA", h.WebThickness);
                piece.Profile._NumericParameters.Add("SB", h.ProfileHeight);
                piece.Profile._NumericParameters.Add("TB", h.FlangeThickness);
                piece.Profile._NumericParameters.Add("WL", h.WeightPerMetre);
            }
            else if (data.Header.Shape == DstvUtility.Shape.Plate)
            {
                piece.Profile._NumericParameters.Add("SA", h.ProfileHeight);
                piece.Profile._NumericParameters.Add("TA", h.WebThickness);
                piece.Profile._NumericParameters.Add("SB", 0.0);
                piece.Profile._NumericParameters.Add("TB", 0.0);
                piece.Profile._NumericParameters.Add("WL", h.WeightPerMetre);
            }
            else
            {
                piece.Profile._NumericParameters.Add("SA", h.ProfileHeight);
                piece.Profile._NumericParameters.Add("TA", h.WebThickness);
                piece.Profile._NumericParameters.Add("SB", h.FlangeWidth);
                piece.Profile._NumericParameters.Add("TB", h.FlangeThickness);
                piece.Profile._NumericParameters.Add("WL", h.WeightPerMetre);
            }
        }

        /// <summary>
        /// The mark text fills both D and N.
        /// </summary>
        private void CreateHeaderData(DstvData data, FenicePiece piece)
        {
            DstvHeader h = data.Header;

            piece.Header._IntegerParameters.Add("QI", h.Quantity);
            piece.Header._TextParameters.Add("C", _contract);
            piece.Header._TextParameters.Add("D", _mark);
            piece.Header._TextParameters.Add("N", _mark);
            piece.Header._TextParameters.Add("M", h.SteelQuality);

            FaceCodes c = ObteVel.GetSectionCode(data.Header.Shape);

            piece.Header._TextParameters.Add("CP", c.ToString());

            piece.Header._TextParameters.Add("P", h.ProfileName);

            var m = new Mitres(h.WebStartMitre, h.WebEndMitre);


            // calculate lenght of piece against stationary vice
            double adjustedLength = FenicePieceProperties.CalculateLengthOfPieceAgainstStationaryVice(h.Length, h.ProfileHeight, m);


            // Plates also record their height (SA) and thickness (TA) here, because Map gives them
            // no profile pass. The mitre values are written for both branches.
            if (data.Header.Shape == DstvUtility.Shape.Plate)
            {
                piece.Header._NumericParameters.Add("LP", adjustedLength);
                piece.Header._NumericParameters.Add("SA", h.ProfileHeight);
                piece.Header._NumericParameters.Add("TA", h.WebThickness);
                piece.Header._NumericParameters.Add("RAI", h.WebStartMitre);
                piece.Header._NumericParameters.Add("RAF", h.WebEndMitre);
                piece.Header._NumericParameters.Add("RBI", h.FlangeStartMitre);
                piece.Header._NumericParameters.Add("RBF", h.FlangeEndMitre);
            }
            else
            {
                piece.Header._NumericParameters.Add("LP", adjustedLength);
                piece.Header._NumericParameters.Add("RAI", h.WebStartMitre);
                piece.Header._NumericParameters.Add("RAF", h.WebEndMitre);
                piece.Header._NumericParameters.Add("RBI", h.FlangeStartMitre);
                piece.Header._NumericParameters.Add("RBF", h.FlangeEndMitre);
            }

        }

        /// <summary>
        /// A hole is skipped if it is not a face hole, if its face has no tool set, or if that tool
        /// set has no tool code for the hole's diameter. Kept holes get X from the shared origin
        /// offset, mirrored first for UA sections in the same way as scribes.
        /// </summary>
        private void CreateHoleData(DstvData data, FenicePiece piece)
        {
            DstvHeader header = data.Header;

            var mitres = new Mitres(header.WebStartMitre, header.WebEndMitre);

            double originOffset = FenicePieceProperties.CalculateOriginOffset(header.ProfileHeight, mitres);

            double length = header.Length;

            foreach (DstvHole h in data.Holes)
            {
                if (h.TypeOfHole != DstvHole.HoleType.Face)
                    continue;

                // This must run before the face code is looked up, because it may move the hole to
                // another face and so change which tool set drills it.
                ObtainSharableFaceIfNeeded(h, header);

                FeniceFace holeFaceCode = ObteVel.GetFeniceFaceCode(data.Header.Shape, h.Face);

                ToolSet facesToolSet = GetToolSet(holeFaceCode, _machineParameters);

                if (facesToolSet == null)
                    continue;

                string tool = facesToolSet.GetToolCode(h.Diameter);

                if (string.IsNullOrEmpty(tool))
                    continue;

                double plateHeight = GetPlateHeight(h.Face, data.Header);

                double yValue = GetHoleYValue(data.Header.Shape, plateHeight, h.Face, h.Y);

                double newX = (header.Shape == DstvUtility.Shape.UA) ? (length - h.X) : h.X;

                double xValue = newX - originOffset;

                var hole = new FeniceHole { Face = holeFaceCode, Tool = tool, X = xValue, Y = yValue, Diameter = h.Diameter };
                piece.HoleList.Add(hole);
            }
        }

        /// <summary>
        /// This writes the new face back into the DstvHole itself. Pop marks are never moved. I1
        /// and Plate send Top to Bottom. UA sends Bottom to Top. UB sends Bottom to Top and Left to
        /// Right. Every other face and shape is left as it is.
        /// </summary>
        private static void ObtainSharableFaceIfNeeded(DstvHole hole, DstvHeader header)
        {
            if (hole.IsAPopMark() == false)
            {
                switch (header.Shape)
                {
                    case DstvUtility.Shape.I1:
                    case DstvUtility.Shape.Plate:

                        if (hole.Face == TALLENEX.StruCam.Face.Top)
                        {
                            hole.Face = TALLENEX.StruCam.Face.Bottom;
                            return;
                        }

                        break;

                    case DstvUtility.Shape.UA:

                        if (hole.Face == TALLENEX.StruCam.Face.Bottom)
                        {
                            hole.Face = TALLENEX.StruCam.Face.Top;
                            return;
                        }

                        break;

                    case DstvUtility.Shape.UB:

                        if (hole.Face == TALLENEX.StruCam.Face.Bottom)
                        {
                            hole.Face = TALLENEX.StruCam.Face.Top;
                            return;
                        }
                        if (hole.Face == TALLENEX.StruCam.Face.Left)
                        {
                            hole.Face = TALLENEX.StruCam.Face.Right;
                            return;
                        }

                        break;

                }
            }
        }

        /// <summary>
        /// Face codes A, B, C and D select the bottom flange, top flange, web and rear web tool
        /// sets. Any other code returns null, which callers take as "no tool, skip".
        /// </summary>
        private ToolSet GetToolSet(FeniceFace holeCode, Interfaces.IMachineParameters parameters)
        {
            ToolSet tool = null;

            switch (holeCode)
            {

                case FeniceFace.A:
                    tool = parameters.GetBottomFlangeToolSet();
                    break;
                case FeniceFace.B:
                    tool = parameters.GetTopFlangeToolSet();
                    break;
                case FeniceFace.C:
                    tool = parameters.GetWebToolSet();
                    break;
                case FeniceFace.D:
                    tool = parameters.GetRearWebToolSet();
                    break;
            }

            return tool;
        }


        private double GetHoleYValue(DstvUtility.Shape code, double profileHeight, TALLENEX.StruCam.Face face, double dstvYValue)
        {
            double yPos = dstvYValue;
            return yPos;
        }

        /// <summary>
        /// The top and bottom faces use the profile height. Every other face, including Left and
        /// Right, uses the flange width.
        /// </summary>
        private double GetPlateHeight(TALLENEX.StruCam.Face face, DstvHeader dstvHeader)
        {
            double plateHeight;

            if (face == TALLENEX.StruCam.Face.Bottom || face == TALLENEX.StruCam.Face.Top)
            {
                plateHeight = dstvHeader.ProfileHeight;
            }
            else
            {
                plateHeight = dstvHeader.FlangeWidth;
            }

            return plateHeight;
        }
    }
}

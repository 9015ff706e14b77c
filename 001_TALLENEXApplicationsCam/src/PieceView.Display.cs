using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AC.DSTV;
using AC.DstvReader;
using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Geometry;
using TALLENEX.StruCam;
using TALLENEX.StruCam.IO;

namespace TALLENEX.Applications.Cam
{
    /// <summary>Which way a dimension measures: along X, along Y, or along the line between its points.</summary>
    public enum DimensionDirection
    {
        Horizontal,
        Vertical,
        Aligned
    }

    /// <summary>Whether a dimension's text runs along its line or across it.</summary>
    public enum DimensionTextPosition
    {
        Parallel,
        Perpendicular
    }

    public partial class PieceView
    {
        /// <summary>The order faces are laid out in, top to bottom (reversed in first angle projection).</summary>
        private static readonly FaceType[] LayoutOrder = { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear };

        /// <summary>
        /// Reads a part file into a view: DSTV NC files (.nc, .nc1) through the DSTV reader, with the
        /// cope comment block of their "**" lines, and CAM files otherwise. A file that cannot be
        /// read gives null; with showErrors the reason is shown to the user as well.
        /// </summary>
        public static PieceView LoadCamFile(string filename, bool viewOnlyMode, bool showErrors)
        {
            try
            {
                string extension = Path.GetExtension(filename).ToLowerInvariant();
                Piece piece;
                CopeCommentBlock commentBlock = null;
                DisplayMode mode;
                if (extension == ".nc" || extension == ".nc1")
                {
                    DstvData data = DstvData.Load(filename);
                    piece = new Reader(data).Process();
                    List<string> comments = File.ReadAllLines(filename).Where(l => l.TrimStart().StartsWith("**")).ToList();
                    commentBlock = new CopeCommentBlock(comments);
                    mode = DisplayMode.Dstv;
                }
                else
                {
                    CamFileStruCad camFile = new CamFileStruCad();
                    piece = new Piece();
                    if (!camFile.Load(filename) || !camFile.Process(piece))
                    {
                        throw new FormatException("Not a CAM file: " + Path.GetFileName(filename));
                    }

                    mode = DisplayMode.Cam;
                }

                return new PieceView(piece, commentBlock, mode, viewOnlyMode);
            }
            catch (Exception e)
            {
                Trace.WriteLine("PieceView.LoadCamFile " + filename + ": " + e);
                if (showErrors)
                {
                    MessageBox.Show(string.Format(CamViewerStrings.ErrorLoadingCamFile, filename) + Environment.NewLine + e.Message, CamViewerStrings.WarningCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return null;
            }
        }

        public ProfileView GetProfileView(FaceType faceType)
        {
            return mProfileViews.FirstOrDefault(v => v.FaceType == faceType);
        }

        /// <summary>The shown faces in layout order, top to bottom.</summary>
        private List<ProfileView> DisplayedViews
        {
            get
            {
                IEnumerable<FaceType> order = mFirstAngleProjection ? LayoutOrder.Take(3).Reverse().Concat(LayoutOrder.Skip(3)) : LayoutOrder;
                List<ProfileView> views = order.Select(GetProfileView).Where(v => v != null && v.DisplayProfile).ToList();
                views.AddRange(mProfileViews.Where(v => v.DisplayProfile && !views.Contains(v)));
                return views;
            }
        }

        /// <summary>
        /// Hides the faces a shape only has as the back of another (the web rear of beams and
        /// channels, the unseen sides of flats, angles and tees); they are shown with all faces.
        /// </summary>
        private void SetDummyProfiles()
        {
            foreach (ProfileView view in mProfileViews)
            {
                bool dummy;
                switch (mShapeType)
                {
                    case ShapeType.FlatSection:
                        dummy = view.FaceType != FaceType.WebRear;
                        break;
                    case ShapeType.CircularHollowSection:
                    case ShapeType.CircularSection:
                        dummy = view.FaceType != FaceType.WebFront;
                        break;
                    case ShapeType.RightSquareAngle:
                        dummy = view.FaceType != FaceType.WebFront && view.FaceType != FaceType.BotFlange;
                        break;
                    case ShapeType.TeeSection:
                        dummy = view.FaceType != FaceType.WebFront && view.FaceType != FaceType.TopFlange;
                        break;
                    case ShapeType.SquareHollowSection:
                    case ShapeType.RectangularHollowSection:
                        dummy = false;
                        break;
                    default:
                        dummy = view.FaceType == FaceType.WebRear;
                        break;
                }

                view.DummyProfile = dummy;
            }
        }

        /// <summary>
        /// Stacks the shown faces down the drawing with a gap between them, and works out the
        /// drawing's bounds (with room for dimensions and labels), its scale and font.
        /// </summary>
        private void CalculateLayout()
        {
            List<ProfileView> views = DisplayedViews;
            double maxHeight = views.Count == 0 ? 0 : views.Max(v => v.ProfileSize.Y);
            float shrunkLength = (float)GetShrunkPosition(mPieceLength);
            float gap = (float)Math.Max(DistanceBetweenSections, Math.Max(shrunkLength, maxHeight) * 0.08);
            float y = 0;
            foreach (ProfileView view in views)
            {
                view.ProfileOffset = new Vector2(0, y);
                y += (float)view.ProfileSize.Y + gap;
            }

            float height = Math.Max(1, y - gap);
            float width = Math.Max(1, shrunkLength);
            mDrawingScale = Math.Max(width, height);
            float margin = mDrawingScale * 0.06F;
            mDrawingBounds = RectangleF.FromLTRB(-margin, -margin, width + margin, height + margin);
            mFaceIndicatorOffset = gap / 2;
            UpdateFont();
        }

        private void UpdateFont()
        {
            mDrawFont?.Dispose();
            mDrawFont = new Font(mFontFamily, Math.Max(1F, mDrawingScale / 90F), FontStyle.Regular, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// The X a point of the piece is drawn at once the hidden parts between the shown sections
        /// are taken out; points in a hidden part go to the start of the next section.
        /// </summary>
        public double GetShrunkPosition(double x)
        {
            if (mDrawSections.Count == 0)
            {
                return x;
            }

            foreach (DrawSection section in mDrawSections)
            {
                if (x <= section.End)
                {
                    return Math.Max(x, section.Start) - section.Offset;
                }
            }

            return x - mDrawSections[mDrawSections.Count - 1].Offset;
        }

        /// <summary>The piece X drawn at a shrunk X (the inverse of GetShrunkPosition).</summary>
        public double GetUnshrunkPosition(double x)
        {
            if (mDrawSections.Count == 0)
            {
                return x;
            }

            foreach (DrawSection section in mDrawSections)
            {
                if (x <= section.End - section.Offset)
                {
                    return Math.Max(x, section.Start - section.Offset) + section.Offset;
                }
            }

            return x + mDrawSections[mDrawSections.Count - 1].Offset;
        }

        public string GetLengthString(Length length)
        {
            return length.ToString(this);
        }

        public Vector2 ConvertProfilePointToGlobalPoint(FaceType faceType, Vector2 profilePoint)
        {
            ProfileView view = GetProfileView(faceType);
            return view == null ? profilePoint : profilePoint + view.ProfileOffset;
        }

        public Vector2 ConvertProfilePointToGlobalPoint(ProfileView profileView, Vector2 profilePoint)
        {
            return profileView == null ? profilePoint : profilePoint + profileView.ProfileOffset;
        }

        /// <summary>The piece as it would be written, kept as an undo step.</summary>
        internal Piece CreateStateSnapshot()
        {
            return PreparePieceForOutput(false);
        }

        /// <summary>
        /// Rebuilds the view from an undo step, as loading prepares a piece: channels and angles
        /// get their faces turned back, then faces, holes, scribes, bends and copes are made
        /// again. Measurements are kept.
        /// </summary>
        internal void RestoreStateSnapshot(Piece snapshot)
        {
            Piece piece = DeepClone(snapshot);
            if (piece.IsAChannel())
            {
                PrepareChannel(piece);
            }
            else if (piece.IsAAngle())
            {
                PrepareAngle(piece);
            }

            mOriginalPiece = piece;
            mHoles.Clear();
            mScribes.Clear();
            mSplits.Clear();
            mBends.Clear();
            PopulateFromPiece();
        }

        /// <summary>The shown face nearest a drawing point (by Y) and the point in that face's coordinates.</summary>
        public void ConvertGlobalPointToProfilePoint(Vector2 globalPoint, out Vector2 profilePoint, out ProfileView profileView)
        {
            profileView = GetClosestFace(globalPoint.Y);
            profilePoint = profileView == null ? globalPoint : globalPoint - profileView.ProfileOffset;
        }

        /// <summary>The shown face whose band of the drawing lies nearest the Y.</summary>
        public ProfileView GetClosestFace(double y)
        {
            ProfileView closest = null;
            double best = double.MaxValue;
            foreach (ProfileView view in DisplayedViews)
            {
                double top = view.ProfileOffset.Y;
                double bottom = top + view.ProfileSize.Y;
                double distance = y < top ? top - y : y > bottom ? y - bottom : 0;
                if (distance < best)
                {
                    best = distance;
                    closest = view;
                }
            }

            return closest;
        }

        /// <summary>The shown face and face solid the drawing point lies inside, if any.</summary>
        public bool GetContainingFace(Vector2 point, out ProfileView profileView, out Face2D face)
        {
            foreach (ProfileView view in DisplayedViews)
            {
                Vector2 local = point - view.ProfileOffset;
                foreach (Face2D candidate in view.SolidGeometry.Faces)
                {
                    if (candidate.PointInsideFace(local))
                    {
                        profileView = view;
                        face = candidate;
                        return true;
                    }
                }
            }

            profileView = null;
            face = null;
            return false;
        }

        /// <summary>Every selectable feature: holes, scribe parts and split points.</summary>
        public IEnumerable<ISelectable> GetAllFeatures()
        {
            foreach (HoleView hole in mHoles)
            {
                yield return hole;
            }

            foreach (Scribe scribe in mScribes)
            {
                foreach (ScribePart part in scribe.Parts)
                {
                    yield return part;
                }
            }

            foreach (Split split in mSplits)
            {
                foreach (SplitPoint point in split.Points)
                {
                    yield return point;
                }
            }
        }

        public IEnumerable<ISelectable> GetSelectedFeatures()
        {
            return GetAllFeatures().Where(f => f.Selected).ToList();
        }

        public IEnumerable<HoleView> GetAllHolesInGroup(HoleViewGroup group)
        {
            return mHoles.Where(h => group != null && h.Group == group).ToList();
        }

        /// <summary>
        /// The selected holes. Counts the selected holes of groups that are only partly selected
        /// (numHolesWithGroupsSelected), those of wholly selected groups (numHolesInGroupsSelected)
        /// and those in no group, and lists the unselected holes of partly selected groups, which
        /// lose their group when the selection is deleted or edited.
        /// </summary>
        public List<HoleView> GetSelectedHolesIdentifyingPartialGroupSelection(out int numHolesWithGroupsSelected, out int numHolesInGroupsSelected, out int numHolesWithoutGroupsSelected, out List<HoleView> uniqueGroupHolesWithoutPartialSelection)
        {
            List<HoleView> selected = mHoles.Where(h => h.Selected).ToList();
            numHolesWithoutGroupsSelected = selected.Count(h => h.Group == null);
            numHolesWithGroupsSelected = 0;
            numHolesInGroupsSelected = 0;
            uniqueGroupHolesWithoutPartialSelection = new List<HoleView>();
            foreach (HoleViewGroup group in selected.Where(h => h.Group != null).Select(h => h.Group).Distinct())
            {
                List<HoleView> members = mHoles.Where(h => h.Group == group).ToList();
                int selectedMembers = members.Count(h => h.Selected);
                if (selectedMembers < members.Count)
                {
                    numHolesWithGroupsSelected += selectedMembers;
                    uniqueGroupHolesWithoutPartialSelection.AddRange(members.Where(h => !h.Selected));
                }
                else
                {
                    numHolesInGroupsSelected += selectedMembers;
                }
            }

            return selected;
        }

        /// <summary>The holes and scribe parts of the shown faces met by a drawing rectangle; the faces' copes are picked too.</summary>
        public IEnumerable<ISelectable> PickFeatures(View2DControl control, RectangleF rectangle, View2DControl.PickType pickType)
        {
            List<ISelectable> hits = new List<ISelectable>();
            foreach (ProfileView view in DisplayedViews)
            {
                hits.AddRange(view.PickHoles(rectangle, pickType));
                hits.AddRange(view.PickScribes(rectangle, pickType));
                view.PickCopes(rectangle, pickType);
            }

            return hits;
        }

        public IEnumerable<HoleView> PickRearHoles(RectangleF rectangle, View2DControl.PickType pickType)
        {
            return DisplayedViews.SelectMany(v => v.PickRearHoles(rectangle, pickType)).ToList();
        }

        /// <summary>The measurement whose dimension line passes within the tolerance of the drawing point.</summary>
        public bool GetMeasurement(Vector2 position, double tolerance, out Measurement measurement)
        {
            measurement = null;
            double best = tolerance;
            foreach (Measurement candidate in mMeasurements)
            {
                double fraction = 0;
                Vector2 start = new Vector2(GetShrunkPosition(candidate.StartPosition.X), candidate.StartPosition.Y);
                Vector2 end = new Vector2(GetShrunkPosition(candidate.EndPosition.X), candidate.EndPosition.Y);
                Vector2 shrunk = new Vector2(GetShrunkPosition(position.X), position.Y);
                if (Functions.PointLineIntersection2D(shrunk, start, end, ref fraction, best))
                {
                    Vector2 nearest = start + (end - start) * fraction;
                    best = (shrunk - nearest).Length;
                    measurement = candidate;
                }
            }

            return measurement != null;
        }

        /// <summary>The bounds of a cope side's edges on the given faces, in piece coordinates.</summary>
        public bool GetCopeBounds(CopeSide copeSide, FaceType[] faces, out Vector2 min, out Vector2 max)
        {
            min = new Vector2(double.MaxValue, double.MaxValue);
            max = new Vector2(double.MinValue, double.MinValue);
            bool found = false;
            foreach (FaceType face in faces)
            {
                List<Edge2D> edges = mCope == null ? null : mCope.EdgesForFace(face, copeSide);
                if (edges == null)
                {
                    continue;
                }

                foreach (Edge2D edge in edges)
                {
                    Vector2[] bounds = edge.GetBounds();
                    min = new Vector2(Math.Min(min.X, bounds[0].X), Math.Min(min.Y, bounds[0].Y));
                    max = new Vector2(Math.Max(max.X, bounds[1].X), Math.Max(max.Y, bounds[1].Y));
                    found = true;
                }
            }

            return found;
        }

        /// <summary>
        /// Changes the piece at both ends. Along X, material is inserted (positive distance) or
        /// removed (negative) at each origin: features past the left origin and past the right
        /// origin move by their distance, and the piece length changes by both. The faces, holes,
        /// scribes, splits and measurements all follow, then the layout and copes are redone.
        /// </summary>
        public void ChopExtendPiece(double leftOrigin, double leftDistance, bool shiftLeftFeatures, double rightOrigin, double rightDistance, bool shiftRightFeatures, ChopExtendDirection direction)
        {
            foreach (ProfileView view in mProfileViews)
            {
                view.ChopExtend(leftOrigin, leftDistance, rightOrigin, rightDistance, direction);
                if (direction == ChopExtendDirection.X)
                {
                    view.ProfileSize = new Vector2(view.ProfileSize.X + leftDistance + rightDistance, view.ProfileSize.Y);
                }
            }

            foreach (HoleView hole in mHoles)
            {
                double value = direction == ChopExtendDirection.X ? hole.Position.X : hole.Position.Y;
                double moved;
                bool chopped;
                ChopExtendTool.ChopExtendPosition(value, out moved, out chopped, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, false);
                hole.Position = direction == ChopExtendDirection.X ? new Vector2(moved, hole.Position.Y) : new Vector2(hole.Position.X, moved);
            }

            foreach (Scribe scribe in mScribes)
            {
                foreach (ScribePart part in scribe.Parts)
                {
                    part.ChopExtend(leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, direction);
                }
            }

            foreach (SplitPoint point in mSplits.SelectMany(s => s.Points))
            {
                double value = direction == ChopExtendDirection.X ? point.Position.X : point.Position.Y;
                double moved;
                bool chopped;
                ChopExtendTool.ChopExtendPosition(value, out moved, out chopped, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);
                point.Position = direction == ChopExtendDirection.X ? new Vector2(moved, point.Position.Y) : new Vector2(point.Position.X, moved);
            }

            if (direction == ChopExtendDirection.X)
            {
                foreach (Measurement measurement in mMeasurements)
                {
                    double start, end;
                    bool chopped;
                    ChopExtendTool.ChopExtendPosition(measurement.StartPosition.X, out start, out chopped, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);
                    ChopExtendTool.ChopExtendPosition(measurement.EndPosition.X, out end, out chopped, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);
                    measurement.StartPosition = new Vector2(start, measurement.StartPosition.Y);
                    measurement.EndPosition = new Vector2(end, measurement.EndPosition.Y);
                }

                mPieceLength += leftDistance + rightDistance;
            }

            RefreshLayout();
            ReDetectCopes();
        }

        /// <summary>Makes the piece the given length by moving its right end; refresh redraws the layout at once.</summary>
        public void SetPieceLength(double length, bool refresh)
        {
            double change = length - mPieceLength;
            if (change == 0 || length <= 0)
            {
                return;
            }

            ChopExtendPiece(0.0, 0.0, false, mPieceLength, change, true, ChopExtendDirection.X);
            if (refresh)
            {
                RefreshLayout();
            }
        }

        /// <summary>Turns the piece half a turn about its length: the webs and the flanges change places.</summary>
        public void RotateAboutMemberAxis()
        {
            RotateInFlangePlane();
            RotateInWebPlane();
        }

        /// <summary>Detects every cope side again from the current geometry.</summary>
        private void ReDetectCopes()
        {
            InitializeCopes(isRedetecting: true);
        }

        /// <summary>
        /// Draws the shown faces, each section of the shortened piece in its place, with the
        /// parts asked for, then the dimensions and labels, all through the view transform.
        /// </summary>
        public void DrawPiece(Graphics graphics, DrawComponentParts parts, int width, int height)
        {
            GraphicsState outerState = graphics.Save();
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (Matrix transform = ViewTransform)
            {
                graphics.MultiplyTransform(transform);
            }

            if (mBorderRect.HasValue)
            {
                using (Pen borderPen = new Pen(Color.Black, 0F))
                {
                    RectangleF border = mBorderRect.Value;
                    graphics.DrawRectangle(borderPen, border.X, border.Y, border.Width, border.Height);
                }
            }

            List<DrawSection> sections = mDrawSections.Count > 0 ? mDrawSections : new List<DrawSection> { new DrawSection { Start = -DistanceBetweenSections, End = (float)mPieceLength + DistanceBetweenSections } };
            foreach (ProfileView view in DisplayedViews)
            {
                GraphicsState viewState = graphics.Save();
                graphics.TranslateTransform((float)view.ProfileOffset.X, (float)view.ProfileOffset.Y);
                view.BeginPieceDraw();

                foreach (DrawSection section in sections)
                {
                    mActiveDrawSection = section;
                    GraphicsState sectionState = graphics.Save();
                    graphics.TranslateTransform(-section.Offset, 0);
                    float top = (float)-view.ProfileSize.Y;
                    graphics.SetClip(new RectangleF(section.Start, top, section.End - section.Start, (float)view.ProfileSize.Y * 3), CombineMode.Intersect);
                    view.DrawProfile(graphics, true);
                    view.DrawOutlineGeometry(graphics);
                    view.DrawCopeEdges(graphics);
                    if ((parts & DrawComponentParts.Holes) != 0)
                    {
                        view.DrawHoles(graphics);
                    }

                    if ((parts & DrawComponentParts.Scribes) != 0)
                    {
                        view.DrawScribes(graphics);
                        view.DrawSplits(graphics);
                    }

                    view.DrawStamp(graphics);
                    graphics.Restore(sectionState);
                }

                if (mDisplaySectionLines)
                {
                    DrawSectionLines(graphics, view, sections);
                }

                view.DrawFaceNameLabel(graphics);
                view.DrawCopeLabels(graphics, Cope.AllSides);
                if ((parts & DrawComponentParts.Measurements) != 0)
                {
                    view.DrawProfileDimensions(graphics);
                    view.DrawHoleDimensions(graphics);
                }

                graphics.Restore(viewState);
            }

            if ((parts & DrawComponentParts.Measurements) != 0)
            {
                foreach (Measurement measurement in mMeasurements)
                {
                    DrawMeasurement(graphics, measurement);
                }
            }

            graphics.Restore(outerState);
        }

        /// <summary>A break line across the face where each hidden part of the piece was taken out.</summary>
        private void DrawSectionLines(Graphics graphics, ProfileView view, List<DrawSection> sections)
        {
            using (Pen pen = new Pen(Color.Gray, 0F))
            {
                float reach = mDrawingScale / 150F;
                for (int i = 0; i < sections.Count - 1; i++)
                {
                    float x = sections[i].End - sections[i].Offset;
                    float h = (float)view.ProfileSize.Y;
                    graphics.DrawLines(pen, new[] { new PointF(x, -reach), new PointF(x, h * 0.4F), new PointF(x - reach, h * 0.45F), new PointF(x + reach, h * 0.55F), new PointF(x, h * 0.6F), new PointF(x, h + reach) });
                }
            }
        }

        private void DrawMeasurement(Graphics graphics, Measurement measurement)
        {
            PointF start = new PointF((float)measurement.StartPosition.X, (float)measurement.StartPosition.Y);
            PointF end = new PointF((float)measurement.EndPosition.X, (float)measurement.EndPosition.Y);
            switch (measurement.Type)
            {
                case MeasurementType.Horizontal:
                    DrawDimension(graphics, start, end, (float)(Math.Min(start.Y, end.Y) + measurement.Offset), DimensionDirection.Horizontal, DimensionTextPosition.Parallel);
                    break;
                case MeasurementType.Vertical:
                    DrawDimension(graphics, start, end, (float)(Math.Min(start.X, end.X) + measurement.Offset), DimensionDirection.Vertical, DimensionTextPosition.Parallel);
                    break;
                default:
                    DrawAngledDimension(graphics, start, end, (float)measurement.Offset);
                    break;
            }
        }

        /// <summary>
        /// A dimension between two points in piece coordinates, X shrunk as drawn. A horizontal
        /// dimension's line lies at Y = offset and measures the X distance; a vertical one lies at
        /// X = offset (a piece X) and measures the Y distance. Without text the measured length is
        /// written in the view's units.
        /// </summary>
        public void DrawDimension(Graphics graphics, PointF start, PointF end, float offset, DimensionDirection direction, DimensionTextPosition textPosition, string text = null)
        {
            PointF s = new PointF((float)GetShrunkPosition(start.X), start.Y);
            PointF e = new PointF((float)GetShrunkPosition(end.X), end.Y);
            PointF lineStart, lineEnd;
            double measured;
            if (direction == DimensionDirection.Vertical)
            {
                float x = (float)GetShrunkPosition(offset);
                lineStart = new PointF(x, s.Y);
                lineEnd = new PointF(x, e.Y);
                measured = Math.Abs(end.Y - start.Y);
            }
            else if (direction == DimensionDirection.Horizontal)
            {
                lineStart = new PointF(s.X, offset);
                lineEnd = new PointF(e.X, offset);
                measured = Math.Abs(end.X - start.X);
            }
            else
            {
                DrawAngledDimension(graphics, start, end, offset);
                return;
            }

            DrawDimensionLines(graphics, s, e, lineStart, lineEnd, text ?? GetLengthString(measured), textPosition);
        }

        /// <summary>A dimension along the line between two points, its line set off to the side by the offset.</summary>
        public void DrawAngledDimension(Graphics graphics, PointF start, PointF end, float offset)
        {
            Vector2 s = new Vector2(GetShrunkPosition(start.X), start.Y);
            Vector2 e = new Vector2(GetShrunkPosition(end.X), end.Y);
            Vector2 along = e - s;
            if (along.LengthSquared() == 0)
            {
                return;
            }

            along.Normalize();
            Vector2 side = new Vector2(-along.Y, along.X) * offset;
            double measured = (new Vector2(end.X, end.Y) - new Vector2(start.X, start.Y)).Length;
            DrawDimensionLines(graphics, s, e, s + side, e + side, GetLengthString(measured), DimensionTextPosition.Parallel);
        }

        private void DrawDimensionLines(Graphics graphics, PointF start, PointF end, PointF lineStart, PointF lineEnd, string text, DimensionTextPosition textPosition)
        {
            float tick = mDrawingScale / 300F;
            using (Pen pen = new Pen(Color.DarkBlue, 0F))
            {
                graphics.DrawLine(pen, start, lineStart);
                graphics.DrawLine(pen, end, lineEnd);
                graphics.DrawLine(pen, lineStart, lineEnd);
                foreach (PointF p in new[] { lineStart, lineEnd })
                {
                    graphics.DrawLine(pen, p.X - tick, p.Y + tick, p.X + tick, p.Y - tick);
                }
            }

            if (string.IsNullOrEmpty(text) || mDrawFont == null)
            {
                return;
            }

            PointF middle = new PointF((lineStart.X + lineEnd.X) / 2, (lineStart.Y + lineEnd.Y) / 2);
            double angle = Math.Atan2(lineEnd.Y - lineStart.Y, lineEnd.X - lineStart.X) * 180 / Math.PI;
            if (textPosition == DimensionTextPosition.Perpendicular)
            {
                angle += 90;
            }

            if (angle > 90)
            {
                angle -= 180;
            }
            else if (angle < -90)
            {
                angle += 180;
            }

            GraphicsState state = graphics.Save();
            graphics.TranslateTransform(middle.X, middle.Y);
            graphics.RotateTransform((float)angle);
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far })
            {
                graphics.DrawString(text, mDrawFont, Brushes.DarkBlue, PointF.Empty, format);
            }

            graphics.Restore(state);
        }
    }
}

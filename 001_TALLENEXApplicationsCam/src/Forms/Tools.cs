/*
 * Mouse tools for the 2D CAM view, each a UserTool that receives the view's mouse, key and paint
 * events and acts on it through mParentControl. RectangleDragTool tracks a left-button drag and
 * passes the normalised rectangle to Finish, which the selection, window pick and zoom window
 * tools override; PanTool and ZoomTool turn mouse travel directly into view changes. SnappingTool
 * recomputes a snapped point on each mouse move, and the measure, move and scribe tools take their
 * clicks from that point. Several tools call RestoreTool when finished to return to the previous
 * tool, and SelectionTool passes a press on a selected feature to an embedded MoveTool for the
 * rest of that drag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Utility;
using TALLENEX.StruCam;

namespace TALLENEX.Applications.Cam.Forms
{
    /// <summary>
    /// A tool that drags a rectangle with the left button; Finish gets it in client pixels.
    /// </summary>
    public abstract class RectangleDragTool : UserTool
    {
        /// <summary>
        /// Null whenever no drag is in progress; only a left press sets it.
        /// </summary>
        private Point? mStart;
        private Point mEnd;

        /// <summary>
        /// Built from the minimum and maximum of each axis, so the rectangle has positive size in
        /// any drag direction: from (50,40) to (10,90) it gives left 10, top 40, right 50, bottom
        /// 90. Empty when not dragging.
        /// </summary>
        protected Rectangle DragRectangle
        {
            get { return mStart.HasValue ? Rectangle.FromLTRB(Math.Min(mStart.Value.X, mEnd.X), Math.Min(mStart.Value.Y, mEnd.Y), Math.Max(mStart.Value.X, mEnd.X), Math.Max(mStart.Value.Y, mEnd.Y)) : Rectangle.Empty; }
        }

        /// <summary>True while dragging right to left.</summary>
        protected bool DraggingLeft
        {
            get { return mStart.HasValue && mEnd.X < mStart.Value.X; }
        }

        protected bool Dragging
        {
            get { return mStart.HasValue; }
        }

        /// <summary>
        /// Start and end begin at the same point, so a release without movement gives a zero-size
        /// rectangle; other buttons start nothing.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                mStart = mEnd = e.Location;
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (!mStart.HasValue)
                return;
            mEnd = e.Location;
            // Invalidating makes Draw repaint the rubber band at the new corner.
            mParentControl.Invalidate();
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            if (!mStart.HasValue)
                return;
            mEnd = e.Location;
            // Rectangle and direction are read before mStart is cleared, because both depend on it
            // and would come back empty and false afterwards.
            Rectangle rectangle = DragRectangle;
            bool left = DraggingLeft;
            mStart = null;
            // The modifier flag is true when either Control or Shift is held at release.
            Finish(rectangle, left, (Control.ModifierKeys & (Keys.Control | Keys.Shift)) != 0);
            mParentControl.Invalidate();
        }

        protected abstract void Finish(Rectangle rectangle, bool draggedLeft, bool modifier);

        public override void Draw(Graphics graphics)
        {
            if (!mStart.HasValue)
                return;
            // The transform is reset so the rectangle is drawn in client pixels; it is dashed
            // while dragging right to left, the direction that picks crossing features.
            graphics.ResetTransform();
            using (Pen pen = new Pen(Color.Black) { DashStyle = DraggingLeft ? DashStyle.Dash : DashStyle.Solid })
                graphics.DrawRectangle(pen, DragRectangle);
        }
    }

    /// <summary>
    /// Picks features: a click picks the one under the cursor, a drag picks those inside the
    /// rectangle (left to right) or crossing it (right to left). Control or Shift toggles instead
    /// of replacing the selection. A drag starting on a selected feature moves the selection.
    /// </summary>
    public class SelectionTool : RectangleDragTool
    {
        /// <summary>
        /// Set only for a drag that started on a selected feature; while set, every mouse event
        /// goes to it instead of the rectangle drag.
        /// </summary>
        private MoveTool mMove;

        public override void OnMouseDown(MouseEventArgs e)
        {
            // In view-only mode, or with no piece loaded, a press always starts a rectangle drag
            // and never a move.
            if (e.Button == MouseButtons.Left && mParentControl.PieceView != null && !mParentControl.ViewOnlyMode)
            {
                PointF point = mParentControl.PointToDrawing(e.Location);
                Rectangle near = new Rectangle(e.X - 3, e.Y - 3, 7, 7);
                // The 3-pixel tolerance is divided by ViewScale to get drawing units on each side
                // of the pressed point.
                RectangleF drawingNear = RectangleF.FromLTRB(point.X - 3 / mParentControl.ViewScale, point.Y - 3 / mParentControl.ViewScale, point.X + 3 / mParentControl.ViewScale, point.Y + 3 / mParentControl.ViewScale);
                if (mParentControl.PieceView.PickFeatures(mParentControl, drawingNear, View2DControl.PickType.Point).Any(f => f.Selected))
                {
                    // The parent control is assigned before forwarding the press because MoveTool
                    // reads mParentControl in OnMouseDown.
                    mMove = new MoveTool();
                    mMove.ParentControl = mParentControl;
                    mMove.OnMouseDown(e);
                    return;
                }
            }
            base.OnMouseDown(e);
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (mMove != null)
                mMove.OnMouseMove(e);
            else
                base.OnMouseMove(e);
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            if (mMove != null)
            {
                mMove.OnMouseUp(e);
                // A press on a selected feature that never passed the move threshold is treated as
                // a click: a 7 by 7 pixel point pick around the release point, toggling when
                // Control or Shift is held.
                if (!mMove.Moved)
                    mParentControl.Pick(new Rectangle(e.X - 3, e.Y - 3, 7, 7), View2DControl.PickType.Point, (Control.ModifierKeys & (Keys.Control | Keys.Shift)) != 0 ? SelectionModifier.Toggle : SelectionModifier.New);
                // The embedded tool is detached and dropped so the next press is decided afresh.
                mMove.ParentControl = null;
                mMove = null;
                return;
            }
            base.OnMouseUp(e);
        }

        protected override void Finish(Rectangle rectangle, bool draggedLeft, bool modifier)
        {
            SelectionModifier selection = modifier ? SelectionModifier.Toggle : SelectionModifier.New;
            // A release within 4 pixels in both directions counts as a click: a 3 by 2 pixel drag,
            // for example, becomes a point pick in a 7 by 7 box; larger drags pick by window left
            // to right and by crossing right to left.
            if (rectangle.Width < 4 && rectangle.Height < 4)
                mParentControl.Pick(new Rectangle(rectangle.X - 3, rectangle.Y - 3, 7, 7), View2DControl.PickType.Point, selection);
            else
                mParentControl.Pick(rectangle, draggedLeft ? View2DControl.PickType.Cross : View2DControl.PickType.Window, selection);
        }
    }

    /// <summary>
    /// Picks with a dragged rectangle of one pick type, then goes back to the tool before it.
    /// </summary>
    public class SelectionWindowTool : RectangleDragTool
    {
        public SelectionWindowTool(View2DControl.PickType pickType)
        {
            PickType = pickType;
        }

        public View2DControl.PickType PickType { get; private set; }

        protected override void Finish(Rectangle rectangle, bool draggedLeft, bool modifier)
        {
            // The pick type comes from the constructor and the drag direction is ignored; after
            // one pick the previous tool returns.
            mParentControl.Pick(rectangle, PickType, modifier ? SelectionModifier.Toggle : SelectionModifier.New);
            mParentControl.RestoreTool();
        }
    }

    /// <summary>
    /// Zooms to a dragged rectangle, then goes back to the tool before it.
    /// </summary>
    public class WindowInTool : RectangleDragTool
    {
        protected override void Finish(Rectangle rectangle, bool draggedLeft, bool modifier)
        {
            // Rectangles of 2 pixels or less on either side cause no zoom, but the previous tool
            // is still restored.
            if (rectangle.Width > 2 && rectangle.Height > 2)
            {
                PointF topLeft = mParentControl.PointToDrawingUnshrunk(rectangle.Location);
                PointF bottomRight = mParentControl.PointToDrawingUnshrunk(new Point(rectangle.Right, rectangle.Bottom));
                mParentControl.FitView(RectangleF.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y));
            }
            mParentControl.RestoreTool();
        }
    }

    /// <summary>
    /// Left drag moves the view.
    /// </summary>
    public class PanTool : UserTool
    {
        private Point? mLast;

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                mLast = e.Location;
        }

        /// <summary>
        /// Pans by the pixel change since the last move, then stores the new point, so each call
        /// applies only the latest step: moving from (100,100) to (110,95) pans by (10,-5).
        /// </summary>
        public override void OnMouseMove(MouseEventArgs e)
        {
            if (!mLast.HasValue)
                return;
            mParentControl.PanBy(new Size(e.X - mLast.Value.X, e.Y - mLast.Value.Y));
            mLast = e.Location;
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            // Any button release ends the pan, whichever button is released.
            mLast = null;
        }
    }

    /// <summary>
    /// Left drag up zooms in about the point pressed, down zooms out.
    /// </summary>
    public class ZoomTool : UserTool
    {
        private Point mStart;
        private int? mLastY;

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            mStart = e.Location;
            mLastY = e.Y;
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (!mLastY.HasValue)
                return;
            // Each move zooms about the pressed point by 2 to the power of the upward travel since
            // the last move divided by 100: 100 pixels up gives a factor of 2, and 50 pixels down
            // gives about 0.71.
            mParentControl.ZoomAt(mStart, (float)Math.Pow(2, (mLastY.Value - e.Y) / 100.0));
            mLastY = e.Y;
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            mLastY = null;
        }
    }

    /// <summary>
    /// The 2D side of the rotate command: the piece is turned in the 3D view, so the mouse does
    /// nothing here.
    /// </summary>
    public class RotateTool : UserTool
    {
    }

    /// <summary>
    /// Snaps the cursor to the piece's geometry and shows where it snapped.
    /// </summary>
    public abstract class SnappingTool : UserTool
    {
        /// <summary>
        /// mSnapQuery stays null until the first move over a loaded piece; subclasses read
        /// mSnapPoint as the current snapped point.
        /// </summary>
        protected SnapQuery mSnapQuery;
        protected Vector2 mSnapPoint;

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (mParentControl.PieceView == null)
                return;
            // A query is built from the cursor in drawing units and the subclass's start point;
            // when DoSnapQuery reports no snap, the raw cursor is used. With no piece the method
            // returns early and keeps the previous point.
            Vector2 cursor = mParentControl.PointToDrawing(e.Location);
            mSnapQuery = new SnapQuery { MousePosition = cursor, OriginalPosition = OriginalPosition };
            mSnapPoint = mParentControl.PieceView.SnapsManager.DoSnapQuery(mSnapQuery, IgnoreSelected) ? mSnapQuery.SnapPosition.Value : cursor;
            UpdateEditorControl(mSnapPoint);
            mParentControl.Invalidate();
        }

        /// <summary>The point perpendicular and axis snaps are taken from, if any.</summary>
        protected virtual Vector2? OriginalPosition
        {
            // Null by default; the measure, move, scribe line and scribe shape tools return their
            // first point.
            get { return null; }
        }

        /// <summary>
        /// Passed to DoSnapQuery; MoveTool returns true.
        /// </summary>
        protected virtual bool IgnoreSelected
        {
            get { return false; }
        }

        public override void Draw(Graphics graphics)
        {
            // The snap marker is drawn only when a snap was found, while the reference line is
            // drawn every time.
            if (mSnapQuery != null && mSnapQuery.SnapPosition.HasValue)
                mParentControl.DrawSnapQueryResult(graphics, mSnapQuery);
            DrawReferenceLine(graphics, mSnapPoint);
        }

        protected void DrawLine(Graphics graphics, Vector2 start, Vector2 end, Color colour)
        {
            // Endpoints are given in drawing units and converted to client pixels, so the
            // transform is reset first.
            graphics.ResetTransform();
            using (Pen pen = new Pen(colour))
                graphics.DrawLine(pen, mParentControl.DrawingPointToClient(start), mParentControl.DrawingPointToClient(end));
        }
    }

    /// <summary>
    /// Two clicks add a measurement between the snapped points, aligned, horizontal or vertical.
    /// </summary>
    public class MeasureTool : SnappingTool
    {
        /// <summary>
        /// Holds the first click until the second; it is also OriginalPosition, so the end point
        /// can snap relative to it.
        /// </summary>
        private Vector2? mStart;

        public MeasurementType MeasurementType { get; set; } = MeasurementType.Aligned;

        protected override Vector2? OriginalPosition
        {
            get { return mStart; }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || mParentControl.PieceView == null)
                return;
            // The first click stores the start and the second adds the measurement, so each pair
            // of clicks makes one measurement.
            if (!mStart.HasValue)
            {
                mStart = mSnapPoint;
                return;
            }
            // The face is the one closest to the start point's Y, or Unknown when there is none.
            ProfileView view = mParentControl.PieceView.GetClosestFace(mStart.Value.Y);
            mParentControl.AddMeasurement(new Measurement
            {
                StartPosition = mStart.Value,
                EndPosition = mSnapPoint,
                Type = MeasurementType,
                Face = view != null ? view.FaceType : FaceType.Unknown,
                Offset = 0
            });
            mStart = null;
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            // Escape drops a pending first point; the key still reaches the base tool.
            if (e.KeyCode == Keys.Escape)
                mStart = null;
            base.OnKeyDown(e);
        }

        public override void Draw(Graphics graphics)
        {
            base.Draw(graphics);
            if (mStart.HasValue)
                DrawLine(graphics, mStart.Value, mSnapPoint, Color.Blue);
        }
    }

    /// <summary>
    /// Drags the selected features by the snapped distance the mouse moves.
    /// </summary>
    public class MoveTool : SnappingTool
    {
        /// <summary>
        /// Each movable selected feature is paired with its position at the press; every move
        /// passes the total offset from the press point together with these positions.
        /// </summary>
        private Vector2? mStart;
        private List<Pair<ISelectable, Vector2>> mMoving;

        public bool Moved { get; private set; }

        protected override Vector2? OriginalPosition
        {
            get { return mStart; }
        }

        protected override bool IgnoreSelected
        {
            get { return true; }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || mParentControl.PieceView == null)
                return;
            // Only features marked IsMovable are captured; the start is the raw cursor, not a
            // snapped point.
            mMoving = mParentControl.PieceView.GetSelectedFeatures().Where(f => f.IsMovable).Select(f => new Pair<ISelectable, Vector2>(f, f.Position)).ToList();
            mStart = mParentControl.PointToDrawing(e.Location);
            Moved = false;
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // The move starts only once the snapped point is more than 2 pixels from the start: at
            // a ViewScale of 0.5 that is more than 4 drawing units. Once set, Moved stays true for
            // the rest of the drag.
            if (mStart.HasValue && mMoving != null && mMoving.Count > 0 && (mSnapPoint - mStart.Value).Length * mParentControl.ViewScale > 2)
            {
                Moved = true;
                mParentControl.MoveSelected(mMoving, mSnapPoint - mStart.Value, true);
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            // The last call passes false, whereas calls during the drag pass true; without a move
            // nothing is applied, which lets SelectionTool treat the press as a click.
            if (mStart.HasValue && Moved)
                mParentControl.MoveSelected(mMoving, mSnapPoint - mStart.Value, false);
            mStart = null;
            mMoving = null;
        }
    }

    /// <summary>
    /// Moves the selected features by an offset typed from a clicked reference point.
    /// </summary>
    public class MoveRelativeTool : SnappingTool
    {
        public override void OnToolActivate()
        {
            base.OnToolActivate();
            mCoordsEditor.KeyDown += CoordsEditor_KeyDown;
            // Typed offsets are read relative to a snapped reference point.
            SetCoordInputMode(CoordInputMode.RelativeSnap);
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                SetReferencePoint(mSnapPoint);
        }

        private void CoordsEditor_KeyDown(object sender, KeyEventArgs e)
        {
            Vector2 offset;
            // Return with an offset that parses moves the currently selected movable features in
            // one final call and restores the previous tool; an offset that does not parse does
            // nothing, and Escape restores the tool without moving.
            if (e.KeyCode == Keys.Return && AcceptTextEdit(out offset) && mParentControl.PieceView != null)
            {
                List<Pair<ISelectable, Vector2>> moving = mParentControl.PieceView.GetSelectedFeatures().Where(f => f.IsMovable).Select(f => new Pair<ISelectable, Vector2>(f, f.Position)).ToList();
                mParentControl.MoveSelected(moving, offset, false);
                mParentControl.RestoreTool();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                mParentControl.RestoreTool();
            }
        }
    }

    /// <summary>
    /// Scribes lines: each click adds a point, joined to the last one on the same face.
    /// StartNewScribe begins a separate scribe.
    /// </summary>
    public class ScribeLineTool : SnappingTool
    {
        /// <summary>
        /// The scribe is created only when the second point is added; mView is the face of the last
        /// point.
        /// </summary>
        private Scribe mScribe;
        private Vector2? mLastPoint;
        private ProfileView mView;

        protected override Vector2? OriginalPosition
        {
            get { return mLastPoint; }
        }

        public void StartNewScribe()
        {
            mScribe = null;
            mLastPoint = null;
            mView = null;
            // Null-conditional because this can be called before the tool has a parent control.
            mParentControl?.Invalidate();
        }

        public override bool HaveLastPoint()
        {
            return mLastPoint.HasValue;
        }

        public override void OnToolActivate()
        {
            base.OnToolActivate();
            mCoordsEditor.KeyDown += (sender, e) =>
            {
                Vector2 offset;
                if (e.KeyCode == Keys.Return && AcceptTextEdit(out offset))
                {
                    // A typed offset is added to the reference point to give the new point, and
                    // coordinate entry is then switched off.
                    AddPoint(mReferencePoint.Value + offset);
                    SetCoordInputMode(CoordInputMode.None);
                }
            };
        }

        public override void SetCoordInputMode(CoordInputMode mode)
        {
            base.SetCoordInputMode(mode);
            // In RelativeLast mode the last added point becomes the reference.
            if (mode == CoordInputMode.RelativeLast && mLastPoint.HasValue)
                SetReferencePoint(mLastPoint.Value);
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            // When SetReferencePoint reports true, the click only sets the reference and adds no
            // point.
            if (e.Button != MouseButtons.Left || mParentControl.PieceView == null || SetReferencePoint(mSnapPoint))
                return;
            AddPoint(mSnapPoint);
        }

        private void AddPoint(Vector2 point)
        {
            PieceView pieceView = mParentControl.PieceView;
            Vector2 local;
            ProfileView view;
            // Points off every face are ignored; a point on a different face from the last one
            // starts a new scribe and becomes its first point.
            pieceView.ConvertGlobalPointToProfilePoint(point, out local, out view);
            if (view == null)
                return;
            if (mView != null && view != mView)
                StartNewScribe();
            // The first point is only recorded, and later points add an edge from the previous one
            // to the single part: clicks A, B, C on one face give one scribe with edges A to B and
            // B to C.
            if (mLastPoint.HasValue)
            {
                Vector2 lastLocal;
                ProfileView lastView;
                pieceView.ConvertGlobalPointToProfilePoint(mLastPoint.Value, out lastLocal, out lastView);
                // Recorded before the scribe is built, so the right notification follows once the
                // edge exists.
                bool created = mScribe == null;
                if (created)
                {
                    mScribe = new Scribe(Scribe.GroupType.Default, pieceView, view.FaceType, null);
                    mScribe.Parts.Add(new ScribePart(mScribe));
                    pieceView.Scribes.Add(mScribe);
                }
                mScribe.Parts[0].Contour.AddEdge(new ContourEdge(lastLocal, local));
                if (created)
                    mParentControl.OnScribeCreated();
                else
                    mParentControl.OnScribePointAdded();
            }
            mView = view;
            mLastPoint = point;
        }

        public override void Draw(Graphics graphics)
        {
            base.Draw(graphics);
            if (mLastPoint.HasValue)
                DrawLine(graphics, mLastPoint.Value, mSnapPoint, Palette.Scribe);
        }
    }

    /// <summary>
    /// Scribes a shape on a dragged rectangle: its outline, its four corners, one corner or two
    /// opposite corners (corner marks a fifth of the rectangle's smaller side long).
    /// </summary>
    public class ScribeShapeTool : SnappingTool
    {
        private Vector2? mStart;

        public ScribeShapeTool(ScribeShape shape)
        {
            Shape = shape;
        }

        public ScribeShape Shape { get; private set; }

        protected override Vector2? OriginalPosition
        {
            get { return mStart; }
        }

        public override bool HaveLastPoint()
        {
            return mStart.HasValue;
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            // Reference clicks are consumed as in ScribeLineTool; otherwise the first click sets a
            // corner and the second creates the shape.
            if (e.Button != MouseButtons.Left || mParentControl.PieceView == null || SetReferencePoint(mSnapPoint))
                return;
            if (!mStart.HasValue)
            {
                mStart = mSnapPoint;
                return;
            }
            Create(mStart.Value, mSnapPoint);
            mStart = null;
        }

        private void Create(Vector2 a, Vector2 b)
        {
            PieceView pieceView = mParentControl.PieceView;
            Vector2 p, q;
            ProfileView view, other;
            pieceView.ConvertGlobalPointToProfilePoint(a, out p, out view);
            pieceView.ConvertGlobalPointToProfilePoint(b, out q, out other);
            // Both corners must land on the same face, otherwise nothing is created.
            if (view == null || other != view)
                return;
            Vector2 min = new Vector2(Math.Min(p.X, q.X), Math.Min(p.Y, q.Y)), max = new Vector2(Math.Max(p.X, q.X), Math.Max(p.Y, q.Y));
            // Corners are listed going round from the minimum: bottom-left, bottom-right,
            // top-right, top-left in local coordinates.
            Vector2[] c = { min, new Vector2(max.X, min.Y), max, new Vector2(min.X, max.Y) };
            // Corner marks are a fifth of the shorter side: a 50 by 20 rectangle gives marks 4
            // long.
            double tick = Math.Min(max.X - min.X, max.Y - min.Y) * 0.2;
            Scribe scribe = new Scribe(Scribe.GroupType.Default, pieceView, view.FaceType, null);
            // Each part is an open polyline of consecutive points; the rectangle outline closes by
            // repeating the first corner.
            Action<Vector2[]> part = points =>
            {
                ScribePart scribePart = new ScribePart(scribe);
                for (int i = 0; i + 1 < points.Length; i++)
                    scribePart.Contour.AddEdge(new ContourEdge(points[i], points[i + 1]));
                scribe.Parts.Add(scribePart);
            };
            Func<int, Vector2[]> corner = i =>
            {
                // Corner i goes a mark's length toward the previous corner, through the corner,
                // then a mark's length toward the next, with both directions normalised.
                Vector2 prev = c[(i + 3) % 4] - c[i], next = c[(i + 1) % 4] - c[i];
                return new[] { c[i] + prev.GetNormalizedCopy() * tick, c[i], c[i] + next.GetNormalizedCopy() * tick };
            };
            switch (Shape)
            {
                case ScribeShape.Rectangle: part(new[] { c[0], c[1], c[2], c[3], c[0] }); break;
                case ScribeShape.FourCorners: for (int i = 0; i < 4; i++) part(corner(i)); break;
                case ScribeShape.SingleCorner: part(corner(0)); break;
                // Corners 0 and 2 are opposite each other in the ordered list.
                case ScribeShape.DiagonalCorners: part(corner(0)); part(corner(2)); break;
            }
            pieceView.Scribes.Add(scribe);
            mParentControl.OnScribeCreated();
        }

        public override void Draw(Graphics graphics)
        {
            base.Draw(graphics);
            if (!mStart.HasValue)
                return;
            graphics.ResetTransform();
            // The preview rectangle is drawn in client pixels between the first corner and the
            // current snapped point.
            Point a = mParentControl.DrawingPointToClient(mStart.Value), b = mParentControl.DrawingPointToClient(mSnapPoint);
            using (Pen pen = new Pen(Palette.Scribe))
                graphics.DrawRectangle(pen, Rectangle.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y)));
        }
    }
}

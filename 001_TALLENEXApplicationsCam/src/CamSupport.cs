using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Shared.Geometry;
using TALLENEX.StruCam;

namespace TALLENEX.Applications.Cam
{
    /// <summary>The features an event is about.</summary>
    public class FeatureEventArgs : EventArgs
    {
        public FeatureEventArgs(List<ISelectable> features)
        {
            Features = features;
        }

        public List<ISelectable> Features { get; private set; }
    }

    /// <summary>
    /// A question to the snaps manager: where the mouse is and, for perpendicular and axis
    /// snaps, where the operation started. The manager fills in the snapped position, its type
    /// and the reference points that explain it (all in drawing coordinates).
    /// </summary>
    public class SnapQuery
    {
        public Vector2 MousePosition { get; set; }
        public Vector2? OriginalPosition { get; set; }
        public Vector2? SnapPosition { get; set; }
        public SnapType SnapType { get; set; }
        public Vector2? HorizontalReference { get; set; }
        public Vector2? VerticalReference { get; set; }
        public Vector2? PerpendicularReference { get; set; }
    }

    /// <summary>How a snapped point relates to its reference point.</summary>
    public enum ReferenceType
    {
        None,
        Horizontal,
        Vertical,
        Perpendicular
    }

    /// <summary>A candidate snap and the reference point it was found from.</summary>
    public class SnapPointReference
    {
        public Vector2 SnapPoint { get; set; }
        public Vector2 ReferencePoint { get; set; }
        public ReferenceType ReferenceType { get; set; }
    }

    /// <summary>
    /// An undo step: the piece as it would be written, which gives back the faces with their
    /// copes, the holes, scribes, bends and length.
    /// </summary>
    public class PieceState
    {
        private Piece mPiece;

        public static PieceState SavePieceState(PieceView pieceView)
        {
            return new PieceState { mPiece = pieceView.CreateStateSnapshot() };
        }

        public void RestorePieceState(PieceView pieceView)
        {
            pieceView.RestoreStateSnapshot(mPiece);
        }
    }

    /// <summary>Codes of FENICE machine macros.</summary>
    public static class FeniceUtil
    {
        /// <summary>
        /// The side letter of a macro name: I (initial) for the left end, F (final) for the right
        /// end, T and B for the top and bottom edges.
        /// </summary>
        public static string GetMacroSideCode(CopeSide side)
        {
            switch (side)
            {
                case CopeSide.Left: return "I";
                case CopeSide.Right: return "F";
                case CopeSide.Top: return "T";
                default: return "B";
            }
        }
    }

    /// <summary>The CAM file format.</summary>
    public static class UltimateFileHandler
    {
        /// <summary>
        /// File versions, ten times the version written in the header (V27 is "2.7"); from V30
        /// holes carry their reference in a column of its own and web holes may be given from
        /// the web's middle.
        /// </summary>
        public enum FileVersion : short
        {
            V27 = 27,
            V30WebCanMiddlePoint = 30
        }
    }

    /// <summary>Shows a hole property for blind holes.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class BlindHoleAttribute : HoleTypeVisibilityAttribute { public BlindHoleAttribute(bool visible) : base(HoleType.BlindHole, visible) { } }

    /// <summary>Shows a hole property for countersunk holes.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CountersunkHoleAttribute : HoleTypeVisibilityAttribute { public CountersunkHoleAttribute(bool visible) : base(HoleType.CounterSunk, visible) { } }

    /// <summary>Shows a hole property for round slots.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SlotRoundAttribute : HoleTypeVisibilityAttribute { public SlotRoundAttribute(bool visible) : base(HoleType.Slot, visible) { } }

    /// <summary>Shows a hole property for square slots.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SlotSquareAttribute : HoleTypeVisibilityAttribute { public SlotSquareAttribute(bool visible) : base(HoleType.SquareSlot, visible) { } }

    /// <summary>Shows a hole property for round holes.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class StandardRoundHoleAttribute : HoleTypeVisibilityAttribute { public StandardRoundHoleAttribute(bool visible) : base(HoleType.Regular, visible) { } }

    /// <summary>Shows a hole property for square holes.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class StandardSquareHoleAttribute : HoleTypeVisibilityAttribute { public StandardSquareHoleAttribute(bool visible) : base(HoleType.Square, visible) { } }

    /// <summary>
    /// Marks a hole property as shown (or not) in the property grid for one kind of hole; a
    /// property with no such marks is shown for every kind.
    /// </summary>
    public abstract class HoleTypeVisibilityAttribute : Attribute
    {
        protected HoleTypeVisibilityAttribute(HoleType holeType, bool visible)
        {
            HoleType = holeType;
            Visible = visible;
        }

        public HoleType HoleType { get; private set; }
        public bool Visible { get; private set; }
    }

    /// <summary>
    /// Chops or extends the piece at its ends: a click near an end sets the origin there, and
    /// dragging along the piece sets how much is added (outwards) or taken off (inwards). The
    /// chop/extend panel shows and edits the values, and Apply changes the piece.
    /// </summary>
    public class ChopExtendTool : UserTool
    {
        private bool? mDraggingLeft;
        private double mDragStart;

        public double LeftOrigin { get; set; }
        public double LeftDistance { get; set; }
        public double RightOrigin { get; set; }
        public double RightDistance { get; set; }
        public bool ShiftLeftFeatures { get; set; } = true;
        public bool ShiftRightFeatures { get; set; } = true;

        /// <summary>
        /// Where a position ends up. Material is added (distance above 0) or taken off (below 0)
        /// at each origin: at the left origin from the origin inwards, at the right origin from
        /// the origin back towards the left. Positions past an origin move by its distance when
        /// that side's features shift. A position in taken-off material is chopped: it is moved
        /// to the cut when clampChopped is set, else left where it was.
        /// </summary>
        public static void ChopExtendPosition(double value, out double newValue, out bool chopped, double leftOrigin, double leftDistance, bool shiftLeftFeatures,
            double rightOrigin, double rightDistance, bool shiftRightFeatures, bool clampChopped)
        {
            chopped = false;
            double shift = 0;
            double at = value;

            if (leftDistance < 0 && value > leftOrigin && value < leftOrigin - leftDistance)
            {
                chopped = true;
                at = leftOrigin - leftDistance;
            }
            if (shiftLeftFeatures && at > leftOrigin)
                shift += leftDistance;

            if (rightDistance < 0 && value >= rightOrigin + rightDistance && value < rightOrigin)
            {
                chopped = true;
                at = rightOrigin;
            }
            if (shiftRightFeatures && at >= rightOrigin)
                shift += rightDistance;

            newValue = chopped && !clampChopped ? value : at + shift;
        }

        public override void OnToolActivate()
        {
            base.OnToolActivate();
            RightOrigin = mParentControl.PieceView != null ? mParentControl.PieceView.PieceLength : 0;
            mParentControl.ShowChopExtendControl();
        }

        public override void OnToolDeactivate()
        {
            mParentControl.CloseChopExtendControl();
            base.OnToolDeactivate();
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || mParentControl.PieceView == null)
                return;
            double x = mParentControl.PointToDrawing(e.Location).X;
            mDraggingLeft = x < mParentControl.PieceView.PieceLength / 2;
            mDragStart = x;
            if (mDraggingLeft.Value)
                LeftOrigin = Math.Max(0, x);
            else
                RightOrigin = Math.Min(mParentControl.PieceView.PieceLength, x);
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (!mDraggingLeft.HasValue)
                return;
            double moved = mParentControl.PointToDrawing(e.Location).X - mDragStart;
            if (mDraggingLeft.Value)
                LeftDistance = -moved;
            else
                RightDistance = moved;
            mParentControl.ChopExtendControl?.FetchValuesFromTool();
            mParentControl.Invalidate();
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            mDraggingLeft = null;
        }

        /// <summary>Changes the piece by the tool's values, then starts again from nothing.</summary>
        public void Apply()
        {
            PieceView pieceView = mParentControl.PieceView;
            if (pieceView == null || (LeftDistance == 0 && RightDistance == 0))
                return;
            pieceView.ChopExtendPiece(LeftOrigin, LeftDistance, ShiftLeftFeatures, RightOrigin, RightDistance, ShiftRightFeatures, ChopExtendDirection.X);
            LeftDistance = RightDistance = LeftOrigin = 0;
            RightOrigin = pieceView.PieceLength;
            mParentControl.OnAllFeaturesMoved();
            mParentControl.ChopExtendControl?.FetchValuesFromTool();
        }

        public override void Draw(Graphics graphics)
        {
            if (mParentControl.PieceView == null)
                return;
            graphics.ResetTransform();
            RectangleF bounds = mParentControl.PieceView.DrawingBounds;
            using (Pen pen = new Pen(Color.DarkOrange, 2) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
            {
                foreach (double x in new[] { LeftOrigin - LeftDistance, RightOrigin + RightDistance })
                {
                    Point top = mParentControl.DrawingPointToClient(new PointF((float)x, bounds.Top));
                    Point bottom = mParentControl.DrawingPointToClient(new PointF((float)x, bounds.Bottom));
                    graphics.DrawLine(pen, top, bottom);
                }
            }
        }
    }

    /// <summary>
    /// Edits copes: a click picks a cope side, whose pattern and variables the cope panel then
    /// shows for editing. Holes, scribes and measurements are hidden meanwhile.
    /// </summary>
    public class CopeEditTool : UserTool
    {
        public override void OnToolActivate()
        {
            base.OnToolActivate();
            mParentControl.ShowCopeEditControl();
        }

        public override void OnToolDeactivate()
        {
            mParentControl.CloseCopeEditControl();
            base.OnToolDeactivate();
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || mParentControl.PieceView == null)
                return;
            mParentControl.Pick(new Rectangle(e.X - 3, e.Y - 3, 7, 7), View2DControl.PickType.Point, SelectionModifier.New);
            mParentControl.CopeEditControl?.UpdateSelectedObject(true);
        }
    }
}

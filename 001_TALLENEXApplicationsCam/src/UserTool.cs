using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// How the next point of a tool is given: by a click (None), or by a typed offset from a
    /// reference point. RelativeLast takes the tool's last point as reference; RelativeSnap and
    /// RelativeLint take the next snapped click (a line intersection snap for RelativeLint).
    /// </summary>
    public enum CoordInputMode
    {
        None,
        RelativeLast,
        RelativeSnap,
        RelativeLint
    }

    /// <summary>
    /// A mouse tool of the 2D CAM view. The view passes its mouse and key events to the active
    /// tool and lets it draw over the piece. The base keeps the reference point and the text box
    /// in which a relative offset "dx, dy" is typed.
    /// </summary>
    public abstract class UserTool
    {
        /// <summary>The view the tool works in; set when the tool is selected.</summary>
        protected CamControl mParentControl;

        /// <summary>The typed-offset box, created on the parent view when the tool is activated.</summary>
        protected TextBox mCoordsEditor;

        /// <summary>The point typed offsets are measured from; null until one is set.</summary>
        protected Vector2? mReferencePoint;

        protected CoordInputMode mCoordInputMode = CoordInputMode.None;

        /// <summary>
        /// Setting the parent deactivates the tool on its old view and activates it on the new one.
        /// </summary>
        public CamControl ParentControl
        {
            get { return mParentControl; }
            set
            {
                if (mParentControl == value)
                {
                    return;
                }

                if (mParentControl != null)
                {
                    OnToolDeactivate();
                }

                mParentControl = value;

                if (mParentControl != null)
                {
                    OnToolActivate();
                }
            }
        }

        public CoordInputMode CoordInputMode
        {
            get { return mCoordInputMode; }
        }

        public virtual void OnMouseDown(MouseEventArgs e)
        {
        }

        public virtual void OnMouseMove(MouseEventArgs e)
        {
        }

        public virtual void OnMouseUp(MouseEventArgs e)
        {
        }

        public virtual void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape && mCoordInputMode != CoordInputMode.None)
            {
                SetCoordInputMode(CoordInputMode.None);
            }
        }

        /// <summary>Draws the tool's feedback over the piece, in client coordinates.</summary>
        public virtual void Draw(Graphics graphics)
        {
        }

        /// <summary>Creates the hidden offset box on the parent view.</summary>
        public virtual void OnToolActivate()
        {
            if (mCoordsEditor == null && mParentControl != null)
            {
                mCoordsEditor = new TextBox { Visible = false, Width = 120 };
                mParentControl.Controls.Add(mCoordsEditor);
            }
        }

        /// <summary>Removes the offset box and drops the reference point.</summary>
        public virtual void OnToolDeactivate()
        {
            if (mCoordsEditor != null)
            {
                mCoordsEditor.Parent?.Controls.Remove(mCoordsEditor);
                mCoordsEditor.Dispose();
                mCoordsEditor = null;
            }

            mReferencePoint = null;
            mCoordInputMode = CoordInputMode.None;
        }

        /// <summary>True when the tool has a last point that RelativeLast can start from.</summary>
        public virtual bool HaveLastPoint()
        {
            return false;
        }

        /// <summary>
        /// None hides the offset box and drops the reference point; the other modes wait for a
        /// reference point (RelativeLast is given one by the tool).
        /// </summary>
        public virtual void SetCoordInputMode(CoordInputMode mode)
        {
            mCoordInputMode = mode;
            mReferencePoint = null;

            if (mCoordsEditor != null)
            {
                mCoordsEditor.Visible = false;
                mCoordsEditor.Text = string.Empty;
            }

            mParentControl?.Invalidate();
        }

        /// <summary>
        /// While a relative mode waits for its reference, takes the point as reference, shows the
        /// offset box and returns true (the click is used up). Otherwise returns false.
        /// </summary>
        protected bool SetReferencePoint(Vector2 point)
        {
            if (mCoordInputMode == CoordInputMode.None || mReferencePoint.HasValue)
            {
                return false;
            }

            mReferencePoint = point;
            if (mCoordsEditor != null && mParentControl != null)
            {
                mCoordsEditor.Text = "0" + ListSeparator + " 0";
                mCoordsEditor.Location = mParentControl.DrawingPointToClient(new PointF((float)point.X, (float)point.Y));
                mCoordsEditor.Visible = true;
                mCoordsEditor.BringToFront();
                mCoordsEditor.Focus();
                mCoordsEditor.SelectAll();
            }

            mParentControl?.Invalidate();
            return true;
        }

        /// <summary>
        /// Reads the typed offset "dx, dy" (the list separator of the current culture, or spaces,
        /// between the numbers). False when there is no reference point or the text is not two
        /// numbers.
        /// </summary>
        protected bool AcceptTextEdit(out Vector2 offset)
        {
            offset = Vector2.Zero;
            if (!mReferencePoint.HasValue || mCoordsEditor == null)
            {
                return false;
            }

            string[] parts = mCoordsEditor.Text.Split(new[] { ListSeparator, " ", ";" }, StringSplitOptions.RemoveEmptyEntries);
            double x, y;
            if (parts.Length != 2
                || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.CurrentCulture, out x)
                || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.CurrentCulture, out y))
            {
                return false;
            }

            offset = new Vector2(x, y);
            return true;
        }

        /// <summary>
        /// Shows the offset of the point from the reference in the box, beside the point, unless
        /// the box has the focus (the user is typing).
        /// </summary>
        protected void UpdateEditorControl(Vector2 point)
        {
            if (mCoordsEditor == null || !mReferencePoint.HasValue || mParentControl == null)
            {
                return;
            }

            Point client = mParentControl.DrawingPointToClient(new PointF((float)point.X, (float)point.Y));
            mCoordsEditor.Location = new Point(client.X + 12, client.Y + 12);
            if (!mCoordsEditor.Focused)
            {
                Vector2 offset = point - mReferencePoint.Value;
                mCoordsEditor.Text = offset.X.ToString("0.##", CultureInfo.CurrentCulture) + ListSeparator + " " + offset.Y.ToString("0.##", CultureInfo.CurrentCulture);
            }
        }

        /// <summary>A dashed line from the reference point to the point, when there is a reference.</summary>
        protected void DrawReferenceLine(Graphics graphics, Vector2 point)
        {
            if (!mReferencePoint.HasValue || mParentControl == null)
            {
                return;
            }

            using (Pen pen = new Pen(Color.DarkOrange) { DashStyle = DashStyle.Dash })
            {
                Vector2 reference = mReferencePoint.Value;
                graphics.DrawLine(pen, mParentControl.DrawingPointToClient(new PointF((float)reference.X, (float)reference.Y)), mParentControl.DrawingPointToClient(new PointF((float)point.X, (float)point.Y)));
            }
        }

        private static string ListSeparator
        {
            get { return CultureInfo.CurrentCulture.TextInfo.ListSeparator; }
        }
    }
}

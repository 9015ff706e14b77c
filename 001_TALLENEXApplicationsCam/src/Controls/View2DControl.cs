using System;
using System.Drawing;
using System.Windows.Forms;

namespace TALLENEX.Applications.Cam.Controls
{
    /// <summary>How a click or a dragged rectangle picks features.</summary>
    public enum SelectionModifier
    {
        /// <summary>The picked features replace the selection.</summary>
        New,

        /// <summary>The picked features change between selected and not selected.</summary>
        Toggle
    }

    public class UserToolChangedEventArgs : EventArgs
    {
        public UserToolChangedEventArgs(UserTool oldUserTool, UserTool newUserTool)
        {
            OldUserTool = oldUserTool;
            NewUserTool = newUserTool;
        }

        public UserTool OldUserTool { get; }

        public UserTool NewUserTool { get; }
    }

    /// <summary>
    /// A 2D drawing view with pan and zoom. A drawing point d shows at client point
    /// (d - ViewOffset) * ViewScale. Mouse and key events go to the active user tool.
    /// </summary>
    public class View2DControl : UserControl
    {
        /// <summary>
        /// How a pick treats a feature: Point takes the nearest feature at a click, Window takes
        /// features wholly inside the rectangle, Cross those crossing or inside it, Rectangle
        /// those whose bounds meet it, AccurateShape those whose outline meets it.
        /// </summary>
        public enum PickType
        {
            Point,
            Window,
            Cross,
            Rectangle,
            AccurateShape
        }

        protected UserTool mActiveUserTool;
        protected UserTool mPrevUserTool;

        private PointF mViewOffset = PointF.Empty;
        private float mViewScale = 1F;

        public View2DControl()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
        }

        public event EventHandler<UserToolChangedEventArgs> UserToolChanged;

        /// <summary>The drawing point shown at the client origin.</summary>
        public PointF ViewOffset
        {
            get { return mViewOffset; }
            set { mViewOffset = value; }
        }

        /// <summary>Client pixels per drawing unit.</summary>
        public float ViewScale
        {
            get { return mViewScale; }
            set { mViewScale = value > 0 ? value : mViewScale; }
        }

        public virtual Point DrawingPointToClient(PointF point)
        {
            return new Point((int)Math.Round((point.X - mViewOffset.X) * mViewScale), (int)Math.Round((point.Y - mViewOffset.Y) * mViewScale));
        }

        public virtual PointF PointToDrawing(Point point)
        {
            return new PointF(point.X / mViewScale + mViewOffset.X, point.Y / mViewScale + mViewOffset.Y);
        }

        /// <summary>Converts client points to drawing points in place.</summary>
        public virtual void PointsToDrawing(PointF[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = new PointF(points[i].X / mViewScale + mViewOffset.X, points[i].Y / mViewScale + mViewOffset.Y);
            }
        }

        /// <summary>
        /// Fits the drawing rectangle to the client area with a 5% margin, centred. An empty
        /// rectangle or client area leaves the view as it is.
        /// </summary>
        public void FitView(RectangleF bounds)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0 || ClientSize.Width <= 0 || ClientSize.Height <= 0)
            {
                return;
            }

            float scale = Math.Min(ClientSize.Width / bounds.Width, ClientSize.Height / bounds.Height) * 0.95F;
            mViewScale = scale;
            mViewOffset = new PointF(bounds.X + bounds.Width / 2 - ClientSize.Width / 2F / scale, bounds.Y + bounds.Height / 2 - ClientSize.Height / 2F / scale);
            Invalidate();
        }

        /// <summary>Zooms by the factor about a client point, which stays where it is.</summary>
        public void ZoomAt(Point client, float factor)
        {
            PointF before = PointToDrawingUnshrunk(client);
            mViewScale *= factor;
            mViewOffset = new PointF(before.X - client.X / mViewScale, before.Y - client.Y / mViewScale);
            Invalidate();
        }

        /// <summary>Moves the view by a client offset.</summary>
        public void PanBy(Size clientOffset)
        {
            mViewOffset = new PointF(mViewOffset.X - clientOffset.Width / mViewScale, mViewOffset.Y - clientOffset.Height / mViewScale);
            Invalidate();
        }

        /// <summary>Picks features in a client rectangle; the view decides what is picked.</summary>
        protected virtual void OnPick(Rectangle rect, PickType pickType, SelectionModifier selectionModifier)
        {
        }

        /// <summary>Lets tools pick features.</summary>
        internal void Pick(Rectangle rect, PickType pickType, SelectionModifier selectionModifier)
        {
            OnPick(rect, pickType, selectionModifier);
        }

        protected virtual void OnUserToolChanged(UserTool prevUserTool, UserTool newUserTool)
        {
            UserToolChanged?.Invoke(this, new UserToolChangedEventArgs(prevUserTool, newUserTool));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            mActiveUserTool?.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            mActiveUserTool?.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            mActiveUserTool?.OnMouseUp(e);
        }

        /// <summary>The wheel zooms about the cursor, in steps of a fifth.</summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            ZoomAt(e.Location, e.Delta > 0 ? 1.2F : 1 / 1.2F);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            mActiveUserTool?.OnKeyDown(e);
        }

        /// <summary>
        /// Goes back to the tool saved when a one-shot tool was selected; false when none was
        /// saved.
        /// </summary>
        protected internal bool RestorePreviousTool()
        {
            if (mPrevUserTool == null)
            {
                return false;
            }

            UserTool old = mActiveUserTool;
            mActiveUserTool = mPrevUserTool;
            mPrevUserTool = null;
            mActiveUserTool.ParentControl = this as CamControl;
            OnUserToolChanged(old, mActiveUserTool);
            Invalidate();
            return true;
        }

        /// <summary>Ends a one-shot tool: back to the saved tool, or to selection.</summary>
        internal void RestoreTool()
        {
            if (!RestorePreviousTool() && this is CamControl camControl)
            {
                camControl.SelectUserTool(new Forms.SelectionTool());
            }
        }

        /// <summary>The drawing point at a client point, without the piece's shortened sections.</summary>
        internal PointF PointToDrawingUnshrunk(Point point)
        {
            return new PointF(point.X / mViewScale + mViewOffset.X, point.Y / mViewScale + mViewOffset.Y);
        }
    }
}

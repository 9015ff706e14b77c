using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Shared.Graphics3D
{
    public delegate View3DControl.DrawResult DrawEventHandler(View3DControl view3DControl);
    public delegate View3DControl.IdleResult IdleEventHandler(View3DControl view3DControl);
    public delegate void PickDrawEventHandler();
    public delegate void PickResultEventHandler(PickResultEventArgs eventArgs);

    /// <summary>
    /// The names hit by a pick, as a tree: each child is keyed by the name pushed under its
    /// parent, and MinDepth is the nearest hit at or below the node.
    /// </summary>
    public class PickResult
    {
        public PickResult()
        {
            Children = new Dictionary<int, PickResult>();
            MinDepth = double.MaxValue;
        }

        public Dictionary<int, PickResult> Children { get; private set; }

        public double MinDepth { get; internal set; }

        /// <summary>
        /// The name of the nearest child, or -1 with none.
        /// </summary>
        public int GetMinDepthChild()
        {
            return Children.Count == 0 ? -1 : Children.OrderBy(c => c.Value.MinDepth).First().Key;
        }

        internal void Add(uint[] names, double depth)
        {
            PickResult node = this;
            node.MinDepth = Math.Min(node.MinDepth, depth);
            foreach (uint name in names)
            {
                PickResult child;
                if (!node.Children.TryGetValue((int)name, out child))
                    node.Children[(int)name] = child = new PickResult();
                child.MinDepth = Math.Min(child.MinDepth, depth);
                node = child;
            }
        }
    }

    public class PickResultEventArgs : EventArgs
    {
        public PickResultEventArgs(PickResult pickResult, View3DControl.PickType pickType)
        {
            PickResult = pickResult;
            PickType = pickType;
        }

        public PickResult PickResult { get; private set; }
        public View3DControl.PickType PickType { get; private set; }

        /// <summary>
        /// The world point picked, when a handler works it out.
        /// </summary>
        public Vector3? PickLocation { get; set; }
    }

    /// <summary>
    /// A tool driving a 3D view with the mouse.
    /// </summary>
    public abstract class View3DTool
    {
        protected View3DTool(View3DControl view)
        {
            View = view;
        }

        public View3DControl View { get; private set; }

        public virtual void MouseDown(MouseEventArgs e) { View.Camera.StartDrag(e.Location); }
        public virtual void MouseMove(MouseEventArgs e) { }
        public virtual void MouseUp(MouseEventArgs e) { }
        public virtual void Paint(Graphics graphics) { }

        /// <summary>
        /// Stops what the tool is in the middle of; false when it was doing nothing.
        /// </summary>
        public virtual bool Cancel() { return false; }
    }

    /// <summary>
    /// Left drag turns the view.
    /// </summary>
    public class RotateTool : View3DTool
    {
        public RotateTool(View3DControl view) : base(view) { }

        public override void MouseMove(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            View.Camera.Rotate(e.Location, View.ClientRectangle);
            View.Invalidate();
        }
    }

    /// <summary>
    /// Left drag moves the view.
    /// </summary>
    public class PanTool : View3DTool
    {
        public PanTool(View3DControl view) : base(view) { }

        public override void MouseMove(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            View.Camera.Pan(e.Location, View.ClientRectangle);
            View.Invalidate();
        }
    }

    /// <summary>
    /// Left drag up zooms in, down zooms out.
    /// </summary>
    public class ZoomTool : View3DTool
    {
        public ZoomTool(View3DControl view) : base(view) { }

        public override void MouseMove(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            View.Camera.Zoom(e.Y, View.ClientRectangle.Height);
            View.Invalidate();
        }
    }

    /// <summary>
    /// Leaves the left button to the view's owner; the mouse does not move the camera.
    /// </summary>
    public class SelectionTool : View3DTool
    {
        public SelectionTool(View3DControl view) : base(view) { }
    }

    /// <summary>
    /// A rectangle dragged with the left button is zoomed to fill the view.
    /// </summary>
    public class WindowInTool : View3DTool
    {
        private Point? mStart;
        private Point mEnd;

        public WindowInTool(View3DControl view) : base(view) { }

        public override void MouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) mStart = mEnd = e.Location;
        }

        public override void MouseMove(MouseEventArgs e)
        {
            if (mStart == null) return;
            mEnd = e.Location;
            View.Invalidate();
        }

        public override void MouseUp(MouseEventArgs e)
        {
            if (mStart == null) return;
            View.Camera.ZoomToWindow(Window);
            mStart = null;
            View.Invalidate();
        }

        public override bool Cancel()
        {
            bool active = mStart != null;
            mStart = null;
            View.Invalidate();
            return active;
        }

        public override void Paint(Graphics graphics)
        {
            if (mStart == null) return;
            using (Pen pen = new Pen(Color.White) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
                graphics.DrawRectangle(pen, Window);
        }

        private Rectangle Window
        {
            get { return Rectangle.FromLTRB(Math.Min(mStart.Value.X, mEnd.X), Math.Min(mStart.Value.Y, mEnd.Y), Math.Max(mStart.Value.X, mEnd.X), Math.Max(mStart.Value.Y, mEnd.Y)); }
        }
    }

    /// <summary>
    /// A view of a 3D model. The owner draws the model in DrawEvent through Render.Impl; the view
    /// paints it with its camera, drives the camera with the current tool (the wheel always
    /// zooms) and picks what lies under a screen point.
    /// </summary>
    public class View3DControl : UserControl
    {
        public enum DrawResult { Failed, Completed }
        public enum IdleResult { Completed, CompletedAcceptingDrawImmediately }
        public enum PickType { AccurateShape, Custom }

        private readonly Stack<View3DTool> mPreviousTools = new Stack<View3DTool>();
        private bool mCameraInitialised;

        public View3DControl(RenderAPI renderApi, bool shareContext)
        {
            RenderApi = renderApi;
            Camera = new Camera();
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Turns on drawing aids for developers.
        /// </summary>
        public static bool DeveloperMode { get; set; }

        public RenderAPI RenderApi { get; private set; }
        public Camera Camera { get; private set; }
        public View3DTool CurrentUserTool { get; private set; }
        public bool DrawFullDetailAfterDelay { get; set; }
        public bool DrawLogo { get; set; }
        public bool MouseHoverEnabled { get; set; }
        public int MouseHoverTime { get; set; }
        public AxisPosition ViewCubePosition { get; set; }

        public event DrawEventHandler DrawEvent;
        public event IdleEventHandler IdleEvent;
        public event PickDrawEventHandler PickDrawEvent;
        public event PickResultEventHandler PickResultEvent;

        /// <summary>
        /// Makes the tool current; the tool it replaces can be got back with RestorePreviousTool.
        /// </summary>
        public void SelectUserTool(View3DTool tool)
        {
            if (CurrentUserTool != null)
                mPreviousTools.Push(CurrentUserTool);
            CurrentUserTool = tool;
            Invalidate();
        }

        /// <summary>
        /// Goes back to the tool before the current one; false when there is none.
        /// </summary>
        public bool RestorePreviousTool()
        {
            if (mPreviousTools.Count == 0)
                return false;
            CurrentUserTool = mPreviousTools.Pop();
            Invalidate();
            return true;
        }

        public bool CancelToolAction()
        {
            return CurrentUserTool != null && CurrentUserTool.Cancel();
        }

        /// <summary>
        /// Looks at the box from the default direction, filling the view.
        /// </summary>
        public void InitializeCamera(Box box)
        {
            Camera.Viewport = ClientSize.Width > 0 ? ClientSize : new Size(1, 1);
            Camera.Yaw = -Math.PI / 6;
            Camera.Pitch = Math.PI / 6;
            Camera.FitBox(box, false);
            mCameraInitialised = true;
        }

        /// <summary>
        /// The nearest model point under the window point (Y counted from the bottom), drawn by
        /// PickDrawEvent; PickResultEvent handlers may set it. Null when nothing is there.
        /// </summary>
        public Vector3? Pick(Vector2 windowPoint, PickType pickType)
        {
            PickResult result = RunPick(windowPoint, new Vector2(1, 1), () => { if (PickDrawEvent != null) PickDrawEvent(); });
            if (result.Children.Count == 0)
                return null;
            PickResultEventArgs args = new PickResultEventArgs(result, pickType);
            args.PickLocation = Camera.GetWorldPickPosition(result.MinDepth);
            if (PickResultEvent != null)
                PickResultEvent(args);
            return args.PickLocation;
        }

        /// <summary>
        /// Picks with the caller's drawing in a window of the given size about the point (Y
        /// counted from the bottom) and hands the hits to the result handler.
        /// </summary>
        public void CustomPick(Vector2 windowPoint, Vector2 size, PickDrawEventHandler draw, PickResultEventHandler result)
        {
            PickResult pick = RunPick(windowPoint, size, () => draw());
            result(new PickResultEventArgs(pick, PickType.Custom));
        }

        private PickResult RunPick(Vector2 windowPoint, Vector2 size, Action draw)
        {
            Camera.Viewport = ClientSize;
            Point screen = new Point((int)windowPoint.X, ClientSize.Height - (int)windowPoint.Y);
            Camera.SetPickPoint(screen);
            Render.Impl.BeginFrame(Camera, true, new RectangleF(screen.X - (float)size.X / 2, screen.Y - (float)size.Y / 2, (float)size.X, (float)size.Y));
            PickResult result = new PickResult();
            try
            {
                draw();
                foreach (RenderImpl.Hit hit in Render.Impl.Hits)
                    result.Add(hit.Names, hit.Depth);
            }
            finally
            {
                Render.Impl.Hits.Clear();
            }
            return result;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Camera.Viewport = ClientSize.Width > 0 && ClientSize.Height > 0 ? ClientSize : new Size(1, 1);
            Render.Impl.BeginFrame(Camera, false, RectangleF.Empty);
            DrawResult result = DrawResult.Failed;
            if (DrawEvent != null)
            {
                try
                {
                    result = DrawEvent(this);
                }
                catch (Exception)
                {
                    result = DrawResult.Failed;
                }
            }
            if (result == DrawResult.Completed)
            {
                Render.Impl.EndFrame(e.Graphics);
                DrawViewCube(e.Graphics);
            }
            else
            {
                Render.Impl.BeginFrame(Camera, true, RectangleF.Empty);
                e.Graphics.Clear(BackColor);
            }
            if (CurrentUserTool != null)
                CurrentUserTool.Paint(e.Graphics);
            if (IdleEvent != null)
                IdleEvent(this);
        }

        /// <summary>
        /// A small cube showing how the view is turned, in the ViewCubePosition corner.
        /// </summary>
        private void DrawViewCube(Graphics g)
        {
            if (ViewCubePosition == AxisPosition.None)
                return;
            bool left = ViewCubePosition == AxisPosition.TopLeft || ViewCubePosition == AxisPosition.BottomLeft;
            bool top = ViewCubePosition == AxisPosition.TopLeft || ViewCubePosition == AxisPosition.TopRight;
            PointF centre = new PointF(left ? 45 : ClientSize.Width - 45, top ? 45 : ClientSize.Height - 45);
            Func<Vector3, PointF> project = v => new PointF(centre.X + (float)(v % Camera.Right) * 18, centre.Y - (float)(v % Camera.Up) * 18);
            int[][] faces = { new[] { 0, 1, 3, 2 }, new[] { 4, 5, 7, 6 }, new[] { 0, 1, 5, 4 }, new[] { 2, 3, 7, 6 }, new[] { 0, 2, 6, 4 }, new[] { 1, 3, 7, 5 } };
            Vector3[] corners = Enumerable.Range(0, 8).Select(i => new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)).ToArray();
            using (Brush brush = new SolidBrush(Color.FromArgb(200, 230, 230, 240)))
            using (Pen pen = new Pen(Color.DimGray))
            {
                foreach (int[] face in faces.OrderBy(f => f.Sum(i => corners[i] % Camera.Back)))
                {
                    PointF[] points = face.Select(i => project(corners[i])).ToArray();
                    g.FillPolygon(brush, points);
                    g.DrawPolygon(pen, points);
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            Camera.StartDrag(e.Location);
            if (CurrentUserTool != null)
                CurrentUserTool.MouseDown(e);
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (CurrentUserTool != null)
                CurrentUserTool.MouseMove(e);
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (CurrentUserTool != null)
                CurrentUserTool.MouseUp(e);
            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            Camera.Scale *= e.Delta > 0 ? 1.2 : 1 / 1.2;
            Invalidate();
            base.OnMouseWheel(e);
        }
    }
}

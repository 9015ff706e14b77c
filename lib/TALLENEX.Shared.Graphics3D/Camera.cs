using System;
using System.Drawing;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Shared.Graphics3D
{
    /// <summary>
    /// A parallel-projection camera orbiting a target point, Z up. Yaw turns it about Z (0 looks
    /// along +Y), Pitch raises it above the XY plane; Scale is pixels per model unit.
    /// </summary>
    public class Camera
    {
        private Point mLastPoint;
        private Point mPickPoint;

        public Vector3 Target { get; set; }
        public double Yaw { get; set; } = -Math.PI / 6;
        public double Pitch { get; set; } = Math.PI / 6;
        public double Scale { get; set; } = 1.0;
        public Size Viewport { get; internal set; } = new Size(1, 1);

        /// <summary>
        /// The unit vector from the target towards the eye.
        /// </summary>
        public Vector3 Back
        {
            get { return new Vector3(Math.Cos(Pitch) * Math.Sin(Yaw), -Math.Cos(Pitch) * Math.Cos(Yaw), Math.Sin(Pitch)); }
        }

        /// <summary>
        /// The direction the camera looks.
        /// </summary>
        public Vector3 Forward
        {
            get { return -Back; }
        }

        public Vector3 Right
        {
            get { return new Vector3(Math.Cos(Yaw), Math.Sin(Yaw), 0); }
        }

        public Vector3 Up
        {
            get { return Vector3.Cross(Back, Right); }
        }

        /// <summary>
        /// The screen point of a world point, and its depth: the distance behind the target's
        /// plane across the line of sight (smaller is nearer).
        /// </summary>
        public PointF Project(Vector3 world, out double depth)
        {
            Vector3 d = world - Target;
            depth = -(d % Back);
            return new PointF((float)(Viewport.Width * 0.5 + (d % Right) * Scale), (float)(Viewport.Height * 0.5 - (d % Up) * Scale));
        }

        /// <summary>
        /// The world point at the screen point and depth.
        /// </summary>
        public Vector3 Unproject(PointF screen, double depth)
        {
            double x = (screen.X - Viewport.Width * 0.5) / Scale, y = (Viewport.Height * 0.5 - screen.Y) / Scale;
            return Target + Right * x + Up * y - Back * depth;
        }

        /// <summary>
        /// Centres the box and scales it to fill most of the view.
        /// </summary>
        public void FitBox(Box box, bool keepOrientation)
        {
            if (box == null || box.MinPoint.X > box.MaxPoint.X)
                return;
            Target = box.Centre;
            double size = Math.Max((box.MaxPoint - box.MinPoint).Length, 1e-6);
            Scale = Math.Min(Viewport.Width, Viewport.Height) * 0.9 / size;
        }

        internal void StartDrag(Point point)
        {
            mLastPoint = point;
        }

        internal void SetPickPoint(Point point)
        {
            mPickPoint = point;
        }

        /// <summary>
        /// Moves the view with the mouse since the last call.
        /// </summary>
        public void Pan(Point point, Rectangle client)
        {
            Target = Target - Right * ((point.X - mLastPoint.X) / Scale) + Up * ((point.Y - mLastPoint.Y) / Scale);
            mLastPoint = point;
        }

        /// <summary>
        /// Zooms in as the mouse moves up: half the view height doubles the scale.
        /// </summary>
        public void Zoom(int y, int height)
        {
            Scale *= Math.Pow(2, (mLastPoint.Y - y) * 2.0 / Math.Max(1, height));
            mLastPoint = new Point(mLastPoint.X, y);
        }

        /// <summary>
        /// Turns the view with the mouse: across the view turns half a circle about Z, up and down
        /// tilts it.
        /// </summary>
        public void Rotate(Point point, Rectangle client)
        {
            Yaw -= (point.X - mLastPoint.X) * Math.PI / Math.Max(1, client.Width);
            Pitch = Math.Max(-Math.PI / 2, Math.Min(Math.PI / 2, Pitch + (point.Y - mLastPoint.Y) * Math.PI / Math.Max(1, client.Height)));
            mLastPoint = point;
        }

        /// <summary>
        /// Fits the view to the screen rectangle.
        /// </summary>
        public void ZoomToWindow(Rectangle window)
        {
            if (window.Width < 2 || window.Height < 2)
                return;
            double depth;
            Vector3 centre = Unproject(new PointF(window.X + window.Width * 0.5f, window.Y + window.Height * 0.5f), 0);
            Target = centre;
            Scale *= Math.Min(Viewport.Width / (double)window.Width, Viewport.Height / (double)window.Height);
        }

        /// <summary>
        /// The world point under the last pick at the given depth.
        /// </summary>
        public Vector3 GetWorldPickPosition(double depth)
        {
            return Unproject(mPickPoint, depth);
        }
    }
}

using System;
using System.Drawing;

namespace TALLENEX.Shared.Utility
{
    /// <summary>
    /// Helpers for drawing rectangles and shapes.
    /// </summary>
    public static class DrawingExtensions
    {
        /// <summary>
        /// The smallest rectangle holding the rectangle and the point.
        /// </summary>
        public static RectangleF Expand(this RectangleF rectangle, PointF point)
        {
            float left = Math.Min(rectangle.Left, point.X), top = Math.Min(rectangle.Top, point.Y);
            float right = Math.Max(rectangle.Right, point.X), bottom = Math.Max(rectangle.Bottom, point.Y);
            return RectangleF.FromLTRB(left, top, right, bottom);
        }

        public static PointF GetCentre(this RectangleF rectangle)
        {
            return new PointF(rectangle.Left + rectangle.Width / 2, rectangle.Top + rectangle.Height / 2);
        }

        /// <summary>
        /// Outlines a rectangle given in floating point.
        /// </summary>
        public static void DrawRectangle(this Graphics graphics, Pen pen, RectangleF rectangle)
        {
            graphics.DrawRectangle(pen, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        /// <summary>
        /// Fills the circle of the given diameter about the centre.
        /// </summary>
        public static void FillCircle(this Graphics graphics, Brush brush, PointF centre, double diameter)
        {
            float d = (float)diameter;
            graphics.FillEllipse(brush, centre.X - d / 2, centre.Y - d / 2, d, d);
        }

        /// <summary>
        /// Fills the square of the given side about the centre.
        /// </summary>
        public static void FillSquare(this Graphics graphics, Brush brush, PointF centre, double side)
        {
            float s = (float)side;
            graphics.FillRectangle(brush, centre.X - s / 2, centre.Y - s / 2, s, s);
        }
    }
}

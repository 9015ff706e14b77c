using System.Drawing;
using System.Drawing.Drawing2D;


namespace Bentley.UI.Controls.WinForms.GroupPanel
    {
    /// <summary>
    /// Utility methods that can used to paint standard icons to be used in GroupPanel headers.
    /// Useful when you create custom header indicator pickers.
    /// </summary>
    public static class CommonHeaderIndicatorIcons
        {
        /// <summary>
        /// Paints an icon indicator into the provided rectangle.
        /// </summary>
        /// <param name="rect">Rectangle bounding the area into which indicator may be painted. The indicator itself should be formed smaller than this area so as to avoid edging right up against the rectangle limits.</param>
        /// <param name="g">Graphics context in which to paint</param>
        /// <param name="drawOutline">Whether or not an outline should be drawn around the provided <paramref name="rect"/>.</param>
        /// <param name="indicatorStrokeColor">Color of the stroke of the indicator</param>
        /// <param name="indicatorShadowColor">Color of a shadow outline drawn around the indicator</param>
        /// <param name="indicatorOutlineColor">Color of the outline drawn if <paramref name="drawOutline"/> is true.</param>
        public static void PaintIconIndicator (Rectangle rect, Graphics g,
            bool drawOutline, Color indicatorStrokeColor, Color indicatorShadowColor, Color indicatorOutlineColor)
            {
            // Four cells in a 2x2 grid with a 2-pixel margin and a 2-pixel gap. For a 16x16 rect
            // each cell is (16 - 6) / 2 = 5, at offsets 2 and 9. Below 7 pixels the cell size
            // becomes zero or negative.
            Size sq = new Size (((rect.Width - 6) / 2), ((rect.Height - 6) / 2));
            using (Brush sb = new SolidBrush (indicatorStrokeColor))
                {
                g.FillRectangle (sb, rect.X + 2, rect.Y + 2, sq.Width, sq.Height);
                g.FillRectangle (sb, rect.X + 4 + sq.Width, rect.Y + 2, sq.Width, sq.Height);
                g.FillRectangle (sb, rect.X + 2, rect.Y + 4 + sq.Height, sq.Width, sq.Height);
                g.FillRectangle (sb, rect.X + 4 + sq.Width, rect.Y + 4 + sq.Height, sq.Width, sq.Height);
                }

            // The shadow is drawn after the fill so it outlines each cell. DrawRectangle covers
            // width + 1 pixels, one more than the fill.
            using (Pen sp = new Pen (indicatorShadowColor))
                {
                g.DrawRectangle (sp, rect.X + 2, rect.Y + 2, sq.Width, sq.Height);
                g.DrawRectangle (sp, rect.X + 4 + sq.Width, rect.Y + 2, sq.Width, sq.Height);
                g.DrawRectangle (sp, rect.X + 2, rect.Y + 4 + sq.Height, sq.Width, sq.Height);
                g.DrawRectangle (sp, rect.X + 4 + sq.Width, rect.Y + 4 + sq.Height, sq.Width, sq.Height);
                }

            // Smoothing is turned off only for the outline so it stays pixel-aligned, and the
            // caller's mode is restored afterwards. The cells are drawn with the caller's mode.
            if (drawOutline)
                {
                SmoothingMode smooth = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.None;

                using (Pen o = new Pen (indicatorOutlineColor))
                    {
                    g.DrawRectangle (o, rect);
                    }
                g.SmoothingMode = smooth;
                }
            }
        /// <summary>
        /// Paints a list indicator into the provided rectangle.
        /// </summary>
        /// <param name="rect">Rectangle bounding the area into which indicator may be painted. The indicator itself should be formed smaller than this area so as to avoid edging right up against the rectangle limits.</param>
        /// <param name="g">Graphics context in which to paint</param>
        /// <param name="drawOutline">Whether or not an outline should be drawn around the provided <paramref name="rect"/>.</param>
        /// <param name="indicatorStrokeColor">Color of the stroke of the indicator</param>
        /// <param name="indicatorShadowColor">Color of a shadow outline drawn around the indicator</param>
        /// <param name="indicatorOutlineColor">Color of the outline drawn if <paramref name="drawOutline"/> is true.</param>
        public static void PaintListIndicator (Rectangle rect, Graphics g,
            bool drawOutline, Color indicatorStrokeColor, Color indicatorShadowColor, Color indicatorOutlineColor)
            {
            // Three lines at 1/4, 2/4 and 3/4 of the height. For a 16-pixel rect they fall at y +
            // 4, 8 and 12.
            int iy = rect.Height / 4;

            int sx = rect.X + 2;
            // Equals rect.X + rect.Width - 1, the last pixel column.
            int ex = rect.X + (rect.Width - 2) + 1;

            // Smoothing stays off for the whole method and is restored at the end.
            SmoothingMode smooth = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.None;

            // Outline around lines
            using (Pen shadow = new Pen (indicatorShadowColor, 3f))
                {
                // The 3-pixel shadow comes first, and the 1-pixel stroke is then drawn along its
                // centre.
                g.DrawLine (shadow, sx, rect.Y + iy, ex, rect.Y + iy);
                g.DrawLine (shadow, sx, rect.Y + (2 * iy), ex, rect.Y + (2 * iy));
                g.DrawLine (shadow, sx, rect.Y + (3 * iy), ex, rect.Y + (3 * iy));

                // The stroke is inset by 1 at the start and 2 at the end so the shadow shows past
                // each end. For a 16-pixel rect the shadow spans 2..15 and the stroke 3..13.
                sx++;
                ex -= 2;
                }

            // Inside lines
            using (Pen stroke = new Pen (indicatorStrokeColor, 1f))
                {
                g.DrawLine (stroke, sx, rect.Y + iy, ex, rect.Y + iy);
                g.DrawLine (stroke, sx, rect.Y + (2 * iy), ex, rect.Y + (2 * iy));
                g.DrawLine (stroke, sx, rect.Y + (3 * iy), ex, rect.Y + (3 * iy));
                }

            if (drawOutline)
                {
                using (Pen pen = new Pen (indicatorOutlineColor))
                    {
                    g.DrawRectangle (pen, rect);
                    }
                }

            g.SmoothingMode = smooth;
            }
        /// <summary>
        /// Paints a panel indicator into the provided rectangle.
        /// </summary>
        /// <param name="rect">Rectangle bounding the area into which indicator may be painted. The indicator itself should be formed smaller than this area so as to avoid edging right up against the rectangle limits.</param>
        /// <param name="g">Graphics context in which to paint</param>
        /// <param name="drawOutline">Whether or not an outline should be drawn around the provided <paramref name="rect"/>.</param>
        /// <param name="indicatorStrokeColor">Color of the stroke of the indicator</param>
        /// <param name="indicatorShadowColor">Color of a shadow outline drawn around the indicator</param>
        /// <param name="indicatorOutlineColor">Color of the outline drawn if <paramref name="drawOutline"/> is true.</param>
        public static void PaintPanelIndicator (Rectangle rect, Graphics g,
            bool drawOutline, Color indicatorStrokeColor, Color indicatorShadowColor, Color indicatorOutlineColor)
            {
            // Two full-width bars with a 2-pixel margin and a 2-pixel gap. For 16x16 each bar is
            // 12x5, at y + 2 and y + 9.
            Size wh = new Size (rect.Width - 4, ((rect.Height - 6) / 2));
            SmoothingMode smooth = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.None;
            using (Brush fb = new SolidBrush (indicatorStrokeColor))
                {
                g.FillRectangle (fb, rect.X + 2, rect.Y + 2, wh.Width, wh.Height);
                g.FillRectangle (fb, rect.X + 2, rect.Y + 4 + wh.Height, wh.Width, wh.Height);
                }
            using (Pen sp = new Pen (indicatorShadowColor))
                {
                g.DrawRectangle (sp, rect.X + 2, rect.Y + 2, wh.Width, wh.Height);
                g.DrawRectangle (sp, rect.X + 2, rect.Y + 4 + wh.Height, wh.Width, wh.Height);
                }

            if (drawOutline)
                {
                using (Pen op = new Pen (indicatorOutlineColor))
                    {
                    g.DrawRectangle (op, rect);
                    }
                }
            g.SmoothingMode = smooth;
            }
        }
    }

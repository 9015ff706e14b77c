/*
 * Draws a thin horizontal rule: a dark gray line across the middle of the control with a white
 * line one pixel below it, giving an etched look. The control is anchored left and right so it
 * stretches with its container, and its minimum width is 2.
 */
using System.Drawing;

class Separator : System.Windows.Forms.Control
{
    public Separator()
    {
        bool result = false;
        try
        {
            // Disable default painting
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);

            this.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            System.Drawing.Size size = new Size(2, 2);
            Size = size;
            result = true;
        }
        finally
        {
            // Disposes the control if any setup step threw before result was set.
            if (!result)
                Dispose(true);
        }
    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        // Draw a horizontal line in the middle of the control.
        int y_px = Height / 2;
        Point point1 = new Point(Width, y_px);
        Point point2 = new Point(0, y_px);

        // With a height of 10 the gray line is drawn at y = 5 and the white one at y = 6.
        e.Graphics.DrawLine(System.Drawing.Pens.DarkGray, point2, point1);

        int y_px_2 = y_px + 1;
        Point point3 = new Point(Width, y_px_2);
        Point point4 = new Point(0, y_px_2);

        e.Graphics.DrawLine(System.Drawing.Pens.White, point4, point3);
    }

    public override System.Drawing.Size MinimumSize
    {
        get
        {
            // The minimum width is fixed at 2, while the minimum height is taken from the base
            // control.
            Size size = new Size(2, base.MinimumSize.Height);
            return size;
        }
    }
}

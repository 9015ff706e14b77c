/*
 * Control that paints an etched horizontal line across its width: dark gray at the vertical
 * middle, with white one pixel below as a highlight. UserPaint makes OnPaint do the drawing, and
 * the left and right anchors stretch the line with its parent. Its minimum width is 2, and its
 * minimum height comes from the base class.
 */
using System.Drawing;
using System.Windows.Forms;

internal class Separator : Control
{
    protected override void OnPaint(PaintEventArgs e)
	{
        int middle = this.Height / 2;

        Point start = new Point (0, middle);
        Point end = new Point (this.Width, middle);
        e.Graphics.DrawLine (Pens.DarkGray, start, end);

        int bottomLine = middle + 1;

        // Writing on bottom line to give a highlight effect
        start = new Point(0, bottomLine);
        end = new Point(this.Width, bottomLine);
        e.Graphics.DrawLine(Pens.White, start, end);
    }

    public Separator()
    {
        bool fSuccess = false;

        try
        {
            SetStyle(ControlStyles.UserPaint, true);
            this.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.Size = new Size(2,2);

            fSuccess = true;
        }
        finally
        {
            if (false == fSuccess)
            {
                Dispose(true);
            }
        }

    }

    public override Size MinimumSize
    {
        get
        {
            Size retSize;
            Size imageSize = base.MinimumSize;

            retSize = new Size(2, imageSize.Height);

            return retSize;
        }
    }
}

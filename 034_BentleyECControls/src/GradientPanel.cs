using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// A panel filled with a linear gradient from GradientStartColor to GradientEndColor in the
    /// GradientAngle direction, over the given percentages of its width and height.
    /// </summary>
    public class GradientPanel : Panel
    {
        public LinearGradientMode GradientAngle { get; set; }

        public Color GradientStartColor { get; set; } = SystemColors.Control;

        public Color GradientEndColor { get; set; } = SystemColors.Control;

        public float HorizontalFillPercent { get; set; } = 100;

        public float VerticalFillPercent { get; set; } = 100;

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            Rectangle fill = new Rectangle(0, 0, (int)(ClientSize.Width * HorizontalFillPercent / 100), (int)(ClientSize.Height * VerticalFillPercent / 100));
            if (fill.Width <= 0 || fill.Height <= 0)
                return;
            using (LinearGradientBrush brush = new LinearGradientBrush(fill, GradientStartColor, GradientEndColor, GradientAngle))
                e.Graphics.FillRectangle(brush, fill);
        }
    }
}

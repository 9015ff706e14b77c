using System.Drawing;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// A flat button in ribbon style: an optional drop-down arrow, image placement, base, hover
    /// and pressed colours, and a tool tip for clipped text.
    /// </summary>
    public class RibbonButton : Button
    {
        public enum ArrowStyle { None, ToDown, ToRight }

        public enum GroupPosition { None, Left, Center, Right }

        public enum ImageLocationPosition { Left, Top, Right, Bottom }

        public enum ShowBaseStyle { Yes, No }

        public enum SplitButtonStyle { Yes, No }

        private readonly ToolTip m_toolTip = new ToolTip();

        public ArrowStyle Arrow { get; set; }

        public GroupPosition GroupPos { get; set; }

        public ImageLocationPosition ImageLocation { get; set; }

        public ShowBaseStyle ShowBase { get; set; }

        public SplitButtonStyle SplitButton { get; set; } = SplitButtonStyle.No;

        public Color ColorBase { get; set; }

        public Color ColorBaseStroke { get; set; }

        public Color ColorOn { get; set; }

        public Color ColorOnStroke { get; set; }

        public Color ColorPress { get; set; }

        public Color ColorPressStroke { get; set; }

        public int FadingSpeed { get; set; }

        public int ImageOffset { get; set; }

        public bool IsPressed { get; set; }

        public bool KeepPress { get; set; }

        public Point MaxImageSize { get; set; }

        public Point MenuPos { get; set; }

        public int Radius { get; set; }

        public int SplitDistance { get; set; }

        public string Title { get; set; }

        /// <summary>The tool tip that shows the whole text when it is clipped.</summary>
        public ToolTip ToolTipControl
        {
            get { return m_toolTip; }
        }

        /// <summary>True when the text is wider than the room the button leaves for it.</summary>
        public bool IsClipped()
        {
            int room = Width - Padding.Horizontal - (Arrow == ArrowStyle.None ? 0 : SplitDistance) - (Image == null ? 0 : Image.Width + ImageOffset);
            return TextRenderer.MeasureText(Text ?? string.Empty, Font).Width > room;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Arrow == ArrowStyle.ToDown)
            {
                int x = Width - SplitDistance / 2 - 3, y = Height / 2 - 1;
                e.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x, y), new Point(x + 6, y), new Point(x + 3, y + 3) });
            }
        }
    }
}

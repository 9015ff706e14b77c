using System.Drawing; 
using System.Windows.Forms; 
using System.Drawing.Drawing2D; 

namespace Bentley.UI.Controls.WinForms.TabbedToolBox
{
    /// <summary>
    /// Summary description for GradientFillPanel.
    /// </summary>
    public class GradientFillPanel : System.Windows.Forms.Panel
    {
        /// <summary>defines the blend of colors that comprise our gradient highlight</summary>
        protected ColorBlend                        m_blend;
        /// <summary>mode by which to apply the gradient</summary>
        protected LinearGradientMode                m_blendMode = LinearGradientMode.Vertical;
        /// <summary>should we draw edge highlights to give more of a sculpted look</summary>
        protected bool                              m_drawVerticalEdgeHighlighting;
        /// <summary>defines the blend of colors that comprise our gradient highlight</summary>
        public ColorBlend Blend 
        {
            get { return m_blend; }
            set { m_blend = value; this.Invalidate(); }
        }
        /// <summary>mode by which to apply the gradient</summary>
        public LinearGradientMode BlendMode
        {
            get { return m_blendMode; } 
            set { m_blendMode = value;    this.Invalidate(); }
        }
        /// <summary>should we draw edge highlights to give more of a sculpted look</summary>
        public bool DrawVerticalEdgeHighlighting
        {
            get { return m_drawVerticalEdgeHighlighting; }
            set { m_drawVerticalEdgeHighlighting = value; this.Invalidate(); }
        }
        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="blend"></param>
        /// <param name="blendMode"></param>
        public GradientFillPanel(ColorBlend blend, LinearGradientMode blendMode)
        {
            // Setting through the properties also invalidates, which is harmless here because the
            // control has no handle yet.
            Blend = blend;
            BlendMode = blendMode;
        }
        /// <summary>
        /// Default CTOR
        /// </summary>
        public GradientFillPanel() : this(null, LinearGradientMode.Vertical) { }

        /// <summary>
        /// overridden to implement blend painting backing
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            // A zero-sized clip rectangle is skipped because a linear gradient brush cannot be
            // built over an empty rectangle.
            if ((0 == e.ClipRectangle.Width) || (0 == e.ClipRectangle.Height))
                return;

            // With no blend only the base background is painted, so the default constructor yields
            // a plain panel.
            if (null == this.Blend)
                return;

            // The gradient spans the client area, so a partial repaint fills the invalidated
            // strip with its matching part of the blend.
            LinearGradientBrush linGrBrush =
                new LinearGradientBrush(this.ClientRectangle,
                                        Color.Empty,
                                        Color.Empty,
                                        this.BlendMode);
            try
            {
                // The interpolation colors replace the two empty end colors, so the blend must
                // hold at least two colors with positions running from 0 to 1.
                linGrBrush.InterpolationColors = this.Blend;
                e.Graphics.FillRectangle(linGrBrush, e.ClipRectangle);
            }
            finally
            {
                if (null != linGrBrush)
                    linGrBrush.Dispose();
            }

            if (this.DrawVerticalEdgeHighlighting)
            {
                // The edge lines use the first and last blend colors, so a blend with no colors
                // would fail here.
                using (Pen topPen = new Pen(this.Blend.Colors[0]))
                {
                    // The lines are drawn at the edges of the client area, in client coordinates.
                    e.Graphics.DrawLine(topPen, this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Right, this.ClientRectangle.Top);
                }
                using (Pen botPen = new Pen(this.Blend.Colors[this.Blend.Colors.Length - 1]))
                {
                    e.Graphics.DrawLine(botPen, this.ClientRectangle.Left, this.ClientRectangle.Bottom - 1, this.ClientRectangle.Right, this.ClientRectangle.Bottom - 1);
                }
            }
        }
    }
}

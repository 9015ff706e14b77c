using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TALLENEX.Shared.Controls.BaseControls
{
    /// <summary>
    /// The base of the application's panels: a help topic id and a background style.
    /// </summary>
    public class BaseControl : UserControl
    {
        /// <summary>
        /// Plain uses the control colour, Gradient shades it from white downwards, Office uses the
        /// light blue of the ribbon.
        /// </summary>
        public enum BackgroundStyle
        {
            Plain,
            Gradient,
            Office
        }

        private BackgroundStyle mBackgroundStyle;
        private bool mTransparentBackground;

        public int ContextHelpID { get; set; }

        public BackgroundStyle FormBackgroundStyle
        {
            get { return mBackgroundStyle; }
            set { mBackgroundStyle = value; Invalidate(); }
        }

        /// <summary>
        /// Shows the parent through the control instead of its own background.
        /// </summary>
        public bool TransparentBackground
        {
            get { return mTransparentBackground; }
            set { mTransparentBackground = value; Invalidate(); }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (mTransparentBackground || mBackgroundStyle == BackgroundStyle.Plain || ClientRectangle.Height <= 0 || ClientRectangle.Width <= 0)
            {
                base.OnPaintBackground(e);
                return;
            }
            Color bottom = mBackgroundStyle == BackgroundStyle.Office ? Color.FromArgb(191, 219, 255) : BackColor;
            using (Brush brush = new LinearGradientBrush(ClientRectangle, Color.White, bottom, LinearGradientMode.Vertical))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }
    }
}

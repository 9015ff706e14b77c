using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Bentley.Windowing.Docking.Controls
{
    /// <summary>
    /// CaptionHostForm is used for the caption in AutoHideHost and in floating controls.
    /// </summary>
    public class CaptionHostForm : CaptionFrameBase
    {
        private System.ComponentModel.IContainer components;
        private float _textWidth;

        /// <summary>
        /// Constructor
        /// </summary>
        public CaptionHostForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is usually the parent for the caption host form.
        /// </summary>
        protected override Zone GetParentZone()
        {
            // Only floating hosts supply a zone. Any other parent leaves the caption without one.
            if (Parent != null && Parent is IFloatingHost)
                return (Parent as IFloatingHost).GetZone();
            return null;
        }
        /// <summary>
        /// Removes any managed resources used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the border color from whether the host form or the zone is active.
        /// </summary>
        protected override void CheckColors()
        {
            base.CheckColors();
            // The border uses the caption text colours. It counts as active when the host form is
            // the active form or the zone is active, and it replaces the border colour set by the
            // base.
            if (Form.ActiveForm == (Parent as Form) || (ParentZone != null && ParentZone.IsActiveZone))
            {
                BorderColor = SystemColors.ActiveCaptionText;
            }
            else
            {
                BorderColor = SystemColors.InactiveCaptionText;
            }
        }

        /// <summary>
        /// Shows the pin button as the host allows and measures the title before painting.
        /// </summary>
        protected override void CaptionPaint(PaintEventArgs e)
        {
            if (ParentZone != null)
            {
                // Pin visibility depends on the host: roll-up for floating windows, auto-hide for
                // the expanded auto-hide host.
                if (ParentZone is ZoneContent)
                {
                    WindowContent content = (ParentZone as ZoneContent).WindowContent;
                    if (Parent is FloatingHost)
                        PinButton.Visible = content.CanRollUpFloating;
                    else if (Parent is AutoHideExpandedHost)
                        PinButton.Visible = content.CanAutoHide;
                }
                else
                {
                    PinButton.Visible = false;
                }
                SizeF size = e.Graphics.MeasureString(ParentZone.Text, Font);
                // Kept for MinimumWidth, so that value is only as current as the last paint.
                _textWidth = size.Width;
            }
            base.CaptionPaint(e);
        }
        /// <summary>
        /// Returns the minimum width for the floating control.
        /// </summary>
        public int MinimumWidth
        {
            get
            {
                // Text 80.4 wide with 14 px pin and close buttons gives 80 + 14 + 14 + 3 = 111.
                if (PinButton.Visible)
                    return Convert.ToInt32(_textWidth) + PinButton.Width + CloseButton.Width + 3;

                return Convert.ToInt32(_textWidth) + CloseButton.Width + 3;
            }
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

    }
}

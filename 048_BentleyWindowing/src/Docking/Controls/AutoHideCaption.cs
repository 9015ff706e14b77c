using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Bentley.Windowing.Docking.Controls
{
    /// <summary>
    /// AutoHideCaption is the caption for an AutoHideExpandedHost.
    /// </summary>
    public class AutoHideCaption : CaptionHostForm
    {
        private System.ComponentModel.Container components;
        /// <summary>
        /// Constructor
        /// </summary>
        public AutoHideCaption()
        {
            InitializeComponent();
            // This caption cannot be dragged to move the panel. Double-click is swallowed too, so
            // neither gesture redocks it.
            DragSupported = false;
        }
        /// <summary>
        /// Removes any unmanaged and managed resources used.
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
        /// Does nothing on double click.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            // override to avoid this caption docking in regular window position
        }

        private void InitializeComponent()
        {
            this.Name = "ContentWindowCaption";
        }
    }

}

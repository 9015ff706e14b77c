using System.Windows.Forms;
using Bentley.UI.Drawing;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// MenuStrip with the same click-through rule as ToolBoxToolStrip, without the padding change.
    /// </summary>
    public class BentleyMenuStrip : MenuStrip
    {
        #region Private Constants

        private const int WM_MOUSEACTIVATE = 0x21;

        private const int MA_ACTIVATE = 1;
        private const int MA_ACTIVATEANDEAT = 2;

        private const int HORIZONTAL_PADDING = 2;

        #endregion

        #region Private Fields

        private bool m_allowClickThrough;

        #endregion

        #region Public Properties

        /// <summary>
        /// Determines if the ToolStrip will absorb the activating mouse click when it hasn't got focus.
        /// </summary>
        public bool AllowClickThrough
        {
            get { return this.m_allowClickThrough; }
            set { this.m_allowClickThrough = value; }
        }

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BentleyMenuStrip"/> class.
        /// </summary>
        public BentleyMenuStrip() : base()
        {
            this.SetDefaultPropertyValues();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Sets up the initial values of many of the useful properties of this ToolBox strip.
        /// </summary>
        protected virtual void SetDefaultPropertyValues()
        {
            this.AllowItemReorder = false;
            this.AllowClickThrough = true;
            this.GripStyle = ToolStripGripStyle.Hidden;
            this.Renderer = BentleyToolStripProfessionalRenderer.SharedInstance;
        }

        /// <summary>
        /// Overrides WndProc to absorb the mouse activate message if the toolstrip doesn't have focus.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // The base runs first so m.Result holds its answer. Changing MA_ACTIVATEANDEAT to
            // MA_ACTIVATE keeps the activating click, so a menu opens on the first click into an
            // inactive window.
            base.WndProc(ref m);

            if (this.AllowClickThrough)
            {
                // Note that occurs when a mouse button is pressed down and we gotta keep the
                // focus after we handle the message as opposed to taking it. This is simply a
                // alternate way to overriding OnMouseDown.
                if (m.Msg == WM_MOUSEACTIVATE && m.Result == (System.IntPtr)MA_ACTIVATEANDEAT)
                {
                    m.Result = (System.IntPtr)MA_ACTIVATE;
                }
            }
        }

        #endregion

    }
}

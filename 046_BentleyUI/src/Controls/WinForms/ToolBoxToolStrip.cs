using System.Windows.Forms;
using Bentley.UI.Drawing;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// ToolStrip that takes the activating click as a real click. It has a hidden grip, a fixed
    /// item order and extra horizontal padding.
    /// </summary>
    public class ToolBoxToolStrip : ToolStrip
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
        /// Initializes a new instance of the <see cref="ToolBoxToolStrip"/> class.
        /// </summary>
        public ToolBoxToolStrip() : base()
        {
            this.SetDefaultPropertyValues();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBoxToolStrip"/> class with a specified collection of
        /// tool items.
        /// </summary>
        /// <param name="items">An array of tool strip (or derived) items. This array can be empty.</param>
        public ToolBoxToolStrip(System.Windows.Forms.ToolStripItem[] items) : base(items)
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
            // Only the left and right padding are given values here.
            this.Padding = ControlUtilities.MutatePadding(this.Padding, HORIZONTAL_PADDING, null, HORIZONTAL_PADDING, null);
            this.Renderer = BentleyToolStripProfessionalRenderer.SharedInstance;
        }

        /// <summary>
        /// Overrides WndProc to absorb the mouse activate message if the toolstrip doesn't have focus.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // The base runs first so m.Result holds its answer. Replacing MA_ACTIVATEANDEAT with
            // MA_ACTIVATE activates the window and still delivers the click, so one click both
            // activates and hits the item.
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

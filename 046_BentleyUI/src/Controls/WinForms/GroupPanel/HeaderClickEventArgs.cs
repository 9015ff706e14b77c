using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms.GroupPanel
    {
    /// <summary>
    /// Argument for the <see cref="GroupPanel.HeaderClick"/> event.
    /// </summary>
    public sealed class HeaderClickEventArgs : MouseEventArgs
        {
        private HeaderClickTarget m_clickTarget;
        /// <summary>
        /// Which region of the header was clicked.
        /// </summary>
        public HeaderClickTarget ClickTarget
            {
            get { return m_clickTarget; }
            set { m_clickTarget = value; }
            }
        /// <summary>
        /// true if the <see cref="MouseEventArgs.Clicks"/> value is 1.
        /// </summary>
        public bool WasSingleClick
            {
            // A Clicks value of 0 or above 2 makes both WasSingleClick and WasDoubleClick false.
            get { return 1 == this.Clicks; }
            }
        /// <summary>
        /// true if the <see cref="MouseEventArgs.Clicks"/> value is 2.
        /// </summary>
        public bool WasDoubleClick
            {
            get { return 2 == this.Clicks; }
            }
        /// <summary>
        /// Initializes an instance of the <see cref="HeaderClickEventArgs"/> class with values from
        /// the given source <see cref="MouseEventArgs"/>.
        /// </summary>
        /// <param name="src">Provides <see cref="MouseEventArgs.Button"/>, <see cref="MouseEventArgs.Clicks"/>,
        /// <see cref="MouseEventArgs.X"/>, and <see cref="MouseEventArgs.Y"/> values.</param>
        public HeaderClickEventArgs (MouseEventArgs src)
            : this (src, src.Clicks)
            {
            }
        /// <summary>
        /// Initializes an instance of the <see cref="HeaderClickEventArgs"/> class with values from
        /// the given source <see cref="MouseEventArgs"/>.
        /// </summary>
        /// <param name="src">Provides <see cref="MouseEventArgs.Button"/>,
        /// <see cref="MouseEventArgs.X"/>, and <see cref="MouseEventArgs.Y"/> values.</param>
        /// <param name="numberOfClicks">The number of clicks which applies logically to the current target.</param>
        public HeaderClickEventArgs (MouseEventArgs src, int numberOfClicks)
            : base (src.Button, numberOfClicks, src.X, src.Y, src.Delta)
            {
            // Button, X, Y and Delta come from src, but Clicks comes from numberOfClicks and may
            // differ from src.Clicks. The target stays Unknown until ClickTarget is set.
            m_clickTarget = HeaderClickTarget.Unknown;
            }
        }
    }

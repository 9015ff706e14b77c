using System;
using System.Windows.Forms;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// TableLayoutPanel, but Double Buffered
    /// </summary>
    public class DoubleBufferedTableLayoutPanel : TableLayoutPanel
        {
        /// <summary>
        /// Initialize new instance of <see cref="DoubleBufferedTableLayoutPanel"/>.
        /// </summary>
        public DoubleBufferedTableLayoutPanel ()
            {
            // Double buffering paints into an off-screen buffer first, so resizing or re-laying
            // out cells does not make the table flicker.
            this.DoubleBuffered = true;
            }

        }

    }

/*
 * A FlowLayoutPanel with DoubleBuffered turned on, so its drawing is done off screen first, which
 * reduces flicker.
 */
using System;
using System.Windows.Forms;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// FlowLayoutPanel, but Double Buffered
    /// </summary>
    public class DoubleBufferedFlowLayoutPanel : FlowLayoutPanel
        {
    
        public DoubleBufferedFlowLayoutPanel ()
            {
            this.DoubleBuffered = true;
            }

        }

}

using System;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Delegate used to handle events when a link is clicked in a TinyToolTip
    /// </summary>
    /// <param name="sender">The sender of the event</param>
    /// <param name="e">Event args (contains the clicked link)</param>
    public delegate void ToolTipLinkClickedEventHandler(object sender, LinkClickedEventArgs e);

    /// <summary>
    /// Internal counterpart to the link handler; raised with tooltip display data rather than a
    /// clicked link.
    /// </summary>
    internal delegate void ToolTipDisplayingEventHandler(object sender, ToolTipDisplayedEventArgs e);
}

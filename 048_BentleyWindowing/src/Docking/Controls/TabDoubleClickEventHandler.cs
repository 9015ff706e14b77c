/*
 * Declares the delegate for tab double-click events.
 */
namespace Bentley.Windowing.Docking.Controls
{
    public delegate void TabDoubleClickEventHandler(object sender, TabDoubleClickEventArgs e);
}

/*
 * Declares the delegate for tab selection change events.
 */
namespace Bentley.Windowing.Docking.Controls
{
    public delegate void TabSelectionChangedEventHandler(object sender, TabSelectionChangedEventArgs e);
}

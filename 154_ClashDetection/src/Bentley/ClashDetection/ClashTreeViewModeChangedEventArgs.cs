/*
 * Handler signature for clash tree view mode changes, taking the sender and the event arguments.
 */
namespace Bentley.ClashDetection
{
	internal delegate void ClashTreeViewModeChangedEventHandler (object sender, ClashTreeViewModeChangedEventArgs treeModeEventArgs);
}

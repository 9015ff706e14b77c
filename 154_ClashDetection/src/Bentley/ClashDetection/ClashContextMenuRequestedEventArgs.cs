/*
 * Handler signature for clash context-menu requests, taking the sender and the event arguments.
 */
namespace Bentley.ClashDetection
{
	internal delegate void ClashContextMenuRequestedEventHandler (object sender, ClashContextMenuRequestedEventArgs treeModeEventArgs);
}

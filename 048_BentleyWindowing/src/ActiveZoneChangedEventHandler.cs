/*
 * Declares the delegate signature for handlers of active-zone change notifications.
 */
namespace Bentley.Windowing
{
	public delegate void ActiveZoneChangedEventHandler(object sender, ActiveZoneChangedEventArgs e);
}

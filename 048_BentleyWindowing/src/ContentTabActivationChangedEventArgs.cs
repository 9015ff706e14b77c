/*
 * Declares the delegate for content tab activation change notifications.
 */
namespace Bentley.Windowing
{
	public delegate void ContentTabActivationChangedHandler(object sender, ContentTabActivationChangedEventArgs e);
}

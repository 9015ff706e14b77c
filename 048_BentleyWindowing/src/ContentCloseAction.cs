/*
 * Defines the close actions for content and the delegate for content-close events.
 */
namespace Bentley.Windowing
{
	public enum ContentCloseAction
	{
		Disabled,
		Dispose,
		Hide,
		Remove
	}

	public delegate void ContentCloseEventHandler(object sender, ContentCloseEventArgs e);
}

/*
 * Declares the delegate for Tab PropertyChanged events.
 */
namespace Bentley.Windowing.Docking.Controls
{
	public delegate void TabPropertyChangeEventHandler(object sender, TabPropertyChangeEventArgs e);
}

/*
 * Declares the resize event delegate and which dimension, width or height, changes.
 */
namespace Bentley.Windowing.Docking.Controls
{
	public delegate void ResizeEventHandler(object sender, ResizeEventArgs e);
	public enum ResizeDimension
	{
		ResizeWidth = 1,
		ResizeHeight
	}
}

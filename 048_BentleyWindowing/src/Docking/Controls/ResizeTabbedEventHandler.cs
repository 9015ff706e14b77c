/*
 * Declares the delegate that lets subscribers adjust a proposed resize dimension.
 */
namespace Bentley.Windowing.Docking.Controls
{
	public delegate void FixResizeDimensionEventHandler(object sender, FixResizeDimensionEventArgs e);
}

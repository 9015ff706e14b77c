/*
 * Enumerates dock positions; zero means the window floats rather than docks.
 */
namespace Bentley.Windowing
{
	public enum DockLocation
	{
		Floating = 0,
		Left = 1,
		Right = 2,
		Top = 3,
		Bottom = 4,
		Center = 5
	}
}

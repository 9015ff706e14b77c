/*
 * Enumerates three docking-symbol host kinds: standalone, group and remainder.
 */
namespace Bentley.Windowing.Docking.Controls
{
	public enum DockingSymbolHostType
	{
		Standalone = 0,
		Group = 1,
		Remainder = 2
	}
}

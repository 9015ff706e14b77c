/*
 * Selects which minimum size is wanted: for dragging, vertical, horizontal, or last size of loaded
 * child zones.
 */
namespace Bentley.Windowing
{
	public enum MinimumSizeType
	{
		ForDrag = 0,
		Vertical = 1,
		Horizontal = 2,
		LastSizeOfLoadedChildZones = 3
	}
}

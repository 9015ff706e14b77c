/*
 * Lists auto-hide states: none, pinned, or unpinned and either expanded or collapsed.
 */
namespace Bentley.Windowing.Docking
{
	public enum AutoHideState
	{
		None = 0x0000,
		Pinned = 0x0001,
		UnpinnedExpanded = 0x0002,
		UnpinnedCollapsed = 0x0003
	}
}

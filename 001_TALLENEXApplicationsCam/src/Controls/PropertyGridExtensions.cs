/*
 * Lists every item of a property grid. It starts from the root above the selected item and walks
 * the children depth-first, each parent before its children.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace TALLENEX.Applications.Cam.Controls
{
	public static class PropertyGridExtensions
	{
		public static IEnumerable<GridItem> EnumerateAllItems(this PropertyGrid grid)
		{
			if (grid == null)
				yield break;
			var top = grid.SelectedGridItem;
			if (top == null)
				yield break;
			// Climbs from the selection to the top, so the whole tree is listed and not just the
			// selected branch.
			while (top.Parent != null)
				top = top.Parent; // Find the total parent item.
			foreach (var item in EnumerateAllItems(top))
				yield return item; // recursively process
		}
		public static IEnumerable<GridItem> EnumerateAllItems(this GridItem item)
		{
			if (item == null)
				yield break;
			yield return item;
			foreach (GridItem child in item.GridItems)
			{
				foreach (var childItem in child.EnumerateAllItems())
					yield return childItem; // recursively process
			}
		}
	}
}

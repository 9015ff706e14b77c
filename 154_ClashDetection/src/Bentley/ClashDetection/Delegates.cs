/*
 * Two delegate signatures: a parameterless node sort, and loading children under a given tree
 * node.
 */
namespace Bentley.ClashDetection
{
	internal delegate void SortNodes ();
	internal delegate void LoadChildrenDelegate (ClashTreeNode parentNode);
}

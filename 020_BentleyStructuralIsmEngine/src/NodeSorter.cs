using System;
using System.Collections;
using System.Windows.Forms;

namespace Bentley.Structural.Ism.Engine
{
	//-------------------------------------------------------------------------------------------
	// This class is used for sort/comparing two branches of the Levels TreeView for use 
	// in the LevelManager
	//-------------------------------------------------------------------------------------------
	class NodeSorter : IComparer
    {
		//-------------------------------------------------------------------------------------------
		// Compares based on the node text
		//-------------------------------------------------------------------------------------------
        public int Compare(object x, object y)
        {
            TreeNode tx = (TreeNode)x;
            TreeNode ty = (TreeNode)y;

            
            // Default is ordered before anything else it is compared with.
            if (tx.Text == "Default")
            {
                return ty.Text == "Default" ? 0 : -1;
            }
            if (ty.Text == "Default")
            {
                return 1;
            }
            
            // Only top-level nodes or siblings are ordered by text; pairs from different branches
            // compare equal so their relative order is left alone.
            if (tx.Parent == null || tx.Parent.Nodes.Contains(ty))
            {
                // Equal texts return 0, so duplicate names compare equal.
                if (string.Compare(tx.Text, ty.Text) > 0)
                    return 1;
                
                return string.Compare(tx.Text, ty.Text) < 0 ? -1 : 0;
            }
			else // nodes on seperate branches will be equal for the sorting
			{
				return 0;
			}
        }
    }
}

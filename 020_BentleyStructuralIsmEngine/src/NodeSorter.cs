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

            
            // Default is ordered before anything it is compared with.
            if (tx.Text == "Default")
            {
                return -1;
            }
            if (ty.Text == "Default")
            {
                return 0;
            }
            
            // Only top-level nodes or siblings are ordered by text; pairs from different branches
            // compare equal so their relative order is left alone.
            if (tx.Parent == null || tx.Parent.Nodes.Contains(ty))
            {
                // Equal texts return -1, not 0, so a comparer pair can disagree with itself for
                // duplicate names.
                if (string.Compare(tx.Text, ty.Text) > 0)
                    return 1;
                
                return -1;
            }
			else // nodes on seperate branches will be equal for the sorting
			{
				return 0;
			}
        }
    }
}

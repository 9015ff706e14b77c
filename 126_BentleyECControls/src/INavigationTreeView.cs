using System;
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms;
using System.Drawing;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// A version of INavigationTreeView implemented in terms of the Bentley.UI.Controls.WinForms.MultipleSelectTreeView
    /// </summary>
    interface INavigationTreeView
    {
        /// <summary>
        /// These members mirror TreeView members, so a native tree or a multi-select tree can stand
        /// behind this interface.
        /// </summary>
        string AccessibleDescription { get; set; }
        string AccessibleName { get; set; }
        string Name { get; set; }
        string Text { get; set; }
        AnchorStyles Anchor { get; set; }

        // Used for the background of the tree itself
        Image BackgroundImage { get; set; }

        DockStyle Dock { get; set; }
        bool Enabled { get; set; }
        Font Font { get; set; }

        //The following two methods allow us to control tooltips shown for tree nodes. The native 
        //tree offers control our ShowNodeToolTips, but not our homegrown multi select tree.
        //Instead we can turn these two property sets off and replace them with our own tooltips.
        bool ShowNodeToolTips { get; set; }  //On the native tree you can set this value.

        int ImageIndex { get; set; }
        ImeMode ImeMode { get; set; }
        int Indent { get; set; }
        int ItemHeight { get; set; }
        Point Location { get; set; }
        RightToLeft RightToLeft { get; set; }
        int SelectedImageIndex { get; set; }
        Size Size { get; set; }
        int TabIndex { get; set; }
        bool Visible { get; set; }
        bool AllowDrop { get; set; }
        ImageList ImageList { get; set; }
        bool HideSelection { get; set; }
        /// <summary>
        /// Nodes has only a getter; the collection is changed in place, never replaced.
        /// </summary>
        TreeNodeCollection Nodes { get; }

        //Multi select methods
        TreeNode SelectedNode { get; set; }
        /// <summary>
        /// Holds every selected node; SelectedNode gives only one of them.
        /// </summary>
        SelectedTreeNodeCollection SelectedNodes { get; }

        bool CheckBoxes { get; set; }

        //When custom code needs to do something to the newly selected nodes, but also wants to know what nodes
        //were just deselected we need this property.
        TreeNode LastSelectedNode { get; set; }

        //Methods
        TreeNode GetNodeAt(int x, int y);
        TreeNode GetNodeAt(Point location);

        void BeginUpdate();
        void EndUpdate();

        /// <summary>
        /// The two flags act as if Control or Shift were held while selecting, which decides
        /// whether the selection is extended or replaced.
        /// </summary>
        void SelectNode(TreeNode nodeToSelect, bool controlModifierOnIn, bool shiftModifierOnIn);

        void DeleteNode(TreeNode node);
        TreeNode GetNextNode(TreeNode nodeIn);
        TreeNode GetPreviousNode(TreeNode nodeIn);
        void ClearChildNodes(TreeNode parentNode);
        void UnSelectNode();
        void Dispose();

        // Used when a node is right clicked
        ContextMenu ContextMenu { get; set; }

        ContextMenuStrip ContextMenuStrip { get; set; }

        // Selected node events
        event MultiSelectTreeViewEventHandler MultiSelectChanging;
        /// <summary>
        /// These events carry multi-select changes, which the single-node AfterSelect cannot
        /// report.
        /// </summary>
        event MultiSelectTreeViewEventHandler MultiSelectChanged;
        event MultiSelectTreeViewEventHandler MultiSelectAdd;

        // Other events
        event TreeViewEventHandler AfterCollapse;
        event TreeViewCancelEventHandler BeforeExpand;
        event MouseEventHandler MouseDown;
        event ItemDragEventHandler ItemDrag;
        event DragEventHandler DragEnter;
        event EventHandler DragLeave;
        event DragEventHandler DragOver;
        event DragEventHandler DragDrop;
        event QueryContinueDragEventHandler QueryContinueDrag;
        event GiveFeedbackEventHandler GiveFeedback;
        event TreeViewEventHandler AfterExpand;
        event TreeViewEventHandler AfterSelect;
        event TreeViewCancelEventHandler BeforeSelect;
        event TreeViewEventHandler AfterCheck;
        event EventHandler DoubleClick;  //This is an override event used on MultiSelectTreeView Controls
    }
}

/*
 * Gathers, as an internal interface, the tree view members that callers use: Windows Forms
 * TreeView events, mouse and drag-drop events, and multi-select events from the Bentley WinForms
 * library. It adds node lookup by point, update batching, node selection with modifier keys, node
 * deletion, traversal, child clearing, and common control properties. Callers that change many
 * nodes can bracket the work with BeginUpdate and EndUpdate.
 */
namespace Bentley.EC.Controls {
    using System;

    internal interface INavigationTreeView {
        #region Methods
        event System.Windows.Forms.TreeViewEventHandler AfterCollapse;
        event System.Windows.Forms.TreeViewEventHandler AfterExpand;
        event System.Windows.Forms.TreeViewEventHandler AfterSelect;
        event System.Windows.Forms.TreeViewEventHandler AfterCheck;
        /// <summary>
        /// BeforeExpand and BeforeSelect take cancelable arguments, unlike the After events above
        /// them.
        /// </summary>
        event System.Windows.Forms.TreeViewCancelEventHandler BeforeExpand;
        event System.Windows.Forms.TreeViewCancelEventHandler BeforeSelect;
        event System.EventHandler DoubleClick;
        /// <summary>
        /// The changing, changed and add multi-select events all share one handler type.
        /// </summary>
        event Bentley.UI.Controls.WinForms.MultiSelectTreeViewEventHandler MultiSelectChanging;
        event Bentley.UI.Controls.WinForms.MultiSelectTreeViewEventHandler MultiSelectChanged;
        event Bentley.UI.Controls.WinForms.MultiSelectTreeViewEventHandler MultiSelectAdd;
        /// <summary>
        /// Mouse and drag-drop events use the standard Windows Forms handler types, so handlers
        /// written for a control attach unchanged.
        /// </summary>
        event System.Windows.Forms.MouseEventHandler MouseDown;
        event System.Windows.Forms.ItemDragEventHandler ItemDrag;
        event System.Windows.Forms.DragEventHandler DragEnter;
        event System.EventHandler DragLeave;
        event System.Windows.Forms.DragEventHandler DragOver;
        event System.Windows.Forms.DragEventHandler DragDrop;
        event System.Windows.Forms.QueryContinueDragEventHandler QueryContinueDrag;
        event System.Windows.Forms.GiveFeedbackEventHandler GiveFeedback;

        #region Methods

        /// <summary>
        /// The two GetNodeAt overloads take either separate coordinates or a Point, and both return
        /// a TreeNode.
        /// </summary>
        System.Windows.Forms.TreeNode GetNodeAt(int x, int y);
        System.Windows.Forms.TreeNode GetNodeAt(System.Drawing.Point location);
        /// <summary>
        /// BeginUpdate and EndUpdate mirror the TreeView pair that suspends and resumes repainting
        /// while nodes change.
        /// </summary>
        void BeginUpdate();
        void EndUpdate();
        /// <summary>
        /// Passes the Control and Shift modifier states as flags alongside the node to select.
        /// </summary>
        void SelectNode(System.Windows.Forms.TreeNode nodeToSelect, bool controlModifierOnIn, bool shiftModifierOnIn);
        void DeleteNode(System.Windows.Forms.TreeNode node);
        /// <summary>
        /// Both traversal methods step from the node passed in; the order they follow is up to the
        /// implementer.
        /// </summary>
        System.Windows.Forms.TreeNode GetNextNode(System.Windows.Forms.TreeNode nodeIn);
        System.Windows.Forms.TreeNode GetPreviousNode(System.Windows.Forms.TreeNode nodeIn);
        void ClearChildNodes(System.Windows.Forms.TreeNode parentNode);
        void UnSelectNode();
        /// <summary>
        /// Dispose is declared directly here, because the interface does not inherit IDisposable.
        /// </summary>
        void Dispose();
        #endregion
        #endregion

        #region Properties

        string AccessibleDescription { get; set; }
        string AccessibleName { get; set; }
        string Name { get; set; }
        string Text { get; set; }
        System.Windows.Forms.AnchorStyles Anchor { get; set; }
        System.Drawing.Image BackgroundImage { get; set; }
        System.Windows.Forms.DockStyle Dock { get; set; }
        bool Enabled { get; set; }
        System.Drawing.Font Font { get; set; }

        bool ShowNodeToolTips { get; set; }
        int ImageIndex { get; set; }
        System.Windows.Forms.ImeMode ImeMode { get; set; }
        int Indent { get; set; }
        int ItemHeight { get; set; }
        System.Drawing.Point Location { get; set; }
        System.Windows.Forms.RightToLeft RightToLeft { get; set; }
        int SelectedImageIndex { get; set; }
        System.Drawing.Size Size { get; set; }
        int TabIndex { get; set; }
        bool Visible { get; set; }
        bool AllowDrop { get; set; }
        System.Windows.Forms.ImageList ImageList { get; set; }
        bool HideSelection { get; set; }
        System.Windows.Forms.TreeNodeCollection Nodes { get; }
        /// <summary>
        /// SelectedNode holds a single node and SelectedNodes holds the multi-selection collection;
        /// LastSelectedNode is set separately.
        /// </summary>
        System.Windows.Forms.TreeNode SelectedNode { get; set; }
        Bentley.UI.Controls.WinForms.SelectedTreeNodeCollection SelectedNodes { get; }
        bool CheckBoxes { get; set; }
        System.Windows.Forms.TreeNode LastSelectedNode { get; set; }
        /// <summary>
        /// Both the older ContextMenu and the ContextMenuStrip are exposed.
        /// </summary>
        System.Windows.Forms.ContextMenu ContextMenu { get; set; }
        System.Windows.Forms.ContextMenuStrip ContextMenuStrip { get; set; }

        #endregion

    }
}

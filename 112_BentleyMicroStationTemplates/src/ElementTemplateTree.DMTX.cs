using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using Bentley.Internal.MicroStation;     
using Bentley.MicroStation;
using Bentley.MicroStation.Templates.Support;
using Bentley.UI;
using Bentley.UI.Controls.WinForms;

namespace Bentley.MicroStation.Templates
{
    using Session = Bentley.Internal.MicroStation.Session;
    /// <summary>
    /// Class to manage the element templates tree.
    /// Derives from MultiSelectTreeView to take advantage of its MultiSelect Mode.
    /// </summary>
    public class ElementTemplateTree : MultiSelectTreeView, IPropertyGridParent
        {
        /// <summary>
        /// ElementTemplateTree constructor.
        /// </summary>
        /// <param name="propertiesPanel">Panel holding property grid.</param>
        public ElementTemplateTree (Panel propertiesPanel) : base()
            {
            Name = "ElementTemplateTree";
            AllowMultiSelect = true;
            ForeColor = SystemColors.WindowText;
            BaseShiftModifierNode = null;  
            LabelEdit = true;

            //  These next two are values that would be the default, but are set here now for clarity.
            SelectNodesMustHaveSameParent = true;
            Dock = DockStyle.Fill;

            AllowDrop = true;
            DropTarget = null;
            AutoScroll = false;
            AllowKeyboardNodeSelection = true;

            //  Save Panel for Properties...
            m_PropertiesPanel = propertiesPanel;
            m_PropertyGrid = null;
            }

        /// <summary>
        /// Public read-only accessor for the toolbar.
        /// </summary>
        public ElementTemplatesToolBar ToolBar
            {
            get { return m_ToolBar; }
            }

        /// <summary>
        /// Public accessor for the Property Grid data that is being manipulated.
        /// Setting to null clears associated instance changed events.
        /// </summary>
        public TemplateDataGrid PropertyGrid
            {
            get { return m_PropertyGrid; }
            set
                {
                // Assigning null also stops the old grid's instance change processing. Assigning a
                // new grid over an old one does not do this.
                if (value == null && m_PropertyGrid != null)
                    m_PropertyGrid.ClearECInstanceChangeProcessing();

                m_PropertyGrid = value;
                }
            }

        /// <summary>
        /// Removes the currently displayed property grid and data.
        /// </summary>
        public void ClearPropertyGrid ()
            {
            if (null != m_PropertyGrid)
                {
                // Stop change processing before disposing, so no change events reach a grid that
                // is being torn down.
                m_PropertyGrid.ClearECInstanceChangeProcessing();
                m_PropertyGrid.Dispose();
                m_PropertyGrid = null;
                // Removing the controls also takes the disposed grid out of the panel.
                m_PropertiesPanel.Controls.Clear();
                }
            }

        /// <summary>
        /// Public method that sets the property grid data edit list to empty, and then
        /// calls RefreshPropertyGridDisplay to reset the property grid to the currently
        /// selected data.
        /// </summary>
        public void SyncyPropertyGridData ()
            {
            if (null != m_PropertyGrid && 0 != m_PropertyGrid.SelectedDataTreeNodes.Count)
                {
                // Read-only nodes keep their instance lists. Only editable nodes are emptied, so
                // the refresh reloads them from the current selection.
                foreach (ECXDataTreeNode node in m_PropertyGrid.SelectedDataTreeNodes)
                    {
                    if (!node.IsReadOnly)
                        node.ECInstanceList.Clear ();
                    }
                }
            RefreshPropertyGridDisplay ();
            }

        /// <summary>
        /// Shows the template tree and the associated tool bar and property grid controls.
        /// </summary>
        public void ShowAssociatedControls ()
            {
            Show ();
            ToolBar.Show ();
            ToolBar.EnableTools ();
            this.Select ();
            SyncyPropertyGridData ();
            }

        /// <summary>
        /// Hides the template tree and the associated tool bar and property grid controls.
        /// </summary>
        public void HideAssociatedControls ()
            {
            Hide ();
            ToolBar.Hide ();
            ClearPropertyGrid ();
            }

        /// <summary>
        /// Empties the tree of all nodes and clears out the existing property editor
        /// display and data.
        /// </summary>
        public void Empty ()
            {
            ClearPropertyGrid ();
            ClearNodes ();
            }

        public void Load (bool clearFirst)
            {
            this.BeginUpdate ();

            // Reloading without clearing adds the file nodes again next to the existing ones.
            if (true == clearFirst)
                {
                Empty ();
                ImageList = CreateAndInitializeImageList ();
                }
                
            ECXDataTree elementTemplateDataTree = TemplateExtensionManager.ElementTemplateDataTree;
            foreach (DgnFileEntry file in elementTemplateDataTree.FileList)
                {
                // Files not marked for the customize dialog are not shown in the tree.
                if (file.DisplayInCustomizeDialog)
                    {
                    //  Add the file node as root element...
                    string fileImageKey    = (true == file.IsReadOnly) ? CustomizeIcons.REFERENCEDGN : CustomizeIcons.DGNFILE;
                    string fileName        = file.RootNodeName;
                    TreeNode fileTreeNode  = new TreeNode (fileName);
                    fileTreeNode.ImageKey  = fileImageKey;
					fileTreeNode.SelectedImageKey = fileImageKey;
                    fileTreeNode.ForeColor = SystemColors.WindowText;
                    fileTreeNode.BackColor = SystemColors.Window;                    

                    Nodes.Add (fileTreeNode);
                    // Every node's Tag is its data object, a DgnFileEntry for files or an
                    // ECXDataTreeNode for groups and templates. The handlers tell node kinds apart
                    // by this type.
                    fileTreeNode.Tag = file;

                    //  If the node has children, then recursively add all child nodes of the root.

                    if (file.GetNodeCount (false) > 0)
                        {
                        LoadNodeFromDataTree
                            (fileTreeNode.Nodes,
                            file.Nodes,
                            CustomizeIcons.FOLDER,
                            CustomizeIcons.FOLDEROPEN,
                            CustomizeIcons.TEMPLATE,
                            CustomizeIcons.TEMPLATE
                            );
                        }
                    }
                }

            EndUpdate ();
            }

        private ImageList CreateAndInitializeImageList ()
            {
            //  Define an image size and get new ImageList ref...

            Size imageSize = new Size (16, 16);
            ImageList imageList = new ImageList ();
            imageList.ImageSize = imageSize;
            imageList.ColorDepth = ColorDepth.Depth32Bit;

            //  Get image to use for default folder.

            Image image = IconUtils.GetImageByNameAndSize (CustomizeIcons.UNKNOWN, imageSize, Bentley.MicroStation.WinForms.IconStyle.DEFAULT);
            // An image the icon lookup does not find is left out of the list. Nodes that use that
            // key then show no image.
            if (null != image)
                imageList.Images.Add (CustomizeIcons.UNKNOWN, image);

            //  Get a default image that looks like text.

            image = IconUtils.GetImageByNameAndSize (CustomizeIcons.BLANK, imageSize, Bentley.MicroStation.WinForms.IconStyle.DEFAULT);
            if (null != image)
                imageList.Images.Add (CustomizeIcons.BLANK, image);

            //  Get image to use for file nodes...

            image = IconUtils.GetImageByNameAndSize (CustomizeIcons.DGNFILE, imageSize, Bentley.MicroStation.WinForms.IconStyle.DEFAULT);
            if (null != image)
                imageList.Images.Add (CustomizeIcons.DGNFILE, image);

            //  Get image to use for file nodes...

            image = IconUtils.GetImageByNameAndSize (CustomizeIcons.REFERENCEDGN, imageSize, Bentley.MicroStation.WinForms.IconStyle.DEFAULT);
            if (null != image)
                imageList.Images.Add (CustomizeIcons.REFERENCEDGN, image);

            //  Get image to use for FOLDER node...

            image = IconUtils.GetImageByNameAndSize (CustomizeIcons.FOLDER, imageSize, Bentley.MicroStation.WinForms.IconStyle.DEFAULT);
            if (null != image)
                imageList.Images.Add (CustomizeIcons.FOLDER, image);

            //  Get image to use for FOLDER node...

            image = IconUtils.GetImageByNameAndSize (CustomizeIcons.FOLDEROPEN, imageSize, Bentley.MicroStation.WinForms.IconStyle.DEFAULT);
            if (null != image)
                imageList.Images.Add (CustomizeIcons.FOLDEROPEN, image);

            //  Get image to use for a TEMPLATE node...

            image = IconUtils.GetImageByNameAndSize (CustomizeIcons.TEMPLATE, imageSize, Bentley.MicroStation.WinForms.IconStyle.DEFAULT);
            if (null != image)
                imageList.Images.Add (CustomizeIcons.TEMPLATE, image);

            return imageList;
            }

        /// <summary>
        /// Initialize the Element Template Tree. Assumes that the container is
        /// properly sized already.
        /// </summary>
        /// <param name="toolbar">Toolbar to process buttons.</param>
        public void Initialize (ElementTemplatesToolBar toolbar)
            {
            ImageList = CreateAndInitializeImageList ();
            ImageKey = CustomizeIcons.BLANK;
			SelectedImageKey = CustomizeIcons.BLANK;
            SelectNodesMustHaveSameParent = true;

            //  Event handlers for the tree...
            this.BeforeLabelEdit += new NodeLabelEditEventHandler (this.HandleBeforeLabelEdit);
            this.AfterLabelEdit += new NodeLabelEditEventHandler (this.HandleAfterLabelEdit);
            this.MultiSelectChanged += new MultiSelectTreeViewEventHandler (this.HandleMultiSelectChange);
            this.VisibleChanged += new EventHandler (this.HandleVisibilityChanged);
            this.DoubleClick += new EventHandler (this.HandleDoubleClick);
            this.KeyDown += new KeyEventHandler (this.HandleKeyDown);

            //  DragDrop Event handlers
            this.ItemDrag += new ItemDragEventHandler (this.HandleItemDrag);
            this.DragOver += new DragEventHandler (this.HandleDragOver);
            this.DragDrop += new DragEventHandler (this.HandleDragDrop);
            this.DragLeave += new EventHandler (this.HandleDragLeave);

            ElementTemplatesContextMenu elementTemplatesContextMenu = new ElementTemplatesContextMenu (this);
            ContextMenuStrip = elementTemplatesContextMenu;
            elementTemplatesContextMenu.Initialize ();
            // The toolbar is stored before its own Initialize runs, so code reached from there can
            // already use ToolBar.
            m_ToolBar = toolbar;
            m_ToolBar.Initialize ();
            }

        /// <summary>
        /// Cancels label editing for nodes that are not editable template data nodes.
        /// </summary>
        private void HandleBeforeLabelEdit (object sender, NodeLabelEditEventArgs e)
            {
            // Only editable template data nodes may be renamed. File nodes, and nodes with any
            // other Tag, always have the edit cancelled.
            if ((null != e.Node) && (e.Node.Tag is ECXDataTreeNode))
                {
                ECXDataTreeNode node = e.Node.Tag as ECXDataTreeNode;
                if (true == node.IsReadOnly)
                    {
                    e.CancelEdit = true;
                    }
                }
            else
                {
                e.CancelEdit = true;
                }
            }

        private void HandleAfterLabelEdit (object sender, NodeLabelEditEventArgs e)
            {
            // Read the flag before clearing it, because it decides whether a cancelled edit of a
            // newly created node still refreshes the selector. The flag is cleared first, so every
            // exit path leaves it reset.
            bool newNodeAdded = m_newNodeAdded;
            ECXDataTreeNode dataNode = null;
            // Capture the active template's path before any rename, so that a cancelled edit can
            // restore the selector to it.
            string fullPath = (null == TemplateExtensionManager.ActiveElementTemplate) ? String.Empty : TemplateExtensionManager.ActiveElementTemplate.FullPath;
            m_newNodeAdded = false;
            // Empty labels, labels left unchanged by cancelling the edit, and nodes that are not
            // template data nodes cancel the rename.
            if ((null == e.Node) || (null == e.Label) || (null == e.Node.Tag) || (e.Label.Length < 1) ||
                (typeof (ECXDataTreeNode) != e.Node.Tag.GetType ()))
                e.CancelEdit = true;

            dataNode = e.Node.Tag as ECXDataTreeNode;
            // A label that is unchanged, compared case-sensitively, is treated as a cancel, so no
            // undo step or design file write is recorded.
            if ((true == dataNode.IsReadOnly) || (0 == String.Compare (e.Label, dataNode.Name)))
                e.CancelEdit = true;

            if (true == e.CancelEdit)
                {
                if (true == newNodeAdded)
                    TemplateExtensionManager.RefreshTemplateSelector (fullPath, true);
                return;
                }

            //  Make certain rename will not result in duplicate names...

            if ((null != dataNode.Parent) && (true == TemplateExtensionManager.NameAlreadyExist (e.Label, dataNode.Parent, dataNode)))
                {
                string msg = String.Format (TemplateManager.GetLocalizedString ("RenameWarning_DuplicateName"), e.Label);
                Bentley.MicroStation.Application.MessageCenter.ShowInfoMessage (msg, msg, false);
                e.CancelEdit = true;
                return;
                }

            if (false == CustomizeDialog.ValidateName (e.Label))
                {
                e.CancelEdit = true;
                return;
                }

            // The rename and the path updates are recorded under one undo step.
            UndoMark marker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_RenameItem"), true);
            if (null != marker)
                {
                //  Delete old reference from any template pathway entries...

                string oldTemplatePath = dataNode.FullPath;

                dataNode.Name = e.Label;
                // The write must come before the new path is read, because FullPath is built from
                // the updated Name.
                dataNode.WriteToDesignFile (false);  // this marks it dirty but doesn't force an expensive xattribute delete/recreate
                string newTemplatePath = dataNode.FullPath;

                //  Get updated file data...
                DgnFileEntry fileEntry = TemplateExtensionManager.ToolBoxDataTree.GetFileEntryByDgnFileP (dataNode.DgnFilePtr);
                if (null != fileEntry && fileEntry.GetNodeCount (false) > 0)
                    TemplateManager.Instance.UpdateExistingTemplatePathReferences (oldTemplatePath, newTemplatePath, fileEntry.Nodes);

                marker.Clear ();

                // Read after the rename, because the active template may be the node that was just
                // renamed.
                string currentPath = (null == TemplateExtensionManager.ActiveElementTemplate) ? string.Empty : TemplateExtensionManager.ActiveElementTemplate.FullPath;

                //  Refresh the selector to account for all new names...
                TemplateExtensionManager.RefreshTemplateSelector (currentPath, true);
                }
            }

        private void HandleMultiSelectChange (object senderIn, MultiSelectTreeViewEventArgs eventArgsIn)
            {
            RefreshPropertyGridDisplay ();
            }

        /// <summary>
        /// Handle the VisibleChanged event.
        ///Ensure the toolbar enable tools get called when visible property
        ///becomes active.
        /// </summary>
        private void HandleVisibilityChanged (object sender, EventArgs e)
            {
            if (true == this.Visible)
                ToolBar.EnableTools ();
            }

        private void HandleDoubleClick (object sender, EventArgs e)
            {
            MultiSelectTreeView tree = sender as MultiSelectTreeView;
            if (null == tree)
                return;
            // A double click activates only when exactly one node is selected and it is a
            // template, not a group.
            if (1 != tree.SelectedNodes.Count)
                return;

            if (tree.SelectedNodes[0].Tag is ECXDataTreeNode)
                {
                ECXDataTreeNode node = tree.SelectedNodes[0].Tag as ECXDataTreeNode;
                if (false == node.AllowChildren)
                    TemplateManager.Instance.ActivateElementTemplate (node, false, true);
                }
            }

        private void HandleKeyDown (object sender, KeyEventArgs e)
            {
            e.Handled = false;
            MultiSelectTreeView tree = sender as MultiSelectTreeView;
            if (null == tree)
                return;

            // Each shortcut marks the key as handled and suppresses the key press, so the tree's
            // own key handling does not also act on it. A shortcut that is not allowed beeps.
            if ((Keys.Delete == e.KeyCode) && (true == e.KeyCode.Equals (Keys.Delete)))
                {
                e.Handled = true;
                e.SuppressKeyPress = true;
                if (0 < tree.SelectedNodes.Count && true == GetEnableValue (SelectedNodes, "Delete"))
                    DeleteTemplateNodes (null);
                else
                    System.Console.Beep ();
                }
            else if ((Keys.X == e.KeyCode) && (true == e.Control))
                {
                e.Handled = true;
                e.SuppressKeyPress = true;
                if (0 < tree.SelectedNodes.Count && true == GetEnableValue (SelectedNodes, "Cut"))
                    {
                    UndoMark marker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_CutTemplate"), false);
                    LoadSelectedIntoClipboard (true, marker);
                    // Clearing the mark closes the cut's undo step after the nodes are removed.
                    marker.Clear ();
                    }
                else
                    System.Console.Beep ();
                }
            else if ((Keys.C == e.KeyCode) && (true == e.Control))
                {
                e.Handled = true;
                e.SuppressKeyPress = true;
                if (0 < tree.SelectedNodes.Count && true == GetEnableValue (SelectedNodes, "Copy"))
                    LoadSelectedIntoClipboard (false, null);
                else
                    System.Console.Beep ();
                }
            else if ((Keys.V == e.KeyCode) && (true == e.Control))
                {
                e.Handled = true;
                e.SuppressKeyPress = true;
                // Paste needs exactly one target node, and it goes inside that node.
                if (1 == tree.SelectedNodes.Count && true == GetEnableValue (SelectedNodes, "Paste"))
                    {
                    UndoMark marker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_PasteTemplate"), false);
                    PasteFromClipboard (this.SelectedNodes[0], marker, DropHints.DROP_HINT_PASTE_INSIDE);
                    marker.Clear ();
                    }
                else
                    System.Console.Beep ();
                }
            }

        private void HandleItemDrag (object sender, ItemDragEventArgs e)
            {
            TreeNode node = e.Item as TreeNode;
            if (null == node)
                return;

            // Drag and drop reuses the copy path: the selection is serialised to the clipboard
            // first, then that same object is handed to DoDragDrop.
            LoadSelectedIntoClipboard (false, null);
            this.DropTarget = null;

            //  Drag and Drop can only be performed from system clipboard, so get that
            //  so we can transfer drag and drop data there...
            IDataObject cbData = Clipboard.GetDataObject ();
            if (null == cbData)
                return;

            ClipBoardNodeData data = (ClipBoardNodeData) cbData.GetData (typeof (ClipBoardNodeData));
            if (null == data)
                return;

            // Auto scroll is only on while a drag is in progress, so the tree can scroll when the
            // pointer nears an edge. DoDragDrop blocks until the drop ends, so the flag is turned
            // off again straight after it.
            this.AutoScroll = true;
            this.DoDragDrop (data, DragDropEffects.Copy | DragDropEffects.Move);
            this.DropTarget = null;
            this.AutoScroll = false;
            }
        
        internal void HandleDragOver (object sender, DragEventArgs e)
            {
            // Start with no effect, so that every early return below refuses the drop and clears
            // the drop marker.
            e.Effect = DragDropEffects.None;

            // Drag data is read back from the system clipboard instead of from the event
            // arguments. HandleItemDrag put it there before the drag started.
            IDataObject cbData = Clipboard.GetDataObject ();
            if (null == cbData)
                {
                this.DropTarget = null;
                return;
                }

            ClipBoardNodeData data = (ClipBoardNodeData) cbData.GetData (typeof (ClipBoardNodeData));
            if ((null == data) || (false == data.DataDescription.Equals ("TemplatesTreeNodes")))
                {
                this.DropTarget = null;
                return;
                }

            Point formCoordinate = this.PointToClient (new Point (e.X, e.Y));
            TreeNode targetTreeNode = this.GetNodeAt (formCoordinate);

            if (null == targetTreeNode)
                {
                this.DropTarget = null;
                return;
                }

            ECXDataTreeNode targetDataNode = targetTreeNode.Tag as ECXDataTreeNode;
            DgnFileEntry targetFileEntry = targetTreeNode.Tag as DgnFileEntry;
            if (null != targetDataNode && true == targetDataNode.IsReadOnly)
                {
                this.DropTarget = null;
                return;
                }
            
            //  Must have an ECXDataTreeNode or a DgnFileEntry.

            if ((null == targetDataNode) && (null == targetFileEntry))
                {
                this.DropTarget = null;
                return;
                }

            //  TargetTreeNode cannot be a DgnFileEntry if it is read-only...

            if ((null != targetFileEntry) && (true == targetFileEntry.IsReadOnly))
                {
                this.DropTarget = null;
                return;
                }

            //  Finally cannot drop onto myself...

            if (false == CustomizeDialog.TargetNodeIsInDragCollection (this.SelectedNodes, targetTreeNode))
                {
                // A file node cannot take templates directly; templates must live inside a group.
                // So dragging data that holds leaf templates onto a file node leaves the effect at
                // None.
                bool containsLeaf = ((null != targetFileEntry) && (true == data.ContainsLeafNodes)) ? true : false;

                //  No leaf nodes at the top...

                if (false == containsLeaf)
                    {
                    // Bit 8 of KeyState is the Ctrl key during a drag. With Ctrl held and Copy
                    // allowed, the drop is a copy. Otherwise it is a move, which is refused when
                    // any dragged node, or any node below one, is read-only or in use, because a
                    // move deletes the originals.
                    if (0 != (e.KeyState & 8) && 0 != (e.AllowedEffect & DragDropEffects.Copy))
                        e.Effect = DragDropEffects.Copy;
                    else
                        if (0 != (e.AllowedEffect & DragDropEffects.Move))
                            {
                            if (true == AnyTemplateNodeInUseOrNotInActiveFile (this.SelectedNodes))
                                e.Effect = DragDropEffects.None;
                            else
                                e.Effect = DragDropEffects.Move;
                            }

                    if (DragDropEffects.None != e.Effect)
                        {
                        // The position within the target's row height, as a fraction from 0 at the
                        // top to 1 at the bottom, chooses between above, inside and below.
                        double positionRelative = GetPositionRelativeToNodeHeight (formCoordinate, targetTreeNode);
                        DropHints hint = DetermineDropHints (targetTreeNode, targetDataNode, positionRelative, data.ContainsLeafNodes);
                        DropNodeData newDropData = new DropNodeData (targetTreeNode, hint);
                        this.DropTarget = newDropData;
                        return;
                        }
                    }
                }

            this.DropTarget = null;
            }

        private void HandleDragDrop (object sender, DragEventArgs e)
            {
            //  Begin drop location selection process...

            DropHints hints = this.DropTarget.Hints;
            TreeNode targetTreeNode = this.DropTarget.DropNode;
            this.DropTarget = null;

            //  Get dropped node data...

            if (false == e.Data.GetDataPresent (typeof (ClipBoardNodeData)))
                return;

            ClipBoardNodeData data = (ClipBoardNodeData) e.Data.GetData (typeof (ClipBoardNodeData));
            if ((null == data) || (false == data.DataDescription.Equals ("TemplatesTreeNodes")))
                return;

            // The DragOver checks are repeated because the drop can happen on a target whose state
            // changed after the last DragOver.
            ECXDataTreeNode targetDataNode = targetTreeNode.Tag as ECXDataTreeNode;
            DgnFileEntry targetFileEntry = targetTreeNode.Tag as DgnFileEntry;
            if (null != targetDataNode && true == targetDataNode.IsReadOnly)
                {
                return;
                }

            //  Must have an ECXDataTreeNode or a DgnFileEntry.

            if ((null == targetDataNode) && (null == targetFileEntry))
                {
                return;
                }

            //  TargetTreeNode cannot be a DgnFileEntry if it is read-only...

            if ((null != targetFileEntry) && (true == targetFileEntry.IsReadOnly))
                {
                return;
                }

            if (true == CustomizeDialog.TargetNodeIsInDragCollection (this.SelectedNodes, targetTreeNode))
                return;

            BeginUpdate ();

            // One undo mark covers both the delete of the originals and the paste, so a single
            // undo reverses the whole drag.
            UndoMark topMarker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_TemplateDragAndDrop"), true);

            //  If this is a MOVE, then delete original node before paste, otherwise it's a copy, so simply paste.
            if (DragDropEffects.Move == e.Effect)
                {
                // Removes nodes from the end of the selection so that earlier indexes stay valid
                // while nodes are deleted.
                for (int index = this.SelectedNodes.Count - 1; index >= 0; index--)
                    {
                    TreeNode node = this.SelectedNodes[index];

                    ECXDataTreeNode dataNode = node.Tag as ECXDataTreeNode;
                    if ((null != dataNode) && (false == dataNode.IsReadOnly) && (false == TemplateExtensionManager.IsTemplateInUse (dataNode)))
                        {
                        dataNode.DeleteFromDesignFile (true);
                        this.DeleteNode (node);
                        }
                    }
                }

            EndUpdate ();

            PasteFromClipboard (targetTreeNode, topMarker, hints);
            
            topMarker.Clear ();
            }

        internal void HandleDragLeave (object sender, EventArgs e)
            {
            this.DropTarget = null;
            }

        public void CreateNewTemplate (TreeNode selectedTreeNode, ref Bentley.Internal.MicroStation.UndoMark marker)
            {
            IECXDataTreeNodeCollectionOwner parent = null;
            TreeNode groupNode = selectedTreeNode;
            TreeNode placementBaseNode = selectedTreeNode;
            int newSortValue = 1;
            int newIndex = 0;

            if (selectedTreeNode.Tag is DgnFileEntry)
                {
                // if parent node is root node, create new group at tail of root node.
                groupNode = CreateNewTemplateGroup (selectedTreeNode, false, ref marker);
                if (null == groupNode)
                    return;
                }

            ECXDataTreeNode newNodeParent = (ECXDataTreeNode) groupNode.Tag;
            if (true == newNodeParent.IsReadOnly)
                return;

            if (true == newNodeParent.AllowChildren)
                {
                //  If parent node is a group node, create new node at tail of group node.
                placementBaseNode = groupNode;
                parent = newNodeParent;
                // A new template inside a group goes at the end. A sort value of -1 is what is
                // passed to the data node for an appended child in this case.
                newIndex = placementBaseNode.GetNodeCount (false);
                newSortValue = -1;
                }
            else
                {
                //  If parent node is not a group node, create new node below the parent node.
                placementBaseNode = groupNode.Parent;
                parent = placementBaseNode.Tag as IECXDataTreeNodeCollectionOwner;
                newIndex = groupNode.Index + 1;

                // Gives the new template the sort value after its preceding sibling and renumbers
                // the following siblings from two above that, so that the order holds once the
                // data is sorted. For example, if the preceding sibling has 3, the new node gets 4
                // and the following siblings get 6, 7 and so on.
                if (0 < newIndex)
                    {
                    ECXDataTreeNode preceedingNode = (ECXDataTreeNode) placementBaseNode.Nodes[newIndex - 1].Tag;
                    newSortValue = preceedingNode.SortValue + 1;
                    int shiftValue = newSortValue + 2;

                    for (int index = newIndex; index < placementBaseNode.GetNodeCount (false); index++)
                        {
                        ECXDataTreeNode node = (ECXDataTreeNode) placementBaseNode.Nodes[index].Tag;
                        node.SortValue = shiftValue++;
                        node.WriteToDesignFile (false);
                        marker.Modified = true;
                        }
                    }
                }

            if ((null != placementBaseNode) && (null != parent))
                {
                string name = CustomizeDialog.GetNextAvailableName (TemplateManager.GetLocalizedString ("LABEL_NewTemplate"), parent);
                ECXDataTreeNode newNode = new ECXDataTreeNode (TemplateExtensionManager.ElementTemplateDataTree, name, parent, newSortValue, false);
                //  Don't do this if caller's intent was to disable defaulting of newly created templates
                if (false == Bentley.Internal.MicroStation.Environment.IsVariableDefined ("_USTN_SUPRESS_NEWTEMPLATEDEFAULTS"))
                    TemplateExtensionManager.CreateDefaultTemplateData (newNode);

                //  Create new tree view node for the new template item. Set node tag & icon properties...
                TreeNode newTreeNode   = new TreeNode (name);
                newTreeNode.ImageKey   = CustomizeIcons.TEMPLATE;
                newTreeNode.SelectedImageKey = CustomizeIcons.TEMPLATE;
                newTreeNode.ForeColor  = SystemColors.WindowText;
                newTreeNode.BackColor  = SystemColors.Window;                

                if (null != newTreeNode)
                    {
                    newTreeNode.Tag = newNode;
                    placementBaseNode.Nodes.Insert (newIndex, newTreeNode);
                    newNode.WriteToDesignFile (false);
                    marker.Modified = true;
                    // Marks the node as new, so the label edit handler still refreshes the
                    // selector when the user cancels the rename that follows.
                    m_newNodeAdded = true;
                    newTreeNode.EnsureVisible ();
                    this.SelectNode (newTreeNode, false, false);
                    BeginNodeRename (newTreeNode);
                    }
                }
            }

        public TreeNode CreateNewTemplateGroup (TreeNode selectedTreeNode, bool makeVisible, ref Bentley.Internal.MicroStation.UndoMark marker)
            {
            IECXDataTreeNodeCollectionOwner parent = null;
            TreeNode placementBaseNode = selectedTreeNode;
            int newSortValue = 1;
            int newIndex = 1;

            if (selectedTreeNode.Tag is ECXDataTreeNode)
                {
                ECXDataTreeNode node = selectedTreeNode.Tag as ECXDataTreeNode;
                if (true == node.IsReadOnly)
                    return null;
                
                //  Put new node just below currently selected node, but as child of that same
                //  node if it is a-group parent.

                if (true == node.AllowChildren)
                    {
                    // If the tag type is a template folder tag type, that means the new group becomes a sub group of the selected node.
                    placementBaseNode = selectedTreeNode;
                    parent = selectedTreeNode.Tag as IECXDataTreeNodeCollectionOwner;
                    newSortValue = -1;
                    newIndex = placementBaseNode.GetNodeCount (false);
                    }
                else
                    {
                    //  Put new node just below currently selected node, and as sibling of that node.
                    placementBaseNode = selectedTreeNode.Parent;
                    parent = placementBaseNode.Tag as IECXDataTreeNodeCollectionOwner;
                    newSortValue = node.SortValue + 1;
                    newIndex = selectedTreeNode.Index + 1;
                    // Siblings after the insert point are renumbered from the new node's value
                    // plus one, so the new group sorts directly after the selected node. For
                    // example, selected at 3 gives the new group 4 and the siblings after it 5, 6
                    // and so on.
                    int latterNodeSortValue = newSortValue + 1;

                    for (int index = newIndex; index < placementBaseNode.GetNodeCount (false); index++)
                        {
                        TreeNode latterTempNode = placementBaseNode.Nodes[index];
                        ECXDataTreeNode latterNode = latterTempNode.Tag as ECXDataTreeNode;
                        if (null != latterNode)
                            {
                            latterNode.SortValue = latterNodeSortValue++;
                            latterNode.WriteToDesignFile (false);
                            marker.Modified = true;
                            }
                        }
                    }
                }
            else if (selectedTreeNode.Tag is DgnFileEntry)
                {
                placementBaseNode = selectedTreeNode;
                parent = selectedTreeNode.Tag as IECXDataTreeNodeCollectionOwner;
                newSortValue = -1;
                newIndex = placementBaseNode.GetNodeCount (false);
                }

            if ((null != placementBaseNode) && (null != parent))
                {
                string name = CustomizeDialog.GetNextAvailableName (TemplateManager.GetLocalizedString ("LABEL_NewTemplateGroup"), parent);
                // The new group's data node is created with newSortValue, or one past the child
                // count when it is appended. The tree insert position comes from newIndex.
                ECXDataTreeNode newNode = new ECXDataTreeNode (TemplateExtensionManager.ElementTemplateDataTree, name, parent, (0 > newSortValue) ? (parent.GetNodeCount (false) + 1) : newSortValue, true);

                //  Create new tree view node for a new folder group. Set node tag & icon properties...
                TreeNode newTreeNode = new TreeNode (name);
                newTreeNode.ImageKey   = CustomizeIcons.FOLDER;
                newTreeNode.SelectedImageKey = CustomizeIcons.FOLDEROPEN;                
                newTreeNode.ForeColor  = SystemColors.WindowText;
                newTreeNode.BackColor  = SystemColors.Window;                

                if (null != newTreeNode)
                    {
                    newTreeNode.Tag = newNode;
                    // Insert only works for an index within an existing collection, so an empty
                    // parent gets Add instead.
                    if (0 < placementBaseNode.GetNodeCount (false))
                        {
                        placementBaseNode.Nodes.Insert (newIndex, newTreeNode);
                        }
                    else
                        placementBaseNode.Nodes.Add (newTreeNode);

                    newNode.WriteToDesignFile (false);
                    marker.Modified = true;

                    if (true == makeVisible)
                        {
                        newTreeNode.EnsureVisible ();
                        this.SelectNode (newTreeNode, false, false);
                        BeginNodeRename (newTreeNode);
                        }
                    return newTreeNode;
                    }
                }
            return null;
            }

        internal DropHints DetermineDropHints (TreeNode targetTreeNode, ECXDataTreeNode targetDataNode, double dropPositionIn, bool dataContainsLeaf)
            {
            // A template cannot hold children, so over a template the drop goes above it (top
            // half) or below it (bottom half).
            if ((null != targetDataNode) && (false == targetDataNode.AllowChildren))
                {
                //  If target node is a leaf node, then can paste above or below only...
                if (dropPositionIn < 0.5)
                    return (DropHints.DROP_HINT_PASTE_ABOVE);
                else
                    return (DropHints.DROP_HINT_PASTE_BELOW);
                }

            //  if folder node
            bool pasteAbovePossible = true;
            bool pasteBelowPossible = true;

            // If the drop target node is a DgnFileEntry (parent node is same as target node).

            if (null == targetDataNode)
                return (DropHints.DROP_HINT_PASTE_INSIDE);

            // Directly under a file only groups may sit, so a drag holding templates next to a
            // top-level group can only go inside that group.
            if (targetDataNode.Parent == targetDataNode.ParentDgnFile)
                // If the drag target happens to be a leaf node...
                if (true == dataContainsLeaf)
                    {
                    pasteAbovePossible = false;
                    pasteBelowPossible = false;
                    }

            //  If youre over a node that has children, and it's expanded, then paste will always be
            //  below the folder...

            if (true == targetTreeNode.IsExpanded)
                {
                if ((true == pasteAbovePossible) && (dropPositionIn < 0.5 ))
                    return DropHints.DROP_HINT_PASTE_ABOVE;
                else
                    return DropHints.DROP_HINT_PASTE_BELOW;
                }

            // For a collapsed group, the top quarter means above, the bottom quarter means below
            // and the middle half means inside. For example, a position of 0.1 gives above, 0.5
            // gives inside and 0.9 gives below.
            if ((true == pasteAbovePossible) && (dropPositionIn < 0.25))
                return DropHints.DROP_HINT_PASTE_ABOVE;

            if ((true == pasteBelowPossible) && (dropPositionIn > 0.75))
               return DropHints.DROP_HINT_PASTE_BELOW;

            return DropHints.DROP_HINT_PASTE_INSIDE;
            }

        /// <summary>
        /// Determines if the pasted clipboard data contains any orphaned templates
        /// (i.e., those that are not in groups).  The parameter cbData must be a
        /// ClipBoardNodeData class.
        /// </summary>
        /// <param name="cbData"></param>
        /// <returns></returns>
        private bool PasteDataContainsOrphanedTemplates (ClipBoardNodeData cbData)
            {
            //  Convert string stashed on clipboard to Xml...

            XmlDocument document = new XmlDocument ();
            document.LoadXml (cbData.XmlNodeData);

            //  Create requisite XmlNamespaceManager for XPath...

            XmlNamespaceManager namespaceMgr = new XmlNamespaceManager (document.NameTable);
            // These prefixes are registered so the XPath lookup can resolve them in the clipboard
            // XML.
            namespaceMgr.AddNamespace ("ustnCT", "Ustn_CustomTool.01.00");
            namespaceMgr.AddNamespace ("ustnEP", "Ustn_ElementParams.01.00");

            XmlNode rootNode = document.SelectSingleNode (cbData.DataDescription, namespaceMgr);
            if (null == rootNode)
                return false;

            // Templates at the top level of the clipboard XML, marked allowChildren='false', are
            // the orphans. Templates inside groups are nested deeper and are not matched.
            XmlNodeList orphanTemplateNodes = rootNode.SelectNodes ("NodeData[@allowChildren='false']");
            if (0 < orphanTemplateNodes.Count)
                return true;    // There are orphan templates

            return false;       // There are no orphan templates
            }

        internal void LoadSelectedIntoClipboard (bool cutNode, UndoMark marker)
            {
            if (0 < this.SelectedNodes.Count)
                {
                ClipBoardNodeData cbData = new ClipBoardNodeData ("TemplatesTreeNodes");
                cbData.LoadFromECXDataNodeNodes (this.SelectedNodes); // new tree data from selectedNodes
                // The second argument keeps the data on the clipboard after the application exits.
                Clipboard.SetDataObject (cbData, true);

                if (true == cutNode)
                    {
                    this.BeginUpdate ();

                    //  Must do this in reverse order of List...
                    IList nodesToProcess = new ArrayList (this.SelectedNodes);

                    // Removes nodes from the end so that deleting a node does not shift the
                    // earlier entries still to be handled. The list is a copy, so it does not
                    // change as the selection changes.
                    for (int index = nodesToProcess.Count - 1; index >= 0; index--)
                        {
                        TreeNode node = nodesToProcess[index] as TreeNode;
                        if (null != node)
                            {
                            ECXDataTreeNode dataNode = node.Tag as ECXDataTreeNode;
                            // Read-only and in-use nodes stay in place during a cut. They are
                            // still on the clipboard, so pasting them makes a copy.
                            if ((null != dataNode) && (false == dataNode.IsReadOnly) && (false == TemplateExtensionManager.IsTemplateInUse (dataNode)))
                                {
                                dataNode.DeleteFromDesignFile (true);
                                marker.Modified = true;
                                this.DeleteNode (node);
                                }
                            }
                        }

                    this.EndUpdate ();
                    this.SelectNode (null, false, false);
                    TemplateExtensionManager.RefreshTemplateSelector (null, true);
                    }
                ToolBar.EnableTools ();
                }
            }

        private bool DeleteTemplateFromDesignFile (TreeNode treeNodeToDelete)
            {
            bool deleteSucceeded = true;
            ECXDataTreeNode treeNodeData = (ECXDataTreeNode) treeNodeToDelete.Tag;

            //  If this is a directory node, delete children (template nodes) first...

            if (true == treeNodeData.AllowChildren)
                {
                // Children of a group are deleted from the last one to the first, and the group
                // itself only if every child was deleted. Otherwise the group stays with its
                // remaining children.
                for (int nodeIndex = treeNodeToDelete.GetNodeCount (false) - 1; nodeIndex >= 0; nodeIndex--)
                    {
                    TreeNode node = treeNodeToDelete.Nodes[nodeIndex];
                    if (null == node)
                        {
                        deleteSucceeded = false;
                        }
                    else
                        {
                        if (false == DeleteTemplateFromDesignFile (node))
                            {
                            deleteSucceeded = false;
                            }
                        }
                    }
                }

            if (true == deleteSucceeded)
                {
                //  If this node is not null, is not read-only, and is a template node, then check to see
                //  if it is in use.  If not in use, delete it from the template conainer; otherwise return
                //  an error...

                if ((null != treeNodeData) && (false == treeNodeData.IsReadOnly))
                    {
                    bool deleteActiveTemplate = false;
                    // If it is in use, return false;
                    if (true == TemplateExtensionManager.IsTemplateInUse (treeNodeData))
                        {
                        string msg = String.Format (TemplateManager.GetLocalizedString ("MSG_UnableToDeleteUsedTemplate"), treeNodeData.FullPath);
                        Bentley.MicroStation.Application.MessageCenter.ShowInfoMessage (msg, msg, false);
                        return false;
                        }
                    // If the tree node being deleted is the current active template, remember this so we can deactivate the template for placement afterwards.
                    if (treeNodeData == TemplateExtensionManager.ActiveElementTemplate)
                        deleteActiveTemplate = true;

                    treeNodeData.DeleteFromDesignFile (false);
                    this.DeleteNode (treeNodeToDelete);

                    //  If matched current active node...
                    if (true == deleteActiveTemplate)
                        TemplateExtensionManager.ActivateElementTemplateInstance (null, false);

                    return true;
                    }
                else
                    return false;
                }
            return false;
            }

        internal void DeleteTemplateNodes (TreeNode selectedTreeNode)
            {
            IList nodesToProcess = null; // List to work with for this operation...
            TreeNode nodeToSelect = null;

            //  If the caller specified a selectedTreeNode, then build a custom list here...
            if (null != selectedTreeNode)
                {
                nodesToProcess = new ArrayList ();
                nodesToProcess.Add (selectedTreeNode);
                }
            else
                nodesToProcess = new ArrayList (this.SelectedNodes);

            //  Deselect all nodes before we go through the process of deletion...
            this.SelectNode (null, false, false);
            
            if (0 < nodesToProcess.Count)
                {
                // The node to select afterwards is the visible node just above the first one to
                // delete, or else the first root node. It is taken before any deletion, while the
                // node is still in the tree.
                TreeNode firstTreeNode = (TreeNode)nodesToProcess[0];
                nodeToSelect = firstTreeNode.PrevVisibleNode;
                }

            // When there is no node above, fall back to the first root node, if the tree has any.
            if ((null == nodeToSelect) && (0 < this.GetNodeCount (false)))
                nodeToSelect = this.Nodes[0];
            
            UndoMark marker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_DeleteTemplateNodes"), true);

            //  Must do this in reverse order of List...
            for (int index = nodesToProcess.Count - 1; index >= 0; index--)
                {
                TreeNode node = (TreeNode) nodesToProcess[index];
                if (null != node)
                    {
                    DeleteTemplateFromDesignFile (node);
                    }
                }

            marker.Clear ();

            // This EndUpdate pairs with the BeginUpdate made by the deletes that ran through the
            // tree's own updates.
            this.EndUpdate ();
            
            if (null != nodeToSelect)
                {
                this.SelectNode (nodeToSelect, false, false);
                }

            TemplateExtensionManager.RefreshTemplateSelector (null, true);
            }

        internal bool AnyTemplateNodeInUseOrNotInActiveFile (ICollection dragCollection)
            {
            foreach (TreeNode node in dragCollection)
                {
                ECXDataTreeNode dataNode = node.Tag as ECXDataTreeNode;
                // A node that is not a template data node, is read-only or is in use blocks the
                // move. The check goes down through all descendants, so one such node anywhere
                // inside a dragged group blocks it.
                if ((null == dataNode)
                    || (true == dataNode.IsReadOnly)
                    || (true == TemplateExtensionManager.IsTemplateInUse (dataNode)))
                    return true;
                if (0 < node.GetNodeCount (false) && true == AnyTemplateNodeInUseOrNotInActiveFile (node.Nodes))
                    return true;
                }
            return false;
            }

        /// <summary>
        /// Given clipboard data (from a LoadSelectionIntoClipboard), move the ndoes into the database at the selected tree position.
        /// </summary>
        /// <param name="pasteLocationNode"></param>
        /// <param name="cbData"></param>
        private void HandlePasteClipboardData (TreeNode pasteLocationNode, ClipBoardNodeData cbData, DropHints dropHints)
            {
            // Calculate the base sort value for the paste location and set up the paste location node.
            int currentBaseSortValue = 1;
            int pasteSortValue       = 1;
            // Defaults to a paste above the target, at the target's own index.
            int newTreeNodeInsertPos = pasteLocationNode.Index; // Default to paste above, which is usual case anyway...
            TreeNode newTreeNodeParent = pasteLocationNode;
            IECXDataTreeNodeCollectionOwner newDataNodeParent = null;

            //  If pasting into a DgnFileEntry, then this is always an insertion after the last of the nodes...
            if (pasteLocationNode.Tag is DgnFileEntry)
                {
                // Pasting into a file node appends the nodes. 20000 stays above any normal sort
                // value, which are renumbered from 1, so the pasted nodes sort after the existing
                // ones. It also stays below 40000, so the count after the sort still recognises
                // them.
                pasteSortValue = 20000;
                DgnFileEntry dataTree = pasteLocationNode.Tag as DgnFileEntry;
                newDataNodeParent = dataTree;
                newTreeNodeInsertPos = newDataNodeParent.GetNodeCount (false);
                }
            else
                {
                ECXDataTreeNode pasteLocationData = pasteLocationNode.Tag as ECXDataTreeNode;
                if (true == pasteLocationData.AllowChildren)
                    // Paste previously saved tree node(s) into the folder node selected...
                    {
                    if (dropHints == DropHints.DROP_HINT_PASTE_INSIDE)
                        {
                        // Same append rule as a paste into a file node: 20000 places the pasted
                        // nodes after the folder's existing children once they are sorted.
                        pasteSortValue = 20000;
                        newDataNodeParent = pasteLocationData;
                        newTreeNodeInsertPos = newDataNodeParent.GetNodeCount (false);
                        }
                    else if (dropHints == DropHints.DROP_HINT_PASTE_BELOW)
                        {
                        if (true == pasteLocationNode.IsExpanded)
                            {
                            newDataNodeParent = pasteLocationData;
                            pasteSortValue = 1;
                            newTreeNodeInsertPos = 0;

                            //  Make sure this new item gets placed in the right place, then when we get
                            //  back from the recursion, we can just resort the entire template to establish
                            //  new sort order values...
                            if (0 < newDataNodeParent.GetNodeCount (false))
                                    {
                                    foreach (ECXDataTreeNode pasteChildNode in newDataNodeParent.Nodes)
                                        {
                                        // Pushes every existing child up by 40000, so that the
                                        // pasted nodes, which start at sort value 1, sort ahead of
                                        // them. This is how a paste below an expanded folder ends
                                        // up at the top of that folder. For example, children at 1
                                        // and 2 become 40001 and 40002.
                                        pasteChildNode.SortValue += 40000;
                                        }
                                    }
                            }
                        else
                            {
                            currentBaseSortValue = pasteLocationData.SortValue;

                            //  To paste below, the new insert pos needs to be one more than it is now...

                            newTreeNodeParent = pasteLocationNode.Parent;
                            pasteSortValue = 1;
                            newTreeNodeInsertPos = pasteLocationNode.Index + 1;
                            newDataNodeParent = newTreeNodeParent.Tag as IECXDataTreeNodeCollectionOwner;

                            // A target parent without a data collection ends the paste before
                            // anything is imported.
                            if (null == newDataNodeParent)
                                return;

                            //  Make sure this new item gets placed in the right place, then when we get
                            //  back from the recursion, we can just resort the entire template to establish
                            //  new sort order values...

                            if (0 < newDataNodeParent.GetNodeCount (false))
                                {
                                foreach (ECXDataTreeNode pasteChildNode in newDataNodeParent.Nodes)
                                    {
                                    // Siblings after the target go up by 40000 and the target and
                                    // earlier siblings go down by 40000. The pasted nodes,
                                    // starting at 1, then land between them. For example, with the
                                    // target at 3 and siblings 1 to 5: 1 to 3 become -39999 to
                                    // -39997, 4 and 5 become 40004 and 40005, and the paste goes
                                    // in at 1.
                                    if (pasteChildNode.SortValue > currentBaseSortValue)
                                        pasteChildNode.SortValue += 40000;
                                    else
                                        pasteChildNode.SortValue += -40000;
                                    }
                                }
                            }
                        }
                    else
                        {
                        currentBaseSortValue = pasteLocationData.SortValue;

                        // For pasting above, just use the insert pos specified...
                        newTreeNodeParent = pasteLocationNode.Parent;
                        pasteSortValue = 1;

                        newDataNodeParent = newTreeNodeParent.Tag as IECXDataTreeNodeCollectionOwner;
                        if (null == newDataNodeParent)
                            return;

                        //  Make sure this new item gets placed in the right place, then when we get
                        //  back from the recursion, we can just resort the entire template to establish
                        //  new sort order values...

                        if (0 < newDataNodeParent.GetNodeCount (false))
                            {
                            foreach (ECXDataTreeNode pasteChildNode in newDataNodeParent.Nodes)
                                {
                                // For a paste above, the comparison uses >= so the target itself
                                // moves past the pasted nodes. The paste below branch uses > so
                                // the target stays ahead of them.
                                if (pasteChildNode.SortValue >= currentBaseSortValue)
                                    pasteChildNode.SortValue += 40000;
                                else
                                    pasteChildNode.SortValue += -40000;
                                }
                            }
                        }
                    }
                else if (false == pasteLocationData.AllowChildren)
                    // Paste the previously saved tree node(s) above the leaf node selected...  
                    {
                    currentBaseSortValue = pasteLocationData.SortValue;

                    newTreeNodeParent = pasteLocationNode.Parent;
                    newDataNodeParent = newTreeNodeParent.Tag as IECXDataTreeNodeCollectionOwner;
                    pasteSortValue = 1;

                    // If pasting below, need to bump the insert marker down one...
                    if (dropHints == DropHints.DROP_HINT_PASTE_BELOW)
                        newTreeNodeInsertPos = pasteLocationNode.Index + 1;

                    if (0 < newDataNodeParent.GetNodeCount (false))
                        {
                        //  Make sure this new item gets placed in the right place, then when we get
                        //  back from the recursion, we can just resort the entire template to establish
                        //  new sort order values...

                        foreach (ECXDataTreeNode pasteChildNode in newDataNodeParent.Nodes)
                            {
                            // The leaf target branch uses the same split as the folder branches.
                            // For below, the target keeps its place ahead of the paste (>). For
                            // above, it moves after the paste (>=).
                            if (dropHints == DropHints.DROP_HINT_PASTE_BELOW)
                                {
                                if (pasteChildNode.SortValue > currentBaseSortValue)
                                    pasteChildNode.SortValue += 40000;
                                else
                                    pasteChildNode.SortValue += -40000;
                                }
                            else
                                {
                                if (pasteChildNode.SortValue >= currentBaseSortValue)
                                    pasteChildNode.SortValue += 40000;
                                else
                                    pasteChildNode.SortValue += -40000;
                                }
                            }
                        }
                    }
                }

            //  Attempt to paste the clipboard data into the database...

            int numBeforeNodes = 0;
            XmlDocument document = new XmlDocument ();
            // The clipboard payload is XML text whose root element is named by DataDescription,
            // here "TemplatesTreeNodes".
            document.LoadXml (cbData.XmlNodeData);

            XmlNode rootNode = document.SelectSingleNode (cbData.DataDescription);
            if (null != rootNode)
                {
                // Imports the clipboard XML under the chosen parent, with pasteSortValue as the
                // starting sort value. The offsets applied above only make sense relative to this
                // value.
                TemplateExtensionManager.ElementTemplateDataTree.ProcessImportDataFromXmlNode (newDataNodeParent, rootNode, true, pasteSortValue);
                }

            //  Resort the parent node, which will reorder all children and correct any ordering
            //  sortvalues that may have gotten hosed up above...

            if (null != newDataNodeParent)
                {
                // The import only assigns provisional sort values. Sorting here puts the shifted
                // originals and the pasted nodes in their final order before they are renumbered.
                newDataNodeParent.Nodes.SortDataNodes ();
                }

            int newSortMagnitude = 1;

            //  Again, correct any and all sortvalues inline with the new sort order...

            foreach (ECXDataTreeNode node in newDataNodeParent.Nodes)
                {
                // Children sitting between the paste value and 40000 are the pasted ones, because
                // every original child was pushed to 40000 or more, or to below zero, before the
                // import. This count is how many pasted nodes the selection step should highlight.
                // For example, pasting two templates with paste value 1 gives sort values 1 and 2,
                // so the count is 2.
                if ((node.SortValue >= pasteSortValue) && (node.SortValue < 40000))
                    {
                    numBeforeNodes++;
                    }

                // Renumbers the children 1, 2, 3 and so on in their sorted order, so the large
                // 40000 and 20000 offsets never stay in the design file. Every child is written
                // back, because each sort value may have changed.
                node.SortValue = newSortMagnitude++;
                node.WriteToDesignFile (false);
                }

            //  Now simply clear out all parent nodes an re-add their data nodes to reflect
            //  new ordering of original and pasted node(s)...

            this.ClearChildNodes (newTreeNodeParent);
            LoadNodeFromDataTree (newTreeNodeParent.Nodes, newDataNodeParent.Nodes, CustomizeIcons.FOLDER, CustomizeIcons.FOLDEROPEN, CustomizeIcons.TEMPLATE, CustomizeIcons.TEMPLATE);

            if (null != newTreeNodeParent)
                {
                // The insert position and the count of pasted nodes were worked out before the
                // rebuild. The selection step uses them to find the new nodes in the rebuilt list.
                TreeNode lastTreeInsertedNode = CustomizeDialog.SelectPastedTreeNodes ( newTreeNodeParent, newTreeNodeInsertPos, numBeforeNodes );
                if (null != lastTreeInsertedNode)
                    lastTreeInsertedNode.EnsureVisible ();
                }
            }

        /// <summary>
        /// Handle paste clipboard data from ElementTemplateContextMenu.
        /// </summary>
        /// <param name="pasteLocationNode">Treenode to paste below.</param>
        /// <param name="marker">Undo marker for paste operation.</param>
        internal void PasteFromClipboard (TreeNode pasteLocationNode, UndoMark marker, DropHints dropHints)
            {
            if (null != pasteLocationNode)
                {
                ClipBoardNodeData data = null;

                IDataObject cbData = Clipboard.GetDataObject ();
                if (null == cbData)
                    return;

                data = (ClipBoardNodeData) cbData.GetData (typeof (ClipBoardNodeData));
                if ((null == data) || (false == data.DataDescription.Equals ("TemplatesTreeNodes")))
                    return;

                // The paste and the rebuild of the parent run with drawing suspended, and the
                // selector is refreshed afterwards so it shows the new nodes.
                this.BeginUpdate ();

                HandlePasteClipboardData (pasteLocationNode, data, dropHints);
                marker.Modified = true;

                this.EndUpdate ();

                TemplateExtensionManager.RefreshTemplateSelector (null, true);
                }
            }

        internal bool GetEnableValue (IList nodesToProcess, string toolTypeName)
            {
            if (0 == nodesToProcess.Count)
                return false; // the other tools are not enabled

            if (toolTypeName.Equals ("NewGroup") ||
                toolTypeName.Equals ("NewItem"))
                {
                if (1 == nodesToProcess.Count)
                    {
                    TreeNode treeNode = nodesToProcess[0] as TreeNode;
                    if ((null != treeNode) && (treeNode.Tag is IECXDataTreeNodeCollectionOwner))
                        {
                        IECXDataTreeNodeCollectionOwner dataNodeContainer = treeNode.Tag as IECXDataTreeNodeCollectionOwner;
                        if ((null != dataNodeContainer) && (false == dataNodeContainer.IsReadOnly))
                            {
                            if (treeNode.Tag is ECXDataTreeNode)
                                {
                                ECXDataTreeNode dataNode = treeNode.Tag as ECXDataTreeNode;
                                if (null == dataNode)
                                    return false;
                                }
                            return true;
                            }
                        }
                    }
                }
            else if (toolTypeName.Equals ("Activate"))
                {
                if (1 == nodesToProcess.Count)
                    {
                    TreeNode treeNode = nodesToProcess[0] as TreeNode;
                    if ((null != treeNode) && (treeNode.Tag is ECXDataTreeNode))
                        {
                        ECXDataTreeNode dataNode = treeNode.Tag as ECXDataTreeNode;
                        if ((null != dataNode) && (false == dataNode.AllowChildren))
                            return true;
                        }
                    }
                }
            else if (toolTypeName.Equals ("Cut") ||
                    toolTypeName.Equals ("Delete") ||
                    toolTypeName.Equals ("Copy"))
                {
                bool cutPossible = true;
                bool deletePossible = true;
                bool copyPossible = true;
                foreach (TreeNode node in nodesToProcess) // selected nodes
                    {
                    ECXDataTreeNode dataNode = node.Tag as ECXDataTreeNode;
                    // A node that is not a data node, or that does not allow export, disables all
                    // three actions and ends the scan.
                    if ((null == dataNode) || (false == dataNode.AllowsExports))
                        {
                        cutPossible = false;
                        deletePossible = false;
                        copyPossible = false;
                        break;
                        }

                    // Read-only or in-use nodes can still be copied but not cut or deleted,
                    // because cut and delete remove the data.
                    if ((true == dataNode.IsReadOnly) || (true == TemplateExtensionManager.IsTemplateInUse (dataNode)))
                        {
                        cutPossible = false;
                        deletePossible = false;
                        }
                    else if ((true == cutPossible) || (true == deletePossible))
                        if ((0 < node.GetNodeCount (false)) && (true == AnyTemplateNodeInUseOrNotInActiveFile (node.Nodes)))
                            {
                            cutPossible = false;
                            deletePossible = false;
                            }
                    }

                if (toolTypeName.Equals ("Cut"))
                    return cutPossible;
                else if (toolTypeName.Equals ("Copy"))
                    return copyPossible;
                else if (toolTypeName.Equals ("Delete"))
                    return deletePossible;
                }
            else if (toolTypeName.Equals ("Paste"))
                {
                if (1 == nodesToProcess.Count)
                    {
                    TreeNode treeNode = nodesToProcess[0] as TreeNode;
                    if ((null != treeNode) && (treeNode.Tag is IECXDataTreeNodeCollectionOwner))
                        {
                        IECXDataTreeNodeCollectionOwner dataNodeContainer = treeNode.Tag as IECXDataTreeNodeCollectionOwner;
                        if ((null != dataNodeContainer) && (false == dataNodeContainer.IsReadOnly))
                            {
                            if (treeNode.Tag is ECXDataTreeNode)
                                {
                                ECXDataTreeNode dataNode = treeNode.Tag as ECXDataTreeNode;
                                // Paste needs a single writable target, and a template data node
                                // must be a group. A file node is also accepted.
                                if ((null == dataNode) || (false == dataNode.AllowChildren))
                                    return false;
                                }

                            IDataObject cbData = Clipboard.GetDataObject ();
                            if (null != cbData)
                                {
                                ClipBoardNodeData data = (ClipBoardNodeData) cbData.GetData (typeof (ClipBoardNodeData));
                                if ((null != data) && (true == data.DataDescription.Equals ("TemplatesTreeNodes")))
                                    {
                                    // A file node cannot hold templates directly, so pasting data
                                    // with templates outside any group onto a file node is
                                    // disabled.
                                    ECXDataTreeNode parentNode = treeNode.Tag as ECXDataTreeNode;
                                    if ((null == parentNode) && (true == PasteDataContainsOrphanedTemplates (data)))
                                        return false;
                                    return true;
                                    }
                                }
                            }
                        }
                    }
                }
            else if (toolTypeName.Equals ("Rename"))
                {
                if (1 == nodesToProcess.Count)
                    {
                    TreeNode treeNode = nodesToProcess[0] as TreeNode;
                    if (null != treeNode)
                        {
                        ECXDataTreeNode dataNode = treeNode.Tag as ECXDataTreeNode;
                        if ((null != dataNode) && (false == dataNode.IsReadOnly))
                            {
                            return true;
                            }
                        }
                    }
                }
            else if (toolTypeName.Equals ("Move"))
                {
                if (1 == nodesToProcess.Count)
                    {
                    TreeNode treeNode = nodesToProcess[0] as TreeNode;
                    if (null != treeNode)
                        {
                        ECXDataTreeNode dataNode = treeNode.Tag as ECXDataTreeNode;
                        if (null != dataNode)
                            {
                            if (false == dataNode.IsReadOnly)
                                {
                                // Moving up or down needs at least one sibling to swap with.
                                if (dataNode.Parent.GetNodeCount (false) > 1)
                                    return true;
                                }
                            }
                        }
                    }
                }
            else if (toolTypeName.Equals ("AddProperty"))
                {
                if (0 < nodesToProcess.Count) // selected nodes
                    {
                    foreach (TreeNode node in nodesToProcess)
                        {
                        ECXDataTreeNode dataNode = node.Tag as ECXDataTreeNode;
                        if ( (null == dataNode) || true == dataNode.IsReadOnly || true == dataNode.AllowChildren )
                            return false;
                        }
                    return true;
                    }
                }
            return false;
            }

        private void LoadNodeFromDataTree (TreeNodeCollection treeNodes, ECXDataTreeNodeCollection dataNodes,
            string groupImageKey, string groupSelectedImageKey, string templateImageKey, string templateSelectedImageKey )
            {
            foreach (ECXDataTreeNode dataNode in dataNodes)
                {
                TreeNode newNode = null;

                //  If this is a container or group node, do the following...

                if (true == dataNode.AllowChildren)
                    {
                    newNode = new TreeNode (dataNode.Name);
                    newNode.ImageKey = groupImageKey;
					newNode.SelectedImageKey = groupSelectedImageKey;
                    treeNodes.Add (newNode);

                    //  If there is further content, recursively expand all children
                    //  of this node...
                    if (0 < dataNode.GetNodeCount (false))
                        {
                        LoadNodeFromDataTree (newNode.Nodes, dataNode.Nodes,
                                    groupImageKey, groupSelectedImageKey, templateImageKey, templateSelectedImageKey);
                        }
                    }
                else
                    {
                    //  If this is not a group node, load the data and move on...
                    newNode = new TreeNode (dataNode.Name);
                    newNode.ImageKey = templateImageKey;
					newNode.SelectedImageKey = templateSelectedImageKey;
                    treeNodes.Add (newNode);
                    }

                newNode.Tag = dataNode;
                newNode.ForeColor = SystemColors.WindowText;
                newNode.BackColor = SystemColors.Window;
                }
            }
        
        private ArrayList CollectDataFromSelectedTreeNodes ()
            {
            ArrayList data = new ArrayList ();
            foreach (TreeNode node in this.SelectedNodes)
                {
                ECXDataTreeNode dataNode = node.Tag as ECXDataTreeNode;
                // Only nodes with no children are sent to the grid for editing. Groups and file
                // nodes carry no template data to edit.
                if ((null != dataNode) && (0 == dataNode.GetNodeCount (false)))
                    data.Add (dataNode);
                }
            data.TrimToSize ();
            return data;
            }

        private void ClearTemplatePropertyGrid ()
            {
            //  Clear out previous grid data...
            if (0 < m_PropertiesPanel.Controls.Count)
                {
                // Assumes the first control in the panel is a grid whose parent implements
                // IPropertyGridParent.
                TemplateDataGrid templateDataGrid = m_PropertiesPanel.Controls[0] as TemplateDataGrid;
                IPropertyGridParent parent = templateDataGrid.Parent as IPropertyGridParent;
                parent.ClearPropertyGrid ();
                }
            }

        internal void RefreshPropertyGridDisplay ()
            {
            //  Always resync the currently selected nodes anyway...
            ToolBar.EnableTools ();

            // With no grid, any control still left in the panel is cleared before a new grid is
            // created.
            if (null == m_PropertyGrid)
                ClearTemplatePropertyGrid ();

            //  Loop through selected items and probe to see if any are greater
            //  than depth one in the tree (i.e., folder objects, probably only need
            //  to check for 1st DgnFileEntry node.)  If so then there is no associated
            //  property data to edit...

            ArrayList dataObjectsToEdit = CollectDataFromSelectedTreeNodes ();

            if (null == m_PropertyGrid)
                    {
                    // The grid is created once and reused. It is dropped only through
                    // ClearPropertyGrid or a null assignment to PropertyGrid.
                    m_PropertyGrid = new TemplateDataGrid (null, TemplateExtensionManager.MenuProviders, "ElementParams_Editor", "templateGridState", this, false);
                    m_PropertyGrid.DataGridDataChanged += new TemplateDataGridDataChangedEventHandler (this.TemplateDataGridValueChanged);
                    m_PropertyGrid.AfterMultiInstanceChange += new AfterMultiInstanceChangeEventHandler (this.AfterMultiInstanceChange);
                    m_PropertyGrid.BeforeMultiInstanceChange += new BeforeMultiInstanceChangeEventHandler (this.BeforeMultiInstanceChange);
                    m_PropertyGrid.Dock = DockStyle.Fill;
                    m_PropertiesPanel.Controls.Add (m_PropertyGrid);
                    }

            m_PropertyGrid.SetDataToEdit (dataObjectsToEdit);
            }

        private void BeforeMultiInstanceChange (object sender, ECMultiInstanceChangeEventArgs args)
            {
            // Opens an undo mark before a change to several instances at once.
            // AfterMultiInstanceChange closes it, and then reprocesses dependencies and restarts
            // the current command so they pick up the new values.
            m_marker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_TemplateUpdate"), true);
            }

        private void AfterMultiInstanceChange (object sender, ECMultiInstanceChangeEventArgs args)
            {
            if (null != m_marker)
                {
                m_marker.Clear ();
                Session.Instance.ProcessDependencies ();
                Session.Instance.RestartCurrentCommand ();
                }
            }

        private void TemplateDataGridValueChanged (object sender, Bentley.ECObjects.Instance.ECPropertyValueChangedEventArgs args)
            {
            if ((null == args) || (null == args.PropertyValue) || (null == args.PropertyValue.Instance))
                return;

            ECXDataTreeNode dataNode = args.PropertyValue.Instance.ReferenceObject as ECXDataTreeNode;
            if (null == dataNode)
                return;

            //  Turn off updates while we write the data to file and update any
            //  item with the template to simulate real-time update w/ respect to
            //  button state in background.
            bool lastDataGridRefresh = PropertyGrid.AllowRefreshes;
            PropertyGrid.AllowRefreshes = false;

            // The original values are read before the write, so the elements that use the template
            // can be updated using the values that applied before the edit.
            ECInstanceList originalValues = dataNode.OriginalECInstanceList;
            dataNode.WriteToDesignFile (false);

            //  Need to update all the elements associated with selected template...
            TemplateExtensionManager.Instance.UpdateElementsAssociatedWithTemplate (dataNode, originalValues);

            PropertyGrid.AllowRefreshes = lastDataGridRefresh;
            }

        /// <summary>
        /// Initiates the tree node name editing mechanism.
        /// </summary>
        /// <param name="node">The node to set to edit mode.</param>
        internal void BeginNodeRename (TreeNode node)
            {
            if (null != node)
                {
                //  Don't allow shared template, or start-up folder renames..

                if (node.Tag is ECXDataTreeNode)
                    {
                    ECXDataTreeNode dataNode = node.Tag as ECXDataTreeNode;
                    if (false == dataNode.IsReadOnly)
                        node.BeginEdit ();
                    }
                }
            }

        /// <summary>
        /// Resorts all decendents from node based on their names only.
        /// </summary>
        /// <param name="node">Reset sort order to nodes alphabetically.</param>
        internal void ResetSortOrder (TreeNode node)
            {
            // A node with no Tag, such as a node that is neither file nor data, is not sorted.
            if (null == node.Tag)
                return;

            ECXDataTreeNode dataNode = node.Tag as ECXDataTreeNode;
            DgnFileEntry fileEntry = node.Tag as DgnFileEntry;
            IECXDataTreeNodeCollectionOwner collectionParent = null;

            // if a node has a tag value of DataTree, then it is a top-level file list

            if (null != fileEntry)
                collectionParent = fileEntry;
            else if (null != dataNode)
                collectionParent = dataNode;
            
            if (null == collectionParent)
                return;

            // With zero or one child there is nothing to reorder, so nothing is written.
            if (collectionParent.GetNodeCount (false) <= 1)
                return;

            //  Sort-by-name...
            ECXDataTreeNodeCollection dataTree = collectionParent.Nodes;
            // Sorts the data by name, renumbers the sort values from 1 and writes each one, then
            // rebuilds the tree children. The stored order and the display then both show the
            // alphabetical order.
            dataTree.SortNodesByName ();

            //  Reorder sortvalues again...
            int sortValue = 1;
            foreach (ECXDataTreeNode dataNodeChild in dataTree)
                {
                dataNodeChild.SortValue = sortValue;
                dataNodeChild.WriteToDesignFile (false);
                sortValue++;
                }

            //  Refresh tree children...
            this.BeginUpdate ();

            this.ClearChildNodes (node);
            LoadNodeFromDataTree (node.Nodes, dataTree, CustomizeIcons.FOLDER, CustomizeIcons.FOLDEROPEN, CustomizeIcons.TEMPLATE, CustomizeIcons.TEMPLATE);

            this.EndUpdate ();

            //  Reset any selector flyouts so they don't become out of sync...
            TemplateExtensionManager.RefreshTemplateSelector ((null == TemplateExtensionManager.ActiveElementTemplate) ? null : TemplateExtensionManager.ActiveElementTemplate.FullPath , true);
            }

        /// <summary>
        /// Moves the selected node up or down one level in the tree.
        /// </summary>
        /// <param name="nodeToMove">Node to move.</param>
        /// <param name="moveUp">If true then moves the node up one, else moves down one.</param>
        public void MoveTemplateNode (TreeNode nodeToMove, bool moveUp)
            {
            if (null == nodeToMove)
                return;

            // Only template data nodes can be moved. Files stay in load order.
            if (nodeToMove.Tag.GetType () != typeof (ECXDataTreeNode))
                return;

            ECXDataTreeNode dataNode = nodeToMove.Tag as ECXDataTreeNode;
            TreeNode parentTreeNode = nodeToMove.Parent;
            int nodeIndex = nodeToMove.Index;
            int nodeSortValue = dataNode.SortValue;

            if (true == moveUp)
                {
                //  Moving a single node up...
                if (nodeIndex < 1)  // Can't move up something that is on top already
                    return;
                
                this.SelectNode (null, false, false);   // Unselect anything else before we process this...

                ECXDataTreeNode prevDataNode = nodeToMove.PrevNode.Tag as ECXDataTreeNode;

                UndoMark marker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_MoveItemUp"), true);
                if (null != marker)
                    {
                    // Moving a node swaps its sort value with its neighbour's and writes both, so
                    // that the stored order matches the tree's order. Both writes fall under one
                    // undo mark.
                    dataNode.SortValue = prevDataNode.SortValue;
                    dataNode.WriteToDesignFile (false);
                    prevDataNode.SortValue = nodeSortValue;
                    prevDataNode.WriteToDesignFile (false);
                    marker.Clear ();
                    }

                // The tree node is taken out and put back one slot away, instead of reloading the
                // parent. nodeIndex was read before the removal, so it still refers to the
                // original position.
                this.DeleteNode (nodeToMove);               // Remove from parent...
                parentTreeNode.Nodes.Insert (nodeIndex - 1, nodeToMove); // ...and insert into new position/slot
                }
            else // move down
                {
                // A node at the last or a later index cannot move down. For example, with 4
                // siblings the last index is 3, so only indexes 0 to 2 can move down.
                if (nodeIndex > parentTreeNode.LastNode.Index - 1)   // Can't move down something that is at the bottom...
                    return;

                //  Moving a single node down..
                this.SelectNode (null, false, false);   // Unselect anything else before we process this...

                ECXDataTreeNode nextDataNode = nodeToMove.NextNode.Tag as ECXDataTreeNode;

                UndoMark marker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_MoveItemDown"), true);
                if (null != marker)
                    {
                    dataNode.SortValue     = nextDataNode.SortValue;
                    dataNode.WriteToDesignFile (false);
                    nextDataNode.SortValue = nodeSortValue;
                    nextDataNode.WriteToDesignFile (false);
                    marker.Clear ();
                    }

                this.DeleteNode (nodeToMove);               // Remove from parent...
                parentTreeNode.Nodes.Insert (nodeIndex + 1, nodeToMove); // ...and insert into new position/slot
                }

            nodeToMove.EnsureVisible ();
            this.SelectNode (nodeToMove, false, false);
            TemplateExtensionManager.RefreshTemplateSelector (null, true);
            }

        internal void RefreshTreeLabels (TreeNodeCollection nodes)
            {
            foreach (TreeNode node in nodes)
                {
                ECXDataTreeNode dataNode = node.Tag as ECXDataTreeNode;
                if (null != dataNode)
                    {
                    // The data is reloaded from the design file before its label is read, so the
                    // labels show the stored names.
                    dataNode.ReloadXAttributeData ();
                    node.Text = dataNode.Name;
                    }

                if (0 < node.GetNodeCount (false))
                    RefreshTreeLabels (node.Nodes);
                }
            }

        private TreeNode FindMatchingDataNode (TreeNode node, ECXDataTreeNode dataNode)
            {
            ECXDataTreeNode testNode = node.Tag as ECXDataTreeNode;
            if ((null != testNode) && (testNode == dataNode))
                return node;

            foreach (TreeNode childNode in node.Nodes)
                {
                TreeNode match = FindMatchingDataNode (childNode, dataNode);
                if (null != match)
                    return match;
                }

            return null;
            }

        internal bool SelectNodeInMultiSelectTreeView (ECXDataTreeNode dataNode)
            {
            if ((null == dataNode) || (0 == this.GetNodeCount (false)))
                return false;

            TreeNode matchingNode = null;
            // Searches depth first through each root in turn and stops at the first node whose Tag
            // is this same data object.
            foreach (TreeNode node in Nodes)
                {
                matchingNode = FindMatchingDataNode (node, dataNode);
                if (null != matchingNode)
                    break;
                }

            if (null == matchingNode)
                return false;

            matchingNode.EnsureVisible ();
            this.Select ();
            // Selecting a node that is already selected does not raise a change. Clearing the
            // selection first forces the property grid to refresh.
            if (SelectedNodes.Contains (matchingNode))
                this.SelectNode (null, false, false);
            this.SelectNode (matchingNode, false, false);
            return true;
            }

        private UndoMark m_marker = null;
        private bool m_newNodeAdded = false;
        private TemplateDataGrid m_PropertyGrid;        // Property grid of data...
        private ElementTemplatesToolBar m_ToolBar;      // ToolBar
        private Panel m_PropertiesPanel;                // holds property grid editor...
        }
    }

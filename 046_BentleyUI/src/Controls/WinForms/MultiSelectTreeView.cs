/*
 * Replaces the native single selection of a WinForms TreeView with a multi-node selection that
 * this control keeps itself. Mouse, keyboard and programmatic requests all reach
 * ProcessNodeSelection or its helpers, which update the SelectedTreeNodeCollection and raise
 * MultiSelectChanging (cancellable), then MultiSelectClear or MultiSelectRemove, then
 * MultiSelectAdd and finally MultiSelectChanged. Selected nodes are shown by overwriting their
 * BackColor and ForeColor; the original colours are kept in two dictionaries so DehiliteNode can
 * put them back. The native selection is cancelled in OnBeforeSelect. The control also handles hot
 * tracking, a separate right-click highlight, type-ahead search, delayed label editing,
 * drop-target highlighting, auto scrolling and XOR-drawn insertion lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

using Bentley.General;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// Selection state lives in m_selectedNodes and m_lastSelectedNode. The SelectedNode property
    /// further down hides TreeView.SelectedNode and returns m_lastSelectedNode, so code in this
    /// class that reads SelectedNode never sees the native selection.
    /// </summary>
    public class MultiSelectTreeView : TreeView
        {
        /// <summary>
        /// Managed copy of the native TVITEM structure, passed by reference to SendMessage. The
        /// field order and types must match the native layout because the control reads the struct
        /// directly.
        /// </summary>
        public struct TVITEM
            {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            public IntPtr pszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public int lParam;
            }

        /// <summary>
        /// SendMessage overload that marshals a TVITEM by reference. With CharSet.Auto it binds to
        /// the wide-character entry point on Unicode systems.
        /// </summary>
        [DllImport("user32", CharSet=CharSet.Auto)]
        private static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, ref
            TVITEM lParam);
        /// <summary>
        /// Tree-view messages are defined as offsets from the tree-view message base 0x1100.
        /// </summary>
        private const int TVM_GETITEM = 0x1100 + 62;
        private const int TVM_SETITEM = 0x1100 + 63;
        /// <summary>
        /// The TVIF_STATE mask tells the control that only state and stateMask are meaningful.
        /// stateMask then limits the change to the TVIS_BOLD bit.
        /// </summary>
        private const int TVIF_STATE = 0x0008;
        private const int TVIS_BOLD = 0x0010;
        /// <summary>
        /// Window style that CreateParams ORs in to turn off the native item tooltips.
        /// </summary>
        private const int TVS_NOTOOLTIPS = 0x0080;
        /// <summary>
        /// Pixel width that IsOnCheckBox assumes for the check box drawn to the left of a node's
        /// image.
        /// </summary>
        private const int CHECKBOX_WIDTH = 12;

        /// <summary>
        /// Normal selection colours. TreeNodeHighlightBackColor and TreeNodeHighlightForeColor
        /// replace Color.Empty with these system defaults.
        /// </summary>
        private Color m_treeNodeHighlightBackColor = SystemColors.Highlight;
        private Color m_treeNodeHighlightForeColor = SystemColors.HighlightText;
        /// <summary>
        /// The right-click colours are derived from the normal ones: the back colour is lightened
        /// twice and the fore colour darkened. Both colour setters derive them again whenever the
        /// base colour changes.
        /// </summary>
        private Color m_treeNodeRightClickHighlightBackColor = ControlPaint.LightLight(ControlPaint.Light(SystemColors.Highlight));
        private Color m_treeNodeRightClickHighlightForeColor = ControlPaint.DarkDark(SystemColors.HighlightText);
        private bool m_allowMultiSelect = true;
        private bool m_hideSelectedOnFocusOut = false;
        private bool m_selectNodesMustHaveSameParent = false;
        private bool m_expandParentNodeOnSelect = true;
        private bool m_autoScroll = false;
        private bool m_isDragSource = false;
        /// <summary>
        /// The selection as this control defines it. It is created with a reference back to this
        /// tree and is never null after construction.
        /// </summary>
        private SelectedTreeNodeCollection m_selectedNodes;
        /// <summary>
        /// Stays null until MakeTreeNodeDisabled is first called; null means no node is disabled.
        /// Disabled nodes look the same as others but CanSelectNode rejects them.
        /// </summary>
        private List<TreeNode> m_disabledNodes = null;
        /// <summary>
        /// Anchor for keyboard navigation, the value returned by SelectedNode, and the node that
        /// the label-edit timer opens for editing.
        /// </summary>
        private TreeNode m_lastSelectedNode = null;
        /// <summary>
        /// Start of a Shift range. ProcessNodeSelection resets it to the clicked node on every
        /// selection made without Shift or Control.
        /// </summary>
        private TreeNode m_baseShiftModifierNode = null;
        /// <summary>
        /// The current drop target. The DropTarget setter keeps its highlight in step.
        /// </summary>
        private DropNodeData m_dropNodeData = null;
        /// <summary>
        /// Each of the three timers is enabled together with attaching its Tick handler and
        /// disabled together with detaching it, so a handler is attached only while its timer runs.
        /// </summary>
        private Timer m_autoScrollTimer;
        private Timer m_nodeEditTimer;
        private Timer m_keyBoardInputTimer;
        /// <summary>
        /// Type-ahead buffer. OnKeyDown extends it with each letter, digit or space, and
        /// KeyBoardInputTimerCallback empties it after a pause.
        /// </summary>
        private string m_keyBoardInput;
        /// <summary>
        /// True while a type-ahead sequence is in progress, so the next key extends the buffer
        /// instead of starting a new search from the following node.
        /// </summary>
        private bool m_appendNextKey = false;
        /// <summary>
        /// One-shot flag set by OnKeyDown after a type-ahead key. The next OnBeforeSelect clears it
        /// and cancels that one native selection attempt.
        /// </summary>
        private bool m_ignoreSelection = false;
        /// <summary>
        /// The two nodes the insertion line is drawn between. Either may be null; both null means
        /// no line is shown.
        /// </summary>
        private TreeNode m_drawLineBetweenTreeNode1 = null;
        private TreeNode m_drawLineBetweenTreeNode2 = null;
        /// <summary>
        /// Original node colours saved before a highlight overwrote them, keyed by node. An entry
        /// exists only while the node shows a highlight colour.
        /// </summary>
        private Dictionary<TreeNode, Color> m_treeNodeBackColorCache;
        private Dictionary<TreeNode, Color> m_treeNodeForeColorCache;
        private bool m_allowKeyboardNodeSelection = false;
        private bool m_hotTrackByHighlight = false;
        /// <summary>
        /// Backing delegates for the custom event accessors near the end of the class. The On*
        /// methods invoke them directly.
        /// </summary>
        private MultiSelectTreeFocusEventHandler m_MultiSelectGotFocusEvent;
        private MultiSelectTreeViewEventHandler m_MultiSelectChangingEvent;
        private MultiSelectTreeViewEventHandler m_MultiSelectChangedEvent;
        private MultiSelectTreeViewEventHandler m_MultiSelectAddEvent;
        private MultiSelectTreeViewEventHandler m_MultiSelectRemoveEvent;
        private MultiSelectTreeViewEventHandler m_MultiSelectClearEvent;
        private MultiSelectTreeViewEventHandler m_MultiSelectDoubleClickEvent;
        private TreeNode m_lastHotTrackedNode = null;
        /// <summary>
        /// The setter invalidates the old node's bounds so its focus rectangle is painted away,
        /// then draws a rectangle directly on the new node and calls Update to flush the pending
        /// repaint. Setting null only clears the old rectangle, because DrawFocusRectangle ignores
        /// null. The setter does not compare values, so OnMouseMove skips reassigning the same
        /// node.
        /// </summary>
        private TreeNode LastHotTrackedNode
            {
            set
                {
                if (m_lastHotTrackedNode != null)
                    {
                    Invalidate(m_lastHotTrackedNode.Bounds);
                    }
                m_lastHotTrackedNode = value;
                DrawFocusRectangle(m_lastHotTrackedNode);
                this.Update();
                }
            get
                {
                return m_lastHotTrackedNode;
                }
            }
        /// <summary>
        /// Right-clicked node that shows the lighter highlight. It is used only while
        /// SelectOnRightClick is false.
        /// </summary>
        private TreeNode m_righClickNode = null;
        private bool m_selectOnRightClick = true;
        /// <summary>
        /// Assigning the current value does nothing. Otherwise the old node gets its colours back
        /// and the new node gets the right-click colours. Assigning null just restores the old
        /// node, because HiliteNode returns early for null.
        /// </summary>
        private TreeNode LastRightClickedNode
            {
            set
                {
                if (value == m_righClickNode)
                    {
                    return;
                    }

                if (m_righClickNode != null)
                    {
                    DehiliteNode(m_righClickNode);
                    }
                m_righClickNode = value;
                HiliteNode(m_righClickNode, m_treeNodeRightClickHighlightBackColor,
                    m_treeNodeRightClickHighlightForeColor);
                }
            get
                {
                return m_righClickNode;
                }
            }

        /// <summary>
        /// The timers are created here but stay disabled; each is started where it is needed. The
        /// label-edit and type-ahead intervals use the system double-click time. A second click
        /// within that time counts as a double click instead of an edit request, and a typing pause
        /// of that length ends a type-ahead sequence.
        /// </summary>
        public MultiSelectTreeView()
            {
            m_selectedNodes = new SelectedTreeNodeCollection(this);

            m_disabledNodes = null;
            m_lastSelectedNode = null;
            m_baseShiftModifierNode = null;
            m_dropNodeData = null;

            m_autoScrollTimer = new Timer();
            m_autoScrollTimer.Interval = 200;

            m_nodeEditTimer = new Timer();
            m_nodeEditTimer.Interval = SystemInformation.DoubleClickTime;

            m_keyBoardInputTimer = new Timer();
            m_keyBoardInputTimer.Interval = SystemInformation.DoubleClickTime;

            m_treeNodeBackColorCache = new Dictionary<TreeNode, Color>();
            m_treeNodeForeColorCache = new Dictionary<TreeNode, Color>();
            }

        /// <summary>
        /// Each time visibility changes, the control is resized to 2 pixels, then to 2000 pixels,
        /// then back to its saved width. This makes the native control go through size changes. The
        /// saved Dock value is assigned again last, after the width has been restored.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs eventArgsIn)
            {
            base.OnVisibleChanged(eventArgsIn);

            DockStyle dock = this.Dock;
            int originalWidth = this.Width;
            this.Width = 2;
            this.Width = 2000;
            this.Width = originalWidth;
            this.Dock = dock;
            }

        protected override void OnMouseMove(MouseEventArgs e)
            {
            // With right-click selection off, any mouse movement removes the right-click
            // highlight.
            if (!m_selectOnRightClick)
                {
                LastRightClickedNode = null;
                }

            base.OnMouseMove(e);

            if (!m_hotTrackByHighlight)
                {
                return;
                }

            // Nodes that are already selected are not hot tracked, because their selection colours
            // already mark them. Moving off all nodes clears the hot node.
            Point point = new Point(e.X, e.Y);
            TreeNode hotTrackNode = GetNodeAt(point);
            if ((hotTrackNode == null) || (SelectedNodes.Contains(hotTrackNode)))
                {
                LastHotTrackedNode = null;
                return;
                }
            // Staying on the same node skips the setter, which would otherwise invalidate and
            // redraw the focus rectangle on every mouse move.
            if (hotTrackNode == LastHotTrackedNode)
                {
                return;
                }
            LastHotTrackedNode = hotTrackNode;
            }

        /// <summary>
        /// Leaving the control removes the hot-track rectangle so it is not left on screen.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
            {
            base.OnMouseLeave(e);

            if (m_hotTrackByHighlight)
                {
                LastHotTrackedNode = null;
                }
            }

        /// <summary>
        /// Adds TVS_NOTOOLTIPS to the window style when the native control is created, so the
        /// native tree shows no item tooltips.
        /// </summary>
        protected override CreateParams CreateParams
            {
            get
                {
                CreateParams createParams = base.CreateParams;
                createParams.Style |= TVS_NOTOOLTIPS;
                return createParams;
                }
            }

        /// <summary>
        /// Intercepts three messages. After WM_PAINT the insertion line is redrawn on top of the
        /// repainted control. Double clicks are filtered before the native control sees them.
        /// Background erasing is skipped. All other messages go to the base unchanged.
        /// </summary>
        protected override void WndProc(ref Message messageIn)
            {
            switch (messageIn.Msg)
                {
                case 0x0f: // WM_PAINT
                    {
                    // The base paint draws over the insertion line, so the line is drawn again
                    // right after it. Because the line is drawn in reversible XOR mode,
                    // SetDrawLineInbetween relies on drawing the same line twice to erase it.
                    base.WndProc(ref messageIn);
                    if ((m_drawLineBetweenTreeNode1 != null) || (m_drawLineBetweenTreeNode2 != null))
                        {
                        DrawLineInbetween(m_drawLineBetweenTreeNode1,
                            m_drawLineBetweenTreeNode2);
                        }
                    break;
                    }
                case 0x203: // WM_LBUTTONDBLCLK
                    {
                    // A double click that lands on a check box is answered with zero and never
                    // passed to the base, so the native control does no double-click handling on
                    // check boxes.
                    if (CheckBoxes)
                        {
                        if (IsOnCheckBox(messageIn))
                            {
                            messageIn.Result = IntPtr.Zero;
                            return;
                            }
                        }

                    // Only a double click inside the node's bounds, image included, raises
                    // MultiSelectDoubleClick, with the whole current selection as its argument. If
                    // a handler sets Cancel, the base is skipped, so native double-click handling
                    // such as toggling expansion does not happen.
                    Point point = this.PointToClient(NativeMethods.GetCursorPos());
                    TreeNode node = GetNodeAt(point);
                    if (node != null)
                        {
                        Rectangle rectangle = GetNodeBounds(node);
                        if (rectangle.Contains(point))
                            {
                            MultiSelectTreeViewEventArgs multiSelectEventArgs = new
                                MultiSelectTreeViewEventArgs(m_selectedNodes,
                                TreeViewAction.Unknown);
                            OnMultiSelectDoubleClick(multiSelectEventArgs);
                            if (multiSelectEventArgs.Cancel)
                                {
                                return;
                                }
                            }
                        }

                    base.WndProc(ref messageIn);
                    break;
                    }
                case 0x14: // WM_ERASEBKGND
                    // The message is answered without calling the base, so the background is not
                    // erased before each paint.
                    messageIn.Result = IntPtr.Zero;
                    break;
                default:
                    base.WndProc(ref messageIn);
                    break;
                }
            }

        /// <summary>
        /// Low 16 bits of a mouse message's lParam, the x client coordinate. For example, lParam
        /// 0x00320064 gives x = 100.
        /// </summary>
        private static int GetXLParam(IntPtr lParam)
            {
            return (lParam.ToInt32() & 0xFFFF);
            }

        /// <summary>
        /// Shifts out the low word, leaving the y client coordinate. The same lParam 0x00320064
        /// gives y = 50.
        /// </summary>
        private static int GetYLParam(IntPtr lParam)
            {
            return (lParam.ToInt32() >> 16);
            }

        /// <summary>
        /// Hit-tests the check box from the coordinates packed into the message. The layout assumed
        /// is check box, then image, then a 4-pixel gap, then the node text at Bounds.Left. For
        /// example, Bounds.Left 60 with 16-pixel images gives an image left edge at 40 and a
        /// check-box range of 28 to 40 inclusive. Without an ImageList the image width is taken as
        /// 0.
        /// </summary>
        private bool IsOnCheckBox(Message m)
            {
            int xPos = GetXLParam(m.LParam);
            int yPos = GetYLParam(m.LParam);

            TreeNode node = GetNodeAt(xPos, yPos);
            if (node == null)
                {
                return false;
                }

            int imageSize = (ImageList == null) ? 0 : ImageList.ImageSize.Width;
            int nodeImageLeft = node.Bounds.Left - 4 - imageSize;
            int nodeCheckBoxLeft = nodeImageLeft - CHECKBOX_WIDTH;
            if (nodeCheckBoxLeft <= xPos && xPos <= nodeImageLeft)
                {
                return true;
                }

            return false;
            }

        /// <summary>
        /// The right-click highlight survives losing focus only while the cursor is still over that
        /// node; otherwise it is cleared. With HideSelectedOnFocusOut, the selection colours are
        /// removed but the selection itself stays in m_selectedNodes, and OnGotFocus shows it
        /// again.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
            {
            if (m_hotTrackByHighlight)
                {
                LastHotTrackedNode = null;
                }

            if (!m_selectOnRightClick && (LastRightClickedNode != null))
                {
                Point screenPos = Cursor.Position;
                Point clientPos = this.PointToClient(screenPos);
                if (!LastRightClickedNode.Bounds.Contains(clientPos))
                    {
                    LastRightClickedNode = null;
                    }
                }

            if (HideSelectedOnFocusOut)
                {
                m_selectedNodes.DehiliteAll();
                }
            base.OnLostFocus(e);
            }

        /// <summary>
        /// MultiSelectGotFocus is raised only when HideSelectedOnFocusOut is set. It fires before
        /// the selection colours are put back.
        /// </summary>
        protected override void OnGotFocus(EventArgs focusArgs)
            {
            base.OnGotFocus(focusArgs);

            if (!HideSelectedOnFocusOut)
                {
                return;
                }

            OnMultiSelectGotFocus(focusArgs);
            m_selectedNodes.HiliteAll();
            }

        /// <summary>
        /// Dragging a node that is not selected first makes it the only selection, so the drag
        /// carries that node. Dragging an already selected node leaves the whole multi-selection as
        /// it is, because the helper returns early for selected nodes.
        /// </summary>
        protected override void OnItemDrag(ItemDragEventArgs eventArgsIn)
            {
            TreeNode nodeToDrag = eventArgsIn.Item as TreeNode;
            ProcessNonSelectionButtonEventForTreeNode(nodeToDrag, TreeViewAction.ByMouse);
            base.OnItemDrag(eventArgsIn);
            }

        /// <summary>
        /// Hides Control.DoDragDrop, so only calls made through a MultiSelectTreeView reference set
        /// the flag. While the blocking drag runs, m_isDragSource lets the DropTarget setter reject
        /// the control's own selected nodes. The finally block clears the flag even when the drag
        /// throws.
        /// </summary>
        public DragDropEffects DoDragDrop(object dataIn, DragDropEffects eventArgsIn)
            {
            try
                {
                m_isDragSource = true;
                return base.DoDragDrop(dataIn, eventArgsIn);
                }
            finally
                {
                m_isDragSource = false;
                }
            }

        /// <summary>
        /// Handles navigation keys and type-ahead itself and passes to the base, in the finally
        /// block, only keys it did not mark handled. The Shift state, when multi-select is allowed,
        /// makes the move extend a range from m_baseShiftModifierNode.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs eventArgsIn)
            {
            try
                {
                // Every key stops a pending type-ahead reset. The timer is started again below
                // only for type-ahead keys, so the buffer lives on as long as keys keep coming
                // faster than the double-click time.
                if (m_keyBoardInputTimer.Enabled)
                    {
                    m_keyBoardInputTimer.Enabled = false;
                    m_keyBoardInputTimer.Tick -= KeyBoardInputTimerCallback;
                    }

                // The comparison is exact, so Control must be the only modifier held. Such keys go
                // straight to the base through the finally block.
                bool controlModifierOn = (Control.ModifierKeys == Keys.Control);
                if (controlModifierOn)
                    {
                    return;
                    }

                // Without a current node there is nothing to navigate from, so the finally block
                // passes the key to the base handler.
                if (LastSelectedNode == null)
                    {
                    return;
                    }

                // The comparison is exact, so Shift combined with another modifier moves the
                // single selection instead of extending a range.
                bool allowMultiSelect = AllowMultiSelect &&
                    (Control.ModifierKeys == Keys.Shift);
                TreeNode nodeToSelect = null;
                switch (eventArgsIn.KeyCode)
                    {
                    case Keys.Down:
                        nodeToSelect = GetNextSelectableNode(LastSelectedNode);
                        break;
                    case Keys.Up:
                        nodeToSelect = GetPreviousSelectableNode(LastSelectedNode);
                        break;
                    // On a collapsed node, Right expands it and keeps it selected. On an expanded
                    // node it moves to the next node in display order, which is its first child
                    // when it has one.
                    case Keys.Right:
                        if (!LastSelectedNode.IsExpanded)
                            {
                            LastSelectedNode.Expand();
                            nodeToSelect = LastSelectedNode;
                            }
                        else
                            {
                            nodeToSelect = GetNextSelectableNode(LastSelectedNode);
                            }
                        break;
                    // On an expanded node, Left collapses it. Otherwise it moves to the parent. A
                    // root has no parent, so nothing is selected and the key falls through to the
                    // base.
                    case Keys.Left:
                        if (LastSelectedNode.IsExpanded)
                            {
                            LastSelectedNode.Collapse();
                            nodeToSelect = LastSelectedNode;
                            }
                        else
                            {
                            nodeToSelect = LastSelectedNode.Parent;
                            }
                        break;
                    case Keys.End:
                        {
                        // GetLastNode walks forward to the last node in display order. If that
                        // node is disabled, the nearest selectable node above it is used.
                        TreeNode lastNode = GetLastNode(LastSelectedNode);
                        if (CanSelectNode(lastNode))
                            {
                            nodeToSelect = lastNode;
                            }
                        else
                            {
                            nodeToSelect = GetPreviousSelectableNode(lastNode);
                            }
                        }
                        break;
                    case Keys.Home:
                        {
                        // Home starts from the first root. If that root cannot be selected, the
                        // next selectable node is used.
                        TreeNode firstNode = Nodes[0];
                        if (CanSelectNode(firstNode))
                            {
                            nodeToSelect = firstNode;
                            }
                        else
                            {
                            nodeToSelect = GetNextSelectableNode(firstNode);
                            }
                        }
                        break;
                    case Keys.PageDown:
                        {
                        // A page is one less than the number of fully visible rows. For example,
                        // with VisibleCount 10 the selection moves nine nodes down, stopping early
                        // at the end of the tree. A disabled landing node is replaced by the
                        // nearest selectable node back toward the start.
                        int nodeCount = VisibleCount - 1;
                        TreeNode possibleNextNode = GetNextNodeByCount(LastSelectedNode,
                            nodeCount);
                        if (CanSelectNode(possibleNextNode))
                            {
                            nodeToSelect = possibleNextNode;
                            }
                        else
                            {
                            nodeToSelect =
                                GetPreviousSelectableNode(possibleNextNode);
                            }
                        }
                        break;
                    case Keys.PageUp:
                        {
                        // The same paging as PageDown, but upward. A disabled landing node is
                        // replaced by the next selectable node below it.
                        int nodeCount = VisibleCount - 1;
                        TreeNode possiblePreviousNode =
                            GetPreviousNodeByCount(LastSelectedNode, nodeCount);
                        if (CanSelectNode(possiblePreviousNode))
                            {
                            nodeToSelect = possiblePreviousNode;
                            }
                        else
                            {
                            nodeToSelect =
                                GetNextSelectableNode(possiblePreviousNode);
                            }
                        }
                        break;
                    default:
                        break;
                    }

                // Letter and digit Keys values equal their upper-case ASCII codes, so the cast
                // yields the typed character. Navigation keys such as the arrows cast to
                // punctuation and are excluded. A type-ahead key replaces any node picked above.
                if (m_allowKeyboardNodeSelection &&
                    ((char.IsLetterOrDigit((char)eventArgsIn.KeyCode)) ||
                    (Keys.Space == eventArgsIn.KeyCode)))
                    {
                    string keyAsString = ((char)eventArgsIn.KeyCode).ToString();

                    m_keyBoardInput += keyAsString;
                    // If the current node still starts with the longer buffer, it stays selected;
                    // otherwise the search starts after the current node. For example, with nodes
                    // Apple, Apricot and Banana and Apple current: A finds Apricot, a quick P
                    // keeps Apricot for "AP", and B makes "APB", which matches nothing, so the
                    // buffer restarts as "B" and finds Banana.
                    if ((!m_appendNextKey) || (LastSelectedNode == null) ||
                        (!LastSelectedNode.Text.StartsWith(m_keyBoardInput,
                        StringComparison.OrdinalIgnoreCase)))
                        {
                        nodeToSelect = GetNextNodeForKey(LastSelectedNode,
                            m_keyBoardInput);
                        if ((nodeToSelect == null) &&
                            (string.Compare(m_keyBoardInput, keyAsString,
                            StringComparison.OrdinalIgnoreCase) != 0))
                            {
                            m_keyBoardInput = keyAsString;
                            nodeToSelect = GetNextNodeForKey(LastSelectedNode,
                                m_keyBoardInput);
                            }
                        }
                    else
                        {
                        nodeToSelect = LastSelectedNode;
                        }

                    // Makes the next OnBeforeSelect cancel one native selection attempt, then
                    // starts the reset timer with its handler attached.
                    m_ignoreSelection = true;
                    m_appendNextKey = true;
                    m_keyBoardInputTimer.Enabled = true;
                    m_keyBoardInputTimer.Tick +=
                        new System.EventHandler(KeyBoardInputTimerCallback);
                    }
                else
                    {
                    // Any other key ends the type-ahead sequence.
                    m_appendNextKey = false;
                    m_keyBoardInput = string.Empty;
                    }

                // The target is scrolled into view before it is selected. Marking the key handled
                // keeps the base from also moving the native selection.
                if (nodeToSelect != null)
                    {
                    if (!nodeToSelect.IsVisible)
                        {
                        nodeToSelect.EnsureVisible();
                        }
                    ProcessNodeSelection(nodeToSelect, false, allowMultiSelect,
                        TreeViewAction.ByKeyboard);
                    eventArgsIn.Handled = true;
                    }
                }
            finally
                {
                if (!eventArgsIn.Handled)
                    {
                    base.OnKeyDown(eventArgsIn);
                    }
                }
            }

        /// <summary>
        /// A left click on empty space clears the selection; a left click on a node is left to the
        /// native control, which reaches OnBeforeSelect. Other buttons make the node the sole
        /// selection when right-click selection is on or the node is already selected; in the
        /// second case the helper returns at once, so a multi-selection survives. Otherwise the
        /// node only gets the right-click highlight.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs eventArgsIn)
            {
            if (m_hotTrackByHighlight)
                {
                LastHotTrackedNode = null;
                }

            if (!m_selectOnRightClick)
                {
                LastRightClickedNode = null;
                }

            Point point = new Point(eventArgsIn.X, eventArgsIn.Y);
            TreeNode treeNodeAtPoint = GetNodeAt(point);

            if (MouseButtons.Left == eventArgsIn.Button)
                {
                if (treeNodeAtPoint == null)
                    {
                    ClearSelection(TreeViewAction.ByMouse);
                    }
                }
            else if ((m_selectOnRightClick) ||
                ((treeNodeAtPoint != null) && SelectedNodes.Contains(treeNodeAtPoint)))
                {
                ProcessNonSelectionButtonEventForTreeNode(treeNodeAtPoint,
                    TreeViewAction.ByMouse);
                }
            else if (treeNodeAtPoint != null)
                {
                LastRightClickedNode = treeNodeAtPoint;
                }
            base.OnMouseDown(eventArgsIn);
            }

        /// <summary>
        /// Every path through this method leaves Cancel set, so the native selection never changes.
        /// The selection is made here instead.
        /// </summary>
        protected override void OnBeforeSelect(TreeViewCancelEventArgs eventArgsIn)
            {
            if (m_ignoreSelection)
                {
                m_ignoreSelection = false;
                eventArgsIn.Cancel = true;
                return;
                }

            if (!m_selectOnRightClick)
                {
                // All normal selection logic is disabled when right clicking because
                //  the currently selected nodes must remain selected if the user doesn't 
                //  want them deselected.

                // In order to trigger OnBeforeSelect to be called, the Right Clicked
                //   node becomes the SelectedNode (Even though this control doesn't
                //   display the highlight as long as another node is the selected node).
                //   When this happens even though the system is setting the SelectedNode
                //   property to be the node that was just right clicked, it is considered
                //   a mouse selection action.
                // In code, the OnMouseDown routine will record the right clicked node as
                //   the "LastRightClickedNode" and then the call to set the 
                //   "SelectedNode" property is expected to immediately follow.

                if ((eventArgsIn.Action == TreeViewAction.Unknown) ||
                    ((LastRightClickedNode != null)))
                    {
                    eventArgsIn.Cancel = true;
                    }
                }

            // The base raises BeforeSelect to subscribers after this class's own cancellation
            // decision.
            base.OnBeforeSelect(eventArgsIn);
            if (!m_selectOnRightClick && eventArgsIn.Cancel)
                {
                return;
                }

            // Cancelled before any further checks, so every return below also leaves the native
            // selection untouched.
            eventArgsIn.Cancel = true;

            bool actionTypeIsKeyboard = (TreeViewAction.ByKeyboard == eventArgsIn.Action);
            // Keyboard-driven native selection is ignored unless AllowKeyboardNodeSelection is
            // set.
            if (!m_allowKeyboardNodeSelection)
                {
                if (actionTypeIsKeyboard)
                    {
                    return;
                    }
                }

            TreeNode newNode = eventArgsIn.Node;
            // A node that is about to be selected loses its hot-track rectangle, because the
            // selection colours take over.
            if (m_hotTrackByHighlight && (newNode != null) && (newNode == LastHotTrackedNode))
                {
                LastHotTrackedNode = null;
                }

            // A mouse selection counts only if the cursor is inside the node's bounds with the
            // image, so clicks in the indentation or on the expand glyph beside a node select
            // nothing.
            if (!actionTypeIsKeyboard)
                {
                Point cursorPosition = Cursor.Position;
                Point clientPoint = this.PointToClient(cursorPosition);
                Rectangle bounds = GetNodeBounds(newNode);
                if (false == bounds.Contains(clientPoint))
                    {
                    return;
                    }
                }

            // Both checks need the modifier to be the only one held and multi-select to be
            // allowed, so Ctrl+Shift counts as neither.
            bool controlModifierOn = AllowMultiSelect &&
                (Control.ModifierKeys == Keys.Control);

            bool shiftModifierOn = AllowMultiSelect &&
                (Control.ModifierKeys == Keys.Shift);

            // A plain click on the current node with LabelEdit on starts the edit timer instead of
            // selecting again. A double click within the interval stops the timer through
            // OnMultiSelectDoubleClick, so no edit starts.
            if ((!actionTypeIsKeyboard) && this.LabelEdit && !controlModifierOn &&
               !shiftModifierOn && (newNode == this.LastSelectedNode))
                {
                m_nodeEditTimer.Enabled = true;
                m_nodeEditTimer.Tick += NodeEditTimerCallback;
                return;
                }
            ProcessNodeSelection(newNode, controlModifierOn, shiftModifierOn,
                TreeViewAction.ByMouse);
            }

        /// <summary>
        /// The On* methods are protected virtual so a derived class can intercept an event; each
        /// invokes its delegate only when a handler is attached.
        /// </summary>
        protected virtual void OnMultiSelectGotFocus(EventArgs eventArgsIn)
            {
            if (m_MultiSelectGotFocusEvent != null)
                {
                m_MultiSelectGotFocusEvent(this, eventArgsIn);
                }
            }
        /// <summary>
        /// Handlers can set Cancel on the argument. Every caller checks it and abandons the change
        /// before modifying the selection.
        /// </summary>
        protected virtual void OnMultiSelectChanging(MultiSelectTreeViewEventArgs
            eventArgsIn)
            {
            if (m_MultiSelectChangingEvent != null)
                {
                m_MultiSelectChangingEvent(this, eventArgsIn);
                }
            }
        protected virtual void OnMultiSelectChanged(MultiSelectTreeViewEventArgs
            eventArgsIn)
            {
            if (m_MultiSelectChangedEvent != null)
                {
                m_MultiSelectChangedEvent(this, eventArgsIn);
                }
            }
        protected virtual void OnMultiSelectAdd(MultiSelectTreeViewEventArgs eventArgsIn)
            {
            if (m_MultiSelectAddEvent != null)
                {
                m_MultiSelectAddEvent(this, eventArgsIn);
                }
            }
        protected virtual void OnMultiSelectRemove(MultiSelectTreeViewEventArgs
            eventArgsIn)
            {
            if (m_MultiSelectRemoveEvent != null)
                {
                m_MultiSelectRemoveEvent(this, eventArgsIn);
                }
            }
        protected virtual void OnMultiSelectClear(MultiSelectTreeViewEventArgs
            eventArgsIn)
            {
            if (m_MultiSelectClearEvent != null)
                {
                m_MultiSelectClearEvent(this, eventArgsIn);
                }
            }
        /// <summary>
        /// A double click stops any pending label edit before the handlers run, so the second click
        /// of a double click never opens the editor.
        /// </summary>
        protected virtual void OnMultiSelectDoubleClick(MultiSelectTreeViewEventArgs
            eventArgsIn)
            {
            if (m_nodeEditTimer.Enabled)
                {
                m_nodeEditTimer.Enabled = false;
                m_nodeEditTimer.Tick -= NodeEditTimerCallback;
                }
            if (m_MultiSelectDoubleClickEvent != null)
                {
                m_MultiSelectDoubleClickEvent(this, eventArgsIn);
                }
            }

        /// <summary>
        /// MultiSelectChanging can veto the clear. The colours are restored while the colour cache
        /// still holds the originals. MultiSelectClear fires before ClearRaw, so handlers still see
        /// the old nodes in the collection. MultiSelectChanged follows with the empty collection.
        /// </summary>
        protected void ClearSelection(TreeViewAction actionTypeIn)
            {
            MultiSelectTreeViewEventArgs multiSelectingEventData = new
                MultiSelectTreeViewEventArgs(m_selectedNodes, TreeViewAction.Unknown);
            OnMultiSelectChanging(multiSelectingEventData);
            if (multiSelectingEventData.Cancel)
                {
                return;
                }

            m_selectedNodes.DehiliteAll();
            LastSelectedNode = null;
            MultiSelectTreeViewEventArgs multiSelectedEventData = new
                MultiSelectTreeViewEventArgs(m_selectedNodes, TreeViewAction.ByMouse);
            OnMultiSelectClear(multiSelectedEventData);
            m_selectedNodes.ClearRaw();

            ClearTreeNodeColorCache();

            MultiSelectTreeViewEventArgs multiSelectChangedData = new
                MultiSelectTreeViewEventArgs(m_selectedNodes, TreeViewAction.Unknown);
            OnMultiSelectChanged(multiSelectChangedData);
            }

        /// <summary>
        /// Restores the node's colours, removes it without collection-level events, and raises
        /// MultiSelectRemove with a one-node collection. If the node was the anchor, the anchor
        /// moves to the last remaining selected node, or to null when none remain.
        /// </summary>
        private void ProcessControlRemoveNode(TreeNode treeNodeIn,
            TreeViewAction actionTypeIn)
            {
            DehiliteNode(treeNodeIn);
            m_selectedNodes.RemoveRaw(treeNodeIn);
            MultiSelectTreeViewEventArgs multiSelectEventArgs = new
                MultiSelectTreeViewEventArgs(new SelectedTreeNodeCollection(this,
                treeNodeIn), actionTypeIn);
            OnMultiSelectRemove(multiSelectEventArgs);
            if (LastSelectedNode == treeNodeIn)
                {
                if (m_selectedNodes.Count >= 1)
                    {
                    LastSelectedNode = m_selectedNodes[m_selectedNodes.Count - 1];
                    }
                else
                    {
                    LastSelectedNode = null;
                    }
                }
            }

        /// <summary>
        /// Adds the node, raises MultiSelectAdd with a one-node collection, highlights it and makes
        /// it the anchor. It scrolls the node into view only when it is now the only selected node.
        /// </summary>
        private void ProcessControlAddNode
            (
            TreeNode treeNodeIn,
            TreeViewAction actionTypeIn
            )
            {
            m_selectedNodes.AddRaw(treeNodeIn);
            MultiSelectTreeViewEventArgs multiSelectEventArgs =
                new MultiSelectTreeViewEventArgs(new SelectedTreeNodeCollection(this,
                treeNodeIn), actionTypeIn);
            OnMultiSelectAdd(multiSelectEventArgs);
            HiliteNode(treeNodeIn);
            LastSelectedNode = treeNodeIn;

            if ((1 == m_selectedNodes.Count) && (!treeNodeIn.IsVisible))
                {
                MakeNodeVisible(treeNodeIn);
                }
            }

        /// <summary>
        /// Ctrl+click toggles one node in or out of the selection. The node is listed as the only
        /// modified node in both MultiSelectChanging, which can veto, and MultiSelectChanged.
        /// </summary>
        private void ProcessControlModifierSelection
            (
            TreeNode treeNodeIn,
            TreeViewAction actionTypeIn
            )
            {
            Collection<TreeNode> modifiedNodes = new Collection<TreeNode>();
            modifiedNodes.Add(treeNodeIn);

            MultiSelectTreeViewEventArgs multiSelectingEventData =
                new MultiSelectTreeViewEventArgs(m_selectedNodes, modifiedNodes,
                actionTypeIn);
            OnMultiSelectChanging(multiSelectingEventData);
            if (multiSelectingEventData.Cancel)
                {
                return;
                }

            if (m_selectedNodes.Contains(treeNodeIn))
                {
                ProcessControlRemoveNode(treeNodeIn, actionTypeIn);
                }
            else
                {
                ProcessControlAddNode(treeNodeIn, actionTypeIn);
                }

            MultiSelectTreeViewEventArgs multiSelectChangedData =
                new MultiSelectTreeViewEventArgs(m_selectedNodes, modifiedNodes,
                actionTypeIn);
            OnMultiSelectChanged(multiSelectChangedData);
            }

        /// <summary>
        /// Main selection path for plain, Shift and Ctrl requests. Null and unselectable nodes are
        /// ignored, and Ctrl is delegated to the toggle path. Otherwise the selection is replaced
        /// by either the node alone or the range from m_baseShiftModifierNode to it.
        /// </summary>
        private void ProcessNodeSelection
            (
            TreeNode treeNodeIn,
            bool controlModifierOnIn,
            bool shiftModifierOnIn,
            TreeViewAction actionTypeIn
            )
            {
            if (treeNodeIn == null)
                {
                return;
                }

            if (!CanSelectNode(treeNodeIn))
                {
                return;
                }

            if (controlModifierOnIn == true)
                {
                ProcessControlModifierSelection(treeNodeIn, actionTypeIn);
                return;
                }

            // Choosing the node that is already the only selection changes nothing, but
            // MultiSelectAdd and MultiSelectChanged are still raised so listeners learn about the
            // request.
            if ((SelectedNode == treeNodeIn) && (SelectedNodes.Count == 1))
                {
                MultiSelectTreeViewEventArgs unchangedAddEventArgs =
                    new MultiSelectTreeViewEventArgs(m_selectedNodes, actionTypeIn);
                OnMultiSelectAdd(unchangedAddEventArgs);
                MultiSelectTreeViewEventArgs unchangedChangedData =
                    new MultiSelectTreeViewEventArgs(m_selectedNodes, actionTypeIn);
                OnMultiSelectChanged(unchangedChangedData);
                return;
                }

            // The anchor moves, and the old colours are removed, before MultiSelectChanging is
            // asked. If the change is vetoed, HiliteAll puts the colours back on the unchanged
            // selection.
            LastSelectedNode = treeNodeIn;

            m_selectedNodes.DehiliteAll();

            // Any selection without Shift becomes the new range start, so a later Shift request
            // extends from here.
            if (!shiftModifierOnIn)
                {
                m_baseShiftModifierNode = treeNodeIn;
                }

            Collection<TreeNode> modifiedNodes = null;
            // For example, with B as the range start and the visible order B, C, D, E, a Shift
            // request on E produces the modified list B, C, D, E, minus any node CanSelectNode
            // rejects.
            if (shiftModifierOnIn && (m_baseShiftModifierNode != treeNodeIn))
                {
                modifiedNodes = GetNodesInPath(treeNodeIn);
                }
            else
                {
                modifiedNodes = new Collection<TreeNode>();
                modifiedNodes.Add(treeNodeIn);
                }

            MultiSelectTreeViewEventArgs multiSelectingEventData =
                new MultiSelectTreeViewEventArgs(m_selectedNodes, modifiedNodes,
                actionTypeIn);
            OnMultiSelectChanging(multiSelectingEventData);
            if (multiSelectingEventData.Cancel)
                {
                m_selectedNodes.HiliteAll();
                return;
                }

            MultiSelectTreeViewEventArgs multiSelectedEventData =
                new MultiSelectTreeViewEventArgs(m_selectedNodes, actionTypeIn);
            // MultiSelectClear fires while the old nodes are still in the collection; the colour
            // cache is emptied afterwards because the colours were already restored above.
            OnMultiSelectClear(multiSelectedEventData);
            m_selectedNodes.ClearRaw();

            ClearTreeNodeColorCache();

            // When the range start is the target itself, only that node is added, even if Shift
            // was held.
            if (m_baseShiftModifierNode == treeNodeIn)
                {
                m_selectedNodes.AddRaw(treeNodeIn);
                }
            else
                {
                foreach (TreeNode nodeInPath in modifiedNodes)
                    {
                    m_selectedNodes.AddRaw(nodeInPath);
                    }
                }

            m_selectedNodes.HiliteAll();
            if ((1 == m_selectedNodes.Count) && (!treeNodeIn.IsVisible))
                {
                MakeNodeVisible(treeNodeIn);
                }

            // MultiSelectAdd receives the whole new selection, and MultiSelectChanged also
            // receives the modified list computed above.
            MultiSelectTreeViewEventArgs multiSelectEventArgs =
                new MultiSelectTreeViewEventArgs(m_selectedNodes, actionTypeIn);
            OnMultiSelectAdd(multiSelectEventArgs);
            MultiSelectTreeViewEventArgs multiSelectChangedData =
                new MultiSelectTreeViewEventArgs(m_selectedNodes, modifiedNodes,
                actionTypeIn);
            OnMultiSelectChanged(multiSelectChangedData);
            }

        /// <summary>
        /// Collects the nodes between m_baseShiftModifierNode and the target in display order, both
        /// ends included and unselectable nodes skipped. Either end may come first. The walk starts
        /// at their common ancestor, or at the first root when they have none. primaryPath serves
        /// as the ancestor stack that GetNextNodeInPath pushes and pops, so the same list must be
        /// passed on every step.
        /// </summary>
        private Collection<TreeNode> GetNodesInPath
            (
            TreeNode treeNodeIn
            )
            {
            Collection<TreeNode> nodesInPath = new Collection<TreeNode>();

            TreeNode commonAncestor = GetCommonAncestor(m_baseShiftModifierNode,
                treeNodeIn);
            ArrayList primaryPath = new ArrayList();
            TreeNode currentNodeInIteration;
            if (commonAncestor != null)
                {
                primaryPath.Add(commonAncestor);
                currentNodeInIteration = commonAncestor;
                }
            else
                {
                currentNodeInIteration = Nodes[0];
                }

            bool foundSelection = false;

            while (currentNodeInIteration != null)
                {
                // At the first end met, foundSelection is still false, so the flag turns true and
                // the check below adds that node. At the second end the node is added here, the
                // flag turns false and the loop stops.
                if ((currentNodeInIteration == m_baseShiftModifierNode) ||
                    (currentNodeInIteration == treeNodeIn))
                    {
                    if (foundSelection)
                        {
                        if (CanSelectNode(currentNodeInIteration) == true)
                            {
                            nodesInPath.Add(currentNodeInIteration);
                            }
                        }
                    foundSelection = !foundSelection;
                    if (!foundSelection)
                        {
                        break;
                        }
                    }
                if (foundSelection)
                    {
                    if (CanSelectNode(currentNodeInIteration) == true)
                        {
                        nodesInPath.Add(currentNodeInIteration);
                        }
                    }

                currentNodeInIteration =
                    GetNextNodeInPath(primaryPath, currentNodeInIteration);
                }

            return nodesInPath;
            }

        /// <summary>
        /// Used for right clicks and drags. It makes the node the sole selection unless it is
        /// already selected, ignores modifier keys, and leaves m_baseShiftModifierNode unchanged.
        /// The event order matches ProcessNodeSelection: MultiSelectChanging can veto and the
        /// colours are restored if it does.
        /// </summary>
        protected void ProcessNonSelectionButtonEventForTreeNode
            (
            TreeNode treeNodeIn,
            TreeViewAction actionTypeIn
            )
            {
            if (treeNodeIn == null)
                {
                return;
                }

            if (m_selectedNodes.Contains(treeNodeIn))
                {
                return;
                }

            if (!CanSelectNode(treeNodeIn))
                {
                return;
                }

            //***Select the new node
            LastSelectedNode = treeNodeIn;
            m_selectedNodes.DehiliteAll();

            Collection<TreeNode> modifiedNodes = new Collection<TreeNode>();
            modifiedNodes.Add(treeNodeIn);
            MultiSelectTreeViewEventArgs multiSelectingEventData =
                new MultiSelectTreeViewEventArgs
                (
                m_selectedNodes,
                modifiedNodes,
                actionTypeIn
                );
            OnMultiSelectChanging(multiSelectingEventData);
            if (multiSelectingEventData.Cancel)
                {
                m_selectedNodes.HiliteAll();
                return;
                }

            MultiSelectTreeViewEventArgs multiSelectedEventData =
                new MultiSelectTreeViewEventArgs
                (
                m_selectedNodes,
                actionTypeIn);
            OnMultiSelectClear(multiSelectedEventData);
            m_selectedNodes.ClearRaw();

            ClearTreeNodeColorCache();

            m_selectedNodes.AddRaw(treeNodeIn);

            m_selectedNodes.HiliteAll();
            if ((1 == m_selectedNodes.Count) && (!treeNodeIn.IsVisible))
                {
                MakeNodeVisible(treeNodeIn);
                }

            MultiSelectTreeViewEventArgs multiSelectEventArgs =
                new MultiSelectTreeViewEventArgs(m_selectedNodes, actionTypeIn);
            OnMultiSelectAdd(multiSelectEventArgs);
            MultiSelectTreeViewEventArgs multiSelectChangedData =
                new MultiSelectTreeViewEventArgs(m_selectedNodes, modifiedNodes,
                actionTypeIn);
            OnMultiSelectChanged(multiSelectChangedData);
            }

        /// <summary>
        /// Compares the two root-first paths entry by entry. It returns null if either node is null
        /// or the nodes lie under different roots, and returns the node itself when both are the
        /// same. For example, paths R,A,B and R,A,C first differ at index 2, giving A. When one
        /// node is an ancestor of the other, as with R,A and R,A,C, the loop ends without a
        /// difference and the shallower node A is returned.
        /// </summary>
        private TreeNode GetCommonAncestor
            (
            TreeNode treeNode1In,
            TreeNode treeNode2In
            )
            {
            if ((treeNode1In == null) || (treeNode2In == null))
                {
                return null;
                }

            if (treeNode1In == treeNode2In)
                {
                return treeNode1In;
                }

            ArrayList path1 = GetPath(treeNode1In);
            ArrayList path2 = GetPath(treeNode2In);

            if ((path1 == null) || (path2 == null))
                {
                return null;
                }

            if (path1[0] != path2[0])
                {
                return null;
                }
            int minCount = path1.Count;
            if (path2.Count < minCount)
                {
                minCount = path2.Count;
                }
            for (int i = 1; i < minCount; ++i)
                {
                if (path1[i] != path2[i])
                    {
                    return path1[i - 1] as TreeNode;
                    }
                }

            return path1[minCount - 1] as TreeNode;
            }

        /// <summary>
        /// Returns the chain from the root down to the node, with the node last. Each ancestor is
        /// inserted at the front while climbing.
        /// </summary>
        private ArrayList GetPath
            (
            TreeNode treeNodeIn
            )
            {
            if (treeNodeIn == null)
                {
                return null;
                }

            ArrayList path = new ArrayList();

            path.Add(treeNodeIn);

            TreeNode parentNode = treeNodeIn.Parent;
            while (parentNode != null)
                {
                path.Insert(0, parentNode);
                parentNode = parentNode.Parent;
                }

            return path;
            }

        /// <summary>
        /// Disabled nodes are never selectable. The same-parent rule applies only while something
        /// is already selected and Control or Shift is physically held alone; it reads the live
        /// keyboard, not the flags passed to SelectNode. Roots all have a null Parent, so any two
        /// roots count as siblings.
        /// </summary>
        internal bool CanSelectNode(TreeNode treeNodeIn)
            {
            if (IsTreeNodeDisabled(treeNodeIn))
                {
                return false;
                }

            if (SelectNodesMustHaveSameParent && (m_selectedNodes.Count > 0))
                {
                if ((Keys.Control == Control.ModifierKeys) ||
                    (Keys.Shift == Control.ModifierKeys))
                    {
                    TreeNode firstSelectedNode = m_selectedNodes[0];
                    if (firstSelectedNode.Parent != treeNodeIn.Parent)
                        {
                        return false;
                        }
                    }
                }

            return true;
            }

        /// <summary>
        /// Steps forward in display order until a selectable node is found; returns null at the end
        /// of the tree. The start node itself is not tested.
        /// </summary>
        private TreeNode GetNextSelectableNode(TreeNode startNode)
            {
            TreeNode possibleNextNode = startNode;
            while ((possibleNextNode = GetNextNode(possibleNextNode)) != null)
                {
                if (CanSelectNode(possibleNextNode))
                    {
                    return possibleNextNode;
                    }
                }
            return null;
            }

        /// <summary>
        /// The backward counterpart: returns null once the walk passes the first root.
        /// </summary>
        private TreeNode GetPreviousSelectableNode(TreeNode startNode)
            {
            TreeNode possiblePreviousNode = startNode;
            while ((possiblePreviousNode = GetPreviousNode(possiblePreviousNode)) != null)
                {
                if (CanSelectNode(possiblePreviousNode))
                    {
                    return possiblePreviousNode;
                    }
                }
            return null;
            }

        /// <summary>
        /// Previous node in display order: the deepest last descendant of the previous sibling,
        /// going down only through expanded nodes. A node with no previous sibling yields its
        /// parent, and the first root yields null.
        /// </summary>
        public TreeNode GetPreviousNode(TreeNode treeNodeIn)
            {
            if (treeNodeIn == null)
                {
                return null;
                }

            TreeNode previousNode = treeNodeIn.PrevNode;
            if (previousNode != null)
                {
                while (previousNode.IsExpanded)
                    {
                    TreeNode lastNodeUnderPrevious = previousNode.LastNode;
                    if (lastNodeUnderPrevious == null)
                        {
                        break;
                        }
                    previousNode = lastNodeUnderPrevious;
                    }
                return previousNode;
                }
            else
                {
                return treeNodeIn.Parent;
                }
            }

        /// <summary>
        /// Null input yields the first root. Otherwise the node's ancestor chain, without the node
        /// itself, becomes the stack that GetNextNodeInPath climbs.
        /// </summary>
        public TreeNode GetNextNode(TreeNode treeNodeIn)
            {
            if (treeNodeIn == null)
                {
                return Nodes[0];
                }

            ArrayList parentPath = GetPath(treeNodeIn);
            parentPath.RemoveAt(parentPath.Count - 1);
            return GetNextNodeInPath(parentPath, treeNodeIn);
            }

        /// <summary>
        /// Next node in display order. An expanded node with children descends to its first child
        /// and pushes itself on parentPathIn. Otherwise it moves to the next sibling, or pops
        /// ancestors until one has a next sibling. An empty stack means the end of the tree and
        /// yields null. The list is changed in place.
        /// </summary>
        private TreeNode GetNextNodeInPath(ArrayList parentPathIn, TreeNode treeNodeIn)
            {
            //***Expand to children (if exist)
            if (treeNodeIn.IsExpanded)
                {
                TreeNode firstNode = treeNodeIn.FirstNode;
                if (firstNode != null)
                    {
                    parentPathIn.Add(treeNodeIn);
                    return firstNode;
                    }
                }

            //***Next sibling (if exists)
            TreeNode nextSibling = treeNodeIn.NextNode;
            if (nextSibling != null)
                {
                return nextSibling;
                }

            if (parentPathIn == null)
                {
                return null;
                }

            //***No more children and this is the last sibling so must go up until 
            //***  there is another child to move to
            int parentPathCount;
            TreeNode parentTreeNode;
            TreeNode parentNextSibling;
            do
                {
                parentPathCount = parentPathIn.Count;
                parentTreeNode = (parentPathCount > 0) ?
                    parentPathIn[parentPathIn.Count - 1] as TreeNode : null;
                if (parentTreeNode == null)
                    {
                    return null;
                    }
                parentPathIn.RemoveAt(parentPathIn.Count - 1);

                //***Parent is not at this level, find the next node that is at
                //***    the same level as the parent
                parentNextSibling = parentTreeNode.NextNode;
                }
            while (parentNextSibling == null);

            return parentNextSibling;
            }

        /// <summary>
        /// Circular, case-insensitive prefix search that starts after startNode, wraps from the end
        /// of the tree to the first root, and stops on getting back to startNode. startNode itself
        /// is never tested, and only selectable nodes match. An empty tree yields null.
        /// </summary>
        private TreeNode GetNextNodeForKey(TreeNode startNode, string key)
            {
            if (0 >= Nodes.Count)
                {
                return null;
                }
            if (startNode == null)
                {
                startNode = Nodes[0];
                }

            TreeNode possibleNode = GetNextNode(startNode);
            if (possibleNode == null)
                {
                possibleNode = Nodes[0];
                }

            while ((startNode != possibleNode) && (null != possibleNode))
                {
                if ((possibleNode.Text.StartsWith(key, StringComparison.OrdinalIgnoreCase))
                    && CanSelectNode(possibleNode))
                    {
                    return possibleNode;
                    }

                possibleNode = GetNextNode(possibleNode);
                if (possibleNode == null)
                    {
                    possibleNode = Nodes[0];
                    }

                if (startNode == possibleNode)
                    {
                    break;
                    }
                }

            return null;
            }

        /// <summary>
        /// Walks forward from the seed, or from the first root when the seed is null, until
        /// GetNextNode returns null. The result is the last node in display order.
        /// </summary>
        private TreeNode GetLastNode(TreeNode seedNodeIn)
            {
            TreeNode startNode = (seedNodeIn == null) ? Nodes[0] : seedNodeIn;
            TreeNode nextNode;
            while ((nextNode = GetNextNode(startNode)) != null)
                {
                startNode = nextNode;
                }

            return startNode;
            }

        /// <summary>
        /// Moves up to countIn nodes forward and stops early at the end of the tree. A count of
        /// zero or less returns the seed unchanged, even when it is null.
        /// </summary>
        private TreeNode GetNextNodeByCount(TreeNode seedNodeIn, int countIn)
            {
            if (0 >= countIn)
                {
                return seedNodeIn;
                }

            TreeNode baseNode = (seedNodeIn == null) ? Nodes[0] : seedNodeIn;
            TreeNode nextNode;
            int currentCount = countIn;
            while ((currentCount > 0) && ((nextNode = GetNextNode(baseNode)) != null))
                {
                baseNode = nextNode;
                --currentCount;
                }
            return baseNode;
            }

        /// <summary>
        /// Moves up to countIn nodes backward. A null seed starts from the last node in display
        /// order.
        /// </summary>
        private TreeNode GetPreviousNodeByCount(TreeNode seedNodeIn, int countIn)
            {
            if (0 >= countIn)
                {
                return seedNodeIn;
                }

            TreeNode baseNode = (seedNodeIn == null) ? GetLastNode(null) : seedNodeIn;
            TreeNode previousNode;
            int currentCount = countIn;
            while ((currentCount > 0) &&
                ((previousNode = GetPreviousNode(baseNode)) != null))
                {
                baseNode = previousNode;
                --currentCount;
                }
            return baseNode;
            }

        /// <summary>
        /// Called on each auto-scroll tick. When the cursor is over a node within 10 pixels of the
        /// top or bottom edge, the adjacent visible node is scrolled into view, one row per tick.
        /// The bottom test uses the full control height, not the client height. Nothing happens
        /// when no node is under the cursor.
        /// </summary>
        private void DoAutoScrollIfRequired()
            {
            Point point = this.PointToClient(NativeMethods.GetCursorPos());
            TreeNode node = GetNodeAt(point);
            if (node == null)
                {
                return;
                }

            TreeNode nodeToMakeVisible = null;
            if (point.Y < 10)
                {
                nodeToMakeVisible = node.PrevVisibleNode;
                }
            else if (point.Y > (this.Size.Height - 10))
                {
                nodeToMakeVisible = node.NextVisibleNode;
                }

            if (nodeToMakeVisible == null)
                {
                return;
                }

            MakeNodeVisible(nodeToMakeVisible);
            }

        /// <summary>
        /// Widens Bounds, which covers only the label, to the left by the image width so the image
        /// counts as part of the node. For example, X 40 and width 60 with 16-pixel images become X
        /// 24 and width 76.
        /// </summary>
        private Rectangle GetNodeBounds(TreeNode treeNodeIn)
            {
            Rectangle nodeBounds = treeNodeIn.Bounds;
            ImageList list = ImageList;
            if (list == null)
                {
                return nodeBounds;
                }

            nodeBounds.X -= list.ImageSize.Width;
            nodeBounds.Width += list.ImageSize.Width;
            return nodeBounds;
            }

        private void AutoScrollTimerCallback(object senderIn, EventArgs eventIn)
            {
            if (AutoScroll)
                {
                DoAutoScrollIfRequired();
                }
            }

        /// <summary>
        /// Fires once after a click on the current node. It opens the label editor on the anchor
        /// node, then stops the timer and detaches itself.
        /// </summary>
        private void NodeEditTimerCallback(object senderIn, EventArgs eventIn)
            {
            if (m_lastSelectedNode != null)
                {
                m_lastSelectedNode.BeginEdit();
                }
            m_nodeEditTimer.Enabled = false;
            m_nodeEditTimer.Tick -= NodeEditTimerCallback;
            }

        /// <summary>
        /// A typing pause longer than the interval has passed, so the next key starts a new search.
        /// </summary>
        private void KeyBoardInputTimerCallback(object senderIn, EventArgs eventIn)
            {
            m_keyBoardInput = string.Empty;
            m_appendNextKey = false;
            m_keyBoardInputTimer.Enabled = false;
            m_keyBoardInputTimer.Tick -= KeyBoardInputTimerCallback;
            }

        /// <summary>
        /// A plain assignment: no highlighting or events. It also serves as the getter behind
        /// SelectedNode.
        /// </summary>
        public TreeNode LastSelectedNode
            {
            set
                {
                m_lastSelectedNode = value;
                }
            get
                {
                return m_lastSelectedNode;
                }
            }

        public bool AllowMultiSelect
            {
            // Turning multi-select off while more than one node is selected raises
            // MultiSelectClear and empties the selection. Neither MultiSelectChanging nor
            // MultiSelectChanged is raised, and LastSelectedNode is left as it was.
            set
                {
                if (m_allowMultiSelect != value)
                    {
                    m_allowMultiSelect = value;
                    if (!m_allowMultiSelect && (m_selectedNodes.Count > 1))
                        {
                        MultiSelectTreeViewEventArgs multiSelectEventArgs =
                            new MultiSelectTreeViewEventArgs(m_selectedNodes,
                            TreeViewAction.Unknown);
                        OnMultiSelectClear(multiSelectEventArgs);
                        m_selectedNodes.Clear();

                        ClearTreeNodeColorCache();
                        }
                    }
                }
            get
                {
                return m_allowMultiSelect;
                }
            }

        /// <summary>
        /// Takes effect at the next focus change; the current colours are not touched when it is
        /// set.
        /// </summary>
        public bool HideSelectedOnFocusOut
            {
            get
                {
                return m_hideSelectedOnFocusOut;
                }
            set
                {
                m_hideSelectedOnFocusOut = value;
                }
            }

        /// <summary>
        /// Read by CanSelectNode; changing it does not alter a selection already made.
        /// </summary>
        public bool SelectNodesMustHaveSameParent
            {
            get
                {
                return m_selectNodesMustHaveSameParent;
                }
            set
                {
                m_selectNodesMustHaveSameParent = value;
                }
            }

        public bool ExpandParentNodeOnSelect
            {
            get
                {
                return m_expandParentNodeOnSelect;
                }
            set
                {
                m_expandParentNodeOnSelect = value;
                }
            }

        /// <summary>
        /// Depth-first walk that removes every descendant from the selection and from the colour
        /// cache, so neither keeps references to nodes about to be dropped. The raw removal raises
        /// no events and restores no colours.
        /// </summary>
        private void ClearChildren
            (
            TreeNode parentNode
            )
            {
            foreach (TreeNode child in parentNode.Nodes)
                {
                if (m_selectedNodes.Contains(child))
                    {
                    m_selectedNodes.RemoveRaw(child);
                    }

                RemoveNodeFromTreeNodeColorCache(child);

                if (child.Nodes.Count > 0)
                    {
                    ClearChildren(child);
                    }
                }
            }

        /// <summary>
        /// Detaches all descendants from selection state before clearing the child list, inside
        /// BeginUpdate and EndUpdate so the control repaints once.
        /// </summary>
        public void ClearChildNodes
            (
            TreeNode parentNode
            )
            {
            BeginUpdate();
            ClearChildren(parentNode);
            parentNode.Nodes.Clear();
            EndUpdate();
            }

        public void ClearNodes()
            {
            // The drop target is released first, so its Dehilite runs while its node is still in
            // the tree.
            if (DropTarget != null)
                {
                DropTarget = null;
                }
            m_selectedNodes.Clear();
            LastSelectedNode = null;
            Nodes.Clear();

            ClearTreeNodeColorCache();
            }

        /// <summary>
        /// Unlike RemoveNode, it also releases a drop target on this node and removes the node from
        /// the selection without raising events. It does not check which tree the node belongs to.
        /// </summary>
        public void DeleteNode(TreeNode node)
            {
            if ((DropTarget != null) && (DropTarget.DropNode == node))
                {
                DropTarget = null;
                }

            if (m_selectedNodes.Contains(node))
                {
                m_selectedNodes.RemoveRaw(node);
                }

            RemoveNodeFromTreeNodeColorCache(node);

            node.Remove();
            }

        /// <summary>
        /// Programmatic selection that reports TreeViewAction.Unknown. A null node with no
        /// modifiers clears the whole selection; a null node with a modifier does nothing. The
        /// same-parent rule still reads the real keyboard, not these flags.
        /// </summary>
        public void SelectNode(TreeNode nodeToSelect, bool controlModifierOnIn,
            bool shiftModifierOnIn)
            {
            if (nodeToSelect != null)
                {
                ProcessNodeSelection(nodeToSelect, controlModifierOnIn, shiftModifierOnIn,
                    TreeViewAction.Unknown);
                }
            else
                {
                if ((!controlModifierOnIn) && (!shiftModifierOnIn))
                    {
                    ClearSelection(TreeViewAction.Unknown);
                    }
                }
            }

        public bool AutoScroll
            {
            get
                {
                return m_autoScroll;
                }
            set
                {
                // The equality check keeps a repeated assignment from attaching a second Tick
                // handler.
                if (m_autoScroll == value)
                    {
                    return;
                    }

                if (m_autoScroll)
                    {
                    m_autoScrollTimer.Enabled = false;
                    m_autoScrollTimer.Tick -= AutoScrollTimerCallback;
                    }

                m_autoScroll = value;

                if (m_autoScroll)
                    {
                    m_autoScrollTimer.Enabled = true;
                    m_autoScrollTimer.Tick += AutoScrollTimerCallback;
                    }
                }
            }

        /// <summary>
        /// Hides TreeView.SelectedNode. Setting it replaces the selection with the node; setting
        /// null does nothing, because ProcessNodeSelection returns for null, unlike SelectNode,
        /// which clears. Getting it returns the anchor, not the native selection.
        /// </summary>
        public TreeNode SelectedNode
            {
            set
                {
                ProcessNodeSelection(value, false, false, TreeViewAction.Unknown);
                }
            get
                {
                return LastSelectedNode;
                }
            }

        public SelectedTreeNodeCollection SelectedNodes
            {
            get
                {
                return m_selectedNodes;
                }
            }

        /// <summary>
        /// Lets callers choose where the next Shift range starts.
        /// </summary>
        public TreeNode BaseShiftModifierNode
            {
            set
                {
                m_baseShiftModifierNode = value;
                }
            get
                {
                return m_baseShiftModifierNode;
                }
            }

        public Color TreeNodeHighlightBackColor
            {
            // Color.Empty restores the system highlight colour. A changed colour also changes the
            // right-click colour, and it is applied at once unless the selection is hidden because
            // the control lacks focus.
            set
                {
                if (Color.Empty == value)
                    {
                    value = SystemColors.Highlight;
                    }

                if (value != m_treeNodeHighlightBackColor)
                    {
                    m_treeNodeHighlightBackColor = value;

                    m_treeNodeRightClickHighlightBackColor =
                        ControlPaint.LightLight(ControlPaint.Light(
                        m_treeNodeHighlightBackColor));

                    if ((!HideSelectedOnFocusOut) || this.Focused)
                        {
                        m_selectedNodes.HiliteAll();
                        }
                    }
                }
            get
                {
                return m_treeNodeHighlightBackColor;
                }
            }

        public Color TreeNodeHighlightForeColor
            {
            // Color.Empty restores the system highlight text colour. Otherwise this works the same
            // as the back-colour setter.
            set
                {
                if (Color.Empty == value)
                    {
                    value = SystemColors.HighlightText;
                    }

                if (value != m_treeNodeHighlightForeColor)
                    {
                    m_treeNodeHighlightForeColor = value;

                    m_treeNodeRightClickHighlightForeColor =
                        ControlPaint.DarkDark(m_treeNodeHighlightForeColor);

                    if ((!HideSelectedOnFocusOut) || this.Focused)
                        {
                        m_selectedNodes.HiliteAll();
                        }
                    }
                }
            get
                {
                return m_treeNodeHighlightForeColor;
                }
            }

        /// <summary>
        /// Enables type-ahead in OnKeyDown and keyboard-driven selection in OnBeforeSelect.
        /// </summary>
        public bool AllowKeyboardNodeSelection
            {
            set
                {
                m_allowKeyboardNodeSelection = value;
                }
            get
                {
                return m_allowKeyboardNodeSelection;
                }
            }

        public bool HotTrackByHighlight
            {
            // The current hot-track rectangle is removed before the flag changes, so turning
            // tracking off leaves none on screen.
            set
                {
                LastHotTrackedNode = null;
                m_hotTrackByHighlight = value;
                }
            get
                {
                return m_hotTrackByHighlight;
                }
            }

        public bool SelectOnRightClick
            {
            // Any right-click highlight is removed before the mode changes.
            set
                {
                LastRightClickedNode = null;
                m_selectOnRightClick = value;
                }
            get
                {
                return m_selectOnRightClick;
                }
            }

        public DropNodeData DropTarget
            {
            get
                {
                return m_dropNodeData;
                }
            set
                {
                // object.Equals also covers the case where both values are null. Setting a new
                // target first removes the old highlight. While this control is the drag source, a
                // drop node that is currently selected is refused and stored as null, so no target
                // is highlighted.
                if (object.Equals(m_dropNodeData, value))
                    {
                    return;
                    }

                if (m_dropNodeData != null)
                    {
                    m_dropNodeData.Dehilite();
                    }

                if ((value == null) || (m_isDragSource &&
                    m_selectedNodes.Contains(value.DropNode)))
                    {
                    m_dropNodeData = null;
                    }
                else
                    {
                    m_dropNodeData = value;
                    }

                if (m_dropNodeData != null)
                    {
                    m_dropNodeData.Hilite();
                    }
                }
            }

        /// <summary>
        /// Nodes that are null or belong to another tree are ignored. Unlike DeleteNode, it goes
        /// through the collection's Remove and leaves DropTarget alone.
        /// </summary>
        public void RemoveNode(TreeNode treeNodeIn)
            {
            if ((treeNodeIn == null) || (this != treeNodeIn.TreeView))
                {
                return;
                }

            if (m_selectedNodes.Contains(treeNodeIn))
                {
                m_selectedNodes.Remove(treeNodeIn);
                }

            RemoveNodeFromTreeNodeColorCache(treeNodeIn);

            treeNodeIn.Remove();
            }

        /// <summary>
        /// Scrolls the node into view. When a drop target exists, the control is invalidated and
        /// painted at once, then the target's Hilite is called again so its highlight is drawn at
        /// the scrolled position.
        /// </summary>
        public void MakeNodeVisible(TreeNode treeNodeIn)
            {
            treeNodeIn.EnsureVisible();
            if (m_dropNodeData != null)
                {
                this.Invalidate();
                this.Update();
                m_dropNodeData.Hilite();
                }
            }

        /// <summary>
        /// Returns how far down the node's bounds the point lies, clamped to the range 0 to 1, and
        /// 0 for a null node. For example, a node with top 100 and height 20 and a point at y 105
        /// give 0.25.
        /// </summary>
        public double GetPositionRelativeToNodeHeight
            (
            Point clientPointIn,
            TreeNode treeNodeIn
            )
            {
            if (treeNodeIn == null)
                {
                return 0.0;
                }

            Rectangle nodeBounds = GetNodeBounds(treeNodeIn);
            if (clientPointIn.Y <= nodeBounds.Location.Y)
                {
                return 0.0;
                }

            if (clientPointIn.Y >= (nodeBounds.Location.Y + nodeBounds.Height))
                {
                return 1.0;
                }

            return (double)(clientPointIn.Y - nodeBounds.Location.Y) /
                (double)nodeBounds.Height;
            }

        /// <summary>
        /// With only the second node given, the line runs along its top edge; with only the first,
        /// along its bottom edge. With both, it runs along the second node's top edge, widened to
        /// span the horizontal range of both nodes. The points are converted to screen coordinates
        /// because DrawReversibleLine works in screen space, and drawing the same line again erases
        /// it.
        /// </summary>
        private void DrawLineInbetween
            (
            TreeNode treeNode1In,
            TreeNode treeNode2In
            )
            {
            if ((treeNode1In == null) && (treeNode2In == null))
                {
                return;
                }

            Rectangle nodeBounds;
            Point start;
            Point end;

            if (treeNode1In == null)
                {
                nodeBounds = GetNodeBounds(treeNode2In);
                start = nodeBounds.Location;
                end = start;
                end.X += nodeBounds.Width;
                }
            else if (treeNode2In == null)
                {
                nodeBounds = GetNodeBounds(treeNode1In);
                start = nodeBounds.Location;
                start.Y += nodeBounds.Height;
                end = start;
                end.X += nodeBounds.Width;
                }
            else
                {
                nodeBounds = GetNodeBounds(treeNode2In);
                start = nodeBounds.Location;
                end = start;
                end.X += nodeBounds.Width;

                nodeBounds = GetNodeBounds(treeNode1In);
                if (start.X > nodeBounds.Location.X)
                    {
                    start.X = nodeBounds.Location.X;
                    }

                if (end.X < (nodeBounds.Location.X + nodeBounds.Width))
                    {
                    end.X = nodeBounds.Location.X + nodeBounds.Width;
                    }
                }

            start = this.PointToScreen(start);
            end = this.PointToScreen(end);
            ControlPaint.DrawReversibleLine(start, end, SystemColors.GrayText);
            }

        /// <summary>
        /// Drops the node's saved colours so a later highlight saves the node's current colours
        /// afresh.
        /// </summary>
        private void RemoveNodeFromTreeNodeColorCache(TreeNode treeNodeIn)
            {
            if (m_treeNodeBackColorCache != null)
                {
                if (m_treeNodeBackColorCache.ContainsKey(treeNodeIn))
                    {
                    m_treeNodeBackColorCache.Remove(treeNodeIn);
                    }
                }
            if (m_treeNodeForeColorCache != null)
                {
                if (m_treeNodeForeColorCache.ContainsKey(treeNodeIn))
                    {
                    m_treeNodeForeColorCache.Remove(treeNodeIn);
                    }
                }
            }

        /// <summary>
        /// Called after a selection is emptied, once the colours have already been restored.
        /// </summary>
        private void ClearTreeNodeColorCache()
            {
            if (m_treeNodeBackColorCache != null)
                {
                m_treeNodeBackColorCache.Clear();
                }
            if (m_treeNodeForeColorCache != null)
                {
                m_treeNodeForeColorCache.Clear();
                }
            }

        /// <summary>
        /// Saves a node's colours only when none are saved yet. Re-highlighting, for example when
        /// HiliteAll runs after a colour change or a node moves from the right-click colours to the
        /// normal ones, therefore keeps the true originals instead of a highlight colour.
        /// </summary>
        private void HiliteNode
            (
            TreeNode treeNodeIn,
            Color backColor,
            Color foreColor
            )
            {
            if (treeNodeIn == null)
                {
                return;
                }

            if (!m_treeNodeBackColorCache.ContainsKey(treeNodeIn))
                {
                m_treeNodeBackColorCache.Add(treeNodeIn, treeNodeIn.BackColor);
                }

            if (!m_treeNodeForeColorCache.ContainsKey(treeNodeIn))
                {
                m_treeNodeForeColorCache.Add(treeNodeIn, treeNodeIn.ForeColor);
                }

            treeNodeIn.BackColor = backColor;
            treeNodeIn.ForeColor = foreColor;
            }

        /// <summary>
        /// Draws straight to the screen outside the paint cycle. The rectangle lasts until that
        /// area is next painted, which the LastHotTrackedNode setter triggers by invalidating the
        /// old node.
        /// </summary>
        private void DrawFocusRectangle(TreeNode treeNode)
            {
            if (treeNode == null)
                {
                return;
                }

            using (Graphics graphics = this.CreateGraphics())
                {
                ControlPaint.DrawFocusRectangle(graphics, treeNode.Bounds);
                }
            }

        /// <summary>
        /// The previous line is erased by drawing it again in XOR mode, then the new pair is stored
        /// and drawn. Passing two nulls removes the line. The WM_PAINT handler redraws the stored
        /// line after each paint, so the two stay in step.
        /// </summary>
        public void SetDrawLineInbetween
            (
            TreeNode treeNode1In,
            TreeNode treeNode2In
            )
            {
            if ((m_drawLineBetweenTreeNode1 != null) ||
                (m_drawLineBetweenTreeNode2 != null))
                {
                DrawLineInbetween(m_drawLineBetweenTreeNode1, m_drawLineBetweenTreeNode2);
                }

            m_drawLineBetweenTreeNode1 = treeNode1In;
            m_drawLineBetweenTreeNode2 = treeNode2In;

            if ((m_drawLineBetweenTreeNode1 != null) ||
                (m_drawLineBetweenTreeNode2 != null))
                {
                DrawLineInbetween(m_drawLineBetweenTreeNode1, m_drawLineBetweenTreeNode2);
                }
            }

        /// <summary>
        /// Draws a thick reversible frame around the node and its image in screen coordinates. A
        /// second call on the same node at the same position erases it. The frame is not stored, so
        /// a repaint removes it.
        /// </summary>
        public void DrawRectangleAround(TreeNode treeNodeIn)
            {
            if (treeNodeIn == null)
                {
                return;
                }

            Rectangle nodeBounds = GetNodeBounds(treeNodeIn);
            nodeBounds.Location = this.PointToScreen(nodeBounds.Location);
            ControlPaint.DrawReversibleFrame(nodeBounds, SystemColors.Highlight,
                FrameStyle.Thick);
            }

        /// <summary>
        /// Sets or clears only the native bold state bit. The mask and stateMask leave every other
        /// item attribute unchanged. A null node throws inside the try block and is silently
        /// ignored.
        /// </summary>
        public void MakeNodeBold(TreeNode treeNodeIn, bool makeBoldIn)
            {
            TVITEM tvItem = new TVITEM();
            try
                {
                tvItem.mask = TVIF_STATE;
                tvItem.hItem = treeNodeIn.Handle;
                tvItem.stateMask = TVIS_BOLD;
                tvItem.state = makeBoldIn ? TVIS_BOLD : 0;
                MultiSelectTreeView.SendMessage(this.Handle, TVM_SETITEM, 0, ref tvItem);
                }
            catch (NullReferenceException)
                {
                }
            }

        /// <summary>
        /// Highlights with the normal selection colours, as opposed to the right-click colours.
        /// </summary>
        public void HiliteNode
            (
            TreeNode treeNodeIn
            )
            {
            HiliteNode(treeNodeIn, m_treeNodeHighlightBackColor,
                m_treeNodeHighlightForeColor);
            }

        /// <summary>
        /// Restores the saved colours, or the control's own colours when none are saved, then drops
        /// the cache entry.
        /// </summary>
        public void DehiliteNode
            (
            TreeNode treeNodeIn
            )
            {
            if (treeNodeIn == null)
                {
                return;
                }

            //***Restore original Colors
            if (m_treeNodeForeColorCache.ContainsKey(treeNodeIn))
                {
                treeNodeIn.ForeColor = m_treeNodeForeColorCache[treeNodeIn];
                }
            else
                {
                treeNodeIn.ForeColor = this.ForeColor;
                }
            if (m_treeNodeBackColorCache.ContainsKey(treeNodeIn))
                {
                treeNodeIn.BackColor = m_treeNodeBackColorCache[treeNodeIn];
                }
            else
                {
                treeNodeIn.BackColor = this.BackColor;
                }

            RemoveNodeFromTreeNodeColorCache(treeNodeIn);
            }

        /// <summary>
        /// Items that are not TreeNode become null through the as cast and are skipped by
        /// HiliteNode's null check. BeginUpdate and EndUpdate make the batch repaint once.
        /// </summary>
        public virtual void HiliteNodes(IEnumerable nodes)
            {
            BeginUpdate();

            System.Collections.IEnumerator enumerator = nodes.GetEnumerator();
            while (enumerator.MoveNext())
                {
                TreeNode node = enumerator.Current as TreeNode;
                HiliteNode(node);
                }

            EndUpdate();
            }

        /// <summary>
        /// The same batching as HiliteNodes, using DehiliteNode for each item.
        /// </summary>
        public void DehiliteNodes(IEnumerable nodes)
            {
            BeginUpdate();

            System.Collections.IEnumerator enumerator = nodes.GetEnumerator();
            while (enumerator.MoveNext())
                {
                TreeNode node = enumerator.Current as TreeNode;
                DehiliteNode(node);
                }

            EndUpdate();
            }

        /// <summary>
        /// Only the right edge is tested: the node and its image must end strictly left of the
        /// client width. Nodes that are not visible return false.
        /// </summary>
        public bool IsTreeNodeCompletelyVisible(TreeNode treeNodeIn)
            {
            if (!treeNodeIn.IsVisible)
                {
                return false;
                }

            Size clientSize = this.ClientSize;
            Rectangle nodeBounds = GetNodeBounds(treeNodeIn);
            return ((nodeBounds.X + nodeBounds.Width) < clientSize.Width);
            }

        public bool IsTreeNodeSelected(TreeNode treeNodeIn)
            {
            if ((treeNodeIn == null) || (m_selectedNodes == null))
                {
                return false;
                }

            return m_selectedNodes.Contains(treeNodeIn);
            }

        /// <summary>
        /// A null node, or no node ever disabled, returns false.
        /// </summary>
        public bool IsTreeNodeDisabled(TreeNode treeNodeIn)
            {
            if ((treeNodeIn == null) || (m_disabledNodes == null))
                {
                return false;
                }

            return m_disabledNodes.Contains(treeNodeIn);
            }

        /// <summary>
        /// Creates the list on first use. A node added twice is stored twice.
        /// </summary>
        public void MakeTreeNodeDisabled(TreeNode treeNodeIn)
            {
            if (treeNodeIn == null)
                {
                return;
                }

            if (m_disabledNodes == null)
                {
                m_disabledNodes = new List<TreeNode>();
                }

            m_disabledNodes.Add(treeNodeIn);
            }

        /// <summary>
        /// Custom accessors combine handlers into the private delegate fields; the matching On*
        /// method invokes those fields.
        /// </summary>
        public event MultiSelectTreeFocusEventHandler MultiSelectGotFocus
            {
            add
                {
                m_MultiSelectGotFocusEvent = (MultiSelectTreeFocusEventHandler)
                    Delegate.Combine(m_MultiSelectGotFocusEvent, value);
                }
            remove
                {
                m_MultiSelectGotFocusEvent = (MultiSelectTreeFocusEventHandler)
                    Delegate.Remove(m_MultiSelectGotFocusEvent, value);
                }
            }

        public event MultiSelectTreeViewEventHandler MultiSelectChanging
            {
            add
                {
                m_MultiSelectChangingEvent = (MultiSelectTreeViewEventHandler)
                    Delegate.Combine(m_MultiSelectChangingEvent, value);
                }
            remove
                {
                m_MultiSelectChangingEvent = (MultiSelectTreeViewEventHandler)
                    Delegate.Remove(m_MultiSelectChangingEvent, value);
                }
            }

        public event MultiSelectTreeViewEventHandler MultiSelectChanged
            {
            add
                {
                m_MultiSelectChangedEvent = (MultiSelectTreeViewEventHandler)
                    Delegate.Combine(m_MultiSelectChangedEvent, value);
                }
            remove
                {
                m_MultiSelectChangedEvent = (MultiSelectTreeViewEventHandler)
                    Delegate.Remove(m_MultiSelectChangedEvent, value);
                }
            }

        public event MultiSelectTreeViewEventHandler MultiSelectAdd
            {
            add
                {
                m_MultiSelectAddEvent = (MultiSelectTreeViewEventHandler)
                    Delegate.Combine(m_MultiSelectAddEvent, value);
                }
            remove
                {
                m_MultiSelectAddEvent = (MultiSelectTreeViewEventHandler)
                    Delegate.Remove(m_MultiSelectAddEvent, value);
                }
            }

        public event MultiSelectTreeViewEventHandler MultiSelectRemove
            {
            add
                {
                m_MultiSelectRemoveEvent = (MultiSelectTreeViewEventHandler)
                    Delegate.Combine(m_MultiSelectRemoveEvent, value);
                }
            remove
                {
                m_MultiSelectRemoveEvent = (MultiSelectTreeViewEventHandler)
                    Delegate.Remove(m_MultiSelectRemoveEvent, value);
                }
            }

        public event MultiSelectTreeViewEventHandler MultiSelectClear
            {
            add
                {
                m_MultiSelectClearEvent = (MultiSelectTreeViewEventHandler)
                    Delegate.Combine(m_MultiSelectClearEvent, value);
                }
            remove
                {
                m_MultiSelectClearEvent = (MultiSelectTreeViewEventHandler)
                    Delegate.Remove(m_MultiSelectClearEvent, value);
                }
            }

        public event MultiSelectTreeViewEventHandler MultiSelectDoubleClick
            {
            add
                {
                m_MultiSelectDoubleClickEvent = (MultiSelectTreeViewEventHandler)
                    Delegate.Combine(m_MultiSelectDoubleClickEvent,
                    value);
                }
            remove
                {
                m_MultiSelectDoubleClickEvent = (MultiSelectTreeViewEventHandler)
                    Delegate.Remove(m_MultiSelectDoubleClickEvent, value);
                }
            }
        }
    }

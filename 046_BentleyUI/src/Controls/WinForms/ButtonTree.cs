using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Bentley.UI.Drawing;
using Bentley.General;


namespace Bentley.UI.Controls.WinForms
    {
    #region ButtonTree Class

    /// <summary>
    /// Control that behaves like a tree-based combobox
    /// </summary>
    public class ButtonTree : System.Windows.Forms.UserControl
        {
        #region Fields

        private System.Windows.Forms.Panel m_backPanel;             // The main control panel
        private ImageButton m_button;                             // The button that toggles the treeview
        private System.Windows.Forms.Panel m_treePanel;             // The panel that houses the treeview
        private System.Windows.Forms.TreeView m_treeView;           // The tree view
        private ResizeGrip m_dropDownGrip;                          // The tree view drop down resize grip
        private System.Windows.Forms.Form m_treeViewForm;           // Utility form to host the tree view drop down

        private System.Windows.Forms.ToolTip m_toolTip;             // Tool tip for the button control
        
        private string m_pathDelimiter;                           // The path delimiter, defaults to '\\'
        private bool m_selectLeafNodesOnly;                       // Flag to indicate whether to allow selecting internal tree nodes
        private bool m_showPathInToolTip;                         // Flag to show path in tooltip
        private bool m_ignoreRootInPath;                          // Flag to ignore the root path
        private bool m_showMinimalPath;                           // Flag to show minimal path
        private int m_dropDownHeight;                             // Initial dropdown height
        private bool m_showDropDownGrip;                          // Flag to show/hide the drop down tree resize grip
        private bool m_autoUpdateDropDownWidth;                   // Flag to indicate if the drop down size should automatically 
                                                                  // be calculated  
        private System.Drawing.Point m_dragOffset;                  // Adjustment to the mouse local coordinate

        private ButtonTreeNodeSelectEventHandler m_nodeSelectEvent;
        #endregion

        #region Public Properties

        public ButtonTree()
        {
            // The default tree shows lines, plus/minus boxes and root lines; a caller-supplied
            // tree keeps its own settings.
            System.Windows.Forms.TreeView treeView = new TreeView();
            treeView.ShowLines = true;
            treeView.ShowPlusMinus = true;
            treeView.ShowRootLines = true;
            this.InitializeComponent(treeView);
        }

        public System.Windows.Forms.ImageList ButtonImageList
            {
            get { return m_button.ImageList; }
            set { m_button.ImageList = value; }
            }
        public int ButtonImageIndex
            {
            get { return m_button.ImageIndex; }
            set { m_button.ImageIndex = value; }
            }

        /// <summary>
        /// Lets a caller supply a preconfigured tree view; its events are hooked and it is moved
        /// into the drop-down form on first load.
        /// </summary>
        public ButtonTree(System.Windows.Forms.TreeView treeViewIn)
            {
            this.InitializeComponent(treeViewIn);
            }
        /// <summary>
        /// Initializes the internal controls that make up the ButtonTree
        /// </summary>
        private void InitializeComponent(System.Windows.Forms.TreeView treeViewIn)
            {
            //
            // The toggle button
            //
            this.m_button = new ImageButton ();
            this.m_button.PaintDownArrow = true;
            this.m_button.MouseHover += new EventHandler (ButtonMouseHoverCallback);
            this.m_button.FlatStyle = FlatStyle.Flat;
            this.m_button.MouseUp += new System.Windows.Forms.MouseEventHandler (ButtonClickCallback);
            this.m_button.Dock = DockStyle.Fill;
            this.m_button.Text = "Task";


            //
            // The main control panel
            //
            this.m_backPanel = new Panel ();
            this.m_backPanel.AutoScroll = false;
            this.m_backPanel.Dock = DockStyle.Fill;
            this.m_backPanel.Controls.AddRange (new Control[] {m_button });
            this.Controls.Add (m_backPanel);

            //
            // The treeview drop down resize grip
            //
            this.m_dropDownGrip = new ButtonTree.ResizeGrip ();
            this.m_dropDownGrip.Size = new System.Drawing.Size (9, 9);
            this.m_dropDownGrip.BackColor = System.Drawing.Color.Transparent;
            this.m_dropDownGrip.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.m_dropDownGrip.MouseMove += new MouseEventHandler (SizingGripMouseMoveCallback);
            this.m_dropDownGrip.MouseDown += new MouseEventHandler (SizingGripMouseDownCallback);


            //
            // The treeview
            //
            m_treeView = treeViewIn;
            m_treeView.BeforeExpand += new TreeViewCancelEventHandler (TreeViewNodeExpandCallback);
            m_treeView.AfterSelect += new TreeViewEventHandler (TreeViewNodeSelectCallback);
            m_treeView.Location = new System.Drawing.Point (0, 0);
            m_treeView.LostFocus += new System.EventHandler (TreeViewLostFocusCallback);
            m_treeView.MouseDown += new MouseEventHandler (TreeViewMouseDownCallback);

            //
            // The panel that houses the treeview
            //
            this.m_treePanel = new Panel ();
            this.m_treePanel.BorderStyle = BorderStyle.FixedSingle;
            this.m_treePanel.BackColor = System.Drawing.Color.White;


            //
            // Utility form that the panel is hosted it
            //
            this.m_treeViewForm = new System.Windows.Forms.Form ();
            this.m_treeViewForm.FormBorderStyle = FormBorderStyle.None;
            this.m_treeViewForm.StartPosition = FormStartPosition.Manual;
            this.m_treeViewForm.ShowInTaskbar = false;
            this.m_treeViewForm.BackColor = System.Drawing.SystemColors.Control;
            this.m_treeViewForm.Load += new System.EventHandler (this.TreeViewFormLoadCallback);

            //
            // Control stuff here
            //
            this.Name = "ButtonTree";
            ShowDropDownGrip = false;
            AutoUpdateDropDownWidth = true;
            DropDownHeight = 100;
            ShowPathInToolTip = true;
            PathDelimiter = @"\";
            ShowMinimalPath = true;
            IgnoreRootInPath = false;
            SetStyle (ControlStyles.DoubleBuffer, true);
            SetStyle (ControlStyles.ResizeRedraw, true);
            Layout += new LayoutEventHandler (ButtonTreeLayoutCallback);

            this.m_toolTip = new System.Windows.Forms.ToolTip ();
            this.m_toolTip.AutoPopDelay = 2000;
            this.m_toolTip.InitialDelay = 1000;
            this.m_toolTip.ReshowDelay = 500;
            this.m_toolTip.ShowAlways = true;
            }
        #endregion


        #region Private Methods

        /// <summary>
        /// Hides the treeview from view
        /// </summary>
        private void HideTreeViewForm ()
            {
            // Disabling before hiding keeps the form from taking input while it goes away.
            m_treeViewForm.Enabled = false;
            m_treeViewForm.Hide ();
            }

        /// <summary>
        /// Shows the treeview form
        /// </summary>
        private void ShowTreeViewForm ()
            {
            // Enabled only after Show so the form becomes usable once it is on screen.
            m_treeViewForm.Show ();
            m_treeViewForm.Enabled = true;
            }

        /// <summary>
        /// Hides the treeview when the already selected node is clicked
        /// </summary>
        /// <param name="eventArgsIn">Mouse events</param>
        private void TreeViewMouseDownCallback (object senderIn, MouseEventArgs eventArgsIn)
            {
            // Clicking the node that is already selected raises no AfterSelect, so the drop-down
            // is closed here instead.
            if (MouseButtons.Left == eventArgsIn.Button)
                {
                System.Drawing.Point hitTestPoint = new System.Drawing.Point (eventArgsIn.X, eventArgsIn.Y);
                TreeNode nodeAtHitPoint = m_treeView.GetNodeAt (hitTestPoint);
                if (null != nodeAtHitPoint && nodeAtHitPoint == m_treeView.SelectedNode)
                    {
                    // GetNodeAt matches the whole row; the bounds test keeps clicks to the left of
                    // the label from closing the drop-down.
                    if (nodeAtHitPoint.Bounds.Contains (hitTestPoint))
                        HideTreeViewForm ();
                    }
                }
            }


        /// <summary>
        /// Calls the ButtonTreeNodeSelect event
        /// </summary>
        /// <param name="eventArgsIn">The event arguements</param>
        private void SendTreeNodeSelectEvent (EventArgs eventArgsIn)
            {
            if (null != m_nodeSelectEvent)
                m_nodeSelectEvent (this, eventArgsIn);
            }


        /// <summary>
        /// Set the drop down grips location
        /// </summary>
        private void SetGripLocation ()
            {
            // Keeps the grip one pixel inside the bottom-right corner of the drop-down form; must
            // be rerun after every resize of that form.
            m_dropDownGrip.Top = m_treeViewForm.Height - m_dropDownGrip.Height - 1;
            m_dropDownGrip.Left = m_treeViewForm.Width - m_dropDownGrip.Width - 1;
            }


        /// <summary>
        /// Returns the width of the widest text in a tree node collection
        /// </summary>
        /// <param name="nodesIn">The tree node collection</param>
        /// <param name="currMaxWidthIn">The current maximum width</param>
        /// <param name="indentIn">The tree node indent value</param>
        /// <returns>Returns the width of the widest text in a tree node collection</returns>
        private int CalculateMaxWidthForNodeCollection (TreeNodeCollection nodesIn, int currMaxWidthIn,
            int indentIn)
            {
            // Recursive walk over every node, expanded or not; each level adds the tree's Indent,
            // and the image width is added when an image list is set.
            if (null == nodesIn)
                return currMaxWidthIn;

            Graphics ctx = this.CreateGraphics ();
            int nodeMaximum = currMaxWidthIn;
            foreach (Object obj in nodesIn)
                {
                TreeNode node = obj as TreeNode;
                // Measured with the tree's font; the width is truncated to whole pixels.
                int nodeWidth = (int)ctx.MeasureString (node.Text, m_treeView.Font).Width + indentIn;
                if (null != m_treeView.ImageList)
                    nodeWidth += m_treeView.ImageList.ImageSize.Width;
                nodeMaximum = Math.Max (nodeWidth, nodeMaximum);
                // Children are measured one indent deeper, e.g. a 60-pixel label at depth 2 with
                // Indent 19 counts as 98.
                nodeMaximum = CalculateMaxWidthForNodeCollection (node.Nodes, nodeMaximum, m_treeView.Indent + indentIn);
                }
            ctx.Dispose ();
            return nodeMaximum;
            }


        /// <summary>
        /// Updates the drop down width to compensate for wide text 
        /// </summary>
        private void UpdateDropDownWidth ()
            {
            // Starts from the button width, so the drop-down is never narrower than the control.
            int maxWidthNeeded = CalculateMaxWidthForNodeCollection (m_treeView.Nodes, m_backPanel.Width, 0);
            if (maxWidthNeeded != m_backPanel.Width)
                maxWidthNeeded += 10;           // Add some offset so we dont get a scroll bar
            // Capped at the virtual screen width, which spans all monitors.
            int newWidth = Math.Min (SystemInformation.VirtualScreen.Width, maxWidthNeeded);

            m_treeViewForm.Width = newWidth;
            m_treePanel.Width = newWidth;
            m_treeView.Width = newWidth;
            }



        /// <summary>
        /// Updates the drop down location based on the current position and size of the widget
        /// </summary>
        private void UpdateDropDownLocation ()
            {
            // The drop-down opens just below the control, left edges aligned.
            System.Drawing.Rectangle backPanelRectOnScreen = RectangleToScreen (ClientRectangle);
            int maxX = backPanelRectOnScreen.X;
            int maxY = backPanelRectOnScreen.Y + m_backPanel.Height;
            // The monitor is chosen by this control's screen position so multi-monitor setups
            // clamp against the right working area.
            Screen screen = Screen.FromPoint (PointToScreen (this.Location));

            int workspaceMaxX;
            int workspaceMaxY;
            
            Rectangle rect =  screen.WorkingArea;
            workspaceMaxX = rect.Right;
            workspaceMaxY = screen.WorkingArea.Bottom;

            // If the drop-down would run past the working area it is pulled back with a 2-pixel
            // margin; it is never flipped above the control.
            if (maxX > (workspaceMaxX - m_treeViewForm.Width))
                maxX = workspaceMaxX - (m_treeViewForm.Width + 2);
            if (maxY > (workspaceMaxY - m_treeViewForm.Height))
                maxY = workspaceMaxY - (m_treeViewForm.Height + 2);

            m_treeViewForm.Location = new System.Drawing.Point (maxX, maxY);
            }


        /// <summary>
        /// Toggles the drop down treeview
        /// </summary>
        private void ToggleTreeView ()
            {
            // Bring to front always gets called *before* the drop down list is visible
            // Therefore we need to bring to front *after* the form has been shown
            if (!m_treeViewForm.Visible)
                {
                // Width must be settled before the location, since the location clamp uses the
                // form width.
                if (m_autoUpdateDropDownWidth)
                    UpdateDropDownWidth (); 
                UpdateDropDownLocation ();
                ShowTreeViewForm ();
                m_treeViewForm.BringToFront ();
                SetGripLocation ();
                // Moves focus into the tree so that losing focus later closes the drop-down.
                m_treeViewForm.SelectNextControl (m_treeViewForm, true, false, true, false);
                }
            else
                HideTreeViewForm ();
            }

        #endregion



        #region Public Methods

        /// <summary>
        /// Find the tree node associated with the specified path
        /// </summary>
        /// <param name="path">The path to find the node with</param>
        /// <returns>Returns the tree note associated with the specified path</returns>
        public TreeNode FindNodeByPath (string path)
            {
            TreeNode retNode = null;
            // Only the first character of the delimiter is used; matching is exact and
            // case-sensitive, and the first child with matching text wins at each level.
            string[] pathArray = path.Split (m_pathDelimiter.ToCharArray () [0]);
            TreeNodeCollection nodesToTest = m_treeView.Nodes;
            for (int i = 0; i < pathArray.Length; ++i)
                {
                bool nodeExists = false;
                string currPathElement = pathArray [i];
                for (int j = 0; j < nodesToTest.Count; ++j)
                    {
                    if (nodesToTest [j].Text == currPathElement)
                        {
                        retNode = nodesToTest [j];
                        nodeExists = true;
                        nodesToTest = nodesToTest [j].Nodes;
                        break;
                        }
                    }
                // A missing element anywhere in the path yields null; an empty path string looks
                // for a node with empty text.
                if (!nodeExists)
                    return null;
                }
            return retNode;
            }


        /// <summary>
        /// Finds the tree node a specific path in a collection of tree nodes
        /// </summary>
        /// <param name="path">The path of the node to find</param>
        /// <param name="nodes">The collection of tree node to look in</param>
        /// <returns>Returns the tree node with the specified path from within the tree node collection, null otherwise</returns>
        public TreeNode FindNodeInCollectionByPath (string path, TreeNodeCollection nodes)
            {
            TreeNode retNode = null;
            // Same walk as FindNodeByPath but starting from the given collection; the parameter is
            // reassigned, not the caller's collection.
            string[] pathArray = path.Split (m_pathDelimiter.ToCharArray () [0]);
            for (int i = 0; i < pathArray.Length; ++i)
                {
                bool nodeExists = false;
                string currPathElement = pathArray [i];
                for (int j = 0; j < nodes.Count; ++j)
                    {
                    if (nodes [j].Text == currPathElement)
                        {
                        retNode = nodes [j];
                        nodeExists = true;
                        nodes = nodes [j].Nodes;
                        break;
                        }
                    }
                if (!nodeExists)
                    return null;
                }
            return retNode;
            }



        /// <summary>
        /// Generates the path text for the controls button
        /// </summary>
        /// <returns>The generated path</returns>
        private string GeneratePathText ()
            {
            // Minimal mode shows only the node text; null when nothing is selected.
            if (ShowMinimalPath)
                {
                if (null == m_treeView.SelectedNode)
                    return null;
                return m_treeView.SelectedNode.Text;
                }
            else
                {
                // FullPath joins with the tree's PathSeparator, which is assumed here to be a
                // backslash.
                if (null == m_treeView.SelectedNode)
                    return null;
                string fullPath = m_treeView.SelectedNode.FullPath;
                if (IgnoreRootInPath)
                    {
                    // Drops the root and its separator, e.g. "Root\A\B" becomes "A\B"; a root-only
                    // path has no separator and is kept whole.
                    int index = fullPath.IndexOf ("\\");
                    if (index >= 0 && index < fullPath.Length)
                        fullPath = fullPath.Substring (index + 1);
                    }
                // Swaps backslashes for the configured delimiter, e.g. "A\B" with "/" becomes
                // "A/B".
                if (m_pathDelimiter.CompareTo (@"\") != 0)
                    fullPath = fullPath.Replace (@"\", m_pathDelimiter);
                return fullPath;
                }
            }

        #endregion


        #region Events

        /// <summary>
        /// Button click callback to display the tree view
        /// </summary>
        /// <param name="senderIn">The object that sent the event</param>
        /// <param name="eventArgsIn">The event arguements</param>
        private void ButtonClickCallback (object senderIn, MouseEventArgs eventArgsIn)
            {
            ToggleTreeView ();
            }


        /// <summary>
        /// Button mouse hover callback, displays the tool tip for the button
        /// </summary>
        /// <param name="senderIn">The object that sent the event</param>
        /// <param name="eventArgsIn">The event arguements</param>
        private void ButtonMouseHoverCallback (object senderIn, EventArgs eventArgsIn)
            {
            // The tooltip always shows the full path, even when the button shows the minimal one.
            if (ShowPathInToolTip && null != m_treeView.SelectedNode)
                {
                string pathText = m_treeView.SelectedNode.FullPath;
                if (IgnoreRootInPath)
                    {
                    int index = pathText.IndexOf ("\\");
                    if (index >= 0 && index < pathText.Length)
                        pathText = pathText.Substring (index + 1);
                    }
                pathText = pathText.Replace (@"\", m_pathDelimiter);
                if (pathText != null && pathText.Length > 0)
                    m_toolTip.SetToolTip (m_button, pathText);
                }
            }


        /// <summary>
        /// Callback to resize the treeview drop down by dragging the resize grip
        /// </summary>
        /// <param name="senderIn">The object that sent the event</param>
        /// <param name="eventArgsIn">The event arguements</param>
        private void SizingGripMouseMoveCallback (object senderIn, MouseEventArgs eventArgsIn)
            {
            if (eventArgsIn.Button == MouseButtons.Left)
                {
                // The new size follows the cursor relative to the form's top-left, plus the offset
                // captured on mouse-down so the corner does not jump under the cursor.
                int newWidth = System.Windows.Forms.Cursor.Position.X - m_treeViewForm.Location.X;
                newWidth += m_dragOffset.X;
                int newHeight = System.Windows.Forms.Cursor.Position.Y - m_treeViewForm.Location.Y;
                newHeight += m_dragOffset.Y;

                // Minimum size
                if (newWidth < 50)
                    newWidth = 50;
                if (newHeight < 50)
                    newHeight = 50;

                m_treeViewForm.Size = new Size (newWidth, newHeight);
                m_treePanel.Size = m_treeViewForm.Size;
                // The tree is shrunk by the grip size so the grip stays visible; the grip width is
                // used for both axes.
                m_treeView.Size = new System.Drawing.Size (m_treeViewForm.Size.Width - m_dropDownGrip.Width,
                    m_treeViewForm.Size.Height - m_dropDownGrip.Width);
                SetGripLocation ();
                }
            }



        /// <summary>
        /// Sets the drag offset position when the resize grip is clicked
        /// </summary>
        /// <param name="senderIn">The object that sent the event</param>
        /// <param name="eventArgsIn">The event arguements</param>
        private void SizingGripMouseDownCallback (object senderIn, MouseEventArgs eventArgsIn)
            {
            if (eventArgsIn.Button == MouseButtons.Left)
                {
                // Distance from the cursor to the form's bottom-right corner at the start of the
                // drag.
                int adjustX = Math.Abs (System.Windows.Forms.Cursor.Position.X - 
                    m_treeViewForm.RectangleToScreen (m_treeViewForm.ClientRectangle).Right);
                int adjustY = Math.Abs (System.Windows.Forms.Cursor.Position.Y -
                    m_treeViewForm.RectangleToScreen (m_treeViewForm.ClientRectangle).Bottom);
                m_dragOffset = new System.Drawing.Point (adjustX, adjustY);
                }
            }


        /// <summary>
        /// Callback for when the treeview drop down containig panel loads.
        /// </summary>
        /// <param name="senderIn">The object that called this delegate.</param>
        /// <param name="eventArgsIn">The arguments for this event.</param>
        public void TreeViewFormLoadCallback (object senderIn, EventArgs eventArgsIn)
            {
            // Host in form
            m_treePanel.Controls.Add (m_treeView);
            // The grip is added only if ShowDropDownGrip was set before the form first loaded;
            // later changes do not add or remove it.
            if (this.ShowDropDownGrip)
                m_treePanel.Controls.Add (m_dropDownGrip);
            m_treeViewForm.Controls.Add (m_treePanel);
            }



        /// <summary>
        /// Callback for when the control loses focus.
        /// </summary>
        /// <param name="sender">The object that called this delegate.</param>
        /// <param name="eventArgsIn">The arguments for this event.</param>
        private void TreeViewLostFocusCallback (object sender, EventArgs eventArgsIn)
            {
            // Make sure that were not hovering over the toggle button, otherwise flicking might occur
            bool isHoveringOverToggleButton = m_button.RectangleToScreen (m_button.Bounds).Contains(NativeMethods.GetCursorPos ());
            if (!isHoveringOverToggleButton)
                HideTreeViewForm ();
            }



        /// <summary>
        /// Callback for the tree view ball expanding and colapsing
        /// </summary>
        /// <param name="senderIn">The object that sent the event</param>
        /// <param name="eventArgsIn">The event arguements</param>
        private void TreeViewNodeExpandCallback (object senderIn, TreeViewCancelEventArgs eventArgsIn)
            {
            // User expand or collapse is cancelled, so only code-driven expansion opens branches.
            if (TreeViewAction.ByKeyboard == eventArgsIn.Action || TreeViewAction.ByMouse == eventArgsIn.Action)
                eventArgsIn.Cancel = true;
            }


        /// <summary>
        /// Callback for when a tree node is selected
        /// </summary>
        /// <param name="senderIn">The object that sent the event</param>
        /// <param name="eventArgsIn">The event arguements</param>
        private void TreeViewNodeSelectCallback (object senderIn, TreeViewEventArgs eventArgsIn)
            {
            // With SelectLeafNodesOnly, selecting a branch still changes the tree selection but
            // leaves the button text unchanged, raises no event and keeps the drop-down open.
            if (m_selectLeafNodesOnly && m_treeView.SelectedNode.Nodes.Count != 0)
                return;
            m_button.Text = GeneratePathText();
            SendTreeNodeSelectEvent (eventArgsIn);
            // Setting SelectedNode from code also lands here, so the event fires then as well.
            if (m_treeViewForm.Visible)
                HideTreeViewForm ();
            }


        /// <summary>
        /// Callback for when the control is laid out
        /// </summary>
        /// <param name="senderIn">The object that sent the event</param>
        /// <param name="eventArgsIn">The event arguements</param>
        private void ButtonTreeLayoutCallback (object senderIn, LayoutEventArgs eventArgsIn)
            {
            // The button is set to 16 pixels square but docks to fill the panel, so the fill
            // usually decides its final size.
            int height = 16;
            m_button.Width = height;
            m_button.Height = height;
            m_backPanel.Width = Width;
            m_backPanel.Height = Height;
            // Each layout resets the drop-down to the control width and DropDownHeight, discarding
            // any size made by dragging the grip.
            m_treeViewForm.Size = new System.Drawing.Size (Width, m_dropDownHeight);

            // Update the sizes of the grip, panel etc..
            m_treePanel.Size = m_treeViewForm.Size;
            m_treeView.Width = m_treeViewForm.Width;
            m_treeView.Height = m_treeViewForm.Height;
            if (ShowDropDownGrip)
                {
                m_treeView.Width -= m_dropDownGrip.Width;
                m_treeView.Height -= m_dropDownGrip.Width;
                }
            // Grip position must follow the form size set above.
            SetGripLocation ();
            }


        public event ButtonTreeNodeSelectEventHandler TreeNodeSelect
            {
            add { m_nodeSelectEvent += value; }
            remove { m_nodeSelectEvent -= value; }
            }



        #endregion


        #region Public Properties

        /// <summary>
        /// Gets the TreeView Nodes collection
        /// </summary>
        [Browsable (true), DesignerSerializationVisibility (DesignerSerializationVisibility.Content), Description ("Gets the TreeView Nodes collection"), Category ("TreeView"), Editor (typeof (TreeNodeCollection), typeof (TreeNodeCollection))]
        public TreeNodeCollection Nodes
            {
            get { return m_treeView.Nodes; }
            }

        /// <summary>
        /// Gets or sets the TreeView's Selected Node
        /// </summary>
        [Description ("Gets or sets the TreeView's Selected Node")]
        [Browsable (true), Category ("TreeView")]
        public TreeNode SelectedNode
            {
            get { return m_treeView.SelectedNode; }
            set
                {
                // Unlike the Text setter, this accepts null to clear the selection.
                m_treeView.SelectedNode = value;
                m_button.Text = GeneratePathText ();
                }
            }


        /// <summary>
        /// If true Root path is remove from all paths but the root path. Ignored if ShowMinimalPath is set
        /// </summary>
        [Category ("TreeView"), Browsable (true), Description ("If true Root path is remove from all paths but the root path. Ignored if ShowMinimalPath is set")]
        public bool IgnoreRootInPath
            {
            get { return m_ignoreRootInPath; }
            set { m_ignoreRootInPath = value; }
            }



        /// <summary>
        /// Gets or sets the ComboBox initial dropdown list height
        /// </summary>
        [Browsable (true), Description ("Gets or sets the ComboBox initial dropdown list height"), Category ("TreeView")]
        public int DropDownHeight
            {
            get { return m_dropDownHeight; }
            set { m_dropDownHeight = value; }
            }


        /// <summary>
        /// Gets or sets the flag to allows the drop-down tree to be resized
        /// </summary>
        [Category ("Behavior"), Description ("Gets or sets the flag to allows the drop-down tree to be resized"), Browsable (true)]
        public bool ShowDropDownGrip
            {
            get { return m_showDropDownGrip; }
            set { m_showDropDownGrip = value; }
            }


        /// <summary>
        /// Gets or sets the flag that allows the drop-down tree's width to be calculated automatically
        /// </summary>
        [Category ("Behavior"), Description ("Gets or sets the flag that allows the drop-down tree's width to be calculated automatically"), Browsable (true)]
        public bool AutoUpdateDropDownWidth
            {
            get { return m_autoUpdateDropDownWidth; }
            set { m_autoUpdateDropDownWidth = value; }
            }

        /// <summary>
        /// The text in the text field
        /// </summary>
        [Description ("The text in the text field"), Category ("Appearance"), Browsable (true)]
        public override string Text
            {
            get { return m_button.Text; }
            set
                {
                // Lets actually select the node so the treeview is updated
                TreeNode node = FindNodeByPath(value);
                if (null == node)
                    return;

                m_treeView.SelectedNode = node;
                if (ShowMinimalPath)
                    m_button.Text = node.Text;
                else
                    m_button.Text = value;
                }
            }


        /// <summary>
        /// Gets or sets the delimiter for the selected node path
        /// </summary>
        [Description ("Gets or sets the delimiter for the selected node path"), Category ("Appearance"), Browsable (true)]
        public string PathDelimiter
            {
            get { return m_pathDelimiter; }
            // Empty values are ignored and only the first character is kept, e.g. "::" becomes
            // ":".
            set { if (value.Length > 0) m_pathDelimiter = value.Substring (0, 1); }
            }


        /// <summary>
        /// Gets or sets the flag to show minimal path in textbox
        /// </summary>
        [Browsable (true), Description ("Gets or sets the flag to show minimal path in textbox"), Category ("Behavior")]
        public bool ShowMinimalPath
            {
            get { return m_showMinimalPath; }
            set { m_showMinimalPath = value; }
            }


        /// <summary>
        /// Gets or sets the flag to show full path in tooltip
        /// </summary>
        [Category ("Behavior"), Browsable (true), Description ("Gets or sets the flag to show full path in tooltip")]
        public bool ShowPathInToolTip
            {
            get { return m_showPathInToolTip; }
            set { m_showPathInToolTip = value; }
            }


        /// <summary>
        /// Gets or sets the flag that only allows leaf nodes to be selected
        /// </summary>
        [Browsable (true), Description ("Gets or sets the flag that only allows leaf nodes to be selected"), Category ("Behavior")]
        public bool SelectLeafNodesOnly
            {
            get { return m_selectLeafNodesOnly; }
            set { m_selectLeafNodesOnly = value; }
            }

        #endregion

        #region Nested Types

        #region ResizeGrip Class

        /// <summary>
        /// A Label drawn as a size grip in the drop-down's bottom-right corner.
        /// </summary>
        private class ResizeGrip : Label
            {
            /// <summary>
            /// Constructor
            /// </summary>
            public ResizeGrip ()
                {
                // Self-painted and double-buffered so the grip redraws without flicker while
                // dragging.
                SetStyle (ControlStyles.UserPaint, true);
                SetStyle (ControlStyles.DoubleBuffer, true);
                SetStyle (ControlStyles.AllPaintingInWmPaint, true);
                }


            /// <summary>
            /// Called when the control is perorming its own paint 
            /// </summary>
            /// <param name="eventArgsIn">The paint event arguement</param>
            protected override void OnPaint (PaintEventArgs eventArgsIn)
                {
                base.OnPaint (eventArgsIn);
                // Drawn in black over the transparent background across the full control size.
                ControlPaint.DrawSizeGrip (eventArgsIn.Graphics, System.Drawing.Color.Black, 1, 0, Size.Width, Size.Height);
                }
            }
        #endregion
        #endregion

        }

    #endregion             // ButtonTree Class


    }

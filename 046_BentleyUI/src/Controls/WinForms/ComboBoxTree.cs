using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Threading;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// A drop-down-list look-alike: a panel holds an image label, a text box and a button, and the
    /// tree is shown in a separate borderless top-level Form. Because that Form is not a child
    /// control, the parent's bounds do not clip it.
    /// </summary>
    public class ComboBoxTree : UserControl
    {
        #region Private Members

        private Panel m_backPanel;
        private Label m_label;
        private PromptedTextBox m_textBox;
        private ComboBoxButton m_button;

        private Panel m_treePanel;
        private TreeView m_treeView;
        private ResizeGrip m_dropDownGrip;
        /// <summary>
        /// The TreeView is placed inside this form (through m_treePanel) only when the form is
        /// first loaded. Until then it has no parent.
        /// </summary>
        private Form m_treeViewForm;

        private ToolTip m_toolTip;

        private string m_pathDelimiter = "\\";
        private bool m_selectLeafNodesOnly = false;
        private bool m_showPathInToolTip = true;
        private bool m_ignoreRootInPath = false;
        private bool m_showMinimalPath = true;
        private int m_dropDownHeight = 100;
        private bool m_showDropDownGrip = false;
        private bool m_autoUpdateDropDownWidth = true;

        /// <summary>
        /// Filled on grip mouse-down and read on every grip mouse-move. It holds the cursor's
        /// distance from the form's bottom-right corner, so the corner does not jump to the cursor.
        /// </summary>
        private Point m_dragOffset;

        #endregion

        #region Constructors

        /// <summary>
        /// The default tree shows lines, plus/minus boxes and root lines. A tree passed to the
        /// other constructor keeps its own settings.
        /// </summary>
        public ComboBoxTree() : base()
        {
            TreeView treeView = new TreeView();
            treeView.ShowLines = true;
            treeView.ShowPlusMinus = true;
            treeView.ShowRootLines = true;
            InitializeComponent(treeView);
        }

        /// <summary>
        /// The supplied TreeView is used as given, except that LabelEdit is forced off. Its
        /// ImageList is copied to the image label once, here, so a later change to the tree's
        /// ImageList does not reach the label.
        /// </summary>
        public ComboBoxTree(TreeView treeViewIn) : base()
        {
            InitializeComponent(treeViewIn);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the components of the control. Called internally by the constructors.
        /// </summary>
        private void InitializeComponent(TreeView treeViewIn)
        {
            m_label = new Label();
            m_label.ImageList = treeViewIn.ImageList;

            m_textBox = new PromptedTextBox();
            m_textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            m_textBox.BackColor = System.Drawing.Color.White;
            m_textBox.MouseHover += new EventHandler(TextBoxMouseHoverCallback);
            m_textBox.DoubleClick += new EventHandler(TextBoxClickCallback);

            m_button = new ComboBoxButton();
            m_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            m_button.Click += new EventHandler(ButtonClickCallback);

            m_backPanel = new Panel();
            m_backPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            m_backPanel.BackColor = System.Drawing.Color.White;
            m_backPanel.AutoScroll = false;
            m_backPanel.Controls.AddRange(new System.Windows.Forms.Control[] { m_label, m_textBox, m_button });            
            this.Controls.Add(m_backPanel);

            m_dropDownGrip = new ResizeGrip();
            m_dropDownGrip.Size = new Size(9, 9);
            m_dropDownGrip.BackColor = System.Drawing.Color.Transparent;
            m_dropDownGrip.Cursor = Cursors.SizeNWSE;
            m_dropDownGrip.MouseMove += new MouseEventHandler(SizingGripMouseMoveCallback);
            m_dropDownGrip.MouseDown += new MouseEventHandler(SizingGripMouseDownCallback);

            m_treeView = treeViewIn;            
            m_treeView.LabelEdit = false;
            m_treeView.BeforeExpand += new TreeViewCancelEventHandler(TreeViewNodeExpandCallback);
            m_treeView.AfterSelect += new TreeViewEventHandler(TreeViewNodeSelectCallback);
            m_treeView.Location = new Point(0, 0);
            m_treeView.LostFocus += new EventHandler(TreeViewLostFocusCallback);

            m_treePanel = new Panel();
            m_treePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            m_treePanel.BackColor = System.Drawing.Color.White;
            
            m_treeViewForm = new Form();
            m_treeViewForm.FormBorderStyle = FormBorderStyle.None;
            m_treeViewForm.StartPosition = FormStartPosition.Manual;            
            m_treeViewForm.ShowInTaskbar = false;
            m_treeViewForm.BackColor = System.Drawing.SystemColors.Control;
            m_treeViewForm.Load += new EventHandler(TreeViewFormLoadCallback);

            // init properties
            this.Name = "ComboBoxTree";
            this.ShowDropDownGrip = false;
            this.AutoUpdateDropDownWidth = true;
            this.DropDownHeight = 100;
            this.ShowPathInToolTip = true;
            this.PathDelimiter = "\\";
            this.ReadOnly = true;
            this.ShowMinimalPath = true;
            this.IgnoreRootInPath = false;

            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            this.Layout += new LayoutEventHandler(ComboBoxTreeLayoutCallback);

            m_toolTip = new System.Windows.Forms.ToolTip();
        }

        /// <summary>
        /// Raises the TreeNodeSelect event
        /// </summary>
        private void SendTreeNodeSelectEvent(EventArgs eventArgsIn)
        {
            // The field is null while there are no subscribers, because Delegate.Remove returns
            // null when the last handler goes.
            if (m_treeNodeSelect != null)
                m_treeNodeSelect(this, eventArgsIn);
        }

        /// <summary>
        /// Sets the location of the resize grip
        /// </summary>
        private void SetGripLocation()
        {
            m_dropDownGrip.Top = m_treeViewForm.Height - m_dropDownGrip.Height - 1;
            m_dropDownGrip.Left = m_treeViewForm.Width - m_dropDownGrip.Width - 1;
        }

        /// <summary>
        /// Calculates the greatest width needed by the treeview nodes texts
        /// </summary>
        /// <param name="nodesIn">The Treeview nodes</param>
        /// <param name="currMaxWidthIn">The current maximum width</param>
        /// <param name="indentIn">The nodes indent</param>
        /// <returns></returns>
        private int CalculateMaxWidthForNodeCollection(TreeNodeCollection nodesIn, int currMaxWidthIn, int indentIn)
        {
            if (nodesIn == null)
                return currMaxWidthIn;

            // One Graphics is created per recursion level and disposed before returning.
            // Measurements use this control's device context with the tree's font.
            Graphics g = this.CreateGraphics();

            int maxWidth = currMaxWidthIn;
            foreach (Object o in nodesIn)
            {
                TreeNode node = o as TreeNode;
                // Width is text width plus indent, plus image width when the tree has an
                // ImageList. Example: text 80 px at depth 2 with Indent 19 and 16 px images gives
                // 80 + 38 + 16 = 134.
                int nodeWidth = (int)g.MeasureString(node.Text, m_treeView.Font).Width + indentIn;
                if (m_treeView.ImageList != null)
                    nodeWidth += m_treeView.ImageList.ImageSize.Width;

                maxWidth = Math.Max(nodeWidth, maxWidth);

                // Children are measured with one more TreeView.Indent. This covers every node at
                // every depth, collapsed or not, and not just the top level.
                maxWidth = CalculateMaxWidthForNodeCollection(node.Nodes, maxWidth, m_treeView.Indent + indentIn);
            }

            g.Dispose();

            return maxWidth;
        }

        /// <summary>
        /// Updates the width of the drop-down region to accomodate the longest top level node text
        /// </summary>
        private void UpdateDropDownWidth()
        {
            // calculate the wider node text
            int newWidth = CalculateMaxWidthForNodeCollection(m_treeView.Nodes, m_backPanel.Width, 0);
            // The result can never be below the back panel width, because that width seeds the
            // maximum. The 10 px margin is added only when some node is wider than the panel.
            if(newWidth != m_backPanel.Width)
                newWidth += 10;
            // Capped at the working-area width of the screen holding the tree view. Example: 2100
            // px wanted on a 1920 px screen gives 1920.
            int treeViewWidth = Math.Min(Screen.GetWorkingArea(m_treeView).Width, newWidth);

            m_treeViewForm.Width = treeViewWidth;
            m_treePanel.Width = treeViewWidth;
            m_treeView.Width = treeViewWidth;
        }

        private void UpdateDropDownLocation()
        {            
            Rectangle rect = this.RectangleToScreen(this.ClientRectangle);
            int xPos = rect.X;
            int yPos = rect.Y + m_backPanel.Height;

            // The screen found here supplies the right and bottom limits used below.
            Screen screen = Screen.FromPoint(this.PointToScreen(this.Location));

            int maxX, maxY;

            maxX = screen.WorkingArea.Right;
            maxY = screen.WorkingArea.Bottom;

            // make sure the drop-down list always fits on the screen
            if (xPos > maxX - m_treeViewForm.Width)
                xPos = maxX - (m_treeViewForm.Width + 2);

            // if the y of the treeview extends below the screen, position it above the treeview so it is fully visible
            if (yPos > maxY - m_treeViewForm.Height)
                yPos = maxY - (m_treeViewForm.Height + 2);

            // Example for the clamps above: working-area right 1920, form width 300, xPos 1700.
            // Since 1700 > 1620, xPos becomes 1618, leaving 2 px before the edge. The same rule
            // moves yPos up so the form's bottom sits 2 px above the working-area bottom.
            m_treeViewForm.Location = new System.Drawing.Point(xPos, yPos);
        }

        private void ToggleTreeView()
        {
            if (!m_treeViewForm.Visible)
            {
                // Width must be set before UpdateDropDownLocation, because the right-edge clamp
                // reads m_treeViewForm.Width.
                if (this.AutoUpdateDropDownWidth)
                    UpdateDropDownWidth();

                UpdateDropDownLocation();

                // The first Show raises Load, which puts the tree and grip into the form.
                m_treeViewForm.Show();
                m_treeViewForm.BringToFront();
                // The grip is placed after showing, using the form size set by layout or by
                // UpdateDropDownWidth.
                SetGripLocation();
            }
            else
            {
                m_treeViewForm.Hide();
            }
        }
        /// <summary>
        /// This method will only work when there are no duplicate node text at all depth levels
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public TreeNode FindNodeByPath(string path)
        {
            TreeNode node = null;

            // Only the first delimiter character is used, and the setter keeps just one anyway.
            // The path must start at a root node. At each level the first node with equal text
            // wins. Leading or trailing delimiters produce empty tokens that match only nodes with
            // empty text.
            string[] pathTokens = path.Split(this.m_pathDelimiter.ToCharArray()[0]);
            TreeNodeCollection currentLevelNodes = m_treeView.Nodes;
            for (int i = 0; i < pathTokens.Length; ++i)
            {
                bool foundNodelevel = false;
                string nodeText = pathTokens[i];
                for (int n = 0; n < currentLevelNodes.Count; ++n)
                {
                    if (currentLevelNodes[n].Text == nodeText)
                    {
                        node = currentLevelNodes[n];
                        foundNodelevel = true;
                        currentLevelNodes = currentLevelNodes[n].Nodes;
                        break;
                    }
                }

                // One unmatched token makes the whole lookup fail. A partial match is never
                // returned.
                if (!foundNodelevel)
                    return null;
            }

            // Split always yields at least one token, so reaching here means node was set by a
            // match.
            return node;
        }

       
        /// <summary>
        /// This method will only work when there are no duplicate node text at all depth levels
        /// </summary>
        /// <param name="path"></param>
        /// <param name="nodes"></param>
        /// <returns></returns>
        public TreeNode FindNodeInCollectionByPath(string path, TreeNodeCollection nodes)
        {
            TreeNode foundNode = null;

            string[] pathTokens = path.Split(this.m_pathDelimiter.ToCharArray()[0]);
            for (int i = 0; i < pathTokens.Length; ++i)
            {
                bool foundNodelevel = false;
                string nodeText = pathTokens[i];
                for (int n = 0; n < nodes.Count; ++n)
                {
                    if (nodes[n].Text == nodeText)
                    {
                        foundNode = nodes[n];
                        foundNodelevel = true;
                        // Only the local parameter is reassigned; the caller's collection is
                        // untouched. Matching rules are the same as in FindNodeByPath, starting
                        // from the given collection instead of the tree's roots.
                        nodes = nodes[n].Nodes;
                        break;
                    }
                }

                if (!foundNodelevel)
                    return null;
            }

            return foundNode;
        }

        /// <summary>
        /// Minimal mode returns the selected node's own text, or null when nothing is selected.
        /// </summary>
        private String GeneratePathText()
        {
            if (m_treeView.SelectedNode == null)
                return null;
            if (m_showMinimalPath)
            {
                return m_treeView.SelectedNode.Text;
            }

            // FullPath is joined with the TreeView's PathSeparator, which is a backslash by
            // default. The code below searches for a backslash.
            String fullPath = m_treeView.SelectedNode.FullPath;

            if (IgnoreRootInPath)
            {
                // A root node alone has no backslash, so pos is -1 and the root name is kept.
                // Example: "Root\A\B" becomes "A\B".
                int pos = fullPath.IndexOf("\\");
                if (pos >= 0 && pos < fullPath.Length)
                {
                    fullPath = fullPath.Substring(pos + 1);
                }
            }

            // Switch the tokanized string for the given delimiter
            if (m_pathDelimiter.CompareTo ("\\") != 0)
            {
                // This runs after the root is cut off, because that step searches for backslashes.
                // Example: "A\B" with delimiter "/" gives "A/B". A backslash inside a node's own
                // text is replaced as well.
                fullPath = fullPath.Replace("\\", m_pathDelimiter);
            }

            return fullPath;
        } 

        #endregion

        #region Callbacks
        /// <summary>
        /// A callback function for the event that is called when the user presses the button on the tree combo box.
        /// </summary>
        /// <param name="senderIn">The object that sent the event.</param>
        /// <param name="eventArgsIn">The arguments for the event.</param>
        private void ButtonClickCallback(Object senderIn, EventArgs eventArgsIn)
        {
            // display the dropdown
            ToggleTreeView();
        }

        // Add tooltip with path on hover
        private void TextBoxMouseHoverCallback(object senderIn, EventArgs eventArgsIn)
        {
            if (m_showPathInToolTip && m_treeView.SelectedNode != null )
            {
                // The tooltip always shows the full path, whatever IgnoreRootInPath and
                // ShowMinimalPath say. It is refreshed only on hover while a node is selected.
                String pathToken = m_treeView.SelectedNode.FullPath.Replace("\\", m_pathDelimiter);
                if (pathToken != null && pathToken.Length > 0) {
                    m_toolTip.SetToolTip(m_textBox ,  pathToken);
                }
            }
        }

        private void TextBoxClickCallback(Object senderIn, EventArgs eventArgsIn)
        {
            // Double clicking the textbox shows the tree view if the texxt box is read only
            if (this.ReadOnly)
            {
                ToggleTreeView();
            }
        }

        /// <summary>
        /// A callback function for the event that is fired when the user moves the sizing grip of the drop-down tree.
        /// </summary>
        /// <param name="senderIn">The object that sent the event.</param>
        /// <param name="eventArgsIn">The arguments for the event.</param>
        private void SizingGripMouseMoveCallback(Object senderIn, MouseEventArgs eventArgsIn)
        {
            if (eventArgsIn.Button == MouseButtons.Left)
            {
                int newX, newY;

                // New size = cursor position relative to the form's top-left, plus the offset
                // saved at mouse-down. Example: form at X 100, cursor at 395, offset 5 gives width
                // 300.
                newX = Cursor.Position.X - m_treeViewForm.Location.X;
                newX += m_dragOffset.X;

                newY = Cursor.Position.Y - m_treeViewForm.Location.Y;
                newY += m_dragOffset.Y;

                // The drop-down cannot be dragged below 50 by 50 px.
                if (newX < 50)
                    newX = 50;
                if (newY < 50)
                    newY = 50;

                // resize
                m_treeViewForm.Size = new Size(newX, newY);
                m_treePanel.Size = m_treeViewForm.Size;
                // The tree is shrunk by the grip's width in both directions so it does not cover
                // the grip. The grip is square, 9 by 9 px.
                m_treeView.Size = new Size(m_treeViewForm.Size.Width - m_dropDownGrip.Width, m_treeViewForm.Size.Height - m_dropDownGrip.Width);

                SetGripLocation();
            }
        }

        /// <summary>
        /// A callback function for the event that is fired when the user presses the mouse down on the sizing grip of the drop-down tree.
        /// </summary>
        /// <param name="senderIn">The object that sent the event.</param>
        /// <param name="eventArgsIn">The arguments for the event.</param>
        private void SizingGripMouseDownCallback(Object senderIn, MouseEventArgs eventArgsIn)
        {
            if (eventArgsIn.Button == MouseButtons.Left)
            {
                // Abs keeps the offset positive. It is normally the small gap between the cursor
                // and the form's bottom-right edge.
                int xDifference, yDifference;

                // save the initial drag offset
                xDifference = System.Math.Abs(Cursor.Position.X - m_treeViewForm.RectangleToScreen(m_treeViewForm.ClientRectangle).Right);
                yDifference = System.Math.Abs(Cursor.Position.Y - m_treeViewForm.RectangleToScreen(m_treeViewForm.ClientRectangle).Bottom);

                m_dragOffset = new Point(xDifference, yDifference);
            }
        }
        /// <summary>
        /// A callback function for the event that is called when the custom, borderless form that holds the TreeView is loaded.
        /// </summary>
        /// <param name="senderIn">The object that sent the event.</param>
        /// <param name="eventArgsIn">The arguments for the event.</param>
        private void TreeViewFormLoadCallback(Object senderIn, EventArgs eventArgsIn)
        {
            // must be done here instead of InitializeComponent since you can't control the layout of controls in a ControlCollection
            // the TreeView can only be added once since the same TreeView is used in all controls
            m_treePanel.Controls.Add(m_treeView);

            // Load runs once, so the grip is added only if ShowDropDownGrip is true at first show.
            // Changing it later does not add or remove the grip.
            if (m_showDropDownGrip)
                m_treePanel.Controls.Add(m_dropDownGrip);

            m_treeViewForm.Controls.Add(m_treePanel);
        }

        /// <summary>
        /// Avoids flickering of the drop-down tree
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgsIn"></param>
        private void TreeViewLostFocusCallback(object sender, EventArgs eventArgsIn)
        {
            // make sure you're not over the button
            if (!m_button.RectangleToScreen(m_button.ClientRectangle).Contains(Cursor.Position))
                m_treeViewForm.Hide();
        }

        /// <summary>
        /// A callback function for the event that is fired when a node is expanded in the TreeView.
        /// </summary>
        /// <param name="senderIn">The object that sent the event.</param>
        /// <param name="eventArgsIn">The arguments for the event.</param>
        private void TreeViewNodeExpandCallback(Object senderIn, TreeViewCancelEventArgs eventArgsIn)
        {
            // prevent nodes from expanding/collapsing if the user clicks the keyboard arrow keys
            if (TreeViewAction.ByKeyboard == eventArgsIn.Action || TreeViewAction.ByMouse == eventArgsIn.Action)
            {                
                // Both keyboard and mouse expand/collapse are cancelled, so only expansions with
                // another action, such as calls from code, take effect.
                eventArgsIn.Cancel = true;
            }                        
        }

        /// <summary>
        /// A callback function for the event that is fired when a new node is selected in the tree.
        /// </summary>
        /// <param name="senderIn">The object that sent the event.</param>
        /// <param name="eventArgsIn">The arguments for the event.</param>
        private void TreeViewNodeSelectCallback(Object senderIn, TreeViewEventArgs eventArgsIn)
        {
            // For a node with children, the TreeView's own selection still changes. The text,
            // image and event are skipped, and the drop-down stays open.
            if (this.m_selectLeafNodesOnly && m_treeView.SelectedNode.Nodes.Count != 0)
                return;

            // Text and image are set before the event is raised, so handlers already see the new
            // Text.
            m_textBox.Text = GeneratePathText();
            m_label.ImageIndex = m_treeView.SelectedNode.ImageIndex;
            
            this.SendTreeNodeSelectEvent(eventArgsIn);

            // Hiding comes last, after handlers have run.
            if (m_treeViewForm.Visible)
                m_treeViewForm.Hide();
        }

        private void ComboBoxTreeLayoutCallback (Object senderIn, LayoutEventArgs eventArgsIn)
        {
            // set up the layout
            int spacer = 2;
            // 16 px is both the image label's and the button's square size.
            int imageSize = 16;

            // the label that shows the image of the selected node
            m_label.Width = imageSize;
            m_label.Height = imageSize;

            // the button
            m_button.Width = imageSize;
            m_button.Height = imageSize;

            // the combobox
            this.Height = System.Math.Max(m_textBox.Height, imageSize) + 3 * spacer;

            // The Height set above is max(text box height, 16) + 6. Example: a 13 px text box
            // gives 22.
            m_backPanel.Width = this.Width;
            m_backPanel.Height = this.Height;

            m_label.Location = new Point(spacer, spacer);
            m_button.Location = new System.Drawing.Point(this.Width - m_button.Width - 2 * spacer, spacer - 1);
            m_textBox.Location = new System.Drawing.Point(m_label.Location.X + m_label.Width + spacer, spacer);

            // The text box fills the gap between the label and the button with 2 px on each side.
            // Example: Width 200 puts the button at 180 and the text box at X 20 with width 180 −
            // 2 − 16 − 4 = 158.
            m_textBox.Width = m_button.Location.X - m_label.Location.X - m_label.Width - 2 * spacer;

            // the tree view dropdown
            m_treeViewForm.Size = new System.Drawing.Size(this.Width, m_dropDownHeight);
            // Every layout pass resets the drop-down to this control's width and DropDownHeight.
            // This replaces any size set by dragging the grip or by UpdateDropDownWidth.
            m_treePanel.Size = m_treeViewForm.Size;
            m_treeView.Width = m_treeViewForm.Width;
            m_treeView.Height = m_treeViewForm.Height;

            // Same shrink as in the grip drag, so the grip's corner stays uncovered.
            if (m_showDropDownGrip)
            {
                m_treeView.Width -= m_dropDownGrip.Width;
                m_treeView.Height -= m_dropDownGrip.Width;
            }

            SetGripLocation();
        }
        #endregion

        #region Public Interface
        private ComboBoxTreeNodeSelectEventHandler m_treeNodeSelect;

        public event ComboBoxTreeNodeSelectEventHandler TreeNodeSelect
        {
            add {
                // Do an interlocked add, initializing mulitcastDelegate to a new System.Delegate first. 
                // Note that mulitcastDelegate = System.Delegate.Combine(mulitcastDelegate, value) 
                //   - that is, assigns the newly combined delegate to the _multicastDelegate field, 
                //   is NOT an interlocked operation, so must use the following thread safe approach: 

                ComboBoxTreeNodeSelectEventHandler original, compareVal, newEvent; 
                original = this.m_treeNodeSelect; 
                                                
                do 
                { 
                  compareVal = original; 
                  newEvent = (ComboBoxTreeNodeSelectEventHandler)System.Delegate.Combine(compareVal, value); 

                  // Delegate.Combine builds a new delegate and leaves the field as it was. The
                  // swap succeeds only if the field still holds compareVal; otherwise the loop
                  // retries with the value another thread stored.
                  original = Interlocked.CompareExchange<ComboBoxTreeNodeSelectEventHandler>(ref this.m_treeNodeSelect, newEvent, compareVal); 
                } 
                while (original != compareVal); 
            } 
            remove { 
                // Do an interlocked remove, initializing mulitcastDelegate to a new System.Delegate first. 
                // Note that mulitcastDelegate = System.Delegate.Remove(mulitcastDelegate, value) 
                //   - that is, assigns the result of the Remove to the _multicastDelegate field, 
                //   is NOT an interlocked operation, so must use the following thread safe approach: 

                ComboBoxTreeNodeSelectEventHandler original, compareVal, newEvent; 
                original = this.m_treeNodeSelect; 
                                                
                do 
                { 
                  compareVal = original; 
                  // Remove returns null when the last handler goes, which empties the field.
                  // Removing a handler that is not subscribed leaves the delegate unchanged.
                  newEvent = (ComboBoxTreeNodeSelectEventHandler)System.Delegate.Remove(compareVal, value); 

                  original = Interlocked.CompareExchange<ComboBoxTreeNodeSelectEventHandler>(ref this.m_treeNodeSelect, newEvent, compareVal); 
                } 
                while (original != compareVal); 
            } 
        }
        #endregion

        #region Treeview pass-through properties and methods
        /// <summary>
        /// The root collection of all the tree nodes.
        /// </summary>
        [Browsable(true), Category("TreeView"), Description("Gets the TreeView Nodes collection"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Editor(typeof(System.Windows.Forms.TreeNodeCollection), typeof(System.Windows.Forms.TreeNodeCollection))]
        public TreeNodeCollection Nodes
        {
            get { return m_treeView.Nodes; }
        }

        /// <summary>
        /// A ComboBoxTree's pass-through to TreeView.SelectedNode. Will set the selected node
        /// to be displayed in the ComboBoxTree.TextBox (based on the node's path) once selected by the user OR 
        /// programmatically. Before doing this, be sure that the path to that node is expanded.
        /// </summary>
        [Category("TreeView"), 
         Description("Gets or sets the TreeView's Selected Node"),
        Browsable(true)]
        public TreeNode SelectedNode
        {
            get { return m_treeView.SelectedNode; }
            set 
            { 
                m_treeView.SelectedNode = value;
                // The text box is written here as well as in the select callback, so the display
                // follows a programmatic selection even when leaf-only mode makes that callback
                // return early.
                if (this.m_showMinimalPath && m_treeView.SelectedNode != null)
                {
                    m_textBox.Text = m_treeView.SelectedNode.Text;
                    m_label.ImageIndex = m_treeView.SelectedNode.ImageIndex;
                }
                else
                {
                    m_textBox.Text = GeneratePathText();
                }
            }
        }

        /// <summary>
        /// A ComboBoxTree's property that will ignore the root tree node as part of
        /// the full path. For example, if you have {root} -> A -> B and
        /// you want to select 'A', the combo box will display '{root}\A' if 
        /// IgnoreRootInPath is false and 'A' if IgnoreRootInPath is true. The default is false.
        /// </summary>
        /// 
        [Browsable(true),
         Description("If true Root path is remove from all paths but the root path. Ignored if ShowMinimalPath is set"),
         Category("TreeView")]
        public bool IgnoreRootInPath
        {
            get { return m_ignoreRootInPath; }
            set { m_ignoreRootInPath = value; }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The prompt text displayed in the text field when it is empty
        /// </summary>
        public string PromptText
        {
            get { return m_textBox.PromptText; }
            set { m_textBox.PromptText = value; }
        }

        /// <summary>
        /// The ComboBoxTree's initial drop-down height (the list can be resized using the resize grip in the lower right corner)
        /// </summary>
        [Category("TreeView"),
         Description("Gets or sets the ComboBox initial dropdown list height"),
        Browsable(true)]
        public int DropDownHeight
        {
            get { return m_dropDownHeight; }
            set { m_dropDownHeight = value; }
        }

        /// <summary>
        /// Toggles the drop-down tree view's ability to be resized using the native Windows Form's resize grip in the lower right corner
        /// </summary>
        [Category("Behavior"),
         Description("Gets or sets the flag to allows the drop-down tree to be resized"),
        Browsable(true)]
        public bool ShowDropDownGrip
        {
            get { return m_showDropDownGrip; }
            set { m_showDropDownGrip = value; }
        }

        /// <summary>
        /// Toggles the automatic calculation of the drop-down tree view's width whenever expands/contracts
        /// </summary>
        [Category("Behavior"),
         Description("Gets or sets the flag that allows the drop-down tree's width to be calculated automatically"),
        Browsable(true)]
        public bool AutoUpdateDropDownWidth
        {
            get { return m_autoUpdateDropDownWidth; }
            set { m_autoUpdateDropDownWidth = value; }
        }
        
        /// <summary>
        /// A ComboBoxTree's pass-through to TextBox.Text. Retrieves the text that is dispalyed in the 
        /// ComboBoxTree.TextBox. Stylistically, the text can only be set by selecting a node(s) in the 
        /// ComboBoxTree.TreeView from the UI; however, this property also supports changing the text 
        /// programmatically for software synchronization reasons.
        /// </summary>
        [Category("Appearance"), Description("The text in the text field"),
        Browsable(true)]
        public override System.String Text
        {
            get { return m_textBox.Text; }
            set {
                // The value is read as a delimiter path starting at a root, even when
                // IgnoreRootInPath is set. An unknown path leaves the selection and text
                // unchanged.
                TreeNode node = FindNodeByPath(value);
                if (node == null)
                    return;
                m_treeView.SelectedNode = node;
                if (this.m_showMinimalPath)
                {
                    m_textBox.Text = node.Text;
                    m_label.ImageIndex = node.ImageIndex;
                }
                else
                {
                    // In full-path mode the text is shown exactly as passed in, not rebuilt by
                    // GeneratePathText.
                    m_textBox.Text = value;
                }
            }
        }
        #endregion
        #region Injection Point 1
        /// <summary>
        /// Sets the delimiter to use in the full path of the nodes to display
        /// (built sinply by concatenating the nodes' text with the delimiter between them).
        /// Note that you can use the more familiar back slash to delimit, but you would have to escape it
        /// (i.e. to type a single backslash, type "//").
        /// </summary>
        [Browsable(true),
         Description("Gets or sets the delimiter for the selected node path"),
         Category("Appearance")]
        public string PathDelimiter
        {
            get { return m_pathDelimiter; }
            // An empty value is ignored, and only the first character is kept. Example: "::"
            // stores ":".
            set { if(value.Length > 0) m_pathDelimiter = value.Substring(0, 1); }
        }

        /// <summary>
        /// Toggle the display of the node's path in combo box or only the selected node.
        /// </summary>
        [Category("Behavior"),
         Description("Gets or sets the flag to show minimal path in textbox"),
        Browsable(true)]
        public bool ShowMinimalPath
        {
            get { return m_showMinimalPath; }
            set { m_showMinimalPath = value; }
        }

        /// <summary>
        /// Toggles the display of the tooltip on the combo box 
        /// </summary>
        [Category("Behavior"),
         Description("Gets or sets the flag to show full path in tooltip"),
        Browsable(true)]
        public bool ShowPathInToolTip
        {
            get { return m_showPathInToolTip; }
            set { m_showPathInToolTip = value; }
        }

        /// <summary>
        /// Toggles the capability to select any node, or only allow leaf nodes to be selected
        /// </summary>
        [Category("Behavior"),
         Description("Gets or sets the flag that only allows leaf nodes to be selected"),
        Browsable(true)]
        public bool SelectLeafNodesOnly
        {
            get { return m_selectLeafNodesOnly; }
            set { m_selectLeafNodesOnly = value; }
        }

        /// <summary>
        /// A ComboBoxTree's pass-over of TextBox.ReadOnly. Sets the TextBox.Text to be read-only. 
        /// Note that the user can still select a new node to have displayed from the TreeView.
        /// </summary>
        [Category("Behavior"), Browsable(true), 
         Description("Gets or sets the text field to be readonly")]
        public bool ReadOnly
        {
            get { return m_textBox.ReadOnly; }
            set { m_textBox.ReadOnly = value; }
        }

        /// <summary>
        /// Returns true when the drop down is visible, otherwise false.
        /// </summary>
        public bool IsDropDownTreeVisible
        {
            get { return m_treeViewForm.Visible; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Forcefully hides the drop-down tree (used in mouse events anywhere on the control)
        /// </summary>
        public void HideDropDownTree()
        {
            m_treeViewForm.Hide();
        }

        #endregion
        #region Custom ResizeGrip Label
        /// <summary>
        /// A custom class for the resize grip used by the drop-down tree (initial role was to make the grip transparent)
        /// </summary>
        private class ResizeGrip : Label
        {
            public ResizeGrip()
            {
                // UserPaint makes OnPaint run so the grip glyph is drawn over the label.
                SetStyle(ControlStyles.UserPaint, true);
                SetStyle(ControlStyles.DoubleBuffer, true);
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            }

            protected override void OnPaint(PaintEventArgs eventArgsIn)
            {
                base.OnPaint(eventArgsIn);
                ControlPaint.DrawSizeGrip(eventArgsIn.Graphics, Color.Black, 1, 0, this.Size.Width, this.Size.Height);
            }
        }
        #endregion

        #region Custom ComboBoxButton Button
        /// <summary>
        /// A ned class that overrides Button behaviors to mimic (more or less) a combo box
        /// </summary>
        private class ComboBoxButton : System.Windows.Forms.Button
        {
            private ButtonState m_state;

            public ComboBoxButton()
            {
                // have to control all the painting ourselves
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
                UpdateStyles();
            }
        
            protected override void OnMouseDown (System.Windows.Forms.MouseEventArgs eventArgsIn)
            {
                // m_state picks the pushed or normal glyph drawn in OnPaint, between mouse-down
                // and mouse-up.
                m_state = ButtonState.Pushed;
                base.OnMouseDown(eventArgsIn);
            }

            protected override void OnMouseUp (System.Windows.Forms.MouseEventArgs eventArgsIn)
            {
                m_state = ButtonState.Normal;
                base.OnMouseUp(eventArgsIn);
            }

            protected override void OnPaint(System.Windows.Forms.PaintEventArgs eventArgsIn)
            {
                base.OnPaint(eventArgsIn);
                ControlPaint.DrawScrollButton(eventArgsIn.Graphics, 0, 0, this.Width, this.Height, ScrollButton.Down, m_state);
            }
        }
        #endregion
    }

 
    #region Prompted TextBox
    #region Injection Point 4
    /// <summary>
    /// A ned class that overrides TextBox behaviors to display a prompt when no text has been entered
    /// </summary>
    public class PromptedTextBox : System.Windows.Forms.TextBox
    {
        
        private const int WM_SETFOCUS = 0x0007;
        private const int WM_KILLFOCUS = 0x0008;
        private const int WM_PAINT = 0x000F;

        private bool m_focusSelect = true;
        private bool m_drawPrompt = true;
        private string m_promptText = string.Empty;

        private Color _promptColor = Color.DarkGray;
        #region Constructors
        public PromptedTextBox()
            : base()
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Allows you to set the prompt message
        /// </summary>
        public string PromptText
        {
            get
            {
                return m_promptText;
            }
            set
            {
                // Leading and trailing spaces are dropped. Invalidate repaints so the new prompt
                // shows at once.
                m_promptText = value.Trim();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Sets the prompt message
        /// </summary>
        public bool IsPromptDisplayed 
        {
            // This tracks focus, not content. The prompt is drawn only when it is true and the
            // text is empty.
            get {
                return m_drawPrompt;
            }
            set {
                m_drawPrompt = value;
            }
        }

        public Color PromptForeColor
        {
            get
            {
                return _promptColor;
            }

            set
            {
                _promptColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Toggles the select all text functionality when the user first clicks in the text box
        /// </summary>
        public bool FocusSelect
        {
            get { return m_focusSelect; }
            set { m_focusSelect = value; }
        }
        #endregion

        #region Event Overrides
        /// <summary>
        /// Overridden to make select all functionality optional
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnter(EventArgs e)
        {
            // if text already input and we want to select all text...
            if (this.Text.Length > 0 && this.FocusSelect)
                this.SelectAll();

            // All text is selected on entry only when there is text and FocusSelect is on.
            base.OnEnter(e);
        }

        protected override void OnTextAlignChanged(EventArgs e)
        {
            base.OnTextAlignChanged(e);
            this.Invalidate();
        }

        /// <summary>
        /// Controls the drawing of the prompt
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // A TextBox calls OnPaint only when the UserPaint style is set. Otherwise the prompt
            // is drawn from WndProc.
            if (m_drawPrompt && this.Text.Length == 0)
            {
                DrawTextPrompt(e.Graphics);
            }
        }

        /// <summary>
        /// Controls the drawing of the prompt, since when WS_EX_CLIENTEDGE (the 3d-look border)
        /// the drawing of the prompt must be done outside of the paint handler
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // A read-only box keeps its prompt while focused. Any box shows it again once focus is
            // lost.
            switch (m.Msg)
            {
                case WM_SETFOCUS:
                    // hide prompt when focused
                    if (!this.ReadOnly) 
                    {
                        m_drawPrompt = false;
                    }
                    break;

                case WM_KILLFOCUS:
                    // show prompt when not focused
                    m_drawPrompt = true;
                    break;
            }

            // hand message off to TextBox.WndProc
            base.WndProc(ref m);

            // paint the overlay AFTER the text has been rendered
            if (m.Msg == WM_PAINT &&                    // is a PAINT message
                m_drawPrompt &&                         // drawing is needed
                this.Text.Length == 0 &&                // there is no user input
                !GetStyle(ControlStyles.UserPaint))     // _not_ UserPaint (if we are, paint is handled internally)
            {
                // This runs after base.WndProc has painted, so the native paint cannot cover the
                // prompt. The UserPaint check stops it being drawn a second time after OnPaint.
                DrawTextPrompt();
            }
        }

        /// <summary>
        /// Draws the prompt text in the text box
        /// </summary>
        protected virtual void DrawTextPrompt()
        {
            using (Graphics g = this.CreateGraphics())
            {
                DrawTextPrompt(g);
            }
        }

        /// <summary>
        /// Draws the promp text in the text box using a given graphics space
        /// </summary>
        /// <param name="g"></param>
        protected virtual void DrawTextPrompt(Graphics g)
        {
            // position the text within the visible drawing space
            // (always assume one preceeding space from TextAlign)
            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            format.LineAlignment = StringAlignment.Center;
            format.Alignment = StringAlignment.Near;
            Rectangle rect = ClientRectangle;

            switch (TextAlign)
            {
                case HorizontalAlignment.Center:
                    format.Alignment = StringAlignment.Center;
                    // Every alignment is moved down 1 px, and left alignment also 1 px right, to
                    // sit where typed text would start.
                    rect.Offset(0, 1);
                    break;
                case HorizontalAlignment.Left:
                    format.Alignment = StringAlignment.Near;
                    rect.Offset(1, 1);
                    break;
                case HorizontalAlignment.Right:
                    format.Alignment = StringAlignment.Far;
                    rect.Offset(0, 1);
                    break;
            }
           
            // draw the prompt string in 'Desktop' color
            g.DrawString(m_promptText, this.Font, new SolidBrush(_promptColor), rect, format);
        }
        #endregion
    } 
    #endregion

    /// <summary>
    /// A class for a read-only ControlCollection, basically a copy of the base Control.ControlCollection's methods relevant to a read-only implementation
    /// </summary>
    class ReadOnlyControlCollection : System.Windows.Forms.Control.ControlCollection
    {
        public ReadOnlyControlCollection(System.Windows.Forms.Control owner)
            : base(owner) { }
        public override void Add(System.Windows.Forms.Control value)
        {
            // Any add throws NotSupportedException with this message.
            throw new NotSupportedException("Cannot add controls to this control collection; it is read-only.");
        }
    }
    #endregion
}

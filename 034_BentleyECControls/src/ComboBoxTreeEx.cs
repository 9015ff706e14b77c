using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;


namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Container control consisting of a label, textbox, button and tree-view. The tree-view can be shown
    /// by either clicking the button or textbox and it replicates ComboBox drop-down functionality. 
    /// </summary>
    class ComboBoxTreeEx : BorderControl
        {
        private class ResizeGrip : System.Windows.Forms.Label
            {
            public ResizeGrip()
                {
                this.SetStyle(ControlStyles.UserPaint, true);
                this.SetStyle(ControlStyles.DoubleBuffer, true);
                this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                }

            protected override void OnPaint(PaintEventArgs eventArgsIn)
                {
                base.OnPaint(eventArgsIn);

                // The size grip is drawn offset by 1 on the x axis and fills the label.
                ControlPaint.DrawSizeGrip(
                    eventArgsIn.Graphics,
                    System.Drawing.Color.Black,
                    1, 0,
                    this.Size.Width, this.Size.Height);
                }
            }

        private class ComboBoxButton : System.Windows.Forms.Button
            {
            /// <summary>
            /// The pressed state is tracked by hand because the button is drawn with ControlPaint
            /// rather than by the base class.
            /// </summary>
            ButtonState m_state;

            public ComboBoxButton()
                {
                this.SetStyle(ControlStyles.UserPaint |
                    ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
                this.UpdateStyles();
                }

            protected override void OnMouseDown(MouseEventArgs eventArgsIn)
                {
                m_state = ButtonState.Pushed;
                base.OnMouseDown(eventArgsIn);
                }

            protected override void OnMouseUp(MouseEventArgs eventArgsIn)
                {
                m_state = ButtonState.Normal;
                base.OnMouseUp(eventArgsIn);
                }

            protected override void OnPaint(PaintEventArgs eventArgsIn)
                {
                base.OnPaint(eventArgsIn);

                ControlPaint.DrawComboButton(
                    eventArgsIn.Graphics,
                    0, 0,
                    this.Width, this.Height,
                    m_state | ButtonState.Flat);
                }
            }

        private Label m_label;
        private Bentley.UI.Controls.WinForms.PromptedTextBox m_textBox;
        private ComboBoxButton m_button;
        private Panel m_treePanel;
        private TreeView m_treeView;
        private ResizeGrip m_dropDownGrip;
        private Form m_treeViewForm;
        private System.Windows.Forms.ToolTip m_toolTip;
        private int m_dropDownHeight;
        private bool m_showDropDownGrip;
        private bool m_autoUpdateDropDownWidth;
        private Point m_dragOffset;
        private bool m_skipTextChanged;
        private int m_defaultImageIndex = -1;
        private bool m_inDropdown = false;

        /// <summary>
        /// For clients using the WinForms designer, this constructor creates an empty container instance
        /// </summary>
        public ComboBoxTreeEx()
            {
            TreeView treeView = new TreeView();

            treeView.ShowLines = true;
            treeView.ShowPlusMinus = true;
            treeView.ShowRootLines = true;

            InitializeComponent(treeView);
            }

        /// <summary>
        /// ComboBoxTreeEx constructor
        /// </summary>
        /// <param name="treeViewIn">The existing TreeView control</param>
        public ComboBoxTreeEx(TreeView treeViewIn)
            {
            InitializeComponent(treeViewIn);
            }

        /// <summary>
        /// Initialize the container control
        /// </summary>
        /// <param name="treeViewIn">The start-up TreeView</param>
        private void InitializeComponent(TreeView treeViewIn)
            {
            m_label = new System.Windows.Forms.Label();
            m_label.ImageList = treeViewIn.ImageList;
            
            m_textBox = new Bentley.UI.Controls.WinForms.PromptedTextBox();
            m_textBox.BorderStyle = BorderStyle.None;
            m_textBox.BackColor = System.Drawing.Color.White;
            m_textBox.MouseHover += new EventHandler(TextBoxMouseHoverCallback);
            m_textBox.MouseLeave += new EventHandler(TextBoxMouseLeaveCallback);
            m_textBox.DoubleClick += new EventHandler(TextBoxClickCallback);
            m_textBox.LostFocus += new EventHandler(TextBoxLostFocusCallback);
            m_textBox.TextChanged += new EventHandler(textBox_TextChanged);
            m_textBox.KeyUp += new KeyEventHandler(textBox_KeyUp);
            
            m_button = new ComboBoxButton();
            m_button.FlatStyle = FlatStyle.Flat;
            m_button.UseVisualStyleBackColor = true;
            m_button.Click += new EventHandler(ButtonClickCallback);

            this.Controls.AddRange(new System.Windows.Forms.Control[]
                {
                m_label,
                m_textBox,
                m_button
                });

            // Drop-down resize grip
            m_dropDownGrip = new ResizeGrip();
            m_dropDownGrip.Size = new Size(9, 9);
            m_dropDownGrip.BackColor = Color.Transparent;
            m_dropDownGrip.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            m_dropDownGrip.MouseMove += new MouseEventHandler(SizingGripMouseMoveCallback);
            m_dropDownGrip.MouseDown += new MouseEventHandler(SizingGripMouseDownCallback);

            // TreeView
            m_treeView = treeViewIn;
            m_treeView.HideSelection = true;
            m_treeView.BeforeExpand += new TreeViewCancelEventHandler(TreeViewNodeExpandCallback);
            m_treeView.AfterSelect += new TreeViewEventHandler(TreeViewNodeSelectCallback);
            m_treeView.Location = new Point(0, 0);
            m_treeView.LostFocus += new EventHandler(TreeViewLostFocusCallback);
            m_treeView.BeforeSelect += new TreeViewCancelEventHandler(TreeNodeBeforeSelect);

            // TreeView's container panel
            m_treePanel = new Panel();
            m_treePanel.BorderStyle = BorderStyle.FixedSingle;
            m_treePanel.BackColor = Color.White;

            // TreeView's container form
            m_treeViewForm = new Form();
            m_treeViewForm.FormBorderStyle = FormBorderStyle.None;
            m_treeViewForm.StartPosition = FormStartPosition.Manual;
            m_treeViewForm.ShowInTaskbar = false;
            m_treeViewForm.BackColor = System.Drawing.SystemColors.Control;

            m_treeViewForm.Load += new EventHandler(TreeViewFormLoadCallback);

            // Container control
            this.Name = "ComboBoxTreeEx";
            ShowDropDownGrip = false;
            AutoUpdateDropDownWidth = true;
            DropDownHeight = 100;
            ReadOnly = true;
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.Layout += new LayoutEventHandler(ComboBoxTreeExLayoutCallback);

            // Tool tip
            m_toolTip = new ToolTip();
            m_toolTip.ShowAlways = true;
            }

        /// <summary>
        /// The text which displayed when the container control is empty
        /// </summary>
        public string PromptText
            {
            get
                {
                return m_textBox.PromptText;
                }
            set
                {
                m_textBox.PromptText = value;
                }
            }

        /// <summary>
        /// Tooltip displayed when the user hovers over the control
        /// </summary>
        public string ToolTip
            {
            get
                {
                return m_toolTip.GetToolTip(m_textBox);
                }
            set
                {
                m_toolTip.SetToolTip(m_textBox, value);
                }
            }

        /// <summary>
        /// The text color when no item in the TreeView is selected
        /// </summary>
        public System.Drawing.Color PromptForeColor
            {
            get
                {
                return m_textBox.PromptForeColor;
                }
            set
                {
                m_textBox.PromptForeColor = value;
                }
            }

        /// <summary>
        /// Default (invalid) image index to use in the container's label
        /// </summary>
        public int DefaultImageIndex
            {
            get
                {
                return m_defaultImageIndex;
                }
            set
                {
                m_defaultImageIndex = value;
                m_label.ImageIndex = m_defaultImageIndex;
                }
            }

        /// <summary>
        /// Send a node-selected signal back to the client
        /// </summary>
        /// <param name="eventArgsIn">TreeView event argmuents</param>
        private void SendTreeNodeSelectEvent(EventArgs eventArgsIn)
            {
            // The event goes out only when a handler is attached.
            if (TreeNodeSelect != null)
                {
                TreeNodeSelect(this, eventArgsIn);
                }
            }

        /// <summary>
        /// Update the position of the drop-down resize grip
        /// </summary>
        private void SetGripLocation()
            {
            // The grip sits 1 pixel inside the bottom-right corner of the form, which keeps the
            // panel's single border visible.
            m_dropDownGrip.Top = m_treeViewForm.Height - m_dropDownGrip.Height - 1;
            m_dropDownGrip.Left = m_treeViewForm.Width - m_dropDownGrip.Width - 1;
            }

        /// <summary>
        /// Determine the maximum width of the data stored in the tree-view's node collection
        /// </summary>
        /// <param name="nodesIn">The collection of tree nodes</param>
        /// <param name="currMaxWidthIn">The current maximum width that has been calculated</param>
        /// <param name="indentIn">The accumulated node indentation</param>
        /// <returns>Maximum width of the data stored in the tree-view's node collection</returns>
        private int CalculateMaxWidthForNodeCollection(TreeNodeCollection nodesIn, int currMaxWidthIn, int indentIn)
            {
            if (nodesIn == null)
                {
                return currMaxWidthIn;
                }

            // One Graphics object is created for each recursion level and is disposed before
            // returning. A deep tree therefore holds one object per level at the same time.
            Graphics graphics = this.CreateGraphics();
            int w, maxwidth = currMaxWidthIn;
            TreeNode node;

            foreach (Object currNode in nodesIn)
                {
                // Each item in a TreeNodeCollection is a TreeNode, so the cast always succeeds.
                node = currNode as TreeNode;
                // Width of a node = text width + accumulated indent + icon width. For example,
                // text of 120 with 2 levels of indent 19 and a 16-pixel icon gives 120 + 38 + 16 =
                // 174.
                w = (int)(graphics.MeasureString(node.Text, m_treeView.Font).Width) + indentIn;

                if (m_treeView.ImageList != null)
                    {
                    w += m_treeView.ImageList.ImageSize.Width;
                    }

                maxwidth = Math.Max(w, maxwidth);
                // Children are measured with one more Indent added, so deeper nodes need more
                // width for the same text.
                maxwidth = CalculateMaxWidthForNodeCollection(node.Nodes, maxwidth, m_treeView.Indent + indentIn);
                }

            graphics.Dispose();
            return maxwidth;
            }

        /// <summary>
        /// Update the width of the drop-down list based on the largest item
        /// </summary>
        private void UpdateDropDownWidth()
            {
            // The control's own width is the starting maximum, so the drop-down is never narrower
            // than the combo box.
            int width = CalculateMaxWidthForNodeCollection(m_treeView.Nodes, this.Width, 0);
            // Padding is added only when some node is wider than the control. If the control width
            // wins, the drop-down matches it exactly.
            if (width != this.Width)
                {
                width += 10; // padding for scroll bar
                }

            // The width is capped at the working area of the screen that holds the tree. For
            // example, a width of 2500 on a 1920-wide screen gives 1920.
            int finalWidth = Math.Min(Screen.GetWorkingArea(m_treeView).Width, width);

            m_treeViewForm.Width = finalWidth;
            m_treePanel.Width = finalWidth;
            m_treeView.Width = finalWidth;
            }

        /// <summary>
        /// Update the location of the drop-down list
        /// </summary>
        private void UpdateDropDownLocation()
            {
            Rectangle pt = this.RectangleToScreen(this.ClientRectangle);
            int left = pt.X;
            int top = pt.Y + this.Height;
            int primaryScreenWidth, primaryScreenHeight;
            Rectangle workingArea = Screen.FromControl(this).WorkingArea;

            primaryScreenWidth = workingArea.Right;
            primaryScreenHeight = workingArea.Bottom;

            // The form is clamped to the working area of the screen that holds the control.
            if (left > (primaryScreenWidth - m_treeViewForm.Width))
                {
                left = (primaryScreenWidth - m_treeViewForm.Width);
                }
            
            // When there is no room below, the form is pushed up so its bottom edge meets the
            // working area. It can then overlap the control rather than flip above it.
            if (top > (primaryScreenHeight - m_treeViewForm.Height))
                {
                top = (primaryScreenHeight - m_treeViewForm.Height);
                }

            m_treeViewForm.Location = new System.Drawing.Point(left, top);
            }

        /// <summary>
        /// Toggle the visibility of the drop-down treeview
        /// </summary>
        private void ToggleTreeView()
            {
            if (!m_treeViewForm.Visible)
                {
                // The width is computed before the location, because the horizontal clamp in
                // UpdateDropDownLocation uses the form's width.
                if (AutoUpdateDropDownWidth)
                    {
                    UpdateDropDownWidth();
                    }

                UpdateDropDownLocation();
                m_treeViewForm.Show();
                m_treeViewForm.BringToFront();
                // The grip is placed after Show, because Load, which runs on the first Show, is
                // what adds the grip to the panel.
                SetGripLocation();
                }
            else
                {
                m_treeViewForm.Hide();
                }
            }

        private void textBox_TextChanged(object sender, EventArgs e)
            {
            if( ! m_skipTextChanged && TextEntered != null )
                {
                TextEntered(m_textBox, e);
                }
            }

        private void textBox_KeyUp(object sender, KeyEventArgs e)
            {
            }

        /// <summary>
        /// Drop-down button press callback
        /// </summary>
        /// <param name="senderIn">The sender of the event</param>
        /// <param name="eventArgsIn">TreeView's event arguments</param>
        private void ButtonClickCallback(Object senderIn, EventArgs eventArgsIn)
            {
            // This flag is raised only around the toggle, so the BeforeSelect handler cancels
            // selections for the length of this click alone. If the flag is not reset afterwards,
            // the user can no longer pick items.
            m_inDropdown = true;
            ToggleTreeView();
            m_inDropdown = false;
            }

        /// <summary>
        /// Mouse hover event callback
        /// </summary>
        /// <param name="senderIn">The sender of the event</param>
        /// <param name="eventArgsIn">TreeView's event arguments</param>
        void TextBoxMouseHoverCallback(object senderIn, EventArgs eventArgsIn)
            {
            m_toolTip.Active = true;
            }

        /// <summary>
        /// Mouse leave callback
        /// </summary>
        /// <param name="senderIn">The sender of the event</param>
        /// <param name="eventArgsIn">TreeView's event arguments</param>
        void TextBoxMouseLeaveCallback(object senderIn, EventArgs eventArgsIn)
            {
            m_toolTip.Active = false;
            }

        /// <summary>
        /// Text-box press callback
        /// </summary>
        /// <param name="senderIn">The sender of the event</param>
        /// <param name="eventArgsIn">TreeView's event arguments</param>
        void TextBoxClickCallback(object senderIn, EventArgs eventArgsIn)
            {
            // The drop-down opens on double-click only while the box is read-only. When editable,
            // a double-click is left to the text box.
            if (ReadOnly)
                {
                ToggleTreeView();
                }
            }

        /// <summary>
        /// Text-box lost focus event callback
        /// </summary>
        /// <param name="senderIn">The sender of the event</param>
        /// <param name="eventArgsIn">TreeView's event arguments</param>
        private void TextBoxLostFocusCallback(object senderIn, EventArgs eventArgsIn)
            {
            // When the prompt is showing, the box holds no item, so the icon goes back to the
            // default image.
            if (m_textBox.IsPromptDisplayed)
                {
                m_label.ImageIndex = m_defaultImageIndex;
                }
            }

        /// <summary>
        /// Drop-down resize-grip mouse-move callback used to handle drop-down resize
        /// </summary>
        /// <param name="senderIn">The sender of the event</param>
        /// <param name="eventArgsIn">TreeView's event arguments</param>
        private void SizingGripMouseMoveCallback(object senderIn, MouseEventArgs eventArgsIn)
            {
            if (eventArgsIn.Button == MouseButtons.Left)
                {
                int w, h;

                // Width
                w = Cursor.Position.X - m_treeViewForm.Location.X;
                // The offset recorded at mouse-down keeps the edge at the same distance from the
                // cursor, so the form does not jump when dragging starts.
                w += m_dragOffset.X;

                // Height
                h = Cursor.Position.Y - m_treeViewForm.Location.Y;
                h += m_dragOffset.Y;

                // Both sides have a minimum of 50 pixels, so the grip cannot shrink the drop-down
                // to nothing.
                if (w < 50)
                    {
                    w = 50;
                    }

                if (h < 50)
                    {
                    h = 50;
                    }

                m_treeViewForm.Size = new Size(w, h);
                m_treePanel.Size = m_treeViewForm.Size;
                // The tree is made smaller by the grip size on both sides so it does not cover the
                // grip. The grip's width is used for height as well, which assumes a square grip.
                m_treeView.Size = new Size(m_treeViewForm.Size.Width - m_dropDownGrip.Width, m_treeViewForm.Size.Height - m_dropDownGrip.Width);
                SetGripLocation();
                }
            }

        /// <summary>
        /// Drop-down sizing-grip mouse down callback used to get the mouse's offset
        /// </summary>
        /// <param name="senderIn">The sender of the event</param>
        /// <param name="eventArgsIn">TreeView's event arguments</param>
        private void SizingGripMouseDownCallback(object senderIn, MouseEventArgs eventArgsIn)
            {
            if (eventArgsIn.Button == MouseButtons.Left)
                {
                int w, h;

                // This is the distance from the cursor to the bottom-right corner of the form,
                // measured in screen coordinates. SizingGripMouseMoveCallback adds it back.
                w = Math.Abs(Cursor.Position.X - m_treeViewForm.RectangleToScreen(m_treeViewForm.ClientRectangle).Right);
                h = Math.Abs(Cursor.Position.Y - m_treeViewForm.RectangleToScreen(m_treeViewForm.ClientRectangle).Bottom);

                m_dragOffset = new Point(w, h);
                }
            }

        /// <summary>
        /// Form load callback
        /// </summary>
        /// <param name="senderIn">The sender of the event</param>
        /// <param name="eventArgsIn">TreeView's event arguments</param>
        public void TreeViewFormLoadCallback(object senderIn, EventArgs eventArgsIn)
            {
            // Child controls are added on the first Load, not in the constructor. ShowDropDownGrip
            // is therefore read only once; changing it after the first drop-down has no effect on
            // whether the grip is shown.
            m_treePanel.Controls.Add(m_treeView);

            if (ShowDropDownGrip)
                {
                m_treePanel.Controls.Add(m_dropDownGrip);
                }

            m_treeViewForm.Controls.Add(m_treePanel);
            }

        /// <summary>
        /// TreeView control lost-focus callback
        /// </summary>
        /// <param name="senderIn">The sender of the event</param>
        /// <param name="eventArgsIn">TreeView's event arguments</param>
        private void TreeViewLostFocusCallback(object sender, EventArgs eventArgsIn)
            {
            // A click on the drop-down button takes focus from the tree before the Click event
            // fires. If the form were hidden here, that same click would toggle it open again.
            // Skipping the hide when the cursor is over the button lets the button close the list
            // instead.
            if (!m_button.RectangleToScreen(m_button.ClientRectangle).Contains(Cursor.Position))
                {
                m_treeViewForm.Hide();
                }
            }

        /// <summary>
        /// TreeView before-node-expand callback
        /// </summary>
        /// <param name="senderIn">The sender of the event</param>
        /// <param name="eventArgsIn">TreeView's cancel-event arguments</param>
        private void TreeViewNodeExpandCallback(object senderIn, TreeViewCancelEventArgs eventArgsIn)
            {
            // The tree is used as a flat pick list. Only user expansion by keyboard or mouse is
            // cancelled, so nodes can still be expanded from code with an action such as Unknown
            // or Expand.
            if (TreeViewAction.ByKeyboard == eventArgsIn.Action || TreeViewAction.ByMouse == eventArgsIn.Action)
                {
                eventArgsIn.Cancel = true; // Cancel node-expansion on mouse and key press
                }
            }

        /// <summary>
        /// TreeView after-node-select callback
        /// </summary>
        /// <param name="senderIn">The sender of the event</param>
        /// <param name="eventArgsIn">TreeView's event arguments</param>
        private void TreeViewNodeSelectCallback(object senderIn, TreeViewEventArgs eventArgsIn)
            {
            // Setting the text from code raises TextChanged. The flag keeps TextEntered limited to
            // text the user types, and it must be cleared before the event goes out to the client.
            m_skipTextChanged = true;
            // SelectedNode is non-null inside AfterSelect, so no null check is needed here, unlike
            // the SelectedNode setter.
            m_textBox.Text = m_treeView.SelectedNode.Text;
            m_skipTextChanged = false;
            m_label.ImageIndex = m_treeView.SelectedNode.ImageIndex;
            SendTreeNodeSelectEvent(eventArgsIn);

            // The drop-down form is hidden after a pick. The client handler runs first, while the
            // form is still visible.
            if (m_treeViewForm.Visible)
                {
                m_treeViewForm.Hide();
                }
            }

        private void TreeNodeBeforeSelect(object sender, TreeViewCancelEventArgs e)
            {
            // Clicking the drop-down button can move focus into the tree, and the tree might then
            // select a node by itself. While the button click is being handled, any selection is
            // cancelled, so opening the list never changes the current item.
            if( m_inDropdown )
                {
                e.Cancel = true;
                }
            }

        /// <summary>
        /// Control layout callback
        /// </summary>
        /// <param name="senderIn">The sender of the event</param>
        /// <param name="eventArgsIn">ComboBoxTreeEx's event arguments</param>
        private void ComboBoxTreeExLayoutCallback(object senderIn, LayoutEventArgs eventArgsIn)
            {
            const int padding = 2;
            const int iconsz = 16;

            // Size the label and drop-down button to be square
            m_label.Width = iconsz;
            m_label.Height = iconsz;
            m_button.Width = iconsz;

            // Height = the larger of the text box height and the icon size, plus 3 times the
            // padding. For example, a 13-pixel text box gives 16 + 6 = 22. Setting Height inside
            // the Layout handler can start another layout pass.
            this.Height = Math.Max(m_textBox.Height, iconsz) + (3 * padding);

            // Layout the comboctrl's constituent controls
            m_label.Location = new Point(padding, padding);

            // The button is inset by 1 pixel from the right, top and bottom, so the border drawn
            // by BorderControl stays visible.
            m_button.Location = new Point(this.ClientRectangle.Width - m_button.Width - 1, 1);
            m_button.Height = this.ClientRectangle.Height - 2;

            m_textBox.Location = new Point(m_label.Location.X + m_label.Width + padding, padding);
            // The text box fills the space between the label and the button, with padding on each
            // side.
            m_textBox.Width = m_button.Location.X - m_label.Location.X - m_label.Width - (2 * padding);

            // Update the drop-down panel
            m_treeViewForm.Size = new Size(this.Width, m_dropDownHeight);
            m_treePanel.Size = m_treeViewForm.Size;
            m_treeView.Width = m_treeViewForm.Width;
            m_treeView.Height = m_treeViewForm.Height;

            if (ShowDropDownGrip)
                {
                m_treeView.Width -= m_dropDownGrip.Width;
                m_treeView.Height -= m_dropDownGrip.Width;
                }

            SetGripLocation();
            }

        /// <summary>
        /// Event handler of TreeNode-selected
        /// </summary>
        public event ComboBoxTreeExNodeSelectEventHandler TreeNodeSelect;
        public event ComboBoxTreeExTextChangedEventHandler TextEntered;

        /// <summary>
        /// Gets the TreeView nodes collection
        /// </summary>
        [Description("Gets the TreeView Nodes collection")]
        [Browsable(true)]
        [Category("TreeView")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(System.Windows.Forms.TreeNodeCollection), typeof(System.Windows.Forms.TreeNodeCollection))]
        public TreeNodeCollection Nodes
            {
            get
                {
                return m_treeView.Nodes;
                }
            }

        /// <summary>
        /// Gets or sets the TreeView's currently selected node
        /// </summary>
        [Browsable(true)]
        [Description("Gets or sets the TreeView's Selected Node")]
        [Category("TreeView")]
        public TreeNode SelectedNode
            {
            set
                {
                m_treeView.SelectedNode = value;

                if (null != m_treeView.SelectedNode)
                    {
                    // The same guard as in TreeViewNodeSelectCallback: text set from code must not
                    // be reported as entered text.
                    m_skipTextChanged = true;
                    m_textBox.Text = m_treeView.SelectedNode.Text;
                    m_skipTextChanged = false;
                    m_label.ImageIndex = m_treeView.SelectedNode.ImageIndex;
                    }
                else
                    {
                    // This branch clears the text without the skip flag, so clearing the selection
                    // does raise TextEntered.
                    m_textBox.Text = string.Empty;
                    m_label.ImageIndex = m_defaultImageIndex;
                    }
                }
            get
                {
                return m_treeView.SelectedNode;
                }
            }

        /// <summary>
        /// Gets or sets the drop-down's initial height
        /// </summary>
        [Browsable(true)]
        [Category("TreeView")]
        [Description("Gets or sets the ComboBox initial dropdown list height")]
        public int DropDownHeight
            {
            get
                {
                return m_dropDownHeight;
                }
            set
                {
                m_dropDownHeight = value;
                }
            }

        /// <summary>
        /// Gets or sets flag to show resize-grip
        /// </summary>
        [Category("Behavior")]
        [Browsable(true)]
        [Description("Gets or sets the flag to allows the drop-down tree to be resized")]
        public bool ShowDropDownGrip
            {
            set
                {
                m_showDropDownGrip = value;
                }
            get
                {
                return m_showDropDownGrip;
                }
            }

        /// <summary>
        /// Gets or sets auto-update drop-down width flag
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        [Description("Gets or sets the flag that allows the drop-down tree's width to be calculated automatically")]
        public bool AutoUpdateDropDownWidth
            {
            set
                {
                m_autoUpdateDropDownWidth = value;
                }
            get
                {
                return m_autoUpdateDropDownWidth;
                }
            }

        /// <summary>
        /// Gets the container's text
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [Description("The text in the text field")]
        public override string Text
            {
            // The setter ignores its value. The displayed text changes only through SelectedNode
            // or user input.
            set
                {
                }
            get
                {
                return m_textBox.Text;
                }
            }

        /// <summary>
        /// Gets or sets the text-box's read-only attribute
        /// </summary>
        [Browsable(true)]
        [Description("Gets or sets the text field to be readonly")]
        [Category("Behavior")]
        public bool ReadOnly
            {
            set
                {
                m_textBox.ReadOnly = value;
                }
            get
                {
                return m_textBox.ReadOnly;
                }
            }
        }
    }

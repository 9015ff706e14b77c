using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace Bentley.Axe {

    #region Layout classes

    public class DefaultNavigationHistory : INavigationHistory {
        #region Members

        // Owner
        private DefaultEditorImpl m_editor;

        // Navigation history
        private ArrayList m_history = new ArrayList();

        // Current position in history list
        private int m_historyPos = -1;

        // If the history should not record navigation
        private bool m_historyRestore;

        #endregion Members

        public DefaultNavigationHistory(DefaultEditorImpl editor) {
            m_editor = editor;
        }

        #region Internal Helpers to restore state

        /// <summary>
        /// Does nothing when the position is outside the list, which covers the empty history at
        /// position -1 after Clear.
        /// </summary>
        private void RestoreHistoryEntry() {
            // Bug 148142: NullReference exception when clicking menu nav button
            if((m_historyPos < 0) || (m_historyPos >= m_history.Count)) {
                return;
            }
            NavigationHistoryEntry entry = (NavigationHistoryEntry) m_history[m_historyPos];
            // Set while the navigator reselects the node so that the AddEntry call it triggers is
            // ignored; otherwise restoring would truncate the forward entries and re-append the
            // node.
            m_historyRestore = true;
            // Integration Tool can have a multiple navigators where each navigators will have configured its own tab.
            // DataSource of each tab is built from each navigator.
            // Switching backward and forward in Integration Tool between the tabs is broken
            // Changed so that we check the tab navigator and change selected tab if does not match
            if (m_editor.NavigatorTabControl.SelectedTab.Tag != entry.Navigator) {
                // Each navigator tab carries its navigator in Tag; the tab owning the entry's
                // navigator is selected before its node so the node shows in the right tab.
                foreach (TabPage tab in m_editor.NavigatorTabControl.TabPages) {
                    if (tab.Tag == entry.Navigator) {
                        m_editor.NavigatorTabControl.SelectedTab = tab;
                        break;
                    }
                }
            }
            entry.Navigator.SelectXmlNode(entry.XmlNode);
            m_historyRestore = false;
        }

        #endregion Internal Helpers to restore state

        #region INavigationHistory Members

        private bool BackTest(int pos) {
            return (m_history.Count > 0) && (pos > 0);
        }

        private bool ForwardTest(int pos) {
            return (m_history.Count > 0) && (pos < (m_history.Count - 1));
        }

        public bool CanMoveBack {
            get { return BackTest(m_historyPos); }
        }

        public bool CanMoveForward {
            get { return ForwardTest(m_historyPos); }
        }

        public void Back() {
            if (!this.CanMoveBack) return;
            --m_historyPos;
            RestoreHistoryEntry();
        }

        /// <summary>
        /// Steps back at most count times, stopping at position 0, so a count larger than the back
        /// list lands on the oldest entry. A count of zero or less restores the current entry
        /// again.
        /// </summary>
        void INavigationHistory.Back(int count) {
            if (!this.CanMoveBack) return;
            for(int i=0; i<count; i++) {
                if(this.CanMoveBack) {
                    --m_historyPos;
                }
            }
            RestoreHistoryEntry();
        }

        public IList BackEntries {
            get {
                int pos = m_historyPos;
                ArrayList entries = new ArrayList();
                // Built from the current position toward the start, so the nearest earlier entry
                // comes first. With position 3 the list holds entries 2, 1, 0.
                while(BackTest(pos)) {
                    pos--;
                    entries.Add(m_history[pos]);
                }
                return entries;
            }
        }

        public void Forward() {
            if(!this.CanMoveForward) return;
            ++m_historyPos;
            RestoreHistoryEntry();
        }

        /// <summary>
        /// Steps forward at most count times, stopping at the last entry, and restores once at the
        /// final position.
        /// </summary>
        void INavigationHistory.Forward(int count) {
            if(!this.CanMoveForward) return;
            for(int i=0; i<count; i++) {
                if(this.CanMoveForward) {
                    ++m_historyPos;
                }
            }
            RestoreHistoryEntry();
        }

        public IList ForwardEntries {
            get {
                int pos = m_historyPos;
                ArrayList entries = new ArrayList();
                // Nearest later entry comes first. With 5 entries and position 1 the list holds
                // entries 2, 3, 4.
                while(ForwardTest(pos)) {
                    pos++;
                    entries.Add(m_history[pos]);
                }
                return entries;
            }
        }


        #endregion INavigationHistory Members

        /// <summary>
        /// Entries with no node are never recorded. A new entry after moving back discards
        /// everything past the current position, as in a browser.
        /// </summary>
        public void AddEntry(NavigationHistoryEntry entry) {
            // Abort if we are restoring from history
            if (m_historyRestore) return;
            if (entry.XmlNode == null) return;

            // Remove all entries between the current position and the end of the list
            if((m_history.Count > 0) && (m_historyPos < m_history.Count-1)) {
                // With 5 entries and position 1 this removes 3 entries starting at index 2,
                // leaving entries 0 and 1.
                m_history.RemoveRange(m_historyPos+1, m_history.Count-m_historyPos-1);
            }

            // Abort if we selected the last item in the list
            if (m_history.Count > 0) {
                NavigationHistoryEntry prev = (NavigationHistoryEntry) m_history[m_history.Count-1];
                if ((prev.Navigator == entry.Navigator) && (prev.XmlNode == entry.XmlNode)) return;
            }

            // Add new entry to end of list
            m_history.Add(entry);
            // The position always ends on the newly added entry.
            m_historyPos = m_history.Count-1;
        }

        public void Clear() {
            m_history.Clear();
            m_historyPos = -1;
        }
    }

    /// <summary>
    /// A struct, so entries are copied into the list by value; changing a fetched entry does not
    /// change the recorded one.
    /// </summary>
    public struct NavigationHistoryEntry {
        /// <summary>
        /// A public static field, not read-only, so it can be reassigned.
        /// </summary>
        public static NavigationHistoryEntry NullEntry = new NavigationHistoryEntry(null, null, null);

        #region Members

        // Xml node
        public XmlNode XmlNode;
        // Description
        public string Description;
        // Navigator
        public INavigator Navigator;

        #endregion Members

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="navigator">the navigator that owns this history object</param>
        /// <param name="node">the node that was selected</param>
        /// <param name="description">the description of this history entry</param>
        public NavigationHistoryEntry(INavigator navigator, XmlNode node, string description) {
            Navigator = navigator;
            XmlNode = node;
            Description = description;
        }

        #endregion Constructors
    }


    #region View tabs

    /// <summary>
    /// A data class that holds information about a viewer tab
    /// </summary>
    internal class ViewerTab : IComparable {
        #region Members
        /// <summary>
        /// Empty rather than null, so CompareTo can call Name.CompareTo without a null check unless
        /// a null name is assigned.
        /// </summary>
        private String m_name = string.Empty;
        private double m_priority;
        private bool m_autoHide;
        private Control m_control;
        #endregion Members

        #region Constructors
        public ViewerTab() {}


        public ViewerTab(string name, Control control, XmlElement configData, XmlNode selectedNode, IEditor editor) {
            this.Name = name;
            this.Control = control;
            SetFromAttributes(configData, selectedNode, editor);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The tab's name
        /// </summary>
        public string Name {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// The tab's control
        /// </summary>
        public Control Control {
            get { return m_control; }
            set { m_control = value; }
        }

        /// <summary>
        /// The tab's priority
        /// </summary>
        public double Priority {
            get { return m_priority; }
            set { m_priority = value; }
        }

        /// <summary>
        /// True if this tab should auto-hide
        /// </summary>
        public bool AutoHide {
            get { return m_autoHide; }
            set { m_autoHide = value; }
        }

        #endregion Properties

        /// <summary>
        /// Sets the tab's attributes
        /// </summary>
        /// <param name="configData">XML config data</param>
        /// <param name="selectedNode">the selected node</param>
        /// <param name="editor">AXE editor</param>
        public void SetFromAttributes(XmlElement configData, XmlNode selectedNode, IEditor editor) {
            if (configData != null) {
                Name = Utility.GetViewName(editor, configData, selectedNode);
                // The priority is stored negated so that sorting ascending places higher
                // configured priorities first. A configured 10 becomes -10 and sorts before a
                // configured 2 (-2). A missing attribute leaves 0. A non-numeric value throws from
                // double.Parse.
                if (configData.Attributes["priority"] != null) Priority = -double.Parse(configData.GetAttribute("priority"));
                AutoHide = Utility.GetBoolAttribute(configData, "auto-hide", false);
            }
        }

        /// <summary>
        /// Compares this tab to the other by priority
        /// </summary>
        /// <param name="obj">the object to compare with</param>
        /// <returns>-1, 0, or 1 depending on compare results</returns>
        public int CompareTo(object obj) {
            // Anything that is not a ViewerTab, including null, sorts before this tab.
            ViewerTab other = obj as ViewerTab;
            if (other == null) return 1;
            int retVal = Priority.CompareTo(other.Priority);
            if (retVal != 0) return retVal;
            // Tabs with equal priority are ordered by name using the current culture.
            retVal = Name.CompareTo(other.Name);
            return retVal;
        }
    }

    /// <summary>
    /// A list of ViewerTab objects
    /// </summary>
    internal class ViewerTabList : ArrayList {
        #region Constructors

        /// <summary>
        /// Construction
        /// </summary>
        public ViewerTabList() {}

        /// <summary>
        /// Create a new tab class and put it in the list
        /// </summary>
        /// <param name="name">the tab's name</param>
        /// <param name="control">the tab's control</param>
        /// <param name="configData">the config data element</param>
        /// <param name="selectedNode">the currently selected node</param>
        /// <param name="editor">the editor associated with this call</param>
        /// <returns>the new tab object</returns>
        public ViewerTab AddNew(string name, Control control, XmlElement configData, XmlNode selectedNode, IEditor editor) {
            ViewerTab tab = new ViewerTab(name, control, configData, selectedNode, editor);
            base.Add(tab);

            return tab;
        }

        #endregion Constructors

        /// <summary>
        /// Return the view with the specified name
        /// </summary>
        /// <param name="name">the name of the tab to return</param>
        /// <returns>the tab object with the specified name. null if not found</returns>
        public ViewerTab ItemByName(string name) {
            // Returns the first tab whose name matches exactly; later tabs with the same name are
            // not reachable here.
            foreach (ViewerTab tab in this) {
                if (tab.Name == name) return tab;
            }

            return null;
        }

        /// <summary>
        /// Remove all view tabs with the autoHide flag set to true
        /// </summary>
        public void RemoveAutoHideTabs() { // Except the first tab
            // Starts at index 1 so the first tab is always kept even when it is marked auto-hide.
            int i = 1;
            while (i < Count) {
                ViewerTab tab = (ViewerTab)this[i];
                if (tab.AutoHide) {
                    // The index is not advanced after a removal because the next tab has moved
                    // into slot i.
                    this.RemoveAt(i);
                } else {
                    i++;
                }
            }
        }
    }

    #endregion View tabs

    #region Event args

    /// <summary>
    /// Event args class for Load External String Event
    /// </summary>
    public class LoadExternalStringEventArgs {
        // The key string is stored in this parameter, and the value string is stored in a seperate variable.
        public string KeyString;
        /// <summary>
        /// Starts false; a handler sets it to mark the key as dealt with.
        /// </summary>
        public bool Handled;

        // If your event is used to perform load-time keystring replacement, parse the keystring into a useable
        // value and place it in here. It will then be returned appropriately by LocalizedString().
        public string ConvertedValue;

        public LoadExternalStringEventArgs() {
            Handled = false;
            ConvertedValue = string.Empty;
            KeyString = string.Empty;
        }

        public LoadExternalStringEventArgs(string keyString) : this() {
            KeyString = keyString;
        }
    }

    #endregion Event args

    #region Exception Box

    internal class ExceptionBox : System.Windows.Forms.UserControl {
        #region Private Members

        private System.Windows.Forms.TreeView m_treeView;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.RichTextBox m_stackTraceBox;
        private System.Windows.Forms.RichTextBox m_messageTextBox;

        #endregion Private Members

        private void InitializeComponent() {
            this.m_treeView = new TreeView();
            this.splitter1 = new Splitter();
            this.m_messageTextBox = new RichTextBox();
            this.panel1 = new Panel();
            this.m_stackTraceBox = new RichTextBox();
            this.splitter2 = new Splitter();

            this.panel1.SuspendLayout();
            this.SuspendLayout();

            // m_treeView
            this.m_treeView.Dock = DockStyle.Left;
            this.m_treeView.ImageIndex = -1;
            this.m_treeView.Location = new System.Drawing.Point(0, 0);
            this.m_treeView.Name = "m_treeView";
            this.m_treeView.SelectedImageIndex = -1;
            this.m_treeView.Size = new System.Drawing.Size(264, 592);
            this.m_treeView.TabIndex = 0;
            this.m_treeView.AfterSelect += new TreeViewEventHandler(this.HandleSelect);

            // splitter1
            this.splitter1.Location = new System.Drawing.Point(264, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 592);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;

            // m_messageTextBox
            this.m_messageTextBox.Dock = DockStyle.Top;
            this.m_messageTextBox.Location = new System.Drawing.Point(0, 0);
            this.m_messageTextBox.Name = "m_messageTextBox";
            this.m_messageTextBox.Size = new System.Drawing.Size(541, 96);
            this.m_messageTextBox.TabIndex = 2;
            this.m_messageTextBox.Text = "";

            // panel1
            this.panel1.Controls.Add(this.m_stackTraceBox);
            this.panel1.Controls.Add(this.splitter2);
            this.panel1.Controls.Add(this.m_messageTextBox);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(267, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(541, 592);
            this.panel1.TabIndex = 3;

            // m_stackTraceBox
            this.m_stackTraceBox.Dock = DockStyle.Fill;
            this.m_stackTraceBox.Location = new System.Drawing.Point(0, 99);
            this.m_stackTraceBox.Name = "m_stackTraceBox";
            this.m_stackTraceBox.Size = new System.Drawing.Size(541, 493);
            this.m_stackTraceBox.TabIndex = 4;
            this.m_stackTraceBox.Text = "";

            // splitter2
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter2.Location = new System.Drawing.Point(0, 96);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(541, 3);
            this.splitter2.TabIndex = 3;
            this.splitter2.TabStop = false;

            // ExceptionBox
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.m_treeView);
            this.Name = "ExceptionBox";
            this.Size = new System.Drawing.Size(808, 592);

            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        internal ExceptionBox() {
            InitializeComponent();
        }

        /// <summary>
        /// Add an exception to the list
        /// </summary>
        /// <param name="gripe">The exception that occurred</param>
        public void AddException(Exception gripe) {
            AddException(null, gripe);
            // The newest exception is inserted at index 0, so selecting node 0 shows it in the
            // detail boxes.
            m_treeView.SelectedNode = m_treeView.Nodes[0];
            BringToFront();
        }

        private string GetText(Exception gripe) {
            // Uses the throwing method's signature when there is one; exceptions never thrown have
            // no TargetSite and fall back to the message.
            if (gripe.TargetSite != null) {
                return gripe.TargetSite.ToString();
            } else {
                return gripe.Message;
            }
        }

        private string GetMessage(Exception gripe) {
            // The type named is that of the innermost exception, while the message is the outer
            // one's.
            return gripe.GetBaseException().GetType().ToString() + ": " + gripe.Message;
        }

        private void AddException(TreeNode parent, Exception innerGripe) {
            string displayText = GetText(innerGripe);
            TreeNode node = new TreeNode(displayText);
            node.Tag = innerGripe;
            // Top-level exceptions are inserted at the front so the list reads newest first; inner
            // exceptions are appended as children.
            if (parent == null) m_treeView.Nodes.Insert(0, node);
            else parent.Nodes.Add(node);

            // The self-reference check avoids endless recursion on an exception that names itself
            // as its inner exception; longer cycles are not checked.
            if ((innerGripe.InnerException != null) && (innerGripe.InnerException != (Exception)innerGripe)) {
                AddException(node, innerGripe.InnerException);
            }
            BringToFront();
        }

        private void HandleSelect(object sender, TreeViewEventArgs e) {
            // Nodes without an exception in Tag leave the detail boxes unchanged.
            if ((e.Node == null) || (e.Node.Tag == null) || (!(e.Node.Tag is Exception))) return;
            Exception gripe = e.Node.Tag as Exception;
            m_messageTextBox.Text = GetMessage(gripe);
            m_stackTraceBox.Text = gripe.StackTrace;
        }

        /// <summary>
        /// Create a context menu
        /// </summary>
        public void CreateContextMenu() {
            ContextMenu menu = new ContextMenu();
            menu.MenuItems.Add("Save...", new EventHandler(this.HandleSaveClick));
            menu.MenuItems.Add("Copy", new EventHandler(this.HandleCopyClick));
            menu.MenuItems.Add("-");
            menu.MenuItems.Add("Clear", new EventHandler(this.HandleClearClick));
            this.ContextMenu = menu;
        }

        private void HandleSaveClick(object sender, EventArgs e) {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = "Save Exceptions";
            dlg.Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
            if (dlg.ShowDialog() == DialogResult.OK) {
                SaveToTextFile(dlg.FileName);
            }
        }

        private void HandleCopyClick(object sender, EventArgs e) {
            StringWriter writer = new StringWriter();
            Save(writer);
            // Closing a StringWriter leaves its text readable, so ToString after Close still
            // returns everything written.
            writer.Flush();
            writer.Close();
            Clipboard.SetDataObject(writer.ToString());
        }

        private void HandleClearClick(object sender, EventArgs e) {
            m_treeView.Nodes.Clear();
            m_messageTextBox.Text = string.Empty;
            m_stackTraceBox.Text = string.Empty;
        }

        public void SaveToTextFile(string file) {
            StreamWriter writer = new StreamWriter(file);
            Save(writer);
            writer.Flush();
            writer.Close();
        }

        public void Save(TextWriter writer) {
            int i = 1;
            Exception gripe;
            // Numbers the top-level exceptions from 1 in tree order, newest first, with a blank
            // line after each.
            foreach (TreeNode node in m_treeView.Nodes) {
                gripe = node.Tag as Exception;
                Save(writer, gripe, i.ToString());
                writer.WriteLine();
                i++;
            }
        }

        /// <summary>
        /// Inner exceptions get the parent prefix plus ".1", so the chain under exception 2 is
        /// numbered 2.1, 2.1.1 and so on. Recursion ends when the inner exception is null.
        /// </summary>
        public void Save(TextWriter writer, Exception gripe, string prefix) {
            if (gripe == null || writer == null) return;
            writer.WriteLine("Exception " + prefix);
            writer.WriteLine(GetText(gripe));
            writer.WriteLine(GetMessage(gripe));
            writer.WriteLine(gripe.StackTrace);
            if (gripe.InnerException != (Exception)gripe) {
                Save(writer, gripe.InnerException, prefix + ".1");
            }
        }
    }

    #endregion Exception Box


    #endregion
}

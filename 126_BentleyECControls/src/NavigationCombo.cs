namespace Bentley.EC.Controls
{
    #region Using directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using Bentley.Collections;
    using Bentley.ECSystem;
    using Bentley.ECSystem.Extensibility;
    using Bentley.ECSystem.Repository;
    using Bentley.ECSystem.Session;
    using Bentley.EC.AbstractUI;
    using Bentley.EC.Presentation;
    using Bentley.EC.Presentation.Navigation;
    using Bentley.Exceptions;
    using Bentley.UI.Controls.WinForms;

    #endregion

    /// <summary>
    /// A combo box that displays navigation combo items and allows selection between instances of these items.
    /// </summary>
    public class NavigationCombo : ComboBox, IEventHookHandler
    {
        /// <summary>
        /// Shared image list used to draw node icons; item image indexes are positions in this
        /// list.
        /// </summary>
        private ImageList m_imageList;
        private ECSession m_session;
        private IExtendedParameters m_extendedParameters;
        private object m_eventHub = new object();
        private bool m_fireEvent = true;
        private bool m_showTopLevelNodes = true;
        /// <summary>
        /// Only events from these two application types reach EventCallback; repository events
        /// trigger a refresh and AUI events make the combo follow other views' selections.
        /// </summary>
        private string[] m_applTypes = new string[] { RepositoryEvent.APPLICATION, AUIEvent.APPLICATION };
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="extendedParameters">Extended parameters to associate with the control.</param>
        public NavigationCombo(IExtendedParameters extendedParameters)
        {
            // A null argument is replaced so ExtendedParameters and the filter checks never see a
            // null collection.
            if (extendedParameters == null)
            {
                extendedParameters = Bentley.Collections.ExtendedParameters.Create();
            }
            m_extendedParameters = extendedParameters;
            // Hooks SelectedValueChanged before any item is added, so selections made in the
            // constructor would already raise events.
            InitializeComponent();
            m_imageList = ImageServiceImageList.SmallImageList;
            // One pixel taller than the icon so adjacent rows' icons do not touch in the
            // owner-drawn list.
            ItemHeight = ImageServiceImageList.SmallImageList.ImageSize.Height + 1;
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
            MaxDropDownItems = 50;
            // Keeps the designer from registering a live event hook; Dispose unregisters it.
            if (!DesignMode)
            {
                EventHookManager.RegisterEventHook(this);
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public NavigationCombo() : this(null)
        {
        }

        /// <summary>
        /// Releases the unmanaged resources used by the control and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unregister event wireup.
                EventHookManager.UnregisterEventHook(this);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The ECSession in which the control works. 
        /// </summary>
        public ECSession Session
        {
            get
            {
                // Created lazily on first read, so reading Session in EventCallback or OnDropDown
                // can open a session the caller never supplied.
                if (m_session == null)
                {
                    m_session = SessionManager.CreateSession();
                }
                return m_session;
            }
            set
            {
                m_session = value;
                // Only repaints; the item list is rebuilt from the new session the next time the
                // list drops down.
                Refresh();
            }
        }

        /// <summary>
        /// The extended parameters to associate with the control. 
        /// </summary>
        public IExtendedParameters ExtendedParameters
        {
            get
            {
                if (m_extendedParameters == null)
                {
                    // Double-checked creation; the constructor already sets this field, so this
                    // path runs only if it was cleared.
                    lock (this)
                    {
                        if (m_extendedParameters == null)
                        {
                            m_extendedParameters = Bentley.Collections.ExtendedParameters.Create();
                        }
                    }
                }
                return m_extendedParameters;
            }
        }

        /// <summary>
        /// Specifies if top-level nodes of the repositories should be shown. 
        /// </summary>
        public bool ShowRepositoryRootNodes
        {
            get
            {
                return m_showTopLevelNodes;
            }
            set
            {
                // Stored but not read by any code in this class.
                m_showTopLevelNodes = value;
            }
        }
        /// <summary>
        /// Currently selected NavNode in the combo.
        /// </summary>
        public NavNode SelectedNode
        {
            get
            {
                // Null when nothing is selected or the selected item is not a NavNodeComboItem, as
                // with a non-node item.
                NavNodeComboItem selectedItem = SelectedItem as NavNodeComboItem;
                if (selectedItem != null)
                {
                    return selectedItem.NavNode;
                }
                return null;
            }
        }
        /// <summary>
        /// The RepostoryConnection of currently selected NavNode in the combo.
        /// </summary>
        public RepositoryConnection SelectedNodeRepositoryConnection
        {
            get
            {
                NavNodeComboItem selectedItem = SelectedItem as NavNodeComboItem;
                if (selectedItem != null)
                {
                    return selectedItem.Connection;
                }
                return null;
            }
        }
        /// <summary>
        /// Set the NavNode of which path is to be shown in the combo list.
        /// </summary>
        /// <param name="connection">The RepostoryConnection of the NavNode to be shown in the combo list.</param>
        /// <param name="node">The NavNode to be shown in the combo list.</param>
        public void SelectNode(RepositoryConnection connection, NavNode node)
        {
            // With no connection given, it is taken from the node, as GetConnection does.
            if (node != null && connection == null)
            {
                if (RepositoryBacked.IsContainedIn(node))
                {
                    connection = RepositoryBacked.GetFrom(node).RepositoryConnection;
                }
                else if (node.Connection != null)
                {
                    connection = node.Connection;
                }
            }
            if (connection != null)
            {
                // Each filter that is present can veto the node; a rejected node is silently
                // ignored and the combo keeps its current items.
                if (ProviderFilter.IsContainedIn(ExtendedParameters))
                {
                    if (!ProviderFilter.GetFrom(ExtendedParameters).IsVisible(connection.RepositoryIdentifier.ECPluginID))
                    {
                        return;
                    }
                }
                if (RepositoryConnectionFilter.IsContainedIn(ExtendedParameters))
                {
                    if (!RepositoryConnectionFilter.GetFrom(ExtendedParameters).IsVisible(connection))
                    {
                        return;
                    }
                }
                if (RepositoryLocationFilter.IsContainedIn(ExtendedParameters))
                {
                    if (!RepositoryLocationFilter.GetFrom(ExtendedParameters).IsVisible(connection.RepositoryIdentifier.Location))
                    {
                        return;
                    }
                }
            }
            // A null node clears the list instead of selecting.
            if (node != null)
            {
                // A node whose connection could not be resolved is an error rather than being
                // shown without one.
                if (connection == null)
                {
                    throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }
                // Added at depth 0 alone; the full indented path is built later in OnDropDown from
                // this selected node.
                NavNodeComboItem nodeItem = new NavNodeComboItem(node, 0, ImageServiceImageList.GetImageIndex(connection, node.CollapsedImageID), connection);
                Items.Add(nodeItem);
                // This fires SelectedValueChanged, so other views are notified unless called from
                // within EventCallback.
                SelectedItem = nodeItem;
            }
            else
            {
                Items.Clear();
            }
        }

        /// <summary>
        /// Object that the events that this control fires are associated with.
        /// Defaults to an empty object.
        /// </summary>
        public object EventHub
        {
            get
            {
                return m_eventHub;
            }
            set
            {
                m_eventHub = value;
            }
        }

        /// <summary>
        /// Handles drawing of combo items.
        /// </summary>
        /// <param name="e">Event arguments, containing drawing information.</param>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            // Index -1 is the edit area with no item; it draws the current text offset by one icon
            // width.
            if (e.Index < 0)
            {
                e.Graphics.DrawString(Text, e.Font, new SolidBrush(e.ForeColor), e.Bounds.Left + m_imageList.ImageSize.Width, e.Bounds.Top);
            }
            else if (Items[e.Index].GetType() == typeof(NavNodeComboItem))
            {
                NavNodeComboItem nodeItem = (NavNodeComboItem)Items[e.Index];
                // Transparent is the "not set" value, and falls back to the system colour for the
                // state.
                Color foreColor = nodeItem.ForeColor != Color.FromKnownColor(KnownColor.Transparent) ? nodeItem.ForeColor : e.ForeColor;
                Font labelFont = e.Font;
                if (nodeItem.ImageIndex != -1)
                {
                    int depth = 0;
                    // The edit portion draws without indentation; only dropdown rows are indented
                    // by depth.
                    if ((e.State & DrawItemState.ComboBoxEdit) == 0)
                    {
                        // Depth is already multiplied by 4 in PopulateItems, so each level indents
                        // 16 pixels here; for example depth 8 gives an offset of 32.
                        depth = nodeItem.Depth * 4;
                    }
                    m_imageList.Draw(e.Graphics, depth + e.Bounds.Left, e.Bounds.Top, nodeItem.ImageIndex);
                    e.Graphics.DrawString(nodeItem.ToString(), labelFont, new SolidBrush(foreColor),
                        depth + e.Bounds.Left + m_imageList.ImageSize.Width, e.Bounds.Top + (e.Bounds.Height - labelFont.Height) / 2);
                }
                else
                {
                    // An item with no image keeps an empty icon-width gap so its text lines up
                    // with rows that have icons.
                    e.Graphics.DrawString(nodeItem.ToString(), labelFont, new SolidBrush(foreColor),
                        nodeItem.Depth * 4 + e.Bounds.Left + m_imageList.ImageSize.Width, e.Bounds.Top + (e.Bounds.Height - labelFont.Height) / 2);
                }
            }
            else
            {
                e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, new SolidBrush(e.ForeColor), e.Bounds.Left + m_imageList.ImageSize.Width, e.Bounds.Top + (e.Bounds.Height - e.Font.Height) / 2);
            }
            base.OnDrawItem(e);
        }

        /// <summary>
        /// Pushes the node and then its ancestors, so the stack pops from the root down to the
        /// node; the recursion depth equals the tree depth.
        /// </summary>
        private void AddToStack(RepositoryConnection connection, NavNode node, Stack stack)
        {
            stack.Push(node);
            NavNode parentNode = NavigationServiceFactory.GetService().GetParent(connection, node, ExtendedParameters);
            if (parentNode != null)
            {
                AddToStack(connection, parentNode, stack);
            }
        }
        /// <summary>
        /// The node's own repository connection wins over the one inherited from its parent,
        /// because root nodes are fetched with a null connection.
        /// </summary>
        private RepositoryConnection GetConnection(RepositoryConnection connection, NavNode node)
        {
            if (node == null)
            {
                return connection;
            }
            RepositoryConnection retVal = connection;
            if (RepositoryBacked.IsContainedIn(node))
            {
                retVal = RepositoryBacked.GetFrom(node).RepositoryConnection;
            }
            else if (node.Connection != null)
            {
                retVal = node.Connection;
            }

            return retVal;
        }

        /// <summary>
        /// Walks one level, adding matching items and recursing into the node on the selected path.
        /// With showAllAtDepth, every sibling is listed; otherwise only the path node is. Items are
        /// appended in display order.
        /// </summary>
        private void PopulateItems(RepositoryConnection connection, IEnumerable<NavNode> navNodes, Stack stack, int depth, ArrayList items, bool showAllAtDepth)
        {
            NavNode searchNode = null;
            if (stack.Count > 0)
            {
                // Each recursion level pops one path element; an empty stack means no path to
                // follow.
                searchNode = stack.Pop() as NavNode;
            }
            foreach (NavNode node in navNodes)
            {
                RepositoryConnection cnx = GetConnection(connection, node);
                NavNodeComboItem nodeItem = new NavNodeComboItem(node, depth, ImageServiceImageList.GetImageIndex(cnx, node.CollapsedImageID), cnx);
                if (showAllAtDepth)
                {
                    items.Add(nodeItem);
                }
                if ((searchNode != null) && node.Key.Equals(searchNode.Key))
                {
                    if (!showAllAtDepth)
                    {
                        items.Add(nodeItem);
                    }
                    // Children are fetched only while deeper path elements remain, so the selected
                    // node's own children are not listed.
                    if (stack.Count > 0)
                    {
                        using (PageableContainer<NavNode> nodes = NavigationServiceFactory.GetService().GetChildren(cnx, node, -1, m_extendedParameters))
                        {
                            bool childShowAll = false;
                            // All roots are shown, and all children of the chosen root are shown;
                            // below that only the path nodes appear.
                            if (depth == 0)
                            {
                                childShowAll = true;
                            }
                            // Depth grows by 4 per level, and OnDrawItem multiplies it by 4 again.
                            PopulateItems(cnx, nodes.ElementsInAllPages, stack, depth + 4, items, childShowAll);
                        }
                    }
                }
            }
        }

        protected override void OnDropDown(EventArgs e)
        {
            Cursor cursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The list is rebuilt on every drop-down around the current selection; with no
                // selection, only the root nodes appear.
                NavNodeComboItem selectedNode = SelectedItem as NavNodeComboItem;
                Stack stack = new Stack();
                if ((selectedNode != null) && (selectedNode.NavNode != null))
                {
                    AddToStack(selectedNode.Connection, selectedNode.NavNode, stack);
                }

                ArrayList items = new ArrayList();
                using (PageableContainer<NavNode> rootNodes = NavigationServiceFactory.GetService().GetRootNodes(Session, -1, ExtendedParameters))
                {
                    PopulateItems(null, rootNodes.ElementsInAllPages, stack, 0, items, true);
                }
                // Cleared only after the new list is fully built, so a failed service call leaves
                // the old items in place.
                Items.Clear();
                foreach (NavNodeComboItem item in items)
                {
                    Items.Add(item);
                    if (selectedNode != null)
                    {
                        // Connection-only items have a null NavNode and are matched by connection;
                        // node items are matched by key.
                        if ((selectedNode.NavNode == null && item.NavNode == null && (selectedNode.Connection == item.Connection)) ||
                            (selectedNode.NavNode != null && item.NavNode != null && item.NavNode.Key.Equals(selectedNode.NavNode.Key)))
                        {
                            // Setting the selection here raises SelectedValueChanged and the
                            // outgoing key events.
                            SelectedItem = item;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user rather than thrown from the drop-down handler.
                RightToLeftAwareMessageBox.Show(ex.Message, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = cursor;
            }
        }
        /// <summary>
        /// Types of application for which this control can receive events.
        /// </summary>
        public string[] ApplicationTypes
        {
            get 
            {
                return m_applTypes; 
            }
        }

        /// <summary>
        /// The callback to be called when an event is received.
        /// </summary>
        /// <param name="application">The application type from which the event has been received.</param>
        /// <param name="hookCode">The ID of the event.</param>
        /// <param name="args">Arguments for the event.</param>
        /// <param name="returnCode">Value which can be set by the event handler to have the event fired again.</param>
        /// <returns>Specifies true if the event was consumed by this handler.</returns>
        public bool EventCallback( string application, int hookCode, object args, ref int returnCode )
        {
            // do not fire this controls event when responding to external event callbacks.
            m_fireEvent = false;
            try
            {
                if (application == RepositoryEvent.APPLICATION)
                {
                    if (hookCode == (int)RepositoryEvent.Identifier.RepositoryImported ||
                        hookCode == (int)RepositoryEvent.Identifier.RepositoryCreated)
                    {
                        // connections added or removed. These will affect our connection filter checks
                        // so refresh the control
                        RepositoryConnectionEvent connectionEvent = (RepositoryConnectionEvent)args;
                        // Only connection events for this control's own session cause a refresh.
                        if (connectionEvent.Session == Session)
                        {
                            Refresh();
                            return true;
                        }
                    }
                }
                else if (application == AUIEvent.APPLICATION)
                {
                    if (hookCode == (int)AUIEvent.Identifier.KeyActivated)
                    {
                        AUIEvent auiEvent = (AUIEvent)args;
                        if (auiEvent.Session != Session)
                        {
                            return false;
                        }
                        // A null hub accepts events from any hub; otherwise the event must share
                        // this control's hub.
                        if (m_eventHub != null && auiEvent.EventHub != m_eventHub)
                        {
                            return false;
                        }
                        // Ignores the control's own events so its selection does not come back to
                        // it.
                        if (auiEvent.Source == this)
                        {
                            return false;
                        }
                        if (auiEvent is KeyActivatedEvent)
                        {
                            KeyActivatedEvent keyEvent = (KeyActivatedEvent)auiEvent;
                            ECTypedKey key = keyEvent.TypedKey;
                            NavNode node = keyEvent.DisplayItem as NavNode;
                            if (node == null)
                            {
                                node = NavigationServiceFactory.GetService().GetNodeFromKey(auiEvent.RepositoryConnection, key);
                            }
                            if (node.IsFileBacked)
                            {
                                // do not respond to activation on a file backed node as this might be ourselves.
                            }
                            else
                            {
                                // Replaces the list with just the activated node; its ancestors
                                // appear on the next drop-down.
                                Items.Clear();
                                NavNodeComboItem item = new NavNodeComboItem(node, 0, ImageServiceImageList.GetImageIndex(auiEvent.RepositoryConnection, node.CollapsedImageID), auiEvent.RepositoryConnection);
                                Items.Add(item);
                                SelectedItem = item;
                            }
                        }
                        else
                        {
                            // Non-key activation selects the repository itself as a
                            // connection-only item with its repository image.
                            Items.Clear();
                            NavNodeComboItem item = new NavNodeComboItem(null, 0, ImageServiceImageList.GetImageIndex(auiEvent.RepositoryConnection, auiEvent.RepositoryConnection.RepositoryIdentifier.ImageMoniker), auiEvent.RepositoryConnection);
                            Items.Add(item);
                            SelectedItem = item;
                        }
                        return true;
                    }
                }
            }
            finally
            {
                // Reset in finally so an exception or early return does not leave the control
                // unable to fire events.
                m_fireEvent = true;
            }
            return false;
        }

        private void InitializeComponent()
        {
            this.SelectedValueChanged += new System.EventHandler( NavigationCombo_SelectedValueChanged );
        }

        private void NavigationCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            // False only while an external event is being applied, which stops the echo back to
            // other views.
            if (m_fireEvent)
            {
                NavNode node = SelectedNode;
                if (node != null)
                {
                    // let others know the selection has changed.
                    KeySelectedEvent keyEvent = new KeySelectedEvent(m_session, this, EventHub, SelectedNodeRepositoryConnection, node.Key, node);
                    keyEvent.Trigger(false);
                    KeyActivatedEvent actEvent = new KeyActivatedEvent(m_session, this, EventHub, SelectedNodeRepositoryConnection, node.Key, node);
                    actEvent.Trigger(false);
                }
            }
        }
    }

    /// <summary>
    /// An item represenating a narvigation node to be added to the navigation combo box.
    /// </summary>
    public class NavNodeComboItem
    {
        private NavNode m_navNode;
        private int m_depth;
        /// <summary>
        /// Transparent means no item colour, and the default ForeColor has no setter.
        /// </summary>
        private Color m_forecolor = Color.FromKnownColor(KnownColor.Transparent);
        private int m_imageIndex = -1;
        private RepositoryConnection m_connection;
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="node">The navigation node to be added to the combo box.</param>
        /// <param name="depth">Tree depth of the navigation node in the combo.</param>
        /// <param name="imageIndex">Integer index of the image to be drawn before the navigation node's name.</param>
        /// <param name="connection">Connection to the repository in which the navigation node resides.</param>
        public NavNodeComboItem(NavNode node, int depth, int imageIndex, RepositoryConnection connection)
        {
            m_navNode = node;
            m_depth = depth;
            m_imageIndex = imageIndex;
            m_connection = connection;
        }
        /// <summary>
        /// Foreground color of the combo item.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                return m_forecolor;
            }
        }
        /// <summary>
        /// The navigation node represented by the combo item.
        /// </summary>
        public NavNode NavNode
        {
            get
            {
                return m_navNode;
            }
        }
        /// <summary>
        /// Tree depth of the navigation node in the combo.
        /// </summary>
        public int Depth
        {
            get
            {
                return m_depth;
            }
        }
        /// <summary>
        /// Integer index of the image to be drawn before the navigation node's name.
        /// </summary>
        public int ImageIndex
        {
            get
            {
                return m_imageIndex;
            }
        }
        /// <summary>
        /// The connection to the repository in which the navigation node resides.
        /// </summary>
        public RepositoryConnection Connection
        {
            get
            {
                return m_connection;
            }
        }
        /// <summary>
        /// String representation of the combo item.
        /// </summary>
        /// <returns>String representation of the combo item.</returns>
        public override string ToString()
        {
            if (m_navNode != null)
            {
                return m_navNode.Label;
            }
            // Items with no node represent a connection, so their label is the connection's text.
            return m_connection.ToString();
        }
    }
}

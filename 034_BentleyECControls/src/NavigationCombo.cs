//---------------------------------------------------------------------------------------------------------------------

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing;

using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;

using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.Navigation;

using Bentley.UI.Controls.WinForms;

using Bentley.Exceptions;

using Array = System.Array;
using Uri = System.Uri;

namespace Bentley.EC.Controls
    {
    public partial class NavigationCombo : ComboBox, IEventHookHandler
        {
        #region -- Methods --

        #region - Methods: Implementation -

        //-----------------------------------------------------------------------------------------------------------------

        public NavigationCombo()
            : this ((Bentley.Collections.IExtendedParameters) null)
            {
            }
        //-----------------------------------------------------------------------------------------------------------------

        public NavigationCombo (IExtendedParameters extendedParameters)
            {
            // A null parameter set is replaced with a freshly created one, so the filter lookups
            // in SelectNode and every navigation service call receive a non-null parameter
            // collection.
            if (extendedParameters == null)
                extendedParameters = Bentley.Collections.ExtendedParameters.Create();

            this.m_extendedParameters = extendedParameters;

            InitializeComponent();
            // Icon indexes stored in each NavNodeComboItem come from
            // ImageServiceImageList.GetImageIndex and are drawn from this shared small image list
            // in OnDrawItem.
            this.m_imageList = ImageServiceImageList.SmallImageList;
            // Rows are one pixel taller than the icons; with 16-pixel icons, for example, each row
            // is 17 pixels high.
            ItemHeight = ImageServiceImageList.SmallImageList.ImageSize.Height + 1;
            // OwnerDrawFixed hands all painting to OnDrawItem, with every row using the ItemHeight
            // set above.
            DrawMode = DrawMode.OwnerDrawFixed;
            // DropDownList prevents typing, so the user can only pick from the items built in
            // OnDropDown or placed by SelectNode and EventCallback.
            DropDownStyle = ComboBoxStyle.DropDownList;
            MaxDropDownItems = 50;

            // Registration is what routes repository and selection events to EventCallback; it is
            // skipped in the designer.
            if (!this.DesignMode)
                EventHookManager.RegisterEventHook (this);
            }
        //-----------------------------------------------------------------------------------------------------------------

        protected override void Dispose (bool disposing)
            {
            if (disposing)
                {
                // Unregistering here pairs with the registration in the constructor, so the hook
                // manager stops calling back into a disposed control.
                EventHookManager.UnregisterEventHook (this);
                }

            base.Dispose (disposing);
            }

        //-----------------------------------------------------------------------------------------------------------------

        public ECSession Session
            {
            get
                {
                // The session is created lazily on first read; OnDropDown uses it to fetch root
                // nodes, and EventCallback compares incoming events against it.
                if (null == m_session)
                    m_session = SessionManager.CreateSession ();
                return m_session;
                }
            set
                {
                m_session = value;
                // Only a repaint happens here; the item list itself is rebuilt on the next
                // drop-down.
                Refresh ();
                }
            }

        //-----------------------------------------------------------------------------------------------------------------

        public IExtendedParameters ExtendedParameters
            {
            get
                {
                if (m_extendedParameters == null)
                    {
                    // This is a double-checked lock: the outer test avoids locking once the value
                    // exists, and the inner test stops two threads from both creating a
                    // collection.
                    lock (this)
                        {
                        if (m_extendedParameters == null)
                            m_extendedParameters = Bentley.Collections.ExtendedParameters.Create ();
                        }
                    }

                return m_extendedParameters;
                }
            }

        //-----------------------------------------------------------------------------------------------------------------

        public bool ShowRepositoryRootNodes
            {
            get
                {
                return m_showTopLevelNodes;
                }
            set
                {
                m_showTopLevelNodes = value;
                }
            }
        //-----------------------------------------------------------------------------------------------------------------

        public NavNode SelectedNode
            {
            get
                {
                // This returns null both when nothing is selected and when the selected item is a
                // connection-only entry whose node is null.
                NavNodeComboItem     nodeItem = SelectedItem as NavNodeComboItem;

                return null == nodeItem ? null : nodeItem.NavNode;
                }
            }
        //-----------------------------------------------------------------------------------------------------------------

        public RepositoryConnection SelectedNodeRepositoryConnection
            {
            get
                {
                NavNodeComboItem     nodeItem = SelectedItem as NavNodeComboItem;

                return null == nodeItem ? null : nodeItem.Connection;
                }
            }
        //-----------------------------------------------------------------------------------------------------------------

        public void SelectNode (RepositoryConnection connection, NavNode node)
            {
            // A missing connection is taken from the node itself, so callers may pass only a node.
            if (node != null && connection == null)
                connection = node.Connection;

            // Each of the three filters is optional and is read from the extended parameters. The
            // first one that rejects the plugin, the connection or the location makes the method
            // return silently, leaving the current items and selection unchanged.
            if (connection != null)
                {
                // Filters
                if (NamedValueAccessor<ProviderFilter, ProviderFilter>.IsContainedIn (ExtendedParameters))
                    {
                    ProviderFilter filter = NamedValueAccessor<ProviderFilter, ProviderFilter>.GetFrom (ExtendedParameters);
                    if (!filter.IsVisible(connection.RepositoryIdentifier.ECPluginID))
                        return;
                    }
                if (NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.IsContainedIn (ExtendedParameters))
                    {
                    RepositoryConnectionFilter filter = NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.GetFrom (ExtendedParameters);
                    if (!filter.IsVisible (connection))
                        return;
                    }
                if (NamedValueAccessor<RepositoryLocationFilter, RepositoryLocationFilter>.IsContainedIn (ExtendedParameters))
                    {
                    RepositoryLocationFilter filter = NamedValueAccessor<RepositoryLocationFilter, RepositoryLocationFilter>.GetFrom (ExtendedParameters);
                    if (!filter.IsVisible(connection.RepositoryIdentifier.Location))
                        return;
                    }
                }

            if (node != null)
                {
                // This is reached only when the node carries no connection of its own and none was
                // passed in.
                if (connection == null)
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

                NavNodeComboItem item = new NavNodeComboItem (node, 0, ImageServiceImageList.GetImageIndex (connection, node.CollapsedImageID), connection);

                // The item is appended at depth 0 rather than replacing the list, so earlier items
                // stay until the next drop-down clears and rebuilds it. A null node clears
                // everything instead.
                Items.Add (item);
                SelectedItem = item;
                }
            else
                {
                Items.Clear();
                }
            }
        //-----------------------------------------------------------------------------------------------------------------

        public object EventHub
            {
            get
                {
                // A null hub turns off hub matching in EventCallback. The default is a private
                // object that no other sender holds, so an owner must assign a shared object for
                // events from other controls to pass.
                return m_eventHub;
                }
            set
                {
                m_eventHub = value;
                }
            }
        //-----------------------------------------------------------------------------------------------------------------

        protected override void OnDrawItem (DrawItemEventArgs e)
            {
            e.DrawBackground ();
            // Background and focus are painted first so that the icon and text drawn below land on
            // top of them.
            e.DrawFocusRectangle ();

            // An index of -1 is the edit area with no item. Its text is shifted right by one icon
            // width so it lines up with rows that have icons.
            if (e.Index < 0) // Edit box
                {
                e.Graphics.DrawString (Text, e.Font, new SolidBrush (e.ForeColor), e.Bounds.Left + m_imageList.ImageSize.Width, e.Bounds.Top);
                }
            else if (Items[e.Index].GetType () == typeof (NavNodeComboItem))
                {
                NavNodeComboItem    item        = (NavNodeComboItem) Items [e.Index];
                // Transparent acts as the "no colour set" value. NavNodeComboItem starts with it
                // and offers no setter, so rows fall back to the system foreground colour.
                Color               foreColor   = item.ForeColor != Color.FromKnownColor (KnownColor.Transparent) ? item.ForeColor : e.ForeColor;

                Font                normalFont  = e.Font;

                if (item.ImageIndex != -1)
                    {
                    Int32 depth = 0;

                    // Indentation applies only inside the open list; in the closed edit area the
                    // item is drawn flush left. Depth values from PopulateItems are 0, 4, 8 and so
                    // on, so depth 8 indents by 32 pixels.
                    if (0 == (DrawItemState.ComboBoxEdit & e.State))
                        depth = item.Depth * 4;

                    m_imageList.Draw (e.Graphics, depth + e.Bounds.Left, e.Bounds.Top, item.ImageIndex);
                    // The text starts after the icon and is centred vertically; for example, a
                    // 17-pixel row with a 13-pixel font starts the text 2 pixels down.
                    e.Graphics.DrawString (item.ToString(), normalFont, new SolidBrush (foreColor), depth + e.Bounds.Left + m_imageList.ImageSize.Width, e.Bounds.Top + (e.Bounds.Height - normalFont.Height) / 2);
                    }
                else
                    {
                    // Without an icon, the text still starts one icon width in, so it aligns with
                    // iconed rows. Here the indent is applied in the edit area too.
                    e.Graphics.DrawString (item.ToString(), normalFont, new SolidBrush (foreColor), item.Depth * 4 + e.Bounds.Left + m_imageList.ImageSize.Width, e.Bounds.Top + (e.Bounds.Height - normalFont.Height) / 2);
                    }
                }
            else
                {
                // Items that are not NavNodeComboItem are drawn with their ToString text,
                // unindented.
                e.Graphics.DrawString (this.Items[e.Index].ToString(), e.Font, new SolidBrush (e.ForeColor), e.Bounds.Left + m_imageList.ImageSize.Width, e.Bounds.Top + (e.Bounds.Height - e.Font.Height) / 2);
                }

            base.OnDrawItem (e);
            }
        //-----------------------------------------------------------------------------------------------------------------

        private void AddToStack (RepositoryConnection connection, NavNode node, Stack stack)
            {
            // The node is pushed before its ancestors, so the topmost ancestor ends on top of the
            // stack. For a selected C under B under root A, the pushes are C, B, A, and the first
            // pop yields A.
            stack.Push (node);

            // The recursion stops at the first node for which the navigation service returns no
            // parent; its depth equals the length of the path.
            NavNode parent = NavigationServiceFactory.GetService().GetParent (connection, node, ExtendedParameters);

            if (null != parent)
                AddToStack (connection, parent, stack);
            }
        //-----------------------------------------------------------------------------------------------------------------

        private RepositoryConnection GetConnection (RepositoryConnection connection, NavNode node)
            {
            // A node's own connection wins over the one inherited from its parent, so children
            // served by a different repository keep their proper connection.
            if (node == null)
                return connection;

            RepositoryConnection nodeConnection = connection;

            if (node.Connection != null)
                nodeConnection = node.Connection;

            return nodeConnection;
            }
        //-----------------------------------------------------------------------------------------------------------------

        private void PopulateItems (RepositoryConnection connection, IEnumerable<NavNode> navNodes, Stack stack, Int32 depth, ArrayList items, Boolean showAllAtDepth)
            {
            NavNode selectedNode = null;

            // Each call consumes one level of the selected path. The popped node is the ancestor
            // expected among the nodes at this depth.
            if (stack.Count > 0)
                selectedNode = stack.Pop () as NavNode;

            foreach (NavNode childNode in navNodes)
                {
                RepositoryConnection    childConnection = GetConnection (connection, childNode);
                NavNodeComboItem        navItem         = new NavNodeComboItem (childNode, depth, ImageServiceImageList.GetImageIndex (childConnection, childNode.CollapsedImageID), childConnection);

                // In show-all mode every sibling is listed; otherwise only the node that lies on
                // the selected path is added.
                if (showAllAtDepth)
                    items.Add (navItem);

                // Siblings come from a fresh service call, separate from the nodes on the stack,
                // so they are matched by Key rather than by reference.
                if (null != selectedNode && childNode.Key.Equals (selectedNode.Key))
                    {
                    if (!showAllAtDepth)
                        items.Add (navItem);

                    // The method recurses only while deeper path levels remain. Children of the
                    // matched top-level node are all listed, but deeper levels show only the path.
                    // For A > B > C, that gives every root at depth 0, every child of A at depth 4
                    // and only C at depth 8.
                    if (stack.Count > 0)
                        {
                        Boolean showAllOneDeeper = false;

                        if (0 == depth)                   // If we are at the top-level
                            showAllOneDeeper = true;

                        // The using block disposes the child container only after the recursive
                        // call has finished enumerating its elements.
                        using (PageableContainer<NavNode> childNodes = NavigationServiceFactory.GetService().GetChildren (childConnection, childNode, -1, m_extendedParameters))
                            PopulateItems (childConnection, childNodes.ElementsInAllPages, stack, depth + 4, items, showAllOneDeeper);
                        }
                    }
                }
            }
        //-----------------------------------------------------------------------------------------------------------------

        protected override void OnDropDown (EventArgs e)
            {
            // The cursor is saved so that the finally block restores it even when building the
            // list fails.
            Cursor previousCursor = Cursor.Current;

            try
                {
                Cursor.Current = Cursors.WaitCursor;

                NavNodeComboItem    navItem = SelectedItem as NavNodeComboItem;
                Stack               stack   = new Stack ();

                // A connection-only selection, or no selection at all, leaves the stack empty, so
                // only the root nodes are listed.
                if (null != navItem && null != navItem.NavNode)
                    AddToStack (navItem.Connection, navItem.NavNode, stack);

                ArrayList items = new ArrayList ();

                // We need to show root nodes (hueristic)
                // Non-EC where topmost node = folder at drive root is frustration
                using (PageableContainer<NavNode> navNodes = NavigationServiceFactory.GetService().GetRootNodes (Session, -1, ExtendedParameters))
                    PopulateItems (null, navNodes.ElementsInAllPages, stack, /*depth*/ 0, items, /*showAllAtDepth*/ true);

                // The old items are cleared only after the new list has been fully built, so an
                // exception thrown while building keeps the previous items.
                Items.Clear ();
                foreach (NavNodeComboItem item in items)
                    {
                    Items.Add (item);

                    // Connection-only entries are matched to the previous selection by connection
                    // reference, and node entries by Key. Because Items.Clear resets the
                    // selection, no match leaves the combo with nothing selected.
                    if (null != navItem &&
                         ((null == navItem.NavNode && null == item.NavNode && navItem.Connection == item.Connection) ||
                          (null != navItem.NavNode && null != item.NavNode && item.NavNode.Key.Equals (navItem.NavNode.Key))))
                        SelectedItem = item;
                    }
                }
            catch (Exception e1)
                {
                // Navigation failures are shown to the user rather than propagated, and the
                // drop-down still opens with whatever items are present.
                RightToLeftAwareMessageBox.Show (e1.Message, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            finally
                {
                Cursor.Current = previousCursor;
                }
            }
        #endregion

        #region - Methods: Event Handling -

        //-----------------------------------------------------------------------------------------------------------------

        public string[] ApplicationTypes
            {
            get
                {
                // These two application names correspond to the two branches tested in
                // EventCallback.
                return m_applTypes;
                }
            }
        //-----------------------------------------------------------------------------------------------------------------

        public bool EventCallback (string application, int hookCode, object args, ref int returnCode)
            {
            // Turning off m_fireEvent keeps the selection changes made here from being rebroadcast
            // as new events. The finally block turns it back on for every return path and for
            // exceptions.
            m_fireEvent = false;
            try
                {
                if (application == RepositoryEvent.APPLICATION)
                    {
                    // For repository events with hook code 2 or 4, the control only repaints, and
                    // only when the event's session is this control's session.
                    if (hookCode == 2 || hookCode == 4)
                        {
                        RepositoryConnectionEvent rcEvent = (RepositoryConnectionEvent) args;
    
                        if (((RepositoryEvent) rcEvent).Session == this.Session)
                            {
                            Refresh ();
                            return true;
                            }
                        }
                    }
                else if (application == AUIEvent.APPLICATION && hookCode == 2)
                    {
                    AUIEvent aEvent = (AUIEvent) args;
                    // AUI events are ignored when they come from another session, from another hub
                    // (when a hub is set), or from this control itself; each of these cases
                    // returns false.
                    if (aEvent.Session != this.Session)
                        return false;
                    if (null != m_eventHub && aEvent.EventHub != m_eventHub)
                        return false;
                    if (aEvent.Source == this)
                        return false;

                    // For a multi-selection, only the first selected display item is used. It must
                    // be a NavNode that is not file-backed; otherwise the list is left as it is.
                    if (aEvent is KeyMultiSelectedEvent)
                        {
                        KeyMultiSelectedEvent   kmsEvent    = args as KeyMultiSelectedEvent;
                        NavNode                 node        = AUISelectionControlAdapter.GetFirstSelectedDisplayItem (kmsEvent.SelectionControl) as NavNode;
    
                        if (null != node && !node.IsFileBacked)
                            {
                            // The list is replaced by the single selected node at depth 0. Its
                            // ancestors are filled in later by OnDropDown.
                            Items.Clear ();
                            NavNodeComboItem nodeItem = new NavNodeComboItem (node, 0, ImageServiceImageList.GetImageIndex (aEvent.RepositoryConnection, node.CollapsedImageID), aEvent.RepositoryConnection);
                            Items.Add (nodeItem);
                            SelectedItem = nodeItem;
                            }
                        }
                    else
                        {
                        // Since we do not actually want to expand the tree when repository connection is
                        // selected, we need to add a node for the connection
                        Items.Clear ();
                        // The item has no node, so ToString shows the connection's text, and the
                        // icon comes from the repository identifier's image moniker.
                        NavNodeComboItem nodeItem = new NavNodeComboItem (null, 0, 
                            ImageServiceImageList.GetImageIndex (aEvent.RepositoryConnection, aEvent.RepositoryConnection.RepositoryIdentifier.ImageMoniker), 
                            aEvent.RepositoryConnection);
                        Items.Add (nodeItem);
                        SelectedItem = nodeItem;
                        }

                    // Every AUI event with hook code 2 that passes the filters reports handled,
                    // even when the list was left unchanged.
                    return true;
                    }
                }
            finally
                {
                m_fireEvent = true;
                }

            return false;
            }
        //-----------------------------------------------------------------------------------------------------------------

        private void NavigationCombo_SelectedValueChanged (object sender, EventArgs e)
            {
            // This check blocks the echo that would otherwise occur when EventCallback changes the
            // selection in response to another control.
            if (m_fireEvent)
                {
                NavNode selectedNode = this.SelectedNode;

                if (null != selectedNode)
                    {
                    // Two events are raised in order: a single-key selection, then a
                    // multi-selection wrapping the same node for listeners that expect a selection
                    // control.
                    KeySelectedEvent kEvent = new KeySelectedEvent (m_session, this, EventHub, SelectedNodeRepositoryConnection, selectedNode.Key, selectedNode);
                    kEvent.Trigger (false);

                    KeyMultiSelectedEvent kmsEvent = new KeyMultiSelectedEvent (m_session, this, EventHub, 
                        SelectedNodeRepositoryConnection, new AUISelectionControlAdapter(new AUIDisplayItem[] { selectedNode }));
                    kmsEvent.Trigger (false);
                    }
                }
            }

        #endregion
        #endregion

        #region -- Attributes --

        /// <summary>
        /// This list is used both for measuring rows and for drawing icons; it is set once in the
        /// constructor.
        /// </summary>
        private ImageList           m_imageList;
        private ECSession           m_session;
        private IExtendedParameters m_extendedParameters = null;
        private Object              m_eventHub = new Object ();
        /// <summary>
        /// Cleared only while EventCallback runs, to suppress outgoing selection events.
        /// </summary>
        private Boolean             m_fireEvent = true;
        private Boolean             m_showTopLevelNodes = true;

        /// <summary>
        /// These names are the values returned by ApplicationTypes.
        /// </summary>
        private String[]            m_applTypes = new String[] { RepositoryEvent.APPLICATION, AUIEvent.APPLICATION };

        #endregion
    }
    //-----------------------------------------------------------------------------------------------------------------

    public class NavNodeComboItem
        {
        #region -- Methods --
        /// <summary>
        /// A null node makes this a connection-only entry that displays the connection. Depth is
        /// multiplied by 4 pixels when drawn, and -1 as the image index means no icon.
        /// </summary>
        public NavNodeComboItem (NavNode node, int depth, int imageIndex, RepositoryConnection connection)
            {
            this.m_navNode      = node;
            this.m_depth        = depth;
            this.m_imageIndex   = imageIndex;
            this.m_connection   = connection;
            }

        /// <summary>
        /// This always returns the Transparent default, since nothing in the class assigns the
        /// field; OnDrawItem then substitutes the system colour.
        /// </summary>
        public Color ForeColor
            {
            get
                {
                return this.m_forecolor;
                }
            }
        //-----------------------------------------------------------------------------------------------------------------

        public NavNode NavNode
            {
            get
                {
                return this.m_navNode;
                }
            }
        //-----------------------------------------------------------------------------------------------------------------

        public int Depth
            {
            get
                {
                return this.m_depth;
                }
            }
        //-----------------------------------------------------------------------------------------------------------------

        public int ImageIndex
            {
            get
                {
                return this.m_imageIndex;
                }
            }
        //-----------------------------------------------------------------------------------------------------------------

        public RepositoryConnection Connection
            {
            get
                {
                return this.m_connection;
                }
            }
        //-----------------------------------------------------------------------------------------------------------------

        public override string ToString()
            {
            // A node's label takes precedence; the connection text is used only for
            // connection-only entries.
            if (null != m_navNode)
                return m_navNode.Label;

            return m_connection.ToString();
            }

        #endregion

        #region -- Attributes --

        private NavNode                 m_navNode;
        private int                     m_depth;
        private RepositoryConnection    m_connection;

        private Color                   m_forecolor = Color.FromKnownColor (KnownColor.Transparent);
        /// <summary>
        /// -1 tells OnDrawItem to skip the icon while still reserving its width.
        /// </summary>
        private Int32                   m_imageIndex = -1;

        #endregion
        }
    }

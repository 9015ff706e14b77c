/*
 * Binds the XML of the editor's current selection to a tree of Windows Forms controls, where a
 * control's string Tag is an XPath evaluated against the bound node. Init stores the
 * configuration, reads the auto-create and auto-delete flags and subscribes to editor, undo and
 * document events. View picks the bound node (optionally narrowed by the subnode-search XPath),
 * and BindControl walks the control tree through DoBind, caching each control's node in
 * m_nodeCache and attaching change listeners. Edits are only recorded in m_changed until
 * ForceUndoableApply writes them back through ApplySingle in one undo group. XML changes under the
 * shown node trigger a rebind through ForceRefresh, but only while no edits are pending and no
 * apply is running.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

namespace Bentley.Axe
{
    /// <summary>
    /// This viewer type mixes xml data with windows forms.
    /// In addition to the attributes for all extensions, this viewer type uses the following attributes:<br/>
    /// <table>
    ///		<tr>
    ///			<td><b>attribute</b></td>
    ///			<td><b>possible values</b></td>
    ///			<td><b>default</b></td>
    ///			<td><b>semantics</b></td>
    ///		</tr>
    ///		<tr>
    ///			<td><me>auto-create-nodes</me></td>
    ///			<td><me>true | false</me></td>
    ///			<td><me>false</me></td>
    ///			<td>When setting a value of some XML node, if the node doesn't exist then it will be created.</td>
    ///		</tr>
    ///		<tr>
    ///			<td><me>auto-delete-only-attributes</me></td>
    ///			<td><me>true | false</me></td>
    ///			<td><me>false</me></td>
    ///			<td>When setting a value of some XML node to empty string, only attribute nodes will be automatically removed.</td>
    ///		</tr>
    ///		<tr>
    ///			<td><me>subnode-search</me></td>
    ///			<td><me>valid subnode search XPath</me></td>
    ///			<td></td>
    ///			<td>Allows for limiting the current node context for evaluating the XPathExpressions against the underlying XML</td>
    ///		</tr>
    /// </table>
    /// </summary>
    [ConfigurationTemplate("<Extension view-mask=' ' view-name=' ' /> ")]
    [BriefDescription("A basic node viewer that binds xml data to controls using XPath expressions.")]
    public class XPathFormViewer : UserControl, INodeViewer, IExtension
    {
        #region Fields

        /// <summary>
        /// The configuration attribute enabling automatic node creation.
        /// </summary>
        public const string AUTO_CREATE_NODES_ATTR = "auto-create-nodes";
        /// <summary>
        /// The configuration attribute restricting automatic deletion to attributes.
        /// </summary>
        public const string AUTO_DELETE_ATTRIBUTES_ATTR = "auto-delete-only-attributes";
        /// <summary>
        /// The configuration attribute holding the subnode search XPath.
        /// </summary>
        public const string SUBNODE_SEARCH_ATTR = "subnode-search";

        private Container components;
        /// <summary>
        /// Set once InitializeComponent has run, so that Initialize is a no-op on every later call.
        /// </summary>
        private bool m_initialized;
        /// <summary>
        /// The extension's configuration element. Init must set it before View is called, because
        /// SubnodeSearch and the two Set...Property helpers dereference it.
        /// </summary>
        private XmlElement m_configurationData;
        private IEditor m_editor;
        /// <summary>
        /// The selection node that the controls currently reflect. View compares it by reference to
        /// skip rebinding, and callers set it to null to force a full rebind.
        /// </summary>
        private XmlNode m_originalNode;
        /// <summary>
        /// The node that control XPaths are evaluated against: either OriginalNode or the match of
        /// the subnode-search XPath. ApplySingle also uses it as the parent context when
        /// auto-creating missing nodes.
        /// </summary>
        private XmlNode m_boundNode;
        /// <summary>
        /// A cache of nodes bound to controls.
        /// </summary>
        protected Hashtable m_nodeCache;
        /// <summary>
        /// Controls, or other event sources, with edits not yet written to XML. Each key maps to
        /// itself, so the table acts as a set.
        /// </summary>
        private Hashtable m_changed;
        /// <summary>
        /// False unless the configuration has the auto-delete-only-attributes attribute.
        /// </summary>
        private bool m_autoDeleteAttributesOnly;
        /// <summary>
        /// False unless the configuration has the auto-create-nodes attribute.
        /// </summary>
        private bool m_autoCreateNodes;
        /// <summary>
        /// Greater than zero while ApplyAllChanges is writing. CanRefresh reads it so that the XML
        /// notifications caused by the viewer's own writes do not rebind the controls in mid-apply.
        /// </summary>
        private int m_applying;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public XPathFormViewer() :
            this( false )
        {
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="init">
        /// This parameter is used to initialize all controls in the viewer and signal to the viewer that initialization them is not required.
        /// Inheritants must be sure to not call initialization multiple times.
        /// </param>
        public XPathFormViewer( bool init )
            : base()
        {
            // With false, nothing calls InitializeComponent until Initialize is called, for
            // example from a derived constructor once its own setup is done.
            if ( init )
                Initialize();
        }

        #endregion Constructors

        #region Initialization
        /// <summary>
        /// A signal as to if the viewer has been initialized.
        /// </summary>
        protected bool Initialized { get { return m_initialized; } set { m_initialized = value; } }
        /// <summary>
        /// Performs viewer initialization.
        /// </summary>
        protected virtual void Initialize()
        {
            // Because of this guard, calling Initialize from both a base and a derived constructor
            // runs InitializeComponent only once.
            if ( !Initialized )
            {
                // The flag is set only after InitializeComponent returns, so if a resource lookup
                // throws, a later call tries again.
                InitializeComponent();
                Initialized = true;
            }
        }

        /// <summary>
        /// Auto-generated disposal code.
        /// </summary>
        /// <param name="disposing">flag indicating if the disposal is in progress or not</param>
        protected override void Dispose( bool disposing )
        {
            // components is disposed only on an explicit Dispose, not during finalization, before
            // the base control releases its handle.
            if ( disposing && ( components != null ) )
                components.Dispose();
            base.Dispose( disposing );
        }

        /// <summary>
        /// Reads each layout and accessibility property from the resources embedded for this type
        /// under a "$this." key. Only Name is hard-coded.
        /// </summary>
        private void InitializeComponent()
        {
            ResourceManager resources = new ResourceManager( typeof( XPathFormViewer ) );
            this.AccessibleDescription = resources.GetString( "$this.AccessibleDescription" );
            this.AccessibleName = resources.GetString( "$this.AccessibleName" );
            this.AutoScroll = (bool)resources.GetObject( "$this.AutoScroll" );
            this.AutoScrollMargin = (Size)resources.GetObject( "$this.AutoScrollMargin" );
            this.AutoScrollMinSize = (Size)resources.GetObject( "$this.AutoScrollMinSize" );
            this.BackgroundImage = (Image)resources.GetObject( "$this.BackgroundImage" );
            this.Enabled = (bool)resources.GetObject( "$this.Enabled" );
            this.Font = (Font)resources.GetObject( "$this.Font" );
            this.ImeMode = (ImeMode)resources.GetObject( "$this.ImeMode" );
            this.Location = (Point)resources.GetObject( "$this.Location" );
            this.Name = "XPathFormViewer";
            this.RightToLeft = (RightToLeft)resources.GetObject( "$this.RightToLeft" );
            this.Size = (Size)resources.GetObject( "$this.Size" );
        }
        #endregion Initialization

        #region public Members

        /// <summary>
        /// The extension's XML configuration element definition.
        /// </summary>
        protected XmlElement ConfigurationData { get { return m_configurationData; } set { m_configurationData = value; } }
        /// <summary>
        /// The editor being used by the application.
        /// </summary>
        protected IEditor Editor { get { return m_editor; } set { m_editor = value; } }
        /// <summary>
        /// The currently selected node
        /// </summary>
        protected XmlNode OriginalNode { get { return m_originalNode; } set { m_originalNode = value; } }
        /// <summary>
        /// The currently bound sub-node
        /// </summary>
        protected XmlNode BoundNode { get { return m_boundNode; } set { m_boundNode = value; } }
        /// <summary>
        /// A cache of nodes bound to controls.
        /// </summary>
        protected Hashtable BoundNodes { get { return m_nodeCache; } set { m_nodeCache = value; } }
        /// <summary>
        /// A collection of the controls changed in the interface that have not been applied yet.
        /// </summary>
        protected Hashtable ChangedControls { get { return m_changed; } set { m_changed = value; } }

        #region Auto-Delete property
        /// <summary>
        /// A convenience for setting a property that is user controlled.
        /// </summary>
        private void SetAutoDeleteAttributesOnlyProperty()
        {
            // The value is changed only when the attribute is present, so a value a derived class
            // set before Init survives a configuration that omits it.
            if ( m_configurationData.Attributes[AUTO_DELETE_ATTRIBUTES_ATTR] != null )
                AutoDeleteAttributeOnly = Utility.GetBoolAttribute( m_configurationData, AUTO_DELETE_ATTRIBUTES_ATTR, false );
        }

        /// <summary>
        /// A flag to indicate that auto-deletion only should happen to attributes
        /// </summary>
        protected bool AutoDeleteAttributeOnly { get { return m_autoDeleteAttributesOnly; } set { m_autoDeleteAttributesOnly = value; } }
        #endregion

        #region Auto-Create property
        /// <summary>
        /// A convenience for setting a property that is user controlled.
        /// </summary>
        private void SetAutoCreateNodesProperty()
        {
            // Same rule as the auto-delete flag: an absent attribute leaves the current value
            // untouched.
            if ( m_configurationData.Attributes[AUTO_CREATE_NODES_ATTR] != null )
                AutoCreateNodes = Utility.GetBoolAttribute( m_configurationData, AUTO_CREATE_NODES_ATTR, false );
        }

        /// <summary>
        /// When enabled auto creation of nodes is allowed.
        /// </summary>
        protected bool AutoCreateNodes { get { return m_autoCreateNodes; } set { m_autoCreateNodes = value; } }
        #endregion

        #region Subnode property
        /// <summary>
        /// Allows subnode searches.
        /// </summary>
        protected string SubnodeSearch { get { return m_configurationData.GetAttribute( SUBNODE_SEARCH_ATTR ); } }
        #endregion
        #endregion

        #region public methods

        /// <summary>
        /// Called by the container to add any selection rendered handlers
        /// </summary>
        protected virtual void AddSelectionRenderedHandler()
        {
            // Virtual so a derived viewer can skip or replace the subscription. The handler
            // re-views the selection after rendering, so values changed by triggers show up.
            m_editor.SelectionRendered += new SelectionRenderedHandler( HandleSelectionRendered );
        }
        /// <summary>
        /// Sets the editor, saves the configuration data, etc
        /// </summary>
        /// <param name="editor">the owning editor</param>
        /// <param name="configurationData">the configuration data</param>
        public virtual void Init( IEditor editor, XmlElement configurationData )
        {
            // Stored first because SetAutoCreateNodesProperty and
            // SetAutoDeleteAttributesOnlyProperty below read it.
            m_configurationData = configurationData;

            m_editor = editor;
            // Clearing the node guarantees that the next View call binds instead of taking the
            // same-node shortcut.
            m_originalNode = null;
            // The cache must exist before any View or BindControl call. Without Init, those calls
            // would dereference null.
            m_nodeCache = new Hashtable();
            // Lets pending edits be written back before the editor moves to another selection.
            m_editor.BeforeSelect += new BeforeSelectHandler( HandleSelecting );
            // Documents added to or removed from the editor get the XML change listener attached
            // or detached, so external edits under the shown node trigger a refresh.
            m_editor.AfterAdd += new AfterAddHandler( HandleAfterAdd );
            m_editor.AfterRemove += new AfterRemoveHandler( HandleAfterRemove );
            // Undo and redo both end in HandleUndone, which reloads the controls from the restored
            // XML.
            if ( m_editor.UndoManager != null )
            {
                m_editor.UndoManager.Undone += new EventHandler( HandleUndone );
                m_editor.UndoManager.Redone += new EventHandler( HandleUndone );
            }

            SetAutoCreateNodesProperty();
            SetAutoDeleteAttributesOnlyProperty();
            // Created here, so HandleSelecting, HandleSelectionRendered and CanRefresh, which read
            // its Count, assume Init has already run.
            m_changed = new Hashtable();
            AddSelectionRenderedHandler();
        }
        /// <summary>
        /// Provides the viewer control.
        /// </summary>
        /// <param name="navNode">the selection context</param>
        /// <returns>the viewer's user control display</returns>
        public virtual Control View( ISelection navNode )
        {
            // Reference equality, not XML equality: re-viewing the same node returns the existing
            // display untouched, so unapplied edits in the controls survive.
            if ( (object)navNode.XmlNode == (object)m_originalNode )
            {
                return this;
            }

            try
            {
                m_originalNode = navNode.XmlNode;
                m_boundNode = m_originalNode;
                // XmlElement.GetAttribute returns an empty string for a missing attribute, so no
                // subnode search is done when the attribute is absent.
                string boundNodeSearch = SubnodeSearch;
                if ( boundNodeSearch.Length > 0 )
                {
                    // The search runs relative to the selected node with the editor's namespace
                    // manager. When nothing matches, the controls stay bound to the selected node
                    // itself.
                    XmlNode newBoundNode = m_originalNode.SelectSingleNode( boundNodeSearch, m_editor.NamespaceManager );
                    if ( newBoundNode != null )
                        m_boundNode = newBoundNode;
                }
                // Starting at this viewer makes BindControl clear the whole cache and detach old
                // listeners before binding every descendant.
                BindControl( this, m_boundNode );
                // Reverts every control still marked as changed to its XML value and empties the
                // change set, so edits not applied before the rebind are discarded.
                ResetAppearances();
                return this;
            }
            catch ( Exception e )
            {
                // The failure is wrapped and reported to the editor rather than thrown, and the
                // caller receives null instead of the viewer.
                m_editor.ReportException( new Exception( "Viewer Failed", e ) );
                return null;
            }
        }
        /// <summary>
        /// Perform an apply even if undo is on
        /// </summary>
        /// <param name="selection">the selection context</param>
        protected void ForceUndoableApply( ISelection selection )
        {
            // Names the undo group after the selection, e.g. a selection whose Text is "Book"
            // gives "Changes to Book".
            ForceUndoableApply( "Changes to " + selection.Text );
        }
        /// <summary>
        /// Perform an apply even if undo is on
        /// </summary>
        /// <param name="undoText">the text of the undo group</param>
        protected void ForceUndoableApply( string undoText )
        {
            // While undo is suspended, it is resumed just for the nested call, which now takes the
            // normal path and records one undo group, and then suspended again. The return keeps
            // the changes from being applied a second time.
            if ( m_editor.UndoManager != null && m_editor.UndoManager.Suspended )
            {
                m_editor.UndoManager.Resume();
                ForceUndoableApply( undoText );
                m_editor.UndoManager.Suspend();
                return;
            }
            // With no node shown there is nothing to write back, and no empty undo group is
            // opened.
            if ( m_originalNode == null )
                return;
            // Every control write in ApplyAllChanges becomes one undoable step under undoText.
            if ( m_editor.UndoManager != null )
                m_editor.UndoManager.StartGroup( undoText );
            try
            {
                // Failures are reported, not rethrown. The finally block always closes the group,
                // so an error cannot leave an undo group open.
                ApplyAllChanges();
            }
            catch ( Exception e )
            {
                m_editor.ReportException( new Exception( "Apply Failed", e ) );
            }
            finally
            {
                if ( m_editor.UndoManager != null )
                    m_editor.UndoManager.EndGroup();
            }
        }
        #endregion public methods

        #region handlers
        /// <summary>
        /// Reapplies the data in the viewer.
        /// This is important because triggers may fire after the changes are first rendered.
        /// </summary>
        /// <param name="editor">the owning editor</param>
        protected virtual void HandleSelectionRendered( IEditor editor )
        {
            // Rebinding is skipped when the selection has moved elsewhere or edits are pending,
            // since reloading would overwrite the user's unapplied values.
            if ( editor.Selection == null || (object)m_originalNode != (object)editor.Selection.XmlNode || m_changed.Count != 0 )
                return;
            // Clearing the node defeats View's same-node shortcut, so the controls are reloaded
            // from the current XML.
            m_originalNode = null;
            View( editor.Selection );
        }
        /// <summary>
        /// Automatically applies changes before a new selection context is determined.
        /// </summary>
        /// <param name="editor">the owning editor</param>
        /// <param name="candidate">the selection candidate</param>
        /// <param name="cancel">a cancellation flag</param>
        protected virtual void HandleSelecting( IEditor editor, ref ISelection candidate, ref bool cancel )
        {
            // Writes pending edits only while the current selection is still the node this viewer
            // shows. The candidate and cancel arguments are never changed, so the selection change
            // always goes ahead.
            if ( 0 < m_changed.Count && editor.Selection != null && (object)m_originalNode == (object)editor.Selection.XmlNode )
                ForceUndoableApply( editor.Selection );
        }

        /// <summary>
        /// Populates the tags of a ListView control from an XMLNode context.
        /// </summary>
        /// <param name="control">a ListView</param>
        /// <param name="xmlNode">the context node</param>
        protected virtual void AddListViewControl( ListView control, XmlNode xmlNode )
        {
            // Any exception ends population silently, leaving whatever rows were added so far.
            try
            {
                // Cleared first so that a rebind replaces the rows instead of appending to them.
                control.Items.Clear();
                // The Tag holds XPaths separated by '§'. The first selects one row per match, the
                // second selects the node bound to the item itself, and each later one selects a
                // sub-item node. All paths after the first are relative to the row node. For
                // example, "entry§@name§@size" gives one row per entry child, with the item bound
                // to @name and one column bound to @size.
                string[] xpaths = ( (string)control.Tag ).Split( new char[] { '§' } );
                if ( xpaths == null || xpaths.Length == 0 )
                    return;
                // Rows are selected relative to the node passed in by DoBind, using the editor's
                // namespace manager.
                XmlNodeList subNodes = xmlNode.SelectNodes( xpaths[0], m_editor.NamespaceManager );
                if ( subNodes != null )
                {
                    foreach ( XmlNode tempNode in subNodes )
                    {
                        if ( tempNode != null )
                        {
                            ListViewItem item = new ListViewItem();
                            // With only one XPath, the row node itself is bound to the item (the
                            // else branch).
                            if ( xpaths.Length > 1 )
                            {
                                item.SubItems.Clear();
                                // Replaced below by the second XPath's match, which may be null if
                                // the row has no such node.
                                XmlNode tempbinding = tempNode;
                                try
                                {
                                    // If selecting, rendering or caching throws, continue skips
                                    // the row entirely, so it is never added to the list.
                                    tempbinding = tempNode.SelectSingleNode( xpaths[1], m_editor.NamespaceManager );
                                    ListViewItemSelection lvs = new ListViewItemSelection( item, tempbinding );
                                    m_editor.ApplyRenderers( lvs );
                                    item.Tag = lvs;
                                    // The item's selection is cached under the item so that
                                    // ResetListViewItemAppearance and ApplyListViewItemChanges can
                                    // find it later.
                                    m_nodeCache.Add( item, lvs );
                                }
                                catch ( System.Exception )
                                {
                                    continue;
                                }
                                // Starts at index 2, because indexes 0 and 1 hold the row and item
                                // XPaths.
                                for ( int i = 2; i < xpaths.Length; i++ )
                                {
                                    try
                                    {
                                        // Relative to the row node, not to the item's bound node.
                                        XmlNode subnode = tempNode.SelectSingleNode( xpaths[i], m_editor.NamespaceManager );
                                        ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem( item, "" );
                                        ListViewSubItemSelection lvitem = new ListViewSubItemSelection( subItem, subnode );
                                        m_editor.ApplyRenderers( lvitem );
                                        if ( subItem != null )
                                        {
                                            item.SubItems.Add( subItem );
                                            m_nodeCache.Add( subItem, lvitem );
                                        }
                                        else
                                        {
                                            item.SubItems.Add( string.Empty );
                                        }
                                    }
                                    catch ( System.Exception )
                                    {
                                        // When binding a column throws, the column falls back to
                                        // plain text read through the XPath. It is then not
                                        // cached, and applies never write it back.
                                        string text = Utility.StringFromXPath( tempNode, xpaths[i], m_editor );
                                        item.SubItems.Add( text );
                                    }
                                }
                            }
                            else
                            {
                                ListViewItemSelection lvs = new ListViewItemSelection( item, tempNode );
                                m_editor.ApplyRenderers( lvs );
                                item.Tag = lvs;
                                m_nodeCache.Add( item, lvs );
                            }
                            // Only rows that reached this point are shown. A row skipped by the
                            // continue above never appears.
                            control.Items.Add( item );
                        }
                    }
                }
            }
            catch ( System.Exception )
            {
            }
        }
        /// <summary>
        /// Mirrors an XML node as a TreeNode and recurses into its attributes and then its child
        /// nodes, so attributes are listed before children. A node whose renderers return false, or
        /// throw, is left out together with its whole subtree.
        /// </summary>
        private void ConstructTreeNodes( TreeNodeCollection nodeCollection, XmlNode childXmlNode )
        {
            if ( nodeCollection == null ) return;

            TreeNode tempTN = new TreeNode();
            TreeNodeSelection tns = new TreeNodeSelection( tempTN, childXmlNode );
            try
            {
                // The TreeNode is added only when the renderers accept the selection. Its Tag
                // holds the selection, which is used by the tree selection handler and by the
                // reset and apply walks.
                if ( m_editor.ApplyRenderers( tns ) )
                {
                    nodeCollection.Add( tempTN );
                    tempTN.Tag = tns;
                }
                else
                {
                    return;
                }
            }
            catch ( System.Exception )
            {
                return;
            }

            // Attributes is null for non-element nodes such as text, so those nodes only recurse
            // into children.
            if ( childXmlNode.Attributes != null )
            {
                foreach ( XmlAttribute xmlNodeAttr in childXmlNode.Attributes )
                {
                    ConstructTreeNodes( tempTN.Nodes, xmlNodeAttr );
                }
            }
            if ( childXmlNode.ChildNodes != null )
            {
                foreach ( XmlNode xmlChildNode in childXmlNode.ChildNodes )
                {
                    ConstructTreeNodes( tempTN.Nodes, xmlChildNode );
                }
            }
        }
        /// <summary>
        /// Populates the tags of a tree view control from an XMLNode context.
        /// </summary>
        /// <param name="control">a TreeView</param>
        /// <param name="xmlNode">the context node</param>
        protected virtual void AddTreeViewControl( TreeView control, XmlNode xmlNode )
        {
            // The Tag is a single XPath. Each match becomes a root node whose descendants are
            // built by ConstructTreeNodes. Exceptions leave the tree partly filled, without
            // reporting them.
            try
            {
                control.Nodes.Clear();
                string childSearch = (string)control.Tag;

                // A null or empty Tag leaves the tree empty after the Clear above.
                if ( childSearch == null || string.Empty == childSearch )
                    return;

                XmlNodeList childNodes = xmlNode.SelectNodes( childSearch, m_editor.NamespaceManager );
                if ( childNodes != null )
                {
                    foreach ( XmlNode childXmlNode in childNodes )
                    {
                        if ( childXmlNode != null )
                        {
                            ConstructTreeNodes( control.Nodes, childXmlNode );
                        }
                    }
                }
            }
            catch ( System.Exception )
            {
            }
        }
        /// <summary>
        /// Populates the tags of a simple list type of control from an XMLNode context.
        /// </summary>
        /// <param name="control">a ListBox or ComboBox</param>
        /// <param name="xmlNode">the context node</param>
        protected virtual void PopulateDropdownList( ListControl control, XmlNode xmlNode )
        {
            // The list's ValueMember is used as an XPath that selects the option nodes, relative
            // to the node bound in DoBind. For example, ValueMember "option/@v" adds the text of
            // each matching v attribute as one entry. Any exception, including the one raised when
            // the bound node is null, is reported to the editor rather than thrown.
            try
            {
                IList items = null;
                string valueSearch = null;
                if ( control is ComboBox )
                {
                    ComboBox cb = control as ComboBox;
                    items = cb.Items;
                    valueSearch = cb.ValueMember;
                }
                else if ( control is ListBox )
                {
                    ListBox lb = control as ListBox;
                    items = lb.Items;
                    valueSearch = lb.ValueMember;
                }
                // Lists with a DataSource keep their bound items. Only unbound ComboBox or ListBox
                // controls with a non-empty ValueMember are filled.
                if ( control.DataSource == null && items != null && valueSearch != null && string.Empty != valueSearch )
                {
                    XmlNodeList valueNodes = xmlNode.SelectNodes( valueSearch, m_editor.NamespaceManager );
                    if ( valueNodes != null )
                    {
                        // Items are cleared only after the XPath succeeds, so a failing expression
                        // leaves the previous options in place.
                        items.Clear();
                        foreach ( XmlNode itemNode in valueNodes )
                        {
                            if ( itemNode != null )
                            {
                                items.Add( Utility.GetXmlNodeText( itemNode ) );
                            }
                        }
                    }
                }
            }
            catch ( Exception e )
            {
                m_editor.ReportException( e );
            }
        }

        /// <summary>
        /// Must mirror AddListeners check for check, so that a rebind detaches exactly what was
        /// attached and handlers are not subscribed twice. Removing a freshly created delegate
        /// works because delegates compare equal by target and method.
        /// </summary>
        private void RemoveListeners( Control control )
        {
            // The same predicate as in AddListeners: only bindable, single-value or string-tagged
            // controls get listeners. Plain containers are handled by DoBind's recursion.
            bool adding = control is IBindable
                || control is ISingleValue
                || ( control.Tag != null && control.Tag is string );

            if ( !adding ) return;

            // IChanged is tested first, so a custom control reports through its own Changed event
            // even if it also derives from one of the types below.
            if ( control is IChanged )
            {
                ( (IChanged)control ).Changed -= new EventHandler( HandleItemChanged );
            }
            else if ( control is ListView )
            {
                // A single-value ListView counts as one value, so any selection change marks it
                // changed. Other list views record label edits and forward row selection to the
                // editor.
                if ( control is ISingleValue )
                    ( (ListView)control ).SelectedIndexChanged -= new EventHandler( HandleItemChanged );
                else
                {
                    ( (ListView)control ).AfterLabelEdit -= new LabelEditEventHandler( HandleLabelEdit );
                    ( (ListView)control ).SelectedIndexChanged -= new EventHandler( HandleListViewSelectedIndexChanged );
                }
            }
            else if ( control is TreeView )
            {
                ( (TreeView)control ).AfterLabelEdit -= new NodeLabelEditEventHandler( HandleNodeLabelEdit );
                ( (TreeView)control ).AfterSelect -= new TreeViewEventHandler( HandleTreeViewSelectionChanged );
            }
            else if ( control is CheckBox )
                ( (CheckBox)control ).CheckedChanged -= new EventHandler( HandleItemChanged );
            else if ( control is RadioButton )
                ( (RadioButton)control ).CheckedChanged -= new EventHandler( HandleItemChanged );
            else if ( control is PropertyGrid )
                ( (PropertyGrid)control ).PropertyValueChanged -= new PropertyValueChangedEventHandler( HandlePropertyValueChanged );
            else
            {
                // Fallback branch: ListBox and ComboBox also watch SelectedValueChanged, and every
                // other control is tracked only through TextChanged.
                if ( control is ListControl )
                    ( (ListControl)control ).SelectedValueChanged -= new EventHandler( HandleItemChanged );
                control.TextChanged -= new EventHandler( HandleItemChanged );
            }
        }

        /// <summary>
        /// Wires edit notifications into m_changed. The branch order must stay identical to
        /// RemoveListeners.
        /// </summary>
        private void AddListeners( Control control )
        {
            bool adding = control is IBindable
                || control is ISingleValue
                || ( control.Tag != null && control.Tag is string );

            if ( !adding ) return;

            if ( control is IChanged )
            {
                ( (IChanged)control ).Changed += new EventHandler( HandleItemChanged );
            }
            else if ( control is ListView )
            {
                if ( control is ISingleValue )
                    ( (ListView)control ).SelectedIndexChanged += new EventHandler( HandleItemChanged );
                else
                {
                    ( (ListView)control ).AfterLabelEdit += new LabelEditEventHandler( HandleLabelEdit );
                    ( (ListView)control ).SelectedIndexChanged += new EventHandler( HandleListViewSelectedIndexChanged );
                }
            }
            else if ( control is TreeView )
            {
                ( (TreeView)control ).AfterLabelEdit += new NodeLabelEditEventHandler( HandleNodeLabelEdit );
                ( (TreeView)control ).AfterSelect += new TreeViewEventHandler( HandleTreeViewSelectionChanged );
            }

            else if ( control is CheckBox )
                ( (CheckBox)control ).CheckedChanged += new EventHandler( HandleItemChanged );
            else if ( control is RadioButton )
                ( (RadioButton)control ).CheckedChanged += new EventHandler( HandleItemChanged );
            else if ( control is PropertyGrid )
                ( (PropertyGrid)control ).PropertyValueChanged += new PropertyValueChangedEventHandler( HandlePropertyValueChanged );
            else
            {
                if ( control is ListControl )
                    ( (ListControl)control ).SelectedValueChanged += new EventHandler( HandleItemChanged );
                control.TextChanged += new EventHandler( HandleItemChanged );
            }
        }

        /// <summary>
        /// Listeners are removed before values are loaded and re-added at the end, so filling a
        /// control from XML is not recorded as a user edit. A string-tagged control is treated as a
        /// leaf. Any other control is searched for tagged children.
        /// </summary>
        private void DoBind( Control control, XmlNode xmlNode )
        {
            // Drops the control's previous node. When the XPath finds nothing below, the control
            // then has no cache entry.
            m_nodeCache.Remove( control );
            RemoveListeners( control );

            // An IBindable control receives the context node itself and may still be processed by
            // the Tag logic below.
            if ( control is IBindable )
                ( (IBindable)control ).Bind( xmlNode );
            if ( control.Tag != null && control.Tag is string )
            {
                try
                {
                    if ( ( control is ListView ) && ( !( control is ISingleValue ) ) )
                    {
                        ListView listView = control as ListView;
                        AddListViewControl( listView, xmlNode );
                        // ListView and TreeView contents were just rebuilt, so the reset only
                        // re-runs renderers on the new rows.
                        ResetSingle( control );
                    }
                    else if ( ( control is TreeView ) && ( !( control is ISingleValue ) ) )
                    {
                        TreeView treeView = control as TreeView;
                        AddTreeViewControl( treeView, xmlNode );
                        ResetSingle( control );
                    }
                    else
                    {
                        XmlNode subNode = null;

                        // The XPath lookup is bracketed by an undo suspend and resume, with the
                        // resume in a finally so an invalid XPath cannot leave undo suspended.
                        if ( m_editor.UndoManager != null )
                            m_editor.UndoManager.Suspend();
                        try
                        {
                            subNode = xmlNode.SelectSingleNode( (string)control.Tag, m_editor.NamespaceManager );
                        }
                        finally
                        {
                            if ( m_editor.UndoManager != null )
                                m_editor.UndoManager.Resume();
                        }

                        // Only found nodes are cached. A missing node leaves no entry, so
                        // ResetSingle treats the value as absent and ApplySingle may auto-create
                        // it.
                        if ( subNode != null )
                        {
                            m_nodeCache.Add( control, subNode );
                        }

                        // An existing node is read-only when the editor says so. A missing node is
                        // read-only unless auto-create is on, since otherwise there is nowhere to
                        // write. For example, Tag "@title" on an element without a title
                        // attribute, with auto-create off, locks the control.
                        bool readOnlyNode = false;
                        if ( subNode != null )
                        {
                            readOnlyNode = m_editor.IsNodeReadOnly( subNode );
                        }
                        else if ( !AutoCreateNodes )
                            readOnlyNode = true;
                        SetReadOnly( control, readOnlyNode );

                        // Options are filled before ResetSingle, so that the ComboBox can match
                        // the XML value against them.
                        if ( control is ListControl )
                            PopulateDropdownList( control as ListControl, subNode );
                        ResetSingle( control );
                    }
                }
                catch ( System.Exception )
                {
                }
            }
            else if ( control.Controls != null )
            {
                // Containers pass the same context node down, so nested panels and group boxes
                // bind against the same node.
                foreach ( Control containedControl in control.Controls )
                {
                    DoBind( containedControl, xmlNode );
                }
            }
            // Runs even when binding threw, so the control still reports edits.
            AddListeners( control );
        }

        /// <summary>
        /// Prefers the control's own ISetReadOnly, then TextBox.ReadOnly, which keeps the text
        /// selectable. Any other control is disabled instead.
        /// </summary>
        private static void SetReadOnly( Control control, bool readOnly )
        {
            if ( control is ISetReadOnly )
                ( control as ISetReadOnly ).SetReadOnly( readOnly );
            else if ( control is TextBox )
                ( control as TextBox ).ReadOnly = readOnly;
            else
                control.Enabled = !readOnly;
        }
        /// <summary>
        /// Applys the selection context XML node to the individual control
        /// </summary>
        /// <param name="control"></param>
        protected virtual void ResetSingle( Control control )
        {
            // Value controls are cached against their XmlNode. List and tree views are not cached
            // themselves (their rows are), so for them this is null and unused.
            XmlNode bindingContext = (XmlNode)m_nodeCache[control];
            // ISingleValue takes priority over the type checks below. A missing node shows as an
            // empty string.
            if ( control is ISingleValue )
            {
                ISingleValue single = (ISingleValue)control;
                single.SingleValue = bindingContext != null ? Utility.GetXmlNodeText( bindingContext ) : string.Empty;
            }
            else if ( control is IComplexValue )
            {
                ( (IComplexValue)control ).Reset();
            }
            else if ( control is ListView )
            {
                ListView listView = control as ListView;
                foreach ( ListViewItem item in listView.Items )
                {
                    ResetListViewItemAppearance( item );
                }
            }
            else if ( control is TreeView )
            {
                foreach ( TreeNode node in ( (TreeView)control ).Nodes )
                {
                    ResetTreeNodeAppearance( node );
                }
            }
            else if ( control is CheckBox )
            {
                CheckBox checkBox = (CheckBox)control;
                // A missing or empty node unchecks the box. XmlConvert.ToBoolean accepts forms
                // such as "true", "false", "1" and "0". Any other text throws FormatException,
                // which leaves the box as it was.
                if ( bindingContext != null && bindingContext.InnerText.Length > 0 )
                {
                    try
                    {
                        checkBox.Checked = XmlConvert.ToBoolean( Utility.GetXmlNodeText( bindingContext ) );
                    }
                    catch ( FormatException )
                    {
                    }
                }
                else
                    checkBox.Checked = false;
            }
            else if ( control is RadioButton )
            {
                RadioButton radioButon = (RadioButton)control;
                // The button is checked when its caption matches the node text, ignoring case. For
                // example, a caption of "Yes" with node text "yes" is checked, so exactly the
                // buttons whose caption equals the value end up checked.
                if ( bindingContext != null && bindingContext.InnerText.Length > 0 )
                    radioButon.Checked = radioButon.Text.ToLower() == bindingContext.InnerText.ToLower();
                else
                    radioButon.Checked = false;
            }
            else if ( control is ComboBox )
            {
                ComboBox comboBox = (ComboBox)control;
                if ( bindingContext != null )
                {
                    // First tries to select by value. When no item matches and SelectedIndex stays
                    // -1, the raw text is shown instead, so free-typed values still appear.
                    comboBox.SelectedValue = Utility.GetXmlNodeText( bindingContext );
                    if ( comboBox.SelectedIndex == -1 )
                    {
                        comboBox.Text = Utility.GetXmlNodeText( bindingContext );
                    }
                }
                else if ( AutoCreateNodes )
                {
                    control.Text = String.Empty;
                }
            }
            else
            {
                if ( bindingContext != null )
                {
                    // Any other control, such as a TextBox or Label, shows the node's text.
                    control.Text = Utility.GetXmlNodeText( bindingContext );
                }
                else if ( AutoCreateNodes )
                {
                    control.Text = String.Empty;
                }
            }
        }

        /// <summary>
        /// Re-runs the renderers, depth first, on every node that carries a selection in its Tag.
        /// </summary>
        private void ResetTreeNodeAppearance( TreeNode treeNode )
        {
            if ( treeNode.Tag != null && treeNode.Tag is ISelection )
            {
                m_editor.ApplyRenderers( treeNode.Tag as ISelection );
            }
            foreach ( TreeNode subNode in treeNode.Nodes )
            {
                ResetTreeNodeAppearance( subNode );
            }
        }

        /// <summary>
        /// The item-level selection takes precedence. Sub-item selections are re-rendered only when
        /// the item itself has none, for example when its binding failed. Errors are ignored.
        /// </summary>
        private void ResetListViewItemAppearance( ListViewItem item )
        {
            try
            {
                ISelection selection = (ISelection)m_nodeCache[item];
                if ( selection != null )
                {
                    m_editor.ApplyRenderers( selection );
                }
                else
                {
                    foreach ( ListViewItem.ListViewSubItem subItem in item.SubItems )
                    {
                        ISelection subSelection = (ISelection)m_nodeCache[subItem];
                        if ( subSelection != null )
                        {
                            m_editor.ApplyRenderers( subSelection );
                        }
                    }
                }
            }
            catch ( System.Exception )
            {
            }
        }
        /// <summary>
        /// Applys the individual control back to the selection context XML node
        /// </summary>
        /// <param name="control"></param>
        protected virtual void ApplySingle( Control control )
        {
            // Null means "write nothing". Only the branches that produce a value reach the XML
            // write at the end.
            string updatedValue = null;
            if ( control is ISingleValue )
            {
                ISingleValue single = (ISingleValue)control;
                updatedValue = single.SingleValue;
                // An unchecked radio button yields null, so only the checked button of a group
                // writes its value.
                if ( control is RadioButton && !( (RadioButton)control ).Checked )
                    updatedValue = null;
            }
            else if ( control is IComplexValue )
            {
                ( (IComplexValue)control ).Apply();
            }
            else
            {
                // List and tree views push their edits through the editor's changers per row and
                // leave updatedValue null.
                if ( control is ListView )
                {
                    ListView listView = control as ListView;
                    foreach ( ListViewItem item in listView.Items )
                    {
                        ApplyListViewItemChanges( item );
                    }
                }
                else if ( control is TreeView )
                {
                    TreeView tView = control as TreeView;
                    foreach ( TreeNode node in tView.Nodes )
                    {
                        ApplyTreeNodeChanges( node );
                    }
                }
                else if ( control is CheckBox )
                {
                    CheckBox checkBox = (CheckBox)control;
                    // XmlConvert writes the boolean as "true" or "false".
                    updatedValue = XmlConvert.ToString( checkBox.Checked );
                }
                else if ( control is RadioButton )
                {
                    RadioButton radioButon = (RadioButton)control;
                    if ( radioButon.Checked )
                        updatedValue = radioButon.Text;
                }
                else if ( control is ComboBox )
                {
                    ComboBox comboBox = (ComboBox)control;
                    if ( comboBox.DataSource != null )
                    {
                        // With a DataSource, typed text is matched exactly against the display
                        // items, and a match writes the value member. For example, display "Red"
                        // with value "R" writes "R". With no match, the typed text is written as
                        // is.
                        int foundIndex = comboBox.FindStringExact( comboBox.Text );
                        if ( foundIndex != -1 )
                        {
                            comboBox.SelectedIndex = foundIndex;
                        }
                        if ( comboBox.SelectedIndex != -1 )
                        {
                            updatedValue = comboBox.SelectedValue.ToString();
                        }
                        else
                        {
                            updatedValue = comboBox.Text;
                        }
                    }
                    else
                    {
                        updatedValue = comboBox.Text;
                    }
                }
                else
                {
                    updatedValue = control.Text;
                }
            }
            if ( updatedValue != null )
            {
                XmlNode valueNode = (XmlNode)m_nodeCache[control];
                // A node is created only when there is a non-empty value, auto-create is on and
                // the Tag gives a path. The new node is created from that path relative to the
                // bound node, not to the cached one.
                if ( valueNode == null && updatedValue.Length > 0 && AutoCreateNodes && control.Tag != null && control.Tag is string )
                {
                    string path = (string)control.Tag;
                    valueNode = Utility.CreateElementOrAttribute( path, m_boundNode, Editor );
                    // If the editor considers the new node read-only, the node is deleted again, a
                    // text box is cleared and the control is locked, so no value is written.
                    if ( m_editor.IsNodeReadOnly( valueNode ) )
                    {
                        Utility.DeleteNodeIfPossible( valueNode );
                        valueNode = null;
                        if ( control is TextBoxBase )
                            control.Text = string.Empty;
                        SetReadOnly( control, true );
                    }
                    if ( valueNode != null )
                    {
                        // The new node is cached so that later applies update it instead of
                        // creating another one.
                        m_nodeCache[control] = valueNode;
                    }
                }
                else if ( valueNode != null && updatedValue.Length == 0 && AutoCreateNodes )
                {
                    if (!AutoDeleteAttributeOnly || (AutoDeleteAttributeOnly && valueNode.NodeType == XmlNodeType.Attribute))
                    {
                        if ( Utility.DeleteNodeIfPossible( valueNode ) )
                        {
                            // A null entry reads as a missing node, so the next apply with text
                            // creates the node again.
                            m_nodeCache[control] = null;
                            valueNode = null;
                        }
                    }
                }
                // The text is written only if a node still exists after creation or deletion.
                if ( valueNode != null )
                    Utility.SetXmlNodeText( valueNode, updatedValue );
            }
        }

        /// <summary>
        /// Pushes each node's edits back through the editor's changers, depth first, for every
        /// TreeNode that carries a selection.
        /// </summary>
        private void ApplyTreeNodeChanges( TreeNode treeNode )
        {
            if ( treeNode.Tag != null && treeNode.Tag is ISelection )
            {
                m_editor.ApplyChangers( treeNode.Tag as ISelection );
            }
            foreach ( TreeNode subNode in treeNode.Nodes )
            {
                ApplyTreeNodeChanges( subNode );
            }
        }

        /// <summary>
        /// Uses the same precedence as ResetListViewItemAppearance: the item's own selection first,
        /// otherwise its sub-items. Errors are ignored.
        /// </summary>
        private void ApplyListViewItemChanges( ListViewItem item )
        {
            try
            {
                ISelection selection = (ISelection)m_nodeCache[item];
                if ( selection != null )
                {
                    m_editor.ApplyChangers( selection );
                }
                else
                {
                    foreach ( ListViewItem.ListViewSubItem subItem in item.SubItems )
                    {
                        ISelection subSelection = (ISelection)m_nodeCache[subItem];
                        if ( subSelection != null )
                        {
                            m_editor.ApplyChangers( subSelection );
                        }
                    }
                }
            }
            catch ( System.Exception )
            {
            }
        }

        #endregion handlers

        #region private and protected methods

        /// <summary>
        /// Binds the selection to the viewer and apply's formatting and default properties.
        /// </summary>
        /// <param name="control">the control in context</param>
        /// <param name="selection">the XmlNode of the selection context</param>
        protected virtual void BindControl( Control control, XmlNode selection )
        {
            // Undo stays suspended for the whole bind. The finally block resumes it even when
            // binding throws, so suspend and resume calls always pair up.
            if ( m_editor.UndoManager != null )
                m_editor.UndoManager.Suspend();
            try
            {
                // A full rebind of the viewer detaches the listeners from every previously cached
                // key and empties the cache. Binding a single child control keeps the other
                // entries.
                if ( (object)control == (object)this )
                {
                    // Keys also include ListViewItem and sub-item entries. These are not controls
                    // and match none of the branches.
                    foreach ( object nodeCacheKey in m_nodeCache.Keys )
                    {
                        if ( nodeCacheKey is ListView )
                            ( (ListView)nodeCacheKey ).AfterLabelEdit -= new LabelEditEventHandler( HandleLabelEdit );
                        else if ( nodeCacheKey is TreeView )
                            ( (TreeView)nodeCacheKey ).AfterLabelEdit -= new NodeLabelEditEventHandler( HandleNodeLabelEdit );
                        else if ( nodeCacheKey is CheckBox )
                            ( (CheckBox)nodeCacheKey ).CheckedChanged -= new EventHandler( HandleItemChanged );
                        else if ( control is RadioButton )
                            ( (RadioButton)control ).CheckedChanged -= new EventHandler( HandleItemChanged );
                        else if ( nodeCacheKey is Control )
                        {
                            if (nodeCacheKey is ListControl)
                                ( (ListControl)nodeCacheKey ).SelectedValueChanged -= new EventHandler( HandleItemChanged );
                            ( nodeCacheKey as Control ).TextChanged -= new EventHandler( HandleItemChanged );
                        }
                    }
                    m_nodeCache.Clear();
                }

                DoBind( control, selection );
            }
            finally
            {
                if ( m_editor.UndoManager != null )
                    m_editor.UndoManager.Resume();
            }
        }
        /// <summary>
        /// Reset the appearance of all controls that merit modification based on the selection context.
        /// </summary>
        protected virtual void ResetAppearances()
        {
            // Layout is suspended so the batch of value resets redraws once, and undo is suspended
            // while the controls are reloaded.
            SuspendLayout();
            if ( m_editor.UndoManager != null )
                m_editor.UndoManager.Suspend();
            try
            {
                // Resetting a control can raise TextChanged, but HandleItemChanged finds the
                // control already present and leaves the table unchanged, so this enumeration is
                // not disturbed.
                foreach ( object changedCandidateNode in m_changed.Keys )
                {
                    if ( changedCandidateNode is Control )
                        ResetSingle( changedCandidateNode as Control );
                }
                // Emptied only after every control is reset, which discards those edits.
                m_changed.Clear();
            }
            finally
            {
                if ( m_editor.UndoManager != null )
                    m_editor.UndoManager.Resume();
                ResumeLayout( true );
            }
        }
        /// <summary>
        /// Applies all backward changes between the controls and the XML on a save action.
        /// </summary>
        protected virtual void ApplyAllChanges()
        {
            // Raising m_applying makes CanRefresh refuse rebinding while the XML notifications
            // from these writes arrive.
            SuspendLayout();
            ++m_applying;
            try
            {
                // If ApplySingle throws, the loop stops and the Clear is skipped, so every entry
                // remains pending for the next apply.
                foreach ( object changedCandidateNode in m_changed.Keys )
                {
                    if ( changedCandidateNode is Control )
                        ApplySingle( changedCandidateNode as Control );
                }
                m_changed.Clear();
            }
            finally
            {
                this.ResumeLayout( true );
                // Decremented in finally, so an exception cannot leave refreshes blocked for good.
                --m_applying;
            }
        }
        #endregion private and protected methods

        #region event handlers
        /// <summary>
        /// Catches changes to the controls and saves for a later apply of changes after a selection.
        /// </summary>
        /// <param name="source">The control being changed in the viewer.</param>
        /// <param name="args">Event arguments, not used.</param>
        protected virtual void HandleItemChanged( object source, System.EventArgs args )
        {
            // Records only that the source changed. Its current value is read later by
            // ApplySingle.
            if ( !m_changed.Contains( source ) )
            {
                m_changed[source] = source;
            }
        }

        /// <summary>
        /// Signals the selection changed.
        /// </summary>
        /// <param name="source">The ListView</param>
        /// <param name="args">Event arguments, not used.</param>
        protected virtual void HandleListViewSelectedIndexChanged( object source, EventArgs args )
        {
            // Forwards the selected rows' selections to the editor as its view selection. An empty
            // selection, such as during a deselect, is not forwarded, so the editor keeps its
            // previous view selection.
            if ( source is ListView && Editor.Selection != null )
            {
                ListView listView = source as ListView;
                IList items = new ArrayList();

                foreach ( ListViewItem item in listView.SelectedItems )
                {
                    if ( item.Tag is ISelection )
                        items.Add( item.Tag );
                }

                if ( items.Count > 0 )
                {
                    Editor.Selection.ViewSelection = items;
                    Editor.ViewSelectionChanged();
                }
            }
        }
        /// <summary>
        /// Signals the selection changed.
        /// </summary>
        /// <param name="source">The TreeView</param>
        /// <param name="args">Event arguments, not used.</param>
        protected virtual void HandleTreeViewSelectionChanged( object source, TreeViewEventArgs args )
        {
            // Publishes the selected tree node's selection to the editor as a one-element view
            // selection.
            if ( Editor.Selection != null && args.Node != null && args.Node.Tag is ISelection )
            {
                IList viewSelections = new ArrayList();
                viewSelections.Add( args.Node.Tag );
                Editor.Selection.ViewSelection = viewSelections;
                Editor.ViewSelectionChanged();
            }
        }
        /// <summary>
        /// A specialized handler for catching label changes to ListView items.
        /// </summary>
        /// <param name="source">the ListView that called the event is passed to by the registry</param>
        /// <param name="args">Event arguments, not used.</param>
        protected virtual void HandleLabelEdit( object source, LabelEditEventArgs args )
        {
            // The new label is not written here. The ListView is only marked, and ApplySingle
            // later runs the changers for its rows.
            if ( !m_changed.Contains( source ) )
            {
                m_changed[source] = source;
            }
        }
        /// <summary>
        /// A specialized handler for catching label changes to TreeView items.
        /// </summary>
        /// <param name="source">the TreeView that calls this event is passed to by the registry</param>
        /// <param name="args">Event arguments, not used.</param>
        protected virtual void HandleNodeLabelEdit( object source, System.Windows.Forms.NodeLabelEditEventArgs args )
        {
            // Like HandleLabelEdit: the TreeView is only marked, and its nodes are applied through
            // the changers later.
            if ( !m_changed.Contains( source ) )
            {
                m_changed[source] = source;
            }
        }
        /// <summary>
        /// A specialized handler for catching changes to PropertyGrid items
        /// </summary>
        /// <param name="source">the PropertyGrid that calls this event is passed to by the registry</param>
        /// <param name="e">Event arguments, not used.</param>
        protected virtual void HandlePropertyValueChanged( object source, System.Windows.Forms.PropertyValueChangedEventArgs e )
        {
            // Treats a property grid edit like any other control change.
            HandleItemChanged( source, new System.EventArgs() );
        }
        #endregion event handlers

        /// <summary>
        /// Routes inserts, value changes and removals in the added document to one handler, which
        /// decides whether the shown node was affected.
        /// </summary>
        private void HandleAfterAdd( IEditor sender, XmlDocument newDocument )
        {
            newDocument.NodeChanged += new XmlNodeChangedEventHandler( HandleNodeChanged );
            newDocument.NodeInserted += new XmlNodeChangedEventHandler( HandleNodeChanged );
            newDocument.NodeRemoved += new XmlNodeChangedEventHandler( HandleNodeChanged );
        }

        /// <summary>
        /// Detaches the same three handlers, so a removed document no longer triggers refreshes.
        /// </summary>
        private void HandleAfterRemove( IEditor sender, XmlDocument oldDocument )
        {
            oldDocument.NodeChanged -= new XmlNodeChangedEventHandler( HandleNodeChanged );
            oldDocument.NodeInserted -= new XmlNodeChangedEventHandler( HandleNodeChanged );
            oldDocument.NodeRemoved -= new XmlNodeChangedEventHandler( HandleNodeChanged );
        }

        /// <summary>
        /// Determines if childOrSelf is equal to or an ancestor of node.
        /// </summary>
        /// <param name="node">node is the base of the testing.</param>
        /// <param name="childOrSelf">childOrSelf is tested for equality with node or ancestry</param>
        /// <returns>True if childOrSelf is test and ancestor or is equal to node</returns>
        public static bool IsChildOrSelf( XmlNode node, XmlNode childOrSelf )
        {
            // Walks up from childOrSelf until it reaches node or runs out of parents. A null at
            // either end gives false.
            if ( node == null || childOrSelf == null )
                return false;
            if ( (object)node == (object)childOrSelf )
                return true;
            // Attributes have no ParentNode, so the walk continues from the owning element. For
            // example, with node <a> and @id on its child <b>, the walk goes @id, then <b>, then
            // <a>, and returns true.
            if ( childOrSelf.NodeType == XmlNodeType.Attribute )
                return IsChildOrSelf( node, ( (XmlAttribute)childOrSelf ).OwnerElement );
            return IsChildOrSelf( node, childOrSelf.ParentNode );
        }

        private void HandleNodeChanged( object sender, XmlNodeChangedEventArgs e )
        {
            // Changes made while undo is suspended (the viewer's own binding) are ignored. So are
            // changes during undo or redo, since HandleUndone refreshes once afterwards.
            if ( m_editor.UndoManager != null )
            {
                IUndoManager undoManager = m_editor.UndoManager;
                if ( undoManager.Suspended || undoManager.Undoing || undoManager.Redoing )
                    return;
            }

            // Changes and removals matter only inside the shown node. NodeRemoved fires after the
            // node is detached, so its old parent is checked as well.
            if ( e.Action != XmlNodeChangedAction.Insert && !IsChildOrSelf( OriginalNode, e.Node )
                && !( e.Action == XmlNodeChangedAction.Remove && IsChildOrSelf( OriginalNode, e.OldParent ) ) )
                return;
            // Inserts matter only when the new parent lies inside the shown node.
            if ( e.Action == XmlNodeChangedAction.Insert && !IsChildOrSelf( OriginalNode, e.NewParent ) )
                return;
            ForceRefresh();
        }

        private bool CanRefresh()
        {
            // Refresh is blocked when the selection is not the shown node, when edits are pending
            // (so they are not overwritten) or while an apply is writing.
            bool result =
                m_editor.Selection == null ||
                (object)m_originalNode != (object)m_editor.Selection.XmlNode ||
                m_changed.Count != 0 ||
                m_applying > 0;
            return !result;
        }

        private void ForceRefresh()
        {
            if ( CanRefresh() )
            {
                // Clearing the node makes View rebind from scratch instead of returning the
                // unchanged display.
                m_originalNode = null;
                View( m_editor.Selection );
            }
        }

        /// <summary>
        /// Shared by the undo and redo events. After either one, the controls are reloaded if
        /// CanRefresh allows it.
        /// </summary>
        private void HandleUndone( object sender, EventArgs e )
        {
            ForceRefresh();
        }
    }
}

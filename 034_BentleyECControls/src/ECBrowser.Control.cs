using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using Bentley.EC.AbstractUI;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using Bentley.Exceptions;
using Bentley.UI;
using Bentley.UI.Controls.WinForms;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.Collections;
using Bentley.ECSystem.Session;
using Bentley.EC.Controls.ECBSettings;
using Bentley.ECSystem.Repository;


namespace Bentley.EC.Controls
{
    /// <summary>
    /// ECBrowser control which displays a defined list of navigation tree controls for the
    /// engineering content.
    /// A number of tree types can be added to the control's tree definition queue with non abstract classes
    /// of <see cref="TreeDefinition"/> type.
    /// The navigation trees can be organized and filtered in there defined folder structure (are grouped).
    /// TreeDefinitions can be specified to be a child of a parent TreeDefinition. Consequently only top level
    /// TreeDefinitions can be visible in the grouping folder structure.
    /// The grouping criteria classes can be added into the grouping folder structure of the control.
    /// </summary>
    public partial class ECBrowserControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// This single executor is shared by every browser instance. Each instance registers it
        /// again in ECBrowserControl_Initialize.
        /// </summary>
        private static IAUICommandExecutorExtension s_commandExecutorExtension = new ECBrowserCommandExecutor();

        /// <summary>
        /// Id string to store the current active tree in the user settings with the <see cref="AUIManager.ECSettings"/>
        /// </summary>
        public const string USER_SETTING_ACTIVE_TREE = "CurrentActiveTree";

        /// <summary>
        /// Id string to store the default tree in the user settings with the <see cref="AUIManager.ECSettings"/>
        /// </summary>
        public const string USER_SETTING_DEFAULT_TREE = "DefaultActiveTree";

        /// <summary>
        /// Id string to identify the utilization of ECBrowserControl code for the 
        /// <see cref="Bentley.EC.AbstractUI.AUICommandExecutor"/> instance.
        /// </summary>
        public const string ECBrowserId = "EngineeringContentBrowserIdentificator";

        /// <summary>
        /// Id string to identify the custom <see cref="TreeSupplier"/> instance in the 
        /// AUICommandExecutor.GetInstance().ExecuteRaceCommand method call.
        /// </summary>
        public const string ECBrowserTreeSupplierFilter = "ECBrowserTreeSupplierFilter";

        /// <summary>
        /// Key string to identify the sender of the DragDrop event in a hashtable object.
        /// Implements the <see cref="IAUIDragNDropExecutor"/> pattern to identify components
        /// and to pass arguments accross component borders.
        /// </summary>
        public const string DragAndDropArgsSenderKey = "Sender";

        /// <summary>
        /// Key string to identify the ECBrowserControl which is involved in the DragDrop event
        /// in a hashtable object.
        /// Implements the <see cref="IAUIDragNDropExecutor"/> pattern to identify components
        /// and to pass arguments accross component borders.
        /// </summary>
        public const string DragAndDropArgsECBrowserControlKey = "ECBrowserControl";

        /// <summary>
        /// Key string to idenitfy an <see cref="IExtendedParameters"/> object to pass in a hashtable 
        /// accross component borders during a DragDrop event.
        /// Implements the <see cref="IAUIDragNDropExecutor"/> pattern to identify components
        /// and to pass arguments accross component borders.
        /// </summary>
        public const string DragAndDropArgsExtendedParametersKey = "ExtendedParameters";

        private ECBrowserController m_controller;
        private TreeGroupingControl m_treeGroupingControl;
        private List<TreeDefinition> m_treeDefinitionList;
        private IEnumerable<TreeDefinition> m_predefinedTreeDefinitions;
        private object m_eventHub;
        private IExtendedParameters m_extendedParameters;
        private ECSession m_globalSession;
        private bool m_loaded;
        private bool m_suppressActiveTreeSaving = false;
        private bool m_suppressActiveTreeChangeEvents = false;
        private bool m_suspendTreeRefresh = false;
        private bool m_delayLoad = false;
        /// <summary>
        /// The command manager extension is static and shared by all browsers. Replacing it through
        /// the setter disposes the previous one.
        /// </summary>
        private static ECBrowserCommandManagerExtension s_commandManagerExtension;
        private System.ComponentModel.IContainer m_components;
        private System.Windows.Forms.ToolStripContainer m_toolStripContainer;

        /// <summary>
        /// Standalone constructor of the <see cref="ECBrowserControl"/> class.
        /// </summary>
        public ECBrowserControl()
            : this(null, null, (IExtendedParameters)null)
        {
        }

        /// <summary>
        /// Standalone constructor of the <see cref="ECBrowserControl"/> class.
        /// </summary>
        /// <param name="extendedParameters"></param>
        public ECBrowserControl(IExtendedParameters extendedParameters)
            : this(null, null, extendedParameters)
        {
        }

        /// <summary>
        /// Constructor of the <see cref="ECBrowserControl"/> class.
        /// </summary>
        /// <param name="session">The ECSession object for this ECBrowser.</param>
        /// <param name="extendedParameters"></param>
        public ECBrowserControl(ECSession session, IExtendedParameters extendedParameters)
            : this(session, null, extendedParameters)
        {
        }

        /// <summary>
        /// Constructor of the <see cref="ECBrowserControl"/> class.
        /// </summary>
        /// <param name="session">The ECSession object for this ECBrowser.</param>
        /// <param name="treeDefinitions">TreeDefinitions that will be loaded for this ECBrowser.</param>
        /// <param name="extendedParameters"></param>
        public ECBrowserControl(ECSession session, object eventHub, IEnumerable<TreeDefinition> treeDefinitions, IExtendedParameters extendedParameters)
            : this(session, eventHub, extendedParameters)
        {
            m_predefinedTreeDefinitions = treeDefinitions;
        }


        /// <summary>
        /// Constructor of the <see cref="ECBrowserControl"/> class.
        /// The optional eventHub object will be used to get and refresh trees that are listening for the event object.
        /// </summary>
        /// <param name="session">The ECSession object for this ECBrowser.</param>
        /// <param name="eventHub">An arbitrary object that will represent the identifier of an event.</param>
        /// <param name="extendedParameters"></param>
        public ECBrowserControl(ECSession session, object eventHub, IExtendedParameters extendedParameters)
            : this(session, eventHub, false, extendedParameters)
        {
        }

        /// <summary>
        /// Constructor of the <see cref="ECBrowserControl"/> class.
        /// The optional eventHub object will be used to get and refresh trees that are listening for the event object.
        /// </summary>
        /// <param name="session">The ECSession object for this ECBrowser.</param>
        /// <param name="eventHub">An arbitrary object that will represent the identifier of an event.</param>
        /// <param name="delayLoad">Default is 'false'. If 'true' LoadTreeDefinitions must be called manually when the constructor is finished.</param>
        /// <param name="extendedParameters">Extended arguments.</param>
        public ECBrowserControl(ECSession session, object eventHub, bool delayLoad, IExtendedParameters extendedParameters)
        {
            m_globalSession = session;
            m_eventHub = eventHub;
            m_extendedParameters = extendedParameters;
            m_delayLoad = delayLoad;
            m_treeDefinitionList = new List<TreeDefinition>();
            ActivateFirstTreeOnLoad = true;
            InitializeComponent();
            ECBrowserControl_Initialize();
        }

        private void ECBrowserControl_Initialize()
        {
            m_treeGroupingControl = new TreeGroupingControl(ECBrowserUserSettingsProvider.ActiveTreeGroupingType);
            m_treeGroupingControl.Dock = System.Windows.Forms.DockStyle.Fill;
            m_treeGroupingControl.ActiveTreeChanged += ECBrowserControl_ActiveTreeChanged;
            m_toolStripContainer.ContentPanel.Controls.Add(m_treeGroupingControl);

            SetDragAndDropEvents(m_treeGroupingControl);
            SetDragAndDropEvents(this);

            // These registrations run on every construction and affect process-wide directories,
            // not just this control.
            ECSettingsAmbiguitySolvingManager.Instance.RegisterExtension(TopLevelItemsFilterECSettingsAmbiguitySolvingExtension.Instance);

            ExtensionDirectory.AddInterfaceImplementation(typeof(TreeSupplier), typeof(CustomTreeSupplier));
            ExtensionDirectory.AddInterfaceImplementation(typeof(IECToolBarProvider), typeof(DefaultECBToolBarProvider));
            ExtensionDirectory.AddInterfaceImplementation(typeof(IAUICommandExecutorExtension), typeof(DefaultECBToolBarCommandExecutor));

            ECBrowserCommandManager.RegisterExtension();
            AUICommandExecutor.GetInstance().RegisterExtension(s_commandExecutorExtension);

            // Create and start the D&D manager.
            AUIDragNDropExecutor.GetInstance();

            // The settings provider points at the most recently constructed browser. Dispose
            // clears it without checking whether it still points at this instance.
            TreeDefinitionlUserSettingsProvider.ActiveECBrowserControl = this;

            // The handler is removed in Dispose. Without that, the static event would keep this
            // control alive.
            ECBrowserUserSettingsProvider.ECBrowserUserSettingsChanged += ECBrowserUserSettingsChanged;
        }

        private void ECBrowserControl_Load(object sender, EventArgs e)
        {
            // With DelayLoad set, the Load event does nothing and the owner must call
            // LoadTreeDefinitions.
            if (!m_delayLoad)
                LoadTreeDefinitions();
        }

        private void ECBrowserUserSettingsChanged(object sender, EventArgs e)
        {
            TreeGroupingType = ECBrowserUserSettingsProvider.ActiveTreeGroupingType;
        }

        internal IEnumerable<TreeDefinition> TreeDefinitions
        {
            get
            {
                // The list is read lazily. Because AddTreeDefinition replaces the list, an
                // enumeration already in progress keeps reading the old list.
                foreach (var tree in m_treeDefinitionList)
                    yield return tree;
            }
        }

        internal TreeDefinition ActiveTreeDefinition
        {
            get
            {
                return m_treeGroupingControl.ActiveTree;
            }
        }

        /// <summary>
        /// Gets the ECSession which this control is using.
        /// </summary>
        public ECSession Session
        {
            get
            {
                // A session is created lazily on first use when none was given to the constructor,
                // and is then reused for the life of the control.
                if (m_globalSession == null)
                {
                    m_globalSession = SessionManager.CreateSession();
                }
                return m_globalSession;
            }
        }

        /// <summary>
        /// Gets the event hub given by this control's constructor.
        /// If there is still no event hub a new one will be created.
        /// </summary>
        public object EventHub
        {
            get
            {
                // A private object serves as the hub when none is given, so every tree of this
                // control shares the same identity.
                return m_eventHub ?? (m_eventHub = new object());
            }
        }

        /// <summary>
        /// If 'true' the UserControl is not loaded if the load event is thrown and <see cref="LoadTreeDefinitions"/> can 
        /// be called by class user. Usefull if references to a TreeDefinition is needed before LoadTreeDefinitions is called.
        /// </summary>
        public bool DelayLoad
        {
            set { m_delayLoad = value; }
            get { return m_delayLoad; }
        }

        /// <summary>
        /// The extendedParameters object given in constructor or created by <see cref="ECBrowserControl"/> class..
        /// </summary>
        public IExtendedParameters ExtendedParameters
        {
            get
            {
                return m_extendedParameters ?? (m_extendedParameters = Bentley.Collections.ExtendedParameters.Create());
            }
        }

        /// <summary>
        /// An instance of <see cref="ECBrowserController"/> class.
        /// </summary>
        public ECBrowserController Controller
        {
            get
            {
                return m_controller ?? (m_controller = new ECBrowserController(this));
            }
        }

        /// <summary>
        /// Returns or sets the singleton instance of the current <see cref="ECBrowserCommandManager"/>.
        /// Extend this extension class if you want do some tree folder definitions (aka. Startup panel) or
        /// want to execute some commands at tree creation or the tree 
        /// creation by overwriting the virtual members...
        /// Set another <see cref="ECBrowserCommandManagerExtension"/> singleton instance if another  object
        /// is need to be set.
        /// </summary>
        public virtual ECBrowserCommandManagerExtension ECBrowserCommandManager
        {
            get
            {
                if (s_commandManagerExtension == null)
                    s_commandManagerExtension = new ECBrowserCommandManagerExtension();
                return s_commandManagerExtension;
            }
            set
            {
                // Setting the same instance again is a no-op, so the current extension is not
                // disposed while it is still in use.
                if (s_commandManagerExtension == value)
                    return;

                //Dispose the old object because it would be unreachable after reseting the static object
                if (s_commandManagerExtension != null)
                {
                    s_commandManagerExtension.Dispose();
                }

                s_commandManagerExtension = value;
            }
        }

        /// <summary>
        /// If 'true' the ECBrowser control will activate the first visible tree on load.
        /// </summary>
        public bool ActivateFirstTreeOnLoad { get; set; }

        /// <summary>
        /// Gets or sets a flag that determines whether selections are automatically
        /// synchronized across trees when the tree is activated. When true, the selection of all
        /// TreeDefinitions with the same synchronization source (typically TreeDefinition type) 
        /// will be automatically synchronized when a given TreeDefinition is activated.        
        /// This setting determines the default setting for all trees at creation time, trees may
        /// override this setting in CreateTree.  Defaults to false.
        /// </summary>
        public bool SynchronizeSelection { get; set; } // = false

        /// <summary>
        /// Gets or sets the value that determines how this instance 
        /// of ECBrowser group multiple trees together.
        /// </summary>
        public TreeGroupingType TreeGroupingType
        {
            get { return m_treeGroupingControl.TreeGroupingType; }
            set { m_treeGroupingControl.TreeGroupingType = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to always do tree grouping. Defaults to true. Setting
        /// this to false means that the TreeGroupingType setting will be ignored and trees will not be grouped.
        /// </summary>
        public bool AlwaysDoTreeGrouping
        {
            get { return m_treeGroupingControl.AlwaysDoTreeGrouping; }
            set { m_treeGroupingControl.AlwaysDoTreeGrouping = value; }
        }

        /// <summary>
        /// True if ActivateTreeDefinitions is called afterwards to show the trees.
        /// </summary>
        public bool IsLoaded
        {
            get { return m_loaded; }
        }

        internal void AddTreeDefinition(TreeDefinition tree)
        {
            // A null tree is rejected before any state changes, so neither list is touched.
            if (tree == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("tree"));
            // The tree takes this control's event hub and its current SynchronizeSelection value.
            // Changing SynchronizeSelection later does not affect trees that were already added.
            tree.Dock = System.Windows.Forms.DockStyle.Fill;
            tree.EventHub = EventHub;
            tree.SynchronizeSelection = SynchronizeSelection;
            tree.ErrorOccurred += OnTreeDefinitionErrorOccurred;

            // Each tree carries a back reference to this control under ECBrowserId.
            // DefaultECBToolBarCommandExecutor looks it up to find the browser to act on.
            tree.ExtendedParameters[ECBrowserId] = this;
            m_treeDefinitionList.Add(tree);

            // Remember where the tree landed before sorting. If sorting moves it, the grouping
            // control, which appended it at the end, must be told the new position.
            int currentTreeIndex = m_treeDefinitionList.IndexOf(tree);
            // Re-sort by OrderId after every add. OrderBy is a stable sort, so trees with equal
            // OrderId keep their insertion order. The list is replaced rather than sorted in
            // place, so callers enumerating TreeDefinitions during an add still see the old list.
            m_treeDefinitionList = new List<TreeDefinition>(m_treeDefinitionList.OrderBy((treeInList) => { return treeInList.OrderId; }));
            int sortedTreeIndex = m_treeDefinitionList.IndexOf(tree);

            // The grouping control gets the tree in arrival order, and its position is corrected
            // below. For example, with OrderIds 10, 30 and a new 20, the tree is appended at index
            // 2 and then moved to sorted index 1.
            m_treeGroupingControl.AddTree(tree);

            // Only the first tree added gets this treatment, and only when refresh is not
            // suspended. During ReloadTreeDefinitions refresh is suspended, so this block is
            // skipped there.
            if (m_treeDefinitionList.Count == 1 && ActivateFirstTreeOnLoad && !m_suspendTreeRefresh)
            {
                // Toggling Visible off and on forces the first tree to show and refresh itself.
                tree.Visible = false;
                tree.Visible = true;
            }

            //Change order after refresh
            if (currentTreeIndex != sortedTreeIndex)
            {
                m_treeGroupingControl.ChangeTreeOrder(tree, sortedTreeIndex);
            }

            // Store the tree id and a selection source keyed on it in the tree's own parameters.
            // This runs last, after the tree is already in both lists.
            NamedValueAccessor<ECBTreeIdAccessor, string>.SetIn(tree.ExtendedParameters, tree.TreeId);
            NamedValueAccessor<AUISelectionSource, AUISelectionSource>.SetIn(tree.ExtendedParameters, new AUISelectionSource(tree.TreeId, false));
        }

        internal void RemoveTreeDefinition(TreeDefinition tree)
        {
            // A tree that is not in the list, or a null tree, is ignored silently.
            if (!m_treeDefinitionList.Contains(tree))
                return;

            // Remove the tree from the grouping control before the list. The list stays the source
            // for Contains checks until the very end.
            m_treeGroupingControl.RemoveTree(tree, true);

            m_treeDefinitionList.Remove(tree);
        }

        private void RemoveAllTreeDefinitions()
        {
            // Hide every tree first and only then remove any of them. Removing while others are
            // still visible could set off active-tree switching to a tree that is about to go too.
            // Both loops run backwards so RemoveTreeDefinition can shrink the list safely.
            for (int i = m_treeDefinitionList.Count - 1; i >= 0; i--)
            {
                m_treeDefinitionList[i].Visible = false;
            }

            for (int i = m_treeDefinitionList.Count - 1; i >= 0; i--)
            {
                RemoveTreeDefinition(m_treeDefinitionList[i]);
            }
        }

        internal void ActivateTreeDefinition(TreeDefinition tree)
        {
            if (tree == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("tree"));
            // Only trees with IsTreeVisible can be activated. Callers such as ActivateTreeById
            // check this first, so the exception here is never reached on those paths.
            if (!tree.IsTreeVisible)
                throw ThrowingPolicy.Apply(new ProgrammerException("Can not activate hidden TreeDefinition."));

            m_treeGroupingControl.ActiveTree = tree;
            tree.Focus();

            // The active tree is saved to user settings unless a reload or unload is in progress.
            // This keeps bulk loading from overwriting the user's saved choice.
            if (!m_suppressActiveTreeSaving)
            {
                ECBrowserUserSettingsManager.SetSettingValue(USER_SETTING_ACTIVE_TREE, tree.TreeId);
            }
        }

        private void AddPredefinedTreeDefinitions()
        {
            if (m_predefinedTreeDefinitions == null)
                return;
            foreach (var tree in m_predefinedTreeDefinitions)
                AddTreeDefinition(tree);
        }

        private void AddDefaultTreeDefinitions()
        {
            TreeDefinition[] trees = TreeSupplierManager.GetDefaultTrees(Session, ExtendedParameters);
            //Add trees defined in the code
            if (trees != null && trees.Length > 0)
            {
                foreach (var t in trees)
                    AddTreeDefinition(t);
            }
        }

        private void AddLoadedTreeDefinitions()
        {
            var loadedTreeDefinitions = TreeDefinitionPersistence.LoadDefinedTreeDefinitions(Session, ExtendedParameters);

            if (loadedTreeDefinitions == null)
                return;

            foreach (var tree in loadedTreeDefinitions)
            {
                AddTreeDefinition(tree);
            }
        }

        //This method checks if the treeId is defined and activate the tree if it's visible.
        //Returns true if the tree is defined and visible.
        private bool ActivateTreeById(string treeId)
        {
            // A missing setting value comes back as null, and null means no tree was activated.
            if (treeId == null)
                return false;

            foreach (var tInList in m_treeDefinitionList)
            {
                // The first visible tree with a matching id wins. A matching tree that is hidden
                // counts as not found, so the caller falls back to the next candidate.
                if (tInList.TreeId == treeId && tInList.IsTreeVisible)
                {
                    this.ActivateTreeDefinition(tInList);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Remove all tree definitions.
        /// </summary>
        public void UnloadTreeDefinitions()
        {
            // All three suppress flags are set for the whole removal, so no active-tree events or
            // saves happen while trees are torn down. The finally block restores them even if
            // removal throws.
            m_suspendTreeRefresh = true;
            m_suppressActiveTreeSaving = true;
            m_suppressActiveTreeChangeEvents = true;

            try
            {
                RemoveAllTreeDefinitions();
            }
            finally
            {
                m_suppressActiveTreeChangeEvents = false;
                m_suppressActiveTreeSaving = false;
                m_suspendTreeRefresh = false;
            }
        }

        /// <summary>
        /// Reloads the TreeDefinition from the DB. Adds defaults and saved AUITreeDefinitions.
        /// </summary>
        public void ReloadTreeDefinitions()
        {
            // Suppress flags are set before any tree is removed. Removing and re-adding trees must
            // not overwrite the saved active tree or raise ActiveTreeChanged to listeners. The
            // grouping control is hidden to avoid redrawing on every add.
            m_suppressActiveTreeSaving = true;
            m_suppressActiveTreeChangeEvents = true;
            m_suspendTreeRefresh = true;
            m_treeGroupingControl.Visible = false;

            try
            {
                RemoveAllTreeDefinitions();

                // Clear and reload the icon cache
                ImageServiceImageList.RefreshCache();

                //Add Trees defined to the control by runtime parameters
                AddPredefinedTreeDefinitions();
                //Add Trees defined with ECB settings
                if (m_predefinedTreeDefinitions == null)
                {
                    AddDefaultTreeDefinitions();
                }

                //Then load the trees from database
                try
                {
                    if (m_predefinedTreeDefinitions == null)
                    {
                        AddLoadedTreeDefinitions();
                    }
                }
                catch
                {
                    RightToLeftAwareMessageBox.Show(
                    LocalizedStrings.TreeDefinitionLoadingFailed,
                    LocalizedStrings.Message_Type_Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                }

                // Events and refresh are turned back on before activation, so the activation below
                // raises ActiveTreeChanged. Saving stays suppressed, so restoring the saved tree
                // does not write it back.
                m_suppressActiveTreeChangeEvents = false;
                m_suspendTreeRefresh = false;

                //Sets the active tree
                bool activeSet = ActivateTreeById(ECBrowserUserSettingsManager.GetSettingValue(USER_SETTING_ACTIVE_TREE));

                if (!activeSet)
                    activeSet = ActivateTreeById(ECBrowserUserSettingsManager.GetSettingValue(USER_SETTING_DEFAULT_TREE));

                if (ActivateFirstTreeOnLoad && !activeSet)
                {
                    foreach (var tInList in m_treeDefinitionList)
                    {
                        if (tInList.IsTreeVisible)
                        {
                            this.ActivateTreeDefinition(tInList);
                            //refresh handled by check in AddTreeDefinition...
                            break;
                        }
                    }
                }
            }
            finally
            {
                // The flags are reset again here so they are cleared on every exit path, including
                // exceptions. The grouping control is always made visible again.
                m_suspendTreeRefresh = false;
                m_treeGroupingControl.Visible = true;
                m_suppressActiveTreeSaving = false;
                m_suppressActiveTreeChangeEvents = false;
            }
        }

        /// <summary>
        /// Default behaviour: Creates the treeDefinitions defined and add them into this ECBrowser
        /// Loads all the tree definitions from the database. If there are no TreeDefinitions for this user in the
        /// ActiveDirectory, it creates the default ones.
        /// </summary>
        public void LoadTreeDefinitions()
        {
            // The load runs only once per control. Later reloads must go through
            // ReloadTreeDefinitions directly.
            if (m_loaded)
                return;

            // The flag is set before reloading, so a reload that throws still counts as loaded and
            // is not retried here.
            m_loaded = true;

            ReloadTreeDefinitions();

        }

        private void OnTreeDefinitionErrorOccurred(TreeDefinition sender, string errorMessage)
        {
            RightToLeftAwareMessageBox.Show("Error ocurred. OnTreeDefinitionErrorOccurred is not implemented!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        private void ECBrowserControl_ActiveTreeChanged(object sender, ActiveTreeChangedEventArgs args)
        {
            // While a bulk load or unload is running, changes of the active tree are swallowed
            // completely. Neither the public event nor the settings write happens.
            if (m_suppressActiveTreeChangeEvents)
                return;

            if (ActiveTreeChanged != null)
                ActiveTreeChanged(this, args);

            ECSession session = null;

            // Undefined SimpleSession is used to be able to find a Tree without repository connection, in this case the user setting is not stored.
            if (args.ActiveTree == null)
                return;

            // With no open connection, the tree's own session is used, or this control's session
            // if the tree has none. With an open connection, the connection's session is used.
            if (args.ActiveTree.IsConnectionNullOrClosed)
                session = null == args.ActiveTree.Session ? this.Session : args.ActiveTree.Session;
            else
                session = args.ActiveTree.Connection.Session;

            if (session == null)
                return;

            // The setting is saved even when the tree has no open connection, because the fallback
            // session above is never null. Only focusing needs a live connection.
            if (!m_suppressActiveTreeSaving)
                ECBrowserUserSettingsManager.SetSettingValue(USER_SETTING_ACTIVE_TREE, args.ActiveTree.TreeId);

            if (args.ActiveTree == null || args.ActiveTree.IsConnectionNullOrClosed)
                return;

            args.ActiveTree.NavigationTreeControl.Focus();
        }

        /// <summary>
        /// An event that is raised after the current active tree has changed.
        /// </summary>
        /// <remarks>
        /// Note that for this version of the ECBrowser application there is no 
        /// support to go back and forth between trees.
        /// </remarks>
        public event EventHandler<ActiveTreeChangedEventArgs> ActiveTreeChanged;

        /// <summary>
        /// Nothing happens for a tree that is not in the list or is already first.
        /// </summary>
        internal void MoveUpInList(TreeDefinition treeDefinition)
        {
            int index = 0;
            if (m_treeDefinitionList.Contains(treeDefinition))
            {
                index = m_treeDefinitionList.IndexOf(treeDefinition);
                if (index == 0) //Tree is already at the top
                    return;

                //Sets priority below previous tree
                int intTemp = treeDefinition.OrderId;  //save old orderID
                // When both trees share an OrderId, swapping would change nothing. So the tree
                // being moved down gets the value plus 10 to end up strictly after it. For
                // example, 20 and 20 become 20 for the moved tree and 30 for the one above.
                if (intTemp == m_treeDefinitionList[index - 1].OrderId)
                    intTemp += 10;

                // Swap OrderIds with the previous tree so the persisted order matches the new list
                // position.
                treeDefinition.OrderId = m_treeDefinitionList[index - 1].OrderId;
                m_treeDefinitionList[index - 1].OrderId = intTemp;

                //Re-orders the datalist
                m_treeDefinitionList.Remove(treeDefinition);
                m_treeDefinitionList.Insert(index - 1, treeDefinition);

                m_treeGroupingControl.ChangeTreeOrder(treeDefinition, index - 1);
            }
        }

        /// <summary>
        /// Nothing happens for a tree that is not in the list or is already last.
        /// </summary>
        internal void MoveDownInList(TreeDefinition treeDefinition)
        {
            int index = 0;
            if (m_treeDefinitionList.Contains(treeDefinition))
            {
                index = m_treeDefinitionList.IndexOf(treeDefinition);
                if (index == m_treeDefinitionList.Count - 1) //Tree is already at the bottom
                    return;

                //Sets priority higher than previous tree
                int intTemp = treeDefinition.OrderId;

                // Swap OrderIds with the next tree. For example, 10 and 20 become 20 for this tree
                // and 10 for the next one.
                treeDefinition.OrderId = m_treeDefinitionList[index + 1].OrderId;
                if (intTemp == m_treeDefinitionList[index + 1].OrderId)
                    treeDefinition.OrderId = treeDefinition.OrderId + 10;
                m_treeDefinitionList[index + 1].OrderId = intTemp;

                //Re-orders the datalist
                m_treeDefinitionList.Remove(treeDefinition);
                m_treeDefinitionList.Insert(index + 1, treeDefinition);

                m_treeGroupingControl.ChangeTreeOrder(treeDefinition, index + 1);
            }
        }

        #region Drag and Drop support

        private void SetDragAndDropEvents(Control control)
        {
            control.AllowDrop = true;
            // Both the grouping control and the browser itself are wired, so drags over either one
            // reach the shared executor.
            control.DragEnter += ECBrowser_DragEnter;
            control.DragOver += ECBrowser_DragOver;
            control.DragLeave += ECBrowser_DragLeave;
            control.DragDrop += ECBrowser_DragDrop;
        }

        /// <summary>
        /// A new table is built for each drag event. The ECBrowserId key is always null here, and
        /// the table carries the sender, this control and its extended parameters to the
        /// drag-and-drop executor.
        /// </summary>
        private Hashtable GetHashtableForDragEvent(object sender, DragEventArgs eventArgs)
        {
            return new Hashtable() {
                    { ECBrowserId, null },
                    { DragAndDropArgsSenderKey, sender },
                    { DragAndDropArgsECBrowserControlKey, this },
                    { DragAndDropArgsExtendedParametersKey, ExtendedParameters } };
        }

        private void ECBrowser_DragEnter(object sender, DragEventArgs eventArgs)
        {
            Hashtable ht = GetHashtableForDragEvent(sender, eventArgs);
            AUIDragNDropExecutor.GetInstance().DragEnter(this.Session, ht, eventArgs);
        }

        private void ECBrowser_DragOver(object sender, DragEventArgs eventArgs)
        {
            Hashtable ht = GetHashtableForDragEvent(sender, eventArgs);

            AUIDragNDropExecutor.GetInstance().DragOver(this.Session, ht, eventArgs);
        }

        private void ECBrowser_DragLeave(object sender, EventArgs eventArgs)
        {
            // DragLeave has no DragEventArgs, so null is passed. The table does not use the
            // argument.
            Hashtable ht = GetHashtableForDragEvent(sender, null);
            AUIDragNDropExecutor.GetInstance().DragLeave(this.Session, ht, eventArgs);
        }

        private void ECBrowser_DragDrop(object sender, DragEventArgs eventArgs)
        {
            Hashtable ht = GetHashtableForDragEvent(sender, eventArgs);
            AUIDragNDropExecutor.GetInstance().DragDrop(this.Session, ht, eventArgs);
        }

        #endregion

        /// <summary>
        /// Releases the components of this control and detaches it from the user settings providers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (m_components != null))
            {
                m_components.Dispose();
            }

            // Detach from the static settings provider and its event so the static references no
            // longer keep this control alive.
            TreeDefinitionlUserSettingsProvider.ActiveECBrowserControl = null;
            ECBrowserUserSettingsProvider.ECBrowserUserSettingsChanged -= ECBrowserUserSettingsChanged;

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            m_components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ECBrowser));
            m_toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            m_toolStripContainer.TopToolStripPanel.SuspendLayout();
            m_toolStripContainer.SuspendLayout();
            this.SuspendLayout();

            m_toolStripContainer.BottomToolStripPanelVisible = false;
            resources.ApplyResources(m_toolStripContainer.ContentPanel, "m_toolStripContainer.ContentPanel");
            resources.ApplyResources(m_toolStripContainer, "m_toolStripContainer");
            m_toolStripContainer.LeftToolStripPanelVisible = false;
            m_toolStripContainer.Name = "m_toolStripContainer";
            m_toolStripContainer.RightToolStripPanelVisible = false;
            m_toolStripContainer.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;

            resources.ApplyResources(this, "$this");
            this.Controls.Add(m_toolStripContainer);
            this.Name = "ECBrowser";
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Load += ECBrowserControl_Load;

            m_toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            m_toolStripContainer.TopToolStripPanel.PerformLayout();
            m_toolStripContainer.ResumeLayout(false);
            m_toolStripContainer.PerformLayout();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Internal class of engineering trees browser for default ECTree toolbar provider class.
    /// </summary>
    internal class DefaultECBToolBarProvider : IECBToolBarProvider
    {
        internal const string DEFAULT_ECB_TOOLBAR_REFRESH_ID = "DEFAULT_ECB_TOOLBAR_REFRESH";

        private AUICommandItemList[] m_itemArray;

        /// <summary>
        /// Returns 10000.
        /// </summary>
        public int Priority { get { return 10000; } }

        /// <summary>
        /// Creates the AUICommandItemList array.
        /// </summary>
        /// <param name="extendedParameters"></param>
        private void CreateItemLists(IExtendedParameters extendedParameters)
        {
            // The toolbar is built once and cached. Later calls return the same array regardless
            // of the parameters they pass.
            if (m_itemArray == null)
            {
                List<AUICommandItemList> itemLists =
                    new List<AUICommandItemList>(1)
                    {
                        new AUICommandItemList(typeof(DefaultECBToolBarProvider).FullName, "Default ECBrowser toolbar")
                    };

                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ECBrowser));
                AUICommandItem refreshItem = new AUICommandItem(
                    DEFAULT_ECB_TOOLBAR_REFRESH_ID,
                    LocalizedStrings.RefreshActiveTreeLabel,
                    LocalizedStrings.RefreshActiveTreeToolTip);
                refreshItem.DisplayStyle = (int)DisplayStyle.Image;

                // If no arguments are passed with the refreshItem copy arguments of default provider function parameter.
                refreshItem.CommandArgs = ExtendedParameters.Create(extendedParameters);

                refreshItem.ImageID = "TreeDefinitionRefreshImage";
                refreshItem.CommandArgs["TreeDefinitionRefreshImage"] = (System.Drawing.Bitmap)
                    resources.GetObject("TreeDefinitionRefreshImage");

                itemLists[0].Add(refreshItem);

                m_itemArray = itemLists.ToArray<AUICommandItemList>();
            }
        }

        /// <summary>
        /// Fills the model tree toolbar items.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals")]
        public virtual AUICommandItemList[] GetToolBars(ECSession session, IExtendedParameters extendedParameters)
        {
            CreateItemLists(extendedParameters);
            return m_itemArray;
        }
    }

    /// <summary>
    /// Internal class of engineering trees browser for default ECTree toolbar command executor class.
    /// </summary>
    internal class DefaultECBToolBarCommandExecutor : IAUICommandExecutorExtension
    {
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals")]
        public bool ExecuteCommand(RepositoryConnection connection, string commandID, IExtendedParameters parameters)
        {
            ECBrowserControl ecbParam = null;
            // Commands not addressed to a browser, meaning no ECBrowserId entry or a null one, are
            // declined with false so other executors can handle them.
            if (!((IReadAndRemoveNamedValues<object>)parameters).TryGetValueAs<ECBrowserControl>(ECBrowserControl.ECBrowserId, out ecbParam))
            {
                return false;
            }

            if (ecbParam == null)
            {
                return false;
            }

            switch (commandID)
            {
                case DefaultECBToolBarProvider.DEFAULT_ECB_TOOLBAR_REFRESH_ID:
                    {
                        // Refresh with no active tree still reports the command as handled.
                        if (ecbParam.ActiveTreeDefinition != null)
                            ecbParam.ActiveTreeDefinition.Refresh();

                        return true;
                    }
            }
            return false;
        }
    }
}

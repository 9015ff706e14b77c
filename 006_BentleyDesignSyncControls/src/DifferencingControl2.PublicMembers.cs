using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.ComponentModel;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.Data;
using Bentley.DesignSync.Interfaces;
using Bentley.DesignSync.Support;
using Bentley.ECExchange;
using Bentley.ECExchange.Differencing;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.Logging;
using Bentley.DesignSync.Controls.Differencing;
using Bentley.Exceptions;
using Bentley.ECObjects.Units;
using Bentley.ECObjects.Schema;
using System.Xml.Linq;


namespace Bentley.DesignSync.Controls
{
    public partial class DifferencingControl2 : IDifferencingControlBase
    {
        #region Public Methods

        /// <summary>
        /// Initializes the differencing control.
        /// </summary>
        /// <param name="hostApp">The host app.</param>
        /// <param name="sourceObjectSet">The source object set.</param>
        public override void InitializeControl
        (
            IHostAppDifferencingControl hostApp,
            ISourceObjectSet sourceObjectSet,
            DifferencingControlDisplayMode displayMode
        )
        {
            const string methodName = "InitializeControl";
            s_logger.info("In " + methodName + " method ... ");

            m_hostApplication = hostApp;
            m_sourceObjectSet = sourceObjectSet;
            m_displayMode = displayMode;
            this.DisplayModelButton.Visible = false;

            // The host and the source object set must agree on the AlwaysReject option in the
            // editable modes, because that option decides whether AlwaysReject appears in the
            // change column's choices. The read-only modes hide that column, so a mismatch is
            // allowed there.
            if (hostApp.AlwaysRejectOptionEnabled() != sourceObjectSet.AlwaysRejectOptionEnabled &&
                displayMode != DifferencingControlDisplayMode.Review &&
                displayMode != DifferencingControlDisplayMode.RevisionData)
            {
                string msg = "The 'AlwaysRejected' option has an invalid configuration.";
                s_logger.error(msg);
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new InvalidOperationException(msg));
            }
            
            // Clear the data source while populating the grid.
            this.ObjectsRadGrid.DataSource = null;
            
            // The relationships tab is only needed when relationships appear as their own rows.
            // The plugin list is searched first so that a second initialization does not register
            // a second relationships tab.
            if (null != m_hostApplication && !DisplayRelationshipsAsProperties)
            {
                bool hasRelPlugin = false;
                foreach (ITabPagePlugin plugin in m_pluginManager.TabPagePlugins)
                {
                    if (plugin is RelationshipsTabPagePlugin)
                        hasRelPlugin = true;
                }

                // eliminate duplicates
                if (!hasRelPlugin)
                    m_pluginManager.RegisterTabPagePlugin(new RelationshipsTabPagePlugin());
            }

            if (null != m_hostApplication)
            {
                AddUserColumns();
            }

            SetApplicationSettings();

            // Removing the handler before adding it keeps InitializeControl safe to call more than
            // once; without the removal each call would attach another copy and SplitterMoved
            // would run the handler repeatedly.
            this.splitContainer1.SplitterMoved -= new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);

            ComponentViewHandlerPolicy viewHandlerPolicy;
            if (m_hostApplication != null)
            {
                m_componentViewHandler = m_hostApplication.GetComponentViewHandler();
                if (m_componentViewHandler != null)
                {
                    m_componentViewToolBar = new ComponentViewToolBar();
                    m_componentViewHandler.InstancesSelected += new EventHandler<InstancesSelectedEventArgs>(ViewHandler_InstancesSelected);
                    m_componentViewHandler.DisplayStatusColorsChanging += new OldToNewValueEventHandler<bool>(ViewHandler_DisplayStatusColorsChanging);
                    viewHandlerPolicy = m_componentViewHandler.GetPolicy();
                    if (displayMode == DifferencingControlDisplayMode.Review &&
                        viewHandlerPolicy.SupportsDisplayOfModelVersions.Supported)
                        this.DisplayModelButton.Visible = true;
                }
            }

            // Handlers on the collection from an earlier initialization are detached first, so a
            // collection that is replaced does not keep calling ObjectStatus_AcceptStateChanged on
            // this control.
            if (null != m_objectStatusCollection)
            {
                foreach (IObjectStatus os in m_objectStatusCollection)
                {
                    os.ItemAcceptedStateChanged -= ObjectStatus_AcceptStateChanged;
                }
            }
            m_objectStatusCollection = null;

            bool objectStatusCollectionInitialized = false;
            // The cast is an "as" cast, so a host collection of a different
            // IObjectStatusCollection type is treated like no collection at all and a default one
            // is built and filled.
            m_objectStatusCollection = m_hostApplication.GetObjectStatusCollection() as ObjectStatusCollection;
            if (m_objectStatusCollection == null)
            {
                // not created by host, so we create default one
                m_objectStatusCollection = new ObjectStatusCollection();
                m_objectStatusCollection.SetItemAcceptedStateChangeHandler(ObjectStatus_AcceptStateChanged);
                FillObjectStatusCollection();
            }
            else
            {
                // created by host, don't fill
                objectStatusCollectionInitialized = true;
                // The handler is set in both branches, because the grid filter refresh and the
                // host notification in ObjectStatus_AcceptStateChanged depend on it.
                m_objectStatusCollection.SetItemAcceptedStateChangeHandler(ObjectStatus_AcceptStateChanged);
            }

            // A new info dictionary and row manager are created on each initialization, so rows
            // built for an earlier source object set are not reused.
            m_objectSetInfoDict = new Dictionary<IECKey, ObjectSetInfo>();
            m_gridRowManager = new ObjectGridDataItemManager();

            //Change Column Specific
            BindingList<DataSourceAcceptedState> dataSourceAcceptedStates = new BindingList<DataSourceAcceptedState>();
            dataSourceAcceptedStates.Add(new DataSourceAcceptedState(AcceptState.Accepted));
            dataSourceAcceptedStates.Add(new DataSourceAcceptedState(AcceptState.None));
            if (m_hostApplication.UndecideOptionEnabled())
                dataSourceAcceptedStates.Add(new DataSourceAcceptedState(AcceptState.Undecided));
            if (m_hostApplication.AlwaysRejectOptionEnabled())
                dataSourceAcceptedStates.Add(new DataSourceAcceptedState(AcceptState.AlwaysRejected));
            dataSourceAcceptedStates.Add(new DataSourceAcceptedState(AcceptState.Rejected));
            dataSourceAcceptedStates.Add(new DataSourceAcceptedState(AcceptState.Partial));

            // This assumes the designer defined the change column as a GridViewComboBoxColumn;
            // with any other column type the cast gives null and the next line throws.
            GridViewComboBoxColumn cbcChange = this.ObjectsRadGrid.MasterTemplate.Columns[ACCEPTED_STATE_COLUMNNAME] as GridViewComboBoxColumn;
            cbcChange.DataSource = dataSourceAcceptedStates;
            cbcChange.ValueMember = ACCEPTED_STATE_COLUMNNAME;
            cbcChange.DisplayMember = "DisplayValue";

            // This would add a plugin to the pagecontrol.
            // Plugins would receive events notifying about the row changes.
            // All controls like details tab would initialize all the plugins for particular pages.
            if (m_pluginManager != null)
                m_pluginManager.AddTabPages(this, this.PluginTabControl);

            this.toolStripButtonLoadEqual.Visible = true;
            this.toolStripButtonLoadNew.Visible = true;
            this.toolStripButtonLoadDeleted.Visible = true;
            this.toolStripButtonLoadModified.Visible = true;

            this.PreviewButton.Text = GetTextString("PreviewButton", DiffResources.PREVIEW_STRING);
            this.UpdateButton.Text = GetTextString("UpdateButton", DiffResources.UPDATE_REPOSITORY_STRING);
            this.RejectButton.Text = GetTextString("CancelButton", DiffResources.CANCEL_STRING);
            (ObjectsRadGrid.Columns[ACCEPTED_STATE_COLUMNNAME]).HeaderText = GetTextString("ObjectGridChangeColumnLabel", DiffResources.CHANGE_STRING);

            //always do this, user may switch between regular mode and external version check
            SetPreviewButtonVisibleState();

            // The set of equal instances with modified relationships must be filled before the
            // grid and the counts are built, because GetDiffStatusForDisplay and
            // UpdateStatusLabelCounts read it.
            if (this.DisplayRelationshipsAsProperties)
            {
                FillInstancesWithModifiedRelationshipsHashSet();
            }

            if (m_displayMode == DifferencingControlDisplayMode.Default)
            {
                this.UpdateButton.Visible = true;
                this.RejectButton.Text = DiffResources.CANCEL_STRING;

                foreach (ToolStripItem item in this.AcceptedStateToolStrip2.Items)
                {
                    item.Visible = true;
                }

                if (!m_hostApplication.UndecideOptionEnabled())
                    this.toolStripUndecide.Visible = false;

                (ObjectsRadGrid.Columns[ACCEPTED_STATE_COLUMNNAME]).IsVisible = true;

                this.toolStripSeparatorStatusChange.Visible = true;
            }
            else if (m_displayMode == DifferencingControlDisplayMode.Review ||
                     m_displayMode == DifferencingControlDisplayMode.RevisionData)
            {
                this.UpdateButton.Visible = false;
                this.RejectButton.Text = DiffResources.CLOSE_STRING;

                //hide accepted state strip
                this.toolStripAccept.Visible = false;
                this.toolStripReject.Visible = false;
                this.toolStripUndecide.Visible = false;
                this.toolStripSeparatorAcceptState.Visible = false;
                this.toolStripSeparatorStatusChange.Visible = false;

                (ObjectsRadGrid.Columns[ACCEPTED_STATE_COLUMNNAME]).IsVisible = false;
            }

            // In the read-only modes the selection column and the whole accept strip stay visible
            // only when property grouping on multiple selection is on. Otherwise this hides them
            // again after the regular-mode branch above.
            if (m_displayMode == DifferencingControlDisplayMode.Review ||
                m_displayMode == DifferencingControlDisplayMode.RevisionData)
            {
                if (!this.PropertyGroupOnMultipleSelection)
                {
                    (ObjectsRadGrid.Columns[OBJECT_SELECTEDDISPLAY_COLUMNNAME]).IsVisible = false;
                    foreach (ToolStripItem item in this.AcceptedStateToolStrip2.Items)
                    {
                        item.Visible = false;
                    }
                }
            }

            //only visible in document explorer mode
            if (m_displayMode == DifferencingControlDisplayMode.RevisionData)
            {
                // Document explorer shows every object as unchanged, so equal items are always
                // loaded and the filter buttons and count labels are hidden.
                toolStripButtonLoadEqual.Checked = true;
                toolStripButtonLoadEqual.Visible = false;

                toolStripButtonLoadNew.Visible = false;
                toolStripButtonLoadDeleted.Visible = false;
                toolStripButtonLoadModified.Visible = false;

                (ObjectsRadGrid.Columns[DIFFSTATUS_COLUMNNAME]).IsVisible = false;
                StatusLabelModifiedCount.Visible = false;
                StatusLabelAddedCount.Visible = false;
                StatusLabelDeletedCount.Visible = false;
                StatusLabelUnchangedCount.Visible = false;

                if (m_componentViewToolBar != null)
                    m_componentViewToolBar.ShowPreviewChanges = false;
            }

            // When the host does not allow selecting objects, the user cannot accept or reject. In
            // the editable modes every changed key is then accepted up front, unless the host
            // supplied its own collection with its own states.
            if (!m_hostApplication.AllowObjectsSelection() &&
                m_displayMode != DifferencingControlDisplayMode.Review &&
                m_displayMode != DifferencingControlDisplayMode.RevisionData)
            {
                //mark all rows as accepted
                if (!objectStatusCollectionInitialized)
                {
                    //only mark if not defined by host
                    List<ECKey> changedKeys = GetAllChangedKeys();
                    foreach (ECKey key in changedKeys)
                        SetObjectAcceptedState(key, AcceptState.Accepted, false);
                }

                (ObjectsRadGrid.Columns[ACCEPTED_STATE_COLUMNNAME]).IsVisible = false;
                this.toolStripUndecide.Visible = false;
                this.toolStripReject.Visible = false;
                this.toolStripAccept.Visible = false;
                this.toolStripSeparatorAcceptState.Visible = false;
                this.toolStripSeparatorStatusChange.Visible = false;
            }

            if (null != m_componentViewToolBar && null != m_componentViewHandler)
            {
                m_componentViewToolBar.ShowSelect = true;
                m_componentViewToolBar.SetComponentViewHandler(m_componentViewHandler);
                m_componentViewToolBar.ClearViewAndResetToolBar();
                // Merging moves the component view buttons onto the accept strip. The object count
                // label is then removed and added again so it sits at the end, after the merged
                // items.
                ToolStripManager.Merge(m_componentViewToolBar.GetToolStrip(), this.AcceptedStateToolStrip2);

                this.AcceptedStateToolStrip2.Items.Remove(this.labelObjectCount);
                this.AcceptedStateToolStrip2.Items.Add(this.labelObjectCount);
            }

            // This runs near the end, after the display mode has decided whether the update button
            // is visible.
            SetUpdateButtonEnabledState(true);

            this.SetColumnOrderApplicationSetting();
            // Grid events are attached last, so setting up columns and settings above does not
            // fire the grid handlers halfway through initialization.
            SubscribeToObjectGridEvents(true);
        }

        /// <summary>
        /// Registers the tab page plugin.
        /// </summary>
        /// <param name="plugin">The plugin.</param>
        public override void RegisterTabPagePlugin(ITabPagePlugin plugin)
        {
            m_pluginManager.RegisterTabPagePlugin(plugin);
        }

        /// <summary>
        /// Registers the tab page plugin from an assembly/namespace.
        /// </summary>
        /// <param name="assemblyName">The assembly name.</param>
        /// <param name="typeName">The type name.</param>
        public override void RegisterTabPagePlugin(string assemblyName, string typeName)
        {
            m_pluginManager.RegisterTabPagePlugin(assemblyName, typeName);
        }

        /// <summary>
        /// This runs when an item's accepted state changes in the object status collection. The
        /// cast assumes the event arguments implement IItemAcceptedStateChangedEventArgs; with any
        /// other type, reading ECKey throws.
        /// </summary>
        public void ObjectStatus_AcceptStateChanged(object sender, EventArgs e)
        {
            IItemAcceptedStateChangedEventArgs eventArgs = e as IItemAcceptedStateChangedEventArgs;
            IECKey key = eventArgs.ECKey;
            AcceptState newState = eventArgs.NewValue;

            if (null == key)
                return;

            //refresh filter if user has decided
            if (ObjectsRadGrid.Columns[ACCEPTED_STATE_COLUMNNAME].FilterDescriptor != null && newState != AcceptState.Rejected)
            {
                ObjectsRadGrid.MasterTemplate.Refresh();
                UpdatePluginsAndCounts(true);
            }

            //fire event to host
            this.OnObjectAcceptedStateChanged(key, newState);
        }

        /// <summary>
        /// Expands or collapses all rows of the Telerik grid in the ObjectsView tab.
        /// </summary>
        /// <param name="expanded">True if the rows should be set to expanded.</param>
        public void ExpandRows(bool expanded)
        {
            UtilitiesTelerik.ExpandAllRows(ObjectsRadGrid.MasterTemplate, expanded);
        }

        /// <summary>
        /// Expands or collapses the specified row of the Telerik grid in the ObjectsView tab.
        /// </summary>
        /// <param name="ecKey">The key to expand.</param>
        /// <param name="expanded">True if the rows should be set to expanded.</param>
        public void ExpandRows(IECKey ecKey, bool expanded)
        {
            if (null == ecKey)
                return;

            HashSet<IECKey> ecKeysToExpand = new HashSet<IECKey>();
            ecKeysToExpand.Add(ecKey);

            ExpandRows(ecKeysToExpand, expanded);
        }

        /// <summary>
        /// Expands or collapses the specified rows of the Telerik grid in the ObjectsView tab.
        /// </summary>
        /// <param name="ecKeys">The keys to expand.</param>
        /// <param name="expanded">True if the rows should be set to expanded.</param>
        public void ExpandRows(HashSet<IECKey> ecKeys, bool expanded)
        {
            if (null == ObjectsRadGrid.MasterTemplate.ChildRows)
                return;

            ExpandRows(ObjectsRadGrid.MasterTemplate.ChildRows, ecKeys, expanded);
        }

        /// <summary>
        /// Refreshes the control's views of the source object set and updates the component view's decorators.
        /// </summary>
        public override void RefreshView()
        {
            // The full population runs only when no key list has been kept; otherwise the grid is
            // rebuilt from the kept keys and list source.
            if (null == m_hostApplication)
                return;

            if (null == m_objectsGridViewKeysList)
                PopulateObjectsGridView();
            else
                PopulateObjectsGridView(m_objectsGridViewKeysList, m_objectGridListSource);

            this.UpdateStatusLabelCounts();
        }

        /// <summary>
        /// Creates a preview for the control.
        /// </summary>
        /// <param name="previewChangeSet">The ChangeSet to be previewed.</param>
        public void CreatePreview(Bentley.EC.Persistence.ChangeSet previewChangeSet)
        {
            if (null == m_hostApplication)
            {
                string msg = "InitializeControl method has not been called!";
                s_logger.error(msg);
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new InvalidOperationException(msg));
            }

            // A change set that is null or has no changes produces no preview and no error. Only a
            // control that was never initialized throws here.
            if (null != previewChangeSet && previewChangeSet.HasChanges)
                ProcessPreview(previewChangeSet);
        }

        /// <summary>
        /// Gets the DiffStatus to be displayed for an object in the control.  This may differ
        /// from the status maintained by the source object set.
        /// </summary>
        /// <param name="key">The key of the object to be tested for status</param>
        /// <returns>The status to be displayed for the object.</returns>
        public override DiffStatus GetDiffStatusForDisplay(IECKey key)
        {
            // An equal instance whose relationships changed is shown as Modify when relationships
            // are shown as properties. For all other keys the source object set's status is used.
            // The cast assumes the key is an ECKey.
            if (m_equalInstancesWithModifiedRels.Contains((ECKey)key))
            {
                return DiffStatus.Modified;
            }
            return m_sourceObjectSet.GetStatus(key);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the Plugin Manager.
        /// </summary>
        /// <value>The plugin manager for the control.</value>
        public override PluginManager PluginManager
        {
            get
            {
                return m_pluginManager;
            }
        }

        /// <summary>
        /// Gets or sets the zoom factor.
        /// </summary>
        /// <value>The zoom factor.</value>
        public override double ZoomFactor
        {
            get
            {
                return m_zoomFactor;
            }
            set
            {
                m_zoomFactor = value;
                if (m_componentViewToolBar != null)
                    m_componentViewToolBar.ZoomFactor = m_zoomFactor;
            }
        }

        /// <summary>
        /// Gets or sets the status bar text.
        /// </summary>
        /// <value>The status bar text.</value>
        public string StatusBarText
        {
            get
            {
                return m_statusBarText;
            }
            set
            {
                // A non-empty text gets an etched right border that separates it from the labels
                // beside it. An empty or null text goes back to no border.
                m_statusBarText = value;
                StatusLabelHostText.Text = m_statusBarText;
                StatusLabelHostText.BorderStyle = Border3DStyle.Flat;
                StatusLabelHostText.BorderSides = ToolStripStatusLabelBorderSides.None;

                if (!String.IsNullOrEmpty(m_statusBarText))
                {
                    StatusLabelHostText.BorderStyle = Border3DStyle.Etched;
                    StatusLabelHostText.BorderSides = ToolStripStatusLabelBorderSides.Right;
                }
            }
        }

        /// <summary>
        /// Gets or sets the color to use for highlighting the rows in the Objects grid.
        /// </summary>
        /// <value>The row highlight color.</value>
        public Color? RowHighlightColor
        {
            get
            {
                return m_rowHighlightColor;
            }
            set
            {
                m_rowHighlightColor = value;
                // The color is also pushed to every registered tab plugin, so that plugins
                // registered later do not receive it from this setter.
                foreach (ITabPagePlugin plugin in m_pluginManager.TabPagePlugins)
                {
                    plugin.RowHighlightColor = m_rowHighlightColor;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the preview button is shown.
        /// </summary>
        /// <value>True if the preview button is shown, otherwise false.</value>
        public override bool ShowPreviewButton
        {
            get
            {
                return m_showPreviewButton;
            }
            set
            {
                m_showPreviewButton = value;
                SetPreviewButtonVisibleState();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the "Update Repository" button is enabled.
        /// </summary>
        /// <value>True if the "Update Repository" button is enabled, otherwise false.</value>
        public bool EnableUpdateButton
        {
            get
            {
                return UpdateButton.Enabled;
            }
            set
            {
                // The stored flag is kept apart from the button state, and the getter reads the
                // button itself. The getter can therefore differ from the last value set if
                // SetUpdateButtonEnabledState changes the button.
                m_enableUpdatebutton = value;
                SetUpdateButtonEnabledState(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the GroupBy panel button is shown.
        /// </summary>
        /// <value>True if the GroupBy button is shown, otherwise false.</value>
        public bool ShowObjectsGridGroupPanelButton
        {
            get
            {
                return toolStripGroupBy.Visible;
            }
            set
            {
                toolStripGroupBy.Visible = value;
            }            
        }

        /// <summary>
        /// Gets or sets a value indicating whether the search row button is shown.
        /// </summary>
        /// <value>True if the search row button is shown, otherwise false.</value>
        public bool ShowObjectsGridSearchRowButton
        {
            get
            {
                return toolStripSearchRow.Visible;
            }
            set
            {
                toolStripSearchRow.Visible = value;
            }            
        }

        /// <summary>
        /// Gets or sets a value indicating whether the hierarchical view button is shown.
        /// </summary>
        /// <value>True to show the button, otherwise false.</value>
        public bool ShowHierarchyButton
        {
            get
            {
                return toolStripHierarchy.Visible;
            }
            set
            {
                toolStripHierarchy.Visible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the search row option is enabled.
        /// </summary>
        /// <value>True if the search row option is enabled, otherwise false.</value>
        public bool ShowObjectsGridSearchRow
        {
            get
            {
                return toolStripSearchRow.Checked;
            }
            set
            {
                toolStripSearchRow.Checked = value;
                ToggleSearchRow();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the GroupBy panel is shown.
        /// </summary>
        /// <value>True if the GroupBy panel is shown, otherwise false.</value>
        public bool ShowObjectsGridGroupPanel
        {
            get
            {
                return toolStripGroupBy.Checked;
            }
            set
            {
                toolStripGroupBy.Checked = value;
                ToggleGroupPanel();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the type column is displayed.
        /// </summary>
        /// <value>True to display the type column, otherwise false.</value>
        public bool ShowObjectsGridTypeColumn
        {
            get
            {
                return m_showObjectsGridTypeColumn;
            }
            set
            {
                m_showObjectsGridTypeColumn = value;

                if (this.ObjectsRadGrid.Columns.Contains(OBJECT_TYPE_COLUMNNAME))
                    this.ObjectsRadGrid.Columns[OBJECT_TYPE_COLUMNNAME].IsVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the label column is displayed.
        /// </summary>
        /// <value>True to display the label column, otherwise false.</value>
        public bool ShowObjectsGridLabelColumn
        {
            get
            {
                return m_showObjectsGridLabelColumn;
            }
            set
            {
                m_showObjectsGridLabelColumn = value;

                if (this.ObjectsRadGrid.Columns.Contains(OBJECT_LABEL_COLUMNNAME))
                    this.ObjectsRadGrid.Columns[OBJECT_LABEL_COLUMNNAME].IsVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the ObjectGrid's display state for displaying data Hierarchically or not.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Toggles the ObjectGrid's Hierachical display of data")]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Behavior")]
        public bool HierarchicalView
        {
            get
            {
                return toolStripHierarchy.Checked;
            }
            set
            {
                toolStripHierarchy.Checked = value;
            }

        }

        /// <summary>
        /// Gets or sets a value indicating whether the GroupBy panel is enabled.
        /// </summary>
        /// <value>True if the GroupBy panel is shown, otherwise false.</value>
        public bool EnableObjectsGridGroupPanel
        {
            get
            {
                return this.ObjectsRadGrid.EnableGrouping;
            }
            set
            {
                this.ObjectsRadGrid.EnableGrouping = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can reorder the columns on the ObjectsGrid.
        /// </summary>
        /// <value>True if column reordering is allowed, otherwise false.</value>
        public bool AllowObjectsGridColumnReorder
        {
            get
            {
                return ObjectsRadGrid.AllowColumnReorder;
            }
            set
            {
                ObjectsRadGrid.AllowColumnReorder = value;
            }
        }

        /// <summary>
        /// Gets a value indicates if the component view tool bar will be shown on the parent form
        /// if SetParentToolStrip is called.  It checks to determine if the component view handler is null; 
        /// if it's not null it assumes there will be a component view toobar.
        /// </summary>
        /// <returns>True if the component view toolbar exists</returns>
        public override bool UsesComponentViewToolBar()
        {
            return this.m_componentViewHandler != null;
        }

        /// <summary>
        /// Gets the object status collection currently in use.
        /// </summary>
        /// <value>Object implementing IObjectStatusCollection.</value>
        public override IObjectStatusCollection ObjectStatusCollection
        {
            get
            {
                return m_objectStatusCollection;
            }
        }

        /// <summary>
        /// Gets the host application.
        /// </summary>
        /// <value>
        /// Object implementing IHostAppDifferencingControl.
        /// </value>
        public override IHostAppDifferencingControl HostAppDifferencingControl
        {
            get
            {
                return m_hostApplication;
            }
        }

        /// <summary>
        /// Gets the source object set.
        /// </summary>
        /// <value>
        /// Object implementing ISourceObjectSet.
        /// </value>
        public override ISourceObjectSet SourceObjectSet
        {
            get
            {
                return m_sourceObjectSet;
            }
        }

        /// <summary>
        /// Gets the display mode of the control.
        /// </summary>
        /// <value>
        /// The display mode.
        /// </value>
        public override DifferencingControlDisplayMode DisplayMode
        {
            get
            {
                return m_displayMode;
            }
        }

        /// <summary>
        /// Gets the component view toolbar.
        /// </summary>
        /// <value>The component view toolbar.</value>
        public override ComponentViewToolBar ComponentViewToolBar
        {
            get
            {
                return m_componentViewToolBar;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the toolbar new button is checked.
        /// </summary>
        /// <value>
        ///   True if it is checked.
        /// </value>
        public bool LoadNewItems
        {
            get
            {
                return this.toolStripButtonLoadNew.Checked;
            }

            set
            {
                this.toolStripButtonLoadNew.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the toolbar modified button is checked.
        /// </summary>
        /// <value>
        ///   True if it is checked.
        /// </value>
        public bool LoadModifiedItems
        {
            get
            {
                return this.toolStripButtonLoadModified.Checked;
            }

            set
            {
                this.toolStripButtonLoadModified.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the toolbar deleted button is checked.
        /// </summary>
        /// <value>
        ///   True if it is checked.
        /// </value>
        public bool LoadDeletedItems
        {
            get
            {
                return this.toolStripButtonLoadDeleted.Checked;
            }

            set
            {
                this.toolStripButtonLoadDeleted.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the toolbar equal items button is checked.
        /// </summary>
        /// <value>
        ///   True if it is checked.
        /// </value>
        public bool LoadEqualItems
        {
            get
            {
                return this.toolStripButtonLoadEqual.Checked;
            }

            set
            {
                this.toolStripButtonLoadEqual.Checked = value;
            }
        }

        #endregion

        #region Telerik ObjectGrid related

        /// <summary>
        /// Children are handled before the row itself, so the whole subtree ends in the same
        /// expanded state.
        /// </summary>
        private void ExpandChildRows(GridViewRowInfo gridViewRowInfo, bool expanded)
        {
            if (null == gridViewRowInfo)
                return;

            foreach (GridViewRowInfo childRowInfo in gridViewRowInfo.ChildRows)
            {
                ExpandChildRows(childRowInfo, expanded);
            }
            gridViewRowInfo.IsExpanded = expanded;
        }

        /// <summary>
        /// Recurses through the row collection of the grid to expand or collapse specified rows.
        /// </summary>
        /// <param name="rowsCollection">The rows collection.</param>
        /// <param name="ecKeysToExpand">The ec keys to expand.</param>
        /// <param name="expanded">if set to <c>true</c> [expanded].</param>
        /// <returns>True if a parent row should be expanded.</returns>
        private bool ExpandRows(IEnumerable<GridViewRowInfo> rowsCollection, HashSet<IECKey> ecKeysToExpand, bool expanded)
        {
            if (null == rowsCollection || null == ecKeysToExpand)
                return false;

            bool expandParent = false;
            foreach (GridViewRowInfo rowInfo in rowsCollection)
            {
                GridViewGroupRowInfo groupRowInfo = rowInfo as GridViewGroupRowInfo;
                if (groupRowInfo != null)
                {
                    if (ExpandRows(groupRowInfo.ChildRows, ecKeysToExpand, expanded))
                        rowInfo.IsExpanded = expandParent = true;
                }
                else
                {
                    GridViewDataRowInfo dataRowInfo = rowInfo as GridViewDataRowInfo;
                    if (null != dataRowInfo)
                    {
                        ObjectGridDataItem gridDataItem = dataRowInfo.DataBoundItem as ObjectGridDataItem;
                        if (null != gridDataItem)
                        {
                            // Note that this logic currently only works for ecinstances, and not schemas or ecrelationships.
                            IECKey rowInfoKey = gridDataItem.ObjectSetInfo.ObjectStatusInstance.ECKey;
                            // A row whose own key matches takes the requested state, so collapsing
                            // works for it. A match found among its children always forces the row
                            // open, so the child can be seen.
                            if (null != rowInfoKey && ecKeysToExpand.Contains(rowInfoKey))
                                rowInfo.IsExpanded = expandParent = expanded;

                            if (dataRowInfo.HasChildRows() && ExpandRows(rowInfo.ChildRows, ecKeysToExpand, expanded))
                                rowInfo.IsExpanded = expandParent = true;
                        }
                    }
                }
            }
            return expandParent;
        }

        /// <summary>
        /// Subscribes/unsubscribes to ObjectsGrid events
        /// </summary>
        /// <param name="enable">True to subscribe</param>
        private void SubscribeToObjectGridEvents(bool enable)
        {
            if (!enable)
            {
                ObjectsRadGrid.CellFormatting -= new CellFormattingEventHandler(ObjectsRadGrid_CellFormatting);
                ObjectsRadGrid.RowFormatting -= new RowFormattingEventHandler(ObjectsRadGrid_RowFormatting);
                ObjectsRadGrid.CreateCell -= new GridViewCreateCellEventHandler(ObjectsRadGrid_CreateCell);
                ObjectsRadGrid.CurrentCellChanged -= new CurrentCellChangedEventHandler(ObjectsRadGrid_CurrentCellChanged);
                ObjectsRadGrid.MouseDown -= new MouseEventHandler(ObjectsRadGrid_MouseDown);
                ObjectsRadGrid.SortChanged -= new GridViewCollectionChangedEventHandler(ObjectsRadGrid_SortChanged);
                ObjectsRadGrid.ColumnWidthChanged -= new System.Windows.Forms.ColumnWidthChangedEventHandler(ObjectsRadGrid_ColumnWidthChanged);
                ObjectsRadGrid.Columns.CollectionChanged -= new NotifyCollectionChangedEventHandler(ObjectsRadGrid_ColumnsCollectionChanged);
                ObjectsRadGrid.ContextMenuOpening -= new ContextMenuOpeningEventHandler(ObjectsRadGrid_ContextMenuOpening);
                ObjectsRadGrid.CellBeginEdit -= new GridViewCellCancelEventHandler(ObjectsRadGrid_CellBeginEdit);
                ObjectsRadGrid.ValueChanged -= new EventHandler(ObjectsRadGrid_ValueChanged);
                ObjectsRadGrid.CellValidating -= new CellValidatingEventHandler(ObjectsRadGrid_CellValidating);
                ObjectsRadGrid.CellValueChanged -= new GridViewCellEventHandler(ObjectsRadGrid_CellValueChanged);
                ObjectsRadGrid.CellEditorInitialized -= new GridViewCellEventHandler(ObjectsRadGrid_CellEditorInitialized);
                ObjectsRadGrid.ViewCellFormatting -= new CellFormattingEventHandler(ObjectsRadGrid_ViewCellFormatting);
            }
            else if (!m_objectGridEventsSubscribed)
            {
                ObjectsRadGrid.CellFormatting += new CellFormattingEventHandler(ObjectsRadGrid_CellFormatting);
                ObjectsRadGrid.RowFormatting += new RowFormattingEventHandler(ObjectsRadGrid_RowFormatting);
                ObjectsRadGrid.CreateCell += new GridViewCreateCellEventHandler(ObjectsRadGrid_CreateCell);
                ObjectsRadGrid.CurrentCellChanged += new CurrentCellChangedEventHandler(ObjectsRadGrid_CurrentCellChanged);
                ObjectsRadGrid.MouseDown += new MouseEventHandler(ObjectsRadGrid_MouseDown);
                ObjectsRadGrid.SortChanged += new GridViewCollectionChangedEventHandler(ObjectsRadGrid_SortChanged);
                ObjectsRadGrid.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(ObjectsRadGrid_ColumnWidthChanged);
                ObjectsRadGrid.Columns.CollectionChanged += new NotifyCollectionChangedEventHandler(ObjectsRadGrid_ColumnsCollectionChanged);
                ObjectsRadGrid.ContextMenuOpening += new ContextMenuOpeningEventHandler(ObjectsRadGrid_ContextMenuOpening);
                ObjectsRadGrid.CellBeginEdit += new GridViewCellCancelEventHandler(ObjectsRadGrid_CellBeginEdit);
                ObjectsRadGrid.ValueChanged += new EventHandler(ObjectsRadGrid_ValueChanged);
                ObjectsRadGrid.CellValidating += new CellValidatingEventHandler(ObjectsRadGrid_CellValidating);
                ObjectsRadGrid.CellValueChanged += new GridViewCellEventHandler(ObjectsRadGrid_CellValueChanged);
                ObjectsRadGrid.CellEditorInitialized += new GridViewCellEventHandler(ObjectsRadGrid_CellEditorInitialized);
                ObjectsRadGrid.ViewCellFormatting += new CellFormattingEventHandler(ObjectsRadGrid_ViewCellFormatting);
            }

            m_objectGridEventsSubscribed = enable;
        }

        /// <summary>
        /// The host's text wins when it returns a non-empty string. With no host, or an empty or
        /// null result, the built-in resource string is used.
        /// </summary>
        private string GetTextString(string id, string defaultValue)
        {
            if (null == m_hostApplication)
                return defaultValue;

            string retVal = m_hostApplication.GetControlTextString(id);
            if (!String.IsNullOrEmpty(retVal))
                return retVal;

            return defaultValue;
        }

        #endregion

        /// <summary>
        /// Updates the status labels which show the diff comparison results:
        /// M:x A:x D:x U:x
        /// </summary>
        private void UpdateStatusLabelCounts()
        {
            if (null == m_sourceObjectSet)
                return;

            int modifiedCount = m_sourceObjectSet.GetInstanceKeysWithStatus(DiffStatus.Modified).Count;
            int addedCount = m_sourceObjectSet.GetInstanceKeysWithStatus(DiffStatus.New).Count;
            int deletedCount = m_sourceObjectSet.GetInstanceKeysWithStatus(DiffStatus.Deleted).Count;
            int unchangedCount = m_sourceObjectSet.GetInstanceKeysWithStatus(DiffStatus.Equal).Count;

            // When relationships are shown as properties, equal instances with modified
            // relationships count as modified. For example, 5 modified and 20 unchanged with 3
            // such instances display M 8 and U 17. Otherwise the relationship keys are added to
            // each count.
            if (DisplayRelationshipsAsProperties)
            {
                modifiedCount += m_equalInstancesWithModifiedRels.Count;
                unchangedCount -= m_equalInstancesWithModifiedRels.Count;
            }
            else
            {
                modifiedCount += m_sourceObjectSet.GetRelationshipKeysWithStatus(DiffStatus.Modified).Count;
                addedCount += m_sourceObjectSet.GetRelationshipKeysWithStatus(DiffStatus.New).Count;
                deletedCount += m_sourceObjectSet.GetRelationshipKeysWithStatus(DiffStatus.Deleted).Count;
                unchangedCount += m_sourceObjectSet.GetRelationshipKeysWithStatus(DiffStatus.Equal).Count;
            }

            // Each count is clamped at zero, so an unchanged count that drops below zero after the
            // subtraction above is shown as 0.
            modifiedCount = modifiedCount < 0 ? 0 : modifiedCount;
            addedCount = addedCount < 0 ? 0 : addedCount;
            deletedCount = deletedCount < 0 ? 0 : deletedCount;
            unchangedCount = unchangedCount < 0 ? 0 : unchangedCount;

            StatusLabelModifiedCount.Text = Utilities.GetChangeTextForDiffStatus(DiffStatus.Modified) + " " + modifiedCount.ToString();
            StatusLabelAddedCount.Text = Utilities.GetChangeTextForDiffStatus(DiffStatus.New) + " " + addedCount.ToString();
            StatusLabelDeletedCount.Text = Utilities.GetChangeTextForDiffStatus(DiffStatus.Deleted) + " " + deletedCount.ToString();
            StatusLabelUnchangedCount.Text = Utilities.GetChangeTextForDiffStatus(DiffStatus.Equal) + " " + unchangedCount.ToString();
        }

        internal override void SelectGridRow(IECKey key)
        {
            // Only a row found by the unfiltered search is selected. A key with no row does
            // nothing.
            GridViewDataRowInfo row = FindUnfilteredGridRow(key);
            if(row != null)
            {
                SelectGridRow(row);
            }
        }
    }
}

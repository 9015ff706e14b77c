using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using Bentley.DesignSync.Controls;
using Bentley.DesignSync.Controls.Differencing;
using Bentley.DesignSync.Interfaces;
using Bentley.DesignSync.Support;
using Bentley.ECExchange.Differencing;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Units;
using Bentley.ECExchange.Synchronization;
using Bentley.Units;
using Bentley.Units.Core;

using Telerik.WinControls.UI;
using Bentley.Logging;
using Bentley.ECSystem.Logging;


namespace Bentley.DesignSync.Controls
{
    /// <summary>
    /// Properties TabPagePlugin to display Differences in Properties Grid.
    /// </summary>
    public class PropertiesTabPagePlugin : ITabPagePlugin, IDisposable
    {
        /// <summary>
        /// Bit flags so that one value can record every change type met across the selected
        /// objects. For example, Modified | New is 6. Each member must stay a distinct power of
        /// two, or ChangeTypeValueContains and the reverse map lookup stop working.
        /// </summary>
        [Flags()]
        enum DiffStatusStates
        {
            None = 0,
            Equal = 1,
            Modified = 2,
            New = 4,
            Deleted = 8,
            NonExisting = 16,
        };

        /// <summary>
        /// Records which columns of a row came out different between the selected objects. A set
        /// bit makes that column show the "varies" text instead of a value.
        /// </summary>
        [Flags()]
        enum WhatVaries
        {
            None = 0,
            OldValue = 1,
            NewValue = 2,
            Status = 4,
            AcceptedState = 8,
            DisplayName = 16,
        }


        enum ValueVersion
        {
            New = 0,
            Old,
        }

        /// <summary>
        /// Values 1 and 2 are separate bits and Either is 3, their union.
        /// </summary>
        enum DirectionOfRelatedInstance
        {
            Forward = 1,
            Backward = 2,
            Either = 3,
        }

        private static ILogger s_logger = LoggerManager.CreateLogger("Bentley.DesignSync.Controls.PropertiesTabPagePlugin");
        private const string PROPERTY_SELECTED_COLUMNNAME = "PropertySelected";
        private const string PROPERTY_ACCEPTED_COLUMNNAME = "PropertyAccepted";
        private const string PROPERTY_ACCEPTEDTEXT_COLUMNNAME = "PropertyAcceptedText";
        private const string PROPERTY_OLDVALUE_COLUMNNAME = "PropertyOldValue";
        private const string PROPERTY_NEWVALUE_COLUMNNAME = "PropertyNewValue";

        // Maximum number of characters allowed in a grid cell
        private const int MAX_CELL_STRING_LENGTH = 120;

        private string m_syncIDPropertyName = "";


        //
        // Member variables
        //

        // Reference to the Differencing Control which is hosting this Plug In
        private IHostAppDifferencingControl m_hostApplication = null;

        // The Tab Page object for the Plug In
        private TabPage m_propertyTabPage = null;
        private PropertiesTabPageControl m_propertyTabPageControl = null;

        // Reference differencing control object for accessing ConnectionQualifiers, etc
        private ISourceObjectSet m_sourceObjectSet = null;

        /// <summary>
        /// Maps each DiffStatus to its single flag, so statuses from several objects can be OR-ed
        /// into one DiffStatusStates value.
        /// </summary>
        private Dictionary<DiffStatus, DiffStatusStates> m_diffStatusToDiffStatusStatesMap = null;

        /// <summary>
        /// Reverse lookup. It only accepts a single flag. A combined value such as Modified | New
        /// is not a key, and the indexer would throw.
        /// </summary>
        private Dictionary<DiffStatusStates, DiffStatus> m_diffStatusStatesToDiffstatusMap = null;

        // Reference to the current selection reported to the plugin
        private IList<IObjectStatus> m_diffItems = null;
        /// <summary>
        /// Rebuilt on every population of the grid. It is set back to null when the selection
        /// changes, so callers should read it through SelectedECKeys.
        /// </summary>
        private List<IECKey> m_selectedECKeys = null; // contains row selected in list view with Plugin (when multiple rows are selected
        // m_diffItems contains all the selected rows in List view)

        // Current display mode of the control
        private DifferencingControlDisplayMode m_displayMode = DifferencingControlDisplayMode.Default;
        private IDifferencingControlBase m_differencingControl = null;

        // Initial color of Row Highlighting. Set default color to LightSkyBlue.
        private Color? m_rowHighlightColor = Color.LightSkyBlue;

        /// <summary>
        /// Text shown for a null value. It is filled in by Initialize from the host application, or
        /// from the resource default when the host returns null.
        /// </summary>
        private string m_defaultNullValueString;

        public event System.EventHandler<PropertyAcceptedStateValidatingEventArgs> PropertyAcceptStateValidating;
        public event System.EventHandler<PropertyRowAddingEventArgs> PropertyRowAdding;

        //
        // Constructor: sets up the maps between DiffStatus and DiffStatusStates.
        public PropertiesTabPagePlugin()
        {
            m_diffStatusToDiffStatusStatesMap = new Dictionary<DiffStatus, DiffStatusStates>();
            m_diffStatusToDiffStatusStatesMap.Add(DiffStatus.Deleted, DiffStatusStates.Deleted);
            m_diffStatusToDiffStatusStatesMap.Add(DiffStatus.Equal, DiffStatusStates.Equal);
            m_diffStatusToDiffStatusStatesMap.Add(DiffStatus.Modified, DiffStatusStates.Modified);
            m_diffStatusToDiffStatusStatesMap.Add(DiffStatus.New, DiffStatusStates.New);
            m_diffStatusToDiffStatusStatesMap.Add(DiffStatus.NonExisting, DiffStatusStates.NonExisting);

            m_diffStatusStatesToDiffstatusMap = new Dictionary<DiffStatusStates, DiffStatus>();
            m_diffStatusStatesToDiffstatusMap.Add(DiffStatusStates.Deleted, DiffStatus.Deleted);
            m_diffStatusStatesToDiffstatusMap.Add(DiffStatusStates.Equal, DiffStatus.Equal);
            m_diffStatusStatesToDiffstatusMap.Add(DiffStatusStates.Modified, DiffStatus.Modified);
            m_diffStatusStatesToDiffstatusMap.Add(DiffStatusStates.New, DiffStatus.New);
            m_diffStatusStatesToDiffstatusMap.Add(DiffStatusStates.NonExisting, DiffStatus.NonExisting);
        }

        internal IDifferencingControlBase differencingControl
        {
            get
            {
                return m_differencingControl;
            }
        }
        internal ISourceObjectSet SourceObjectSet
        {
            get
            {
                return m_sourceObjectSet;
            }
        }

        /// <summary>
        /// Never returns null. When no selection has been populated yet, it returns a new empty
        /// list.
        /// </summary>
        internal IList<IECKey> SelectedECKeys
        {
            get
            {
                if (m_selectedECKeys == null)
                {
                    return new List<IECKey>();
                }

                return m_selectedECKeys;
            }
        }

        internal DifferencingControlDisplayMode DisplayMode
        {
            get
            {
                return m_displayMode;
            }
        }

        internal IHostAppDifferencingControl HostAppDifferencingControl
        {
            get
            {
                return m_hostApplication;
            }
        }


        // CR# 225893 MtD: Make it possible to accept/reject multiple inst of instanced rels as a single unit - part 1
        internal bool RelationshipInstanceAcceptStateChange(HashSet<IECKey> relationshipKeys, AcceptState newValue)
        {
            bool retVal = true;
            // An empty or missing key set, or no current selection, counts as success with nothing
            // changed.
            if (m_diffItems == null || relationshipKeys == null)
            {
                return retVal;
            }

            if (relationshipKeys.Count < 1)
            {
                return retVal;
            }

            // Change AcceptedState on relationship inst so that any changes are reflected on relationship properties

            List<IECRelationshipInstance> relInstSelected = new List<IECRelationshipInstance>();
            // Change the Accepted State of relationship instances
            foreach (IECKey relKey in relationshipKeys)
            {
                // Only instances the differencing control accepted are mirrored onto the property
                // statuses. A refused instance is left out, so its row is never shown in a state
                // it does not have.
                bool success = m_differencingControl.SetObjectAcceptedState(relKey, newValue, true);
                if (success)
                {
                    IECRelationshipInstance relInst = m_sourceObjectSet.GetInstance(relKey) as IECRelationshipInstance;
                    if (relInst != null)
                    {
                        relInstSelected.Add(relInst);
                    }
                }
                else
                {
                    retVal = false;
                }
            }

            // Every instance was refused, or none resolved to a relationship instance, so there is
            // no property status to update.
            if (relInstSelected.Count < 1)
            {
                return retVal;
            }

            foreach (IObjectStatus entry in m_diffItems)
            {
                // Property statuses for related items are keyed one of two ways. A single instance
                // uses its sync key string; several instances use the relationship class name (see
                // GetRelatedItemKeyForPropertyCollection). The combined key is tried first.
                string relatedItemCollectionKey = GetRelatedItemKeyForPropertyCollection(relInstSelected);
                IPropertyStatus status;
                if (entry.TryGetValue(relatedItemCollectionKey, out status))
                {
                    status.SetAcceptedState(newValue, true);
                }
                else if (relInstSelected.Count > 1)
                {
                    foreach (IECRelationshipInstance relInst in relInstSelected)
                    {
                        relatedItemCollectionKey = GetRelatedItemKeyForPropertyCollection(relInst);
                        if (entry.TryGetValue(relatedItemCollectionKey, out status))
                        {
                            status.SetAcceptedState(newValue, true);
                        }
                    }
                }
            }

            return retVal;
        }


        /// <summary>
        /// Returns false only when a PropertyAcceptStateValidating handler cancels the change. In
        /// that case no property status is touched. Otherwise every selected object that has a
        /// status for the property gets newValue. Objects without that status are skipped silently.
        /// </summary>
        internal bool PropertyAcceptedStateChange(string propertyName, AcceptState newValue, AcceptState oldValue)
        {
            if (m_diffItems != null)
            {
                if (PropertyAcceptStateValidating != null)
                {
                    // Handlers receive a read-only wrapper, so they cannot change the selection
                    // list.
                    ReadOnlyCollection<IECKey> selectedECKeys = new ReadOnlyCollection<IECKey>(SelectedECKeys);
                    PropertyAcceptedStateValidatingEventArgs valArgs = new PropertyAcceptedStateValidatingEventArgs(selectedECKeys, propertyName, newValue, oldValue);
                    PropertyAcceptStateValidating(this, valArgs);
                    if (valArgs.Cancel)
                    {
                        return false;
                    }
                }
                foreach (IObjectStatus entry in m_diffItems)
                {
                    IPropertyStatus status;
                    if (entry.TryGetValue(propertyName, out status))
                    {
                        status.SetAcceptedState(newValue, true);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the grid from the last selection. It does nothing until the tab page control
        /// exists, because PropertiesGridView reads from that control.
        /// </summary>
        internal void RefreshPropertiesGridView()
        {
            if (m_propertyTabPageControl == null)
            {
                return;
            }
            // The rows are cleared even when there is no stored selection, so a stale grid is
            // never left showing.
            PropertiesGridView.Rows.Clear();
            try
            {
                if (m_diffItems != null)
                {
                    PopulatePropertiesGridView(m_diffItems);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }

        }
        internal bool DisplayRelationshipsAsProperties
        {
            get
            {
                return Utilities.GetDisplayRelationshipsAsProperties(m_hostApplication);
            }
        }

        private bool DisplayNullPropertiesAsAddedDeleted
        {
            get
            {
                return Utilities.GetDisplayNullPropertiesAsAddedDeleted(m_hostApplication);
            }
        }

        private bool HideNullPropertiesThatAreEqual
        {
            get
            {
                return Utilities.GetHideNullEqualProperties(m_hostApplication);
            }
        }

        #region Private Methods

        /// <summary>
        /// Standard dispose pattern. Dispose(true) releases the tab page and its control, and
        /// finalization is suppressed because nothing unmanaged is held here.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// The TabPages to be added to the Differencing Control Tab Page from this plugin
        /// </summary>
        public IList<TabPage> TabPages
        {
            get
            {
                List<TabPage> tabPages = new List<TabPage>();

                m_propertyTabPage = new TabPage();
                m_propertyTabPage.Text = DiffResources.PROPERTIES_STRING;

                m_propertyTabPageControl = new PropertiesTabPageControl(this, m_hostApplication);
                m_propertyTabPageControl.Dock = DockStyle.Fill;
                // A highlight color set before the page existed is only stored in the field. It is
                // applied to the control here.
                if (m_rowHighlightColor.HasValue)
                {
                    m_propertyTabPageControl.RowHighlightColor = m_rowHighlightColor.Value;
                }

                m_propertyTabPage.Controls.Add(m_propertyTabPageControl);
                tabPages.Add(m_propertyTabPage);

                // Change columns of PropertiesControl (DataGridView) - Header Caption, EditType, etc.
                DataGridView dataGridView = PropertiesGridView;
                // The accept column's combo items are rebuilt from scratch. Accepted and Rejected
                // are always offered. Undecided and AlwaysReject depend on host options and the
                // display mode.
                DataGridViewComboBoxColumn cmbColAccepted = dataGridView.Columns[PROPERTY_ACCEPTED_COLUMNNAME] as DataGridViewComboBoxColumn;
                cmbColAccepted.Items.Clear();
                cmbColAccepted.Items.Add(Utilities.GetChangeTextForAcceptedState(AcceptState.Accepted));
                cmbColAccepted.Items.Add(Utilities.GetChangeTextForAcceptedState(AcceptState.Rejected));

                if (m_hostApplication.UndecideOptionEnabled())
                {
                    cmbColAccepted.Items.Add(Utilities.GetChangeTextForAcceptedState(AcceptState.Undecided));
                }
                else
                {
                    // When the host does not allow Undecided, the filter button and the action
                    // button for it are hidden as well, so users cannot filter or set a state that
                    // is not offered.
                    m_propertyTabPageControl.ShowUndecidedToolStripButton.Visible = false;
                    m_propertyTabPageControl.ToolStripButtonUndecideProperty.Visible = false;
                }

                // The always rejected option is available to hostapps only exposing the always reject option and when the
                // differencing control is not read only
                if ((m_displayMode != DifferencingControlDisplayMode.Review) && (m_displayMode != DifferencingControlDisplayMode.RevisionData) &&
                    (m_hostApplication.AlwaysRejectOptionEnabled()))
                {
                    cmbColAccepted.Items.Add(Utilities.GetChangeTextForAcceptedState(AcceptState.AlwaysRejected));
                    m_propertyTabPageControl.ShowAlwaysRejectedToolStripButton.Visible = true;
                }

                // Add a row so that a CellEditor object is set up in the DataGrid
                InitializeGridCellEditor();

                return tabPages;
            }
        }

        /// <summary>
        /// Initialize the Property Value cell editor in the DataGrid.  Internally calls BeginEdit()
        /// and then immediately calls EndEdit().
        /// </summary>
        private void InitializeGridCellEditor()
        {
            DataGridView dataGridView = PropertiesGridView;

            // Add a new row to the grid.  This will automatically select the newly added row,
            // so we need to reset the current cell
            int rowIndex = dataGridView.Rows.Add();
            DataGridViewRow dummyRow = dataGridView.Rows[rowIndex];
            // Rows.Add moves the current cell to the new row. Pointing it at the new-value column
            // makes BeginEdit create that column's editor.
            dataGridView.CurrentCell = dummyRow.Cells[PROPERTY_NEWVALUE_COLUMNNAME];

            // Internally this simply creates the editor object (it does not actually show the editor).
            dataGridView.BeginEdit(false);
            dataGridView.EndEdit();

            // Remove the dummy row when we are finished
            dataGridView.Rows.Remove(dummyRow);
        }

        //
        // Get or set the value indicating the RowHighlighting Color in the RowHighlighting feature.
        public Color? RowHighlightColor
        {
            get
            {
                // Get color whenever it is set by Property TabPage.
                if (m_propertyTabPageControl != null)
                {
                    m_rowHighlightColor = m_propertyTabPageControl.RowHighlightColor;
                }

                return m_rowHighlightColor;
            }
            set
            {
                m_rowHighlightColor = value;

                // It is possible that we will set the color before the TabControl is created. In this case, we only set the variable.
                // we need to set it again when TabPages are created.
                if (m_propertyTabPageControl != null)
                {
                    // A control created later picks up the stored value in TabPages.
                    m_propertyTabPageControl.RowHighlightColor = m_rowHighlightColor.Value;
                }
            }
        }

        /// <summary>
        /// ITabPagePlugin's SettingsFormTabPage property
        /// </summary>
        public TabPage SettingsFormTabPage
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// ITabPagePlugin's SettingsForm_SaveChanges method
        /// </summary>
        public void SettingsForm_SaveChanges()
        {
        }

        /// <summary>
        /// ITabPagePlugin's SettingsForm_CancelChanges method
        /// </summary>
        public void SettingsForm_CancelChanges()
        {
        }

        //
        // ITabPagePlugin's Initialize method
        public void Initialize(IDifferencingControlBase differencingControl)
        {
            Console.WriteLine("Properties Tab Page Initialize method");

            m_hostApplication = differencingControl.HostAppDifferencingControl;
            m_sourceObjectSet = differencingControl.SourceObjectSet;
            m_displayMode = differencingControl.DisplayMode;
            m_differencingControl = differencingControl;
            // A null answer from the host falls back to the resource string, so
            // m_defaultNullValueString is never null after this.
            m_defaultNullValueString = m_hostApplication.GetDefaultNullValueDisplayString();
            if (m_defaultNullValueString == null)
            {
                m_defaultNullValueString = DiffResources.NULL_VALUE_STRING;
            }
        }

        //
        // ITabPagePlugin's AcceptChanges method
        public void AcceptChanges()
        {
            Console.WriteLine("Properties Tab Page AcceptChanges method");
        }

        //
        // ITabPagePlugin's RejectChanges method
        public void RejectChanges()
        {
            Console.WriteLine("Properties Tab Page RejectChanges method");
        }

        //
        // ITabPagePlugin's Close method
        public void Close()
        {
            Console.WriteLine("Properties Tab Page Close method");
        }

        //
        // ITabPagePlugin's SelectionChanged method
        public void SelectionChanged(IList<IObjectStatus> diffItems)
        {
            m_selectedECKeys = null;

            if (diffItems == null)
            {
                return;
            }

            if (m_propertyTabPageControl == null)
            {
                return;
            }

            // Populate the grid with information from the current selection

            m_diffItems = diffItems;
            PopulatePropertiesGridView(diffItems);
        }

        /// <summary>
        /// Order matters. The selected key list is rebuilt before any row is added, because
        /// PropertyRowAdding handlers receive it. Relationship end rows come first, then property
        /// rows, then related item rows. The grid is sorted last.
        /// </summary>
        private void PopulatePropertiesGridView(IList<IObjectStatus> diffItems)
        {
            try
            {
                DataGridView dataGridView = PropertiesGridView;
                dataGridView.Rows.Clear();

                PopulateSelectedECKeysList(diffItems);

                // An empty selection leaves an empty grid and an empty key list.
                if (diffItems.Count == 0)
                {
                    return;
                }

                // Adds Source and Target rows only when exactly one relationship instance is
                // selected. Otherwise it does nothing.
                GenerateRowsForRelationshipView(diffItems);

                // Check if more than one ECClass in selection set - if so intercept common properties only and set comparisons accordingly
                Dictionary<string, List<IObjectStatus>> groupedByClasses = GroupSelectedItemsByClassType(diffItems);
                IEnumerable<IECProperty> propertyCollection = null;

                // With objects of several classes selected, only properties present on every class
                // get a row. With one class, the first object's class definition supplies all
                // properties.
                if (groupedByClasses.Count > 1)
                {
                    // Generate common property set based on commmon classes in the selection-set
                    propertyCollection = GetCommonPropertySet(groupedByClasses);

                }
                else
                {
                    // Generate property set based on properties defined on the class (all properties are newly created or deleted)
                    IECInstance source = m_sourceObjectSet.GetInstance((IECKey)diffItems[0].ECKey);
                    // If the first object cannot be resolved to an instance, propertyCollection
                    // stays null and AddPropertyRows adds nothing.
                    if (source != null)
                    {
                        propertyCollection = source.ClassDefinition;
                    }
                }
                AddPropertyRows(propertyCollection, diffItems);

                if (DisplayRelationshipsAsProperties)
                {

                    // Related item rows are limited to relationship classes that every selected
                    // class takes part in, as source or as target.
                    IEnumerable<IECRelationshipClass> relationshipClassCollection = GetCommonRelationshipClassNamesSet(groupedByClasses);

                    AddRelatedItemsRows(relationshipClassCollection, diffItems);
                }

                m_propertyTabPageControl.SortGrid();
            }
            catch (Exception ex)
            {
                s_logger.error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Counts each property name once per class group. A count equal to the number of groups
        /// means every group has it. For example, with classes A{X,Y}, B{X,Z} and C{X,Y}, X scores
        /// 3 of 3 and is kept, Y scores 2 and is dropped. A group whose first object has no
        /// instance adds no counts, so no property can reach the total.
        /// </summary>
        private IEnumerable<IECProperty> GetCommonPropertySet(Dictionary<string, List<IObjectStatus>> groupedByClasses)
        {
            Dictionary<string, int> propertyScoreBoard = new Dictionary<string, int>();
            List<IECProperty> commonProperties = new List<IECProperty>();
            IECInstance sampleInstance = null;
            // Determine number of selected classes, and determine if any (and which properties are common to all selected classes)
            foreach (KeyValuePair<string, List<IObjectStatus>> entry in groupedByClasses)
            {

                IECInstance nextInstance = m_sourceObjectSet.GetInstance((IECKey)entry.Value[0].ECKey);
                if (nextInstance != null)
                {
                    // The property objects returned come from the last class that resolved. Common
                    // properties are looked up by name on that class.
                    sampleInstance = nextInstance;
                    foreach (IECProperty property in nextInstance.ClassDefinition)
                    {
                        if (!propertyScoreBoard.ContainsKey(property.Name))
                        {
                            propertyScoreBoard.Add(property.Name, 0);
                        }
                        propertyScoreBoard[property.Name] = propertyScoreBoard[property.Name] + 1;

                    }

                }
            }

            int numOfClasses = groupedByClasses.Count;
            foreach (KeyValuePair<string, int> entry in propertyScoreBoard)
            {
                if (numOfClasses == entry.Value)
                {
                    // all selected classes have this property
                    commonProperties.Add(sampleInstance.ClassDefinition[entry.Key]);

                }
            }
            return commonProperties;
        }
        // Prepare property grid to be populated...create GridView rows for each property (various attributes are set correctly, based on what varies amongst selected items)
        private void AddPropertyRows(IEnumerable<IECProperty> propertyCollection, IList<IObjectStatus> diffItems)
        {
            // A null property collection, such as when the single selected object has no instance,
            // adds no rows.
            if (propertyCollection == null || diffItems == null)
            {
                return;
            }

            DataGridView dataGridView = PropertiesGridView;

            // Built only once, on the first property that has a PropertyRowAdding handler, and
            // shared by all property rows in this pass.
            ReadOnlyCollection<IECKey> selectedECKeys = null;

            foreach (IECProperty ecProperty in propertyCollection)
            {
                string oldValueString = string.Empty;
                string newValueString = string.Empty;
                DiffStatus propertyDiffStatus = DiffStatus.NonExisting;
                DiffStatusStates propertyDiffStatusStates = DiffStatusStates.None;
                AcceptState propertyAcceptedState = AcceptState.None;
                bool allReadOnly = false;
                WhatVaries varies = WhatVaries.None;
                // Starts true and becomes false as soon as one selected object passes both
                // filters. So a row is shown when at least one object would show it, and hidden
                // only when every object is filtered out.
                bool hideRow = true;
                int selectionCount = 0; // TR#189110 DifferencingControl: Row not displayed if only one property attribute has a changed status
                bool hostAppDef = false;
                if (PropertyRowAdding != null)
                {
                    if (selectedECKeys == null)
                    {
                        selectedECKeys = new ReadOnlyCollection<IECKey>(m_selectedECKeys);
                    }

                    PropertyRowAddingEventArgs valArgs = new PropertyRowAddingEventArgs(ecProperty.Name, selectedECKeys);
                    PropertyRowAdding(this, valArgs);
                    if (valArgs.Cancel)
                    {
                        // A cancelled property gets no row, and no property status is created for
                        // it.
                        continue;
                    }
                    if (valArgs.SetReadOnly)
                    {
                        // The handler can only make a row read-only. It cannot undo read-only
                        // state coming from the property statuses.
                        allReadOnly = true;
                    }
                }
                foreach (IObjectStatus objStat in diffItems)
                {

                    ECKey key = (ECKey)objStat.ECKey;

                    // Despite its name, true here means this object is filtered out
                    // (FilterOnDiffStatus and FilterOnAcceptState return true to hide).
                    bool selectRow = false;
                    bool isOldValueNull = false;


                    // CR# 223357 KK Single Post: IgnoreNullValuesDefault doesnt work.
                    bool isNewValueNull = false;
                    DiffStatus curPropertyDiffStatus = GetPropertyDiffStatus(key, ecProperty.Name);

                    //Filter on objects diff status
                    if (FilterOnDiffStatus(curPropertyDiffStatus))
                    {
                        selectRow = true;
                    }
                    // This must run before GetPropertyStatus. The sync ID name it sets makes
                    // GetPropertyRowReadOnly lock that property on New objects.
                    SetSyncIDPropertyName(objStat, curPropertyDiffStatus);
                    // The first object always records its status. A later differing status marks
                    // Status as varying, but its flag is still OR-ed in, so Deleted and Equal
                    // together can be detected further down.
                    if (curPropertyDiffStatus != propertyDiffStatus || selectionCount == 0)
                    {
                        if (selectionCount != 0)
                        {
                            varies |= WhatVaries.Status;
                        }
                        else
                        {
                            propertyDiffStatus = curPropertyDiffStatus;
                        }
                        propertyDiffStatusStates |= m_diffStatusToDiffStatusStatesMap[curPropertyDiffStatus];
                    }

                    // Once the new values are known to vary, later objects are not asked for them,
                    // to save lookups on large selections.
                    if ((varies & WhatVaries.NewValue) != WhatVaries.NewValue)
                    {
                        DisplayValue displayValue = GetPropertyDisplayValue(key, ecProperty.Name, PropertyValueVersion.Source, curPropertyDiffStatus);
                        string sNewValue = displayValue.Value;
                        isNewValueNull = displayValue.IsNull;

                        if (displayValue.HostAppOverride)
                        {
                            hostAppDef = true;
                        }
                        if (selectionCount == 0)
                        {
                            newValueString = sNewValue;
                        }
                        // For the first object this branch is never needed, because newValueString
                        // was just set to the same value.
                        if (newValueString != sNewValue)
                        {
                            if (selectionCount != 0)
                            {
                                varies |= WhatVaries.NewValue;
                            }
                            else
                            {
                                newValueString = sNewValue;
                            }
                        }
                    }

                    if ((varies & WhatVaries.OldValue) != WhatVaries.OldValue)
                    {
                        DisplayValue displayValue = GetPropertyDisplayValue(key, ecProperty.Name, PropertyValueVersion.Target, curPropertyDiffStatus);
                        string sOldValue = displayValue.Value;
                        isOldValueNull = displayValue.IsNull;

                        if (displayValue.HostAppOverride)
                        {
                            hostAppDef = true;
                        }
                        if (selectionCount == 0)
                        {
                            oldValueString = sOldValue;
                        }
                        if (oldValueString != sOldValue)
                        {
                            if (selectionCount != 0)
                            {
                                varies |= WhatVaries.OldValue;
                            }
                            else
                            {
                                oldValueString = sOldValue;
                            }
                        }
                    }

                    // TR#186033-Single Post Differencing - Should not see empty attributes for equal properties
                    if (HideNullPropertiesThatAreEqual)
                    {
                        // If both the new and the old value of the property are empty (null) there is no change - no need to display such a row
                        if (isNewValueNull)
                        {
                            if (isOldValueNull)
                            {
                                selectRow = true;
                            }
                        }
                    }

                    //
                    // Filter on object accepted state
                    IPropertyStatus propertyStatus = GetPropertyStatus(objStat, ecProperty.Name, curPropertyDiffStatus);

                    AcceptState curPropertyAcceptedState = propertyStatus.AcceptedState;

                    if (FilterOnAcceptState(curPropertyAcceptedState))
                    {
                        selectRow = true;
                    }

                    //
                    // Determine if accepted states vary across the selected rows
                    if (curPropertyAcceptedState != propertyAcceptedState)
                    {
                        if (selectionCount != 0)
                        {
                            varies |= WhatVaries.AcceptedState;
                            allReadOnly = true;
                        }
                        else
                        {
                            propertyAcceptedState = curPropertyAcceptedState;
                        }
                    }
                    // CR#225903 - If a property is read only, the grid row should be read only
                    bool propertyStatusIsReadOnly = propertyStatus.IsReadOnly;
                    if (propertyStatusIsReadOnly)
                    {
                        allReadOnly = true;
                    }

                    // Reached only when neither filter rejected this object, so the row is needed.
                    if (!selectRow)
                    {
                        hideRow = false;
                    }

                    selectionCount++;

                    // Past 5000 objects the scan stops at the first object once any column already
                    // varies, because the row will show "varies" anyway. Later objects then get no
                    // property status from this loop, and their status flags are not OR-ed in.
                    // With nothing varying, every object is still checked.
                    if (selectionCount > 5000)
                    {
                        if (SomethingChanged(varies))
                        {
                            break;
                        }
                    }
                } // END foreach SELECTED ROW OBJECT

                if (!hideRow)
                {
                    // Process Row for Return
                    int rowIndex = dataGridView.Rows.Add();
                    DataGridViewRow currRow = dataGridView.Rows[rowIndex];

                    currRow.Tag = ecProperty;

                    // Italic marks a row that sums up several selected objects.
                    if (diffItems.Count > 1)
                    {
                        currRow.DefaultCellStyle.Font = new Font(Control.DefaultFont, FontStyle.Italic);
                    }
                    currRow.Cells["PropertyName"].Value = GetPropertyDisplayName(ecProperty);

                    if (allReadOnly)
                    {
                        currRow.Cells[PROPERTY_SELECTED_COLUMNNAME].ReadOnly = true;
                        currRow.Cells[PROPERTY_ACCEPTED_COLUMNNAME].ReadOnly = true;
                    }

                    // A row is pre-ticked only when it is editable and no object reports Equal for
                    // the property.
                    bool rowSelected = GetRowSelected(propertyDiffStatusStates, allReadOnly);
                    HandleCheckBoxColumn(currRow, rowSelected, allReadOnly);

                    if ((varies & WhatVaries.OldValue) == WhatVaries.OldValue)
                    {
                        HandleValueColForECProps(currRow, null, DiffResources.VARIES_STRING, ecProperty.Name, PropertyValueVersion.Target, hostAppDef);
                    }
                    else
                    {
                        // When the values do not vary, the first object's key is passed so the
                        // cell can carry its property value and get array or unit formatting.
                        HandleValueColForECProps(currRow, diffItems[0].ECKey, oldValueString, ecProperty.Name, PropertyValueVersion.Target, hostAppDef);
                    }

                    if ((varies & WhatVaries.NewValue) == WhatVaries.NewValue)
                    {
                        HandleValueColForECProps(currRow, null, DiffResources.VARIES_STRING, ecProperty.Name, PropertyValueVersion.Source, hostAppDef);
                    }
                    else
                    {
                        HandleValueColForECProps(currRow, diffItems[0].ECKey, newValueString, ecProperty.Name, PropertyValueVersion.Source, hostAppDef);
                    }

                    if ((varies & WhatVaries.Status) == WhatVaries.Status)
                    {
                        currRow.Cells["PropertyChangeType"].Value = DiffResources.VARIES_STRING;
                    }
                    else
                    {
                        currRow.Cells["PropertyChangeType"].Value = Utilities.GetChangeTextForDiffStatus(propertyDiffStatus);
                        currRow.DefaultCellStyle.ForeColor = Utilities.GetTextColorForDiffStatus(propertyDiffStatus);
                    }

                    // A Deleted and Equal mix is shown as conflicting, as are differing accepted
                    // states. Otherwise the combo shows the common state, and it is left empty for
                    // None.
                    if (((varies & WhatVaries.AcceptedState) == WhatVaries.AcceptedState) ||
                       (ChangeTypeValueContains(propertyDiffStatusStates, DiffStatusStates.Deleted) &&
                        ChangeTypeValueContains(propertyDiffStatusStates, DiffStatusStates.Equal)))
                    {
                        currRow.Cells[PROPERTY_ACCEPTEDTEXT_COLUMNNAME].Value = DiffResources.CONFLICTING_STRING;
                    }
                    else
                    {
                        if (propertyAcceptedState != AcceptState.None)
                        {
                            currRow.Cells[PROPERTY_ACCEPTED_COLUMNNAME].Value = Utilities.GetChangeTextForAcceptedState(propertyAcceptedState);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks changeTypeValues to see if they have any bits from diffStatus.
        /// </summary>
        private static bool ChangeTypeValueContains(DiffStatusStates changeTypeValues, DiffStatusStates diffStatus)
        {
            return (changeTypeValues & diffStatus) == diffStatus;
        }
        /// <summary>
        /// True if any of the four value or state bits is set. DisplayName is not checked, so a
        /// varying name alone does not end the scan early.
        /// </summary>
        private static bool SomethingChanged(WhatVaries varies)
        {
            if ((varies & WhatVaries.AcceptedState) == WhatVaries.AcceptedState)
            {
                return true;
            }
            if ((varies & WhatVaries.NewValue) == WhatVaries.NewValue)
            {
                return true;
            }
            if ((varies & WhatVaries.OldValue) == WhatVaries.OldValue)
            {
                return true;
            }
            if ((varies & WhatVaries.Status) == WhatVaries.Status)
            {
                return true;
            }
            return false;
        }

        //
        // Categorize (based on the class name) all selected items into category buckets (for further processing)
        private static Dictionary<string, List<IObjectStatus>> GroupSelectedItemsByClassType(IList<IObjectStatus> diffItems)
        {
            Dictionary<string, List<IObjectStatus>> groupItemsByClass = new Dictionary<string, List<IObjectStatus>>();
            foreach (IObjectStatus entry in diffItems)
            {
                string className = entry.ECKey.ClassName;
                List<IObjectStatus> statusList;
                groupItemsByClass.TryGetValue(className, out statusList);
                if (statusList == null)
                {
                    statusList = new List<IObjectStatus>();
                    groupItemsByClass.Add(className, statusList);
                }
                statusList.Add(entry);

            }
            return groupItemsByClass;
        }

        public void SelectionCleared()
        {
            Console.WriteLine("Properties Tab Page SelectionCleared method");

            try
            {
                ClearPropertiesGridView();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        //
        // Dispose method
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_propertyTabPage != null)
                {
                    m_propertyTabPage.Dispose();
                }

                if (m_propertyTabPageControl != null)
                {
                    m_propertyTabPageControl.Dispose();
                }
            }
        }

        //
        // When a single relationship instance is selected, add rows for its source and target ends
        private void GenerateRowsForRelationshipView(IList<IObjectStatus> diffItems)
        {
            if (diffItems == null || diffItems.Count != 1)
            {
                return;
            }
            IObjectStatus objStatus = diffItems[0];
            ECKey ecKey = (ECKey)objStatus.ECKey;
            DiffStatus diffStatus = m_sourceObjectSet.GetStatus(objStatus.ECKey);

            //
            // Check if diff item is a relationship instance, and if so, must be displayed in a particular way
            IECRelationshipInstance rel = m_sourceObjectSet.GetInstance(ecKey) as IECRelationshipInstance;
            if (rel == null)
            {
                return;
            }
            //
            // Add a specific row for the source end

            DataGridView dataGridView = PropertiesGridView;

            int rowIndex = dataGridView.Rows.Add();
            DataGridViewRow currRow = dataGridView.Rows[rowIndex];
            // Provisional color from the relationship's status. Each case below overwrites it with
            // the end object's status, except the Modified case when both ends resolve to null.
            currRow.DefaultCellStyle.ForeColor = Utilities.GetTextColorForDiffStatus(diffStatus);

            DataGridViewDisableCheckBoxCell cellPropSelected = (DataGridViewDisableCheckBoxCell)currRow.Cells[PROPERTY_SELECTED_COLUMNNAME];
            cellPropSelected.Value = true;
            // The ticked, disabled box marks the end rows as always included and not open to
            // selection.
            cellPropSelected.Enabled = false;

            currRow.Cells["PropertyName"].Value = DiffResources.SOURCE_STRING;

            currRow.Cells["PropertyChangeType"].Value = Utilities.GetChangeTextForDiffStatus(diffStatus);
            currRow.Cells[PROPERTY_ACCEPTED_COLUMNNAME].Value = "";
            IECKey targetInstKey;
            DiffStatus diffStat;
            switch (diffStatus)
            {
                case DiffStatus.Deleted:
                    currRow.Cells[PROPERTY_NEWVALUE_COLUMNNAME].Value = "";
                    currRow.Cells[PROPERTY_NEWVALUE_COLUMNNAME].Style.BackColor = System.Drawing.SystemColors.ControlLight;
                    currRow.Cells[PROPERTY_OLDVALUE_COLUMNNAME].Value = m_hostApplication.GetObjectLabel(rel.Source);
                    targetInstKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey(rel.Source, true, true);
                    diffStat = m_sourceObjectSet.GetStatus(targetInstKey);
                    currRow.DefaultCellStyle.ForeColor = Utilities.GetTextColorForDiffStatus(diffStat);
                    currRow.Cells["PropertyChangeType"].Value = Utilities.GetChangeTextForDiffStatus(diffStat);
                    AddECKeyToPropertyCell(currRow.Cells[PROPERTY_OLDVALUE_COLUMNNAME], targetInstKey);
                    break;
                case DiffStatus.Equal:
                case DiffStatus.New:
                    currRow.Cells[PROPERTY_NEWVALUE_COLUMNNAME].Value = m_hostApplication.GetObjectLabel(rel.Source);
                    currRow.Cells[PROPERTY_OLDVALUE_COLUMNNAME].Value = "";
                    currRow.Cells[PROPERTY_OLDVALUE_COLUMNNAME].Style.BackColor = System.Drawing.SystemColors.ControlLight;
                    targetInstKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey(rel.Source, true, true);
                    diffStat = m_sourceObjectSet.GetStatus(targetInstKey);
                    currRow.DefaultCellStyle.ForeColor = Utilities.GetTextColorForDiffStatus(diffStat);
                    currRow.Cells["PropertyChangeType"].Value = Utilities.GetChangeTextForDiffStatus(diffStat);
                    AddECKeyToPropertyCell(currRow.Cells[PROPERTY_NEWVALUE_COLUMNNAME], targetInstKey);
                    break;
                case DiffStatus.Modified:
                    // A modified relationship may point at different objects in the two versions,
                    // so both versions of the end are fetched. Where both exist, the original
                    // end's status is written last and wins for color and change text.
                    IECInstance newRelSource = m_sourceObjectSet.GetRelationshipEndPoint(ecKey, ECRelationshipEnd.Source, PropertyValueVersion.Source);
                    currRow.Cells[PROPERTY_NEWVALUE_COLUMNNAME].Value = newRelSource == null ? "" : m_hostApplication.GetObjectLabel(newRelSource);
                    if (newRelSource != null)
                    {
                        targetInstKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey(newRelSource, true, true);
                        diffStat = m_sourceObjectSet.GetStatus(targetInstKey);
                        currRow.DefaultCellStyle.ForeColor = Utilities.GetTextColorForDiffStatus(diffStat);
                        currRow.Cells["PropertyChangeType"].Value = Utilities.GetChangeTextForDiffStatus(diffStat);
                        AddECKeyToPropertyCell(currRow.Cells[PROPERTY_NEWVALUE_COLUMNNAME], targetInstKey);
                    }

                    IECInstance oldRelSource = m_sourceObjectSet.GetRelationshipEndPoint(ecKey, ECRelationshipEnd.Source, PropertyValueVersion.Target);
                    currRow.Cells[PROPERTY_OLDVALUE_COLUMNNAME].Value = oldRelSource == null ? "" : m_hostApplication.GetObjectLabel(oldRelSource);
                    if (oldRelSource != null)
                    {
                        targetInstKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey(oldRelSource, true, true);
                        diffStat = m_sourceObjectSet.GetStatus(targetInstKey);
                        currRow.DefaultCellStyle.ForeColor = Utilities.GetTextColorForDiffStatus(diffStat);
                        currRow.Cells["PropertyChangeType"].Value = Utilities.GetChangeTextForDiffStatus(diffStat);
                        AddECKeyToPropertyCell(currRow.Cells[PROPERTY_OLDVALUE_COLUMNNAME], targetInstKey);
                    }
                    break;
            }
            // End rows are display-only. Their accepted state is handled through the relationship
            // instance itself.
            currRow.ReadOnly = true;

            rowIndex = dataGridView.Rows.Add();
            currRow = dataGridView.Rows[rowIndex];

            cellPropSelected = (DataGridViewDisableCheckBoxCell)currRow.Cells[PROPERTY_SELECTED_COLUMNNAME];
            cellPropSelected.Value = true;
            cellPropSelected.Enabled = false;
            currRow.Cells["PropertyName"].Value = DiffResources.TARGET_STRING;

            currRow.Cells["PropertyChangeType"].Value = Utilities.GetChangeTextForDiffStatus(diffStatus);
            currRow.Cells[PROPERTY_ACCEPTED_COLUMNNAME].Value = "";
            // Reset to the relationship's own status before the target switch, so no value left
            // over from the source row is used.
            diffStat = diffStatus;
            switch (diffStatus)
            {
                case DiffStatus.Deleted:
                    currRow.Cells[PROPERTY_NEWVALUE_COLUMNNAME].Style.BackColor = System.Drawing.SystemColors.ControlLight;
                    currRow.Cells[PROPERTY_NEWVALUE_COLUMNNAME].Value = "";
                    currRow.Cells[PROPERTY_OLDVALUE_COLUMNNAME].Value = m_hostApplication.GetObjectLabel(rel.Target);
                    targetInstKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey(rel.Target, true, true);
                    diffStat = m_sourceObjectSet.GetStatus(targetInstKey);
                    currRow.DefaultCellStyle.ForeColor = Utilities.GetTextColorForDiffStatus(diffStat);
                    currRow.Cells["PropertyChangeType"].Value = Utilities.GetChangeTextForDiffStatus(diffStat);
                    AddECKeyToPropertyCell(currRow.Cells[PROPERTY_OLDVALUE_COLUMNNAME], targetInstKey);
                    break;
                case DiffStatus.Equal:
                case DiffStatus.New:
                    currRow.Cells[PROPERTY_NEWVALUE_COLUMNNAME].Value = m_hostApplication.GetObjectLabel(rel.Target);
                    targetInstKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey(rel.Target, true, true);
                    diffStat = m_sourceObjectSet.GetStatus(targetInstKey);
                    currRow.DefaultCellStyle.ForeColor = Utilities.GetTextColorForDiffStatus(diffStat);
                    currRow.Cells["PropertyChangeType"].Value = Utilities.GetChangeTextForDiffStatus(diffStat);
                    AddECKeyToPropertyCell(currRow.Cells[PROPERTY_NEWVALUE_COLUMNNAME], targetInstKey);
                    currRow.Cells[PROPERTY_OLDVALUE_COLUMNNAME].Value = "";
                    currRow.Cells[PROPERTY_OLDVALUE_COLUMNNAME].Style.BackColor = System.Drawing.SystemColors.ControlLight;
                    break;
                case DiffStatus.Modified:
                    IECInstance newRelTarget = m_sourceObjectSet.GetRelationshipEndPoint(ecKey, ECRelationshipEnd.Target, PropertyValueVersion.Source);
                    currRow.Cells[PROPERTY_NEWVALUE_COLUMNNAME].Value = newRelTarget == null ? "" : m_hostApplication.GetObjectLabel(newRelTarget);
                    if (newRelTarget != null)
                    {
                        targetInstKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey(newRelTarget, true, true);
                        diffStat = m_sourceObjectSet.GetStatus(targetInstKey);
                        currRow.DefaultCellStyle.ForeColor = Utilities.GetTextColorForDiffStatus(diffStat);
                        currRow.Cells["PropertyChangeType"].Value = Utilities.GetChangeTextForDiffStatus(diffStat);
                        AddECKeyToPropertyCell(currRow.Cells[PROPERTY_NEWVALUE_COLUMNNAME], targetInstKey);
                    }

                    IECInstance oldRelTarget = m_sourceObjectSet.GetRelationshipEndPoint(ecKey, ECRelationshipEnd.Target, PropertyValueVersion.Target);
                    currRow.Cells[PROPERTY_OLDVALUE_COLUMNNAME].Value = oldRelTarget == null ? "" : m_hostApplication.GetObjectLabel(oldRelTarget);
                    if (oldRelTarget != null)
                    {
                        targetInstKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey(oldRelTarget, true, true);
                        diffStat = m_sourceObjectSet.GetStatus(targetInstKey);
                        currRow.DefaultCellStyle.ForeColor = Utilities.GetTextColorForDiffStatus(diffStat);
                        currRow.Cells["PropertyChangeType"].Value = Utilities.GetChangeTextForDiffStatus(diffStat);
                        AddECKeyToPropertyCell(currRow.Cells[PROPERTY_OLDVALUE_COLUMNNAME], targetInstKey);
                    }
                    break;
            }
            currRow.ReadOnly = true;
        }

        //
        // Assign a Tag property to the grid cell that leads to an ECKey; used in Hyperlink approach to navigating to related item
        private static void AddECKeyToPropertyCell(DataGridViewCell propGridCell, IECKey syncKey)
        {
            List<IECKey> relItemKeys = new List<IECKey>();
            relItemKeys.Add(syncKey);
            propGridCell.Tag = relItemKeys;

            propGridCell.Style.Font = Utilities.GetFontForHyperlink(propGridCell.Style.Font);
        }

        //
        // Use by ITabPagePlugin's SelectionCleared method
        private void ClearPropertiesGridView()
        {
            try
            {
                DataGridView dataGridView = PropertiesGridView;
                dataGridView.Rows.Clear();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        // Process column value for ECProperty - handle individual EC Property types here..
        void HandleValueColForECProps(DataGridViewRow currRow, IECKey ecKey, string valueString, string propertyName, PropertyValueVersion valueVersion, bool hostAppdefinedValue)
        {
            DataGridViewCell cellObj = GetValueColumnCell(currRow, valueVersion);
            cellObj.Value = valueString;

            // With a null key, as on "varies" cells, no property value is fetched and the tag
            // stays unset.
            IECPropertyValue malProperty = null;
            if (ecKey != null)
            {
                malProperty = m_sourceObjectSet.GetECPropertyValue((IECKey)ecKey, propertyName, valueVersion);

            }
            if (malProperty != null)
            {
                cellObj.Tag = malProperty;
            }

            // If the value displayed is from the hostapp in the Form of an attr override, it should not be a formatted unit or array or "Varies" etc
            if (hostAppdefinedValue || valueString == DiffResources.VARIES_STRING)
            {
                return;
            }
            else
            {
                // Primitive arrays are formatted here. Everything else goes to ApplyUnitSpec,
                // which reads the tag set just above and leaves the text alone when there is no
                // tag.
                if (malProperty != null && ECTypeHelper.IsPrimitiveArray(malProperty.Type))
                {
                    cellObj.Value = GetDisplayStringForArray(malProperty);
                }
                else
                {

                    ApplyUnitSpec(cellObj);
                }
            }
        }

        /// <summary>
        /// Formats a primitive array as bracketed items followed by one unit label. For example,
        /// stored values 1, 2 and 3 with a display unit of m give "[1][2][3] m". A null item gives
        /// "[]". Non-array values fall back to ToString.
        /// </summary>
        private static string GetDisplayStringForArray(IECPropertyValue propArray)
        {
            if (propArray == null)
            {
                return string.Empty;
            }

            if (!ECTypeHelper.IsPrimitiveArray(propArray.Type))
            {
                return propArray.ToString();
            }

            IECArrayValue array = propArray as IECArrayValue;
            if (array == null)
            {
                return propArray.ToString();
            }
            try
            {
                Unit unit = StandardUnits.NONE;
                bool converted = false;
                UnitSpecification unitSpec = Utilities.GetUnitSpec(propArray);
                DisplayUnitSpecification unitDisplaySpec = null;
                if (unitSpec != null)
                {
                    unit = unitSpec.Unit;

                    unitDisplaySpec = UnitDisplayPreferences.Current.GetDisplayUnitSpecification(propArray, unitSpec, System.Globalization.CultureInfo.CurrentCulture);
                    // Values are converted to the display unit only when the unit system can
                    // convert between it and the storage unit. Otherwise the raw strings and the
                    // storage unit label are kept.
                    if (unitDisplaySpec.DisplayUnit != null && unitDisplaySpec.DisplayUnit.CanConvertBetween(unitSpec.Unit))
                    {
                        converted = true;
                        unit = unitDisplaySpec.DisplayUnit;
                    }
                }

                StringBuilder display = new StringBuilder();
                for (int i = 0; i < array.Count; ++i)
                {
                    IECPropertyValue value = array[i];
                    // Null entries in the array are skipped completely and leave no brackets.
                    if (value != null)
                    {
                        string t = string.Empty;
                        if (value != null && !value.IsNull)
                        {
                            if (converted)
                            {
                                t = Utilities.ConvertFromStorageToDisplayUnits(unitSpec, unitDisplaySpec, value);
                            }
                            else
                            {
                                t = value.StringValue;
                            }
                        }

                        // Format:  "[1][2][3]"
                        display.Append("[" + t + "]");
                    }
                }

                // The label is appended once for the whole array, not once per item.
                if (StandardUnits.NONE != unit)
                {
                    string temp = unit.ShortLabel;
                    if (!string.IsNullOrEmpty(temp))
                    {
                        display.Append(" " + temp);
                    }
                }

                return display.ToString();
            }
            catch (Exception ex)
            {
                s_logger.error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Original values go in the old-value column and every other version goes in the new-value
        /// column. Returns null for a null row.
        /// </summary>
        private static DataGridViewCell GetValueColumnCell(DataGridViewRow currRow, PropertyValueVersion valueVersion)
        {
            if (currRow == null)
            {
                return null;
            }

            string colName = PROPERTY_NEWVALUE_COLUMNNAME;
            if (valueVersion == PropertyValueVersion.Target)
            {
                colName = PROPERTY_OLDVALUE_COLUMNNAME;
            }
            DataGridViewCell cellObj = currRow.Cells[colName];
            return cellObj;
        }
        /// <summary>
        /// A read-only row is never left ticked, and its box is disabled whatever value the caller
        /// asked for.
        /// </summary>
        private static void HandleCheckBoxColumn(DataGridViewRow currRow, bool rowSelected, bool gridRowReadOnly)
        {
            DataGridViewDisableCheckBoxCell cellPropSelected = (DataGridViewDisableCheckBoxCell)currRow.Cells[PROPERTY_SELECTED_COLUMNNAME];
            if (gridRowReadOnly)
            {
                rowSelected = false;
            }
            cellPropSelected.Value = rowSelected;
            cellPropSelected.Enabled = !gridRowReadOnly;
        }
        // Return the status instance for the property, create one if not found already.
        private IPropertyStatus GetPropertyStatus(IObjectStatus parentObjectStatus, string propertyName, DiffStatus propertyDiffStatus)
        {

            IPropertyStatus propStatus = null;
            if (!parentObjectStatus.TryGetValue(propertyName, out propStatus))
            {
                bool gridRowReadOnly = GetPropertyRowReadOnly(parentObjectStatus, propertyName, propertyDiffStatus);
                AcceptState propertyAcceptedState = SetInitialPropertyStatus(parentObjectStatus, propertyDiffStatus, gridRowReadOnly);

                // TFS Task 157539: PM: Default "Ignore Null Values" Programmatically When there are Differences
                bool ignoreThisError = false;
                // With IgnoreNullValuesDefault on, an editable Undecided property whose current
                // value is null starts out as Rejected and is flagged as ignored.
                if (propertyAcceptedState == AcceptState.Undecided && !gridRowReadOnly)
                {
                    ignoreThisError = DefaultNullPropertyToRejected(propertyName, parentObjectStatus.ECKey);
                    if (ignoreThisError)
                    {
                        propertyAcceptedState = AcceptState.Rejected;
                    }
                }

                // Set up the new status and add to the parent status instance.
                parentObjectStatus.Add(propertyName, gridRowReadOnly, propertyAcceptedState, ignoreThisError);

                // Lookup the status that we just added (so that the data view gets updated)
                propStatus = parentObjectStatus[propertyName];
            }
            return propStatus;
        }

        // If in constructed/relationship view, set up the property status instance correctly, based on what data is set in the original class (see TR: 157324)
        private AcceptState SetInitialPropertyStatus(IObjectStatus currentSelection, DiffStatus propertyDiffStatus, bool gridRowReadOnly)
        {
            DiffStatus itemDiffStatus = m_sourceObjectSet.GetStatus(currentSelection.ECKey);
            // If the item was deleted or the property is unchanged, there is no accepted state
            if (itemDiffStatus == DiffStatus.Deleted || propertyDiffStatus == DiffStatus.Equal)
            {
                return AcceptState.None;
            }


            AcceptState propertyAcceptedState = currentSelection.AcceptedState;
            if (currentSelection.AcceptedState == AcceptState.Partial)
            {
                propertyAcceptedState = AcceptState.Undecided;
            }

            // If property is read-only in this mode, accepted state must be "Accepted"   - see CR#204739
            if (gridRowReadOnly)
            {
                if (propertyDiffStatus == DiffStatus.Modified || propertyDiffStatus == DiffStatus.New || propertyDiffStatus == DiffStatus.Deleted)
                {
                    propertyAcceptedState = AcceptState.Accepted;
                }
            }

            return propertyAcceptedState;
        }
        /// <summary>
        /// TFS Task 157539: PM: Default "Ignore Null Values" Programmatically When there are Differences.  This method returns
        /// true if IgnoreNullValuesDefault has been defaulted to true by the host app AND the property is value null.
        /// </summary>
        private bool DefaultNullPropertyToRejected(string propertyName, IECKey ecKeyObj)
        {
            if (!m_sourceObjectSet.IgnoreNullValuesDefault)
            {
                return false;
            }

            IECPropertyValue ecPropValue = m_sourceObjectSet.GetECPropertyValue(ecKeyObj, propertyName, PropertyValueVersion.Source);

            if (ecPropValue == null || ecPropValue.IsNull)
            {
                return true;
            }

            return false;
        }

        // Used to enable row selection - not enabled for certain scenarios, and certainly not for Property Rows which havent been modified in any way (Equal diff status)
        private bool GetPropertyRowReadOnly(IObjectStatus parentObjectStatus, string propertyName, DiffStatus propertyDiffStatus)
        {
            bool readOnlyRow = false;
            DiffStatus elemDiffStatus = m_sourceObjectSet.GetStatus(parentObjectStatus.ECKey);
            if (propertyDiffStatus == DiffStatus.Equal)
            {
                readOnlyRow = true;
            }
            else if (elemDiffStatus == DiffStatus.Deleted)
            {
                readOnlyRow = true;
            }
            else if (IsSyncID(propertyName))
            {
                readOnlyRow = true;
            }

            return readOnlyRow;
        }

        /// <summary>
        /// False for a read-only row, and false when any selected object reports Equal.
        /// </summary>
        private static bool GetRowSelected(DiffStatusStates propertyDiffStatusStates, bool gridRowIsReadOnly)
        {
            if (gridRowIsReadOnly)
            {
                return false;
            }

            if ((propertyDiffStatusStates & DiffStatusStates.Equal) == DiffStatusStates.Equal)
            {
                return false;
            }

            return true;
        }

        // Return true if the property is the sync ID property
        private bool IsSyncID(string propertyName)
        {
            bool isSyncId = false;
            if (m_syncIDPropertyName.Length != 0 && m_syncIDPropertyName == propertyName)
            {
                isSyncId = true;
            }
            return isSyncId;
        }

        //
        // Get PropertyDiffStatus, diffStatus will be used to determine row displayType in the Properties grid.
        // This method can only be used to determine the specific rowdiff status. There is a specific implementation
        // Of this process in the Relationship do not use this code to determine diff status in the method
        private DiffStatus GetPropertyDiffStatus(IECKey ecKey, string propertyName)
        {
            DiffStatus elemDiffStatus = m_sourceObjectSet.GetStatus(ecKey);

            // Check if element is new or has been deleted
            if (elemDiffStatus == DiffStatus.Deleted || elemDiffStatus == DiffStatus.New)
            {
                return elemDiffStatus;
            }

            DiffStatus propertyDiffStatus;
            if (m_sourceObjectSet.IsPropertyModified(ecKey, propertyName))
            {
                if (DisplayNullPropertiesAsAddedDeleted)
                {
                    propertyDiffStatus = DiffStatus.Modified;

                    // Set the property diff status to New if the previous property value is null.
                    IECPropertyValue previousValue = m_sourceObjectSet.GetECPropertyValue(ecKey, propertyName, PropertyValueVersion.Target);
                    if (previousValue == null || previousValue.IsNull)
                    {
                        propertyDiffStatus = DiffStatus.New;
                    }
                    else
                    {
                        // Set the property diff status to Deleted if the current property value is null
                        IECPropertyValue currentValue = m_sourceObjectSet.GetECPropertyValue(ecKey, propertyName, PropertyValueVersion.Source);
                        if (currentValue == null || currentValue.IsNull)
                        {
                            propertyDiffStatus = DiffStatus.Deleted;
                        }
                    }
                }
                else
                {
                    propertyDiffStatus = DiffStatus.Modified;
                }
            }
            else
            {
                propertyDiffStatus = DiffStatus.Equal;
            }

            return propertyDiffStatus;
        }

        //
        // This method should be used to construct the Related Item rows in the Property Table.  rows will only be created for diffitems which
        // pass the FilterOnDiffStatusOrAcceptState filter
        private void AddRelatedItemsRows(IEnumerable<IECRelationshipClass> relationshipClassCollection, IList<IObjectStatus> diffItems)
        {
            //
            // Relationships in properties view are customer driven, ensure it is turned on
            if (!DisplayRelationshipsAsProperties)
            {
                return;
            }

            foreach (IECRelationshipClass relClass in relationshipClassCollection)
            {
                // Under Either, an object with both forward and backward instances is given its
                // backward ones in the first row. The extra Forward call gives those objects a row
                // for their forward instances.
                List<IObjectStatus> objInstanceToAsymmetricRelInstanceMap = AddRelatedItemRow(relClass, diffItems, DirectionOfRelatedInstance.Either);
                if (objInstanceToAsymmetricRelInstanceMap.Count > 0)
                {
                    // RelClass is asymmetric AND items are not broken out by Direction (i.e. clicking one or more will have impact on all instances of the instanced relationship) - 
                    // also, by convention, Forward direction relationshipIntances are preferred over Backward relationship instances, SO remove bothe instance sets from the map, and generate a row which shows instaces in both directions
                    AddRelatedItemRow(relClass, diffItems, DirectionOfRelatedInstance.Forward);
                }

            }
        }

        // This method creates a row for the specified relationshipCLass.  If the relationship instance turns out to be one that needs to be broken out (as
        // defined in the method), additional rows are created for each relationshipInstance in that relationship class which satisfies the filtering constraints
        private List<IObjectStatus> AddRelatedItemRow(IECRelationshipClass relClass, IList<IObjectStatus> diffItems, DirectionOfRelatedInstance dirOfRelatedInstance)
        {
            string displayName = string.Empty;
            DiffStatus curDiffStatus = DiffStatus.NonExisting;
            DiffStatusStates diffStatusStates = DiffStatusStates.None;
            HashSet<IECKey> relationshipECKeys = new HashSet<IECKey>();
            HashSet<IECKey> newValECKeys = new HashSet<IECKey>();
            HashSet<IECKey> origValECKeys = new HashSet<IECKey>();
            HashSet<IECKey> newValBreakOut = new HashSet<IECKey>();
            HashSet<IECKey> oldValBreakOut = new HashSet<IECKey>();
            Dictionary<IECKey, HashSet<IECKey>> instToRelationshipMap = new Dictionary<IECKey, HashSet<IECKey>>();
            AcceptState curAccState = AcceptState.None;
            bool gridRowIsReadOnly = false;
            WhatVaries varies = WhatVaries.None;
            bool hideRow = true;
            int selectionCount = 0;
            bool breakOutCheck = false;
            // Break-out applies only to classes unbounded on both ends. It is switched off for the
            // whole row as soon as one object lacks instances or does not need break-out.
            if (Support.Utility.RelationshipCardinalityUnboundedOnBothEnds(relClass))
            {
                breakOutCheck = true;
            }
            List<IObjectStatus> instanceToAsymmetricRelInstanceMap = new List<IObjectStatus>();
            foreach (IObjectStatus entry in diffItems)
            {
                // 1. Get list of all relationship instances associated with the object.
                // This list of relationshipInst has additional layer of filtering as well -  only
                // those RelInst for which this class should be displayed will be returned.
                List<IECRelationshipInstance> relInstances = null;
                switch (dirOfRelatedInstance)
                {

                    case DirectionOfRelatedInstance.Forward:  // Use Forward pointing instances of the relationship class
                        relInstances = GetRelationshipsInvolvingObject(entry.ECKey, relClass, RelatedInstanceDirection.Forward);
                        break;
                    case DirectionOfRelatedInstance.Backward: // Use Backward pointing instance of the relationship class
                        relInstances = GetRelationshipsInvolvingObject(entry.ECKey, relClass, RelatedInstanceDirection.Backward);
                        break;
                    case DirectionOfRelatedInstance.Either: // Use all related instances in the customDisplayMap list
                        List<IECRelationshipInstance> relFwd = GetRelationshipsInvolvingObject(entry.ECKey, relClass, RelatedInstanceDirection.Forward);
                        List<IECRelationshipInstance> relBack = GetRelationshipsInvolvingObject(entry.ECKey, relClass, RelatedInstanceDirection.Backward);
                        if (relFwd.Count > 0 && relBack.Count > 0)
                        {
                            instanceToAsymmetricRelInstanceMap.Add(entry);
                            // Clearing the forward list makes this pass use the backward instances
                            // for such objects. The forward ones are covered by the Forward pass.
                            relFwd.Clear();
                        }
                        relInstances = relFwd.Count > 0 ? relFwd : relBack;
                        break;
                }
                // An object with no instances adds nothing to the row, but it still turns
                // break-out off for the whole class.
                if (relInstances == null || relInstances.Count == 0)
                {
                    // reset the break out flag - because the relationship does not exist in this direction
                    breakOutCheck = false;
                    continue;
                }
                if (breakOutCheck)
                {
                    // NR: reset the break out flag if its not necessary - because we dont want to break out Asymmetric relationships - as in "Original" and 2 other instances which mean same as "Original"
                    bool decide = IsRelatedItemsBreakOutRequired(entry, relInstances);
                    if (!decide)
                    {
                        breakOutCheck = false;
                    }
                }
                //
                // 2. Get Relationship DisplayName - and ensure the display name remains constant across all relationship instances
                string curdisplayName = Utilities.GetRelationshipAsPropertyTypeLabel(m_hostApplication, relInstances[0], m_sourceObjectSet.GetInstance(entry.ECKey));
                // The label comes from the first instance only. It is assumed to be the same for
                // every instance of this object.
                if (displayName != curdisplayName)
                {
                    if (selectionCount != 0)
                    {
                        varies |= WhatVaries.DisplayName;
                    }
                    else
                    {
                        displayName = curdisplayName;
                    }
                }

                //
                // 3. Get the DiffStatusState values
                bool selectRow = false;
                // Relationship status runs in parallel with the property path: the first object
                // sets the reference and later differences mark Status as varying, while every
                // status flag is still OR-ed in.
                DiffStatus curRelDiffStatus = GetRelationshipDiffStatus(entry.ECKey, relInstances);
                if (FilterOnDiffStatus(curRelDiffStatus))
                {
                    selectRow = true;
                }
                if (curRelDiffStatus != curDiffStatus || selectionCount == 0)
                {
                    if (selectionCount != 0)
                    {
                        varies |= WhatVaries.Status;
                    }
                    else
                    {
                        curDiffStatus = curRelDiffStatus;
                    }
                    diffStatusStates |= m_diffStatusToDiffStatusStatesMap[curRelDiffStatus];
                }

                //
                // 4. Get New/Original Related Item Keys
                HashSet<IECKey> newRelatedECKeys = GetRelatedECKeys(entry.ECKey, relInstances, PropertyValueVersion.Source, curRelDiffStatus);
                // The sets are merged whether or not they differ, so the row's hyperlink tag
                // covers every related item of every selected object.
                if (!newValECKeys.SetEquals(newRelatedECKeys))
                {
                    if (selectionCount != 0)
                    {
                        varies |= WhatVaries.NewValue;
                        newValECKeys.UnionWith(newRelatedECKeys);
                    }
                    else
                    {

                        newValECKeys.UnionWith(newRelatedECKeys);
                    }
                }

                HashSet<IECKey> origRelatedECKeys = GetRelatedECKeys(entry.ECKey, relInstances, PropertyValueVersion.Target, curRelDiffStatus);
                if (!origValECKeys.SetEquals(origRelatedECKeys))
                {
                    if (selectionCount != 0)
                    {
                        varies |= WhatVaries.OldValue;
                        origValECKeys.UnionWith(origRelatedECKeys);
                    }
                    else
                    {
                        origValECKeys.UnionWith(origRelatedECKeys);
                    }

                }

                //
                // 5. Get the accepted state of the related items
                AcceptState curRelAccState = AcceptState.None;
                // CR# 224434 KK(EA-S07-07) Undecided state is being displayed for changes that are at default values when toggling between views
                // UQ#45697 Corrupted changeset w/ "New" checking in an element without accepting "properties"
                DiffStatus diffStat = m_differencingControl.GetDiffStatusForDisplay(entry.ECKey);
                // Objects shown as Equal or Deleted get no accepted state for their related items,
                // even if the relationship instances have one.
                switch (diffStat)
                {
                    case DiffStatus.Equal:
                    case DiffStatus.Deleted:
                        break;
                    default:
                        curRelAccState = GetRelationshipAcceptState(relInstances);
                        break;
                }

                if (FilterOnAcceptState(curRelAccState))
                {
                    selectRow = true;
                }
                if (curRelAccState != curAccState)
                {
                    if (selectionCount != 0)
                    {
                        varies |= WhatVaries.AcceptedState;
                    }
                    else
                    {
                        curAccState = curRelAccState;
                    }
                }

                // Read-only for any one object makes the whole row read-only. Objects whose own
                // check passes still have their property status updated.
                bool rowPropReadOnly = GetRelationshipRowReadOnly(entry.ECKey, relInstances, diffStatusStates);
                if (rowPropReadOnly)
                {
                    gridRowIsReadOnly = true;
                }
                else
                {
                    // JRR TR#184308 Changing accepted state for a related item should not affect the source element state.
                    UpdateRelationshipPropertyStatus(entry, relInstances, curRelAccState);
                }


                //
                // Update the information for CR#204925 and CR#204931
                if (breakOutCheck)
                {

                    // After the first object, only related items added or removed for every object
                    // so far are kept, by intersection. For example, if object 1 added {A, B} and
                    // object 2 added {B, C}, only B is broken out.
                    if (selectionCount != 0)
                    {
                        if (curRelDiffStatus == DiffStatus.New)
                        {
                            newValBreakOut.IntersectWith(newRelatedECKeys);
                        }
                        else if (curRelDiffStatus == DiffStatus.Deleted)
                        {
                            oldValBreakOut.IntersectWith(origRelatedECKeys);
                        }
                        else if (curRelDiffStatus == DiffStatus.Modified)
                        {
                            //Check to see if there are any differences in old and new ITEM list
                            newValBreakOut.IntersectWith(Utilities.GetAddedKeys(newRelatedECKeys, origRelatedECKeys));
                            oldValBreakOut.IntersectWith(Utilities.GetRemovedKeys(newRelatedECKeys, origRelatedECKeys));
                        }
                    }
                    else
                    {
                        // The first object's added and removed items start the candidate sets.
                        if (curRelDiffStatus == DiffStatus.New)
                        {
                            newValBreakOut.UnionWith(newRelatedECKeys);
                        }
                        else if (curRelDiffStatus == DiffStatus.Deleted)
                        {
                            oldValBreakOut.UnionWith(origRelatedECKeys);
                        }
                        else if (curRelDiffStatus == DiffStatus.Modified)
                        {
                            //Check to see if there are any differences in old and new ITEM list
                            newValBreakOut.UnionWith(Utilities.GetAddedKeys(newRelatedECKeys, origRelatedECKeys));
                            oldValBreakOut.UnionWith(Utilities.GetRemovedKeys(newRelatedECKeys, origRelatedECKeys));
                        }
                    }

                    HashSet<IECKey> intersection = new HashSet<IECKey>(newValBreakOut);
                    intersection.UnionWith(oldValBreakOut);

                    // Prunes the map to the current candidates and adds this object's instances
                    // that reach them.
                    UpdateBreakOutDisplayKeyMap(instToRelationshipMap, intersection, relInstances);
                }

                // Set up the Key to be used for tree-node-data if this node is selected
                // This differs from the non-constructed view, when that information is not available
                // in a selection set.
                // It is NOT important to check for instanced relationships here - because when asymmetric relationships
                // are generated, it relies on all relationshipKeys which are opposite from the current diffItem keys to be added here 
                foreach (IECRelationshipInstance relInstance in relInstances)
                {
                    relationshipECKeys.Add(Utilities.GetSyncKey(relInstance));
                }


                //
                // Filter on "row hidden" based on previous filtering steps
                if (!selectRow)
                {
                    hideRow = false;
                }

                selectionCount++;
                if (selectionCount > 5000)
                {
                    if (SomethingChanged(varies))
                    {
                        break;
                    }
                }
            } // END foreach SELECTED ROW OBJECT

            if (!hideRow)
            {

                // CR#225893 PM: MtD - Individual Instances of Related items should have accept states..so add the row as normal, with all instnaces shown.
                // Dont select a row which has multiple instances - because its impossible to understand what changed
                bool rowSelected = GetRowSelected(diffStatusStates, gridRowIsReadOnly);
                if (breakOutCheck)
                {
                    rowSelected = false;
                }
                AddRelatedItemRowToGrid(diffItems, relationshipECKeys, displayName, diffStatusStates, newValECKeys, origValECKeys, curAccState, gridRowIsReadOnly, varies, rowSelected);

                if (breakOutCheck)
                {
                    AddBrokenOutRelatedItemsRows(displayName, instToRelationshipMap, gridRowIsReadOnly, varies, diffItems);
                }
            }


            return instanceToAsymmetricRelInstanceMap;
        }

        /// <summary>
        /// Adds the rows for the new and deleted relationship instances of each broken out related item.
        /// </summary>
        private void AddBrokenOutRelatedItemsRows(string relClassDisplayName, Dictionary<IECKey, HashSet<IECKey>> breakOutDisplayKeyMap, bool owningRowGridReadOnly, WhatVaries owningRowWhatVaries, IList<IObjectStatus> diffItems)
        {
            if (breakOutDisplayKeyMap.Count < 2 && !owningRowGridReadOnly)
            {
                return;
            }

            if ((owningRowWhatVaries & WhatVaries.Status) == WhatVaries.Status)
            {
                return;
            }

            foreach (IECKey relatedKey in breakOutDisplayKeyMap.Keys)
            {
                HashSet<IECKey> relationshipKeys = breakOutDisplayKeyMap[relatedKey];
                HashSet<IECKey> newRelationshipKeys = new HashSet<IECKey>();
                HashSet<IECKey> deletedRelationshipKeys = new HashSet<IECKey>();
                // Instances in other states are left out, so only added and removed links get
                // their own rows.
                foreach (IECKey relKey in relationshipKeys)
                {
                    DiffStatus relDiffStatus = m_sourceObjectSet.GetStatus(relKey);
                    if (relDiffStatus == DiffStatus.New)
                    {
                        newRelationshipKeys.Add(relKey);
                    }
                    else if (relDiffStatus == DiffStatus.Deleted)
                    {
                        deletedRelationshipKeys.Add(relKey);
                    }
                }

                AddBrokenOutRelatedItemRowsForKey(relatedKey, newRelationshipKeys, relClassDisplayName, diffItems);
                AddBrokenOutRelatedItemRowsForKey(relatedKey, deletedRelationshipKeys, relClassDisplayName, diffItems);
            }
        }

        /// <summary>
        /// Adds a single row for the related item, covering the relationship instances passed in that pass the filters.
        /// </summary>
        private void AddBrokenOutRelatedItemRowsForKey(IECKey relatedInstancekey, HashSet<IECKey> relationshipKeys, string relClassDisplayName, IList<IObjectStatus> diffItems)
        {
            if (relatedInstancekey == null || relationshipKeys == null)
            {
                return;
            }

            WhatVaries varies = WhatVaries.None;
            DiffStatus curDiffStatus = DiffStatus.NonExisting;
            DiffStatusStates diffStatusStates = DiffStatusStates.None;
            AcceptState curAccState = AcceptState.None;
            bool gridRowIsReadOnly = false;
            int selectionCount = 0;
            bool hideRow = true;
            // Unlike the property loop, a filtered instance is skipped before it changes the
            // status, the state or the read-only flag.
            foreach (IECKey relKey in relationshipKeys)
            {
                IObjectStatus relStatus = m_differencingControl.GetObjectStatusInstance(relKey);
                DiffStatus relDiffStatus = m_sourceObjectSet.GetStatus(relKey);
                if (FilterOnDiffStatus(relDiffStatus))
                {
                    continue;
                }

                if (relDiffStatus != curDiffStatus || selectionCount == 0)
                {
                    if (selectionCount != 0)
                    {
                        varies |= WhatVaries.Status;
                    }
                    else
                    {
                        curDiffStatus = relDiffStatus;
                    }
                    diffStatusStates |= m_diffStatusToDiffStatusStatesMap[relDiffStatus];
                }

                AcceptState relAccState = relStatus.AcceptedState;
                if (FilterOnAcceptState(relAccState))
                {
                    continue;
                }

                if (relAccState != curAccState)
                {
                    if (selectionCount != 0)
                    {
                        varies |= WhatVaries.AcceptedState;
                    }
                    else
                    {
                        curAccState = relAccState;
                    }
                }

                bool relReadOnly = relStatus.IsReadOnly;
                if (relReadOnly)
                {
                    gridRowIsReadOnly = true;
                }
                else
                {
                    IECRelationshipInstance relInst = m_sourceObjectSet.GetInstance(relKey) as IECRelationshipInstance;
                    if (relInst != null)
                    {
                        List<IECRelationshipInstance> relInstances = new List<IECRelationshipInstance>();
                        relInstances.Add(relInst);
                        // An editable instance's accepted state is copied to the property status
                        // of every selected object, keyed by that single instance.
                        foreach (IObjectStatus entry in diffItems)
                        {
                            UpdateRelationshipPropertyStatus(entry, relInstances, relAccState);
                        }
                    }
                }

                hideRow = false;
                selectionCount++;
            }

            if (hideRow)
            {
                return;
            }

            HashSet<IECKey> newRelatedECKeys = new HashSet<IECKey>();
            HashSet<IECKey> oldRelatedECKeys = new HashSet<IECKey>();
            string changeLabel = "";
            // The set of instances passed in holds either added or removed instances, so one flag
            // normally decides the label. New is checked first.
            if ((diffStatusStates & DiffStatusStates.New) == DiffStatusStates.New)
            {
                newRelatedECKeys.Add(relatedInstancekey);
                changeLabel = DiffResources.ADDED_STRING;
            }
            else if ((diffStatusStates & DiffStatusStates.Deleted) == DiffStatusStates.Deleted)
            {
                oldRelatedECKeys.Add(relatedInstancekey);
                changeLabel = DiffResources.DELETED_STRING;
            }

            bool rowSelected = GetRowSelected(diffStatusStates, gridRowIsReadOnly);
            relClassDisplayName = relClassDisplayName + "[" + changeLabel + "]";
            AddRelatedItemRowToGrid(diffItems, relationshipKeys, relClassDisplayName, diffStatusStates, newRelatedECKeys, oldRelatedECKeys, curAccState, gridRowIsReadOnly, varies, rowSelected);
        }

        /// <summary>
        /// Adds a row for related items to the grid.  Returns false if the row was cancelled by a PropertyRowAdding handler.
        /// </summary>
        private bool AddRelatedItemRowToGrid(IList<IObjectStatus> diffItems, HashSet<IECKey> relationshipsKeys, string relClassDisplayName, DiffStatusStates changeTypeValues, HashSet<IECKey> newRelatedECKeys, HashSet<IECKey> oldRelatedECKeys, AcceptState acceptedVal, bool gridRowIsReadOnly, WhatVaries varies, bool rowSelected)
        {
            if (PropertyRowAdding != null)
            {
                ReadOnlyCollection<IECKey> selectedECKeys = new ReadOnlyCollection<IECKey>(m_selectedECKeys);
                string relClassName = "";
                if (relationshipsKeys.Count > 0)
                {
                    IECRelationshipInstance relInst = m_sourceObjectSet.GetInstance(relationshipsKeys.First()) as IECRelationshipInstance;
                    if (relInst != null)
                    {
                        relClassName = ((IECInstance)relInst).ClassDefinition.Name;
                    }
                }

                RelatedItemsAsPropertyRowAddingEventArgs valArgs = new RelatedItemsAsPropertyRowAddingEventArgs(relClassName, selectedECKeys);
                PropertyRowAdding(this, valArgs);
                if (valArgs.Cancel)
                {
                    return false;
                }
                if (valArgs.SetReadOnly)
                {
                    gridRowIsReadOnly = true;
                }
            }

            DataGridView dataGridView = PropertiesGridView;
            int rowIndex = dataGridView.Rows.Add();
            DataGridViewRow currRow = dataGridView.Rows[rowIndex];

            // The row tag holds the relationship instance keys, which the accept-state changes use
            // to find which instances to update.
            currRow.Tag = relationshipsKeys;

            if (diffItems.Count > 1)
            {
                currRow.DefaultCellStyle.Font = new Font(Control.DefaultFont, FontStyle.Italic);
            }

            string displayName = "";
            if ((varies & WhatVaries.DisplayName) == WhatVaries.DisplayName)
            {
                displayName = DiffResources.VARIES_STRING;
            }
            else
            {
                displayName = relClassDisplayName;
            }
            currRow.Cells["PropertyName"].Value = displayName;
            currRow.ReadOnly = gridRowIsReadOnly;

            HandleCheckBoxColumn(currRow, rowSelected, gridRowIsReadOnly);

            if ((varies & WhatVaries.NewValue) == WhatVaries.NewValue)
            {
                HandleValueColumnForRelatedInstances(currRow, newRelatedECKeys, DiffResources.VARIES_STRING, PropertyValueVersion.Source);
            }
            else
            {
                string newLabel = GetLabelForRelatedInstances(newRelatedECKeys);
                HandleValueColumnForRelatedInstances(currRow, newRelatedECKeys, newLabel, PropertyValueVersion.Source);
            }

            if ((varies & WhatVaries.OldValue) == WhatVaries.OldValue)
            {
                HandleValueColumnForRelatedInstances(currRow, oldRelatedECKeys, DiffResources.VARIES_STRING, PropertyValueVersion.Target);
            }
            else
            {
                string oldLabel = GetLabelForRelatedInstances(oldRelatedECKeys);
                HandleValueColumnForRelatedInstances(currRow, oldRelatedECKeys, oldLabel, PropertyValueVersion.Target);
            }

            if ((varies & WhatVaries.Status) == WhatVaries.Status)
            {
                currRow.Cells["PropertyChangeType"].Value = DiffResources.VARIES_STRING;
            }
            else
            {
                // Reached only when Status did not vary, which keeps changeTypeValues to a single
                // flag, the only kind the reverse map accepts.
                currRow.Cells["PropertyChangeType"].Value = Utilities.GetChangeTextForDiffStatus(m_diffStatusStatesToDiffstatusMap[changeTypeValues]);
                currRow.DefaultCellStyle.ForeColor = Utilities.GetTextColorForDiffStatus(m_diffStatusStatesToDiffstatusMap[changeTypeValues]);
            }

            if (((varies & WhatVaries.AcceptedState) == WhatVaries.AcceptedState) ||
               (ChangeTypeValueContains(changeTypeValues, DiffStatusStates.Deleted) &&
                ChangeTypeValueContains(changeTypeValues, DiffStatusStates.Equal)))
            {
                currRow.Cells[PROPERTY_ACCEPTEDTEXT_COLUMNNAME].Value = DiffResources.CONFLICTING_STRING;
                // Unlike property rows, a conflicting related item row is made read-only as a
                // whole.
                currRow.ReadOnly = true;
            }
            else if (acceptedVal != AcceptState.None)
            {
                currRow.Cells[PROPERTY_ACCEPTED_COLUMNNAME].Value = Utilities.GetChangeTextForAcceptedState(acceptedVal);
            }

            return true;
        }

        /// <summary>
        /// Updates the map of related item keys to the keys of the relationship instances which need to be broken out.
        /// </summary>
        /// <param name="instToRelationshipMap"></param>
        /// <param name="intersectionOfRelatedECKeys">Contains Keys of related items for which corresponding relinstances need to be broken out</param>
        /// <param name="relationships">List of all the relationship instances for a particular relationshipclass</param>
        private static void UpdateBreakOutDisplayKeyMap(Dictionary<IECKey, HashSet<IECKey>> instToRelationshipMap, HashSet<IECKey> intersectionOfRelatedECKeys, List<IECRelationshipInstance> relationships)
        {
            List<IECKey> keysToRemove = new List<IECKey>();
            // REMOVE EXTRANEOUS KEYS FROM MAP
            foreach (IECKey breakOutKey in instToRelationshipMap.Keys)
            {
                if (!intersectionOfRelatedECKeys.Contains(breakOutKey))
                {
                    keysToRemove.Add(breakOutKey);
                }
            }
            foreach (IECKey gonerKey in keysToRemove)
            {
                instToRelationshipMap.Remove(gonerKey);

            }

            // Map RelatedItemKeys to Relationship Instance Keys - so that when multiple RelInst Keys use on Related Item Key, they can map to same key in the map.
            foreach (IECKey bKey in intersectionOfRelatedECKeys)
            {
                List<IECKey> matchStatuses = GetRelationshipKeysInvolvingObject(bKey, relationships);

                HashSet<IECKey> hashKeys;
                if (instToRelationshipMap.TryGetValue(bKey, out hashKeys))
                {
                    // add relationships which involve this breakOutECkey - so that the related item row can be selected, and show only the relinst for which necesary
                    hashKeys.UnionWith(matchStatuses);
                }
                else
                {
                    instToRelationshipMap.Add(bKey, new HashSet<IECKey>(matchStatuses));
                }
            }
        }

        // Criteria for breaking out related items instances:
        private bool IsRelatedItemsBreakOutRequired(IObjectStatus entry, List<IECRelationshipInstance> relInstances)
        {
            if (relInstances.Count < 2)
            {
                return false;
            }
            // The object status of the element is new or modified
            DiffStatus elemStatus = m_differencingControl.GetDiffStatusForDisplay(entry.ECKey);
            if (elemStatus != DiffStatus.New && elemStatus != DiffStatus.Modified)
            {
                return false;
            }
            // The relationship class between obj and related items of the same instance
            IECRelationshipClass relClass = ((IECInstance)relInstances[0]).ClassDefinition as IECRelationshipClass;
            if (relClass == null)
            {
                return false;
            }

            // Break out is done if the cardinality is unbounded for both sides of relationship
            if (!Support.Utility.RelationshipCardinalityUnboundedOnBothEnds(relClass))
            {
                return false;
            }

            // And if there are more than one related instances/items associated...
            bool allRelInstsReadOnly = true;
            foreach (IECRelationshipInstance relInstance in relInstances)
            {
                if (Utilities.RelationshipAcceptStateReadOnlyFromThisEnd(entry.ECKey, relInstance, m_hostApplication))
                {
                    return false;
                }
                IObjectStatus stat = m_differencingControl.GetObjectStatusInstance(Utilities.GetSyncKey(relInstance));
                if (!stat.IsReadOnly)
                {
                    allRelInstsReadOnly = false;
                }
            }
            if (allRelInstsReadOnly)
            {
                return false;
            }

            return true;
        }

        //
        // returns a list of relationship instances which refer to the ecKey pass.
        // filtered by relationshipClass and DirectionOfRelatedInstance
        private List<IECRelationshipInstance> GetRelationshipsInvolvingObject(IECKey ecKey, IECRelationshipClass relClass, RelatedInstanceDirection relatedInstDirection)
        {
            List<IECRelationshipInstance> instCollection = new List<IECRelationshipInstance>();
            if (ecKey == null)
            {
                return instCollection;
            }

            ICollection<IECKey> relationshipKeys = null;
            relationshipKeys = m_sourceObjectSet.TryGetCachedMapForInstanceKey(ecKey).ConvertAll<IECKey>(k => k);
            if (relationshipKeys == null)
            {
                return instCollection;
            }

            // Assign direction of the relationship instances to be selected
            Bentley.ECObjects.Schema.RelationshipEndpoint endpoint = GetEndPointFromDirection(relatedInstDirection);

            //
            // Loop to get all the displayed relationship instances
            foreach (ECKey relKey in relationshipKeys)
            {
                IECRelationshipInstance relInst = Utilities.GetRelationshipInstance(relKey, m_sourceObjectSet);
                if (relInst != null && KeyExistsOnRelationshipEnd(ecKey, relInst, endpoint) && m_hostApplication.DisplayRelatedInstanceForRelationship(ecKey, relInst, relClass))
                {
                    instCollection.Add(relInst);
                }
            }
            return instCollection;
        }

        /// <summary>
        /// Forward means the object is the source and Backward means it is the target. Any other
        /// value matches both ends.
        /// </summary>
        private static RelationshipEndpoint GetEndPointFromDirection(RelatedInstanceDirection direction)
        {
            Bentley.ECObjects.Schema.RelationshipEndpoint endPoint = Bentley.ECObjects.Schema.RelationshipEndpoint.Both;
            switch (direction)
            {
                case RelatedInstanceDirection.Backward:
                    endPoint = Bentley.ECObjects.Schema.RelationshipEndpoint.Target;
                    break;

                case RelatedInstanceDirection.Forward:
                    endPoint = Bentley.ECObjects.Schema.RelationshipEndpoint.Source;
                    break;

                default:
                    endPoint = Bentley.ECObjects.Schema.RelationshipEndpoint.Both;
                    break;
            }

            return endPoint;
        }

        /// <summary>
        /// Keys are compared by their string forms, so two key objects with the same text count as
        /// equal.
        /// </summary>
        private static bool KeyExistsOnRelationshipEnd(IECKey ecKey, IECRelationshipInstance relInst, RelationshipEndpoint endpoint)
        {
            if (relInst == null || ecKey == null)
            {
                return false;
            }

            bool itemExistsInRelInst = false;
            if (endpoint == RelationshipEndpoint.Source || endpoint == RelationshipEndpoint.Both)
            {
                itemExistsInRelInst = String.Compare(Utilities.GetSyncKey(relInst.Source).ToString(), ecKey.ToString()) == 0;
            }
            if (itemExistsInRelInst)
            {
                // found match in source, dont need to look at target
                return true;
            }

            if (endpoint == RelationshipEndpoint.Target || endpoint == RelationshipEndpoint.Both)
            {
                itemExistsInRelInst = String.Compare(Utilities.GetSyncKey(relInst.Target).ToString(), ecKey.ToString()) == 0;
            }
            return itemExistsInRelInst;
        }


        private static List<IECKey> GetRelationshipKeysInvolvingObject(IECKey ecKey, List<IECRelationshipInstance> rels)
        {
            List<IECKey> instCollection = new List<IECKey>();
            foreach (IECRelationshipInstance rel in rels)
            {
                if (KeyExistsOnRelationshipEnd(ecKey, rel, RelationshipEndpoint.Both))
                {
                    instCollection.Add(Utilities.GetSyncKey(rel));
                }
            }
            return instCollection;
        }

        /// <summary>
        /// A relationship class is kept when every class group counts it as source, or every group
        /// counts it as target. A class found in both lists is added only once. Class names are
        /// looked up in the schema of the first resolved instance, so all selected classes are
        /// assumed to share it.
        /// </summary>
        private IEnumerable<IECRelationshipClass> GetCommonRelationshipClassNamesSet(Dictionary<string, List<IObjectStatus>> groupedByClasses)
        {
            Dictionary<string, IECRelationshipClass> relationshipClasses = new Dictionary<string, IECRelationshipClass>();
            Dictionary<string, int> relClassForwardMemory = new Dictionary<string, int>();
            Dictionary<string, int> relClassBackwardMemory = new Dictionary<string, int>();
            IECSchema schemaContext = null;
            if (groupedByClasses.Count == 0)
            {
                return relationshipClasses.Values;
            }

            foreach (KeyValuePair<string, List<IObjectStatus>> entry in groupedByClasses)
            {
                IECInstance nextInstance = m_sourceObjectSet.GetInstance((IECKey)entry.Value[0].ECKey);
                if (nextInstance != null)
                {
                    if (schemaContext == null)
                    {
                        schemaContext = nextInstance.ClassDefinition.Schema;
                    }
                    // This tests the instance object against a class interface.
                    if (!(nextInstance is IECRelationshipClass))
                    {
                        // Relationship classes in which the class is the source
                        foreach (IECRelationshipClass aboveRelClass in schemaContext.GetRelationshipClasses(nextInstance.ClassDefinition, RelationshipEndpoint.Source, null, null))
                        {
                            if (!relClassForwardMemory.ContainsKey(aboveRelClass.Name))
                            {
                                relClassForwardMemory.Add(aboveRelClass.Name, 0);
                            }
                            relClassForwardMemory[aboveRelClass.Name] = relClassForwardMemory[aboveRelClass.Name] + 1;
                        }

                        // Relationship classes in which the class is the target
                        foreach (IECRelationshipClass belowRelClass in schemaContext.GetRelationshipClasses(nextInstance.ClassDefinition, RelationshipEndpoint.Target, null, null))
                        {
                            if (!relClassBackwardMemory.ContainsKey(belowRelClass.Name))
                            {
                                relClassBackwardMemory.Add(belowRelClass.Name, 0);
                            }
                            relClassBackwardMemory[belowRelClass.Name] = relClassBackwardMemory[belowRelClass.Name] + 1;
                        }
                    }
                }
            }

            int numOfClasses = groupedByClasses.Count;
            foreach (KeyValuePair<string, int> entry in relClassForwardMemory)
            {
                if (numOfClasses == entry.Value && (!relationshipClasses.ContainsKey(entry.Key)))
                {
                    relationshipClasses.Add(entry.Key, (IECRelationshipClass)schemaContext.GetClass(entry.Key));
                }
            }
            foreach (KeyValuePair<string, int> entry in relClassBackwardMemory)
            {
                if (numOfClasses == entry.Value && (!relationshipClasses.ContainsKey(entry.Key)))
                {
                    relationshipClasses.Add(entry.Key, (IECRelationshipClass)schemaContext.GetClass(entry.Key));
                }
            }
            return relationshipClasses.Values;

        }

        /// <summary>
        /// For Current, a deleted relationship yields no keys. For Original, a new relationship
        /// yields no keys. New, deleted and equal relationships otherwise yield all related keys.
        /// For Modified, keys come from instances that did not change, plus added instances for
        /// Current or removed ones for Original.
        /// </summary>
        private HashSet<IECKey> GetRelatedECKeys(IECKey ecKey, List<IECRelationshipInstance> relCollection, PropertyValueVersion propVersion, DiffStatus relationshipDiffStatus)
        {
            HashSet<IECKey> relatedECKeys = new HashSet<IECKey>();

            //
            // No related item ECKey should exist because related item no longer exist.
            if (((propVersion == PropertyValueVersion.Source) && (relationshipDiffStatus == DiffStatus.Deleted)) ||
                ((propVersion == PropertyValueVersion.Target) && (relationshipDiffStatus == DiffStatus.New)))
            {
                return relatedECKeys;
            }

            //
            // No items in the current selection, but one exists in the original, therefore return Original Related Items
            if (((propVersion == PropertyValueVersion.Source) && (relationshipDiffStatus == DiffStatus.New)) ||
               ((propVersion == PropertyValueVersion.Target) && (relationshipDiffStatus == DiffStatus.Deleted)) ||
                (relationshipDiffStatus == DiffStatus.Equal))
            {
                return GetRelatedInstanceKeys(relCollection, ecKey);
            }

            //
            // Determine diff status for each individual relationship item in order to get accurate diff report for relationship items
            // CR# 225893 KK(CP): Fix Relationship Diffstatus for Deleted items
            // CR# 225893 KK(EE): Show Elements as related when you delete a 1:Many inst
            // UQ#45548: Allow select/accept/reject for each related item of the same relationship class
            if (relationshipDiffStatus == DiffStatus.Modified)
            {
                List<IECRelationshipInstance> deleted = new List<IECRelationshipInstance>();
                List<IECRelationshipInstance> added = new List<IECRelationshipInstance>();
                List<IECRelationshipInstance> other = new List<IECRelationshipInstance>();
                foreach (IECRelationshipInstance relInstance in relCollection)
                {
                    DiffStatus status = m_sourceObjectSet.GetStatus(Utilities.GetSyncKey(relInstance));
                    switch (status)
                    {
                        case DiffStatus.Deleted:
                            deleted.Add(relInstance);
                            break;
                        case DiffStatus.New:
                            added.Add(relInstance);
                            break;
                        default:
                            other.Add(relInstance);
                            break;
                    }
                }

                relatedECKeys.UnionWith(GetRelatedInstanceKeys(other, ecKey));
                if (propVersion == PropertyValueVersion.Source)
                {
                    relatedECKeys.UnionWith(GetRelatedInstanceKeys(added, ecKey));
                }
                else if (propVersion == PropertyValueVersion.Target)
                {
                    relatedECKeys.UnionWith(GetRelatedInstanceKeys(deleted, ecKey));
                }
            }

            return relatedECKeys;
        }

        /// <summary>
        /// Related ends that resolve to null are left out, so the set can be smaller than the
        /// instance list.
        /// </summary>
        private HashSet<IECKey> GetRelatedInstanceKeys(List<IECRelationshipInstance> relCollection, IECKey ecKey)
        {
            HashSet<IECKey> relatedECKeys = new HashSet<IECKey>();
            foreach (IECRelationshipInstance relationshipInst in relCollection)
            {
                IECKey curRelatedKey = GetRelatedInstanceKey(relationshipInst, ecKey);
                if (curRelatedKey != null)
                {
                    relatedECKeys.Add(curRelatedKey);
                }
            }

            return relatedECKeys;
        }

        private IECKey GetRelatedInstanceKey(IECRelationshipInstance relationshipInst, IECKey ecKey)
        {
            if (ecKey == null || relationshipInst == null)
            {
                return null;
            }

            IECInstance relEndpoint = null;
            IECInstance readInst = m_sourceObjectSet.GetInstance(ecKey);
            relEndpoint = Utilities.GetRelatedInstance(relationshipInst, readInst);
            if (relEndpoint == null)
            {
                return null;
            }
            return Bentley.ECExchange.Differencing.Utility.GetSyncKey(relEndpoint, true, true);
        }

        //
        // determine overall AcceptState of the relationship item row based upon the relationship instances contained
        // Equal items have no accepted state, so they count as None
        private AcceptState GetRelationshipAcceptState(List<IECRelationshipInstance> relCollection)
        {
            AcceptState retVal = AcceptState.None;
            if (relCollection == null || relCollection.Count == 0)
            {
                return retVal;
            }

            int loopCount = 0;
            AcceptState objAcceptedState;
            // CR#225893 - Fix Accepted State For Related Item with NEW and Accepted info
            foreach (IECRelationshipInstance relInst in relCollection)
            {
                IECKey relKey = Utilities.GetSyncKey(relInst);
                DiffStatus itemStatus = m_sourceObjectSet.GetStatus(relKey);
                objAcceptedState = AcceptState.None;
                if (itemStatus != DiffStatus.Equal)
                {
                    IObjectStatus os = m_differencingControl.GetObjectStatusInstance(relKey);
                    objAcceptedState = os.AcceptedState;
                }

                if (loopCount == 0)
                {
                    retVal = objAcceptedState;
                }
                else
                {
                    if (retVal != objAcceptedState)
                    {
                        // Since there are multiple states, the overall state is undecided
                        // UQ#45548: Allow select/accept/reject for each related item of the same relationship class
                        retVal = AcceptState.Undecided;
                        break;
                    }
                }
                loopCount++;
            }

            return retVal;
        }

        // Record the accepted state of the related items on the selected object's status, adding a property status
        // for the related items if the object status doesn't contain one yet.
        private void UpdateRelationshipPropertyStatus(IObjectStatus currentSelection, List<IECRelationshipInstance> relCollection, AcceptState relationshipAcceptState)
        {

            if (currentSelection == null || currentSelection.ECKey == null)
            {
                return;
            }

            if (relCollection.Count < 1)
            {
                return;
            }

            // Ensure that a new referenced element can never be accepted.  In ProjectWise DataSource, if an
            // instance doesnt exist, then its a valid reference - and can be considered "new", but the properties cannot be changed/accepted/rejected directly
            DiffStatus diffStatus = m_differencingControl.GetDiffStatusForDisplay(currentSelection.ECKey);
            if (currentSelection.IsReadOnly || diffStatus == DiffStatus.Deleted || diffStatus == DiffStatus.Equal)
            {
                return;
            }

            List<IECRelationshipInstance> relInstSelected = new List<IECRelationshipInstance>();
            // Find out if the current selection (object instance) is involved on a particular relationship...
            foreach (IECRelationshipInstance relInst in relCollection)
            {
                // If the relationship class is asymmetric (forward and backward), differentiate properly by providing proper relInstance..
                if (Utilities.IsInstanceInvolvedInRelationship(currentSelection.ECKey, relInst))
                {
                    relInstSelected.Add(relInst);
                }
            }

            if (relInstSelected.Count < 1)
            {
                return;
            }

            // CR# 229304 KK(AD): Related instances with a hyphen cannot be accepted
            // TR#184308 PM(Beta): Changing accepted state for related item should not affect source element state
            if (Utilities.RelationshipAcceptStateReadOnlyFromThisEnd(currentSelection.ECKey, relInstSelected[0], m_hostApplication))
            {
                return;
            }

            // By convention, read only is always false here
            bool readOnly = false;
            // Uses the same key rule as RelationshipInstanceAcceptStateChange, so a later change
            // finds the status stored here.
            string propName = GetRelatedItemKeyForPropertyCollection(relInstSelected);

            IPropertyStatus propStatus;
            if (!currentSelection.TryGetValue(propName, out propStatus))
            {
                currentSelection.Add(propName, readOnly, relationshipAcceptState, false);
            }
            else
            {

                propStatus.SetAcceptedState(relationshipAcceptState, true);
            }
        }

        //
        // if multiple relationship instances, the key is the relationship class name
        // if single relationship instance, the key is the relationship instance's sync key (it also helps identify instances in the Relationship binding with multiple instances)
        private static string GetRelatedItemKeyForPropertyCollection(List<IECRelationshipInstance> relationships)
        {
            string key = string.Empty;
            if (relationships.Count == 1)
            {
                key = GetRelatedItemKeyForPropertyCollection(relationships[0]);
            }
            else
            {
                key = ((IECInstance)relationships[0]).ClassDefinition.Name;
            }
            return key;
        }

        private static string GetRelatedItemKeyForPropertyCollection(IECRelationshipInstance relationship)
        {
            if (relationship == null)
            {
                return string.Empty;
            }
            return Utilities.GetSyncKey(relationship).ToString();
        }


        /// <summary>
        /// need to ensure that related items row is readonly if readOnly instances of the same relationship class are overlapping
        /// CR#257641: KK(EE) Not seeing Related Items for new 1Box with 1 deleted inst
        /// CR#222092: KK(EV) Try to toggle accepted state for multiple related instance items
        /// </summary>
        private bool GetRelationshipRowReadOnly(IECKey syncKey, List<IECRelationshipInstance> relCollection, DiffStatusStates diffStatusStates)
        {
            if (syncKey == null || relCollection == null)
            {
                return false;
            }

            if (relCollection.Count < 1)
            {
                return false;
            }
            IECRelationshipClass relClass = ((IECInstance)relCollection[0]).ClassDefinition as IECRelationshipClass;
            if (relClass != null && Bentley.DesignSync.Support.Utility.RelationshipCardinalityUnboundedOnBothEnds(relClass) && relCollection.Count > 1)
            {
                return true;
            }
            DiffStatus elemDiffStatus = m_differencingControl.GetDiffStatusForDisplay(syncKey);

            // at least this object has been deleted, new, equal
            if (elemDiffStatus == DiffStatus.Deleted || elemDiffStatus == DiffStatus.Equal)
            {
                return true;
            }
            if ((diffStatusStates & DiffStatusStates.Equal) == DiffStatusStates.Equal)
            {
                return true;
            }

            // fallout: object can be in modified status  - and all of the related items become in read only mode - nothing selectable
            // Individual relationship instances could be in read-only status, in which case, again row is readonly
            bool relInstanceReadOnly = false;
            foreach (IECRelationshipInstance relInstance in relCollection)
            {
                IObjectStatus stat = m_differencingControl.GetObjectStatusInstance(Utilities.GetSyncKey(relInstance));
                if (stat.IsReadOnly)
                {
                    relInstanceReadOnly = true;
                    break;
                }
            }
            if (relInstanceReadOnly)
            {
                return relInstanceReadOnly;
            }

            return Utilities.RelationshipAcceptStateReadOnlyFromThisEnd(syncKey, relCollection[0], m_hostApplication);
        }
        // Get the diffstatus of an related item row with zero/more instance of the same relationship ? (forward or backward)
        // if none, assume EQUAL, if all equal, assume EQUAL, if all new assume NEW, if all Deleted, assume DELETED, otherwise assume modified..
        private DiffStatus GetRelationshipDiffStatus(IECKey ecKey, List<IECRelationshipInstance> relCollection)
        {
            if (relCollection == null || relCollection.Count == 0)
            {
                return DiffStatus.Equal;
            }

            // Check if element is new or has been deleted
            DiffStatus elemStatus = m_sourceObjectSet.GetStatus(ecKey);
            if (elemStatus == DiffStatus.Deleted || elemStatus == DiffStatus.New)
            {
                return elemStatus;
            }

            int sameValueNewRelStat = 0;
            int sameValueDeletedRelStat = 0;
            int differentValue = 0;
            foreach (IECRelationshipInstance relItem in relCollection)
            {
                DiffStatus relItemDiffStatus = m_sourceObjectSet.GetStatus(Bentley.ECExchange.Differencing.Utility.GetSyncKey(relItem, true, true));
                if (relItemDiffStatus == DiffStatus.Deleted)
                {
                    sameValueDeletedRelStat++;
                }
                else if (relItemDiffStatus == DiffStatus.New)
                {
                    sameValueNewRelStat++;

                }
                else
                {
                    differentValue++;
                }
            }
            // An object with Equal display status should not have relationship modifications
            DiffStatus relationshipDS = m_differencingControl.GetDiffStatusForDisplay(ecKey);
            // Only logged. The result below is still worked out from the instances.
            if (relationshipDS == DiffStatus.Equal && relCollection.Count != differentValue)
            {
                s_logger.error("Object with Equal status has relationship modifications!");
            }

            if (relCollection.Count == differentValue)
            {
                return DiffStatus.Equal;
            }

            if (!DisplayNullPropertiesAsAddedDeleted)
            {
                return DiffStatus.Modified;
            }
            else
            {
                DiffStatus relatedItemDiffStatus = DiffStatus.Modified;
                if (relCollection.Count == sameValueDeletedRelStat)
                {
                    relatedItemDiffStatus = DiffStatus.Deleted;
                }
                else if (relCollection.Count == sameValueNewRelStat)
                {
                    relatedItemDiffStatus = DiffStatus.New;
                }
                return relatedItemDiffStatus;
            }
        }

        // Create Display Name for the related Item (one or more instances) - in this case: "Original"
        private string GetLabelForRelatedInstances(HashSet<IECKey> relatedEcKeys)
        {
            if (relatedEcKeys.Count == 0)
            {
                return null;
            }

            // Format server example: "Original[MyApplication_Project.dgnserverproj + 100] " - "Original" DisplayLabel is from User_Label
            // For PW format is:   label(srvr, projectid, docid)"
            StringBuilder displayName = new StringBuilder();

            foreach (IECKey ecKey in relatedEcKeys)
            {
                string label = string.Empty;
                IECInstance inst = m_sourceObjectSet.GetInstance(ecKey);
                if (inst != null)
                {
                    label = Utilities.GetRelatedObjectAsPropertyLabel(m_hostApplication, inst);
                    if (relatedEcKeys.Count > 1)
                    {
                        displayName.Append("[" + label + "]");
                    }
                    else
                    {
                        displayName.Append(label);
                    }

                    // The check runs after a label is added, so the text can go past 120
                    // characters by one label plus "..." before it stops.
                    if (displayName.Length > MAX_CELL_STRING_LENGTH)
                    {
                        displayName.Append("...");
                        break;
                    }
                }
            }
            // Keys that did not resolve add nothing, so an unresolved-only set gives "" and not
            // null.
            if (displayName.Length > 0)
            {
                displayName.Insert(0, "[");
                displayName.Append("]");
            }
            return displayName.ToString();
        }

        // Handle column display for "Related Items" - which are essentially hyperlinks
        private void HandleValueColumnForRelatedInstances(DataGridViewRow currRow, HashSet<IECKey> relatedEcKeys, string value, PropertyValueVersion valueVersion)
        {
            DataGridViewCell cellObj = GetValueColumnCell(currRow, valueVersion);

            if (value == null)
            {
                cellObj.Value = m_defaultNullValueString;
            }
            else
            {
                cellObj.Value = value;
            }

            // Add tag reference to the IECInstance if found
            if (relatedEcKeys.Count < 1)
            {
                return;
            }

            List<IECKey> relItemKeys = relatedEcKeys.ToList();
            cellObj.Tag = relItemKeys;

            cellObj.Style.Font = Utilities.GetFontForHyperlink(currRow.DefaultCellStyle.Font);
        }


        // Primitive properties, which are doubles MUST have unit attributes - append the unit to the value column. if units arent convertible
        // then dont look at the end of the string
        private static void ApplyUnitSpec(DataGridViewCell dataGridViewCell)
        {
            IECPropertyValue value = dataGridViewCell.Tag as IECPropertyValue;
            if (value == null)
            {
                // If Value isnt set, dont change the string
                return;
            }

            if (value.IsNull)
            {
                return;  // dont change the display if the property just doesnt exist...
            }

            UnitSpecification unitSpec = Utilities.GetUnitSpec(value);
            if (unitSpec == null)
            {
                return;
            }

            Unit unit = unitSpec.Unit;

            // Conversion happens only when the cell still shows the raw stored string. A value
            // already changed, such as by a host override, only gets the unit appended.
            if (value.StringValue == dataGridViewCell.Value.ToString())
            {
                // Convert double values from storage units to display units
                if (ECTypeHelper.IsDouble(value.Type))
                {
                    // unit is passed by reference, so the label below is the display unit after
                    // conversion.
                    dataGridViewCell.Value = Utilities.ConvertFromStorageToDisplayUnits(unitSpec, value, ref unit);
                }
            }

            if (StandardUnits.NONE == unit)
            {
                return;
            }

            string consistentUnitStr = unit.ShortLabel;
            if (!String.IsNullOrEmpty(consistentUnitStr))
            {
                dataGridViewCell.Value = dataGridViewCell.Value + " " + consistentUnitStr;
            }
        }

        /// <summary>
        /// Following filter settings off reduce the number of rows displayed:
        /// </summary>
        private bool FilterOnAcceptState(AcceptState propertyAcceptedState)
        {
            if (propertyAcceptedState == AcceptState.None)
            {
                return false;   // dont filter rows without an accepted state
            }
            bool retVal = true;
            // & remove row if the filter is turned off
            // 1. On AcceptState Filter
            if ((AcceptState.Accepted == propertyAcceptedState && m_propertyTabPageControl.ShowAcceptedToolStripButton.Checked) ||
                (AcceptState.Rejected == propertyAcceptedState && m_propertyTabPageControl.ShowRejectedToolStripButton.Checked) ||
                (AcceptState.AlwaysRejected == propertyAcceptedState && m_propertyTabPageControl.ShowAlwaysRejectedToolStripButton.Checked) ||
                (AcceptState.Undecided == propertyAcceptedState && m_propertyTabPageControl.ShowUndecidedToolStripButton.Checked))
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// True means hide. The row stays only when the button for its status is checked, so a
        /// status with no button here, such as NonExisting, is always hidden.
        /// </summary>
        private bool FilterOnDiffStatus(DiffStatus diffStatus)
        {
            bool retVal = true;
            //2. On DiffStatus Filter
            if ((DiffStatus.Deleted == diffStatus && m_propertyTabPageControl.ShowDeletedToolStripButton.Checked) ||
                (DiffStatus.Equal == diffStatus && m_propertyTabPageControl.ShowEqualToolStripButton.Checked) ||
                (DiffStatus.Modified == diffStatus && m_propertyTabPageControl.ShowModifiedToolStripButton.Checked) ||
                (DiffStatus.New == diffStatus && m_propertyTabPageControl.ShowNewtoolStripButton.Checked))
            {
                retVal = false;
            }

            return retVal;

        }

        private string GetPropertyDisplayName(IECProperty ecProperty)
        {
            // A non-null name from the host wins. After that the display label is used, then the
            // property name.
            string displayName = m_hostApplication.GetPropertyObjectName(ecProperty);
            if (displayName != null)
            {
                return displayName;
            }

            displayName = ecProperty.DisplayLabel ?? ecProperty.Name;
            return displayName;
        }
        // TaskID 160587: Strange behavior of deleted property value
        private DisplayValue GetPropertyDisplayValue(IECKey ecKey, string propertyName, PropertyValueVersion propVersion, DiffStatus propertyDiffStatus)
        {
            DisplayValue retVal = new DisplayValue();
            retVal.Value = string.Empty;
            retVal.IsNull = false;

            if (((propVersion == PropertyValueVersion.Source) && (propertyDiffStatus == DiffStatus.Deleted)) ||
                ((propVersion == PropertyValueVersion.Target) && (propertyDiffStatus == DiffStatus.New)))
            {
                retVal.IsNull = true;
                return retVal;
            }

            IECPropertyValue ecPropValue = m_sourceObjectSet.GetECPropertyValue((IECKey)ecKey, propertyName, propVersion);

            // attempt host app based override
            string custOverride = m_hostApplication.GetPropertyObjectValue(ecPropValue);
            if (custOverride != null)
            {
                retVal.Value = custOverride;
                retVal.HostAppOverride = true;
                return retVal;
            }

            if ((null == ecPropValue) || (ecPropValue.IsNull))
            {
                retVal.IsNull = true;
                retVal.Value = m_defaultNullValueString;
            }
            else
            {

                retVal.Value = ecPropValue.StringValue;
            }
            return retVal;
        }
        private string GetSyncIDPropertyName(IECKey ecKey)
        {
            string propertyName = null;
            IECInstance e = m_sourceObjectSet.GetInstance((IECKey)ecKey);
            if (e != null)
            {
                propertyName = SyncIDAccessor.GetSyncIDProperty(e.ClassDefinition);
            }

            return propertyName;
        }
        /// <summary>
        /// The name is reset for every object and set only for New objects. IsSyncID therefore
        /// applies to the object being processed at that moment.
        /// </summary>
        private void SetSyncIDPropertyName(IObjectStatus diffItem, DiffStatus diffStatus)
        {
            m_syncIDPropertyName = "";
            if (diffStatus == DiffStatus.New)
            {
                if (GetSyncIDPropertyName(diffItem.ECKey) != null)
                {
                    m_syncIDPropertyName = GetSyncIDPropertyName(diffItem.ECKey);
                }
            }

        }

        // Get the associated datagridview object for this plugin
        internal DataGridView PropertiesGridView
        {
            // Looks up the grid by its control name. This throws if the tab page control has not
            // been created yet.
            get
            {
                DataGridView dataGridView = (DataGridView)m_propertyTabPageControl.Controls["PropertiesGridView"];
                return dataGridView;
            }
        }

        /// <summary>
        /// Initialize and populate the m_selectedECKeys list
        /// </summary>
        private void PopulateSelectedECKeysList(IList<IObjectStatus> objectStatusList)
        {
            // Replaced with a new list rather than cleared, so ReadOnlyCollection wrappers handed
            // to earlier handlers keep the old contents.
            m_selectedECKeys = new List<IECKey>();
            foreach (IObjectStatus objStat in objectStatusList)
            {
                m_selectedECKeys.Add(objStat.ECKey);
            }
        }
        #endregion // Private Methods     


        /// <summary>
        /// Value is the text to show. IsNull marks a missing or null value. HostAppOverride marks
        /// host-supplied text, which must not be given unit or array formatting.
        /// </summary>
        private struct DisplayValue
        {
            public string Value;
            public bool IsNull;
            public bool HostAppOverride;
        }



    }  //  Class

} //  Namespace

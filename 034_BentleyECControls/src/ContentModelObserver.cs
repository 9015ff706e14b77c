/*
 * Abstract base for a grid-style view over EC query results. It holds a ContentModelAdapter whose
 * ContentGroup (queries plus FieldDisplayInfos) produces a ContentServicePageableContainer. It
 * keeps a filtered cache of CacheItem rows that point back into that container. A reload disposes
 * the old container, gets a new one through GetModel, runs a memory check, rebuilds the cache and
 * copies sort state back and forth between the queries' OrderBy clauses and the FieldDisplayInfo
 * sort modes. Sorting, class filtering, column changes and incremental updates all end in
 * ReloadModel or PopulateCacheWithAllResults. Writable containers supply a ChangeSet that is
 * committed or reverted here, and subclasses supply the comparer, the selection, row selection and
 * the per-item cache filter.
 */
#pragma warning disable 1591
namespace Bentley.EC.Controls
    {
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Text;
    using System.IO;
    using System.Xml;
    using System.Data;
    using System.Drawing;
    using System.Globalization;

    using Bentley.Collections;
    using Bentley.Exceptions;
    using Bentley.ECObjects;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.Instance;
    using Bentley.ECSystem;
    using Bentley.ECSystem.Configuration;
    using Bentley.EC.Persistence;
    using Bentley.EC.Persistence.Query;
    using Bentley.Serialization;
    using Bentley.ECObjects.UI;
    using Bentley.EC.Presentation.Content;
    using Bentley.EC.Presentation.Navigation;
    using Bentley.EC.Presentation.View;
    using Bentley.EC.AbstractUI;
    using Bentley.UI.Controls.WinForms;
    using Bentley.ECSystem.Operations;
    using Bentley.ECObjects.Standards;

    /// <summary>
    /// Subclasses implement GetComparer, SelectedIndices, SelectedIndicesCount, SelectRow and
    /// OnAddItemToCache. Everything else works through the cache array and the PageableContainer
    /// property. Most members dereference ModelAdapter, so an adapter must be assigned before they
    /// are used.
    /// </summary>
    public abstract class ContentModelObserver : IAUISelectionControl, IDisposable
        {
        #region - Events -

        /// <summary>
        /// Raised by OnHighlight once for each selected row. A handler that sets Handled stops the
        /// built-in command execution for that row.
        /// </summary>
        public event EventHandler<HighlightInstanceArgs> HighlightGraphicsFromSelection;
        public event EventHandler<System.EventArgs> BeforeModelLoaded;
        public event EventHandler<System.EventArgs> ModelLoaded;
        public event EventHandler<System.EventArgs> BeforeModelSorted;
        public event EventHandler<System.EventArgs> ModelSorted;
        public event EventHandler<System.EventArgs> BeforeModelFiltered;
        public event EventHandler<System.EventArgs> ModelFiltered;
        public event EventHandler<System.EventArgs> ChangeSetPreCommit;
        public event EventHandler<System.EventArgs> ChangeSetCommitted;
        public event EventHandler<System.EventArgs> ChangeSetReverted;
        public event EventHandler<CheckBoxEventArgs> CheckBoxChanged;
        public event EventHandler<PropertyValueEventArgs> PropertyValueChanged;
        /// <summary>
        /// Raised on every assignment of PageableContainer, including the assignment to null inside
        /// DisposeModel, so a reload raises it at least twice.
        /// </summary>
        internal event EventHandler<System.EventArgs> PageableContainerChanged;
        public event EventHandler<System.EventArgs> ColumnLayoutChanging;
        public event EventHandler<System.EventArgs> ColumnLayoutChanged;
        /// <summary>
        /// Raised by PerformMemoryValidation only when the configuration allows memory checks.
        /// Setting Cancel skips the sufficiency test, and the container is then accepted as it is.
        /// </summary>
        public event EventHandler<System.ComponentModel.CancelEventArgs> MemoryValidating;
        /// <summary>
        /// Carries the result of the sufficiency test. It is raised only when the memory check is
        /// enabled and was not cancelled.
        /// </summary>
        public event EventHandler<MemoryValidatedEventArgs> MemoryValidated;
        public event EventHandler<System.EventArgs> ContentExporting;
        public event EventHandler<System.EventArgs> ContentExported;

        #endregion

        #region - Variables -

        /// <summary>
        /// Key of a FieldDisplayInfo custom attribute. SubstringSearchFilterFields reads its value
        /// as an IList&lt;string&gt; of class names.
        /// </summary>
        internal const string FIELD_CLASSNAMES_KEY = "ClassNamesKey";
        public const string IndexesOfInstancesToSelect = "IndicesToSelect";

        /// <summary>
        /// Name of the application setting read by PerformMemoryValidation. When the setting is
        /// present, its value is parsed as a boolean to switch the memory check on or off.
        /// </summary>
        private const string CONFIG_PERFORMMEMORYCHECK = "GridPerformMemoryCheck";

        /// <summary>
        /// Source of the ContentGroup and of every container. It is only assigned through
        /// ModelAdapter, which rejects null.
        /// </summary>
        private ContentModelAdapter m_adapter;
        /// <summary>
        /// Current container. Always replace it through the PageableContainer setter so the
        /// change-set subscription and the updateable cache follow it.
        /// </summary>
        private ContentServicePageableContainer m_container;
        /// <summary>
        /// Only one input to DataSetMode. That property also reports true when there is no
        /// container or the container is read-only.
        /// </summary>
        private bool m_dataSetMode;
        private bool m_trackExternalChangesEnabled = false;
        private TableEditorFilterContextCollection m_filterContext;
        /// <summary>
        /// One slot per container element. Slot i holds the CacheItem shown at row i and stays null
        /// until its page is loaded. After a local sort the slot order differs from container
        /// order, and CacheItem.Index maps a slot back to its container position.
        /// </summary>
        private CacheItem[] m_cacheFiltered;
        /// <summary>
        /// Counts the items accepted by AddItemToCache since the last InitializeCache. It is
        /// exposed as CacheCount and bounds most row loops.
        /// </summary>
        private int m_cacheTotalCount;
        private string[] m_fileBackedFilter; // What extensions to show. Similar to ClassFilter.
        /// <summary>
        /// Created lazily by the SortOrder getter. SortColumn replaces it, and
        /// EnsureThatFieldDisplayInfosHasSortingProperlySet rebuilds it from the FieldDisplayInfos
        /// after each load.
        /// </summary>
        private List<SortField> m_sortOrder;
        private FindReplaceForm m_findReplaceForm;
        /// <summary>
        /// Cached result of the connection's Updateable policy. The PageableContainer setter resets
        /// it to null, so each new container queries the policy again on its first IsReadOnly read.
        /// </summary>
        private bool? m_isUpdateable;
        private bool m_showCheckBoxes = false;
        private bool m_disableExport = false;
        private bool m_disableExportToFile = false;
        private bool m_readOnly = false;
        /// <summary>
        /// m_keyField and m_nodeField name the first fields of type ECTypedKey and NavNode. They
        /// are assigned only while null, so they keep their value across reloads, and
        /// AddPageToCache reads them in DataSetMode.
        /// </summary>
        protected string m_keyField;
        protected String m_iconField;
        protected string m_nodeField;
        private bool m_retainPreviousFields = false;
        /// <summary>
        /// Change set of the current writable container. ChangeSetModified is subscribed for as
        /// long as this field holds it.
        /// </summary>
        private ChangeSet m_changeSet;
        private IExtendedParameters m_extendedParameters;
        /// <summary>
        /// Deep copy of the adapter's queries, taken when the adapter is assigned.
        /// FilterQueryByClasses rebuilds the live queries from it before narrowing them, so class
        /// filters never stack.
        /// </summary>
        private List<ECQuery> m_originalQueries;
        private bool m_exportVisibleFieldsOnly;
        /// <summary>
        /// While true, ReloadModel returns at once. ExportContent sets it around its temporary swap
        /// of FieldDisplayInfos.
        /// </summary>
        private bool m_suppressReload = false;
        /// <summary>
        /// Set by PerformMemoryValidation when memory is judged insufficient but page caching is
        /// on. While true, checking, finding, exporting, selecting by instance and full cache
        /// population return early, and IsReadOnly reports true.
        /// </summary>
        private bool m_basicOperationsOnly = false;
        private bool m_exportVisibleContentOnly = false;
        /// <summary>
        /// Mirrors the last collection given to ClassFilters. Assigning a new adapter clears it.
        /// </summary>
        private List<IECClass> m_classFilters = new List<IECClass>();

        // Indicates we are once again allowed to sort.
        private bool m_allowSorting = true;
        /// <summary>
        /// When false, SortColumn always sorts the cache locally and never sends an OrderBy to the
        /// provider.
        /// </summary>
        private bool m_allowProviderSorting = true;
        /// <summary>
        /// Set for the duration of ReloadModel. While it is true, GetItemFromCache returns null.
        /// </summary>
        private bool m_reloading;
        private bool m_changeTrackingEnabled = true;
        private Color m_colorReadOnlyText = System.Drawing.SystemColors.GrayText;
        /// <summary>
        /// Checked CacheItems in the order they were checked. InitializeCache empties it, so checks
        /// survive a reload only through the CheckedIECInstances save and restore.
        /// </summary>
        private List<CacheItem> m_checkedItems = new List<CacheItem>();
        // Key = Query, Value = Selected Properties, for temporarily storing possibly modified Select Clauses to show all instances, regardless of how SelectAllProperties is setup
        // SelectedProperties are only considered, when SelectAllProperties flag in SelectCriteria are set to false.
        // Temporarily changing those 'false' flags will show all instances with all their Properties in the grid. Those flags are reset, when all instances has been loaded (see ResetSelectedProperties)
        private Dictionary<ECQuery, List<IECProperty>> m_queriesAndSelectedProperties = new Dictionary<ECQuery, List<IECProperty>>();

        #endregion
        #region - Delegates / Abstract Methods -

        /// <summary>
        /// A null comparer means no local sort. SortColumn and PopulateCacheWithAllResults then
        /// leave the cache in container order.
        /// </summary>
        public abstract IComparer<CacheItem> GetComparer();
        public abstract IEnumerable<int> SelectedIndices { get; }
        public abstract int SelectedIndicesCount { get; }
        /// <summary>
        /// Returning false rejects the item, which is how row filtering happens. The item may be
        /// replaced through ref, and accepted items are stored at the next free cache slot.
        /// </summary>
        protected abstract bool OnAddItemToCache(ref CacheItem cacheItem);
        /// <summary>
        /// rowIndex is a cache position, the same index space used by SelectedIndices and
        /// GetItemFromCache.
        /// </summary>
        protected abstract void SelectRow(int rowIndex);

        #endregion

        #region - HighLight Callback -

        /// <summary>
        /// Event data for HighlightGraphicsFromSelection. InstanceSelected can be null when the row
        /// has no backed instance.
        /// </summary>
        public class HighlightInstanceArgs : EventArgs
            {
            #region Variables
            private IECInstance m_instance;
            private bool m_handled;
            #endregion

            #region Constructor
            public HighlightInstanceArgs (IECInstance instanceSelected)
                {
                InstanceSelected = instanceSelected;
                }
            #endregion

            #region Properties
            public IECInstance InstanceSelected
                {
                get {return m_instance;}
                set {m_instance = value;}
                }
            public bool Handled
                {
                get {return m_handled;}
                set {m_handled = value;}
                }
            #endregion
            }

        /// <summary>
        /// For each selected row this resolves the backed instance, raises the event and, when no
        /// handler set Handled, runs "CommandExecuteOnElement" on the container's connection with
        /// the row wrapped as a display element. Nothing happens when no handler is attached.
        /// </summary>
        protected void OnHighlight ()
            {
            if (this.HighlightGraphicsFromSelection == null)
                return;

            foreach (int index in this.SelectedIndices)
                {
                // This can be null when the row is not cached or not backed. Handlers are still
                // called with a null instance, but the fallback below is skipped.
                IECInstance instanceSelected = this.GetHeavyweightInstanceFromRowIndex (index);
                HighlightInstanceArgs e = new HighlightInstanceArgs (instanceSelected);
                this.HighlightGraphicsFromSelection(this, e);
                if (! e.Handled && instanceSelected != null)
                    { // If not handled, try to do it here
                    ContentServiceElement element = new ContentServiceElement(instanceSelected, null, null);
                    element.IECInstance = instanceSelected;
                    // The key is built from the instance's schema full name, class name and
                    // instance id, with the fixed first argument "ECBrowser".
                    element.Key = new ECTypedKey ("ECBrowser",
                            instanceSelected.ClassDefinition.Schema.FullName,
                            instanceSelected.ClassDefinition.Name,
                            instanceSelected.InstanceId);
                    // The returned manager is discarded. The call only runs before the executor is
                    // used.
                    AUICommandManager.GetInstance();

                    IExtendedParameters parameters = Bentley.Collections.ExtendedParameters.Create ();
                    parameters.Add("displayItem", element);
                    AUICommandExecutor.GetInstance().ExecuteCommand (this.PageableContainer.Connection, "CommandExecuteOnElement", parameters);
                    }
                }
            }

        #endregion

        #region - Private / Protected Methods -

        /// <summary>
        /// Stores only the file filter. The adapter and the container stay null until ModelAdapter
        /// is assigned.
        /// </summary>
        public ContentModelObserver (string[] fileFilter)
            {
            m_fileBackedFilter = fileFilter;
            }

        /// <summary>
        /// Hook called after either ChangeTrackingEnabled or TrackExternalChangesEnabled changes
        /// value. The base does nothing.
        /// </summary>
        protected virtual void OnChangeTrackingChanged ()
            {
            }

        protected bool Reloading
            {
            get { return m_reloading; }
            }

        /// <summary>
        /// Total element count of the container, whether or not rows are filtered. It is 0 without
        /// a container.
        /// </summary>
        protected virtual int ItemCount
            {
            get { return m_container == null ? 0 : m_container.Count; }
            }

        /// <summary>
        /// Created on first read and passed to the persistence service by CommitChangeSet.
        /// </summary>
        public IExtendedParameters ExtendedParameters
            {
            get
                {
                if (null == m_extendedParameters)
                    m_extendedParameters = Bentley.Collections.ExtendedParameters.Create ();
                return m_extendedParameters;
                }
            }

        /// <summary>
        /// A change calls ReloadModel(false). That only raises BeforeModelLoaded and ModelLoaded so
        /// the view can redraw; it runs no query and rebuilds no cache.
        /// </summary>
        public bool ShowCheckBoxes
            {
            get {return m_showCheckBoxes;}
            set {
                bool prior = m_showCheckBoxes;
                m_showCheckBoxes = value;
                if (prior != value)
                    ReloadModel (false);
                }
            }

        public bool ExportVisibleFieldsOnly
            {
            get { return m_exportVisibleFieldsOnly; }
            set { m_exportVisibleFieldsOnly = value; }
            }

        public bool ExportVisibleContentOnly
            {
            get { return m_exportVisibleContentOnly; }
            set { m_exportVisibleContentOnly = value; }
            }

        /// <summary>
        /// Enabling throws a ProgrammerException when the adapter has no connection. Disabling is
        /// always allowed, and OnModelLoaded disables it for connectionless adapters. A value equal
        /// to the current one is ignored.
        /// </summary>
        public bool ChangeTrackingEnabled
            {
            get { return m_changeTrackingEnabled; }
            set
                {
                if (value != m_changeTrackingEnabled)
                    {
                    if (value == true && this.ModelAdapter.Connection == null)
                        {
                        throw ThrowingPolicy.Apply(new ProgrammerException(LocalizedStrings.ContentModelObserver_ChangeTrackingCannotBeEnabled));
                        }

                    m_changeTrackingEnabled = value;
                    OnChangeTrackingChanged ();
                    }
                }
            }

        /// <summary>
        /// Attempts to track the changes which take place externally.
        /// </summary>
        public bool TrackExternalChangesEnabled
            {
            // Enabling also sets ChangeTrackingEnabled. If that flag was off,
            // OnChangeTrackingChanged runs twice: once from that setter and once below.
            get {return m_trackExternalChangesEnabled;}
            set
            {
            if (value != m_trackExternalChangesEnabled)
                {
                if (value == true && this.ModelAdapter.Connection == null)
                    {
                    throw ThrowingPolicy.Apply (
                            new ProgrammerException (LocalizedStrings.ContentModelObserver_ChangeTrackingCannotBeEnabled)
                            );
                    }

                m_trackExternalChangesEnabled = value;

                if (m_trackExternalChangesEnabled == true)
                    this.ChangeTrackingEnabled = true;

                OnChangeTrackingChanged ();
                }
            }
        }

        /// <summary>
        /// The order matters here. The old ContentGroup is copied before the swap, then the
        /// original queries are snapshotted, class filters are cleared and the model is reloaded.
        /// Only after that may the previous FieldDisplayInfos be put back, so the reload itself
        /// runs with the new adapter's fields.
        /// </summary>
        public ContentModelAdapter ModelAdapter
            {
            get { return m_adapter; }
            set
                {
                if (value == null)
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("m_adapter"));
                ContentGroup justUsedContentGroup = null;
                // The old group is copied only when the new adapter uses the same connection,
                // because the copy is deserialized against that connection's schema context.
                if (m_adapter != null && m_adapter.Connection == value.Connection)
                    justUsedContentGroup = CopyContentGroup (m_adapter.ContentGroup);

                m_adapter = value;
                m_originalQueries = CopyQueries (m_adapter.ContentGroup.Queries);
                if (m_classFilters != null)
                    m_classFilters.Clear ();
                ReloadModel ();
                // CompareSearchClasses also changes the old fields' visibility. The old layout is
                // restored only when both groups query the same classes and the old fields equal
                // the new ones or add extras, which are then hidden.
                if (this.RetainPreviousFields && CompareSearchClasses(this.ModelAdapter.ContentGroup, justUsedContentGroup))
                    {
                    m_adapter.ContentGroup.FieldDisplayInfos = justUsedContentGroup.FieldDisplayInfos;
                    }
                }
            }

        public bool RetainPreviousFields
            {
            get { return m_retainPreviousFields; }
            set { m_retainPreviousFields = value; }
            }

        /// <summary>
        /// Each assignment resets the updateable cache, detaches from the previous change set,
        /// attaches to the new container's change set only if the container is writable, and raises
        /// PageableContainerChanged.
        /// </summary>
        public ContentServicePageableContainer PageableContainer
            {
            get { return m_container; }
            protected set
                {
                m_container = value;
                m_isUpdateable = null;
                if (m_changeSet != null)
                    {
                    m_changeSet.ChangeSetModified -= this.ChangeSetModified;
                    m_changeSet = null;
                    }
                if (m_container != null && !m_container.IsReadOnly)
                    {
                    m_changeSet = m_container.GetPersistenceChangeSet ();
                    if (m_changeSet != null)
                        m_changeSet.ChangeSetModified += this.ChangeSetModified;
                    }
                if (this.PageableContainerChanged != null)
                    {
                    this.PageableContainerChanged (this, EventArgs.Empty);
                    }
                }
            }

        public bool IsClassFiltered
            {
            get
                {
                // True when at least one class filter is stored, whatever classes the live queries
                // now contain.
                return m_classFilters != null && 0 < m_classFilters.Count;
                }
            }

        internal bool EnableBasicOperationsOnly
            {
            get { return m_basicOperationsOnly; }
            }

        internal FindReplaceForm FindReplaceForm
            {
            get { return m_findReplaceForm; }
            }

        /// <summary>
        /// Indicates whether sorting is done by the provider or locally.
        /// Return true when sorting is done locally, false when it is done by the provider.
        /// </summary>
        internal bool IsLocalSorting
            {
            get
                {
                // The SortableQueries policy is asked on every read and is not cached. With no
                // container or no connection, sorting is reported as local.
                if (this.PageableContainer != null && this.PageableContainer.Connection != null)
                    {
                    PersistenceServicePolicy policy = Bentley.EC.Persistence.PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(this.PageableContainer.Connection, (IExtendedParameters)null, new string[1] { PersistenceServicePolicy.PolicyAssertionNames.SortableQueries });
                    return !policy.SortableQueries.Supported;
                    }
                return true;
                }
            }

        /// <summary>
        /// Indicates whether filtering is done by the provider or locally.
        /// Return true when filtering is done locally, false when it is done by the provider.
        /// </summary>
        internal bool IsLocalFiltering
            {
            get
                {
                // Unlike IsLocalSorting, this reads PageableContainer.Connection directly, so a
                // container must exist. With no connection, filtering is reported as local.
                if (this.PageableContainer.Connection != null)
                    {
                    PersistenceServicePolicy policy = Bentley.EC.Persistence.PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(this.PageableContainer.Connection, (IExtendedParameters)null, new string[1] { PersistenceServicePolicy.PolicyAssertionNames.SupportsFilterQueries });
                    return !policy.SupportsFilterQueries.Supported;
                    }
                return true;
                }
            }
        #endregion

        #region - Public Methods/Properties -

        /// <summary>
        /// Applies a single ECClass filter to the search, if specified.
        /// Null to remove filtering.
        /// </summary>
        public IECClass ClassFilter
            {
            get
                {
                // Returns the first stored filter, or null when there is none.
                if (m_classFilters == null || 0 >= m_classFilters.Count)
                    return null;
                return m_classFilters[0];
                }
            set
                {
                // A null value becomes an empty list, and assigning that through ClassFilters
                // restores the unfiltered queries.
                List<IECClass> newList = new List<IECClass>();
                if (value != null)
                    newList.Add (value);
                this.ClassFilters = newList;
                }
            }

        public ICollection<IECClass> ClassFilters
            {
            get {return m_classFilters;}
            // FilterQueryByClasses rebuilds the queries and reloads before the stored list is
            // updated. During that reload, IsClassFiltered and ClassFilters still show the
            // previous filters.
            set
                {
                FilterQueryByClasses (value);
                m_classFilters.Clear ();
                if (value != null)
                    m_classFilters.AddRange (value);
                }
            }

        public virtual bool DisableExportFunctionality
            {
            get { return m_disableExport; }
            set { m_disableExport = value; }
            }

        internal List<IECClass> OriginalSearchClasses
            {
            // Collects distinct classes in first-seen order across the snapshot queries.
            // Duplicates are found with List.Contains, that is, with IECClass equality.
            get
                {
                List<IECClass> result = new List<IECClass>();
                List<ECQuery> queries = GetOriginalQuery();
                if (queries != null)
                    {
                    foreach (ECQuery query in queries)
                        {
                        foreach (SearchClass sc in query.SearchClasses)
                            {
                            if (!result.Contains(sc.Class))
                                result.Add(sc.Class);
                            }
                        }
                    }
                return result;
                }
            }

        public virtual bool DisableExportToFileFunctionality
            {
            get { return m_disableExportToFile; }
            set { m_disableExportToFile = value; }
            }

        /// <summary>
        /// Changes the displaying order of the model.
        /// </summary>
        /// <remarks>
        /// This function changes the display order of the model but
        /// does not change the underlying data.
        /// </remarks>
        public IList<SortField> SortOrder
            {
            get
                {
                if (m_sortOrder == null)
                    {
                    m_sortOrder = new List<SortField>();
                    }
                return m_sortOrder;
                }
            // A null value throws. Any other value goes through SortColumn, which may refuse to
            // sort and leave the order unchanged, for example when sorting is disallowed or there
            // is no container.
            set
                {
                if (value == null)
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("SortOrder"));
                this.SortColumn (value);
                }
            }

        public string[] FileFilter
            {
            get { return m_fileBackedFilter; }
            set { m_fileBackedFilter = value; }
            }

        public System.Drawing.Color ReadOnlyTextColor
            {
            get { return m_colorReadOnlyText; }
            // The hook runs on every assignment, even when the colour is unchanged.
            set { m_colorReadOnlyText = value; OnReadOnlyTextColorChanged (); }
            }

        /// <summary>
        /// Indicates whether sorting is allowed. Defaults to true.
        /// </summary>
        public bool AllowSorting
            {
            get { return m_allowSorting; }
            set { m_allowSorting = value; }
            }

        /// <summary>
        /// Indicates whether sorting should be done by the ContentModelAdapter.
        /// Defaults to true.
        /// </summary>
        public bool AllowProviderSorting
            {
            get { return m_allowProviderSorting; }
            set { m_allowProviderSorting = value; }
            }

        /// <summary>
        /// Gets the Number of instances checked.
        /// </summary>
        public int CheckedItemsCount
            {
            get { return m_checkedItems.Count; }
            }

        public IEnumerable<int> CheckedIndexes
            {
            // For each checked item, in check order, this scans the whole cache array for the same
            // reference and yields the slot positions. The cost is checked items times container
            // size. Enumeration is lazy, so it reads the cache as it is when iterated.
            get
                {
                foreach (CacheItem item in m_checkedItems)
                    {
                    for (int i=0; i < m_cacheFiltered.Length; i++)
                        {
                        if (m_cacheFiltered[i] == item)
                            {
                            yield return i;
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Gets the IECInstances for the checked items
        /// </summary>
        public IEnumerable<AUIDisplayItem> CheckedDisplayItems
            {
            // In DataSetMode each checked item yields its NavNode, and items without one are
            // skipped. Otherwise it yields the container element at the item's container Index,
            // filling IECInstance from the backed instance when one exists.
            get
                {
                foreach (CacheItem item in m_checkedItems)
                    {
                    if (item == null)
                        continue;
                    ContentServiceElement element = null;
                    if (this.DataSetMode)
                        {
                        if (item.NavNode != null)
                            yield return item.NavNode;
                        continue;
                        }
                    element = this.PageableContainer.GetElement(item.Index);
                    if (element == null)
                        continue;
                    IECInstance iecInstance = null;
                    if (element.TryGetBackedIECInstance(out iecInstance))
                        element.IECInstance = iecInstance;
                    yield return element;
                    }
                }
            }

        /// <summary>
        /// Removes top-level where criteria that are FilterExpressions, or groups holding one at
        /// any depth. The index advances only when an entry is kept. Example: [F, A, F] removes
        /// index 0, giving [A, F]; A is kept and index 1 moves to F, which is removed, leaving [A].
        /// </summary>
        internal static void RemoveFiltersFromQuery (ECQuery query)
            {
            if (null == query || 0 == query.WhereClause.Count)
                return;
            int index = 0;
            while (index < query.WhereClause.Count)
                {
                if (IsFilterCriteria (query.WhereClause[index]))
                    query.WhereClause.RemoveAt (index);
                else
                    index++;
                }
            }

        /// <summary>
        /// Searches nested WhereCriteria groups depth-first. A null criterion or an empty group
        /// counts as no filter.
        /// </summary>
        private static bool IsFilterCriteria (WhereCriterion criteria)
            {
            if (null == criteria)
                return false;
            if (criteria is FilterExpression)
                return true;
            WhereCriteria whereCriteria = criteria as WhereCriteria;
            if (null != whereCriteria && 0 < whereCriteria.Count)
                {
                for (int index = 0; index < whereCriteria.Count; index++)
                    {
                    if (IsFilterCriteria (whereCriteria[index]))
                        return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Tests whether the specified instance is checked or not.
        /// </summary>
        public bool IsChecked (AUIDisplayItem displayItem)
            {
            // Throws on null. The whole cache is populated first, without forcing a clear, so that
            // FindIECInstance can reach every row. Display items without an instance report false.
            if (displayItem == null)
                throw new ArgumentNullException ("displayItem");
            if (displayItem.IECInstance != null)
                {
                this.PopulateCacheWithAllResults (false);
                int index = this.FindIECInstance (displayItem.IECInstance);
                if (index != -1)
                    return this.IsChecked (index);
                }
            return false;
            }

        /// <summary>
        /// Tests whether the specified instance is checked or not.
        /// </summary>
        public bool IsChecked (int row)
            {
            // Returns false while check boxes are hidden, whatever state the item holds.
            // GetItemFromCache may load the page that contains the row.
            if (!this.ShowCheckBoxes)
                return false;
            CacheItem item = this.GetItemFromCache (row);
            return item != null && item.Checked;
            }

        /// <summary>
        /// Checks or Unchecks the specified row.  Row index is the index of the actual row, starting at zero.
        /// </summary>
        public void SetCheck (int row, bool check)
            {
            // Returns without effect when check boxes are hidden, in basic-operations mode, when
            // the row yields no item (for example during a reload) or when the state already
            // matches. The last test keeps m_checkedItems free of duplicates.
            if (!this.ShowCheckBoxes)
                return;
            if (this.EnableBasicOperationsOnly)
                return;

            CacheItem item = GetItemFromCache (row);
            if (item == null)
                return;
            if (check == item.Checked)
                return; // Already checked or not checked.
            item.Checked = check;
            if (check)
                m_checkedItems.Add (item);
            else
                m_checkedItems.Remove (item);

            OnCheckBoxChanged (row, check);
            }

        /// <summary>
        /// This function is not yet implemented.
        /// </summary>
        public virtual void RenameColumn(string oldColumnName, string newColumnName)
            {
            }

        /// <summary>
        /// Indicates whether copying is currently enabled for this sheet.
        /// </summary>
        /// <returns>true if it is enabled.</returns>
        public virtual bool CanPasteSpecial ()
            {
            return false;
            }

        /// <summary>
        /// Executed when the user invokes the PasteSpecial command
        /// </summary>
        public virtual void OnPasteSpecialSelectedCells ()
            {
            // Intentionally empty
            }

        /// <summary>
        /// Executed when the user invokes the Copy command
        /// </summary>
        public virtual void OnCopySelectedCells ()
            {
            // Intentionally empty
            }

        /// <summary>
        /// Executed when the user invokes the Paste command
        /// </summary>
        public virtual void OnPasteSelectedCells ()
            {
            // Intentionally empty
            }

        /// <summary>
        /// Executed when the user invokes the Edit command
        /// </summary>
        public virtual void OnEditSelectedCells ()
            {
            // Intentionally empty
            }

        /// <summary>
        /// Finds an instance within the spreadsheet and returns its row index.
        /// </summary>
        /// <param name="instance">Instance to find.</param>
        /// <returns>The row index of the instance if found, -1 otherwise.</returns>
        public int FindIECInstance (IECInstance instance)
            {
            // A linear scan over CacheCount rows that fetches each backed instance and compares it
            // with ECInstanceHelper.AreEqual. The result is a cache row index, not a container
            // index.
            for (int index = 0; index < this.CacheCount; index++)
                {
                IECInstance itemInstance = this.GetHeavyweightInstanceFromRowIndex (index);
                if (itemInstance != null && ECInstanceHelper.AreEqual (instance, itemInstance))
                    return index;
                }
            return -1;
            }

        public void SortColumn (string columnName, System.ComponentModel.ListSortDirection sortDirection)
            {
            // Builds a single-field sort that replaces any existing order.
            List<SortField> sortFields = new List<SortField> ();
            sortFields.Add (new SortField (columnName, sortDirection == ListSortDirection.Ascending));
            this.SortColumn (sortFields);
            }

        public void SortColumn (IList<SortField> sortedFields)
            {
            // The policy is read once here and reused below, because each IsLocalSorting read
            // queries the connection.
            bool isLocalSorting = this.IsLocalSorting;
            // Returns when sorting is disallowed, or in basic-operations mode when the sort would
            // be local. In basic mode a provider-side sort still goes ahead.
            if (!this.AllowSorting || (this.EnableBasicOperationsOnly && isLocalSorting != false))
                return;
            if (this.PageableContainer == null)
                return;

            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            OnPreModelSorted ();

            List<SortField> oldSortOrder = m_sortOrder;
            m_sortOrder = new List<SortField> (sortedFields);
            // True only when moving from some sort to none. Example: old [Name ascending], new []
            // gives true, which forces a cache rebuild so rows go back to container order.
            bool fReloadAll = ((oldSortOrder != null) && (0 < oldSortOrder.Count)) && ((m_sortOrder == null) || (0 == m_sortOrder.Count));

            List<FieldDisplayInfo> fieldDisplayInfos = this.ModelAdapter.ContentGroup.FieldDisplayInfos;
            if (fieldDisplayInfos != null)
                {
                // Every field's SortMode is reset first, then marked from the new order. Priority
                // is int.MaxValue minus the position, so position 0 gives 2147483647 and position
                // 1 gives 2147483646. The field's SortByDisplayString is copied onto the
                // SortField.
                foreach (FieldDisplayInfo fieldDisplayInfo in fieldDisplayInfos)
                    {
                    fieldDisplayInfo.SortMode = SortMode.None;
                    foreach (SortField field in m_sortOrder)
                        {
                        if (fieldDisplayInfo.Name == field.Name)
                            {
                            if (field.SortAscending)
                                fieldDisplayInfo.SortMode = SortMode.Ascending;
                            else
                                fieldDisplayInfo.SortMode = SortMode.Descending;
                            field.SortByDisplayString = fieldDisplayInfo.SortByDisplayString;
                            fieldDisplayInfo.SortPriority = int.MaxValue - m_sortOrder.IndexOf (field);
                            break;
                            }
                        }
                    }
                }
            // Every query's OrderBy is cleared, and EnsureThatSortingIsSetToQuery then adds items
            // back from the fields just marked. The queries therefore match the new order even
            // when the branch below sorts locally.
            if (this.ModelAdapter.ContentGroup.Queries != null)
                {
                foreach (var query in this.ModelAdapter.ContentGroup.Queries)
                    query.OrderBy.Clear();
                }
            EnsureThatSortingIsSetToQuery ();
            try
                {
                IComparer<CacheItem> comparer = GetComparer ();
                // Local path: provider sorting is disallowed or there are no queries. The cache is
                // sorted only when a comparer exists.
                if (!AllowProviderSorting || m_adapter.ContentGroup.Queries == null || m_adapter.ContentGroup.Queries.Count == 0)
                    {
                    if (comparer != null)
                        PopulateCacheWithAllResults (fReloadAll);
                    }
                else if (m_adapter.ContentGroup.Queries.Count > 0)
                    {
                    var orderByCriterion = new OrderByCriterion();
                    bool allPropertyNamesWereValid = true;
                    // Builds one OrderByCriterion from the new order. It stops at the first name
                    // that no search class of any query contains, and it skips names that have no
                    // FieldDisplayInfo.
                    foreach (var sortField in SortOrder)
                        {
                        allPropertyNamesWereValid = SearchClassesContainProperty(sortField.Name, m_adapter.ContentGroup.Queries);
                        if (!allPropertyNamesWereValid)
                            break;

                        var fieldDisplayInfo = this.FindFieldDisplayInfo(sortField.Name);
                        if (fieldDisplayInfo != null)
                            {
                            var item = new OrderByItem(sortField.Name, sortField.SortAscending);
                            item.SortByDisplayString = fieldDisplayInfo.SortByDisplayString;
                            orderByCriterion.Add(item);
                            }
                        }

                    // Names that are not valid ECProperties cannot be sorted by the provider...
                    if (!allPropertyNamesWereValid)
                        {
                        if (comparer != null)
                            PopulateCacheWithAllResults (fReloadAll);
                        }
                    else
                        {
                        // Valid ECProperties: Go and reload content with given sorting...
                        if (isLocalSorting && comparer != null)
                            {
                            PopulateCacheWithAllResults (fReloadAll);
                            }
                        else if (HandleUnsavedEdits(LocalizedStrings.ContentModelControllerGrid_RefreshPrompt, LocalizedStrings.ContentModelControllerGrid_ECGrid ))
                            {
                            for (int qindex=0; qindex < m_adapter.ContentGroup.Queries.Count; qindex++)
                                m_adapter.ContentGroup.Queries[qindex].OrderBy = orderByCriterion;
                            ReloadModel ();
                            }
                        else
                            {
                            m_sortOrder = oldSortOrder;
                            }
                        }
                    }
                }
            catch(Exception e)
                {
                // Any exception is reported through HandlingPolicy instead of propagating, so the
                // post-sort event and the cursor restore below still run.
                HandlingPolicy.Apply (LocalizedStrings.ContentModelObserver_SortError , e, HandlingPolicy.Names.LastChance);
                }
            OnPostModelSorted ();
            Cursor.Current = currentCursor;
            }

        /// <summary>
        /// True as soon as any search class of any query contains the accessor, according to
        /// ECClassHelper.Contains.
        /// </summary>
        private static bool SearchClassesContainProperty(string propertyAccessor, List<ECQuery> queries)
            {
            foreach (var query in queries)
                {

                foreach (var searchClass in query.SearchClasses)
                    {
                    if (ECClassHelper.Contains (searchClass.Class, propertyAccessor) )
                        return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Orders cache items by container Index, ascending. Example: Index 3 against Index 7 gives
        /// -1.
        /// </summary>
        internal static int Compare(CacheItem cacheItem1, CacheItem cacheItem2)
            {
            if (cacheItem1.Index > cacheItem2.Index)
                {
                return 1;
                }
            else if (cacheItem1.Index < cacheItem2.Index)
                {
                return -1;
                }
            else
                {
                return 0;
                }
            }

        /// <summary>
        /// Displays or hides a column in the grid.  If a column is not found in the existing grid, attempts to add it to
        /// the grid. If it is still not found, does nothing.
        /// </summary>
        /// <param name="columnName">Name of column as found in FieldDisplayInfo.Name</param>
        /// <param name="bShow">Whether to display the column</param>
        public void ShowColumn (string columnName, bool bShow)
            {
            // Works on copies of the current fields, so the live list is untouched until
            // SetFields. A column that is not present is looked up among the potential fields and
            // appended. When it is found nowhere, nothing changes. SetFields then decides whether
            // a requery is needed.
            List<FieldDisplayInfo> fieldsDisplayInfos = new List<FieldDisplayInfo> ();
            List<FieldDisplayInfo> lastModel = ModelAdapter.ContentGroup.FieldDisplayInfos;
            if (lastModel != null)
                {
                foreach (FieldDisplayInfo fieldDisplayInfo in lastModel)
                    {
                    fieldsDisplayInfos.Add (CopyField (fieldDisplayInfo));
                    }
                }

            FieldDisplayInfo fieldDisplayInfoToAdjust;
            fieldDisplayInfoToAdjust = FindFieldDisplayInfo (fieldsDisplayInfos, columnName);
            if (fieldDisplayInfoToAdjust == null)
                {
                List<FieldDisplayInfo> potentials = GetPotentialFieldDisplayInfo ();
                fieldDisplayInfoToAdjust = FindFieldDisplayInfo (potentials, columnName);
                if (fieldDisplayInfoToAdjust == null)
                    return;
                fieldsDisplayInfos.Add (fieldDisplayInfoToAdjust);
                }

            fieldDisplayInfoToAdjust.Visible = bShow;

            SetFields (fieldsDisplayInfos);
            }

        internal static FieldDisplayInfo CopyField (FieldDisplayInfo field)
            {
            // Copies the constructor arguments and the listed layout and sort properties. Custom
            // attribute and table entries are copied one by one into fresh dictionaries, but their
            // values are shared with the source.
            FieldDisplayInfo ret = new FieldDisplayInfo (field.Name, field.Label, field.Visible, field.AllowShowHide, field.ReadOnly,
                    field.PropertyAccessor, field.PropertyAccessorSyntax, field.Type);
            ret.Align = field.Align;
            ret.Width = field.Width;
            ret.RelationshipModifier = field.RelationshipModifier;
            ret.Filter = field.Filter;
            ret.Frozen = field.Frozen;
            ret.SortMode = field.SortMode;
            ret.SortPriority = field.SortPriority;
            if (field.HasCustomAttributes)
                {
                foreach (DictionaryEntry entry in field.CustomAttributes)
                    ret.CustomAttributes[entry.Key] = entry.Value;
                }
            if (field.HasFieldDisplayInfoTable)
                {
                foreach (DictionaryEntry entry in field.FieldDisplayInfoTable)
                    ret.FieldDisplayInfoTable[entry.Key] = entry.Value;
                }
            return ret;
            }

        public virtual void ShowFindDialog (bool findMode, int columnName)
            {
            ShowFindDialog (findMode, columnName, null);
            }

        /// <summary>
        /// An open dialog is reused and only its mode changes. Otherwise a new topmost, modeless
        /// form is created, with Replace hidden when the view is read-only. The form is owned by
        /// the given window when one is passed.
        /// </summary>
        internal void ShowFindDialog (bool findMode, int columnName, IWin32Window owner)
            {
            if (this.EnableBasicOperationsOnly)
                return;
            if ((null != m_findReplaceForm) && (!m_findReplaceForm.IsDisposed))
                {
                m_findReplaceForm.FindMode = findMode;
                return;
                }
            m_findReplaceForm = new FindReplaceForm ();
            m_findReplaceForm.ReplaceVisible = !IsReadOnly;
            m_findReplaceForm.TopMost = true;
            m_findReplaceForm.FindMode = findMode;
            m_findReplaceForm.FindOptionsExpanded = false;
            m_findReplaceForm.FindNextClicked += this.FindNextClicked;
            m_findReplaceForm.ReplaceClicked += this.ReplaceClicked;
            m_findReplaceForm.ReplaceAllClicked += this.ReplaceAllClicked;
            if (owner != null)
                m_findReplaceForm.Show (owner);
            else
                m_findReplaceForm.Show ();
            }

        internal virtual int ApplyFilters ()
            {
            // Forces a full rebuild, so OnAddItemToCache re-evaluates every item against the
            // current filters. Returns the number of rows accepted.
            return PopulateCacheWithAllResults (true);
            }

        /// <summary>
        /// Reloads the model using the same query as used to originally populate it.
        /// </summary>
        public virtual void ReloadModel ()
            {
            ReloadModel (true);
            }

        public virtual void ReloadModel (bool reload)
            {
            // ReloadModel(true) requeries through the adapter. ReloadModel(false) only raises the
            // load events. Both return at once while m_suppressReload is set.
            if (m_suppressReload)
                return;
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
                {
                // While this is set, GetItemFromCache returns null. The finally block clears it on
                // every path, including the early returns inside this try.
                this.m_reloading = true;
                IList<IECInstance> checkedList = null;

                OnBeforeModelLoaded ();
                if (reload)
                    {
                    m_basicOperationsOnly = false;
                    // Read before DisposeModel, because CheckedIECInstances resolves the checked
                    // items through the current container.
                    checkedList = this.CheckedIECInstances;
                    // DisposeModel also strips filter criteria from the first query, so the new
                    // query runs unfiltered.
                    DisposeModel ();
                    EnsureThatSortingIsSetToQuery ();
                    // GetModel restores any trimmed select clauses after querying. A null result
                    // leaves the observer with no container, since the old one is already
                    // disposed.
                    var pageableContainer = GetModel ();
                    if (pageableContainer == null)
                        return;
                    // A container rejected by the memory check is disposed, and the observer keeps
                    // none.
                    if (!this.PerformMemoryValidation (pageableContainer))
                        {
                        pageableContainer.Dispose ();
                        return;
                        }
                    this.PageableContainer = pageableContainer;

                    if (ModelAdapter.ContentGroup.Queries != null)
                        {
                        foreach (ECQuery query in this.ModelAdapter.ContentGroup.Queries)
                            {
                            // Pruning runs once, when any query has a substring pre-filter. It may
                            // remove fields from the live FieldDisplayInfo list.
                            if (!string.IsNullOrEmpty(query.SubstringPropertyValuePreFilter))
                                {
                                SubstringSearchFilterFields(this.ModelAdapter.ContentGroup.FieldDisplayInfos);
                                break;
                                }
                            }
                        }
                    this.InitializeCache ();
                    // Copies the queries' OrderBy back onto the fields, rebuilds SortOrder and
                    // FilterContext, and records the key and NavNode field names.
                    EnsureThatFieldDisplayInfosHasSortingProperlySet ();

                    // With no queries the flag stays true. With queries it becomes true only when
                    // some query orders by "CustomValueField". Example: a single query ordered
                    // only by Name gives false, so there is no prefetch and the provider's order
                    // is kept.
                    bool cacheAlreadyPopulated = true;
                    if (ModelAdapter.ContentGroup.Queries != null && 0 < ModelAdapter.ContentGroup.Queries.Count)
                        {
                        cacheAlreadyPopulated = false;
                        foreach (ECQuery query in ModelAdapter.ContentGroup.Queries)
                            {
                            if (0 < query.OrderBy.Count)
                                if (null != query.OrderBy.Get("CustomValueField"))
                                    cacheAlreadyPopulated = true;
                            }
                        }

                    // The full cache is populated and sorted locally only when a sort order exists
                    // and the flag above is true.
                    if ((null != SortOrder) && (0 < SortOrder.Count))
                        {
                        if (cacheAlreadyPopulated)
                            this.PopulateCacheWithAllResults (true);
                        }
                    }
                OnModelLoaded ();
                if (reload)
                    this.CheckedIECInstances = checkedList;
                }
            finally
                {
                Cursor.Current = currentCursor;
                m_reloading = false;

                }
            }

        /// <summary>
        /// First collects the class names of every backed instance in the container, touching every
        /// element. It then removes each field whose FIELD_CLASSNAMES_KEY list names none of them.
        /// Example: found {Pipe}; a field tagged [Valve] is removed, a field tagged [Pipe, Valve]
        /// stays, and untagged fields stay. The i-- keeps the loop on the element that shifted into
        /// the removed slot.
        /// </summary>
        private void SubstringSearchFilterFields(IList<FieldDisplayInfo> fields)
            {
            if (fields == null)
                return;
            IList<string> classNames = new List<string>();

            for (int i = 0; i < this.PageableContainer.Count; i++)
                {
                ContentServiceElement element = this.PageableContainer.GetElement(i);
                if (element != null)
                    {
                    IECInstance backedInstance = null;
                    if (element.TryGetBackedIECInstance(out backedInstance))
                        {
                        if (!classNames.Contains(backedInstance.ClassDefinition.Name))
                            classNames.Add(backedInstance.ClassDefinition.Name);
                        }
                    }
                }

            for (int i = 0; i < fields.Count; i++)
                {
                FieldDisplayInfo f = fields[i];

                if (f.CustomAttributes.ContainsKey(FIELD_CLASSNAMES_KEY))
                    {
                    bool isClassNameContainedInSearch = false;
                    IList<string> fieldClassNames = f.CustomAttributes[FIELD_CLASSNAMES_KEY] as IList<string>;
                    foreach (string s in fieldClassNames)
                        {
                        if (classNames.Contains(s))
                            {
                            isClassNameContainedInSearch = true;
                            break;
                            }
                        }
                    if (!isClassNameContainedInSearch)
                        {
                        fields.RemoveAt(i);
                        i--;
                        }
                    }
                }
            }

        /// <summary>
        /// The adapter returns a status and a container holding only the changes. Any status other
        /// than Update is returned with the current container untouched. Otherwise the changes are
        /// merged into a new container that then goes through the same load steps as ReloadModel,
        /// and the change container is disposed on every path.
        /// </summary>
        public virtual ContentUpdateStatus UpdateModel (IDictionary<Bentley.ECObjects.Instance.IECKey, InstanceChangeRecord> instanceChangeRecords, IDictionary<Bentley.ECObjects.Instance.IECKey, RelationshipChangeRecord> relationshipChangeRecords)
            {
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            ContentUpdateStatus retStatus = ContentUpdateStatus.RefreshAll;
            try
                {
                EnsureThatSortingIsSetToQuery ();
                ContentServicePageableContainer updateContainer;
                retStatus = m_adapter.UpdateModel (out updateContainer, instanceChangeRecords, relationshipChangeRecords);

                try
                    {
                    if (retStatus != ContentUpdateStatus.Update)
                        return retStatus;

                    ContentServicePageableContainer updatedContainer;
                    if (!TryGetUpdatedContainer (this.PageableContainer, updateContainer, out updatedContainer))
                        return ContentUpdateStatus.NothingToUpdate;

                    this.OnBeforeModelLoaded();
                    // Captured before DisposeModel for the same reason as in ReloadModel. Here
                    // m_reloading is not set, so GetItemFromCache works normally when the checks
                    // are reapplied below.
                    IList<IECInstance> checkedList = this.CheckedIECInstances;
                    this.DisposeModel ();
                    if (!this.PerformMemoryValidation (updatedContainer))
                        {
                        // The merged container is disposed, and the status returned is the
                        // adapter's Update, even though the observer now holds no container.
                        updatedContainer.Dispose();
                        return retStatus;
                        }
                    this.PageableContainer = updatedContainer;
                    this.InitializeCache ();
                    EnsureThatFieldDisplayInfosHasSortingProperlySet ();

                    bool cacheAlreadyPopulated = true;
                    if (ModelAdapter.ContentGroup.Queries != null && 0 < ModelAdapter.ContentGroup.Queries.Count)
                        {
                        cacheAlreadyPopulated = false;
                        foreach (ECQuery query in ModelAdapter.ContentGroup.Queries)
                            {
                            if (0 < query.OrderBy.Count)
                                if (null != query.OrderBy.Get("CustomValueField"))
                                    cacheAlreadyPopulated = true;
                            }
                        }

                    if ((null != SortOrder) && (0 < SortOrder.Count))
                        {
                        if (cacheAlreadyPopulated)
                            this.PopulateCacheWithAllResults (true);
                        }
                    this.OnModelLoaded ();

                    this.CheckedIECInstances = checkedList;
                    }
                finally
                    {
                    if (updateContainer != null)
                        updateContainer.Dispose();
                    }
                }
            finally
                {
                Cursor.Current = currentCursor;
                }
            return retStatus;
            }

        /// <summary>
        /// Indexes the change elements by policy-based key. New ones are queued for appending;
        /// Modified ones are queued and indexed; any other state is only indexed. The old elements
        /// are then walked: Modified matches are replaced in place and dequeued, other matches are
        /// dropped, and unmatched elements are kept. Example: old [A, B, C] with changes {B
        /// Modified, C other state, D New} gives [A, B', D]. Any non-null element that is not an
        /// IECInstance makes the merge fail.
        /// </summary>
        private static bool TryGetUpdatedContainer(ContentServicePageableContainer oldContainer, ContentServicePageableContainer updateContainer, out ContentServicePageableContainer updatedContainer)
            {
            updatedContainer = null;
            if (oldContainer == null || updateContainer == null)
                return false;

            IDictionary<IECKey, IECInstance> newInstances = new Dictionary<IECKey, IECInstance> ();
            IDictionary<IECKey, ContentServiceElement> updatedElements = new Dictionary<IECKey, ContentServiceElement>();
            foreach (ContentServiceElement element in updateContainer.ElementsInAllPages)
                {
                if (element == null)
                    continue;
                IECInstance instance = element.Element as IECInstance;
                if (instance == null)
                    return false;

                IECKey key = new PolicyBasedECKey (oldContainer.Connection, instance);
                switch (element.ElementChangeSetElementState)
                    {
                    case ChangeSetElementState.New:
                        // Dictionary.Add throws when two change elements map to the same key.
                        newInstances.Add (key, instance);
                        continue;
                    case ChangeSetElementState.Modified:
                        newInstances.Add (key, instance);
                        break;
                    }
                // New elements skip this line, so they never match an old row and are only
                // appended.
                updatedElements.Add(key, element);
                }

            List<object> newResults = new List<object>();
            foreach (ContentServiceElement oldContainerElement in oldContainer.ElementsInAllPages)
                {
                if (oldContainerElement == null)
                    continue;
                IECInstance oldContainerInstance = oldContainerElement.Element as IECInstance;
                if (oldContainerInstance == null)
                    return false;

                IECKey oldContainerKey = new PolicyBasedECKey (oldContainer.Connection, oldContainerInstance);
                ContentServiceElement updatedElement;
                if (updatedElements.TryGetValue(oldContainerKey, out updatedElement))
                    {
                    if (ChangeSetElementState.Modified == updatedElement.ElementChangeSetElementState)
                        {
                        newResults.Add(updatedElement.Element);
                        newInstances.Remove(oldContainerKey);
                        }
                    continue;
                    }
                newResults.Add(oldContainerElement.Element);
                }

            // Modified instances whose keys matched no old element are still queued, so they are
            // appended here together with the new ones.
            foreach (IECInstance instance in newInstances.Values)
                {
                newResults.Add(instance);
                }
            // The merged container holds every result in memory, with the change container's page
            // size and ContentGroup.
            updatedContainer = new ContentServicePageableContainer (oldContainer.Connection, newResults.Count, updateContainer.PageSize, newResults, updateContainer.ContentGroup);
            return true;
            }

        /// <summary>
        /// For each field with a sort mode, in FieldDisplayInfo list order rather than priority
        /// order, this adds an OrderBy item to every query whose OrderBy does not contain the
        /// field's Name. The item added uses the field's PropertyAccessor.
        /// </summary>
        private void EnsureThatSortingIsSetToQuery ()
            {
            var infos = ModelAdapter.ContentGroup.FieldDisplayInfos;
            if (ModelAdapter.ContentGroup.Queries != null && infos != null)
                {
                foreach (var field in infos)
                    {
                    if (field.SortMode != SortMode.None)
                        {
                        foreach (var query in ModelAdapter.ContentGroup.Queries)
                            {
                            if (!query.OrderBy.Contains(field.Name))
                                {
                                bool ascending = field.SortMode == SortMode.Ascending;

                                var item = new OrderByItem(field.PropertyAccessor, ascending);
                                item.SortByDisplayString = field.SortByDisplayString;
                                query.OrderBy.Add(item);
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Runs the opposite way to EnsureThatSortingIsSetToQuery. The OrderBy items of all
        /// queries, taken in sequence, set the matching fields' SortMode and priorities
        /// int.MaxValue, int.MaxValue-1, and so on. SortOrder and FilterContext are then rebuilt
        /// from the fields. Fields not named by any OrderBy keep their earlier SortMode.
        /// </summary>
        private void EnsureThatFieldDisplayInfosHasSortingProperlySet ()
            {
            if (ModelAdapter.ContentGroup.Queries != null)
                {
                // Current sortpriority is decreasing.
                int sortPriority = 0;
                foreach (var query in ModelAdapter.ContentGroup.Queries)
                    {
                    for (int i = 0; i < query.OrderBy.Count; i++)
                        {
                        OrderByItem currentItem = query.OrderBy.GetAt(i);

                        // Looks up the OrderBy PropertyAccessor against FieldDisplayInfo.Name.
                        FieldDisplayInfo foundInfo = this.FindFieldDisplayInfo(currentItem.PropertyAccessor);
                        if (foundInfo != null)
                            {
                            foundInfo.SortMode = currentItem.SortAscending == true ? SortMode.Ascending : SortMode.Descending;
                            foundInfo.SortByDisplayString = currentItem.SortByDisplayString;
                            foundInfo.SortPriority = int.MaxValue - (sortPriority++);
                            }
                        }
                    }
                }
            // The getter guarantees m_sortOrder is not null, so the later m_sortOrder.Sort works
            // on this same list.
            SortOrder.Clear();
            this.FilterContext.Clear ();
            var infos = ModelAdapter.ContentGroup.FieldDisplayInfos;
            if (infos != null)
                {
                foreach (FieldDisplayInfo info in infos)
                    {
                    // Only the first matching field is recorded. Because the check is for null,
                    // the name persists across reloads and layout changes.
                    if (m_keyField == null && info.Type == typeof (Bentley.ECSystem.ECTypedKey))
                        {
                        m_keyField = info.Name;
                        }
                    if (null == m_nodeField && info.Type == typeof (NavNode))
                        m_nodeField = info.Name;

                    if (info.SortMode != SortMode.None)
                        {
                        bool ascending = info.SortMode == SortMode.Ascending;
                        SortField field = new SortField(info.Name, ascending);
                        field.SortByDisplayString = info.SortByDisplayString;
                        field.SortPriority = info.SortPriority;
                        SortOrder.Add(field);
                        }

                    // Each non-empty Filter string becomes a filter context keyed by field name.
                    // This brings filters back after a reload, since FilterContext was cleared
                    // above.
                    if (!string.IsNullOrEmpty(info.Filter))
                        this.FilterContext[info.Name] = new TableEditorFilterContext(info.Filter);
                    }
                    // SortFieldComparer orders the rebuilt list.
                    m_sortOrder.Sort(new SortFieldComparer());
                }
            }

        /// <summary>
        /// Returns false only when the check is enabled, not cancelled, memory is judged
        /// insufficient and page caching is off. In every other case the container is accepted.
        /// m_basicOperationsOnly becomes true only for insufficient memory combined with page
        /// caching.
        /// </summary>
        protected bool PerformMemoryValidation(ContentServicePageableContainer pageableContainer)
            {
            //Boolean to configure SDC search performance memory configuration mode count.
            bool shouldPerformMemoryCheck = true;
            string memoryCheckMode = ConfigurationRoot.GetAppSetting(CONFIG_PERFORMMEMORYCHECK);
            if (!string.IsNullOrEmpty (memoryCheckMode) )
                {
                // Convert.ToBoolean accepts only "True" or "False" in any case and throws a
                // FormatException for other text.
                shouldPerformMemoryCheck = Convert.ToBoolean
                    (memoryCheckMode, CultureInfo.CurrentCulture);
                }

            System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();

            if (shouldPerformMemoryCheck)
                OnMemoryValidating(e);

            if (!shouldPerformMemoryCheck || !e.Cancel)
                {
                // This method sets IsMemorySufficient, Pagecaching, and the first page load
                bool msufficient = IsMemorySufficient(pageableContainer.Count, this.ModelAdapter.ContentGroup.FieldDisplayInfos.Count);
                bool pagecaching = pageableContainer.CachingMode != PageCachingMode.CurrentPageOnly;
                // It's Possible it's not sufficient without page caching but will be sufficient with page caching.
                if (!msufficient && !pagecaching && pageableContainer.PageCount > 1 && pageableContainer != null)
                    {
                    // The caching mode is read again after this assignment. If it is no longer
                    // CurrentPageOnly, the container is accepted in basic-operations mode.
                    pageableContainer.NumberOfPreviousPagesToCache = 3;
                    pagecaching = pageableContainer.CachingMode != PageCachingMode.CurrentPageOnly;
                    // And it may sometimes be sufficient if it loads less on the first page too.
                    if (pageableContainer.PageSize > 5000)
                        msufficient = this.IsMemorySufficient(3 * pageableContainer.PageSize, this.ModelAdapter.ContentGroup.FieldDisplayInfos.Count);
                    }
                m_basicOperationsOnly = msufficient ? false : pagecaching;

                if (shouldPerformMemoryCheck)
                    {
                    MemoryValidatedEventArgs memoryValidatedEventArg = new MemoryValidatedEventArgs(msufficient);
                    OnMemoryValidated(memoryValidatedEventArg);
                    if (!msufficient && !pagecaching)
                        return false;
                    }

                }

            return true;
            }

        /// <summary>
        /// Records a copy of the selected-property list for each query that does not select all
        /// properties and has a non-empty list. Queries that select all properties are not
        /// recorded.
        /// </summary>
        private void CacheSelectedProperties()
            {
            m_queriesAndSelectedProperties.Clear();
            ContentGroup contentGroup = this.ModelAdapter.ContentGroup;
            if (contentGroup == null || contentGroup.Queries == null || contentGroup.Queries.Count <= 0)
                return;

            foreach (ECQuery query in contentGroup.Queries)
                {
                if (query.SelectClause.SelectAllProperties == false)
                    {
                    if (query.SelectClause.SelectedProperties != null)
                        {
                        if (query.SelectClause.SelectedProperties.Count > 0)
                            {
                            List<IECProperty> ecProperties = new List<IECProperty>();
                            ecProperties.AddRange(query.SelectClause.SelectedProperties);
                            m_queriesAndSelectedProperties.Add( query, ecProperties);
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Puts back SelectAllProperties false and the recorded lists for each recorded query. A
        /// list whose count changed is replaced wholesale; a list with the same count is left as it
        /// is. The map is emptied afterwards.
        /// </summary>
        private void ResetSelectedProperties()
            {
            foreach (KeyValuePair<ECQuery, List<IECProperty>> pair in m_queriesAndSelectedProperties)
                {
                if (pair.Key.SelectClause.SelectAllProperties == true)
                    pair.Key.SelectClause.SelectAllProperties = false;

                if (pair.Key.SelectClause.SelectedProperties == null)
                    pair.Key.SelectClause.SelectedProperties = new List<IECProperty>();

                if (pair.Value.Count != pair.Key.SelectClause.SelectedProperties.Count)
                    {
                    pair.Key.SelectClause.SelectedProperties.Clear();
                    pair.Key.SelectClause.SelectedProperties.AddRange(pair.Value);
                    }
                }
            m_queriesAndSelectedProperties.Clear();
            }

        /// <summary>
        /// Deep copy made by XML-serializing the group into memory and reading it back. The schema
        /// context is supplied only when the adapter's connection is open, so the query class
        /// references can be resolved.
        /// </summary>
        private ContentGroup CopyContentGroup (ContentGroup contentGroup)
            {
            if (contentGroup == null)
                return null;
            using (MemoryStream stream = new MemoryStream ())
                {
                XmlTextWriter writer = new XmlTextWriter (stream, Encoding.UTF8);
                Bentley.Serialization.DynamicXmlSerializer.Serialize (writer, contentGroup);
                writer.Flush ();
                stream.Seek (0, SeekOrigin.Begin);
                IExtendedParameters options = Bentley.Collections.ExtendedParameters.Create ();
                if (this.m_adapter.Connection != null)
                    {
                    if (Bentley.ECSystem.Repository.ConnectionState.Open == Bentley.ECSystem.Repository.RepositoryConnectionServiceFactory.GetService().GetState(this.m_adapter.Connection, options))
                        {
                        NamedValueAccessor<QueryDeserializationSchemaContext, object>.SetIn(options, PersistenceServiceFactory.GetService().GetSchemaContext(this.m_adapter.Connection));
                        }
                    }
                XmlTextReader reader = new XmlTextReader (stream);
                return Bentley.Serialization.DynamicXmlSerializer.Deserialize (reader, options) as ContentGroup;
                }
            }

        /// <summary>
        /// Needs an adapter connection and a writable container, and throws otherwise. With no
        /// change set it does nothing. The commit uses RollbackOnFailure. A
        /// BatchExecutionTerminatedException reverts the change set, raises ChangeSetReverted and
        /// reports the inner exception. Other exceptions propagate after ChangeSetPreCommit has
        /// been raised.
        /// </summary>
        public void CommitChangeSet()
            {
            if (this.PageableContainer == null)
                return;
            if (this.ModelAdapter.Connection == null)
                throw ThrowingPolicy.Apply (new ProgrammerException ("Cannot commit the changeset without a valid repository connection."));
            if (this.PageableContainer.IsReadOnly)
                throw ThrowingPolicy.Apply(new ProgrammerException("Pageable containter is readonly."));

            if (m_changeSet != null)
                {
                try
                    {
                    OnChangeSetPreCommit();
                    PersistenceServiceFactory.GetService().CommitChangeSet(this.ModelAdapter.Connection, m_changeSet, null, WriteModifiers.RollbackOnFailure, null, null, null, this.ExtendedParameters);
                    OnChangeSetCommitted();
                    // The change set is cleared only after the committed event, so handlers can
                    // still read its contents.
                    m_changeSet.Clear();
                    }
                catch(BatchExecutionTerminatedException e)
                    {
                    m_changeSet.RevertToBaseline();
                    OnChangeSetReverted();
                    HandlingPolicy.Apply(LocalizedStrings.ContentModelObserver_CommitChangeSetError, e.InnerException, HandlingPolicy.Names.LastChance);
                    }
                }
            }

        /// <summary>
        /// Uses the container's change set directly rather than m_changeSet. A read-only container
        /// is skipped without error, and failures during the revert are reported, not thrown.
        /// </summary>
        public void RevertChangeSet()
            {
            if (this.PageableContainer == null)
                return;
            if (this.ModelAdapter.Connection == null)
                throw ThrowingPolicy.Apply (new ProgrammerException ("Cannot commit the changeset without a valid repository connection."));
            if (this.PageableContainer.IsReadOnly)
                return;
            ChangeSet changeSet = this.PageableContainer.GetPersistenceChangeSet();

            if (changeSet.HasChanges)
                {
                try
                    {
                    changeSet.RevertToBaseline();
                    OnChangeSetReverted();
                    }
                catch (Exception e)
                    {
                    HandlingPolicy.Apply (LocalizedStrings.ContentModelObserver_UndoError, e, HandlingPolicy.Names.LastChance);
                    }
                }
            }

        public List<ECQuery> GetOriginalQuery ()
            {
            // Returns a fresh deep copy each call, so callers can change it freely. Returns null
            // when no snapshot exists.
            return CopyQueries (this.m_originalQueries);
            }

        /// <summary>
        /// Display a user interface to customize the columns that are displayed in the grid.
        /// </summary>
        public void ShowCustomizeForm()
            {
            // The dialog gets the live FieldDisplayInfo objects plus hidden candidates for common
            // properties. Any result other than Cancel is applied through SetFields.
            if (this.ModelAdapter.ContentGroup == null)
                return;
            List<FieldDisplayInfo> fieldDisplayInfoToShow = GetPotentialFieldDisplayInfo();
            FieldCustomizeForm form = new FieldCustomizeForm(fieldDisplayInfoToShow);
            if (form.ShowDialog() == DialogResult.Cancel)
                return;
            this.SetFields(form.Fields);
            }

        /// <summary>
        /// Display a user interface to customize the sorting of the grid columns.
        /// </summary>
        public void ShowCustomSortingForm()
            {
            // The dialog receives the live field and sort lists. Its result goes through the
            // SortOrder setter and so through SortColumn.
            CustomSortForm dlg = new CustomSortForm();
            dlg.Fields = ModelAdapter.ContentGroup.FieldDisplayInfos;
            dlg.SortOrder = this.SortOrder;
            if (dlg.ShowDialog () != DialogResult.OK)
                return;
            this.SortOrder = dlg.SortOrder;
            }

        /// <summary>
        /// Sets the ContentGroup field filters and reloads the contents.
        /// </summary>
        /// <param name="fieldDisplayInfos">FieldDisplayInfos that will create the new field filters.</param>
        public virtual void SetFields(List<FieldDisplayInfo> fieldDisplayInfos)
            {
            this.OnColumnLayoutChanging();

            bool fRefreshRequired = false;
            if (this.ModelAdapter.ContentGroup.Queries != null && fieldDisplayInfos != null)
                {
                foreach (FieldDisplayInfo fieldDisplayInfo in fieldDisplayInfos)
                    {
                    if (CheckForReload(fieldDisplayInfo, this.ModelAdapter.ContentGroup.Queries))
                        {
                        fRefreshRequired = true;
                        break;
                        }
                    }
                }
            if (fRefreshRequired && !this.HandleUnsavedEdits (LocalizedStrings.ContentModelObserver_ReloadModel, LocalizedStrings.Grid_Title))
                return;

            if (this.ModelAdapter.ContentGroup.Queries != null)
                {
                foreach (ECQuery selectQuery in this.ModelAdapter.ContentGroup.Queries)
                    {
                    // SelectAllProperties is turned off for every query, so after this only the
                    // properties matched below are selected.
                    selectQuery.SelectClause.SelectAllProperties = false;
                    if (selectQuery.SelectClause.SelectedProperties != null)
                        selectQuery.SelectClause.SelectedProperties.Clear();
                    IList<IECProperty> ecProperties = ECClassHelper.GetProperties (selectQuery.Classes);
                    if (fieldDisplayInfos != null)
                        {
                        foreach (FieldDisplayInfo fieldDisplayInfo in fieldDisplayInfos)
                            {
                            foreach (IECProperty property in ecProperties)
                                {
                                if (property.Name == fieldDisplayInfo.Name)
                                    {
                                    selectQuery.SelectClause.SelectedProperties.Add (property);
                                    break;
                                    }
                                }
                            }
                        }
                    }
                }
            // A sort field whose column is hidden is disabled rather than removed from the order.
            foreach (SortField sortField in this.SortOrder)
                {
                FieldDisplayInfo fieldDisplayInfo = FindFieldDisplayInfo (fieldDisplayInfos, sortField.Name);
                if (fieldDisplayInfo != null)
                    sortField.Enabled = fieldDisplayInfo.Visible;
                }
            this.ModelAdapter.ContentGroup.FieldDisplayInfos = fieldDisplayInfos;
            // When no requery is needed, ReloadModel(false) only raises the load events.
            ReloadModel (fRefreshRequired);

            this.OnColumnLayoutChanged();
            }

        /// <summary>
        /// This function adds all the results to the cache, does not repopulate the grid.
        /// </summary>
        /// <remarks>This function is used by 'Sort' as a prefetch operation and by MUI to
        /// implement local sorting on the filtered data.</remarks>
        public int PopulateCacheWithAllResults(bool alwaysClearCache)
            {
            if (this.PageableContainer == null)
                return 0;
            if (this.EnableBasicOperationsOnly)
                return 0;

            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // A rebuild happens when forced, when the cache is empty, or when the cache is short
            // of the container and no filter is active. Example: 1000 elements, 200 cached, no
            // filter means a rebuild; with an active filter the smaller cache is taken as
            // complete.
            if ((alwaysClearCache || CacheCount == 0 || (CacheCount < this.PageableContainer.Count && this.FilterContext.Count == 0)) )
                {
                OnPreUpdateUI();
                InitializeCache ();
                // Each page starts at the next free slot, so items rejected by OnAddItemToCache
                // leave no gaps.
                for (int i = 0; i < this.PageableContainer.PageCount; i++)
                    AddPageToCache (i, CacheCount);
                OnPostUpdateUI();
                }

            IComparer<CacheItem> comparer = GetComparer();
            if ((null != SortOrder && SortOrder.Count > 0)&& (null != comparer))
                {
                // The sorted range is capped at the array length so Array.Sort stays inside
                // bounds.
                if (CacheCount > m_cacheFiltered.Length)
                    Array.Sort (m_cacheFiltered, 0, m_cacheFiltered.Length, comparer);
                else
                    Array.Sort (m_cacheFiltered, 0, CacheCount, comparer);
                }

            Cursor.Current = currentCursor;
            return CacheCount;
            }

        #region  - Callbacks -
        internal bool HandleUnsavedEdits (string message, string messageTitle)
            {
            // Returns true without prompting when the container is read-only or there are no
            // pending changes. Needs a container.
            if (PageableContainer.IsReadOnly || m_changeSet == null || !m_changeSet.HasChanges)
                return true;
            CustomMessageBox dlg = new CustomMessageBox (message, messageTitle);
            DialogResult result = dlg.ShowDialog();
            // Cancel returns false. Yes commits and No reverts, and both then return true. Any
            // other dialog result returns true without touching the changes.
            if (DialogResult.Cancel == result)
                return false;
            else if (DialogResult.Yes == result)
                CommitChangeSet ();
            if (DialogResult.No == result)
                RevertChangeSet ();
            return true;
            }

        /// <summary>
        /// Returns the first field whose Name equals columnName under ordinal, case-sensitive
        /// string equality, or null when none does. Throws if the list is null.
        /// </summary>
        internal static FieldDisplayInfo FindFieldDisplayInfo (IList<FieldDisplayInfo> list, string columnName)
            {
            foreach (FieldDisplayInfo fieldDisplayInfo in list)
                {
                if (fieldDisplayInfo.Name == columnName)
                    return fieldDisplayInfo;
                }
            return null;
            }

        private FieldDisplayInfo FindFieldDisplayInfo (string columnName)
            {
            return FindFieldDisplayInfo (ModelAdapter.ContentGroup.FieldDisplayInfos, columnName);
            }


        /// <summary>
        /// Returns the current field objects themselves, followed by a new hidden FieldDisplayInfo
        /// for each property that ECClassHelper.GetCommonProperties returns for the classes of all
        /// queries and that is not already named.
        /// </summary>
        public List<FieldDisplayInfo> GetPotentialFieldDisplayInfo ()
            {
            List<FieldDisplayInfo> existingFieldDisplayInfo = new List<FieldDisplayInfo>();
            List<FieldDisplayInfo> current = this.m_adapter.ContentGroup.FieldDisplayInfos;
            if (current != null)
                {
                existingFieldDisplayInfo.AddRange (current);
                }
            if (m_adapter.ContentGroup.Queries != null)
                {
                List<IECClass> ecClasses = new List<IECClass>();
                foreach (ECQuery query in m_adapter.ContentGroup.Queries)
                    {
                    ecClasses.AddRange (query.Classes);
                    }
                IList<IECProperty> potentialProperties = ECClassHelper.GetCommonProperties (ecClasses);
                foreach (IECProperty property in potentialProperties)
                    {
                    FieldDisplayInfo fieldDisplayInfo = FindFieldDisplayInfo (existingFieldDisplayInfo, property.Name);
                    if (fieldDisplayInfo == null)
                        {
                        FieldDisplayInfo newFieldDisplayInfo = new FieldDisplayInfo (property);
                        newFieldDisplayInfo.Visible = false;
                        existingFieldDisplayInfo.Add (newFieldDisplayInfo);
                        }
                    }
                }
            return existingFieldDisplayInfo;
            }

        public NavNode GetNavNodeFromRowIndex (int rowIndex)
            {
            // Returns null when the row yields no cache item, for example during a reload. In
            // non-DataSet mode NavNode may also be null.
            CacheItem item = GetItemFromCache (rowIndex);
            if (item == null)
                return null;
            return item.NavNode;
            }

        /// <summary>
        /// True when the row's backed instance is modified in the container's change set. When the
        /// content group has related fields, it is also true when any instance reachable through
        /// relationships is modified, searched depth-first.
        /// </summary>
        public bool IsRowModified(int rowIndex)
            {
            if (this.PageableContainer == null)
                return false;
            ChangeSet changeSet = this.PageableContainer.GetPersistenceChangeSet();
            if (changeSet == null || !changeSet.HasChanges)
                return false;
            IECInstance instance = GetHeavyweightInstanceFromRowIndex (rowIndex);
            if (null == instance)
                return false;
            if (changeSet.IsModified (instance))
                return true;
            if (!ContentGroupHasRelatedFields)
                return false;

            foreach (IECInstance related in instance.GetRelationshipInstances().GetRelatedInstances ())
                {
                if (IsRelatedInstanceModified (changeSet, related))
                    return true;
                }
            return false;
            }

        private bool ContentGroupHasRelatedFields
            {
            get
                {
                if (null == this.PageableContainer)
                    return false;
                return null != this.PageableContainer.ContentGroup && this.PageableContainer.ContentGroup.HasRelatedFields;
                }
            }

        /// <summary>
        /// Recurses through the related instances of each related instance and stops at the first
        /// modified one.
        /// </summary>
        private static bool IsRelatedInstanceModified(ChangeSet changeSet, IECInstance instance)
            {
            if (changeSet.IsModified(instance))
                return true;
            bool found = false;
            foreach (IECInstance related in instance.GetRelationshipInstances().GetRelatedInstances ())
                {
                if (IsRelatedInstanceModified (changeSet, related))
                    {
                    found = true;
                    break;
                    }
                }
            return found;
            }

        /// <summary>
        /// Gets the IECInstance from the specified row index.
        /// </summary>
        /// <param name="rowIndex">Row index starting from zero.</param>
        /// <returns>IECInstance</returns>
        public IECInstance GetHeavyweightInstanceFromRowIndex (int rowIndex)
            {
            if (this.PageableContainer == null)
                return null;
            CacheItem item = GetItemFromCache (rowIndex);
            if (null == item)
                return null;
            IECInstance instance = null;
            this.PageableContainer.TryGetBackedIECInstance(item.Index, out instance);
            return instance;
            }

        /// <summary>
        /// Same result as GetHeavyweightInstanceFromRowIndex.
        /// </summary>
        public IECInstance GetBackingInstanceFromRowIndex (int rowIndex)
            {
            return GetHeavyweightInstanceFromRowIndex(rowIndex);
            }

        public IECInstance GetLightweightInstanceFromRowIndex(int rowIndex)
            {
            if (this.PageableContainer == null || this.PageableContainer.Count == 0)
                return null;
            // The bounds are checked against the container's Count, not CacheCount. An empty
            // container returns null before this check.
            if (rowIndex < 0 || rowIndex >= this.PageableContainer.Count)
                throw ThrowingPolicy.Apply (new ArgumentOutOfRangeException ("rowIndex"));
            CacheItem item = GetItemFromCache (rowIndex);
            if (null == item)
                return null;
            // The cache item's container Index, not the row, selects the element.
            return this.PageableContainer.GetElementAsECInstance(item.Index);
            }

        public IECInstance GetFlyweightInstanceFromRowIndex (int rowIndex)
            {
            if (this.PageableContainer == null || this.PageableContainer.Count == 0)
                return null;
            if (rowIndex < 0 || rowIndex >= this.PageableContainer.Count)
                throw ThrowingPolicy.Apply (new ArgumentOutOfRangeException ("rowIndex"));
            CacheItem item = GetItemFromCache (rowIndex);
            if (null == item)
                return null;
            // Same path as the lightweight getter, but asks the container for a flyweight adapter
            // instance.
            return this.PageableContainer.GetElementAsFlyweightAdapterInstance (item.Index);
            }

        public bool ExportContent (string fileName)
            {
            return ExportContent (fileName, false);
            }

        /// <summary>
        /// Returns false in basic-operations mode. One source is the visible rows in cache order;
        /// the other is the whole container as a DataSet. A table with no rows writes nothing and
        /// returns false. A file whose extension is exactly ".csv" becomes CSV; anything else goes
        /// to Excel behind a wait form. The export events are raised whenever this gets past the
        /// basic-mode check.
        /// </summary>
        public bool ExportContent (string fileName, bool exportFormattedContent)
            {
            if (this.EnableBasicOperationsOnly)
                return false;
            OnPreExport();

            DataTable table = null;
            if (this.m_exportVisibleContentOnly)
                {
                table = this.GetVisibleContentAsDataTable();
                }
            else
                {
                // Examine FieldDisplayInfo's for the fields to include in the export
                var proper = this.ModelAdapter.ContentGroup.FieldDisplayInfos;
                if (this.m_exportVisibleFieldsOnly)
                    {
                    // Reloads are suppressed while the field list is swapped for the visible
                    // subset, and the finally block restores the original list.
                    m_suppressReload = true;
                    ModelAdapter.ContentGroup.FieldDisplayInfos = GetVisibleFields();
                    }
                DataSet dataSet = null;
                var pageableContainer = this.PageableContainer;
                bool disposePageableContainer = false;
                try
                    {
                    if (null == pageableContainer)
                        {
                        disposePageableContainer = true;
                        // Without a current container, a temporary one is fetched and disposed
                        // once the DataSet is read.
                        pageableContainer = this.GetModel();
                        }
                    if (null != pageableContainer)
                        dataSet = pageableContainer.GetAllAsDataSet(exportFormattedContent);
                    }
                finally
                    {
                    if (this.m_exportVisibleFieldsOnly)
                        {
                        m_suppressReload = false;
                        ModelAdapter.ContentGroup.FieldDisplayInfos = proper;
                        }
                    if (null != pageableContainer)
                        {
                        if (disposePageableContainer)
                            {
                            pageableContainer.Dispose();
                            pageableContainer = null;
                            }
                        }
                    }
                if (null != dataSet && dataSet.Tables.Count != 0)
                    {
                    // Only the first table of the DataSet is exported.
                    table = dataSet.Tables[0];
                    }
                }

            bool fRet = false;
            if (table != null && table.Rows.Count != 0)
                {
                if (Path.GetExtension (fileName.Trim ()) == ".csv")
                    {
                    fRet = ExportUtility.ExportToCSV (table, fileName);
                    }
                else
                    {
                    WaitForm.ShowForm (LocalizedStrings.WaitDialog_TitleExport, LocalizedStrings.WaitDialog_LabelExport);
                    fRet = ExportUtility.ExportToExcel (table, fileName);
                    WaitForm.CloseForm ();
                    }
                }
            OnPostExport();
            if (table != null)
                {
                table.Dispose ();
                table = null;
                }
            return fRet;
            }

        /// <summary>
        /// Wraps the adapter's query so any select-clause lists recorded beforehand are restored
        /// afterwards. The container is returned to the caller, who owns it.
        /// </summary>
        public ContentServicePageableContainer GetModel ()
            {
            CacheSelectedProperties();
            var returnedValue = this.ModelAdapter.GetModel ();
            ResetSelectedProperties();
            return returnedValue;
            }

        public IEnumerable<AUIDisplayItem> SelectedDisplayItems
            {
            // Yields the same kinds of items as CheckedDisplayItems, but for the subclass's
            // selected rows.
            get
                {
                foreach (int i in this.SelectedIndices)
                    {
                    CacheItem item = GetItemFromCache(i);
                    if (item == null)
                        continue;
                    if (this.DataSetMode)
                        {
                        if (item.NavNode != null)
                            yield return item.NavNode;
                        continue;
                        }
                    ContentServiceElement element = this.PageableContainer.GetElement(item.Index);
                    if (element == null)
                        continue;
                    IECInstance iecInstance = null;
                    if (element.TryGetBackedIECInstance(out iecInstance))
                        element.IECInstance = iecInstance;
                    yield return element;
                    }
                }
            // Does nothing in basic-operations mode. Otherwise it populates the whole cache, then
            // calls SelectRow for each row whose backed instance has the same policy-based key as
            // any given item, at a cost of rows times items.
            set
                {
                if (this.EnableBasicOperationsOnly)
                    return;
                this.PopulateCacheWithAllResults (false);
                for (int i = 0; i < CacheCount; i++)
                    {
                    IECInstance item = this.GetHeavyweightInstanceFromRowIndex (i);
                    if (item != null && this.IsInstanceFound (item, value))
                        SelectRow (i);
                    }
                }
            }

        public int SelectedDisplayItemsCount
            {
            get { return this.SelectedIndicesCount; }
            }

        /// <summary>
        /// Builds each candidate key from the display item's schema, class and instance id on the
        /// adapter's connection, and compares it with the key built from the instance.
        /// </summary>
        private bool IsInstanceFound(IECInstance instance, IEnumerable<AUIDisplayItem> displayItems)
            {
            PolicyBasedECKey instanceKey = new PolicyBasedECKey (this.ModelAdapter.Connection, instance);
            foreach (AUIDisplayItem item in displayItems)
                {
                PolicyBasedECKey instanceToFindKey = new PolicyBasedECKey (this.ModelAdapter.Connection, item.Key.SchemaName, item.Key.ClassName, item.Key.InstanceId);
                if (instanceKey.Equals (instanceToFindKey))
                    return true;
                }
            return false;
            }

        /// <summary>
        /// Collects the matching rows first and then selects them together through SelectRows. Does
        /// nothing in basic-operations mode.
        /// </summary>
        public void SelectIECInstances (IEnumerable<IECInstance> instances)
            {
            if (this.EnableBasicOperationsOnly)
                return;
            this.PopulateCacheWithAllResults (false);
            List<int> indices = new List<int> ();
            for (int i = 0; i < CacheCount; i++)
                {
                IECInstance item = this.GetHeavyweightInstanceFromRowIndex (i);
                if (item != null && this.IsInstanceFound (item, instances))
                    indices.Add (i);
                }
            SelectRows (indices);
            }

        /// <summary>
        /// Compares policy-based keys built on the adapter's connection, so two instances can match
        /// without being the same object.
        /// </summary>
        private bool IsInstanceFound(IECInstance instance, IEnumerable<IECInstance> instances)
            {
            PolicyBasedECKey instanceKey = new PolicyBasedECKey (this.ModelAdapter.Connection, instance);
            foreach (IECInstance item in instances)
                {
                if (instanceKey.Equals (new PolicyBasedECKey (this.ModelAdapter.Connection, item)))
                    return true;
                }
            return false;
            }

        public IList<IECInstance> CheckedIECInstances
            {
            // Holds the IECInstance of each checked display item. In DataSetMode these come from
            // NavNodes, and items without an instance are skipped.
            get
                {
                IEnumerable<AUIDisplayItem> checkedInstances = this.CheckedDisplayItems;
                IList<IECInstance> instances = new List<IECInstance>();
                foreach (AUIDisplayItem item in checkedInstances)
                    {
                    if (item.IECInstance != null)
                        instances.Add (item.IECInstance);
                    }
                return instances;
                }
            set
                {
                // Null throws. An empty list does nothing; in particular it unchecks nothing.
                // Otherwise the whole cache is populated and every row whose key matches is
                // checked through SetCheck, which does nothing while check boxes are hidden.
                if (value == null)
                    throw ThrowingPolicy.Apply (new ArgumentNullException("CheckedIECInstances"));
                if (value.Count > 0)
                    {
                    if (this.EnableBasicOperationsOnly)
                        return;
                    this.PopulateCacheWithAllResults (false);
                    for (int i = 0; i < CacheCount; i++)
                        {
                        IECInstance item = this.GetHeavyweightInstanceFromRowIndex (i);
                        if (null != item && IsInstanceFound (item, value))
                            SetCheck (i, true);
                        }
                    }
                }
            }
        #endregion
        #endregion // Public Methods

        #region - Event RaiseEvent methods / virtual methods -

        protected virtual void OnColumnLayoutChanging ()
            {
            if (this.ColumnLayoutChanging != null)
                {
                this.ColumnLayoutChanging (this, EventArgs.Empty);
                }
            }

        protected virtual void OnColumnLayoutChanged()
            {
            if (this.ColumnLayoutChanged != null)
                {
                this.ColumnLayoutChanged (this, EventArgs.Empty);
                }
            }

        /// <summary>
        /// CheckBoxEventArgs carries the cache row index and the new state.
        /// </summary>
        protected virtual void OnCheckBoxChanged (int row, bool check)
            {
            if (this.CheckBoxChanged != null)
                this.CheckBoxChanged (this, new CheckBoxEventArgs (row, check));
            }

        protected virtual void OnBeforeModelLoaded ()
            {
            if (this.BeforeModelLoaded != null)
                this.BeforeModelLoaded (this, EventArgs.Empty);
            }

        protected virtual void OnModelLoaded ()
            {
            // Turning tracking off first means a connectionless adapter never reaches ModelLoaded
            // handlers with tracking on. Disabling never throws.
            if (ModelAdapter.Connection == null)
                ChangeTrackingEnabled = false;

            if (this.ModelLoaded != null)
                this.ModelLoaded (this, EventArgs.Empty);
            }

        protected virtual void OnChangeSetPreCommit ()
            {
            if (this.ChangeSetPreCommit != null)
                this.ChangeSetPreCommit (this, EventArgs.Empty);
            }

        protected virtual void OnChangeSetCommitted ()
            {
            if (this.ChangeSetCommitted != null)
                this.ChangeSetCommitted (this, EventArgs.Empty);
            }

        protected virtual void OnChangeSetReverted ()
            {
            if (this.ChangeSetReverted != null)
                this.ChangeSetReverted (this, EventArgs.Empty);
            }

        protected virtual void OnPreModelSorted ()
            {
            if (this.BeforeModelSorted != null)
                this.BeforeModelSorted (this, EventArgs.Empty);
            }

        protected virtual void OnPostModelSorted ()
            {
            if (this.ModelSorted != null)
                this.ModelSorted (this, EventArgs.Empty);
            }

        protected virtual void OnPreModelFiltered ()
            {
            if (this.BeforeModelFiltered != null)
                this.BeforeModelFiltered (this, EventArgs.Empty);
            }

        protected virtual void OnPostModelFiltered ()
            {
            if (this.ModelFiltered != null)
                this.ModelFiltered (this, EventArgs.Empty);
            }

        protected virtual void OnReadOnlyTextColorChanged ()
            {
            }

        /// <summary>
        /// The find and replace hooks below are empty in the base class. The dialog callbacks pass
        /// ignoreCase as the inverse of MatchCase.
        /// </summary>
        protected virtual void OnFindNext (string findExpression, bool searchSelectedCells, bool ignoreCase, bool searchEntireCellContents)
            {
            }

        protected virtual void OnReplace (string searchString, string replaceString, bool ignoreCase)
            {
            }

        protected virtual void OnReplaceString (string searchString, string replaceString, bool ignoreCase, bool searchEntireCellContents)
            {
            }

        protected virtual void OnReplaceAll (string searchString, string replaceString, bool searchSelectedCells, bool ignoreCase, bool searchEntireCellContents)
            {
            }

        /// <summary>
        /// Called around a full cache rebuild in PopulateCacheWithAllResults.
        /// </summary>
        protected virtual void OnPreUpdateUI ()
            {
            }

        protected virtual void OnPostUpdateUI ()
            {
            }

        protected virtual void OnMemoryValidating(System.ComponentModel.CancelEventArgs args)
            {
            if (this.MemoryValidating != null)
                {
                this.MemoryValidating(this, args);
                }
            }

        protected virtual void OnMemoryValidated(MemoryValidatedEventArgs args)
            {
            if (this.MemoryValidated != null)
                {
                this.MemoryValidated(this, args);
                }
            }

        protected virtual void OnPreExport()
            {
            if (this.ContentExporting != null)
                {
                this.ContentExporting(this, EventArgs.Empty);
                }
            }

        protected virtual void OnPostExport()
            {
            if (this.ContentExported != null)
                {
                this.ContentExported(this, EventArgs.Empty);
                }
            }

        /// <summary>
        /// Always true in the base class, so the memory fallbacks in PerformMemoryValidation are
        /// reached only through an override.
        /// </summary>
        protected virtual bool IsMemorySufficient(int rowCount, int columnCount)
            {
            return true;
            }
        #endregion

        #region - Cache Methods -

        /// <summary>
        /// Clears the filter for the specified column.
        /// </summary>
        /// <param name="columnName"></param>
        public virtual void ClearFilter(string columnName)
            {
            // Removes the filter context and clears the field's Filter string. The cache is not
            // rebuilt here; ApplyFilters does that.
            if (FilterContext.Remove (columnName))
                {
                FieldDisplayInfo fieldDisplayInfoToAdjust = FindFieldDisplayInfo (columnName);
                if (null != fieldDisplayInfoToAdjust)
                    fieldDisplayInfoToAdjust.Filter = null;
                }
            }

        /// <summary>
        /// Clears all filters.
        /// </summary>
        public virtual void ClearFilters(bool refresh)
            {
            // Clears every filter context and every field's Filter string without rebuilding the
            // cache.
            FilterContext.Clear ();
            var infos = ModelAdapter.ContentGroup.FieldDisplayInfos;
            if (infos != null)
                {
                foreach (FieldDisplayInfo info in infos)
                    {
                    info.Filter = null;
                    }
                }
            }

        /// <summary>
        /// Adds an item to the cache.
        /// </summary>
        /// <remarks>
        /// This call checks whether the item meets the filter criteria
        /// it may be called multiple times on the same item because
        /// it is also used to add items to the controller as the user brings
        /// new rows into view.
        /// </remarks>
        protected bool AddItemToCache (int cacheIndex, CacheItem cacheItem)
            {
            // Stores an accepted, possibly replaced item at the given slot and increments the
            // count. Rejected items change nothing.
            if (OnAddItemToCache (ref cacheItem))
                {
                m_cacheFiltered[cacheIndex] = cacheItem;
                m_cacheTotalCount++;
                return true;
                }
            return false;
            }

        protected int CacheCount
            {
            get { return m_cacheTotalCount; }
            }

        /// <summary>
        /// Initializes the filtered cache.
        /// </summary>
        protected virtual void InitializeCache()
            {
            // Reallocates the array when the container size changed and otherwise clears it in
            // place. Resets the count and the checked list. Needs a container.
            if (m_cacheFiltered == null || m_cacheFiltered.Length != this.PageableContainer.Count)
                m_cacheFiltered = new CacheItem[this.PageableContainer.Count];
            else
                Array.Clear (m_cacheFiltered, 0, m_cacheFiltered.Length);
            m_cacheTotalCount = 0;
            m_checkedItems.Clear ();
            }

        /// <summary>
        /// Retrieves an item from the filtered cache.
        /// </summary>
        /// <param name="index">Index of the element being requested.</param>
        /// <remarks>
        /// If the item is not in the cache it is pulled into the cache before it is returned.
        /// </remarks>
        public CacheItem GetItemFromCache (int index)
            {
            // Returns null during a reload or without a container, and throws for a row outside
            // the container. On a miss, the whole page that holds the row is loaded, starting at
            // the page's first slot. Example: PageSize 100 and index 250 load page 2 into slots
            // 200 onward. Slots match container positions only when every item is accepted.
            if (Reloading)
                return null;

            if (this.PageableContainer == null)
                return null;
            if (index < 0 || index >= this.PageableContainer.Count)
                throw ThrowingPolicy.Apply (new ArgumentOutOfRangeException ("index"));

            CacheItem cacheItem = null;

            if (m_cacheFiltered != null)
                {
                // check if the requested element has already been cached
                cacheItem = m_cacheFiltered[index];
                if (cacheItem == null)
                    {
                    // item has not been cached, get it
                    Cursor currentCursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;

                    AddItemToCache (index);
                    cacheItem = m_cacheFiltered[index];

                    Cursor.Current = currentCursor;
                    }
                }

            return cacheItem;
            }

        private List<FieldDisplayInfo> GetVisibleFields()
            {
            // Keeps the visible, non-null fields in their current order. Needs a non-null
            // FieldDisplayInfo list.
            List<FieldDisplayInfo> visibleFields = new List<FieldDisplayInfo>();
            foreach (FieldDisplayInfo fieldDisplayInfo in this.ModelAdapter.ContentGroup.FieldDisplayInfos)
                {
                if (fieldDisplayInfo != null && fieldDisplayInfo.Visible)
                    {
                    visibleFields.Add(fieldDisplayInfo);
                    }
                }
            return visibleFields;
            }

        /// <summary>
        /// Builds one column per visible field and one row per container position, read through the
        /// cache, so rows follow the current cached order. Positions without a backed instance are
        /// skipped. Label fields use InstanceLabel and custom fields compute their own values.
        /// Other fields resolve their accessor, possibly through relationships, to a display
        /// string. On any exception the error is logged and shown, and an empty table is returned.
        /// </summary>
        private DataTable GetVisibleContentAsDataTable()
            {
            DataTable dataTable = new DataTable();
            dataTable.Locale = CultureInfo.CurrentUICulture;

            // Add columns
            List<FieldDisplayInfo> fieldDisplayInfos = GetVisibleFields();
            ContentServicePageableContainer.AddColumnsByFieldInfo(dataTable, fieldDisplayInfos, true);

            ECPropertyValueDisplayStringGetter nonConverterDisplayStringGetter = new ECPropertyValueDisplayStringGetter ();

            try
                {
                object schemaContext = null;
                if (this.ModelAdapter != null && this.ModelAdapter.Connection != null)
                    schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(this.ModelAdapter.Connection);

                // Add rows
                for (int i = 0; i < this.ItemCount; i++)
                    {
                    IECInstance instance = this.GetHeavyweightInstanceFromRowIndex (i);
                    if( null == instance)
                        continue;

                    DataRow dataRow = dataTable.NewRow();
                    foreach (FieldDisplayInfo fieldDisplayInfo in fieldDisplayInfos)
                        {
                        // label
                        if (fieldDisplayInfo.IsInstanceLabelField)
                            {
                            dataRow[fieldDisplayInfo.Name] = InstanceLabel.Get (instance);
                            }
                        else if (fieldDisplayInfo.IsCustomField)
                            {
                            dataRow[fieldDisplayInfo.Name] = fieldDisplayInfo.GetCustomFieldValue(instance);
                            }
                        else // properties or related properties
                            {
                            IECPropertyValue propValue = instance.GetRelatedPropertyValue (fieldDisplayInfo.PropertyAccessor, schemaContext);
                            dataRow[fieldDisplayInfo.Name] = nonConverterDisplayStringGetter.GetDisplayString (propValue);
                            }
                        }
                    dataTable.Rows.Add (dataRow);
                    }
                }

            catch (Exception ex)
                {
                // This is the best we can do - we should just make sure we don't crash the whole control
                string errorMessage = string.Format (CultureInfo.CurrentUICulture, LocalizedStrings.ExportError , ex.Message);
                Logger.Instance.error (errorMessage);
                RightToLeftAwareMessageBox.Show(errorMessage, "Export", MessageBoxButtons.OK, MessageBoxIcon.Error);
                dataTable.Clear ();
                }
            return dataTable;
            }

        /// <summary>
        /// True when at least one field is visible. A null list is not valid.
        /// </summary>
        protected bool IsValidContentGroup (IList<FieldDisplayInfo> fields)
            {
            if (fields == null)
                return false;
            foreach (FieldDisplayInfo field in fields)
                {
                if (field.Visible)
                    return true;
                }
            return false;
            }

        #endregion // Cache methods

        #region - Event CallBacks -
        /// <summary>
        /// The search text is read from m_findReplaceForm and the options from the sender.
        /// Exceptions are reported as filter syntax errors instead of propagating.
        /// </summary>
        private void FindNextClicked(object sender, EventArgs e)
            {
            FindReplaceForm findReplaceForm = sender as FindReplaceForm;
            try
                {
                OnFindNext (m_findReplaceForm.FindWhat, findReplaceForm.SearchSelectedCells, ! findReplaceForm.MatchCase, findReplaceForm.SearchEntireCellContents);
                }
            catch (Exception ex)
                {
                HandlingPolicy.Apply (LocalizedStrings.Filter_SyntaxError, ex, HandlingPolicy.Names.LastChance);
                }
            }

        private void ReplaceClicked(object sender, EventArgs e)
            {
            FindReplaceForm findReplaceForm = sender as FindReplaceForm;
            // Forwards to OnReplaceString, not OnReplace, with ignoreCase as the inverse of
            // MatchCase.
            OnReplaceString (findReplaceForm.FindWhat, findReplaceForm.ReplaceWith, ! findReplaceForm.MatchCase, findReplaceForm.SearchEntireCellContents);
            }

        private void ReplaceAllClicked(object sender, EventArgs e)
            {
            FindReplaceForm findReplaceForm = sender as FindReplaceForm;
            OnReplaceAll (findReplaceForm.FindWhat, findReplaceForm.ReplaceWith, findReplaceForm.SearchSelectedCells, ! findReplaceForm.MatchCase, findReplaceForm.SearchEntireCellContents);
            }
        #endregion

        #region - Drag Drop -
        /// <summary>
        /// The field is removed before FindDrop runs, so the drop index is computed on the
        /// shortened list.
        /// </summary>
        protected void MoveFieldDisplayInfo (FieldDisplayInfo fieldDisplayInfo, int newIndex)
            {
            this.ModelAdapter.ContentGroup.FieldDisplayInfos.Remove (fieldDisplayInfo);
            this.ModelAdapter.ContentGroup.FieldDisplayInfos.Insert (FindDrop (newIndex), fieldDisplayInfo);
            }

        /// <summary>
        /// Returns the drop index relative to the entire set, ignoring hdden rows.
        /// </summary>
        private int FindDrop (int newIndex)
            {
            var infos = ModelAdapter.ContentGroup.FieldDisplayInfos;
            int visibleIndex = 0;
            for (int i = 0; i < infos.Count; i++)
                {
                if (infos[i].Visible)
                    {
                    if (newIndex <= visibleIndex)
                        {
                        return i;
                        }
                    visibleIndex++;
                    }
                }
            return infos.Count;
            }
        #endregion // Drag/Drop

        #region - Private Methods -
        /// <summary>
        /// Makes a deep copy by writing every query inside one "AllQueries" element and reading
        /// them back against the adapter connection's schema context. Elements are read until the
        /// closing tag.
        /// </summary>
        private List<ECQuery> CopyQueries(List<ECQuery> queries)
            {
            if (queries == null)
                return null;

            MemoryStream stream = new MemoryStream ();
            XmlTextWriter writer = new XmlTextWriter (stream, Encoding.UTF8);
            writer.WriteStartElement ("AllQueries");
            foreach (ECQuery query in queries)
                {
                Bentley.Serialization.DynamicXmlSerializer.Serialize (writer, query);
                }
            writer.WriteEndElement ();
            writer.Flush ();
            List<ECQuery> newQueries= new List<ECQuery>();
            IExtendedParameters options = Bentley.Collections.ExtendedParameters.Create ();
            stream.Seek (0, SeekOrigin.Begin);
            NamedValueAccessor<QueryDeserializationSchemaContext, object>.SetIn(options, PersistenceServiceFactory.GetService().GetSchemaContext(m_adapter.Connection));
            XmlTextReader reader = new XmlTextReader (stream);
            reader.ReadStartElement ();
            while (reader.IsStartElement ())
                {
                ECQuery query = Bentley.Serialization.DynamicXmlSerializer.Deserialize (reader, options) as ECQuery;
                newQueries.Add (query);
                reader.MoveToContent ();
                }
            return newQueries;
            }

        /// <summary>
        /// Restores the queries from the snapshot. When classes are given, each query keeps only
        /// the search classes that SearchClass.Equals matches to one of them, and queries left with
        /// none are removed. Example: q1 {Pipe, Valve}, q2 {Pump} with filter {Valve} give q1
        /// {Valve}, and q2 is removed. The model reloads even when no classes are given.
        /// </summary>
        private void FilterQueryByClasses (ICollection<IECClass> ecClasses)
            {
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            m_adapter.ContentGroup.Queries = GetOriginalQuery ();
            if (ecClasses != null && 0 < ecClasses.Count)
                {
                for (int i = 0; i < m_adapter.ContentGroup.Queries.Count; i++)
                    {
                    bool found = false;
                    List<SearchClass> validSearchClasses = new List<SearchClass> ();
                    ECQuery query = m_adapter.ContentGroup.Queries[i];
                    foreach (SearchClass sc in query.SearchClasses)
                        {
                        foreach (IECClass ecClass in ecClasses)
                            {
                            if (sc.Equals (ecClass))
                                {
                                validSearchClasses.Add (sc);
                                found = true;
                                break;
                                }
                            }
                        }
                    if (found)
                        {
                        query.SearchClasses.Clear ();
                        foreach (SearchClass validSearchClass in validSearchClasses)
                            query.SearchClasses.Add (validSearchClass);
                        }
                    else
                        {
                        m_adapter.ContentGroup.Queries.RemoveAt (i);
                        i--;
                        }
                    }
                }
            this.ReloadModel ();
            Cursor.Current = currentCursor;
            }

        /// <summary>
        /// In DataSetMode, each row of the page's DataSet becomes an item whose first constructor
        /// argument is the current CacheCount. It takes the row's NavNode when a node field is
        /// known, else its ECTypedKey. Otherwise, items cover the container indices of the page.
        /// Example: PageSize 50, Count 120 and page 2 give indices 100 to 119.
        /// </summary>
        private void AddPageToCache (int page, int cacheIndex)
            {
            // GotoPage moves the container before the page is read. This matters in DataSetMode,
            // where GetPageAsDataSet reads the current page.
            this.PageableContainer.GotoPage(page);
            if (this.DataSetMode)
                {
                DataSet dataSet = PageableContainer.GetPageAsDataSet();
                foreach (DataRow row in dataSet.Tables[0].Rows)
                    {
                    CacheItem cacheItem = new CacheItem (CacheCount, row);
                    if (null != m_nodeField)
                        {
                        cacheItem.NavNode = row[m_nodeField] as NavNode;
                        }
                    else if (null != m_keyField)
                        {
                        cacheItem.ECTypedKey = row[m_keyField] as ECTypedKey;
                        }
                    if (AddItemToCache (cacheIndex, cacheItem))
                        cacheIndex++;
                    }
                }
            else
                {
                int i = page * this.PageableContainer.PageSize;
                int containerCount = this.PageableContainer.PageSize;
                int iECount = PageableContainer.Count;
                for (int j = 0; j < containerCount && i < iECount; j++)
                    {
                    if (AddItemToCache (cacheIndex, new CacheItem (i++)))
                        cacheIndex++;
                    }
                }
            }

        /// <summary>
        /// Example: PageSize 100 and itemIndex 250 load page 2, starting at slot 200.
        /// </summary>
        private void AddItemToCache(int itemIndex)
            {
            int pageNumber = itemIndex / this.PageableContainer.PageSize;
            AddPageToCache (pageNumber, pageNumber * this.PageableContainer.PageSize);
            }

        /// <summary>
        /// Hidden fields never need a requery. A visible field needs one unless some query covers
        /// it, either through SelectAllProperties or a property name, or through its
        /// related-instance criteria.
        /// </summary>
        private static bool CheckForReload(FieldDisplayInfo fieldDisplayInfo, IEnumerable<ECQuery> queries)
            {
            // Invisible properties do not require a reload.
            if (!fieldDisplayInfo.Visible)
                return false;

            foreach (ECQuery query in queries)
                {
                if (ContainedInSelectedProperties (fieldDisplayInfo.PropertyAccessor, query.SelectClause) || ContainedInRelatedProperties(fieldDisplayInfo.PropertyAccessor, query.SelectClause, string.Empty))
                    return false;
                }
            return true;
            }

        /// <summary>
        /// Splits the accessor at its last dot, so "A.B.Prop" gives class part "A.B" and property
        /// "Prop". A criterion that selects all properties with no explicit list matches when the
        /// prefix plus its specifier equals the class part. Otherwise the prefix, specifier and a
        /// property name must equal the whole accessor. Nested criteria are then searched with a
        /// longer prefix.
        /// </summary>
        private static bool ContainedInRelatedProperties(string propertyAccessor, SelectCriteria selectClause, string relatedSpecifierPrefix )
            {
            if (null == selectClause)
                return false;

            if (selectClause.SelectedRelatedInstances == null)
                return false;

            string className = string.Empty;
            string propertyName = string.Empty;
            int lastIndexOfDot = propertyAccessor.LastIndexOf (".", StringComparison.OrdinalIgnoreCase);
            if (lastIndexOfDot > 0)
                {
                className = propertyAccessor.Substring(0, lastIndexOfDot);
                propertyName = propertyAccessor.Substring(lastIndexOfDot + 1);
                }

            foreach (RelatedInstanceSelectCriteria relatedInstance in selectClause.SelectedRelatedInstances)
                {
                if (null == relatedInstance.SelectedProperties)
                    {
                    if (relatedInstance.SelectAllProperties && !string.IsNullOrEmpty (className))
                        {
                        string relatedSpecifierPrefixWithDot = relatedInstance.RelatedClassSpecifier.ToString ();
                        if (!string.IsNullOrEmpty (relatedSpecifierPrefix))
                            relatedSpecifierPrefixWithDot = relatedSpecifierPrefix + "." + relatedSpecifierPrefixWithDot;
                        if (relatedSpecifierPrefixWithDot == className)
                            return true;
                        }
                    }
                else
                    {
                    foreach (IECProperty ecProperty1 in relatedInstance.SelectedProperties)
                        {
                        string relatedSpecifierPrefixWithDot = relatedInstance.RelatedClassSpecifier.ToString () + "." + ecProperty1.Name;
                        if (!string.IsNullOrEmpty (relatedSpecifierPrefix))
                            relatedSpecifierPrefixWithDot = relatedSpecifierPrefix + "." + relatedSpecifierPrefixWithDot;
                        if (relatedSpecifierPrefixWithDot == propertyAccessor)
                            return true;
                        }
                    }

                if (null != relatedInstance.SelectedRelatedInstances)
                    {
                    foreach (RelatedInstanceSelectCriteria innerSelectCriteria in relatedInstance.SelectedRelatedInstances)
                        {
                        string someSpecifier = relatedInstance.RelatedClassSpecifier.ToString () + "." + innerSelectCriteria.RelatedClassSpecifier.ToString ();
                        if (!string.IsNullOrEmpty (relatedSpecifierPrefix))
                            someSpecifier = relatedSpecifierPrefix + "." + someSpecifier;
                        // A nested criterion is tested with the bare property name, or with the
                        // whole accessor when it has no dot. Any nested criterion that selects all
                        // properties therefore matches.
                        string propertyNameToUse = string.IsNullOrEmpty (propertyName) ? propertyAccessor : propertyName;
                        if (ContainedInSelectedProperties (propertyNameToUse, innerSelectCriteria) || ContainedInRelatedProperties (propertyAccessor, innerSelectCriteria, someSpecifier))
                            return true;
                        }
                    }
                }
            return false;
            }

        /// <summary>
        /// SelectAllProperties covers any accessor. Otherwise a selected property's Name must equal
        /// the accessor exactly.
        /// </summary>
        private static bool ContainedInSelectedProperties (string propertyAccessor, SelectCriteria selectClause)
            {
            if ( null == selectClause)
                return false;

            if (selectClause.SelectAllProperties)
                return true;

            if (selectClause.SelectedProperties != null)
                {
                foreach (IECProperty property in selectClause.SelectedProperties)
                    {
                    if (property.Name == propertyAccessor)
                        return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// True only when both groups have queries, both have the same total number of query
        /// classes, each new class equals some old class, and the field comparison returns 0 or 1.
        /// That comparison also changes the old fields' visibility.
        /// </summary>
        private static bool CompareSearchClasses(ContentGroup newGroup, ContentGroup oldGroup)
            {
            if (null == newGroup || null == newGroup.Queries || null == oldGroup || null == oldGroup.Queries)
                return false;

            List<IECClass> newClasses = new List<IECClass> ();
            List<IECClass> oldClasses = new List<IECClass> ();
            foreach (ECQuery query in newGroup.Queries)
                {
                newClasses.AddRange(query.Classes);
                }
            foreach (ECQuery query in oldGroup.Queries)
                {
                oldClasses.AddRange (query.Classes);
                }

            if (newClasses.Count == 0 || oldClasses.Count == 0)
                return false;


            if(newClasses.Count != oldClasses.Count)
                return false;

            foreach (IECClass newClass in newClasses)
                {
                bool found = false;
                foreach (IECClass oldClass in oldClasses)
                    {
                    if (ECClassHelper.AreEqual(newClass, oldClass))
                        {
                        found = true;
                        break;
                        }
                    }
                if (!found)
                    return false;
                }

            int result = CompareAndAdjustFieldDisplayInfos(oldGroup, newGroup);
            if (result != 0 && result != 1)
                return false;

            return true;
            }

        /// <summary>
        /// Returns -1 for missing or empty lists, or for fields with nothing in common. It returns
        /// 0 when both hold the same Name and PropertyAccessor pairs, 1 when only the old list has
        /// extras (those are hidden), 2 when only the new list has extras, and 3 when both have
        /// extras but share some. Example: old [Name, Size, Mat] and new [Name, Size] return 1 and
        /// hide Mat.
        /// </summary>
        private static int CompareAndAdjustFieldDisplayInfos (ContentGroup oldGroup, ContentGroup newGroup)
            {
            if (null == oldGroup || null == newGroup)
                return -1;

            if (null == oldGroup.FieldDisplayInfos || null == newGroup.FieldDisplayInfos)
                return -1;

            if (0 == oldGroup.FieldDisplayInfos.Count || 0 == newGroup.FieldDisplayInfos.Count)
                return -1;

            List<FieldDisplayInfo> oldFields = new List<FieldDisplayInfo> ();
            oldFields.AddRange (oldGroup.FieldDisplayInfos);
            List<FieldDisplayInfo> newFields = new List<FieldDisplayInfo> ();
            newFields.AddRange (newGroup.FieldDisplayInfos);

            // Remove entries that are common to both
            foreach (FieldDisplayInfo oldField in oldGroup.FieldDisplayInfos)
                {
                foreach (FieldDisplayInfo newField in newGroup.FieldDisplayInfos)
                    {
                    if (oldField.Name == newField.Name && oldField.PropertyAccessor == newField.PropertyAccessor)
                        {
                        newFields.Remove (newField);
                        oldFields.Remove (oldField);
                        // Shared fields take the new field's visibility, so the old layout keeps
                        // the current show and hide choices.
                        oldField.Visible = newField.Visible;
                        break;
                        }
                    }
                }

            if (oldFields.Count == newFields.Count && newFields.Count == 0)
                return 0;
            if (oldFields.Count != 0 && newFields.Count != 0)
                {
                if ((oldGroup.FieldDisplayInfos.Count != oldFields.Count) || (newGroup.FieldDisplayInfos.Count != newFields.Count))
                    return 3;
                return -1;
                }
            if (oldFields.Count == 0 && 0 < newFields.Count)
                return 2;
            if (newFields.Count == 0 && 0 < oldFields.Count)
                {
                foreach (FieldDisplayInfo info in oldFields)
                    {
                    info.Visible = false;
                    }
                return 1;
                }
            return -1;
            }

        #endregion //Private Methods

        #region - Properties -
        public TableEditorFilterContextCollection FilterContext
            {
            // Created on first read. Entries are keyed by field name.
            get
                {
                if (m_filterContext == null)
                    m_filterContext = new TableEditorFilterContextCollection();
                return m_filterContext;
                }
            }

        public bool DataSetMode
            {
            // Any read-only container or a missing container counts as DataSet mode, so items are
            // handled as data rows with NavNodes.
            get { return m_dataSetMode || null == this.PageableContainer || this.PageableContainer.IsReadOnly; }
            protected set { m_dataSetMode = value; }
            }

        public virtual bool IsReadOnly
            {
            get
                {
                // Read-only when the flag is set, in basic-operations mode or in DataSet mode.
                // Otherwise the Updateable policy decides, and it is cached until the container
                // changes. Without a connection the view is treated as updateable.
                if (m_readOnly || this.EnableBasicOperationsOnly)
                    return true;

                if (this.DataSetMode)
                    return true;

                bool updateable = true;
                if (m_isUpdateable.HasValue)
                    {
                    updateable = m_isUpdateable.Value;
                    }
                else if (null != this.PageableContainer.Connection)
                    {
                    PersistenceServicePolicy policy = PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(this.PageableContainer.Connection, null, new string[1] { PersistenceServicePolicy.PolicyAssertionNames.Updateable });
                    updateable = policy.Updateable.Supported;
                    m_isUpdateable = updateable;
                    }
                return !updateable;
                }
            set
                {
                m_readOnly = value;
                }
            }

        #endregion // Properties

        #region Protected Methods

        public virtual void OnPropertyValueChanged (IECPropertyValue propertyValue)
            {
            if (this.PropertyValueChanged != null)
                {
                PropertyValueEventArgs e = new PropertyValueEventArgs (propertyValue);
                this.PropertyValueChanged (this, e);
                }
            }

        /// <summary>
        /// Selects the specified rows.
        /// </summary>
        /// <param name="indexesToSelect">The indices of the rows to select.</param>
        protected virtual void SelectRows(ICollection<int> indexesToSelect)
            {
            if (indexesToSelect == null || 0 >= indexesToSelect.Count)
                return;
            foreach (int indexToSelect in indexesToSelect)
                {
                this.SelectRow (indexToSelect);
                }
            }

        #endregion // Protected Methods

        #region IDisposable Members

        public void Dispose ()
            {
            // Standard dispose pattern. Finalization is suppressed after the managed cleanup.
            Dispose (true);
            System.GC.SuppressFinalize(this);
            }

        protected virtual void Dispose (bool disposing)
            {
            // Disposes the find dialog, drops the change-set event subscribers and releases the
            // container through DisposeModel.
            if (disposing)
                {
                if (m_findReplaceForm != null && !m_findReplaceForm.IsDisposed)
                    {
                    m_findReplaceForm.Dispose();
                    m_findReplaceForm = null;
                    }

                this.ChangeSetPreCommit = null;
                this.ChangeSetCommitted = null;
                this.ChangeSetReverted = null;
                DisposeModel ();
                }
            }

        /// <summary>
        /// Unsubscribes from the change set, disposes the container and assigns null. That
        /// assignment clears m_changeSet and raises PageableContainerChanged. Filter criteria are
        /// then stripped from the first query only.
        /// </summary>
        protected void DisposeModel ()
            {
            if (m_changeSet != null)
                {
                m_changeSet.ChangeSetModified -= this.ChangeSetModified;
                }

            if (null != this.PageableContainer)
                {
                this.PageableContainer.Dispose();
                this.PageableContainer = null;
                }
            if (null != ModelAdapter && null != ModelAdapter.ContentGroup && null != ModelAdapter.ContentGroup.Queries && 0 < ModelAdapter.ContentGroup.Queries.Count)
                {
                RemoveFiltersFromQuery (ModelAdapter.ContentGroup.Queries[0]);
                }
            }
        #endregion

        /// <summary>
        /// Called for each change-set modification while a writable container's change set is
        /// subscribed. The base does nothing.
        /// </summary>
        protected internal virtual void ChangeSetModified(ChangeSet changeSet, IECPropertyValue propValue)
            {
            }
        }
    }
#pragma warning restore 1591

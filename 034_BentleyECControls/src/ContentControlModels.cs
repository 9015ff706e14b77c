/*
 * Supplies the event-argument classes, an event-source filter, a property-pane filter, a schema
 * list provider, and a table editor model with its column definitions for a content control's
 * DataGridView. The table editor model builds its columns from the observer's content group field
 * display infos, with an optional check box column first. Each column definition reads its cell
 * values by row index from the observer's cache, and sets the grid cell's ReadOnly flag as it
 * formats the value. Filters set through OnFilterChanged are stored on the field display infos and
 * only reach the grid when ApplySortFilter clears the rows, asks the observer to refilter and
 * resets the row count. Several interface members return fixed values and do no work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using System.Windows.Forms;
using System.Drawing.Design;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.View;
using Bentley.EC.Presentation.Content;

using Bentley.EC.Persistence.Query;
using System.Data;
using Bentley.UI.Controls.WinForms;
using Bentley.Exceptions;

namespace Bentley.EC.Controls
    {
    #region EventArgs Classes

    /// <summary>
    /// Carries a read-only name plus two settable delegate properties, which stay null until
    /// something assigns them.
    /// </summary>
    public class ContentModelControllerCreatingEventArgs : EventArgs
        {
        private string m_name;
        private EventHandler<CancelEventArgs> m_memoryValidating;
        private EventHandler<MemoryValidatedEventArgs> m_memoryValidated;

        public ContentModelControllerCreatingEventArgs (string name)
            {
            m_name = name;
            }

        public string Name
            {
            get { return m_name; }
            }

        public EventHandler<CancelEventArgs> MemoryValidating
            {
            get { return m_memoryValidating; }
            set { m_memoryValidating = value; }
            }

        public EventHandler<MemoryValidatedEventArgs> MemoryValidated
            {
            get { return m_memoryValidated; }
            set { m_memoryValidated = value; }
            }
        }

    /// <summary>
    /// Pairs a name with a controller; both are fixed at construction and cannot be changed
    /// afterwards.
    /// </summary>
    public class ContentModelControllerEventArgs : EventArgs
        {
        private string m_name;
        private ContentModelController m_controller;

        /// <summary>
        /// Initializes a new instance of the ContentModelControllerEventArgs class.
        /// </summary>
        public ContentModelControllerEventArgs (string name, ContentModelController controller)
            {
            m_name = name;
            m_controller = controller;
            }
        public ContentModelController Controller
            {
            get { return m_controller; }
            }

        public string Name
            {
            get { return m_name; }
            }
        }

    /// <summary>
    /// Each constructor fills only one of ContentGroup and ContentGroups and leaves the other null,
    /// so a consumer must check which one was set.
    /// </summary>
    public class ContentControlEventArgs : EventArgs
        {
        private ContentGroup m_group;
        private IAUISelectionControl m_selectionControl;
        private System.Collections.Generic.ICollection<ContentGroup> m_groups;
        private System.Windows.Forms.Control m_control;
        /// <summary>
        /// Initializes a new instance of the ContentControlEventArgs class.
        /// </summary>
        public ContentControlEventArgs (ContentGroup contentGroup, IAUISelectionControl selectionControl, System.Windows.Forms.Control control)
            {
            m_group = contentGroup;
            m_control = control;
            m_selectionControl = selectionControl;
            }
        public ContentControlEventArgs (System.Collections.Generic.ICollection<ContentGroup> contentGroups, IAUISelectionControl selectionControl, System.Windows.Forms.Control control)
            {
            m_groups = contentGroups;
            m_control = control;
            m_selectionControl = selectionControl;
            }
        public System.Windows.Forms.Control Control
            {
            get
                {
                return m_control;
                }
            }
        public IAUISelectionControl SelectionControl
            {
            get
                {
                return m_selectionControl;
                }
            }
        public ContentGroup ContentGroup
            {
            get
                {
                return m_group;
                }
            }
        public System.Collections.Generic.ICollection<ContentGroup> ContentGroups
            {
            get
                {
                return m_groups;
                }
            }
        }

    #endregion


    /// <summary>
    /// Pairs a source with a mode; the source may be a specific object or a Type, which
    /// EventSourceCollection.CanHandleEvent matches against an event's source by exact runtime
    /// type.
    /// </summary>
    internal class EventSource
        {
        private object m_source;
        private EventSourceMode m_sourceMode;

        public EventSource (object source, EventSourceMode mode)
            {
            // A null source is rejected because CanHandleEvent compares against it by reference.
            if (source == null)
                throw new ArgumentNullException ("source");

            m_source = source;
            m_sourceMode = mode;
            }

        public object Source
            {
            get { return m_source; }
            }

        public EventSourceMode Mode
            {
            get { return m_sourceMode; }
            }
        }

    internal class EventSourceCollection : List<EventSource>
        {
        public EventSourceCollection ()
            : base ()
            {
            }

        /// <summary>
        /// Returns true when the event or its source is null, or the collection is empty. Otherwise
        /// the entries are scanned in list order, and the first one whose Source is the same
        /// reference as the event's source, or is a Type exactly equal to that source's runtime
        /// type, decides: true for OptIn, false for any other mode. Example: with one entry
        /// (typeof(Button), OptOut), an event from a Button returns false and an event from a
        /// TextBox matches nothing and returns true.
        /// </summary>
        public bool CanHandleEvent (AUIEvent auiEvent)
            {
            if ((null == auiEvent) || (null == auiEvent.Source))
                return true;

            if (0 >= this.Count)
                return true;

            foreach (EventSource eventSource in this)
                {
                if (auiEvent.Source == eventSource.Source)
                    return EventSourceMode.OptIn == eventSource.Mode;

                Type type = eventSource.Source as Type;
                // GetType() equality means a subclass of the listed Type does not match this
                // entry.
                if (null != type && auiEvent.Source.GetType() == type)
                    return EventSourceMode.OptIn == eventSource.Mode;
                else
                    {
                    continue;
                    }
                }

            return true;
            }
        }

    /// <summary>
    /// Hides a property when its value is always null, either in its own instance or in the
    /// instance at the same position in another list of the set.
    /// </summary>
    internal class ECPropertyPanePropertyValueFilter : Bentley.ECObjects.UI.IECPresentationFilter
        {
        public Bentley.ECObjects.UI.PresentationFilterReturnValue FilterProperty
            (string requestor, string controlType, string propertyEnabler, string category, string stateFileName, Bentley.ECObjects.Instance.IECPropertyValue propertyValue, Bentley.ECObjects.Instance.ECInstanceListSet instanceListSet)
            {
            // A null property value leaves nothing to check, so it is shown enabled.
            if (null == propertyValue)
                return Bentley.ECObjects.UI.PresentationFilterReturnValue.ShowEnabled;

            if (propertyValue.IsAlwaysNull)
                return Bentley.ECObjects.UI.PresentationFilterReturnValue.DontShow;

            // An empty set, or a first list that is null or empty, gives no parallel instances to
            // compare against.
            if (null == instanceListSet || 0 == instanceListSet.Count || null == instanceListSet[0] || 0 == instanceListSet[0].Count)
                return Bentley.ECObjects.UI.PresentationFilterReturnValue.ShowEnabled;
            // idx becomes the position of the property's instance in the first list that holds it,
            // and stays -1 when no list does.
            int idx = -1;
            foreach (ECInstanceList instanceList in instanceListSet)
                {
                if (0 <= (idx = instanceList.IndexOf (propertyValue.Instance)))
                    break;
                }

            // Example: with lists A = [a0, a1] and B = [b0, b1] and a property on a1, idx is 1, A
            // is skipped because it contains a1, and b1's value for the same access string is
            // checked; if it is always null the property is hidden.
            foreach (ECInstanceList instanceList in instanceListSet)
                {
                // Skips every list holding the instance itself, and every list when idx is -1 or
                // past that list's end.
                if (instanceList.Contains (propertyValue.Instance) || instanceList.Count <= idx || 0 > idx)
                    continue;

                IECInstance instance = instanceList[idx];
                if (null == instance)
                    continue;
                // A missing property on the parallel instance does not hide the property; only a
                // found value that is always null does.
                IECPropertyValue pv = instance.GetPropertyValue (propertyValue.AccessString);
                if (null != pv && pv.IsAlwaysNull)
                    return Bentley.ECObjects.UI.PresentationFilterReturnValue.DontShow;
                }

            return Bentley.ECObjects.UI.PresentationFilterReturnValue.ShowEnabled;
            }
        }

    internal class ECSchemaListProvider : IECSchemaListProvider
        {
        private ContentControl m_control;

        public ECSchemaListProvider (ContentControl contentControl)
            {
            m_control = contentControl;
            }

        /// <summary>
        /// Builds a new list on each read from the control's base node repository connection, and
        /// returns null rather than an empty list when there is no connection.
        /// </summary>
        public ECSchemaList SchemaList
            {
            get
                {
                if (null == m_control.BaseNodeRepositoryConnection)
                    return null;

                ECSchemaList list = new ECSchemaList();
                list.AddRange (GetSchemas (m_control.BaseNodeRepositoryConnection));
                return list;
                }
            }

        /// <summary>
        /// Asks the persistence service for the connection's schema context and schema full names,
        /// then locates each name at its latest compatible version within that context. Names that
        /// fail to locate are dropped, so the result can be shorter than the name list.
        /// </summary>
        private static IECSchema[] GetSchemas (RepositoryConnection connection)
            {
            object contextFilter = PersistenceServiceFactory.GetService().GetSchemaContext (connection);
            string[] schemaFullNames = PersistenceServiceFactory.GetService().GetSchemaFullNames (connection);

            System.Collections.ArrayList schemaList = new System.Collections.ArrayList ();
            foreach (string schemaFullName in schemaFullNames)
                {
                IECSchema schema = Bentley.ECObjects.ECObjects.LocateSchema (schemaFullName, SchemaMatchType.LatestCompatible, null, contextFilter);
                if (null != schema)
                    schemaList.Add (schema);
                }

            return (IECSchema[])schemaList.ToArray (typeof (IECSchema));
            }

        public event EventHandler SchemaListChanged;
        }

    /// <summary>
    /// Table editor model over a DataGridView whose rows come from the observer's pageable
    /// container; the observer also supplies the row count, filter context, read-only state and the
    /// column list's source.
    /// </summary>
    public class ContentGroupTableEditorModel : ITableEditorModel, ISelectableTableEditorModel
        {
        private IList m_columnDefinitions = new System.Collections.ArrayList ();
        private System.Windows.Forms.DataGridView m_grid;
        private ItemsChangedEventHandler m_itemsChanged;
        private PositionChangeHandler m_positionChanged;
        /// <summary>
        /// Starts at -1, before any row is current; RemoveIndices also produces -1 when Count drops
        /// to 0.
        /// </summary>
        private int m_position = -1;
        private EventHandler m_afterSortAndFilterEventHandler;
        private ContentModelObserver m_observer;
        private EventHandler m_beforeSortAndFilterEventHandler;
        /// <summary>
        /// Stored and returned by SortContext only; ApplySortFilter does not read it.
        /// </summary>
        private TableEditorSortContext[] m_TableEditorSortContext;

        /// <summary>
        /// Columns are built right away, so the observer must be non-null with its
        /// ModelAdapter.ContentGroup ready at construction; later changes to the field display
        /// infos need another call to InitializeColumnDefinitions.
        /// </summary>
        public ContentGroupTableEditorModel (System.Windows.Forms.DataGridView grid, ContentModelObserver observer)
            {
            m_grid = grid;
            m_observer = observer;
            InitializeColumnDefinitions ();
            }

        public ContentModelObserver Observer
            {
            get { return m_observer; }
            }

        public System.Windows.Forms.DataGridView Grid
            {
            get { return m_grid; }
            }

        public event ItemsChangedEventHandler ItemsChanged
            {
            add { m_itemsChanged += value; }
            remove { m_itemsChanged -= value; }
            }
        public event PositionChangeHandler PositionChanged
            {
            add { m_positionChanged += value; }
            remove { m_positionChanged -= value; }
            }

        public event EventHandler AfterSortAndFilter
            {
            add { m_afterSortAndFilterEventHandler += value; }
            remove { m_afterSortAndFilterEventHandler -= value; }
            }

        public event EventHandler BeforeSortAndFilter
            {
            add { m_beforeSortAndFilterEventHandler += value; }
            remove { m_beforeSortAndFilterEventHandler -= value; }
            }

        #region ITableEditorModel Members

        /// <summary>
        /// Changes made to the grid or table have already been applied to the datastructure that the grid or table is bound to.  This 
        /// method overwrites the original data.
        /// </summary>
        /// <returns>
        /// The indeterminate success of the commit.
        /// </returns>
        public int Commit ()
            {
            // Returns 1 unconditionally; nothing is written from this model.
            return 1;
            }

        /// <summary>
        /// This ability to determine whether or not commiting the data would overwrite a record which has already been 
        /// 'commited' in the eyes of another caller (i.e. user), indicates whether or not the client is in a state where they should commit their data.
        /// </summary>
        /// <returns>
        /// Whether or not their is data that should be committed to the external data store.
        /// </returns>
        public bool IsDirty
            {
            // Always false, so callers never see pending changes in this model.
            get { return false; }
            }

        #endregion

        #region IEditorModel Members

        /// <summary>
        /// The current object was disposed
        /// </summary>
        public virtual void Dispose ()
            {
            }

        /// <summary>
        /// The commandable item is ending an edit, and has accepted changes.
        /// </summary>
        public virtual void EndEdit ()
            {
            }

        /// <summary>
        /// The commandable item is ending an edit, and reverting any changes.
        /// </summary>
        public virtual void CancelEdit ()
            {
            }

        /// <summary>
        /// The commandable item is beginning an edit.
        /// </summary>
        public virtual void BeginEdit ()
            {
            }

        #endregion

        #region ITableEditorModel Members


        /// <summary>
        /// The columns that make up the current edit model.
        /// </summary>
        public IList ColumnDefinitions
            {
            get { return m_columnDefinitions; }
            }

        public bool SupportsRowHeightResizing
            {
            get { return false; }
            }

        public bool SupportsColumnReordering
            {
            get { return true; }
            }

        public bool SupportsColumnWidthResizing
            {
            get { return true; }
            }

        public bool SupportsRowReordering
            {
            get { return false; }
            }

        public bool SupportsSorting
            {
            get { return false; }
            }

        public bool SupportsColumnLabelEditing
            {
            get { return false; }
            }

        /// <summary>
        /// Gets the count.
        /// </summary>
        public int Count
            {
            // Reads through to the observer's pageable container on each call, so it needs that
            // container to be set.
            get { return Observer.PageableContainer.Count; }
            }

        #endregion

        #region ITableEditorModel Members


        /// <summary>
        /// Adds the check box column first, width 0, when the observer shows check boxes, then one
        /// column per visible field in field display info order; image fields get width 0 and
        /// others their display width. Hidden fields get no column, so column positions need not
        /// match field display info positions, and a null field list leaves at most the check box
        /// column.
        /// </summary>
        protected void InitializeColumnDefinitions ()
            {
            this.ColumnDefinitions.Clear ();
            if (this.Observer.ShowCheckBoxes)
                {
                CheckBoxFieldDefinition checkboxFieldDefinition = new CheckBoxFieldDefinition (this);
                this.ColumnDefinitions.Add (new ColumnDefinition (checkboxFieldDefinition, 0));
                }
            List<FieldDisplayInfo> fdia = Observer.ModelAdapter.ContentGroup.FieldDisplayInfos;
            if (null != fdia)
                {
                foreach (FieldDisplayInfo fieldDisplayInfo in fdia)
                    {
                    if (fieldDisplayInfo.Visible)
                        {
                        if (fieldDisplayInfo.IsImageField)
                            {
                            ImageFieldDefinition imageFieldDefinition = new ImageFieldDefinition (this, fieldDisplayInfo);
                            this.ColumnDefinitions.Add (new ColumnDefinition (imageFieldDefinition, 0));
                            }
                        else
                            {
                            FeaturePropertyFieldDefinition featurePropertyFieldDefinition = new FeaturePropertyFieldDefinition (this, fieldDisplayInfo);
                            this.ColumnDefinitions.Add (new ColumnDefinition (featurePropertyFieldDefinition, fieldDisplayInfo.Width));
                            }
                        }
                    }
                }

            }

        protected void RemoveIndicesBasic (IList aindices, out IList aindicesRemoved)
            {
            aindicesRemoved = null;
            }

        #endregion

        #region ITableEditorModel Members


        /// <summary>
        /// Setting the same value again raises no PositionChanged.
        /// </summary>
        public int Position
            {
            get { return m_position; }
            set
                {
                int old = m_position;
                m_position = value;
                if (old != m_position)
                    {
                    OnPositionChanged (m_position);
                    }
                }
            }

        protected void OnPositionChanged (int aint)
            {
            if (null != m_positionChanged)
                m_positionChanged (this, new PositionEventArgs (aint));
            }

        protected void OnItemsChanged (ItemChangeType achangetype, IList aindices)
            {
            if (m_itemsChanged != null)
                m_itemsChanged (this, new ItemsChangedEventArgs (achangetype, aindices));
            }

        #endregion

        #region ITableEditorModel Members

        public int AddNew ()
            {
            return -1;
            }

        /// <summary>
        /// An exception from the removal step is shown in a message box instead of being passed to
        /// the caller.
        /// </summary>
        public void RemoveIndices (IList aindices)
            {
            IList aindicesRemoved = null;
            try
                {
                this.RemoveIndicesBasic (aindices, out aindicesRemoved);
                }
            catch (Exception e)
                {
                RightToLeftAwareMessageBox.Show (e.Message, null);
                }
            if (aindicesRemoved != null && aindicesRemoved.Count > 0)
                {
                int old = m_position;
                // Position is clamped to the last valid row without going through the property, so
                // ItemsChanged handlers see a valid index but no PositionChanged has fired yet.
                // Example: Position 9 with Count now 5 shows handlers 4.
                m_position = Math.Min (this.Position, this.Count - 1);
                OnItemsChanged (ItemChangeType.ItemsRemoved, aindicesRemoved);
                // Restoring the old value first makes the property setter below see a change and
                // raise PositionChanged with the clamped value, 4 in the example, or -1 when Count
                // is 0.
                m_position = old;
                this.Position = Math.Min (this.Position, this.Count - 1);
                }
            }

        public virtual string Validate ()
            {
            return null;
            }

        public string GetRowLabelAt (int aposition)
            {
            string rlabel = "";
            return rlabel;
            }

        /// <summary>
        /// Gets the label.
        /// </summary>
        public string Label
            {
            // The same fixed label is returned whatever content group is shown.
            get { return "Features"; }
            }

        public bool AllowNew
            {
            get { return false; }
            }

        public bool AllowRemove
            {
            get { return false; }
            }

        public bool AllowEdit
            {
            // The only permission here that varies; it follows the observer's read-only state, and
            // both field definitions check it before treating a cell as editable.
            get { return !Observer.IsReadOnly; }
            }

        #endregion

        #region ISelectableTableEditorModel Members

        /// <summary>
        /// Determines whether or not a particular field is selectable.
        /// </summary>
        /// <param name="fieldDefinition">The field definition.</param>
        /// <returns>True, if the field should be selectable/selected.</returns>
        public bool IsSelectable (IFieldDefinition fieldDefinition)
            {
            // Every field is reported selectable.
            return true;
            }

        public void OnAfterGlobalEdit (IFieldDefinition dfd)
            {
            }

        #endregion

        #region ISortFilterModel Members


        public TableEditorFilterContextCollection FilterContext
            {
            // Held by the observer, not by this model, so filters survive rebuilding the model's
            // columns.
            get { return this.Observer.FilterContext; }
            }

        public TableEditorSortContext[] SortContext
            {
            get { return m_TableEditorSortContext; }
            set { m_TableEditorSortContext = value; }
            }

        /// <summary>
        /// Finds feature-property columns whose Name equals columnName by ordinal string comparison
        /// and stores the expression on their field display info, clearing it for null or empty.
        /// Check box and image columns never match, an unknown name changes nothing, and the grid
        /// is not refreshed until ApplySortFilter runs.
        /// </summary>
        public void OnFilterChanged (string columnName, string filterExpression)
            {

            foreach (ColumnDefinition colDef in this.ColumnDefinitions)
                {
                FeaturePropertyFieldDefinition featurePropertyFieldDefinition = colDef.FieldDefinition as FeaturePropertyFieldDefinition;
                if (null != featurePropertyFieldDefinition && featurePropertyFieldDefinition.Name == columnName)
                    {
                    if (string.IsNullOrEmpty (filterExpression))
                        {
                        featurePropertyFieldDefinition.FieldDisplayInfo.Filter = null;
                        }
                    else
                        {
                        featurePropertyFieldDefinition.FieldDisplayInfo.Filter = filterExpression;
                        }
                    }
                }
            }


        /// <summary>
        /// Raises BeforeSortAndFilter, clears the grid rows, lets the observer apply the stored
        /// filters and return the matching row count, then repaints and raises AfterSortAndFilter.
        /// </summary>
        public void ApplySortFilter ()
            {
            if (m_beforeSortAndFilterEventHandler != null)
                m_beforeSortAndFilterEventHandler (this, new EventArgs ());

            this.Grid.Rows.Clear ();

            int rowCount = this.Observer.ApplyFilters ();
            // RowCount is only set for a positive count, so a filter matching nothing leaves the
            // grid with its rows cleared.
            if (rowCount > 0)
                this.Grid.RowCount = rowCount;

            this.Grid.Invalidate ();
            if (m_afterSortAndFilterEventHandler != null)
                m_afterSortAndFilterEventHandler (this, new EventArgs ());
            }

        /// <summary>
        /// This method is used to apply the Filter and Sort on the 
        /// Selection Table and maintain the original sort and filter conditions
        /// </summary>
        public int ApplySortFilter (object queryElement)
            {
            return 0;
            }

        #endregion
        }
    /// <summary>
    /// One grid column bound to a field display info; it reads property values from the observer's
    /// pageable container through a holder created on first use and keyed by the field's name.
    /// </summary>
    public class FeaturePropertyFieldDefinition : IPositioningFieldDefinition
        {
        private FieldDisplayInfo m_fieldDisplayInfo;
        private ContentGroupTableEditorModel m_editorModel;

        public FeaturePropertyFieldDefinition( ContentGroupTableEditorModel editorModel, FieldDisplayInfo fieldDisplayInfo)
            {
            this.m_editorModel = editorModel;
            // The subscription lets the cached holder follow a swapped container; the editor model
            // itself must be non-null here, since it is dereferenced before the check.
            if (null != m_editorModel.Observer)
                {
                m_editorModel.Observer.PageableContainerChanged += new System.EventHandler<System.EventArgs> (Observer_PageableContainerChanged);
                }
            m_fieldDisplayInfo = fieldDisplayInfo;
            }

        /// <summary>
        /// Rebuilds only a holder that already exists; if none was made yet, creation is left to
        /// the first GetPropertyValue call. A container that is now null drops the holder.
        /// </summary>
        void Observer_PageableContainerChanged (object sender, EventArgs e)
            {
            if (null == m_flyweightPropertyValueHolder)
                return;

            if (null != EditorModel.Observer.PageableContainer)
                m_flyweightPropertyValueHolder = new FlyweightAdapterPropertyValueHolder (this.EditorModel.Observer.PageableContainer, this.Name);
            else
                m_flyweightPropertyValueHolder = null;

            }

        public ContentGroupTableEditorModel EditorModel
            {
            get { return m_editorModel; }
            }

        public FieldDisplayInfo FieldDisplayInfo
            {
            get { return m_fieldDisplayInfo; }
            }

        public bool ReadOnly
            {
            get { return m_fieldDisplayInfo.ReadOnly; }
            }

        public string Label
            {
            get
                {
                return this.m_fieldDisplayInfo.Label;
                }
            }

        public string Name
            {
            get
                {
                return this.m_fieldDisplayInfo.Name;
                }
            }

        /// <summary>
        /// Returns null in data set mode, where rows come from a DataRow instead, and when the
        /// cache lookup throws, after the exception goes to HandlingPolicy, or finds no item.
        /// </summary>
        internal IECPropertyValue GetPropertyValue (int rowIndex)
            {
            if (this.EditorModel.Observer.DataSetMode)
                {
                return null;
                }
            CacheItem ci = null;
            try
                {
                ci = EditorModel.Observer.GetItemFromCache (rowIndex);
                }
            catch (Exception ex)
                {
                HandlingPolicy.Apply (ex);
                return null;
                }
            if (null == ci)
                return null;
            return GetPropertyValue (ci);
            }

        /// <summary>
        /// One holder serves every row of this column; it is created on first use and replaced when
        /// the container changes.
        /// </summary>
        FlyweightAdapterPropertyValueHolder m_flyweightPropertyValueHolder = null;
        public IECPropertyValue GetPropertyValue(CacheItem item)
            {
            if (this.EditorModel.Observer.DataSetMode)
                {
                return null;
                }

            if (null == item)
                return null;

            if (null == m_flyweightPropertyValueHolder)
                {
                m_flyweightPropertyValueHolder = new FlyweightAdapterPropertyValueHolder (this.EditorModel.Observer.PageableContainer, this.Name);
                }
            // Indexed by the cache item's Index, not by the grid row index passed to the other
            // overload.
            return m_flyweightPropertyValueHolder.GetPropertyValue (item.Index);
            }

        #region IFieldDefinition Members

        /// <summary>
        /// Formats the cell text and, as a side effect, sets the grid cell's ReadOnly flag, which
        /// GetReadOnlyAt later reads back.
        /// </summary>
        public object GetValueAt(int rowIndex)
            {
            CacheItem ci = null;
            try
                {
                ci = EditorModel.Observer.GetItemFromCache (rowIndex);
                }
            catch (Exception ex)
                {
                // A failed lookup is handled and leaves ci null, so the cell shows an empty
                // string.
                HandlingPolicy.Apply (ex);
                }
            if (null == ci)
                return string.Empty;
            // In data set mode the text is the same-named DataRow column's ToString, and the
            // cell's ReadOnly flag is left as it was.
            if (this.EditorModel.Observer.DataSetMode)
                {
                string mtext = null;
                mtext = ci.DataRow[this.Name].ToString ();
                return mtext;
                }


            IECPropertyValue pv = GetPropertyValue (ci);
            string text;
            System.ComponentModel.PropertyDescriptor propertyDescriptor = null;
            if (null == pv)
                {
                text = string.Empty;
                }
            else
                {
                // When a heavyweight value is available it replaces pv and supplies the property
                // descriptor; without one, propertyDescriptor stays null and the cell ends
                // read-only below unless the value is a struct or array.
                IECPropertyValue ipv = LightweightHelper.GetHeavyweightPropertyValue (pv);
                if (null != ipv)
                    {
                    pv = ipv;
                    propertyDescriptor = PropertyValueUtility.GetPropertyDescriptor (ipv);
                    }
                PropertyValueColumn column = EditorModel.Grid.Columns[this.Name] as PropertyValueColumn;
                // Runs once per column: the first row with a descriptor creates an editor control
                // to learn whether it paints values and keeps it as the column's edit control if
                // so. The flag is only set once the editor's value is non-null, or no editor was
                // made, so a row with a null value retries on a later row.
                if (null != column && !column.IsPaintValueInitialized)
                    {
                    ECPropertyValueEditorControl editControl = null;
                    if (null != propertyDescriptor)
                        {
                        editControl = new ECPropertyValueEditorControl (pv);
                        column.IsPaintValueSupported = editControl.PaintValueSupported;
                        if (column.IsPaintValueSupported)
                            column.PropertyEditControl = editControl;
                        }
                    if (null == editControl || null != editControl.Value)
                        column.IsPaintValueInitialized = true;
                    }

                

                // Point values go through the descriptor's type converter with a temporary
                // TypeEditorControl as context, which is disposed right after; other primitives
                // use the grid's default display string.
                if (null != pv && pv.Type is IECPrimitiveType)
                    {
                    if (null != propertyDescriptor && propertyDescriptor.Converter != null)
                        {
                        if (ECTypeHelper.IsDPoint2D (pv.Type) || ECTypeHelper.IsDPoint3D (pv.Type))
                            {

                            using (TypeEditorControl editControl = new TypeEditorControl (propertyDescriptor, null))
                                {
                                text = propertyDescriptor.Converter.ConvertToString (editControl, propertyDescriptor.GetValue (null));

                                }

                            }
                        else
                            {
                           
                            text = ContentModelObserverGrid.GetDefaultDisplayString (pv);
                            }
                        }
                    else
                        {
                       
                        text = ContentModelObserverGrid.GetDefaultDisplayString (pv);
                        }
                    }
                else
                    {
                    // For non-primitive values, structs and arrays show "...". With no default
                    // descriptor the cell is locked and the method returns early, skipping the
                    // ReadOnly rules below.
                    PropertyDescriptor defaultPropertyDescriptor = null;
                    text = PropertyValueUtility.GetDefaultDisplayString(pv, out defaultPropertyDescriptor);
                    if (null != pv)
                        {
                        if (pv.IsStruct || pv.IsArray)
                            {
                            text = "...";
                            }
                        }
                    if (null == defaultPropertyDescriptor)
                        {
                        EditorModel.Grid.Rows[rowIndex].Cells[this.Name].ReadOnly = true;
                        return text;
                        }
                    }
                }//if not null

            // A cell is editable only when the model allows edits, the value exists, is neither
            // read-only nor always null, and has a descriptor; otherwise it is locked, except that
            // struct and array values stay unlocked. Example: in a read-only model an array cell
            // gets ReadOnly false, yet GetReadOnlyAt still returns true because AllowEdit is
            // false.
            if (!EditorModel.AllowEdit || null == pv
                || pv.IsReadOnly || pv.IsAlwaysNull 
                || null == propertyDescriptor
                )
                {
                if (null != pv)
                    {
                    if (pv.IsStruct || pv.IsArray)
                        {
                        EditorModel.Grid.Rows[rowIndex].Cells[this.Name].ReadOnly = false;
                        }
                    else
                        {
                        EditorModel.Grid.Rows[rowIndex].Cells[this.Name].ReadOnly = true;
                        }
                    }
                else
                    {
                    EditorModel.Grid.Rows[rowIndex].Cells[this.Name].ReadOnly = true;
                    }
                }
            else
                {
                EditorModel.Grid.Rows[rowIndex].Cells[this.Name].ReadOnly = false;

                }
           
            return text;
            }

        public void SetValueAt(int aiPosition, object aobject)
            {

            }

        /// <summary>
        /// Returns true when the model disallows edits, when GetValueAt already locked the cell,
        /// when the cache lookup throws, or when the value is missing, read-only or always null. In
        /// data set mode GetPropertyValue yields null, so every cell reports read-only.
        /// </summary>
        public bool GetReadOnlyAt(int aiPosition)
            {
            if (!EditorModel.AllowEdit)
                return true;
            if (EditorModel.Grid.Rows[aiPosition].Cells[this.Name].ReadOnly)
                {
                return true;
                }

            CacheItem ci = null;
            try
                {
                ci = EditorModel.Observer.GetItemFromCache (aiPosition);
                }
            catch (Exception ex)
                {
                HandlingPolicy.Apply (ex);
                return true;
                }
            IECPropertyValue pv = GetPropertyValue (ci);
            if (null == pv || pv.IsReadOnly || pv.IsAlwaysNull)
                {
                return true;
                }
            return false;
            }

        public object GetTooltipAt(int aiPosition)
            {
            return null;
            }

        public FieldDataType FieldDataType
            {
            // Always Text whatever the property's type, since GetValueAt returns formatted
            // strings.
            get { return Bentley.EC.Controls.FieldDataType.Text; }
            }

        public string ValidateAt(int aiPosition, object aobject)
            {
            return null;
            }

        public CommandItemCollection ExtraEditCommands
            {
            get
                {
                return new CommandItemCollection ();
                }
            }

        public object DefaultValue
            {
            get { return null; }
            }

        public string Category
            {
            get { return null; }
            }

        public string Notes
            {
            get { return string.Empty; }
            }

        #endregion
        }
    /// <summary>
    /// Check box column whose value and lock state come from each cache item's Checked and
    /// CheckedReadOnly flags.
    /// </summary>
    public class CheckBoxFieldDefinition : IPositioningFieldDefinition
        {
        private ContentGroupTableEditorModel m_editorModel;

        public CheckBoxFieldDefinition(ContentGroupTableEditorModel editorModel)
            {
            this.m_editorModel = editorModel;
            }

        public ContentGroupTableEditorModel EditorModel
            {
            get { return m_editorModel; }
            }

        #region IFieldDefinition Members

        public string Label
            {
            get
                {
                return string.Empty;
                }
            }

        public string Name
            {
            get
                {
                // Cells are looked up by this name, so the grid needs a column named the same.
                return "CheckBox";
                }
            }

        /// <summary>
        /// A missing item shows unchecked and locks the cell; otherwise the cell's ReadOnly mirrors
        /// the item's CheckedReadOnly.
        /// </summary>
        public object GetValueAt(int aiPosition)
            {
            CacheItem ci = null;
            try
                {
                ci = EditorModel.Observer.GetItemFromCache (aiPosition);
                }
            catch (Exception ex)
                {
                HandlingPolicy.Apply (ex);
                }
            if (null == ci)
                {
                EditorModel.Grid.Rows[aiPosition].Cells[this.Name].ReadOnly = true;
                return false;
                }
            EditorModel.Grid.Rows[aiPosition].Cells[this.Name].ReadOnly = ci.CheckedReadOnly;
            return ci.Checked;
            }

        public void SetValueAt(int aiPosition, object aobject)
            {
            }

        /// <summary>
        /// Unlike GetValueAt, a missing item or a failed lookup reports editable, and the grid
        /// cell's flag is not consulted.
        /// </summary>
        public bool GetReadOnlyAt(int aiPosition)
            {
            if (!EditorModel.AllowEdit)
                return true;
            CacheItem ci = null;
            try
                {
                ci = EditorModel.Observer.GetItemFromCache (aiPosition);
                if (null != ci)
                    return ci.CheckedReadOnly;
                return false;
                }
            catch (Exception ex)
                {
                HandlingPolicy.Apply (ex);
                return false;
                }
            }

        public object GetTooltipAt(int aiPosition)
            {
            return null;
            }

        public FieldDataType FieldDataType
            {
            get { return Bentley.EC.Controls.FieldDataType.Boolean; }
            }

        public string ValidateAt(int aiPosition, object aobject)
            {
            return null;
            }

        public CommandItemCollection ExtraEditCommands
            {
            get
                {
                return new CommandItemCollection ();
                }
            }

        public object DefaultValue
            {
            get { return null; }
            }

        public string Category
            {
            get { return null; }
            }

        public string Notes
            {
            get { return string.Empty; }
            }

        #endregion
        }
    }

/*
 * Presents a paged set of content elements, each wrapping an arbitrary object plus an optional
 * element-to-dataset mapper name, and adds change tracking, instance views and DataSet export on
 * top of the base pageable container. The constructors normalize every kind of supplier (untyped
 * enumerables, instance suppliers) into ContentServiceElement suppliers, then decide once whether
 * the content is instance-backed by probing the first element. Instances read through the list
 * accessors are enrolled in a lazily created ChangeSet whose commit and revert events are
 * re-raised as container events. DataSet export picks a mapper per element or falls back to
 * mapping instance properties into one results table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.Data;

using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Core.Native;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

using Bentley.EC.Persistence;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;
using Bentley.EC.Persistence.CommonMetaData;
using Bentley.ECObjects.UI;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence.Server;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Presentation.Service;
using Bentley.ECSystem.Extensibility;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;

namespace Bentley.EC.Presentation.Content
    {
    /// <summary>
    /// Only m_contentGroup and what the base class contributes are marked for the data contract, so
    /// the change set, adapter and backedness flag are not carried through serialization.
    /// </summary>
    [DataContract]
    public class ContentServicePageableContainer : PageableContainer<ContentServiceElement>, IPageableContainerExposingDataSets
        {
        /// <summary>
        /// Name of the single table that the generic mapping path creates in, or reuses from, the
        /// result DataSet.
        /// </summary>
        internal const string RESULTS_TABLENAME = "ContentServiceResultsTable";

        [DataMember]
        private ContentGroup        m_contentGroup;
        /// <summary>
        /// Created on first use by GetPersistenceChangeSet and unsubscribed and disposed in
        /// Dispose.
        /// </summary>
        ChangeSet                   m_changeSet;
        /// <summary>
        /// Set by CheckInstanceBacked from the constructors, so it reflects the first element at
        /// construction time rather than later pages.
        /// </summary>
        bool                        m_isInstanceBacked;
        // we use the adapter even if ECSession is local
        // to support new instance model without duplicating code
        ContentGroupToPresentationInstanceAdapter m_adapter;
        
        /// <summary>
        /// Raised when the change set reports a commit.
        /// </summary>
        public event ContainerEventHandler ContainerChangesCommitted;
        /// <summary>
        /// Raised with the changed property value or array when an instance handed out by
        /// GetElementAsECInstanceList changes.
        /// </summary>
        public event ContainerModificationHandler ContainerModified;
        /// <summary>
        /// Raised when the change set reports a revert, including one triggered through
        /// RevertChanges.
        /// </summary>
        public event ContainerEventHandler ContainerChangesReverted;

        /// <summary>
        /// Subscribed to the change set in GetPersistenceChangeSet; the change set argument is
        /// ignored and the container itself is passed to listeners.
        /// </summary>
        void ChangeSetComitted (ChangeSet changeSet)
            {
            if (null != ContainerChangesCommitted)
                ContainerChangesCommitted(this);
            }

        /// <summary>
        /// Counterpart of ChangeSetComitted for reverts; also removed from the change set in
        /// Dispose.
        /// </summary>
        void ChangeSetReverted (ChangeSet changeSet)
            {
            if (null != ContainerChangesReverted)
                ContainerChangesReverted(this);
            }

        public delegate void ContainerEventHandler (ContentServicePageableContainer container);
        public delegate void ContainerModificationHandler (ContentServicePageableContainer container, IECPropertyValue propValue);

        /// <summary>
        /// The adapter is created before the content group is stored and before CheckInstanceBacked
        /// runs, because that check reads the first element through GetElement.
        /// </summary>
        public ContentServicePageableContainer (ECSession session, int elementCount, int pageSize, IPageableContainerDataSupplier<ContentServiceElement> supplier, ContentGroup contentGroup) : base (session, elementCount, pageSize, supplier)
            {
            m_adapter = new ContentGroupToPresentationInstanceAdapter(this);
            m_contentGroup = contentGroup; 
            //since the container might have already been populated, need to check the instance-backedness right here
            CheckInstanceBacked();
            }

        /// <summary>
        /// Same setup as the session constructor, but keeps a repository connection and passes the
        /// number of previous pages to cache to the base class.
        /// </summary>
        public ContentServicePageableContainer (RepositoryConnection connection, int elementCount, int pageSize, int numberOfPreviousPagesToCache, IPageableContainerDataSupplier<ContentServiceElement> supplier, ContentGroup contentGroup) : base (connection, elementCount, pageSize, numberOfPreviousPagesToCache, supplier)
            {
            m_adapter = new ContentGroupToPresentationInstanceAdapter(this);
            m_contentGroup = contentGroup;
            //since the container might have already been populated, need to check the instance-backedness right here
            CheckInstanceBacked();
            }

        /// <summary>
        /// Forwards with -1 as the previous-pages-to-cache count.
        /// </summary>
        public ContentServicePageableContainer (RepositoryConnection connection, int elementCount, int pageSize, IPageableContainerDataSupplier<ContentServiceElement> supplier, ContentGroup contentGroup) : this(connection, elementCount, pageSize, -1, supplier, contentGroup)
        {
        }

        /// <summary>
        /// The untyped enumerable is wrapped lazily, so each object becomes a ContentServiceElement
        /// with no mapper assembly or type only as the forward cursor reads it.
        /// </summary>
        public ContentServicePageableContainer(RepositoryConnection connection, int elementCount, int pageSize, System.Collections.IEnumerable supplier, ContentGroup contentGroup) : this(connection, elementCount, pageSize, new Bentley.ECSystem.ForwardCursorDataSupplier<ContentServiceElement>(ConvertToContentServiceElement(supplier)), contentGroup)
            {
            }

        /// <summary>
        /// Session variant of the untyped-enumerable constructor; elements likewise carry no mapper
        /// names and so export through the generic instance mapping.
        /// </summary>
        public ContentServicePageableContainer(ECSession session, int elementCount, int pageSize, System.Collections.IEnumerable supplier, ContentGroup contentGroup) : this(session, elementCount, pageSize, new Bentley.ECSystem.ForwardCursorDataSupplier<ContentServiceElement>(ConvertToContentServiceElement(supplier)), contentGroup)
            {
            }

        /// <summary>
        /// Instance suppliers are wrapped so the base class always sees ContentServiceElement
        /// items.
        /// </summary>
        public ContentServicePageableContainer (ECSession session, int elementCount, int pageSize, IPageableContainerRandomAccessDataSupplier<IECInstance> supplier, ContentGroup contentGroup) :
            this (session, elementCount, pageSize, new InstanceToContentServiceElementDataSupplier (supplier), contentGroup)
            {
            }

        public ContentServicePageableContainer (RepositoryConnection connection, int elementCount, int pageSize, IPageableContainerRandomAccessDataSupplier<IECInstance> supplier, ContentGroup contentGroup) :
            this (connection, elementCount, pageSize, new InstanceToContentServiceElementDataSupplier (supplier), contentGroup)
            {
            }

        public ContentServicePageableContainer (RepositoryConnection connection, int elementCount, int pageSize, int numberOfPreviousPagesToCache, IPageableContainerRandomAccessDataSupplier<IECInstance> supplier, ContentGroup contentGroup) :
            this (connection, elementCount, pageSize, numberOfPreviousPagesToCache, new InstanceToContentServiceElementDataSupplier (supplier), contentGroup)
            {
            }

        /// <summary>
        /// Iterator method: nothing is enumerated until the caller iterates, and each pass over the
        /// result creates new element objects.
        /// </summary>
        private static IEnumerable<ContentServiceElement> ConvertToContentServiceElement(System.Collections.IEnumerable supplier)
            {
            foreach (object element in supplier)
                yield return new ContentServiceElement(element, null, null);
            }

        /// <summary>
        /// Guards against double disposal through the base Disposed flag; unmanaged-path calls with
        /// disposing false skip straight to the base class.
        /// </summary>
        protected override void Dispose (bool disposing)
            {
            if (Disposed)
                return;

            if (disposing)
                {
                if (null != m_changeSet)
                    {
                    // Handlers are removed before disposing so the disposed change set keeps no
                    // reference back to this container.
                    m_changeSet.ChangeSetCommitted -= ChangeSetComitted;
                    m_changeSet.ChangeSetReverted -= ChangeSetReverted;
                    m_changeSet.Dispose();
                    }

                m_contentGroup = null;
                }

            base.Dispose(disposing);
            }

        /// <summary>
        /// The base class is attached first so the new adapter is built against the container in
        /// its remote state.
        /// </summary>
        public override void AttachToRemoteService ()
            {
            base.AttachToRemoteService();
            // we need a new adapter
            // we can't use old one because it is attached to the old local provider instance
            m_adapter = new ContentGroupToPresentationInstanceAdapter(this);
            }

        /// <summary>
        /// While a service client is attached the supplier must stay alive, since remote calls such
        /// as ElementsInAllPages still need it; otherwise the base class may release it early.
        /// </summary>
        protected override bool CanDisposeSupplierEarly
            {
            get
                {
                if (null != ServiceClient)
                    return false;

                return true;
                }
            }

        /// <summary>
        /// Does nothing when no change set has been created yet, meaning nothing has been enrolled.
        /// </summary>
        public void RevertChanges ()
            {
            if (Disposed)
                throw new ObjectDisposedException("ContentServicePageableContainer");

            if (null != m_changeSet)
                m_changeSet.RevertToBaseline();
            }

        /// <summary>
        /// Returns null when GetElement yields no element for the index; otherwise the adapter
        /// builds the instance view.
        /// </summary>
        public IECInstance GetElementAsECInstance(int index)
            {
            if (Disposed)
                throw new ObjectDisposedException("ContentServicePageableContainer");

            ContentServiceElement element = GetElement(index);
            if (null == element)
                return null;

            return GetElementAsECInstance(element);
            }

        /// <summary>
        /// Delegates to the adapter that was rebuilt on AttachToRemoteService, so the result
        /// matches the current local or remote state.
        /// </summary>
        public IECInstance GetElementAsECInstance (ContentServiceElement element)
            {
            if (Disposed)
                throw new ObjectDisposedException("ContentServicePageableContainer");

            if (null == element)
                return null;

            return m_adapter.GetElementAsECInstance(element);
            }

        /// <summary>
        /// Same guards as GetElementAsECInstance but asks the adapter for its flyweight form.
        /// </summary>
        public IECInstance GetElementAsFlyweightAdapterInstance(ContentServiceElement element )
        {
            if (Disposed)
                throw new ObjectDisposedException("ContentServicePageableContainer");

            if (null == element)
                return null;

            return m_adapter.GetElementAsFlyweightAdapterInstance(element);
        }

        /// <summary>
        /// Index overload; resolves the element first and returns null when there is none.
        /// </summary>
        public IECInstance GetElementAsFlyweightAdapterInstance(int index)
        {
            if (Disposed)
                throw new ObjectDisposedException("ContentServicePageableContainer");

            ContentServiceElement element = GetElement(index);
            if (null == element)
                return null;

            return GetElementAsFlyweightAdapterInstance(element);
        }

        /// <summary>
        /// Returns null both when there is no element and when the element is not an
        /// ECInstanceList; in the latter case nothing is enrolled or subscribed.
        /// </summary>
        public ECInstanceList GetElementAsECInstanceList(int index)
            {
            if (Disposed)
                throw new ObjectDisposedException("ContentServicePageableContainer");

            ContentServiceElement element = GetElement(index);
            if (null == element)
                return null;

            ECInstanceList eCInstanceList = element.Element as ECInstanceList;
            if (null != eCInstanceList)
                {
                foreach (IECInstance eCInstance in eCInstanceList)
                    {
                    // Each instance is enrolled, together with its related instances, so edits
                    // made through the returned list can later be committed.
                    AddToChangeSet(eCInstance);

                    // Property edits on any instance of the list are surfaced as
                    // ContainerModified; null arguments or values are ignored.
                    eCInstance.ECPropertyValueChanged += new ECPropertyValueChangedHandler((sender, args) =>
                        {
                        if (args != null)
                            if (args.PropertyValue != null)
                                RaiseContainerModified(args.PropertyValue);
                        });

                    // Array count changes are surfaced the same way, passing the array value
                    // itself.
                    eCInstance.ECArrayCountChanged += new ECArrayCountChangedHandler((sender, args) =>
                        {
                        if (args != null)
                            if (args.Array != null)
                                RaiseContainerModified(args.Array);
                        });
                    }
                }

            return eCInstanceList;
            }

        /// <summary>
        /// Unlike GetElementAsECInstanceList, this returns an empty list rather than null when the
        /// element is not an ECInstanceList, and it neither enrolls instances nor subscribes to
        /// changes.
        /// </summary>
        public ECInstanceList GetElementAsLightweightECInstanceList(int index)
            {
            if (Disposed)
                throw new ObjectDisposedException("ContentServicePageableContainer");

            ContentServiceElement element = GetElement(index);
            if (null == element)
                return null;

            ECInstanceList eCInstanceList = element.Element as ECInstanceList;
            ECInstanceList removedLightweightInstanceList = new ECInstanceList();

            if (null != eCInstanceList)
                {
                // The 2D and 3D flags are copied only when a source list exists; an empty result
                // keeps the list defaults.
                removedLightweightInstanceList.Has2DData = eCInstanceList.Has2DData;
                removedLightweightInstanceList.Has3DData = eCInstanceList.Has3DData;

                foreach (IECInstance eCInstance in eCInstanceList)
                    removedLightweightInstanceList.Add(m_adapter.GetElementAsECInstance(new ContentServiceElement(eCInstance, null, null)));
                }

            return removedLightweightInstanceList;
            }

        /// <summary>
        /// The out value is set to null before lookup, so callers see null whenever false is
        /// returned, including for a missing element.
        /// </summary>
        public bool TryGetBackedIECInstance(int index, out IECInstance instance)
            {
            if (Disposed)
                throw new ObjectDisposedException("ContentServicePageableContainer");

            instance = null;
            ContentServiceElement element = GetElement(index);
            if (null == element)
                return false;

            return element.TryGetBackedIECInstance(out instance);
            }

        /// <summary>
        /// Walks the elements of every page and enrolls each non-null one; the cast assumes every
        /// element wraps an IECInstance.
        /// </summary>
        public void AddAllToChangeSet ()
            {
            foreach (ContentServiceElement element in ElementsInAllPages)
                {
                if (null != element)
                    AddToChangeSet((IECInstance) element.Element);
                }
            }

        /// <summary>
        /// Method adds instances to the change set which should be committed 
        /// later if changes should by persisted to underlying instance or 
        /// the change set should be commited to rebuild backing repository
        /// </summary>
        /// <param name="instance"></param>
        public void AddToChangeSet (IECInstance instance)
            {
            if (Disposed)
                throw new ObjectDisposedException("ContentServicePageableContainer");

            if (null == m_changeSet)
                m_changeSet = GetPersistenceChangeSet();

            if (!m_changeSet.InChangeSet(instance))
                {
                m_changeSet.Add(instance);

                //Check for related Built In Types that might need to be in the Change Set...
                foreach (IECInstance anInstance in instance.GetRelationshipInstances().GetRelatedInstances())
                    AddToChangeSet(anInstance);
                }
            }

        /// <summary>
        /// Exports raw native values rather than display strings.
        /// </summary>
        public DataSet GetAllAsDataSet ()
            {
            return GetAllAsDataSet(false);
            }

        /// <summary>
        /// With formatted values the columns are left untyped, because display strings would not
        /// fit typed columns.
        /// </summary>
        public DataSet GetAllAsDataSet (bool getFormattedValues)
            {
            if (Disposed)
                throw new ObjectDisposedException("ContentServicePageableContainer");

            IEnumerable<ContentServiceElement> elements;

            // When attached remotely, elements come from the service client for all pages rather
            // than from the local page cache.
            if (null != ServiceClient)
                elements = EnumerableAdapter.Create<ContentServiceElement>(ServiceClient.ElementsInAllPages());
            else
                elements = ElementsInAllPages;

            return GetAsDataSet(elements, getFormattedValues);
            }

        public DataSet GetPageAsDataSet ()
            {
            if (Disposed)
                throw new ObjectDisposedException("ContentServicePageableContainer");

            System.Collections.Generic.IEnumerable<ContentServiceElement> elements;
            // When attached remotely, the service is first moved to the local current page, unless
            // the container is empty, so the exported elements match what the caller is viewing.
            if (null != this.ServiceClient)
                {
                if (this.Count > 0)
                    this.ServiceClient.GotoPage(this.CurrentPage);

                elements = EnumerableAdapter.Create<ContentServiceElement>(ServiceClient.ElementsInCurrentPage());
                return this.GetAsDataSet(elements, false);
                }
            else
                {
                elements = this.ElementsInCurrentPage;
                }
            
            return this.GetAsDataSet(elements, false);
            }

        /// <summary>
        /// Called only from GetAsDataSet before a mapper type is resolved.
        /// </summary>
        static private string ConvertMapperAssemblyName (string mapperAssemblyName)
            {
            return mapperAssemblyName.Replace("Presentation3", "Presentation.2.0");
            }

        /// <summary>
        /// The mapper is resolved per run of elements: the lookup block runs only when an element's
        /// mapper assembly or type differs from the remembered pair. Example: a first element with
        /// null assembly and null type matches the initial null pair, skips the lookup, and goes to
        /// the generic fallback.
        /// </summary>
        private DataSet GetAsDataSet (IEnumerable<ContentServiceElement> elements, bool useFormattedValues)
            {
            DataSet resultSet = null;
            string lastAssemblyName = null;
            string lastMapperTypeName = null;
            IElementToDatasetMapper mapper = null;

            Type mapperType = null;
            Array implementations = null;
            ECPropertyValueDisplayStringGetter displayStringGetter = null;
            if (useFormattedValues)
                displayStringGetter = new ECPropertyValueDisplayStringGetter();

            foreach (ContentServiceElement element in elements)
                {
                // Null elements are skipped and do not create the DataSet.
                if (null == element)
                    continue;

                if (null == resultSet)
                    resultSet = new DataSet();

                if (lastAssemblyName != element.ElementToDatasetMapperAssembly ||
                    lastMapperTypeName != element.ElementToDatasetMapperType)
                    {

                    mapper = null;
                    mapperType = null;
                    string reworkAssemblyName = null;
                    // An assembly name containing "Presentation3" has that text replaced with
                    // "Presentation.2.0" before it is loaded.
                    // Type.GetType is called with throwOnError true, so an unknown mapper type
                    // throws instead of falling back. Elements without a mapper assembly name
                    // skip the lookup.
                    if (null != element.ElementToDatasetMapperAssembly)
                        {
                        reworkAssemblyName = ConvertMapperAssemblyName(element.ElementToDatasetMapperAssembly);
                        mapperType = Type.GetType(element.ElementToDatasetMapperType + ", " + reworkAssemblyName, true, true);
                        }
                    if (null != mapperType)
                        {
                        // The first shared implementation found is used; when none exist, or it
                        // does not implement IElementToDatasetMapper, mapper stays null and the
                        // fallback applies.
                        implementations = ExtensionDirectory.GetSharedImplementationsOf(mapperType);
                        if (implementations.Length > 0)
                            mapper = implementations.GetValue(0) as IElementToDatasetMapper;
                        }

                    // The remembered pair is updated even when no mapper was found, so following
                    // elements with the same pair also use the fallback without another lookup.
                    lastAssemblyName = reworkAssemblyName;
                    lastMapperTypeName = element.ElementToDatasetMapperType;
                    }

                if (null == mapper)
                    {
                    // Elements that have no mapper and do not wrap an IECInstance are dropped from
                    // the export without error.
                    if (element.Element is IECInstance)
                        {
                        // fall back to generic implementation
                        this.MapInstanceToDataSet(element, resultSet, displayStringGetter);
                        }
                    }
                else
                    mapper.AddElementToDataset(this.Connection, m_contentGroup, element.Element, resultSet);
                }

            // When no non-null element was seen, an empty DataSet is still returned, holding the
            // results table with its columns if the content group defines fields.
            if (null == resultSet)
                {
                PopulateResultSet(ref resultSet, useFormattedValues);
                }

            return resultSet;
            }

        /// <summary>
        /// Always leaves resultSet non-null, but returns null when there is no content group or no
        /// field display info, so callers must check for a table before adding rows.
        /// </summary>
        private DataTable PopulateResultSet (ref DataSet resultSet, bool ignoreFieldType)
            {
            if (null == resultSet)
                resultSet = new DataSet();

            if (null == m_contentGroup)
                return null;

            if (null == m_contentGroup.FieldDisplayInfos || 0 == m_contentGroup.FieldDisplayInfos.Count)
                return null;

            DataTable resultDataTable = null;
            // should always be a table named "ContentServiceResultsTable"
            if (false == resultSet.Tables.Contains(RESULTS_TABLENAME))
                {
                resultDataTable = new DataTable(ContentServicePageableContainer.RESULTS_TABLENAME);
                // add columns
                ContentServicePageableContainer.AddColumnsByFieldInfo(resultDataTable, m_contentGroup.FieldDisplayInfos, ignoreFieldType);

                resultSet.Tables.Add(resultDataTable);
                }
            else
                {
                resultDataTable = resultSet.Tables[ContentServicePageableContainer.RESULTS_TABLENAME];
                }

            return resultDataTable;
            }

        /// <summary>
        /// Adds one row per element to the results table; with no content group or fields, nothing
        /// is added.
        /// </summary>
        private void MapInstanceToDataSet (ContentServiceElement csElement, DataSet resultSet, ECPropertyValueDisplayStringGetter displayStringGetter)
            {
            if (null == csElement)
                return;

            // Formatting is chosen by the presence of a display string getter, which GetAsDataSet
            // creates only when formatted values are requested.
            bool useFormattedValues = !(null == displayStringGetter);

            DataTable resultDataTable = this.PopulateResultSet(ref resultSet, useFormattedValues);
            if (null == resultDataTable)
                return;

            IECInstance instance = csElement.Element as IECInstance;
            
            DataRow dataRow = resultDataTable.NewRow();
            object schemaContext = null;
            // The schema context stays null when there is no repository connection, for example
            // for a session-based container.
            if (null != this.Connection)
                schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(this.Connection);

            foreach (FieldDisplayInfo fieldDisplayInfo in m_contentGroup.FieldDisplayInfos)
                {
                // The label column is filled from InstanceLabel only when the element wraps an
                // instance; otherwise the cell keeps its DBNull default.
                if (fieldDisplayInfo.IsInstanceLabelField)
                    {
                    if (null != instance)
                        dataRow[fieldDisplayInfo.Name] = InstanceLabel.Get(instance);
                    }
                else
                    {
                    string fieldAccessor = fieldDisplayInfo.PropertyAccessor;
                    // The property accessor is resolved on the instance, possibly through
                    // relationships, using the schema context.
                    IECPropertyValue propValue = ECRelationshipUtility.GetRelatedPropertyValue(instance, fieldAccessor, schemaContext);

                    if (null != propValue)
                        {
                        if (useFormattedValues)
                            dataRow[fieldDisplayInfo.Name] = displayStringGetter.GetDisplayString(propValue);
                        else
                            {
                            object nativeValue;
                            // Values that yield no native value leave the cell at its DBNull
                            // default rather than failing the row.
                            if (propValue.TryGetNativeValue(out nativeValue))
                                dataRow[fieldDisplayInfo.Name] = nativeValue;
                            }
                        }
                    }
                }

            resultDataTable.Rows.Add(dataRow);
            }

        /// <summary>
        /// Shortcut that keeps column types from the field display infos.
        /// </summary>
        static public void AddColumnsByFieldInfo (DataTable dataTable, List<FieldDisplayInfo> fieldDisplayInfos)
            {
            AddColumnsByFieldInfo(dataTable, fieldDisplayInfos, false);
            }

        /// <summary>
        /// With ignoreFieldType true the DataType is not set, so the column keeps the DataColumn
        /// default of string.
        /// </summary>
        static public void AddColumnsByFieldInfo (DataTable dataTable, List<FieldDisplayInfo> fieldDisplayInfos, bool ignoreFieldType)
            {
            DataColumn dataColumn = null;
            foreach (FieldDisplayInfo fieldDIsplayInfo in fieldDisplayInfos)
                {
                dataColumn = new DataColumn(fieldDIsplayInfo.Name);
                dataColumn.Caption = fieldDIsplayInfo.Label;

                if (!ignoreFieldType)
                    dataColumn.DataType = fieldDIsplayInfo.Type;

                // we don't create a second column of the same name
                if (!dataTable.Columns.Contains(dataColumn.ColumnName))
                    dataTable.Columns.Add(dataColumn);
                }
            }

        /// <summary>
        /// Lazily creates the single change set for this container and hooks up commit and revert
        /// forwarding; later calls return the same instance.
        /// </summary>
        public ChangeSet GetPersistenceChangeSet ()
            {
            if (Disposed)
                throw new ObjectDisposedException("ContentServicePageableContainer");

            if (null == m_changeSet)
                {
                m_changeSet = new ChangeSet(true);
                m_changeSet.ChangeSetCommitted += ChangeSetComitted;
                m_changeSet.ChangeSetReverted += ChangeSetReverted;
                }

            return m_changeSet;
            }

        /// <summary>
        /// Content counts as editable only when it was found to be instance-backed at construction.
        /// </summary>
        public bool IsReadOnly
            {
            get
                {
                if (Disposed)
                    throw new ObjectDisposedException("ContentServicePageableContainer");

                return !IsECInstanceBacked;
                }
            }

        public ContentGroup ContentGroup
            {
            get
                {
                if (Disposed)
                    throw new ObjectDisposedException("ContentServicePageableContainer");

                return m_contentGroup;
                }
            }

        /// <summary>
        /// The setter is protected so derived classes can override the result of the first-element
        /// check.
        /// </summary>
        public bool IsECInstanceBacked
            {
            get
                {
                if (Disposed)
                    throw new ObjectDisposedException("ContentServicePageableContainer");

                return m_isInstanceBacked;
                }
            protected set
                {
                m_isInstanceBacked = value;
                }
            }

        /// <summary>
        /// Only element zero is inspected: if it wraps an IECInstance the whole container is
        /// treated as instance-backed, even if later elements do not. An empty container is never
        /// instance-backed.
        /// </summary>
        private void CheckInstanceBacked ()
            {
            if (this.Count > 0)
                {
                // considering only the first instance is a *SHORTCUT* to figure out if it's instance backed or not
                int index = 0;
                if (index < this.Count)
                    {
                    IECInstance instance;
                    this.IsECInstanceBacked = this.TryGetBackedIECInstance(index, out instance);
                    }
                }
            else
                this.IsECInstanceBacked = false;
            }

        /// <summary>
        /// Internal so other types in the assembly, not only the change handlers in this class, can
        /// report a modification.
        /// </summary>
        internal void RaiseContainerModified (IECPropertyValue args)
            {
            if (null != ContainerModified)
                ContainerModified(this, args);
            }
        }

    /// <summary>
    /// Adapts an instance supplier to the element type the container expects; each instance becomes
    /// an element with no mapper names and the default unmodified state.
    /// </summary>
    internal class InstanceToContentServiceElementDataSupplier : IPageableContainerRandomAccessDataSupplier<ContentServiceElement>
        {
        private IPageableContainerRandomAccessDataSupplier<IECInstance> m_instanceSupplier;

        public InstanceToContentServiceElementDataSupplier (IPageableContainerRandomAccessDataSupplier<IECInstance> instanceSupplier)
            {
            // Null is rejected at construction, so the enumeration members can assume a supplier.
            if (null == instanceSupplier)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instanceSupplier"));

            m_instanceSupplier = instanceSupplier;
            }

        /// <summary>
        /// Lazy: the wrapped supplier is queried only when the result is first enumerated, not when
        /// this method is called.
        /// </summary>
        public IEnumerable<ContentServiceElement> ItemsInRange (int index, int count)
            {
            IEnumerable<IECInstance> instancesInRange = m_instanceSupplier.ItemsInRange(index, count);
            foreach (IECInstance instance in instancesInRange)
                yield return new ContentServiceElement(instance, null, null);
            }

        /// <summary>
        /// Each enumeration creates fresh element objects, so the same instance yields a different
        /// wrapper every time.
        /// </summary>
        public IEnumerable<ContentServiceElement> Items
            {
            get
                {
                IEnumerable<IECInstance> items = m_instanceSupplier.Items;
                foreach (IECInstance instance in items)
                    yield return new ContentServiceElement(instance, null, null);
                }
            }

        /// <summary>
        /// Disposing this adapter also disposes the wrapped instance supplier, which it owns.
        /// </summary>
        public void Dispose ()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        protected void Dispose (bool disposing)
            {
            if (disposing)
                {
                if (null != m_instanceSupplier)
                    m_instanceSupplier.Dispose();
                }
            }
        }

    /// <summary>
    /// Carries one displayable item together with the names used by GetAsDataSet to pick a dataset
    /// mapper; all four fields are part of the data contract.
    /// </summary>
    [DataContract]
    public class ContentServiceElement : AUIDisplayItem
        {
        /// <summary>
        /// May hold an IECInstance, an ECInstanceList or any other object; the container methods
        /// test the type before use.
        /// </summary>
        [DataMember]
        public object Element;
        /// <summary>
        /// When null, GetAsDataSet does no mapper lookup and uses the generic instance mapping.
        /// </summary>
        [DataMember]
        public string ElementToDatasetMapperAssembly;
        [DataMember]
        public string ElementToDatasetMapperType;
        [DataMember]
        public ChangeSetElementState ElementChangeSetElementState;

        /// <summary>
        /// Defaults the change set state to unmodified.
        /// </summary>
        public ContentServiceElement (object element, string mapperAssembly, string mapperType) : this (element, mapperAssembly, mapperType, ChangeSetElementState.UnModified)
            {
            }

        public ContentServiceElement (object element, string mapperAssembly, string mapperType, ChangeSetElementState changeSetElementState)
            {
            this.Element = element;
            this.ElementToDatasetMapperAssembly = mapperAssembly;
            this.ElementToDatasetMapperType = mapperType;
            this.ElementChangeSetElementState = changeSetElementState;
            }

        /// <summary>
        /// Succeeds only when Element is an IECInstance; an ECInstanceList or any other object
        /// gives false with a null out value.
        /// </summary>
        public bool TryGetBackedIECInstance (out IECInstance instance)
            {
            instance = this.Element as IECInstance;
            return null != instance;
            }
        }
    }

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.XML;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation.View;
using Bentley.Geometry;

namespace Bentley.EC.Presentation.Content
{
    /// <summary>
    /// This object is used instead of the use of a System.Collections.IEnumerable object by DgnContentProvider
    /// </summary>
    [DataContract]
    public class ContentServicePageableContainer : PageableContainer<ContentServiceElement>, IPageableContainerExposingDataSets
    {
        #region Public Events

        public delegate void ContainerEventHandler ( ContentServicePageableContainer container );

        public delegate void ContainerModificationHandler ( ContentServicePageableContainer container, IECPropertyValue propValue );

        /// <summary>
        /// Fired when ChangeSet is committed
        /// </summary>
        public event ContainerEventHandler ContainerChangesCommitted;

        /// <summary>
        /// Fired when container is modified
        /// </summary>
        public event ContainerModificationHandler ContainerModified;

        /// <summary>
        /// Fired when ChangeSet is reverted
        /// </summary>
        public event ContainerEventHandler ContainerChangesReverted;

        #endregion Public Events

        #region Private Methods

        private void ChangeSetComitted ( ChangeSet changeSet )
        {
            if ( ContainerChangesCommitted != null )
            {
                ContainerChangesCommitted ( this );
            }
        }

        private void ChangeSetReverted ( ChangeSet changeSet )
        {
            if ( ContainerChangesReverted != null )
            {
                ContainerChangesReverted ( this );
            }
        }

        #endregion Private Methods

        #region Constructors

        public ContentServicePageableContainer ( ECSession session, int elementCount, int pageSize, IPageableContainerDataSupplier<ContentServiceElement> supplier, ContentGroup contentGroup ) : base ( session, elementCount, pageSize, supplier )
        {
            // Set before any change set is created, because GetPersistenceChangeSet reads it once
            // when building the change set.
            PersistenceChangeSetBaselineEnabled = true;
            m_adapter = new ContentGroupToPresentationInstanceAdapter ( this );
            m_contentGroup = contentGroup;
            // Must run last: it reads element 0 through the supplier, so the base state and
            // content group have to be in place.
            CheckInstanceBacked ( );
        }

        public ContentServicePageableContainer ( RepositoryConnection connection, int elementCount, int pageSize, int numberOfPreviousPagesToCache, IPageableContainerDataSupplier<ContentServiceElement> supplier, ContentGroup contentGroup )
            : base ( connection, elementCount, pageSize, numberOfPreviousPagesToCache, supplier )
        {
            PersistenceChangeSetBaselineEnabled = true;
            m_adapter = new ContentGroupToPresentationInstanceAdapter ( this );
            m_contentGroup = contentGroup;
            CheckInstanceBacked ( );
        }

        /// <summary>
        /// A value of -1 for previous pages to cache is passed to the base container unchanged.
        /// </summary>
        public ContentServicePageableContainer ( RepositoryConnection connection, int elementCount, int pageSize, IPageableContainerDataSupplier<ContentServiceElement> supplier, ContentGroup contentGroup )
            : this ( connection, elementCount, pageSize, -1, supplier, contentGroup )
        {
        }

        public ContentServicePageableContainer ( RepositoryConnection connection, int elementCount, int pageSize, IEnumerable supplier, ContentGroup contentGroup )
            : this ( connection, elementCount, pageSize, new ForwardCursorDataSupplier<ContentServiceElement> ( ConvertToContentServiceElement ( supplier ) ), contentGroup )
        {
        }

        public ContentServicePageableContainer ( ECSession session, int elementCount, int pageSize, IEnumerable supplier, ContentGroup contentGroup )
            : this ( session, elementCount, pageSize, new ForwardCursorDataSupplier<ContentServiceElement> ( ConvertToContentServiceElement ( supplier ) ), contentGroup )
        {
        }

        public ContentServicePageableContainer ( ECSession session, int elementCount, int pageSize, IPageableContainerRandomAccessDataSupplier<IECInstance> supplier, ContentGroup contentGroup )
            : this ( session, elementCount, pageSize, new InstanceToContentServiceElementDataSupplier ( supplier ), contentGroup )
        {
        }

        public ContentServicePageableContainer ( RepositoryConnection connection, int elementCount, int pageSize, IPageableContainerRandomAccessDataSupplier<IECInstance> supplier, ContentGroup contentGroup )
            : this ( connection, elementCount, pageSize, new InstanceToContentServiceElementDataSupplier ( supplier ), contentGroup )
        {
        }

        public ContentServicePageableContainer ( RepositoryConnection connection, int elementCount, int pageSize, int numberOfPreviousPagesToCache, IPageableContainerRandomAccessDataSupplier<IECInstance> supplier, ContentGroup contentGroup ) 
            : this ( connection, elementCount, pageSize, numberOfPreviousPagesToCache, new InstanceToContentServiceElementDataSupplier ( supplier ), contentGroup )
        {
        }

        /// <summary>
        /// Conversion is lazy; each raw object is wrapped only when the forward cursor reaches it,
        /// with no descriptor data attached.
        /// </summary>
        private static IEnumerable<ContentServiceElement> ConvertToContentServiceElement ( IEnumerable supplier )
        {
            foreach ( object element in supplier )
            {
                yield return new ContentServiceElement ( element, null, null );
            }
        }

        #endregion Constructors

#region IDisposable

        /// <summary>
        /// The change set is unhooked before disposal so a late commit or revert cannot raise
        /// container events after disposal.
        /// </summary>
        protected override void Dispose ( bool disposing )
        {
            if ( Disposed )
            {
                return;
            }

            if ( disposing )
            {
                if ( null != m_changeSet )
                {
                    m_changeSet.ChangeSetCommitted -= ChangeSetComitted;
                    m_changeSet.ChangeSetReverted -= ChangeSetReverted;
                    m_changeSet.Dispose ( );
                }

                m_hookedInstances = null;
                m_contentGroup = null;
            }

            base.Dispose ( disposing );
        }

        #endregion IDisposable

        #region PageableContainer Members

        /// <summary>
        /// The adapter is rebuilt after attaching so it reflects the container's remote state
        /// rather than the one captured at construction.
        /// </summary>
        public override void AttachToRemoteService ( )
        {
            base.AttachToRemoteService ( );

            m_adapter = new ContentGroupToPresentationInstanceAdapter ( this );
        }

        /// <summary>
        /// With a remote service attached the supplier must be kept alive, since the service may
        /// still pull pages from it.
        /// </summary>
        protected override bool CanDisposeSupplierEarly
        {
            get
            {
                if ( null != ServiceClient )
                {
                    return false;
                }

                return true;
            }
        }

        #endregion PageableContainer Members

        #region Public Methods

        /// <summary>
        /// Does nothing when no instance has been added to a change set yet.
        /// </summary>
        public void RevertChanges ( )
        {
            if ( Disposed )
            {
                throw new ObjectDisposedException ( "ContentServicePageableContainer" );
            }

            if ( m_changeSet != null )
            {
                m_changeSet.RevertToBaseline ( );
            }
        }

        /// <summary>
        /// Returns null when the element at the index is null instead of throwing.
        /// </summary>
        public IECInstance GetElementAsECInstance ( int index )
        {
            if ( Disposed )
            {
                throw new ObjectDisposedException ( "ContentServicePageableContainer" );
            }

            ContentServiceElement element = GetElement ( index );

            if ( element == null )
            {
                return null;
            }

            return GetElementAsECInstance ( element );
        }

        public IECInstance GetElementAsECInstance ( ContentServiceElement element )
        {
            if ( Disposed )
            {
                throw new ObjectDisposedException ( "ContentServicePageableContainer" );
            }

            if ( null == element )
            {
                return null;
            }

            return m_adapter.GetElementAsECInstance ( element );
        }

        public IECInstance GetElementAsFlyweightAdapterInstance ( ContentServiceElement element )
        {
            if ( Disposed )
            {
                throw new ObjectDisposedException ( "ContentServicePageableContainer" );
            }

            if ( null == element )
            {
                return null;
            }

            return m_adapter.GetElementAsFlyweightAdapterInstance ( element );
        }

        public IECInstance GetElementAsFlyweightAdapterInstance ( int index )
        {
            if ( Disposed )
            {
                throw new ObjectDisposedException ( "ContentServicePageableContainer" );
            }

            ContentServiceElement element = GetElement ( index );

            if ( element == null )
            {
                return null;
            }

            return GetElementAsFlyweightAdapterInstance ( element );
        }
        public ECInstanceList GetElementAsECInstanceList ( int index )
        {
            if ( Disposed )
            {
                throw new ObjectDisposedException ( "ContentServicePageableContainer" );
            }

            ContentServiceElement element = GetElement ( index );

            if ( element == null )
            {
                return null;
            }

            ECInstanceList eil = element.Element as ECInstanceList;

            if ( null != eil )
            {
                // Handlers are attached once per instance, so fetching the same index again does
                // not raise ContainerModified more than once per change.
                foreach ( IECInstance instance in eil )
                {
                    // Need to place instance into change set iff necessary
                    AddToChangeSet ( instance );  // add to the changeset if we don't already have it

                    // Raise event iff necessary
                    HookModificationEvents ( instance );
                }
            }

            return eil;
        }

        public ECInstanceList GetElementAsLightweightECInstanceList ( int index )
        {
            if ( Disposed )
            {
                throw new ObjectDisposedException ( "ContentServicePageableContainer" );
            }

            ContentServiceElement element = GetElement ( index );

            if ( element == null )
            {
                return null;
            }

            ECInstanceList eil = element.Element as ECInstanceList;
            // Always returns a list, empty when the element does not hold an ECInstanceList; only
            // a missing element returns null.
            ECInstanceList lightweightECInstanceList = new ECInstanceList ( );
            if ( null != eil )
            {
                lightweightECInstanceList.Has2DData = eil.Has2DData;
                lightweightECInstanceList.Has3DData = eil.Has3DData;

                foreach ( IECInstance instance in eil )
                {
                    // The returned list holds adapter instances, while change tracking and the
                    // modification handlers are attached to the original instances underneath.
                    lightweightECInstanceList.Add ( m_adapter.GetElementAsECInstance ( new ContentServiceElement ( instance, null, null ) ) );

                    // Need to place instance into change set iff necessary
                    AddToChangeSet ( instance );  // add to the changeset if we don't already have it

                    // Raise event iff necessary
                    HookModificationEvents ( instance );
                }
            }

            return lightweightECInstanceList;
        }

        /// <summary>
        /// The out value is set to null before the lookup so it is defined on every false return.
        /// </summary>
        public bool TryGetBackedIECInstance ( int index, out IECInstance instance )
        {
            if ( Disposed )
            {
                throw new ObjectDisposedException ( "ContentServicePageableContainer" );
            }

            instance = null;

            ContentServiceElement contentElement = GetElement ( index );

            if ( contentElement == null )
            {
                return false;
            }

            return contentElement.TryGetBackedIECInstance ( out instance );
        }

        /// <summary>
        /// Casts every non-null element to IECInstance, so this throws InvalidCastException for
        /// containers whose elements hold other payloads, such as an ECInstanceList.
        /// </summary>
        public void AddAllToChangeSet ( )
        {
            foreach ( ContentServiceElement element in ElementsInAllPages )
            {
                if ( element != null )
                {
                    AddToChangeSet ( (IECInstance) element.Element );
                }
            }
        }

        public void AddToChangeSet ( IECInstance instance )
        {
            if ( Disposed )
            {
                throw new ObjectDisposedException ( "ContentServicePageableContainer" );
            }

            if ( m_changeSet == null )
            {
                m_changeSet = GetPersistenceChangeSet ( );
            }

            // Adding is skipped for instances already tracked, which also ends recursion when
            // related instances point back at each other.
            if ( !m_changeSet.InChangeSet ( instance ) )
            {
                // Related instances are added recursively only when the content group has related
                // fields; this avoids walking relationships for plain content.
                m_changeSet.Add ( instance, ChangeSetElementState.Existing, HasRelatedFields ); // content comes from the repository (the persistence enum has no None)

                if ( HasRelatedFields )
                {
                    foreach ( IECInstance relatedInstance in instance.GetRelationshipInstances ( ).GetRelatedInstances ( ) )
                    {
                        AddToChangeSet ( relatedInstance );
                    }
                }
            }
        }

        /// <summary>
        /// Computed once and cached; no content group is treated as having related fields so
        /// nothing is missed from the change set.
        /// </summary>
        private bool HasRelatedFields
        {
            get
            {
                if ( null == m_hasRelatedFields )
                {
                    m_hasRelatedFields = ContentGroup == null || ContentGroup.HasRelatedFields;
                }

                return m_hasRelatedFields.Value;
            }
        }

        public DataSet GetAllAsDataSet ( )
        {
            return GetAllAsDataSet ( false );
        }

        /// <summary>
        /// Returns the the all elements in an dataset.
        /// </summary>
        /// <param name="getFormattedValues">True if you want the data set to contain formatted value strings.</param>
        /// <returns></returns>
        public DataSet GetAllAsDataSet ( bool getFormattedValues )
        {
            if ( Disposed )
            {
                throw new ObjectDisposedException ( "ContentServicePageableContainer" );
            }

            // Retrieve the CS elements from all content elements.
            IEnumerable<ContentServiceElement> elements;
            // Locally the pages held by this container are enumerated; with a service client the
            // service enumerates every page itself.
            if ( null == ServiceClient )
            {
                elements = ElementsInAllPages;
            }
            else
            {
                elements = EnumerableAdapter.Create<ContentServiceElement> ( ServiceClient.ElementsInAllPages ( ) );
            }

            // Convert to a DataSet
            return GetAsDataSet ( elements, getFormattedValues );
        }

        /// <summary>
        /// Returns the elements in the current container page as an EC data set.
        /// Note that the assumption is made that the first element in the container will also
        /// have the content descriptor and property descriptors included (if a content descriptor
        /// / PropertyDescriptor class is specified), so that the first element will have all of
        /// the columns set up in the table using the ordering specified in the descriptors.
        /// </summary>
        public DataSet GetPageAsDataSet ( )
        {
            if ( Disposed )
            {
                throw new ObjectDisposedException ( "ContentServicePageableContainer" );
            }

            // With a remote service the service is moved to the local current page before reading,
            // so both sides agree on which page is returned. The move is skipped on an empty
            // container, where no page exists.
            if ( null != ServiceClient )
            {
                if ( Count > 0 )
                {
                    ServiceClient.GotoPage ( CurrentPage );
                }

                IEnumerable<ContentServiceElement> elements = EnumerableAdapter.Create<ContentServiceElement> ( ServiceClient.ElementsInCurrentPage ( ) );
                return GetAsDataSet ( elements, false );
            }
            else
            {
                return GetAsDataSet ( ElementsInCurrentPage, false );
            }
        }

        private DataSet GetAsDataSet ( IEnumerable<ContentServiceElement> elements, bool useFormattedValues )
        {
            DataSet resultSet = null;

            // Initialize the knowledge of previous elements
            string lastMapperAssemblyName = null;
            string lastMapperTypeName = null;
            IElementToDatasetMapper lastMapper = null;
            Type mapperType = null;
            Array mapperImpls = null;
            ECPropertyValueDisplayStringGetter displayStringGetter = null;

            if ( useFormattedValues )
            {
                displayStringGetter = new ECPropertyValueDisplayStringGetter ( );
            }

            // Go through each content service element type and turn it into a row of data.
            foreach ( ContentServiceElement contentServiceElement in elements )
            {
                if ( contentServiceElement != null )
                {
                    // Create a data set if we haven't yet done so.
                    if ( resultSet == null )
                    {
                        resultSet = new DataSet ( );
                    }

                    // Get the element to data row mapper for this element
                    if ( ( lastMapperAssemblyName != contentServiceElement.ElementToDatasetMapperAssembly || lastMapperTypeName != contentServiceElement.ElementToDatasetMapperType ) )
                    {
                        lastMapper = null;
                        mapperType = null;
                        // Throws (throwOnError is true) when the mapper type cannot be resolved,
                        // so the null check below is only a guard; the lookup is ignore-case, so
                        // type names differing only in case resolve to the same type. Elements
                        // without a mapper assembly name skip the lookup.
                        if ( null != contentServiceElement.ElementToDatasetMapperAssembly )
                            mapperType = Type.GetType ( contentServiceElement.ElementToDatasetMapperType + ", " + contentServiceElement.ElementToDatasetMapperAssembly, true, true );
                        if ( null != mapperType )
                        {
                            mapperImpls = ExtensionDirectory.GetSharedImplementationsOf ( mapperType );
                            if ( mapperImpls.Length > 0 )
                            {
                                // Only the first shared implementation is used; when none is
                                // registered, the generic mapping is used.
                                lastMapper = mapperImpls.GetValue ( 0 ) as IElementToDatasetMapper;
                            }
                        }
                        lastMapperAssemblyName = contentServiceElement.ElementToDatasetMapperAssembly;
                        lastMapperTypeName = contentServiceElement.ElementToDatasetMapperType;
                    }

                    // Map the row to the element
                    if ( lastMapper == null )
                    {
                        // Without a mapper, only elements holding an IECInstance produce a row;
                        // any other payload is skipped silently.
                        if ( contentServiceElement.Element is IECInstance )
                        {
                            //No mapper is available, use then use default
                            MapInstanceToDataSet ( contentServiceElement, resultSet, displayStringGetter );
                        }
                    }
                    else
                    {
                        lastMapper.AddElementToDataset ( Connection, m_contentGroup, contentServiceElement.Element, resultSet );
                    }
                }
            }

            // If we didn't have any elements in this container, there will be no columns due to being unable to retrieve the
            // column names from the data row mapper - construct these columns from the descriptors, since we can 
            // still display a datagrid so the user knows they are selecting a data set without any rows.
            if ( resultSet == null )
            {
                PopulateResultSet ( ref resultSet, useFormattedValues );
            }

            return resultSet;
        }

        /// <summary>
        /// Creates the results table once per DataSet and reuses it afterwards, so repeated calls
        /// per row add columns only the first time. Returns null, after still creating an empty
        /// DataSet, when there is no content group or it has no field infos; callers then get a
        /// DataSet with no tables.
        /// </summary>
        private DataTable PopulateResultSet ( ref DataSet resultSet, bool ignoreFieldType )
        {
            if ( resultSet == null )
                resultSet = new DataSet ( );
            if ( m_contentGroup == null )
            {
                return null;
            }
            else if ( ( m_contentGroup.FieldDisplayInfos == null ) || ( m_contentGroup.FieldDisplayInfos.Count == 0 ) )
            {
                return null;
            }

            DataTable resultsTable = null;

            // See if we have already been through here to populate the result set
            if ( !resultSet.Tables.Contains ( RESULTS_TABLENAME ) )
            {
                resultsTable = new DataTable ( RESULTS_TABLENAME );
                AddColumnsByFieldInfo ( resultsTable, m_contentGroup.FieldDisplayInfos, ignoreFieldType );
                resultSet.Tables.Add ( resultsTable );
            }
            else
            {
                resultsTable = resultSet.Tables[RESULTS_TABLENAME];
            }

            return resultsTable;
        }

        /// <summary>
        /// Maps the ECInstance encapsulated in a Content Service Element to a row in the dataset.
        /// </summary>
        /// <param name="csElement">The ContentServiceElement containing the ECInstance to be mapped to</param>
        /// <param name="resultSet">The dataset that will be populated</param>
        private void MapInstanceToDataSet ( ContentServiceElement csElement, DataSet resultSet, ECPropertyValueDisplayStringGetter displayStringGetter )
        {
            if ( csElement == null )
            {
                return;
            }
            // Need to track whether we'll be getting formatted values in the call to PopulateResultSet
            bool getFormattedValues = ( null != displayStringGetter ) ? true : false;

            // Get the table. We may need to make it if this is the first row we've seen this result set.
            DataTable resultsTable = PopulateResultSet ( ref resultSet, getFormattedValues );
            if ( resultsTable == null )
            {
                return;
            }

            // Get the instance associated with this particular element
            IECInstance instance = csElement.Element as IECInstance;

            // Create a new row in the table
            DataRow dataRow = resultsTable.NewRow ( );

            //Initialize the Schema context that is used when looking up the value of the property

            object schemaContext = null;
            // The schema context stays null when there is no connection, for example when attached
            // to a remote service; related-property lookup then runs without one.
            if ( Connection != null )
            {
                schemaContext = PersistenceServiceFactory.GetService ( ).GetSchemaContext ( Connection );
            }

            // Go through every field from the ContentGroup and map its value to a column in the dataset
            foreach ( FieldDisplayInfo fieldDisplayInfo in m_contentGroup.FieldDisplayInfos )
            {
                if ( fieldDisplayInfo.IsInstanceLabelField )
                {
                    if ( instance != null )
                    {
                        dataRow[fieldDisplayInfo.Name] = InstanceLabel.Get ( instance );
                    }
                }
                else if ( fieldDisplayInfo.IsCustomField )
                {
                    if ( instance != null )
                    {
                        dataRow[fieldDisplayInfo.Name] = fieldDisplayInfo.GetCustomFieldValue ( instance );
                    }
                }
                else
                {
                    // Normal case, go through the field access path to get the property value
                    string propAccessor = fieldDisplayInfo.PropertyAccessor;

                    // Reached even when the element holds no IECInstance; the returned value is
                    // null-checked, so a missing property leaves the column as DBNull.
                    IECPropertyValue propValue = ECRelationshipUtility.GetRelatedPropertyValue ( instance, propAccessor, schemaContext );
                    if ( propValue != null )
                    {
                        // Either set the formatted or native value in the data set column
                        if ( getFormattedValues )
                        {
                            dataRow[fieldDisplayInfo.Name] = displayStringGetter.GetDisplayString ( propValue );
                        }
                        else
                        {
                            object nativeValue;

                            // Values without a native form are left unset, leaving DBNull in that
                            // column rather than writing null.
                            if ( propValue.TryGetNativeValue ( out nativeValue ) )
                            {
                                dataRow[fieldDisplayInfo.Name] = nativeValue;
                            }
                        }
                    }
                }
            }

            // Add the new row to the table
            resultsTable.Rows.Add ( dataRow );
        }

        public static void AddColumnsByFieldInfo ( DataTable dataTable, List<FieldDisplayInfo> fieldDisplayInfos )
        {
            AddColumnsByFieldInfo ( dataTable, fieldDisplayInfos, false );
        }

        /// <summary>
        /// Columns already present by name are skipped, so duplicate field names keep the first
        /// field's caption and type. With ignoreFieldType the column keeps the DataColumn default
        /// type of string.
        /// </summary>
        public static void AddColumnsByFieldInfo ( DataTable dataTable, List<FieldDisplayInfo> fieldDisplayInfos, bool ignoreFieldType )
        {
            DataColumn column = null;

            foreach ( FieldDisplayInfo fieldDisplayInfo in fieldDisplayInfos )
            {
                column = new DataColumn ( fieldDisplayInfo.Name );
                column.Caption = fieldDisplayInfo.Label;
                if ( !ignoreFieldType )
                {
                    column.DataType = fieldDisplayInfo.Type;
                }
                if ( !dataTable.Columns.Contains ( column.ColumnName ) )
                {
                    dataTable.Columns.Add ( column );
                }
            }
        }

        public bool PersistenceChangeSetBaselineEnabled
        {
            get;
            set;
        }

        public ChangeSet GetPersistenceChangeSet ( )
        {
            if ( Disposed )
            {
                throw new ObjectDisposedException ( "ContentServicePageableContainer" );
            }

            // Created lazily and once; the change-set handlers are hooked only here, so a change
            // set must always come from this method to stay wired to the container events.
            if ( null == m_changeSet )
            {
                m_changeSet = new ChangeSet ( PersistenceChangeSetBaselineEnabled );

                m_changeSet.ChangeSetCommitted += ChangeSetComitted;
                m_changeSet.ChangeSetReverted += ChangeSetReverted;
            }

            return m_changeSet;
        }

        public bool IsReadOnly
        {
            get
            {
                if ( Disposed )
                {
                    throw new ObjectDisposedException ( "ContentServicePageableContainer" );
                }

                // Read-only exactly when the first element is not backed by an IECInstance.
                return !IsECInstanceBacked;
            }
        }

        public ContentGroup ContentGroup
        {
            get
            {
                if ( Disposed )
                {
                    throw new ObjectDisposedException ( "ContentServicePageableContainer" );
                }

                return m_contentGroup;
            }
        }

        public bool IsECInstanceBacked
        {
            get
            {
                if ( Disposed )
                {
                    throw new ObjectDisposedException ( "ContentServicePageableContainer" );
                }

                return m_isInstanceBacked;
            }
            protected set
            {
                m_isInstanceBacked = value;
            }
        }

        /// <summary>
        /// Only the first element is probed; the whole container is treated as instance-backed or
        /// not based on it. An empty container is never instance-backed, which also makes it
        /// read-only.
        /// </summary>
        private void CheckInstanceBacked ( )
        {
            if ( Count > 0 )
            {
                const int index = 0;
                IsECInstanceBacked = TryGetBackedIECInstance ( index, out IECInstance ecInstance );
            }
            else
            {
                IsECInstanceBacked = false; // Container is not instance-backed since it is empty
            }
        }

#endregion Public Methods

#region Internal methods

        /// <summary>
        /// Raised for any modified property value or array on instances handed out as lists.
        /// </summary>
        internal void RaiseContainerModified ( IECPropertyValue args )
        {
            if ( ContainerModified != null )
            {
                ContainerModified ( this, args ); // This is raised when an IECPropertyValue is modified.
            }
        }

        private void HookModificationEvents ( IECInstance instance )
        {
            if ( null == m_hookedInstances )
            {
                m_hookedInstances = new HashSet<IECInstance> ( );
            }

            if ( !m_hookedInstances.Add ( instance ) )
            {
                return;
            }

            WeakReference<ContentServicePageableContainer> weakContainer = new WeakReference<ContentServicePageableContainer> ( this );
            instance.ECPropertyValueChanged += ( sender, args ) =>
            {
                ContentServicePageableContainer container;
                if ( args != null && args.PropertyValue != null && weakContainer.TryGetTarget ( out container ) && !container.Disposed )
                {
                    container.RaiseContainerModified ( args.PropertyValue );
                }
            };
            instance.ECArrayCountChanged += ( sender, args ) =>
            {
                ContentServicePageableContainer container;
                if ( args != null && args.Array != null && weakContainer.TryGetTarget ( out container ) && !container.Disposed )
                {
                    container.RaiseContainerModified ( args.Array );
                }
            };
        }

        #endregion Internal methods

#region Instance State

        // The name of the table that is used as a result set for ContentService results
        internal const string RESULTS_TABLENAME = "ContentServiceResultsTable";

        /// <summary>
        /// Only the content group is serialized; the change set, adapter and cached flags are
        /// rebuilt or recomputed after deserialization.
        /// </summary>
        [DataMember]
        private ContentGroup m_contentGroup;

        // The list of modified instances that may get committed
        private ChangeSet m_changeSet;

        private bool m_isInstanceBacked;
        private bool? m_hasRelatedFields;

        private HashSet<IECInstance> m_hookedInstances;

        private ContentGroupToPresentationInstanceAdapter m_adapter;

#endregion Instance State
    }
}

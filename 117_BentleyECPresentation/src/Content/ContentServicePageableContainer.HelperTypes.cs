/*
 * Wraps content elements with the name of the mapper that puts them into a dataset and their
 * change-set state, adapts a supplier of IECInstances into a supplier of those wrappers, and
 * writes NavNodes as rows of a DataSet table. ContentServiceElement derives its display Key from
 * what it wraps. InstanceToContentServiceElementDataSupplier builds a new wrapper for each
 * instance it yields and owns the inner supplier. NavNodeViewMapper fills one table per content
 * group. ContentProviderPageableContainer is a PageableContainer of objects that also carries a
 * ContentGroup, mapper names and a change-set state, which defaults to New.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bentley.ECSystem;
using Bentley.ECObjects.Instance;
using Bentley.EC.Presentation.View;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;
using Bentley.EC.Persistence;

namespace Bentley.EC.Presentation.Content
    {
    /// <summary>
    /// Marked as a data contract so that the wrapped element, the mapper names and the change-set
    /// state are serialized along with the display item.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class ContentServiceElement : Bentley.EC.AbstractUI.AUIDisplayItem
        {
        /// <summary>
        /// Can be an IECInstance, an AUIDisplayItem or any other object, and it decides where Key
        /// comes from.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public object Element;

        /// <summary>
        /// Assembly and type names of the mapper for Element. They are null when the wrapper is
        /// built by InstanceToContentServiceElementDataSupplier.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string ElementToDatasetMapperAssembly;
        [System.Runtime.Serialization.DataMember]
        public string ElementToDatasetMapperType;
        [System.Runtime.Serialization.DataMember]
        public Bentley.EC.Persistence.ChangeSetElementState ElementChangeSetElementState;

        /// <summary>
        /// Without a state argument the element is marked Existing.
        /// </summary>
        public ContentServiceElement (object element, string mapperAssembly, string mapperType)
            : this (element, mapperAssembly, mapperType, ChangeSetElementState.Existing) // the persistence enum has no Undefined: its default, Existing
            {
            }

        /// <summary>
        /// Stores all four arguments first, so the fields are set even when Key cannot be derived.
        /// </summary>
        public ContentServiceElement
        (
        object element,
        string mapperAssembly,
        string mapperType,
        Bentley.EC.Persistence.ChangeSetElementState changeSetElementState
        )
            {
            Element = element;
            ElementToDatasetMapperAssembly = mapperAssembly;
            ElementToDatasetMapperType = mapperType;
            ElementChangeSetElementState = changeSetElementState;
            
            // With a null element the fields are kept and Key stays at the base class value.
            if (null == Element)
                return;

            IECInstance instance = Element as IECInstance;
            // An ECTypedKey is built from the instance, so it needs an id, a class and a schema.
            // An instance missing any of these falls through to the display-item check and,
            // failing that, keeps the default Key.
            if ((null != instance) && (null != instance.InstanceId) && (null != instance.ClassDefinition) && (null != instance.ClassDefinition.Schema))
                {
                this.Key = new ECTypedKey (instance);
                return;
                }

            // Fallback for wrapped display items: the wrapper takes over the item's own Key.
            Bentley.EC.AbstractUI.AUIDisplayItem item = Element as Bentley.EC.AbstractUI.AUIDisplayItem;
            if (null != item)
                this.Key = item.Key;
            }

        /// <summary>
        /// Returns false when Element is null or is not an IECInstance. In that case instance is
        /// null.
        /// </summary>
        public bool TryGetBackedIECInstance (out IECInstance instance)
            {
            instance = Element as IECInstance;
            return (null != instance);
            }
        }

    /// <summary>
    /// Utility class that accepts an IECInstance supplier and exposes its contents as
    /// ContentServiceElements through an IPageableContainerRandomAccessDataSupplier.
    /// </summary>
    internal class InstanceToContentServiceElementDataSupplier : IPageableContainerRandomAccessDataSupplier<ContentServiceElement>
        {
        /// <summary>
        /// Owned by this adapter, which disposes it in Dispose.
        /// </summary>
        IPageableContainerRandomAccessDataSupplier<IECInstance> m_instanceSupplier;

        public InstanceToContentServiceElementDataSupplier (IPageableContainerRandomAccessDataSupplier<IECInstance> instanceSupplier)
            {
            if (null == instanceSupplier)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("instanceSupplier"));

            m_instanceSupplier = instanceSupplier;
            }

        #region IPageableContainerRandomAccessDataSupplier<ContentServiceElement> Members

        public int Count
            {
            get { return m_instanceSupplier.Count; }
            }

        /// <summary>
        /// Index and count go to the inner supplier unchanged, so positions match Count one to one.
        /// Enumeration is lazy, and each pass makes new wrappers, so two passes give distinct
        /// objects for the same instance.
        /// </summary>
        public IEnumerable<ContentServiceElement> ItemsInRange (int index, int count)
            {
            foreach (IECInstance instance in m_instanceSupplier.ItemsInRange (index, count))
                {
                // The three-argument constructor gives the wrapper no mapper names and the state
                // Existing.
                yield return new ContentServiceElement (instance, null, null);
                }
            }
        #endregion

        #region IPageableContainerDataSupplier<ContentServiceElement> Members

        /// <summary>
        /// Wraps the inner supplier's full sequence the same lazy way as ItemsInRange.
        /// </summary>
        public IEnumerable<ContentServiceElement> Items
            {
            get
                {
                foreach (IECInstance instance in m_instanceSupplier.Items)
                    {
                    yield return new ContentServiceElement (instance, null, null);
                    }
                }
            }

        #endregion

        #region IDisposable Members

        public void Dispose()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }

        /// <summary>
        /// The inner supplier is disposed only when disposing is true.
        /// </summary>
        protected void Dispose (bool disposing)
            {
            if (disposing && (null != m_instanceSupplier))
                {
                m_instanceSupplier.Dispose();
                }
            }
        #endregion
        }

    /// <summary>
    /// Writes an element to the dataset only when the content group is named
    /// "Bentley.EC.Presentation:NavNodeContentGroup" and the element is a NavNode. Any other input,
    /// or a null group or dataset, returns without a change.
    /// </summary>
    public class NavNodeViewMapper : IElementToDatasetMapper
        {
        public void AddElementToDataset (Bentley.ECSystem.Repository.RepositoryConnection connection, Bentley.EC.Presentation.View.ContentGroup contentGroup, object element, System.Data.DataSet dataSet)
            {
            if (null == contentGroup)
                return;
            if (null == dataSet)
                return;

            NavNode navNode = element as NavNode;
            if (("Bentley.EC.Presentation:NavNodeContentGroup" == contentGroup.Name) &&
                (null != navNode))
                {
                AddNavNodeToDataset (contentGroup, navNode, dataSet);
                }
            return;
            }

        /// <summary>
        /// Puts the node into the table named after the group plus "_TABLE", for example
        /// "Bentley.EC.Presentation:NavNodeContentGroup_TABLE". The first call for a dataset
        /// creates it with columns from FieldDisplayInfos. Later calls reuse it, so each node adds
        /// one row.
        /// </summary>
        private static void AddNavNodeToDataset (ContentGroup contentGroup, NavNode node, System.Data.DataSet dataSet)
            {
            DataTable table = null;
            //check if the view already has the needed table
            if (!dataSet.Tables.Contains (contentGroup.Name + "_TABLE"))
                {
                table = new System.Data.DataTable (contentGroup.Name + "_TABLE");
                ContentServicePageableContainer.AddColumnsByFieldInfo (table, contentGroup.FieldDisplayInfos);
                dataSet.Tables.Add (table);
                }
            else
                {
                // A reused table must already have a column for every FieldDisplayInfo name.
                // Otherwise the DataRow indexer below throws for the missing column.
                table = dataSet.Tables [contentGroup.Name + "_TABLE"];
                }
            DataRow row = table.NewRow();
            // Fills every column named by the group's fields, in field order, with values looked
            // up by name.
            foreach (FieldDisplayInfo info in contentGroup.FieldDisplayInfos)
                {
                row [info.Name] = GetFieldValue (info.Name, node);
                }
            table.Rows.Add (row);
            return;
            }

        /// <summary>
        /// Only "Name", "NavNode" and "ImageField" are known, giving the label, the node itself and
        /// the collapsed image id. Every other name gives null.
        /// </summary>
        private static object GetFieldValue (string fieldName, NavNode node)
            {
            switch (fieldName)
                {
                case "Name":
                    return node.Label;
                case "NavNode":
                    return node;
                case "ImageField":
                    return node.CollapsedImageID;
                }
            return null;
            }
        }

    /// <summary>
    /// Holds the content group and mapper names for the elements it pages. The change-set state
    /// starts at New, unlike ContentServiceElement, which defaults to Existing.
    /// </summary>
    public class ContentProviderPageableContainer : PageableContainer<object>
        {
        ContentGroup m_contentGroup;
        //Added Mapper Assembly Name and Mapper Type for RemoteContentservice Deployment
        string m_mapperAssemblyName;
        string m_mapperType;
        /// <summary>
        /// Readable and writable through the ChangeSetElementState property after construction.
        /// </summary>
        Bentley.EC.Persistence.ChangeSetElementState m_changeSetElementState;

        public ContentProviderPageableContainer
        (
        ContentGroup contentGroup,
        Bentley.ECSystem.Repository.RepositoryConnection connection,
        int elementCount,
        int pageSize,
        int numberOfPreviousPagesToCache,
        IPageableContainerDataSupplier<object> supplier,
        string mapperAssemblyName,
        string mapperType
        ) : base (connection, elementCount, pageSize, numberOfPreviousPagesToCache, supplier)
            {
            m_contentGroup = contentGroup;
            m_mapperAssemblyName = mapperAssemblyName;
            m_mapperType = mapperType;
            m_changeSetElementState = Bentley.EC.Persistence.ChangeSetElementState.New;
            }

        /// <summary>
        /// Passes -1 as numberOfPreviousPagesToCache to the full constructor.
        /// </summary>
        public ContentProviderPageableContainer
        (
        ContentGroup contentGroup,
        Bentley.ECSystem.Repository.RepositoryConnection connection,
        int elementCount,
        int pageSize,
        IPageableContainerDataSupplier<object> supplier,
        string mapperAssemblyName,
        string mapperType
        ) : this (contentGroup, connection, elementCount, pageSize, -1, supplier, mapperAssemblyName, mapperType)
            {
            }

        /// <summary>
        /// Uses the base constructor without a cache count. Mapper names stay null here.
        /// </summary>
        public ContentProviderPageableContainer (
        ContentGroup contentGroup,
        Bentley.ECSystem.Repository.RepositoryConnection connection,
        int elementCount,
        int pageSize,
        IPageableContainerDataSupplier<object> supplier
        ) : base (connection, elementCount, pageSize, supplier)
            {
            m_contentGroup = contentGroup;
            m_changeSetElementState = Bentley.EC.Persistence.ChangeSetElementState.New;
            }
        /// <summary>
        /// Session-based form: the same fields as the connection form with mapper names, but the
        /// base is built from an ECSession.
        /// </summary>
        public ContentProviderPageableContainer
        (
        ContentGroup contentGroup,
        Bentley.ECSystem.Session.ECSession session,
        int elementCount,
        int pageSize,
        IPageableContainerDataSupplier<object> supplier,
        string mapperAssemblyName,
        string mapperType
        ) : base (session, elementCount, pageSize, supplier)
            {
            m_contentGroup = contentGroup;
            m_mapperAssemblyName = mapperAssemblyName;
            m_mapperType = mapperType;
            m_changeSetElementState = Bentley.EC.Persistence.ChangeSetElementState.New;
            }
        public ContentGroup ContentGroup
            {
            get { return m_contentGroup; }
            }
        /// <summary>
        /// Returns the mapper assembly name, or null when the container was built without mapper
        /// names.
        /// </summary>
        public string MapperAssembyName
            {
            get { return m_mapperAssemblyName; }
            }
        public string MapperType
            {
            get { return m_mapperType; }
            }
        /// <summary>
        /// Only stored here. Nothing in this class reads it apart from the getter.
        /// </summary>
        public Bentley.EC.Persistence.ChangeSetElementState ChangeSetElementState
            {
            set
                { m_changeSetElementState = value; }
            get
                { return m_changeSetElementState; }
            }

        };
    }

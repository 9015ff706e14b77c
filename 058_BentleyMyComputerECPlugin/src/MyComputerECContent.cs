/*
 * Turns the queries of a content group into pageable containers and, for list displays, into
 * DataSet rows. GetContents runs each query through the persistence service. For FlexibleList or
 * FlexibleGrid groups, each Directory or Document result is paired with a NavNode from the shared
 * navigation provider, and these pairs are collected across all queries into one container. For a
 * PropertyPane group, each query gets its own container over the raw instances. Both kinds of
 * container name MyCompElementToDatasetMapper, which adds one row per MyCompContentElement to a
 * table named after the group, reading each column through GetPropertyValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Bentley.EC.Plugin;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.Logging;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.View;
using Bentley.EC.AbstractUI;
using Bentley.Exceptions;


namespace Bentley.MyComputerECPlugin
    {
    /// <summary>
    /// implement ContentProvider, show file list to user through PropertyPane or BrowserPane
    /// </summary>
    [Bentley.ECSystem.Extensibility.ECExtension]
    public class MyCompContentProvider: ContentProvider
        {
        #region Member
        /// <summary>
        /// One navigation provider is shared by all instances of this class through
        /// GetNavigationProvider, which a subclass can override to supply another.
        /// </summary>
        private static MyCompNavigationProvider s_navProv = new MyCompNavigationProvider();
        #endregion
        
        #region Public functions
        /// <summary>
        /// Create a new MyCompContentProvider.
        /// </summary>  
        public MyCompContentProvider ()
            {
            }
        
        /// <summary>
        ///Getting content(in PageableContainer) by ECQuery
        /// </summary>
        public override int GetContents(RepositoryConnection connection, IList<ContentProviderPageableContainer> contentProviderPageableContainers, ContentGroup contentGroup, IAUISelectionControl selectionControl, int pageSize, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            NavNode navNode = AUISelectionControlAdapter.GetFirstSelectedDisplayItem(selectionControl) as NavNode;
            if (null == connection)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("connection"));
                }
            if (null == contentGroup)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("contentGroup"));
                }
            // As in the view provider, a connection owned by another plugin, a group without a
            // name, or a connection the repository provider does not accept all yield zero rows
            // rather than an error. A closed connection throws.
            if (connection.RepositoryIdentifier.ECPluginID != MyComputerConstants.ECPLUGINID)
                {
                return 0;
                }
            if (contentGroup.Name==null)
                {
                return 0;
                }
            MyCompRepositoryProvider provider = new MyCompRepositoryProvider();
            if (!provider.supportsConnection (connection))
                {
                return 0;
                }
            if (provider.GetState(connection, null) != Bentley.ECSystem.Repository.ConnectionState.Open)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));
                }
            // A group with no queries returns zero and adds no container.
            if (contentGroup.Queries == null)
                {
                return 0;
                }

            int totalRowCount = 0;
            List<MyCompContentElement> resultContElems = new List<MyCompContentElement>();
            QueryResults queryResults = null;

            foreach (ECQuery query in contentGroup.Queries)
                {
                // A group whose display type is neither list, grid nor property pane runs no query
                // and adds nothing.
                if (contentGroup.DisplayType.Equals("FlexibleList") || contentGroup.DisplayType.Equals("FlexibleGrid"))
                    {                    
                    //maximum row count to bring back: 0 is no limit
                    queryResults = queryResults = MyCompPersistenceProvider.GetPrivateService().ExecuteQuery(connection, query, 100, LoadModifiers.None, null); 
                    
                    using (queryResults)
                        {                      
                        foreach (IECInstance element in queryResults.ElementsInAllPages)
                            {
                            // Results for which the navigation provider returns no node are
                            // dropped, as are instances of any class other than Directory and
                            // Document.
                            NavNode nextNode = GetNavigationProvider().CreateNavNodeFromQueryResult(connection, element, extendedParameters);
                            if (nextNode != null)
                                {
                                if (element.ClassDefinition.Name.Equals(MyComputerConstants.DIRECTORY_CLASS) || element.ClassDefinition.Name.Equals(MyComputerConstants.DOCUMENT_CLASS))
                                    {
                                    resultContElems.Add(new MyCompContentElement(nextNode, element));
                                    }
                                }
                            }
                        }
                    }
                else if (contentGroup.DisplayType.Equals("PropertyPane"))
                    {
                    // Each property-pane query adds its own container and adds its result count to
                    // the total. The container names the mapper by assembly and full type name.
                    queryResults = MyCompPersistenceProvider.GetPrivateService().ExecuteQuery(connection, query, 100, LoadModifiers.None, null);
                    totalRowCount += queryResults.Count;
                    ContentProviderPageableContainer pageableContainer = new ContentProviderPageableContainer(contentGroup, connection, queryResults.Count, pageSize, new ForwardCursorDataSupplier<object>(EnumerableAdapter.Create<object, IECInstance>(queryResults.ElementsInAllPages),queryResults), typeof(MyCompElementToDatasetMapper).Assembly.GetName().Name, typeof(MyCompElementToDatasetMapper).FullName);
                    contentProviderPageableContainers.Add(pageableContainer);
                    }           
                }                
            if (null != resultContElems)
                {
                // List and grid elements from all queries go into a single container. For a folder
                // view, this puts the directories from the first query before the documents from
                // the second.
                if (contentGroup.DisplayType.Equals("FlexibleList") || contentGroup.DisplayType.Equals("FlexibleGrid"))
                    {
                    totalRowCount += resultContElems.Count;
                    PageableContainer<MyCompContentElement> pageContainer = new PageableContainer<MyCompContentElement>(connection.Session, resultContElems.Count, -1, new ForwardCursorDataSupplier<MyCompContentElement>(resultContElems));
                    ContentProviderPageableContainer pageableContainer = new ContentProviderPageableContainer(contentGroup, connection, resultContElems.Count, pageSize, new ForwardCursorDataSupplier<object>(EnumerableAdapter.Create<object, MyCompContentElement>(pageContainer.ElementsInAllPages),pageContainer), typeof(MyCompElementToDatasetMapper).Assembly.GetName().Name, typeof(MyCompElementToDatasetMapper).FullName);
                    contentProviderPageableContainers.Add(pageableContainer);
                    }
                } 
            // Returns the sum of rows over all containers added here. For example, 3 directories
            // and 5 documents in one folder list give 8.
            return totalRowCount;
            }
        /// <summary>
        /// return the unique ECPluginIdentifier
        /// </summary>
        public override ECPluginIdentifier GetECPluginIdentifier(ECSession session)
            {
            System.Globalization.CultureInfo cultureInfo;
            if (null == session)
                {
                cultureInfo = System.Globalization.CultureInfo.CurrentUICulture;
                }
            else
                {
                cultureInfo = session.UICulture;
                }
            return new ECPluginIdentifier(MyComputerConstants.ECPLUGINID, Resources.LocalizedStrings.GetString(MyComputerConstants.LSID_PROVIDERDISPLAYNAME, cultureInfo));
            }
        #endregion

        #region Protected functions
        /// <summary>
        /// Returns the NavigationProvider that ContentProviders use to create NavNodes from ECInstances
        /// </summary>
        /// <returns>NavigationProvider</returns>
        protected virtual MyCompNavigationProvider GetNavigationProvider()
            {
            return s_navProv;
            }
        #endregion
        }
    /// <summary>
    /// MyCompContenElement
    /// </summary>
    internal class MyCompContentElement
        {
        #region Members
        /// <summary>
        /// Pairs the navigation node built for a row with the instance it came from. The node
        /// supplies the NavNode and image columns, and the instance supplies the rest.
        /// </summary>
        private NavNode m_navNode;
        private IECInstance m_ecInstance;
        #endregion
        #region Internal functions
        internal MyCompContentElement(NavNode navNode, IECInstance ecInstance)
            {
            m_navNode = navNode;
            m_ecInstance = ecInstance;
            }
        internal NavNode Node
            {
            get {return m_navNode;}
            }
        internal IECInstance ECInstance
            {
            get {return m_ecInstance;}
            }
        internal object GetPropertyValue(string propertyAccessor)
            {
            // The two plugin accessor keys are answered from the node: the node itself, or its
            // collapsed image id for the image column.
            switch (propertyAccessor)
                {
                case MyComputerConstants.FIELD_ACCESSOR_NODE:
                    return Node;
                case MyComputerConstants.FIELD_ACCESSOR_IMAGE:
                    return Node.CollapsedImageID;
                }
            // For the Size column of an instance whose Type is "File Folder", DBNull is returned,
            // so folders show an empty size. The Type lookup runs only when the accessor is Size.
            if (propertyAccessor.Equals(MyComputerConstants.DIRECTORY_CLASS_PROP_SIZE) && ECInstance[MyComputerConstants.DIRECTORY_CLASS_PROP_TYPE].StringValue.Equals(MyComputerConstants.SYSTEM_TYPE_FOLDER))
                {
                return System.DBNull.Value;
                }
            // Any other accessor is read as an instance property, and a missing property gives
            // DBNull, which a DataRow cell accepts.
            IECPropertyValue propValue = ECInstance.GetPropertyValue(propertyAccessor);
            if (null != propValue)
                {
                return propValue.NativeValue;
                }
            return System.DBNull.Value;
            }
        #endregion
        }
    /// <summary>
    /// MyCompElementToDatasetMapper
    /// </summary>
    public class MyCompElementToDatasetMapper : IElementToDatasetMapper
        {
        #region Public functions
        /// <summary>
        /// add EC instance to dataset
        /// </summary>
        public void AddElementToDataset(RepositoryConnection connection, ContentGroup contentGroup, object element, DataSet dataSet)
            {
            // A null group or a null dataset is ignored without error.
            if (null == contentGroup)
                {
                return;
                }
            if (null == dataSet)
                {
                return;
                }
            // Only the folder group name gets rows, and the drive list uses that name too.
            // Elements of any other group, such as the file property pane, are not added.
            if ("Bentley.MyComputerECPlugin://Folder" == contentGroup.Name)
                {
                AddContentElementToDataset(connection.Session, contentGroup, element, dataSet);
                }

            }
        #endregion
        #region Private functions
        private void AddContentElementToDataset(ECSession ecSession, ContentGroup contentGroup, object element, DataSet dataSet)
            {           
            // Elements that are not a MyCompContentElement, such as raw instances, are skipped.
            MyCompContentElement instance = element as MyCompContentElement;
            if (null == instance)
                {
                return;
                }
            DataTable elementTable=null;
            // The table is looked up by group name plus _TABLE. It is created once, with columns
            // from the field display infos, so later calls append rows to the same table.
            if (dataSet.Tables.Contains(contentGroup.Name + "_TABLE"))
                {
                elementTable=dataSet.Tables[contentGroup.Name + "_TABLE"];
                }
            else
                {
                elementTable = new DataTable(contentGroup.Name + "_TABLE");
                ContentServicePageableContainer.AddColumnsByFieldInfo(elementTable, contentGroup.FieldDisplayInfos);
                dataSet.Tables.Add(elementTable);
                }
            DataRow dataRow = elementTable.NewRow();
            foreach (FieldDisplayInfo fieldInfo in contentGroup.FieldDisplayInfos)
                {
                // Each column is filled, by field name, with the value its accessor yields. Name
                // and accessor come from the same FieldDisplayInfo, so each value lands in its own
                // column.
                dataRow[fieldInfo.Name] = instance.GetPropertyValue(fieldInfo.PropertyAccessor);
                }
            elementTable.Rows.Add(dataRow);
            }
        #endregion
        }
    }

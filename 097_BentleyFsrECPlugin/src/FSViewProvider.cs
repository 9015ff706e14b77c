/*
 * Builds presentation views for file system repository nodes on top of the My Computer view
 * provider it derives from. GetView checks the connection first. Nodes whose key the file system
 * persistence provider does not support go to the base provider through the My Computer
 * connection. For other nodes it builds its own view: a file-backed node gets a property pane and
 * a tabs group of relationship tabs plus a versions tab; any other node, including the root when
 * nothing is selected, gets a folder list from the base provider, sometimes followed by a tabs
 * group. Around each base call, the file system connection is put into the extended parameters and
 * removed again afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;
using Bentley.MyComputerECPlugin;


using Resources = Bentley.FsrECPlugin.Resources;
using Bentley.ECObjects;

namespace Bentley.FsrECPlugin
    {
    /// <summary>
    /// View provider for the file system repository. The ECExtension attribute is applied here, and
    /// the class inherits the My Computer provider so it can reuse that provider's views for
    /// folders and for foreign nodes.
    /// </summary>
    [ECExtension]
    public class FSViewProvider : MyCompViewProvider
        {
        private PersistenceService m_osService;
        /// <summary>
        /// One General category attribute, created once and then attached to every property field
        /// that CreatePropertiesView and CreateFieldsFromQuery build. The same instance is shared
        /// by all of those fields.
        /// </summary>
        private IECInstance m_generalCategoryAttribute;

        /// <summary>
        /// Constructs the <see cref="FSViewProvider"/>.
        /// </summary>
        public FSViewProvider()
            {
            m_osService = PersistenceServiceFactory.GetService();
            // The category attribute is built here, once, so later view requests only add a
            // reference to it and never rebuild it.
            m_generalCategoryAttribute = ECPropertyPane.CreateStandardCategoryAttribute (Bentley.ECObjects.UI.ECPropertyPane.PropertyCategory.General);
            }

        /// <summary>
        /// Returns the ECPluginIdentifier for the particular ECPlugin provider.
        /// </summary>
        /// <param name="session">Optional session to query the ECPlugin identifer.</param>
        /// <returns>The ECPlugin identifier.</returns>
        public override ECSystem.ECPluginIdentifier GetECPluginIdentifier(ECSystem.Session.ECSession session)
            {        
            // The plugin id is a fixed string, but the display name is localized. It uses the
            // session's UI culture, or the thread's current UI culture when no session is given.
            return new ECSystem.ECPluginIdentifier("Bentley.FsrECPlugin", Resources.LocalizedStrings.GetString("ProviderDisplayName", session == null ? System.Globalization.CultureInfo.CurrentUICulture : session.UICulture));
            }

        /// <summary>
        /// Gets the view for the specified <see cref="RepositoryConnection"/>.
        /// </summary>
        /// <param name="connection">The <see cref="RepositoryConnection"/>.</param>
        /// <param name="ecView">The <see cref="ECView"/> to be returned.</param>
        /// <param name="selectionControl">Optional selection whose first item is the <see cref="NavNode"/> to which the view corresponds.</param>
        /// <param name="requiredFields">Specifies the fields to compute for the view.</param>
        /// <param name="preferredDisplayType">The preferred display type, which this provider ignores.</param>
        /// <param name="extendedParameters">Extended parameters to allow passing additional name-value pairs that would not otherwise be part of the IECViewProvider interface.</param>
        public override void GetView(RepositoryConnection connection, ECView ecView, IAUISelectionControl selectionControl, string[] requiredFields, string preferredDisplayType, IExtendedParameters extendedParameters)
            {
            // The first selected item counts only if it is a NavNode. A null selection control or
            // a non-node item gives null, which is later treated as the repository root.
            NavNode navNode = AUISelectionControlAdapter.GetFirstSelectedDisplayItem(selectionControl) as NavNode;
            if (null == connection)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }

            FSRepositoryProvider provider = new FSRepositoryProvider();
            // A connection that belongs to another provider is left alone: the method returns
            // without throwing and without touching ecView.
            if (!provider.SupportsConnection(connection))
                {
                return;
                }

            // Views are built only over open connections, so any other state is reported as a
            // closed repository.
            if (provider.GetState(connection, null) != ConnectionState.Open)
                {            
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));
                }

            //The node doesn't exist currently
            if (null != navNode && !FSPersistenceProvider.SupportsObjectType(connection, navNode.Key))
                {
                //Looks like this is for the MCP, so modify the connection
                if (null == extendedParameters)
                    {
                    // A fresh parameter set is made when the caller passed none. The base provider
                    // still receives the file system connection, but the caller never sees this
                    // local object.
                    extendedParameters = ExtendedParameters.Create();
                    }

                //Pass along the information in an extended parameter
                NamedValueAccessor<FsrRepositoryConnectionAccesor, RepositoryConnection>.SetIn(extendedParameters, connection);
                // The base provider is queried against the My Computer connection for the same
                // session. Meanwhile the original file system connection travels in the extended
                // parameters so the base code can still reach it.
                RepositoryConnection mcpConnection = Utility.GetMyComputerConnection(connection.Session);
                base.GetView(mcpConnection, ecView, selectionControl, requiredFields, preferredDisplayType, extendedParameters);
                // The connection entry is removed once the base call returns, so a caller-owned
                // parameter set comes back without it.
                NamedValueAccessor<FsrRepositoryConnectionAccesor, RepositoryConnection>.RemoveFrom(extendedParameters);
                }
            else
                {
                // These label, description and id values are fixed text and are set before the
                // content groups are built. A later early return in the build methods therefore
                // still leaves them in place.
                ecView.Label = "Default File System Repository View";
                ecView.Description = "This is view for displaying file system repository";
                ecView.Id = "FileSystemRepositoryView";
           
                // Only nodes backed by a file get the file layout. Folder nodes and a null root
                // node both take the folder path.
                if (null != navNode && navNode.IsFileBacked)
                    {            
                    BuildManagedFileView(connection, ecView, navNode, requiredFields, extendedParameters);
                    }
                else
                    {
                    BuildManagedFolderView(connection, ecView, navNode, requiredFields, extendedParameters);
                    }
                }           
            }

        /// <summary>
        /// Builds the view for a managed file.
        /// </summary>
        /// <param name="connection">The file system repository <see cref="RepositoryConnection"/>.</param>
        /// <param name="ecView">The <see cref="ECView"/> being modified.</param>
        /// <param name="navNode">The navnode to query.</param>
        /// <param name="requiredFields">The required fields for the view.</param>
        /// <param name="extendedParameters">Extended parameters.</param>
        private void BuildManagedFileView(RepositoryConnection connection, ECView ecView, NavNode navNode, string[] requiredFields, IExtendedParameters extendedParameters)
            {
            // Existing content groups are replaced. If the schema context below is missing, the
            // view ends up with an empty group list.
            ecView.ContentGroups = new List<ContentGroup>();

            Object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);
            if (schemaContext == null)
                {
                return;             
                }

            // The schema is found by the name stored in the node's key, taking the latest version
            // in the connection's schema context.
            IECSchema schema = ECObjects.ECObjects.LocateSchema(navNode.Key.SchemaName, SchemaMatchType.Latest, null, schemaContext);            
            
            ContentGroup pageSectionPpGroup = CreatePropertiesView(connection, schema, navNode, requiredFields, extendedParameters);
            pageSectionPpGroup.Name = "Bentley.FsrECPlugin://ManagedFileProperties";
            pageSectionPpGroup.Label = Resources.LocalizedStrings.GetString("ContentGroupLabel_DocumentPropertiesTabs", connection.Session.UICulture);
            pageSectionPpGroup.DisplayType = "PropertyPane";

            // Resulting order: the document property pane first, then one tabs group that holds
            // every related tab.
            ecView.ContentGroups.Add(pageSectionPpGroup);
            ContentGroup relatedPropertiesGroup = new ContentGroup();
            relatedPropertiesGroup.Name = "Bentley.FsrECPlugin://ManagedFileRelatedProperties";
            relatedPropertiesGroup.DisplayType = "Tabs";
            relatedPropertiesGroup.Label = Resources.LocalizedStrings.GetString("ContentGroupLabel_RelatedPropertiesTabs", connection.Session.UICulture);
            relatedPropertiesGroup.ContentGroups = new List<ContentGroup>();

            // Relationship tabs are found from the node's own class in the located schema.
            IECClass ecClass = schema.GetClass(navNode.Key.ClassName);
            // get tabs from Relationships
            ArrayList tabList = GetRelationshipGroup(connection, schema, ecClass, navNode);
            // add generic Versions tab
            ContentGroup versionsTab = GetVersionsTab(connection, navNode);
            // GetVersionsTab returns null when the node has no versions, so the Versions tab is
            // added only when at least one version exists and always comes after the relationship
            // tabs.
            if (versionsTab != null)
                {
                tabList.Add(versionsTab);
                }

            foreach (object contentGroup in tabList)
                {
                // The untyped list holds only ContentGroup objects, built by GetRelationshipGroup
                // or GetVersionsTab, so the cast holds.
                relatedPropertiesGroup.ContentGroups.Add((ContentGroup)contentGroup);
                }

            ecView.ContentGroups.Add(relatedPropertiesGroup);           
            }      

        //create the content group properties view
        private ContentGroup CreatePropertiesView (RepositoryConnection connection, IECSchema schema, NavNode navNode, string[] requiredFields, IExtendedParameters extendedParameters)
            {
            // Builds a property-pane group with one query for exactly the selected node's
            // instance. Callers set its name, label and display type.
            ContentGroup contentGroup = new ContentGroup();

            //create general content group
            ECQuery generalContentGroupQuery = QueryHelper.CreateQuery(schema, new string[1] { navNode.Key.ClassName });
            generalContentGroupQuery.SelectClause.SelectAllProperties = true;
            // Select-all is expanded into an explicit property list here, so that each property
            // can get its own field below.
            QueryHelper.ExpandSelectAllCriteria (generalContentGroupQuery, false);
            // When expansion leaves no explicit properties, the query goes back to select-all. The
            // loop below then makes no fields, and the pane shows the query's properties without
            // field settings.
            if (generalContentGroupQuery.SelectClause.SelectedProperties.Count == 0)
                {
                generalContentGroupQuery.SelectClause.SelectAllProperties = true;
                }

            // The instance id filter keeps the result to the node itself and not every instance of
            // its class.
            generalContentGroupQuery.WhereClause.Add(new ECInstanceIdExpression(navNode.Key.InstanceId));
            contentGroup.Queries = new List<ECQuery>();
            contentGroup.Queries.Add(generalContentGroupQuery);

            // create the field display info from the query
            contentGroup.FieldDisplayInfos = new List<FieldDisplayInfo>();
            foreach (IECProperty property in generalContentGroupQuery.SelectClause.SelectedProperties)
                {
                FieldDisplayInfo fieldDispInfo = new FieldDisplayInfo(property);
                // The attribute is keyed by its class definition name. Each field therefore
                // carries one General category entry and places the property in that category.
                fieldDispInfo.CustomAttributes.Add(m_generalCategoryAttribute.ClassDefinition.Name, m_generalCategoryAttribute);
                contentGroup.FieldDisplayInfos.Add(fieldDispInfo);                
                }

            return contentGroup;
            }

        //Create the relationship content gruop properties view
        private ArrayList GetRelationshipGroup(RepositoryConnection connection, IECSchema schema, IECClass ecClass, NavNode navNode)
            {
            // Makes one tab for each relationship class that uses the node's class. Classes where
            // it is the source come first and are read forward; classes where it is the target
            // follow and are read backward.
            ArrayList contentGroupList = new ArrayList();

            IECRelationshipClass[] parentRelationshipClasses = schema.GetRelationshipClasses(ecClass, RelationshipEndpoint.Source, null, null);            
            foreach (IECRelationshipClass iRelationshipClass in parentRelationshipClasses)
                {
                ContentGroup relationShipContentGroup = CreateRelationshipTab(connection, schema, ecClass, iRelationshipClass, Bentley.ECObjects.Instance.RelatedInstanceDirection.Forward, navNode);

                // A tab with no field list keeps its queries but has its display type replaced by
                // HorizontalFlow. This wins over the PropertyPane or FlexibleList set in
                // CreateRelationshipTab. Example: a relationship whose only end class expands to
                // zero properties falls back to select-all, so CreateFieldsFromQuery returns an
                // empty list and the tab shows as HorizontalFlow.
                if (null == relationShipContentGroup.FieldDisplayInfos || 0 == relationShipContentGroup.FieldDisplayInfos.Count)
                    {
                    relationShipContentGroup.DisplayType = "HorizontalFlow";
                    }

                contentGroupList.Add(relationShipContentGroup);
                }

            IECRelationshipClass[] childRelationshipClasses = schema.GetRelationshipClasses(ecClass, RelationshipEndpoint.Target, null, null);
            foreach (IECRelationshipClass iRelationshipClass in childRelationshipClasses)
                {
                ContentGroup relationShipContentGroup = CreateRelationshipTab(connection, schema, ecClass, iRelationshipClass, Bentley.ECObjects.Instance.RelatedInstanceDirection.Backward, navNode);

                // Same rule as for the source side: an empty field list turns the tab into
                // HorizontalFlow.
                if (null == relationShipContentGroup.FieldDisplayInfos || 0 == relationShipContentGroup.FieldDisplayInfos.Count)
                    {
                    relationShipContentGroup.DisplayType = "HorizontalFlow";
                    }

                contentGroupList.Add(relationShipContentGroup);
                }

            return contentGroupList;
            }

        /// <summary>
        /// Builds one tab listing the instances on the far end of a relationship from the selected
        /// node. It holds one query per class allowed on that end.
        /// </summary>
        private ContentGroup CreateRelationshipTab(RepositoryConnection connection, IECSchema schema, IECClass ecClass, IECRelationshipClass relationshipClass, Bentley.ECObjects.Instance.RelatedInstanceDirection direction, NavNode navNode)
            {
            ContentGroup relationshipContentGroup = new ContentGroup();
            // The relationship class name makes the group name different for each relationship
            // class.
            relationshipContentGroup.Name = "Bentley.FsrECPlugin://Relationship" + relationshipClass.Name;
            relationshipContentGroup.Label = relationshipClass.DisplayLabel;

            IECRelationshipConstraint constraint = null;
            // The direction picks the far end: Forward reads the relationship's target constraint,
            // and Backward reads its source constraint. If neither flag is set, the constraint
            // stays null and the tab gets no queries.
            if ((direction & Bentley.ECObjects.Instance.RelatedInstanceDirection.Forward) == Bentley.ECObjects.Instance.RelatedInstanceDirection.Forward)
                {
                constraint = relationshipClass.Target;
                }
            else if ((direction & Bentley.ECObjects.Instance.RelatedInstanceDirection.Backward) == Bentley.ECObjects.Instance.RelatedInstanceDirection.Backward)
                {
                constraint = relationshipClass.Source;
                }

            List<ECQuery> queryList = new List<ECQuery>();
            if (null != constraint)
                {
                // An upper cardinality limit of 1 means at most one related instance, so a
                // property pane is enough. Any other limit gets a list.
                if (constraint.Cardinality.UpperLimit == 1)
                    {
                    //If there is only one instance, allow it to be viewed in a property pane
                    relationshipContentGroup.DisplayType = "PropertyPane";
                    }
                else
                    {
                    //A relationship can be viewed in a list format
                    relationshipContentGroup.DisplayType = "FlexibleList";
                    }

                // A constraint can allow several classes, and each one gets its own query.
                // Example: a target constraint with two classes gives two queries in this tab.
                foreach (IECRelationshipConstraintClass constraintClass in constraint.GetClasses())
                    {
                    //create an instance query
                    ECQuery instanceQuery = QueryHelper.CreateQuery(schema, true, new string[1] { constraintClass.Class.Name });
                    instanceQuery.SelectClause.SelectAllProperties = true;
                    QueryHelper.ExpandSelectAllCriteria(instanceQuery, false);
                    // Same select-all fallback as in CreatePropertiesView, for the case where
                    // expansion gives no explicit properties.
                    if (instanceQuery.SelectClause.SelectedProperties.Count == 0)
                        {
                        instanceQuery.SelectClause.SelectAllProperties = true;
                        }

                    // The related-class specifier walks the relationship in the given direction
                    // from the node's class. The instance id filter inside it keeps only instances
                    // related to this one node.
                    QueryRelatedClassSpecifier relatedClass = new QueryRelatedClassSpecifier(schema, null, relationshipClass.Name, direction, ecClass.Name);
                    RelatedCriterion relatedCriterion = new RelatedCriterion(relatedClass, new WhereCriteria());
                    relatedCriterion.RelatedWhereCriteria.Add(new ECInstanceIdExpression(navNode.Key.InstanceId));

                    instanceQuery.WhereClause.Add(relatedCriterion);
                    queryList.Add(instanceQuery);
                    }
                }

            relationshipContentGroup.Queries = new List<ECQuery>();
            foreach (ECQuery query in queryList)
                {
                relationshipContentGroup.Queries.Add(query);
                 }

            //create the fields from the relationship query
            relationshipContentGroup.FieldDisplayInfos = CreateFieldsFromQuery (queryList);
            return relationshipContentGroup;
            }

        // Gets a content group for versions, if versions are present
        private ContentGroup GetVersionsTab(RepositoryConnection connection, NavNode navNode)
            {
            // Versions are looked up by the node's instance id through the manager for this
            // connection.
            List<ECTypedKey> versionList = VersionManager.GetInstance(connection).GetVersions(navNode.Key.InstanceId);

            if (versionList.Count == 0)
                {
                // Null tells BuildManagedFileView to add no Versions tab.
                return null;
                }            

            ContentGroup versionsContentGroup = new ContentGroup();
            versionsContentGroup.Label = "Versions";
            versionsContentGroup.Name = "Bentley.FsrECPlugin://Versions";
            versionsContentGroup.DisplayType = "FlexibleList";
            versionsContentGroup.FieldDisplayInfos = new List<FieldDisplayInfo>();

            // The NavNode column is evaluated through an EC expression accessor and yields the
            // node itself instead of text. The other three columns yield strings.
            FieldDisplayInfo fieldDisplayInfo = new FieldDisplayInfo("NavNode", "NavNode", false, true, "FSRAccessorNode", PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION, typeof(NavNode));

            FieldDisplayInfo name = new FieldDisplayInfo("Name", Resources.LocalizedStrings.GetString("FieldLabel_Name", connection.Session.UICulture), true, true, "FSRAccessorName", PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION, typeof(string));
            // Only the Name column gets an explicit width, 200. The others keep the default.
            name.Width = 200;

            FieldDisplayInfo versionNumber = new FieldDisplayInfo("VersionNumber", Resources.LocalizedStrings.GetString("FieldLabel_Version_Number", connection.Session.UICulture), true, true, "FSRAccessorVersion", PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION, typeof(string));

            FieldDisplayInfo versionString = new FieldDisplayInfo("VersionString", Resources.LocalizedStrings.GetString("FieldLabel_Version_String", connection.Session.UICulture), true, true, "FSRAccessorVersionString", PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION, typeof(string)); 
  
            // Add columns in the order they should appear.
            versionsContentGroup.FieldDisplayInfos.Add(fieldDisplayInfo);
            versionsContentGroup.FieldDisplayInfos.Add(name);            
            versionsContentGroup.FieldDisplayInfos.Add(versionNumber);           
            versionsContentGroup.FieldDisplayInfos.Add(versionString);            

            return versionsContentGroup;
            }           

        /// <summary>
        /// Builds a view for a managed folder.
        /// </summary>
        /// <param name="connection">The file system repository <see cref="RepositoryConnection"/>.</param>
        /// <param name="ecView">The <see cref="ECView"/> being modified.</param>
        /// <param name="navNode">The navnode to query.</param>
        /// <param name="requiredFields">The required fields for the view.</param>
        /// <param name="extendedParameters">Extended parameters.</param>
        private void BuildManagedFolderView(RepositoryConnection connection, ECView ecView, NavNode navNode, string[] requiredFields, IExtendedParameters extendedParameters)
            {
            // Existing content groups are replaced. The folder list built by the base provider is
            // always the first group.
            ecView.ContentGroups = new List<ContentGroup>();

            // Only the folder list is produced for the root, meaning no node, or when the caller
            // asks for FlexibleList or FlexibleGrid through the DisplayType extended parameter.
            // Example: DisplayType "FlexibleGrid" on a folder node returns a one-group view with
            // no tabs.
            if (null == navNode || (null != extendedParameters && extendedParameters.ContainsKey("DisplayType") && ((string)extendedParameters["DisplayType"] == "FlexibleList" || (string)extendedParameters["DisplayType"] == "FlexibleGrid")))
                {
                //Null node means we are asking about the root node of a repository. Always want a folder list.
                ecView.ContentGroups.Add(CreateManagedFolderList(connection, navNode, requiredFields, extendedParameters));
                return;
                }
            else
                {
                ecView.ContentGroups.Add(CreateManagedFolderList(connection, navNode, requiredFields, extendedParameters));
                }

            Object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);
            // Without a schema context, the view keeps only the folder list added above.
            if (schemaContext == null)
                {
                return;
                }

            // This line runs only with a non-null node, because the null case returned earlier.
            IECSchema schema = ECObjects.ECObjects.LocateSchema(navNode.Key.SchemaName, SchemaMatchType.Latest, null, schemaContext);

            ContentGroup relatedPropertiesGroup = new ContentGroup();
            relatedPropertiesGroup.Name = "Bentley.FsrECPlugin://ManagedFolder";
            relatedPropertiesGroup.DisplayType = "Tabs";
            relatedPropertiesGroup.Label = Resources.LocalizedStrings.GetString("ContentGroupLabel_RelatedPropertiesTabs", connection.Session.UICulture);

            IECClass ecClass = schema.GetClass(navNode.Key.ClassName);
            ArrayList tabList = GetRelationshipGroup(connection, schema, ecClass, navNode);

            //create general content group
            ContentGroup pageSectionPpGroup = CreatePropertiesView(connection, schema, navNode, requiredFields, extendedParameters);
            pageSectionPpGroup.Name = "Bentley.FsrECPlugin://ManagedFolderProperties";
            pageSectionPpGroup.Label = Resources.LocalizedStrings.GetString("ContentGroupLabel_FolderPropertiesTabs", connection.Session.UICulture);
            pageSectionPpGroup.DisplayType = "PropertyPane";
            // Inserting at index 0 puts the folder properties tab before every relationship tab.
            tabList.Insert(0, pageSectionPpGroup);

            relatedPropertiesGroup.ContentGroups = new List<ContentGroup>();
            foreach (object contentGroup in tabList)
                {
                relatedPropertiesGroup.ContentGroups.Add((ContentGroup)contentGroup);
                }

            // Resulting order: folder list, then the tabs group of folder properties and
            // relationship tabs.
            ecView.ContentGroups.Add(relatedPropertiesGroup);
            }

        //create the master detailt view list based on the content group
        private ContentGroup CreateManagedFolderList (RepositoryConnection connection, NavNode navNode, string[] requiredFields, IExtendedParameters extendedParameters)
            {
            //Looks like this is for the MCP, so modify the connection
            if (null == extendedParameters)
                {
                // Created locally when missing, as in GetView, so the connection can be passed to
                // the base provider.
                extendedParameters = ExtendedParameters.Create();
                }

            //Pass along the information in an extended parameter
            NamedValueAccessor<FsrRepositoryConnectionAccesor, RepositoryConnection>.SetIn(extendedParameters, connection);
            // The folder list is built by the base provider against the My Computer connection,
            // using a node converted to that provider's form and a scratch view.
            RepositoryConnection mcpConnection = Utility.GetMyComputerConnection(connection.Session);
            ECView ecView = new ECView();
            // A null preferred display type is passed, so the base provider picks its own layout.
            base.GetView(mcpConnection, ecView, new AUISelectionControlAdapter(new AUIDisplayItem[] { FSNavigationProvider.GetInstance().ConvertToMcpNavNode(connection, navNode) }), requiredFields, null, extendedParameters);
            // The connection entry is removed after the call, so the caller's parameters do not
            // keep it.
            NamedValueAccessor<FsrRepositoryConnectionAccesor, RepositoryConnection>.RemoveFrom(extendedParameters);
            // Only the first group of the scratch view is used. If the base provider made none,
            // null is returned to the caller.
            if (ecView.ContentGroups.Count > 0)
                {
                return ecView.ContentGroups[0];
                }
            else
                {
                return null;
                }
            }

        /// <summary>
        /// The fields are visible based on the select class. Any other fields can be returned as custom. This returns custom attributes
        /// </summary>
        /// <param name="queries">List of queries to get the select class</param>
        /// <returns></returns>
        private List<FieldDisplayInfo> CreateFieldsFromQuery (List<ECQuery> queries)
            {
            // Returns an empty list for no queries or for a select-all first query. Otherwise each
            // explicitly selected property of the first query becomes one field in the General
            // category.
            List<FieldDisplayInfo> fieldDisplayInfos = new List<FieldDisplayInfo>();

            if (queries.Count < 1)
                {
                return fieldDisplayInfos;
                }

            // Select-all here means expansion found no explicit properties, so no per-field
            // entries are made. The empty result then makes GetRelationshipGroup switch the tab to
            // HorizontalFlow.
            if (queries[0].SelectClause.SelectAllProperties)
                {
                //There shouldn't be any additional information needed, all the properties are what show.
                return fieldDisplayInfos;
                }

            foreach (IECProperty property in queries[0].SelectClause.SelectedProperties)
                {
                FieldDisplayInfo fieldDispInfo = new FieldDisplayInfo(property);
                // The same shared category attribute is attached as in CreatePropertiesView, keyed
                // by its class definition name.
                fieldDispInfo.CustomAttributes.Add(m_generalCategoryAttribute.ClassDefinition.Name, m_generalCategoryAttribute);                
                fieldDisplayInfos.Add(fieldDispInfo);
                }

            return fieldDisplayInfos;
            }
        }
    }

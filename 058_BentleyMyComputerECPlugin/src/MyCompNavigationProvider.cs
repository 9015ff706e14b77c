using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.Image;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;
using Bentley.General;
using Bentley.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Bentley.MyComputerECPlugin
    {
    /// <summary>
    /// MyComputer NavigationProvider
    /// </summary>
    [ECExtension]
    public class MyCompNavigationProvider : NavigationProvider
        {
        /// <summary>
        /// My Computer Logger.
        /// </summary>
        internal static ILogger s_log = Bentley.ECSystem.Logging.LoggerManager.CreateLogger ("Bentley.MyComputerECPlugin.NavigationProvider");

        /// <summary>
        /// Constructor
        /// </summary>
        public MyCompNavigationProvider ()
            {
            }
        /// <summary>
        /// Gets a navigation node which is a parent of a given node.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="ecNavNode"></param>
        /// <param name="extendedParameters"></param>
        /// <returns>A navigation node which is a parent of the given node. Null, if no parent exists.</returns>
        /// <exception cref="ArgumentNullException">connection or ecNavNode</exception>
        public override NavNode GetParent(RepositoryConnection connection, NavNode ecNavNode, Collections.IExtendedParameters extendedParameters)
            {
            if (null == connection)
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            if (null == ecNavNode)
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecNavNode"));

            // there are 2 things that that need to be checked to ensure we're using a MCP connection:
            // 1.) We check this provider to see if the connection is supported by this provider
            // 2.) There are ECInstances for MCP already in the connection. If we are the only NavigationProvider being used and the instance that we have in the connection didn't come from us, 
            // then we could be getting data that is from a different provider. We need to verify that we already have data for instances that we have provided in the past.
            // We do this by checking to see if the connection is open or closed. If we don't have any ECInstances, the connection state will be closed and we won't be providing anything back to a user.
            MyCompRepositoryProvider provider = new MyCompRepositoryProvider ();
            // Connections belonging to another plug-in get null rather than an error, so other
            // navigation providers can answer. A supported but closed connection throws instead.
            if (!provider.supportsConnection (connection))
                return null;

            if (ConnectionState.Open != provider.GetState (connection, null))
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));

            //we need to get the instance for the node that is being passed into us.
            string moniker = ecNavNode.Key.InstanceId;
            // The instance ID is a file-system path, so the parent is found from the path itself
            // and not by querying a relationship.
            NavNode node = GetParentNode (connection, moniker, extendedParameters);
            return node;
            }

        /// <summary>
        /// Gets the root navigation nodes.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="extendedParameters"></param>
        /// <returns>The list of root navigation nodes.</returns>
        /// <exception cref="ArgumentNullException">connection</exception>
        public override PageableContainer<NavNode> GetRootNodes(RepositoryConnection connection, Collections.IExtendedParameters extendedParameters)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            // there are 2 things that that need to be checked to ensure we're using a MCP connection:
            // 1.) We check this provider to see if the connection is supported by this provider
            // 2.) There are ECInstances for MCP already in the connection. If we are the only NavigationProvider being used and the instance that we have in the connection didn't come from us, 
            // then we could be getting data that is from a different provider. We need to verify that we already have data for instances that we have provided in the past.
            // We do this by checking to see if the connection is open or closed. If we don't have any ECInstances, the connection state will be closed and we won't be providing anything back to a user.
            MyCompRepositoryProvider provider = new MyCompRepositoryProvider ();
            if (!provider.supportsConnection (connection))
                return null;

            if (ConnectionState.Open != provider.GetState (connection, null))
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));

            List<NavNode> nodes = new List<NavNode>();

            IECSchema schema = Utility.GetMyCompSchema (connection);

            ECQuery drivequery = null;

            // Root nodes are the Directory instances flagged as drives, and the 100 passed below
            // is the page size.
            drivequery = QueryHelper.CreateQuery (schema, "Directory");
            drivequery.SelectClause.SelectAllProperties = true;
            QueryHelper.WherePropertyExpressions (drivequery, new object[] { "IsDrive", RelationalOperator.EQ, true });

            using (QueryResults ecResults = MyCompPersistenceProvider.GetPrivateService().ExecuteQuery (connection, drivequery, 100, LoadModifiers.None, null))
                {
                // When no drives are found, the result is null, not an empty container.
                if (0 == ecResults.Count)
                    return null;

                foreach (IECInstance row in ecResults.ElementsInAllPages)
                    {
                    NavNode node = CreateNavNodeFromQueryResult (connection, row, extendedParameters);
                    if (null != node)
                        nodes.Add (node);
                    }
                }
            // The total count is known, and -1 is passed for the remaining paging argument. Every
            // node is materialized up front and handed to a forward-only cursor, so pageSize in
            // callers has no effect.
            return new PageableContainer<NavNode> (connection.Session, nodes.Count, -1, new ForwardCursorDataSupplier<NavNode> (nodes));
            }
        /// <summary>
        /// Gets the list of child navigation nodes of a given Navigation node. Directories and files included.
        /// </summary>
        /// <param name="connection">connection</param>
        /// <param name="ecNavNode">ecNavNode</param>
        /// <param name="pageSize">N/A (ignored)</param>
        /// <param name="extendedParameters"></param>
        /// <returns>The list of child navigation nodes.</returns>
        /// <exception cref="ArgumentNullException">connection or ecNavNode</exception>
        public override PageableContainer<NavNode> GetChildren(RepositoryConnection connection, NavNode ecNavNode, int pageSize, Collections.IExtendedParameters extendedParameters)
            {
            if (null == connection)
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            if (null == ecNavNode)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecNavNode"));

            // there are 2 things that that need to be checked to ensure we're using a MCP connection:
            // 1.) We check this provider to see if the connection is supported by this provider
            // 2.) There are ECInstances for MCP already in the connection. If we are the only NavigationProvider being used and the instance that we have in the connection didn't come from us, 
            // then we could be getting data that is from a different provider. We need to verify that we already have data for instances that we have provided in the past.
            // We do this by checking to see if the connection is open or closed. If we don't have any ECInstances, the connection state will be closed and we won't be providing anything back to a user.
            MyCompRepositoryProvider provider = new MyCompRepositoryProvider ();
            if (!provider.supportsConnection (connection))
                return null;

            if (ConnectionState.Open != provider.GetState (connection, null))
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));

            //we want to make sure is is ok to try and get information out of the key.
            if (null == ecNavNode.Key || string.IsNullOrEmpty (ecNavNode.Key.ClassName) || !ecNavNode.Key.ClassName.Equals ("Directory"))
                return null;

            List<NavNode> nodes = new List<NavNode> ();

            IECSchema schema = Utility.GetMyCompSchema (connection);

            //we need to make first query to get directories.
            ECQuery firstQuery = QueryHelper.CreateQuery (schema, "Directory");
            firstQuery.SelectClause.SelectAllProperties = true;

            IECClass testClass = schema.GetClass (ecNavNode.Key.ClassName);

            // Subdirectories are selected through the forward (child to parent) "DirectoryParent" relationship to
            // the directory whose instance ID is the node's path.
            QueryRelatedClassSpecifier firstRelatedSpecifier = new QueryRelatedClassSpecifier (schema, null, "DirectoryParent", RelatedInstanceDirection.Forward, testClass.Name);
            RelatedCriterion firstRelatedCriterion = new RelatedCriterion (firstRelatedSpecifier, new Bentley.EC.Persistence.Query.WhereCriteria());
            firstRelatedCriterion.RelatedWhereCriteria.Add (new ECInstanceIdExpression (ecNavNode.Key.InstanceId));
            firstQuery.WhereClause.Add (firstRelatedCriterion);

            //we need to make an array of queries that we will be using to execute. we need this because we might not need to go about executing
            //1 query every time. 
            ECQuery[] MCQuery = new ECQuery[2];
            MCQuery[0] = firstQuery;

            //when NonContainerNodesExclude is given, the documents are queried as well
            if (extendedParameters != null && extendedParameters.ContainsKey ("NonContainerNodesExclude"))
                {
                //we need to make another query to get documents.
                ECQuery secondQuery = QueryHelper.CreateQuery (schema, "Document");
                secondQuery.SelectClause.SelectAllProperties = true;

                firstRelatedSpecifier = new QueryRelatedClassSpecifier (schema, null, "DocumentParent", RelatedInstanceDirection.Forward, "Directory");
                firstRelatedCriterion = new RelatedCriterion (firstRelatedSpecifier, new Bentley.EC.Persistence.Query.WhereCriteria ());
                firstRelatedCriterion.RelatedWhereCriteria.Add (new ECInstanceIdExpression (ecNavNode.Key.InstanceId));
                secondQuery.WhereClause.Add (firstRelatedCriterion);

                MCQuery[1] = secondQuery;
                }

            //we now need to go into a loop and execute each of the queries stored in our array of queries (up to 2).
            foreach (ECQuery query in MCQuery)
                {
                if (query != null)
                    {
                    using (QueryResults ecResults = MyCompPersistenceProvider.GetPrivateService().ExecuteQuery (connection, query, 100, LoadModifiers.None, null))
                        {
                        foreach (IECInstance row in ecResults.ElementsInAllPages)
                            {
                            NavNode node = CreateNavNodeFromQueryResult (connection, row, extendedParameters);
                            if (null != node)
                                nodes.Add (node);
                            }
                        }
                    }
                }

            return new PageableContainer<NavNode> (connection.Session, nodes.Count, -1, new ForwardCursorDataSupplier<NavNode> (nodes));
            }
        /// <summary>
        /// Finds a NavNode in a RepositoryConnection based on a EC Instance Key.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="key"></param>
        /// <param name="extendedParameters"></param>
        /// <returns>NavNode if the instance can be found, null otherwise.</returns>
        /// <exception cref="ArgumentNullException">connection or Key</exception>
        public override NavNode GetNodeFromKey(RepositoryConnection connection, ECTypedKey key, Collections.IExtendedParameters extendedParameters)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            if (null == key)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("Key"));

            // there are 2 things that that need to be checked to ensure we're using a MCP connection:
            // 1) We check this provider to see if the connection is supported by this provider
            // 2) There are ECInstances for MCP already in the connection. If we are the only NavigationProvider being used and the instance that we have in the connection didn't come from us, 
            // then we could be getting data that is from a different provider. We need to verify that we already have data for instances that we have provided in the past.
            // We do this by checking to see if the connection is open or closed. If we don't have any ECInstances, the connection state will be closed and we won't be providing anything back to a user.
            MyCompRepositoryProvider provider = new MyCompRepositoryProvider ();
            if (!provider.supportsConnection (connection))
                return null;

            if (ConnectionState.Open != provider.GetState (connection, null))
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));

            IECSchema schema = Utility.GetMyCompSchema (connection);

            IECClass ecClassDefinition = schema.GetClass(key.ClassName);

            if (null == ecClassDefinition)
                return null;

            // The instance ID must name an existing directory or file path. This avoids querying
            // for keys that do not come from the local file system.
            if (!Utility.IsDirectory(key.InstanceId) && !Utility.IsFile(key.InstanceId))
                return null;

            ECQuery query = null;

            query = QueryHelper.CreateQuery (schema, key.ClassName);
            query.WhereClause.Add (new ECInstanceIdExpression (key.InstanceId));
            query.SelectClause.SelectAllProperties = true;

            NavNode node = null;

            using (QueryResults ecResults = MyCompPersistenceProvider.GetPrivateService().ExecuteQuery (connection, query, 100, LoadModifiers.None, null))
                {
                // Exactly one match is required, and zero or several results give null.
                if (null != ecResults && 1 == ecResults.Count)
                    {
                    node = CreateNavNodeFromQueryResult (connection, ecResults[0], extendedParameters);
                    }
                }
            return node;
            }
        /// <summary>
        /// Finds the NavNode in a repository connection based on a moniker.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="moniker"></param>
        /// <param name="extendedParameters"></param>
        /// <returns>NavNode for a moniker if it exists, otherwise null.</returns>
        /// <exception cref="ArgumentNullException">moniker or connection.</exception>
        public override NavNode GetNodeByMoniker(RepositoryConnection connection, string moniker, Collections.IExtendedParameters extendedParameters)
            {
            if (null == moniker)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("moniker"));

            if (null == connection)
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            // there are 2 things that that need to be checked to ensure we're using a MCP connection:
            // 1.) We check this provider to see if the connection is supported by this provider
            // 2.) There are ECInstances for MCP already in the connection. If we are the only NavigationProvider being used and the instance that we have in the connection didn't come from us, 
            // then we could be getting data that is from a different provider. We need to verify that we already have data for instances that we have provided in the past.
            // We do this by checking to see if the connection is open or closed. If we don't have any ECInstances, the connection state will be closed and we won't be providing anything back to a user.
            MyCompRepositoryProvider provider = new MyCompRepositoryProvider ();
            if (!provider.supportsConnection (connection))
                return null;

            if (ConnectionState.Open != provider.GetState (connection, null))
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));

            IECSchema schema = Utility.GetMyCompSchema (connection);

            ECQuery query = null;

            if (Utility.IsDirectory (moniker))
                {
                query = QueryHelper.CreateQuery (schema, "Directory");
                // Drive roots keep their trailing separator. Other directories are made absolute
                // and stripped of it, for example "C:\\Temp\\" becomes "C:\\Temp", so the moniker
                // matches the stored instance ID.
                if (!Utility.IsDrive (moniker))
                    moniker = Path.GetFullPath(moniker).TrimEnd(Path.DirectorySeparatorChar);
                query.WhereClause.Add (new ECInstanceIdExpression (moniker));
                }
            else if (Utility.IsFile (moniker))
                {
                query = QueryHelper.CreateQuery (schema, "Document");
                // File monikers are normalized the same way, so a relative path resolves against
                // the process's current directory.
                query.WhereClause.Add (new ECInstanceIdExpression (Path.GetFullPath(moniker).TrimEnd(Path.DirectorySeparatorChar)));
                }
            else
                return null;

            NavNode node = null;

            using (QueryResults ecResults = MyCompPersistenceProvider.GetPrivateService().ExecuteQuery (connection, query, 100, LoadModifiers.None, null))
                {
                if (null != ecResults && 1 == ecResults.Count)
                    {
                    node = CreateNavNodeFromQueryResult (connection, ecResults[0], extendedParameters);
                    }
                }
            return node;
            }
        /// <summary>
        /// Gets the Moniker for a given Node if one exists, otherwise returns null.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="ecNavNode"></param>
        /// <param name="extendedParameters"></param>
        /// <returns>Moniker of the given NavNode, otherwise null.</returns>
        /// <exception cref="ArgumentNullException">connection or ecNavNode</exception>
        public override string GetMonikerByNode(RepositoryConnection connection, NavNode ecNavNode, Collections.IExtendedParameters extendedParameters)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            if (null == ecNavNode)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecNavNode"));

            // there are 2 things that that need to be checked to ensure we're using a MCP connection:
            // 1.) We check this provider to see if the connection is supported by this provider
            // 2.) There are ECInstances for MCP already in the connection. If we are the only NavigationProvider being used and the instance that we have in the connection didn't come from us, 
            // then we could be getting data that is from a different provider. We need to verify that we already have data for instances that we have provided in the past.
            // We do this by checking to see if the connection is open or closed. If we don't have any ECInstances, the connection state will be closed and we won't be providing anything back to a user.
            MyCompRepositoryProvider provider = new MyCompRepositoryProvider ();
            if (!provider.supportsConnection (connection))
                return null;

            if (ConnectionState.Open != provider.GetState (connection, null))
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));

            // The moniker is just the instance ID path, returned only while that path still exists
            // on disk. ecNavNode.Key is not null-checked here.
            if (Utility.IsDirectory (ecNavNode.Key.InstanceId) || Utility.IsFile(ecNavNode.Key.InstanceId))
                return ecNavNode.Key.InstanceId;
            else
                return null;
            }
        #region private methods
        /// <summary>
        /// Creates an image key address the types of the images we wish to create.
        /// </summary>
        private string CreateImageKey (string path, bool expanded)
            {
            // This yields the "<index>_<expanded>" ID that MyCompImageProvider.GetImage splits at
            // the last underscore, for example index 17 collapsed gives "17_False".
            return new ImageKey ("MyComputerImageIcon", path + '_' + expanded.ToString ()).ToString ();
            }
        /// <summary>
        /// Gets the navigation node of the directory that holds a path.
        /// </summary>
        /// <param name="moniker"></param>
        /// <returns>The parent node, or null if the path is a drive or has no parent.</returns>
        private NavNode GetParentNode (RepositoryConnection connection, string moniker, Collections.IExtendedParameters extendedParameters)
            {
            NavNode node = null;

            // A drive has no parent node, so navigation stops at the drive roots.
            if (Utility.IsDrive (moniker))
                {
                node = null;
                }
            else if (Utility.IsDirectory(moniker))
                {
                DirectoryInfo dirInfo = new DirectoryInfo (moniker);
                // The parent is looked up again through GetNodeByMoniker, so it goes through the
                // same normalization and single-result check as any other moniker.
                var parent = dirInfo.Parent.FullName;
                if (null != parent && !parent.Equals (string.Empty))
                    {
                    node = GetNodeByMoniker (connection, parent, extendedParameters);
                    }
                }
            else if( Utility.IsFile(moniker))
                {
                FileInfo fileInfo = new FileInfo (moniker);
                // For files, GetDirectoryName returns null for a root and "" for a bare file name.
                // Both cases leave the node null.
                var parent = Path.GetDirectoryName (moniker);
                if (null != parent && !parent.Equals (string.Empty))
                    {
                    node = GetNodeByMoniker (connection, parent, extendedParameters);
                    }
                }
            return node;
            }
        /// <summary>
        /// Gets the plugin identifier.
        /// </summary>
        public override ECPluginIdentifier GetECPluginIdentifier( ECSession session)
            {
            System.Globalization.CultureInfo culture;
            if (null == session)
                culture = System.Globalization.CultureInfo.CurrentUICulture;
            else
                culture = session.UICulture;

            return new ECPluginIdentifier ("Bentley.MyComputerECPlugin",
                Resources.LocalizedStrings.GetString("ProviderDisplayName", culture));
            }
        /// <summary>
        /// Takes a query result row, either containing a Directory or File and creates a NavNode from it.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="row"></param>
        /// <returns>NavNode representing a file or directory.</returns>
        internal NavNode CreateNavNodeFromQueryResult (RepositoryConnection connection, IECInstance row, Collections.IExtendedParameters extendedParameters)
            {
            if (null == row)
                return null;

            NavNode node = null;
            switch (row.ClassDefinition.Name)
                {
                case "Directory":
                    node = new NavNode (Bentley.EC.Persistence.Utility.CreateECObjectsKey (row));
                    node.Label = row["Name"].StringValue;
                    node.Description = row["Name"].StringValue;

                    string path = node.Key.InstanceId;
                    // With "NonContainerNodesExclude", files count as children, so HasChildren is
                    // based on any entry on disk. Without it, only the stored subfolder flag is
                    // used.
                    if (null != extendedParameters && extendedParameters.ContainsKey("NonContainerNodesExclude"))
                        {
                        //this checks to see if there are any files or directories
                        try
                            {
                            if (Directory.GetFileSystemEntries(path).Length > 0)
                                {
                                node.HasChildren = true;
                                }
                            else
                                {
                                node.HasChildren = false;
                                }
                            }
                        catch (System.IO.IOException excpt)
                            {
                            // An unreadable or inaccessible directory is shown as having no
                            // children instead of failing the whole listing.
                            HandlingPolicy.Apply (excpt);
                            node.HasChildren = false;
                            }
                        catch (UnauthorizedAccessException excpt)
                            {
                            HandlingPolicy.Apply (excpt);
                            node.HasChildren = false;
                            }
                        }
                    else
                        {
                        node.HasChildren = row["HasSubFolders"].IntValue == 1 ? true : false;
                        }


                    // The folder flag is true for directories, and the last argument picks the
                    // collapsed or expanded icon. The resulting index is encoded in the image key
                    // for the image provider.
                    node.CollapsedImageID = CreateImageKey (FileSystemImageUtilities.GetSystemImageListIndexForIcon (path, true, false).ToString (), false);
                    node.ExpandedImageID = CreateImageKey (FileSystemImageUtilities.GetSystemImageListIndexForIcon (path, true, true).ToString (), true);
                    node.IsFileBacked = false;
                    break;
                case "Document":
                    node = new NavNode (Bentley.EC.Persistence.Utility.CreateECObjectsKey (row));
                    node.Label = row["Name"].StringValue;
                    node.Description = row["Name"].StringValue;
                    node.HasChildren = false;

                    string moniker = node.Key.InstanceId;
                    // Documents pass false for the folder flag, so the icon follows the file's own
                    // system association.
                    node.CollapsedImageID = CreateImageKey (FileSystemImageUtilities.GetSystemImageListIndexForIcon (moniker, false, false).ToString (), false);
                    node.ExpandedImageID = CreateImageKey (FileSystemImageUtilities.GetSystemImageListIndexForIcon (moniker, false, true).ToString (), true);
                    node.IsFileBacked = true;
                    break;
                }

            // Rows of any other class leave node null, and null is still passed to OnNodeCreated,
            // which must accept it.
            return OnNodeCreated (connection, node, extendedParameters);
            }

        /// <summary>
        /// Allows a derrived class a chance to influence a new node.
        /// </summary>
        /// <param name="mcpConnection">the current connection</param>
        /// <param name="node">A node just created for addition to the repository screen.</param>
        /// <returns></returns>
        protected virtual NavNode OnNodeCreated (RepositoryConnection mcpConnection, NavNode node, Collections.IExtendedParameters extendedParameters)
            {
            // The default keeps the node unchanged, and a derived class may alter it or return
            // null to drop it, since every caller skips null nodes.
            return node;
            }
        }
        #endregion
    }

using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Data;
using ConnectionState = Bentley.ECSystem.Repository.ConnectionState;
using System.Text;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.Collections;
using Bentley.ECSystem.Session;
using Bentley.Logging;
using Bentley.ECSystem.Logging;
using Bentley.EC.Presentation.Navigation;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using NORLANIA.EC.Persistence;

namespace Bentley.FsrECPlugin
{
    /// <summary>
    /// Navigation Provider for the FileSystemResourse plugin
    /// </summary>
    [Bentley.ECSystem.Extensibility.ECExtension]
    public class FSNavigationProvider : Bentley.MyComputerECPlugin.MyCompNavigationProvider
    {
        private FSNavigationProvider()
            : base()
        {
        }
        //  <summary>Get the FSRPlugin NavigationProvider.</summary>
        //  <returns>instance of FSRPlugin NavigationProvider</returns>
        public static FSNavigationProvider GetInstance()
        {
            return s_instance;
        }


        // Provides the ECPluginIdentifier for this Navigation Provider.
        public override ECPluginIdentifier GetECPluginIdentifier(ECSession session)
        {
            // When there is no session, the display name falls back to the current UI culture.
            System.Globalization.CultureInfo ci = (session == null) ? System.Globalization.CultureInfo.CurrentUICulture : session.UICulture;
            return new ECPluginIdentifier("Bentley.FsrECPlugin",
                Resources.LocalizedStrings.GetString("ProviderDisplayName", ci));
        }

        //  <summary>Get the _parent_ ECNavNode for the passed in ECNavNode.</summary>
        //  <param name="connection">Repository connection</param>
        //  <param name="ecNavNode">EC navigation node</param>
        //  <returns>the parent ECNavNode of <paramref name="ecNavNode"/></returns>
        //  <remarks>defining the parent of root navnodes trivially returns null (no super-root)</remarks>
        public override NavNode GetParent(RepositoryConnection connection, NavNode ecNavNode, IExtendedParameters extendedParameters)
        {
            if (connection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }
            if (ecNavNode == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecNavNode"));
            }
            // A connection that this provider does not support gives null instead of an error. A
            // supported but closed connection throws.
            FSRepositoryProvider mcp = new FSRepositoryProvider();
            if (!mcp.SupportsConnection(connection))
            {
                return null;
            }
            if (ConnectionState.Open != mcp.GetState(connection, null))
            {
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));
            }
            string parentMoniker = GetMonikerByNode(connection, ecNavNode, extendedParameters);
            if (parentMoniker == null)
            {
                return null;
            }
            // TrimEnd strips a trailing backslash so that GetDirectoryName returns the real parent
            // and not the folder itself. For example, "C:\Repo\A\B\" becomes "C:\Repo\A".
            parentMoniker = Path.GetDirectoryName(parentMoniker.TrimEnd('\\'));
            // When the parent is the repository location, the node is a root node and has no
            // parent node. The comparison is an exact, case-sensitive string match.
            if (parentMoniker == connection.RepositoryIdentifier.Location)
            {
                return null;
            }
            return GetNodeByMoniker(connection, parentMoniker, extendedParameters);
        }

        // Gets the NavNodes that represent the root level of this Fsr Persistence component, which are the children
        // of the repository location or of the root paths given in the extended parameters
        public override Bentley.ECSystem.PageableContainer<NavNode> GetRootNodes(RepositoryConnection connection, IExtendedParameters extendedParameters)
        {
            if (connection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }
            FSRepositoryProvider mcp = new FSRepositoryProvider();
            if (!mcp.SupportsConnection(connection))
            {
                return null;
            }
            if (ConnectionState.Open != mcp.GetState(connection, null))
            {
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));
            }

            List<IPageableContainerDataSupplier<NavNode>> dataSupplierList = new List<IPageableContainerDataSupplier<NavNode>>();
            PageableContainer<NavNode> container;
            int numInstances = 0;
            if (null != extendedParameters && extendedParameters.ContainsKey("RootPath"))
            {
                foreach (string rootPath in (string[])extendedParameters["RootPath"])
                {
                    container = GetChildren(connection, rootPath, extendedParameters);
                    if (null != container)
                    {
                        numInstances += container.Count;
                        dataSupplierList.Add(container);
                    }
                }
            }
            else
            {
                container = GetChildren(connection, connection.RepositoryIdentifier.Location, extendedParameters);
                if (null != container)
                {
                    numInstances += container.Count;
                    dataSupplierList.Add(container);
                }
            }
            // When no container is produced, the result is null instead of an empty container.
            if (0 == dataSupplierList.Count)
            {
                return null;
            }
            else if (1 == dataSupplierList.Count)
            {
                // A single container is returned as it is, with no aggregate wrapper around it.
                return (PageableContainer<NavNode>)dataSupplierList[0];
            }
            else
            {
                // With several root paths, the containers are chained into one forward cursor. The
                // total count is their sum: roots holding 3 and 5 children give 8.
                AggregateForwardCursorDataSupplier<NavNode> aggregateDataSupplier = new AggregateForwardCursorDataSupplier<NavNode>(dataSupplierList);
                return new PageableContainer<NavNode>(connection, numInstances, -1, aggregateDataSupplier); 
            }
        }

        //  <summary>
        //  Get the list of child ECNavNodes of the specified navNode.
        //  </summary>
        //  <param name="connection">The repository connection.</param>
        //  <param name="ecNavNode">ECNaveNode of a particular EC entity in the EC persistent store.</param>
        //  <param name="pageSize"></param>
        //  <param name="extendedParameters"></param>
        //  <returns>A PageableContainer of the child NavNode navNodes </returns>
        public override Bentley.ECSystem.PageableContainer<NavNode> GetChildren(RepositoryConnection connection, NavNode ecNavNode, Int32 pageSize, IExtendedParameters extendedParameters)
        {
            if (connection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }
            if (ecNavNode == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecNavNode"));
            }
            FSRepositoryProvider mcp = new FSRepositoryProvider();
            if (!mcp.SupportsConnection(connection))
            {
                return null;
            }
            if (ConnectionState.Open != mcp.GetState(connection, null))
            {
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));
            }
            if (null == extendedParameters)
            {
                extendedParameters = ExtendedParameters.Create();
            }
            // The FSR connection is placed in the extended parameters so that OnNodeCreated,
            // called back by the base provider, can map each child to an FSR key. It is removed
            // after the call so that later calls sharing these parameters do not see it.
            NamedValueAccessor<FsrRepositoryConnectionAccesor, RepositoryConnection>.SetIn(extendedParameters, connection);
            RepositoryConnection mcpConnection = Utility.GetMyComputerConnection(connection.Session);
            // The base provider only understands its own connection and nodes, so the FSR node is
            // converted and the children are fetched through the base connection. The requested
            // page size is not passed on; -1 is always used.
            PageableContainer<NavNode> container = base.GetChildren(mcpConnection, ConvertToMcpNavNode(connection, ecNavNode), -1, extendedParameters);
            NamedValueAccessor<FsrRepositoryConnectionAccesor, RepositoryConnection>.RemoveFrom(extendedParameters);
            return container;
        }

        //  <summary>Get a navigation node based on an ECTypedKey</summary>
        //  <param name="connection"></param>
        //  <param name="key"></param>
        //  <param name="extendedParameters"></param>
        //  <returns></returns>
        public override NavNode GetNodeFromKey(RepositoryConnection connection, ECTypedKey key, IExtendedParameters extendedParameters)
        {
            if (connection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }
            if (key == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("key"));
            }
            FSRepositoryProvider mcp = new FSRepositoryProvider();
            if (!mcp.SupportsConnection(connection))
            {
                return null;
            }
            if (ConnectionState.Open != mcp.GetState(connection, null))
            {
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));
            }
            if (null == extendedParameters)
            {
                extendedParameters = ExtendedParameters.Create();
            }
            NamedValueAccessor<FsrRepositoryConnectionAccesor, RepositoryConnection>.SetIn(extendedParameters, connection);
            RepositoryConnection mcpConnection = Utility.GetMyComputerConnection(connection.Session);

            NavNode navNode = null;
            // For FSR object types the key is first turned into a path and then into a node. Other
            // keys are passed on to the base provider unchanged.
            if (FSPersistenceProvider.SupportsObjectType(connection, key))
            {
                string folderMoniker = GetMonikerFromFsrKey(connection, key);
                if (null != folderMoniker)
                {
                    navNode = GetNodeByMoniker(connection, folderMoniker, extendedParameters);
                }
            }
            else
            {
                navNode = base.GetNodeFromKey(mcpConnection, key, extendedParameters);
            }

            NamedValueAccessor<FsrRepositoryConnectionAccesor, RepositoryConnection>.RemoveFrom(extendedParameters);
            return navNode;
        }

        // Finds the navigation node that represents the entity identified by the specified moniker
        public override NavNode GetNodeByMoniker(RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters)
        {
            if (connection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }
            LoggerManager.LogSessionMessage(s_log, connection.Session, SEVERITY.LOG_TRACE, "FSNavigationProvider - GetNodeByMoniker");

            if (moniker == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("moniker"));
            }
            FSRepositoryProvider mcp = new FSRepositoryProvider();
            if (!mcp.SupportsConnection(connection))
            {
                return null;
            }
            if (ConnectionState.Open != mcp.GetState(connection, null))
            {
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));
            }
            NavNode navNode = null;
            // A permanent moniker is turned straight into a key without asking the base provider,
            // so the node it yields carries only that key.
            if (MonikerSupport.IsPermanentMoniker(moniker))
            {
                navNode = new NavNode(MonikerSupport.ConvertPermanentMonikerToKey(connection.RepositoryIdentifier, moniker));
            }
            else
            {
                if (null == extendedParameters)
                {
                    extendedParameters = ExtendedParameters.Create();
                }
                NamedValueAccessor<FsrRepositoryConnectionAccesor, RepositoryConnection>.SetIn(extendedParameters, connection);
                RepositoryConnection mcpConnection = Utility.GetMyComputerConnection(connection.Session);

                navNode = base.GetNodeByMoniker(mcpConnection, moniker, extendedParameters);
                NamedValueAccessor<FsrRepositoryConnectionAccesor, RepositoryConnection>.RemoveFrom(extendedParameters);
            }
            return navNode;
        }

        //  <summary>Gets a Moniker for this Navigation Node.</summary>
        //  <param name="connection"></param>
        //  <param name="navNode"></param>
        //  <returns></returns>
        public override string GetMonikerByNode(RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters)
        {
            if (connection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }
            if (navNode == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("navNode"));
            }
            LoggerManager.LogSessionMessage(s_log, connection.Session, SEVERITY.LOG_TRACE, "FSNavigationProvider - GetMonikerByNode");

            FSRepositoryProvider mcp = new FSRepositoryProvider();
            if (!mcp.SupportsConnection(connection))
            {
                return null;
            }
            if (ConnectionState.Open != mcp.GetState(connection, null))
            {
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));
            }

            if (FSPersistenceProvider.SupportsObjectType(connection, navNode.Key))
            {
                // The path stored in the node's extended data takes precedence. The key is
                // resolved through the instance cache only when no path is stored.
                if (null != navNode.ExtendedData && 
                    navNode.ExtendedData.ContainsKey("FSRInstancePath") &&
                    null != navNode.ExtendedData["FSRInstancePath"])
                {
                    return navNode.ExtendedData["FSRInstancePath"].ToString();
                }
                return GetMonikerFromFsrKey(connection, navNode.Key);
            }
            else
            {
                if (null == extendedParameters)
                {
                    extendedParameters = ExtendedParameters.Create();
                }
                NamedValueAccessor<FsrRepositoryConnectionAccesor, RepositoryConnection>.SetIn(extendedParameters, connection);
                RepositoryConnection mcpConnection = Utility.GetMyComputerConnection(connection.Session);

                string moniker = base.GetMonikerByNode(mcpConnection, ConvertToMcpNavNode(connection, navNode), extendedParameters);
                NamedValueAccessor<FsrRepositoryConnectionAccesor, RepositoryConnection>.RemoveFrom(extendedParameters);
                return moniker;
            }
        }

        //  <summary>Get the list of child ECNavNodes of the folder given by the moniker</summary>
        //  <param name="connection">The repository connection.</param>
        //  <param name="moniker">The moniker to get the navigation node for for retrieving children.</param>
        //  <param name="extendedParameters"></param>
        //  <returns>A PageableContainer of the FSR child navigation nodes </returns>
        private Bentley.ECSystem.PageableContainer<NavNode> GetChildren(RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters)
        {
            if (null == extendedParameters)
            {
                extendedParameters = ExtendedParameters.Create();
            }
            RepositoryConnection mcpConnection = Utility.GetMyComputerConnection(connection.Session);
            // The root path is resolved through the base connection before the FSR connection is
            // set, so OnNodeCreated leaves that lookup node unmapped.
            NavNode mcpNavNode = base.GetNodeByMoniker(mcpConnection, moniker, extendedParameters);

            NamedValueAccessor<FsrRepositoryConnectionAccesor, RepositoryConnection>.SetIn(extendedParameters, connection);
            PageableContainer<NavNode> container = base.GetChildren(mcpConnection, mcpNavNode, -1, extendedParameters);
            NamedValueAccessor<FsrRepositoryConnectionAccesor, RepositoryConnection>.RemoveFrom(extendedParameters);
            return container;
        }

        //  <summary>
        //  Converts an ecNavNode to a mcpNavNode.  If the key of the ecNavNode is not
        //  an FSR type, the ecNavNode is returned unchanged.  If the ecNavNode is null, a navNode
        //  representing the root directory connected to will be returned.
        //  </summary>
        //  <param name="connection"></param>
        //  <param name="ecNavNode"></param>
        //  <returns></returns>
        internal NavNode ConvertToMcpNavNode(RepositoryConnection connection, NavNode ecNavNode)
        {
            RepositoryConnection mcpConnection = Utility.GetMyComputerConnection(connection.Session);
            // A null node maps to the node for the repository root folder.
            if (null == ecNavNode)
            {
                return base.GetNodeByMoniker(mcpConnection, connection.RepositoryIdentifier.Location, null);
            }
            // Keys that are not FSR types are already base-provider nodes and are returned
            // unchanged.
            if (!FSPersistenceProvider.SupportsObjectType(connection, ecNavNode.Key))
            {
                return ecNavNode;
            }
            string moniker = GetMonikerFromFsrKey(connection, ecNavNode.Key);
            return base.GetNodeByMoniker(mcpConnection, moniker, null);
        }

        //  <summary>
        //  OnNodeCreated allows a navigationProvider to modify the NavNode created
        //  by its parent navigationProvider MCP.  This Function can be usefull for
        //  adding ImageIDs, filtering NavNodes and filling in Extended Data. 
        //  
        //  The NavigationProvider requires the FSR connection stored in the
        //  extendedParameters in order to find the EC Instance of the node and
        //  create an appropriate FSRNavNode.
        //  </summary>
        //  <param name="mcpConnection">An connection created by MCP</param>
        //  <param name="node">An un-changed mcpNavNode created by MCP</param>
        //  <param name="extendedParameters">Holds the FSR connection and display options</param>
        //  <returns>An FSR_NavNode created from the MCPNavNode.  NULL if the FSR navigation
        //           provider will not create a record based on the mcpNavNode.</returns>
        protected override NavNode OnNodeCreated(RepositoryConnection mcpConnection, 
                                                 NavNode node, 
                                                 IExtendedParameters extendedParameters)
        {
            // When the FSR connection is absent from the extended parameters, the call came
            // through the base provider directly, so the node is returned untouched. Every FSR
            // entry point must set the connection before calling the base and remove it
            // afterwards.
            RepositoryConnection connection = null;
            if (null == extendedParameters || 
                !NamedValueAccessor<FsrRepositoryConnectionAccesor, RepositoryConnection>.TryGetFrom(extendedParameters, out connection))
            {
                return node;
            }
            string moniker = node.Key.InstanceId;

            // Find the _actual_ key for that moniker and store it in the ecTypedKey.
            ECTypedKey actualKey = GetFsrKeyFromMoniker(connection, moniker, extendedParameters);
            // A moniker with no repository item is kept only when it lies under the repository
            // location; anything outside it is dropped from the tree. The comparison ignores case,
            // so a moniker differing only in letter case still counts as inside.
            if (null == actualKey && !moniker.StartsWith(connection.RepositoryIdentifier.Location, StringComparison.InvariantCultureIgnoreCase))
            {
                return null;
            }
            // The project filter applies only when the flag is present and true. Nodes without an
            // FSR key are always dropped while it is on.
            if (null != extendedParameters && extendedParameters.ContainsKey("DisplayOnlyProjects"))
            {
                bool displayOnlyProjects = (bool)extendedParameters["DisplayOnlyProjects"];
                if (displayOnlyProjects)
                {
                    if (null == actualKey || !IsOrContainsAProject(connection, actualKey, extendedParameters))
                    {
                        return null;
                    }
                }
            }
            // Nodes with no FSR key keep their base image IDs with "::" appended, which sets them
            // apart from nodes found by the FSR.
            if (null == actualKey)
            {
                // This NavNode is fake and wasn't found by the FSR.
                node.CollapsedImageID = node.CollapsedImageID + "::";
                node.ExpandedImageID = node.ExpandedImageID + "::";
                return node;
            }

            // The key is replaced only after the filtering above, so a node that is dropped never
            // carries an FSR key.
            node.Key = actualKey;
            string monikerId = CreateFsrImageMoniker(actualKey, moniker, false);
            if (null != monikerId)
            {
                node.CollapsedImageID = monikerId;
            }
            monikerId = CreateFsrImageMoniker(actualKey, moniker, true);
            if (null != monikerId)
            {
                node.ExpandedImageID = monikerId;
            }
            // The path stored here is read back first by GetMonikerByNode, which avoids a cache
            // lookup.
            node.ExtendedDataValueSetter["FSRInstancePath"] = moniker;
            IECInstance instance = Utility.GetInstanceFromCache(connection, actualKey);
            // Version details are attached only when the cached instance carries a
            // VersionDescriptor. Nodes without one carry no version entries at all.
            if(null != instance && NamedValueAccessor<VersionDescriptor, VersionDescriptor>.IsContainedIn(instance.ExtendedData))
            {
                VersionDescriptor versionDescriptor = NamedValueAccessor<VersionDescriptor, VersionDescriptor>.GetFrom(instance.ExtendedData);
                node.ExtendedDataValueSetter["FSRVersionNumber"] = versionDescriptor.VersionNumber;
                node.ExtendedDataValueSetter["FSRVersionString"] = versionDescriptor.VersionString;
            }
            return node;
        }

        //  <summary>
        //  returns a string that represents the path to the instance the navigation node
        //  represented by given the fsr key.
        //  </summary>
        //  <param name="connection"></param>
        //  <param name="key"></param>
        //  <returns></returns>
        internal string GetMonikerFromFsrKey(RepositoryConnection connection, ECTypedKey key)
        {
            if (null == connection || null == key)
            {
                return null;
            }
            IECInstance instance = Utility.GetInstanceFromCache(connection, key);
            if (null == instance)
            {
                return null;
            }
            FSRepositoryProvider mcp = new FSRepositoryProvider();
            string folderMoniker = null;
            // A file descriptor is checked before a folder descriptor. An instance with neither
            // gets a permanent moniker instead of a path.
            if (NamedValueAccessor<Bentley.EC.Persistence.FileBackedDescriptor, Bentley.EC.Persistence.FileBackedDescriptor>.IsContainedIn(instance.ExtendedData))
            {
                Bentley.EC.Persistence.FileBackedDescriptor fileDescriptor = NamedValueAccessor<Bentley.EC.Persistence.FileBackedDescriptor, Bentley.EC.Persistence.FileBackedDescriptor>.GetFrom(instance.ExtendedData);
                if (null != fileDescriptor)
                {
                    // The relative path is joined to the repository location. For example,
                    // "C:\Repo" and "A\b.dgn" give "C:\Repo\A\b.dgn".
                    folderMoniker = Path.Combine(connection.RepositoryIdentifier.Location, fileDescriptor.RelativePath);
                }
            }
            else if (NamedValueAccessor<Bentley.EC.Persistence.FolderBackedDescriptor, Bentley.EC.Persistence.FolderBackedDescriptor>.IsContainedIn(instance.ExtendedData))
            {
                Bentley.EC.Persistence.FolderBackedDescriptor folderDescriptor = NamedValueAccessor<Bentley.EC.Persistence.FolderBackedDescriptor, Bentley.EC.Persistence.FolderBackedDescriptor>.GetFrom(instance.ExtendedData);
                if (null != folderDescriptor)
                {
                    folderMoniker = Path.Combine(connection.RepositoryIdentifier.Location, folderDescriptor.RelativePath);
                }
            }
            else
            {
                folderMoniker = MonikerSupport.BuildPermanentMoniker(connection.RepositoryIdentifier, key);
            }
            return folderMoniker;
        }

        //  <summary>
        //  returns a ECTypedKey that represents the navigation node
        //  represented by given the passed in moniker.
        //  </summary>
        //  <param name="connection"></param>
        //  <param name="moniker"></param>
        //  <returns></returns>
        internal ECTypedKey GetFsrKeyFromMoniker(RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters)
        {
            // Managed files are looked up first, then existing folders, and last permanent
            // monikers.
            if(Bentley.EC.Persistence.FileSystemResource.FileResourceManager.IsManagedFile(moniker))
            {
                return Bentley.EC.Persistence.FileSystemResource.ManifestXmlDocument.GetFileMetaData(moniker).Key;          
            }
            if (Directory.Exists(moniker))
            {
                try
                {
                    Bentley.EC.Persistence.FileSystemResource.FolderMetaData folder = Bentley.EC.Persistence.FileSystemResource.ManifestXmlDocument.GetFolderMetaData(moniker);
                    if (null != folder)
                    {
                        return folder.Key;
                    }
                }
                catch { return null; }
            }
            if (MonikerSupport.IsPermanentMoniker(moniker))
            {
                return MonikerSupport.ConvertPermanentMonikerToKey(connection.RepositoryIdentifier, moniker);
            }
            return null;
        }

        //  <summary>Checks if the path or any children of the path contains a project.</summary>
        //  <param name="connection"></param>
        //  <param name="key">The key of the _actual_ node.</param>
        //  <returns>True if the connection contains a project.</returns>
        private bool IsOrContainsAProject(RepositoryConnection connection, ECTypedKey key, IExtendedParameters extendedParameters)
        {
            if (key.ClassName == "Project")
            {
                return true;
            }

            // Retrieve the ECSchema of the key.
            object schemaContext = Bentley.EC.Persistence.PersistenceServiceFactory.GetService().GetSchemaContext(connection);
            if (null == schemaContext)
            {
                // When no schema context, schema or Project class is available, the node is
                // treated as holding no project.
                return false;
            }
            IECSchema projectWSCommonSchema = Bentley.ECObjects.ECObjects.LocateSchema(key.SchemaName,
                Bentley.ECObjects.Schema.SchemaMatchType.LatestWriteCompatible, null, schemaContext);
            if (null == projectWSCommonSchema)
            {
                return false;
            }

            // Find the "Project" class in the ECSchema
            IECClass projectWSSpecificClass = projectWSCommonSchema.GetClass("Project");

            if (projectWSSpecificClass == null)
            {
                return false;
            }
            InstanceCache cache = InstanceCache.GetInstance(connection);
            SortedList<string, IECInstance> projects = cache.Get(projectWSSpecificClass);
            if (null != projects)
            {
                foreach (string projectInstanceId in projects.Keys)
                {
                    // A project counts as contained when its instance ID begins with this key's
                    // instance ID, ignoring case. This is a plain prefix test, so "C:\A" also
                    // matches "C:\AB\...".
                    if (projectInstanceId.StartsWith(key.InstanceId, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // Creates an ImageId for the specified key. The ImageId should identify the specific object (e.g., instance), not just the
        // object type.
        // If the type of key is not a type you want to customize the image for, return null. This method will be called by OnNodeCreated to set the ImageId
        // in created NavNodes, for all types you return an Id for. If you return null, the default image Id will be used
        private string CreateFsrImageMoniker(ECTypedKey key, string path, bool expanded)
        {
            // Only Project nodes get their own images. For every other class null is returned,
            // which keeps the default image.
            if (key.ClassName == "Project")
            {
                return expanded ? FSImageProvider.IMAGE_PROJECT_EXPANDED.ToString() : FSImageProvider.IMAGE_PROJECT_COLLAPSED.ToString();
            }
            return null;
        }

        static internal ILogger s_log = LoggerManager.CreateLogger("Bentley.FsrECPlugin.FSNavigationProvider");
        /// <summary>
        /// This is the only instance, since the constructor is private.
        /// </summary>
        static private FSNavigationProvider s_instance = new FSNavigationProvider();
    }
}

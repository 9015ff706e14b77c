/*
 * Supplies content for file-system repository connections by picking one of three paths from the
 * content group name. Groups named under the MyComputer plugin scheme are handed to the base
 * provider on a MyComputer connection. The FSR connection travels alongside in the extended
 * parameters, and the selected node is converted for that plugin. The Versions group is built here
 * from the version manager: each version becomes an FSContentElement, and the container names
 * FSElementToDatasetMapper to turn those elements into dataset rows. Any other group runs its EC
 * queries through the persistence service, one container per query. GetFileSystemType gives the
 * file-type text that is stored with each version element.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Linq;
using System.Reflection;

using Bentley.MyComputerECPlugin;

using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.View;
using Bentley.EC.Presentation.Navigation;
using System.Data;
using ConnectionState = Bentley.ECSystem.Repository.ConnectionState;
using Microsoft.Win32;

using Bentley.FsrECPlugin.Resources;

#endregion Using

namespace Bentley.FsrECPlugin
{
    /// <summary>
    /// A content provider to get FS Repository content
    /// </summary>
    [ECExtension]
    public class FSContentProvider : MyCompContentProvider
        {
        /// <summary>
        ///  Gets the plugin identifier.
        /// </summary>
        /// <param name="session">The session to get the identifier for.</param>
        /// <returns></returns>
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session)
                {
                // The display name is localized to the session's UI culture, or to the current UI
                // culture when there is no session.
                return new ECPluginIdentifier ("Bentley.FsrECPlugin", LocalizedStrings.GetString ("ProviderDisplayName", session?.UICulture ?? CultureInfo.CurrentUICulture));
                }

        /// <summary>
        /// Gets the contents.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="contentProviderPageableContainers">The content provider pageable containers to fill in.</param>
        /// <param name="contentGroup">The content group to get the contents for.</param>
        /// <param name="selectionControl">The selection, whose first item is the navigation node.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        public override int GetContents (RepositoryConnection connection, IList <ContentProviderPageableContainer> contentProviderPageableContainers, ContentGroup contentGroup,
            IAUISelectionControl selectionControl, int pageSize, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            // The first selected display item is taken as the navigation node; it is null when
            // nothing is selected or the item is not a NavNode.
            NavNode navNode = AUISelectionControlAdapter.GetFirstSelectedDisplayItem (selectionControl) as NavNode;
            if (connection == null)
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
            if (contentGroup == null)
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("contentGroup"));

            FSRepositoryProvider provider = new FSRepositoryProvider ();
            // A connection this repository provider does not handle yields zero records and no
            // exception.
            if (!provider.SupportsConnection (connection))
                return 0;

            int recordsAmount = 0;
            // A group without a name produces no content, and this check runs before the
            // open-state check.
            if (contentGroup.Name == null)
                return recordsAmount;

            // A connection that is supported but not open is reported as a closed-repository error
            // rather than as empty content.
            if (provider.GetState (connection, null) != ConnectionState.Open)
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));

            // The prefix test ignores case, so any casing of the MyComputer scheme takes this
            // branch.
            if (contentGroup.Name.StartsWith ("Bentley.MyComputerECPlugin://", StringComparison.InvariantCultureIgnoreCase))
                {
                if (extendedParameters == null)
                    extendedParameters = Bentley.Collections.ExtendedParameters.Create ();

                // The FSR connection is put into the extended parameters for the length of the
                // base call, because that call runs on the MyComputer connection. Parameters are
                // created first when the caller passed none.
                Bentley.Collections.NamedValueAccessor <FsrRepositoryConnectionAccesor, RepositoryConnection>.SetIn (extendedParameters, connection);
                RepositoryConnection mcConnection = Utility.GetMyComputerConnection (connection.Session);
                // The base provider gets the MyComputer connection and a new one-item selection
                // holding the node converted to its MyComputer form, so base navigation and
                // queries work on that plugin's keys.
                recordsAmount = base.GetContents (mcConnection, contentProviderPageableContainers, contentGroup, new AUISelectionControlAdapter (new AUIDisplayItem[] { FSNavigationProvider.GetInstance ().ConvertToMcpNavNode (connection, navNode) }), pageSize, extendedParameters);

                // Removing the entry afterwards stops the FSR connection from staying in
                // parameters the caller may reuse.
                Bentley.Collections.NamedValueAccessor <FsrRepositoryConnectionAccesor, RepositoryConnection>.RemoveFrom (extendedParameters);
                }
            else if (contentGroup.Name.Equals ("Bentley.FsrECPlugin://Versions"))
                {
                recordsAmount = GetVersionList (connection, contentProviderPageableContainers, contentGroup, navNode, pageSize);
                }
            else
                {
                if (navNode != null && !FSPersistenceProvider.SupportsObjectType (connection, navNode.Key))
                    return (0); // Element is not part of FSR, e. g. after switching connection using a packaged bookmark

                QueryResults queryResults = null;
                PersistenceService service = PersistenceServiceFactory.GetService ();

                if (contentGroup.Queries == null)
                    return recordsAmount;

                // Each query gets freshly created extended parameters; the ones passed in are not
                // forwarded to the persistence service.
                Bentley.Collections.IExtendedParameters extendedParameters1 = Bentley.Collections.ExtendedParameters.Create ();
                foreach (ECQuery query in contentGroup.Queries)
                    {
                    // Every query in the group is run with the same page size, and records are
                    // summed across queries. For example, queries returning 3 and 5 instances give
                    // 8.
                    queryResults = service.ExecuteQuery (connection, query, pageSize, LoadModifiers.None, extendedParameters1);

                    if (queryResults != null)
                        {
                        recordsAmount += queryResults.Count;

                        // No mapper assembly or type is given here, so the container holds the
                        // query's EC instances directly, adapted to objects for the forward
                        // cursor.
                        ContentProviderPageableContainer container1 = new ContentProviderPageableContainer (contentGroup,
                            connection, queryResults.Count, pageSize, new ForwardCursorDataSupplier <object> (EnumerableAdapter.Create <object, Bentley.ECObjects.Instance.IECInstance> (queryResults.ElementsInAllPages), queryResults),
                            null, null);
                        contentProviderPageableContainers.Add (container1);
                        }
                    }
                }
            return recordsAmount;
            }

        /// <summary>
        /// Gets the version list.
        /// </summary>
        /// <param name="connection">The connection</param>
        /// <param name="contentProviderPageableContainers">The content provider pageable containers.</param>
        /// <param name="contentGroup">The content group.</param>
        /// <param name="navNode">The navigation node.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns></returns>
        private int GetVersionList (RepositoryConnection connection, IList<ContentProviderPageableContainer> contentProviderPageableContainers, ContentGroup contentGroup,
            NavNode navNode, int pageSize)
            {
            int recordsAmount = 0;

            // Only nodes that carry an instance path have versions to list; any other node yields
            // zero records and no container.
            if (null == navNode.ExtendedData || !navNode.ExtendedData.ContainsKey ("FSRInstancePath"))
                return recordsAmount;

            FSNavigationProvider navigationProvider = FSNavigationProvider.GetInstance ();

            // Version keys are looked up by the instance id of the node's EC key, using the
            // version manager tied to this connection.
            List <ECTypedKey> versionIds = VersionManager.GetInstance (connection).GetVersions (((Bentley.ECObjects.Instance.ECKey) navNode.Key).InstanceId);
            List<object> nodes = new List <object> ();

            foreach (ECTypedKey id in versionIds)
                {
                NavNode node = navigationProvider.GetNodeFromKey (connection, id, null);
                // Each version node's own instance path, not the selected node's, decides the
                // file-type text.
                nodes.Add (new FSContentElement (node, GetFileSystemType (node.ExtendedData["FSRInstancePath"].ToString ())));
                }
            if (nodes.Count > 0)
                {
                recordsAmount += nodes.Count;
                // One container holds all versions. Naming FSElementToDatasetMapper by assembly
                // and full type name lets the mapper turn each FSContentElement into a dataset
                // row. The container is added only when there is at least one version.
                ContentProviderPageableContainer container1 = new ContentProviderPageableContainer (contentGroup,
                    connection, nodes.Count, pageSize,
                    new ForwardCursorDataSupplier <object> (nodes), typeof(FSElementToDatasetMapper).Assembly.GetName ().Name, typeof (FSElementToDatasetMapper).FullName);
                contentProviderPageableContainers.Add (container1);
                }
            return recordsAmount;
            }

        /// <summary>
        /// Get the file type description of a path from the registry.
        /// </summary>
        /// <param name="path">Document to get the file type for</param>
        internal string GetFileSystemType (string path)
            {
            // An existing directory is always labelled as a folder, before any extension is
            // examined.
            if (System.IO.Directory.Exists (path))
                return "File Folder";

            // GetExtension keeps the leading dot, which is why the fallbacks below drop the first
            // character.
            string fileSystemType = System.IO.Path.GetExtension (path);

            if ((fileSystemType == null) || (fileSystemType == ""))
                return "File";

            // The extension key's default value names a class key, a second level under the
            // classes root. When the extension key or its default value is missing, the text is
            // built from the extension: "report.pdf" gives "PDF File".
            RegistryKey typeKey = Registry.ClassesRoot.OpenSubKey (fileSystemType);
            if ((typeKey == null) || (typeKey.GetValue ("") == null))
                return fileSystemType.Substring (1).ToUpper () + " File";

            // The class key's default value is the readable description; when it is missing, the
            // same extension-based text is used.
            typeKey = Registry.ClassesRoot.OpenSubKey ((string) typeKey.GetValue (""));
            if ((typeKey == null) || (typeKey.GetValue ("") == null))
                return fileSystemType.Substring (1).ToUpper () + " File";

            return (string) typeKey.GetValue ("");
            }

        /// <summary>
        /// Construct the FSNavigationProvider
        /// </summary>
        /// <returns></returns>
        protected override MyCompNavigationProvider GetNavigationProvider ()
            {
            // The shared FSNavigationProvider instance is returned instead of a new provider, so
            // the base class works with the same navigation provider used elsewhere in this file.
            return (FSNavigationProvider.GetInstance ());
            }
        }
    }

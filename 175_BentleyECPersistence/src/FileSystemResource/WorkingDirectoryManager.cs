using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.Threading;
using Bentley.ECSystem.Repository;
using Bentley.Collections;
using Bentley.Exceptions;

using Bentley.Logging;
using Bentley.Diagnostics;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem;

namespace Bentley.EC.Persistence.FileSystemResource
    {
        /// <summary>
        /// Manages Working Directories and Working Directory Configuration
        /// for ECFiles and
        /// any extensions of ECFileServiceProvider 
        /// </summary>
        public static class WorkingDirectoryManager
        {
            #region Constants

            private const string ALL_USERS = "System_All_Users";
            private const string USECOMMON_WORKINGDIR_CONFIG = "USECOMMON_WORKINGDIR_CONFIG";

            // XML nodes and attributes used by the WorkingDir.config file.
            private const string PROVIDER = "Provider";
            private const string CONTEXT = "Context";
            private const string USER = "User";
            private const string ID = "ID";
            private const string WORKDIR = "WorkDir";
            #endregion

            #region Member Variables
            //if this flag is false, we will use a thread specific config file value
            [ThreadStatic]
            private static WorkingDirectoryXmlDocument s_workDirDocument;
            private static bool s_useCommonWorkingDirectoryDocument = false;
            private static bool? s_useWorkingDirectoryPerConnection = null;

            #endregion

            #region WorkingDir.Config Operations

            // Locates the userNode in the RootDirectory node of workDirDoc for userID.
            //          USER UserID="System_All_Users"
            //		        <Path>C:\TEMP</Path>
            private static XmlNode LookupUserRootNode(XmlDocument workDirDoc, string userID)
            {

                XmlNode documentElement = workDirDoc.DocumentElement;


                // "//RootDirectory" searches the whole document, and only the first RootDirectory
                // element found is used. If there is none, no user has a shared root.
                XmlNode sharedRoot = documentElement.SelectSingleNode("//RootDirectory");
                if (sharedRoot != null)
                    return GetUserNode(sharedRoot, userID);
                return null;
            }




            // Locates the userNode in the workDirDoc w/for userID.
            //          USER UserID="System_All_Users"
            //		        <Path>C:\TEMP</Path>
            // returned by this method will be "C:\TEMP".
            private static string LookupUserSharedRootValue(XmlDocument workDirDoc, string userID)
            {
                if (workDirDoc == null)
                    throw ThrowingPolicy.Apply(new ArgumentNullException("workDirDoc"));
                // User IDs come straight from the caller. An empty ID is rejected rather than
                // looked up.
                if (string.IsNullOrEmpty(userID))
                    throw ThrowingPolicy.Apply(new ArgumentNullException("userID"));

                XmlNode userNode = LookupUserRootNode(workDirDoc, userID);
                if (userNode != null)
                    return userNode.InnerText;
                return null;
            }

            private static string ResolveSharedRoot(XmlDocument workDirDoc, string user)
            {
                string sharedRoot = null;
                if (!string.IsNullOrEmpty(user))
                {
                    sharedRoot = LookupUserSharedRootValue(workDirDoc, user);
                }

                // A user-specific root is preferred. When it is absent, or the user is null or
                // empty, the System_All_Users root is used, and null comes back only when neither
                // exists.
                if (sharedRoot == null)
                {
                    sharedRoot = LookupUserSharedRootValue(workDirDoc, ALL_USERS);
                }

                return sharedRoot;
            }

            /// <summary>
            /// Gets the path to the Root Directory used to house all working directories.
            /// </summary>
            /// <param name="path">The absolute root path. Null if root is not defined.</param>
            /// <returns>True if the overall shared root value exists. Otherwise False.</returns>
            public static bool TryGetSystemSharedRoot(out string path)
            {
                path = LookupUserSharedRootValue(WorkingDirectoryDocument.GetDocument(), ALL_USERS);
                return (path !=null);
            }

            /// <summary>
            /// Gets the path to the Root Directory for a user, used to house all working directories 
            /// for that user.
            /// </summary>
            /// <param name="path">The absolute root path. Null if root is not defined.</param>
            /// <param name="user"> The user to query for.</param>
            /// <returns>True if the user shared root value exists. Otherwise False.</returns>
            /// <exception cref="ArgumentNullException">if user is null</exception>
            public static bool TryGetUserSharedRoot(string user, out string path)
            {
                if (string.IsNullOrEmpty(user))
                    throw ThrowingPolicy.Apply(new ArgumentNullException("user"));

                path = LookupUserSharedRootValue(WorkingDirectoryDocument.GetDocument(), user);
                return (path != null);
            }

            /// <summary>
            /// Gets the path to the Root Directory used to house all working directories.
            /// </summary>
            /// <returns>The absolute root path.</returns>
            /// <exception cref="SharedRootNotDefinedException">if the root directory data does not exist</exception>
            public static string GetSystemSharedRoot()
            {
                string rootDir = LookupUserSharedRootValue(WorkingDirectoryDocument.GetDocument(), ALL_USERS);
                if (rootDir ==null)
                    throw ThrowingPolicy.Apply(new SharedRootNotDefinedException());

                return rootDir;
            }

            /// <summary>
            /// Gets the path to the Root Directory for a user, used to house all working directories 
            /// for that user.
            /// </summary>
            /// <param name="user"> The user to query for.</param>
            /// <returns>The absolute root path.</returns>
            /// <exception cref="ArgumentNullException">if user is null</exception>
            /// <exception cref="SharedRootNotDefinedException">if the root directory data does not exist</exception>
            public static string GetUserSharedRoot(string user)
            {
                if (string.IsNullOrEmpty(user))
                    throw ThrowingPolicy.Apply(new ArgumentNullException("user"));

                string rootDir = LookupUserSharedRootValue(WorkingDirectoryDocument.GetDocument(), user);
                if (rootDir == null)
                    throw new SharedRootNotDefinedException();

                return rootDir;
            }

            /// <summary>
            /// Determines whether a user RootDirectory value exists in the WorkingDir configuration.
            /// </summary>
            /// <param name="user">The user.</param>
            /// <returns><c>true</c> if the user setting exists; <c>false</c> otherwise.</returns>
            /// <exception cref="ArgumentNullException">if user is null</exception>
            public static bool UserSharedRootExists(string user)
            {
                if (string.IsNullOrEmpty(user))
                    throw ThrowingPolicy.Apply(new ArgumentNullException("user"));

                string rootDir = LookupUserSharedRootValue(WorkingDirectoryDocument.GetDocument(), user);
                return (rootDir != null);
            }

            /// <summary>
            /// Returns true if there is a system RootDirectory setup.
            /// </summary>
            /// <returns><c>true</c> if the system setting exists; <c>false</c> otherwise.</returns>
            public static bool SystemSharedRootExists()
            {
                string rootDir = LookupUserSharedRootValue(WorkingDirectoryDocument.GetDocument(), ALL_USERS);
                return (rootDir != null);
            }

            /// <summary>
            /// Set the Root Directory used to house all working directories
            /// for the computer.
            /// </summary>
            /// <param name="path">the new Root Directory. This can not be null or an empty string</param>
            public static void SetSystemSharedRoot(string path)
            {
                SetUserSharedRoot(ALL_USERS, path);
            }

            /// <summary>
            /// Set the Root Directory used to house all working directories
            /// for a particular user.
            /// </summary>
            /// <param name="user"> The user to set the root for.</param>
            /// <param name="path">the new Root Directory. This can not be null or an empty string</param>
            /// <exception cref="ArgumentNullException">user or path is null</exception>
            /// <exception cref="ProgrammerException">path is not an absolute path</exception>
            /// <exception cref="DirectoryNotFoundException">path does not exist.</exception>
            public static void SetUserSharedRoot(string user, string path)
            {
                if (user == null)
                    throw ThrowingPolicy.Apply(new ArgumentNullException("user"));
                if (path == null)
                    throw ThrowingPolicy.Apply(new ArgumentNullException("path"));
                if (!Path.IsPathRooted(path))
                    throw ThrowingPolicy.Apply(new ProgrammerException(path + " is not an absolute path"));
                if (!Directory.Exists(path))
                    throw ThrowingPolicy.Apply(new DirectoryNotFoundException(path));

                // The document is locked for the whole edit. Success saves it, and any failure
                // reverts the in-memory changes before the exception propagates.
                try
                {
                    WorkingDirectoryDocument.Lock();

                    XmlDocument workDirDoc = WorkingDirectoryDocument.GetDocument();
                    // LookupUserRootNode searches only under RootDirectory, so the user entry
                    // updated here is the shared-root one, not a per-provider User node.
                    XmlNode userNode = LookupUserRootNode(workDirDoc, user);

                    if (userNode != null)
                        userNode.InnerText = path;
                    else
                    {
                        XmlElement newUserNode = workDirDoc.CreateElement(USER);
                        newUserNode.SetAttribute(ID, user);
                        newUserNode.InnerText = path;

                        // This assumes the document already has a RootDirectory element to append
                        // the new User node to.
                        XmlNode sharedRoot = workDirDoc.DocumentElement.SelectSingleNode("//RootDirectory");
                        sharedRoot.AppendChild(newUserNode);
                    }

                    WorkingDirectoryDocument.UnlockAndSave();
                }
                catch (Exception)
                {
                    WorkingDirectoryDocument.UnlockAndRevert();

                    // Rethrow the exception
                    throw;
                }
            }




            /// <summary>
            /// This creates a fresh, uniquely named folder under the resolved shared root and
            /// records it for the connection. It returns false without creating anything when no
            /// shared root is defined.
            /// </summary>
            public static bool TryCreateInSharedRoot(RepositoryConnection connection, out string path)
            {
                if (connection == null)
                    throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

                path = null;
                string user = connection.UserLabel;
                QueryPerfCounter workingDirPerf = null;
                if (Logger.Instance.isSeverityEnabled(SEVERITY.LOG_TRACE))
                {
                    workingDirPerf = new QueryPerfCounter();
                    workingDirPerf.Start();
                }

                XmlDocument workDirDoc = WorkingDirectoryDocument.GetDocument();
                string sharedRoot = ResolveSharedRoot(workDirDoc, user);

                //cannot create working dir in shared root
                if (string.IsNullOrEmpty(sharedRoot))
                    return false;

                //lets create the working dir
                string dir;
                // A name override on the connection is cleaned of invalid characters but not
                // shortened. The repository display label is both cleaned and cut to 15
                // characters.
                if (NamedValueAccessor<WorkingDirectoryNameOverrideAccessor, string>.IsContainedIn(connection))
                    dir = GetValidDirectoryName(NamedValueAccessor<WorkingDirectoryNameOverrideAccessor, string>.GetFrom(connection), false);
                else
                    dir = GetValidDirectoryName(connection.RepositoryIdentifier.DisplayLabel, true);

                // The folder is created before Set because the non-transient Set requires an
                // existing, rooted path.
                String workingDirectory = Path.Combine(sharedRoot, GetUniqueSubDirectory(sharedRoot, dir));
                if (!Directory.Exists(workingDirectory))
                    Directory.CreateDirectory(workingDirectory);

                //and now set it to the connection
                Set(connection, workingDirectory);

                if (workingDirPerf != null)
                {
                    workingDirPerf.Stop();
                    Logger.Instance.trace("PERF: GetWorkingDirectory execution time = " + workingDirPerf.Duration());
                }

                path = workingDirectory;
                return true;
            }

            public static string CreateInSharedRoot(RepositoryConnection connection)
            {
                string workingDir;
                if (!TryCreateInSharedRoot(connection,out workingDir))
                    throw new SharedRootNotDefinedException();

                return workingDir;
            }

            /// <summary>
            /// Path separators and other characters invalid on Windows are stripped first. For
            /// example, "a/b:c" becomes "abc". Optional truncation to 15 characters follows.
            /// </summary>
            internal static string GetValidDirectoryName(string displayLabel, bool bEnforceMaxNameLength)
            {
                //first eliminate any path separator and invalid characters from the dir name
                string validDirectoryName = displayLabel;
                string invalidChars = "\\/:*?\"<>|";
                for (int i = 0; i < invalidChars.Length; i++)
                    validDirectoryName = validDirectoryName.Replace("" + invalidChars[i], "");

                //limit the directory name length to 15 chars
                if (validDirectoryName.Length > 15)
                    if (bEnforceMaxNameLength == true)
                        validDirectoryName = validDirectoryName.Substring(0, 15);

                // An empty result after stripping falls back to a fixed name. Trailing dots and
                // spaces are trimmed afterwards, so a label made only of dots or spaces ends up
                // empty.
                if (validDirectoryName.Length == 0)
                    validDirectoryName = "ECFDirectory";

                //if name ends up with dots or spaces, Windows will complain
                //remove spaces and dots from the end
                validDirectoryName = validDirectoryName.TrimEnd('.', ' ');

                return validDirectoryName;
            }

            internal static string GetValidDirectoryName(string displayLabel)
            {
                return GetValidDirectoryName(displayLabel, true);
            }

            internal static string LookupWorkingDirectory(RepositoryConnection connection)
            {
                if (connection == null)
                    throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

                //first check the connection
                WorkingDirectory workDirected;
                // A path cached in the connection's extended data takes precedence over the config
                // file. After the first file lookup, later calls never re-read WorkDir for this
                // connection.
                if (NamedValueAccessor<WorkingDirectory, WorkingDirectory>.TryGetFrom(connection.ExtendedData, out workDirected)
                    && workDirected != null)
                {
                    return workDirected.Path;
                }

                //the connection does not have the working dir, let's read the config file
                string ecPluginID = connection.RepositoryIdentifier.ECPluginID;
                string ecLocation = connection.RepositoryIdentifier.Location;
                string user = connection.UserLabel;

                XmlDocument workDirDoc = WorkingDirectoryDocument.GetDocument();
                string sharedRoot = ResolveSharedRoot(workDirDoc, user);

                XmlNode providerNode = GetProviderNode(workDirDoc.DocumentElement, ecPluginID);

                if (providerNode == null)
                    return null;

                XmlNode contextNode = GetContextNode(providerNode, ecLocation);

                if (contextNode == null)
                    return null;

                XmlNode userNode = GetUserNode(contextNode, user);

                if (userNode == null)
                    return null;

                XmlNode workingDirectoryNode = userNode.SelectSingleNode(WORKDIR);

                if (workingDirectoryNode == null)
                    return null;

                string value = workingDirectoryNode.InnerText;
                string workingDirectory = null;

                //the value in the config file may be path rooted or not path rooted; if path is rooted, ignore the shared root
                if (Path.IsPathRooted(value))
                    workingDirectory = value;
                else if (string.IsNullOrEmpty(sharedRoot))
                    workingDirectory = value;
                else
                    workingDirectory = Path.Combine(sharedRoot, value);

                //cache it in the connection
                NamedValueAccessor<WorkingDirectory, WorkingDirectory>.SetIn(
                    connection.ExtendedDataValueSetter,
                    new WorkingDirectory(workingDirectory));

                return workingDirectory;
            }

            /// <summary>
            /// Gets the working directory for a <see cref="RepositoryConnection"/>.
            /// Returns true if a working directory has been set for the connection;
            /// otherwise, false.
            /// </summary>
            /// <param name="connection"></param>
            /// <param name="path">The connection's working directory.
            /// Return null if working directory is not defined.</param>
            /// <returns></returns>
            public static bool TryGet(Bentley.ECSystem.Repository.RepositoryConnection connection, out string path)
            {
                path = LookupWorkingDirectory(connection);
                return (path != null);
            }

            /// <summary>
            /// Gets the working directory for a <see cref="RepositoryConnection"/>.
            /// Returns the working directory for the connection. Throw an exception 
            /// if working directory is null.
            /// </summary>
            /// <param name="connection"></param>
            /// <returns></returns>
            /// <exception cref="ArgumentNullException">if connection is null</exception>
            /// <exception cref="WorkingDirectoryNotDefinedException">if no working directory is defined for the connection</exception>
        public static string Get(Bentley.ECSystem.Repository.RepositoryConnection connection)
        {
                string dir = LookupWorkingDirectory(connection);

                if (dir == null)
                    throw ThrowingPolicy.Apply(new WorkingDirectoryNotDefinedException(connection));

                return dir;
            }

            /// <summary>
            /// Returns true if a working directory has been defined for the connection.
            /// </summary>
            /// <param name="connection"></param>
            /// <returns></returns>
            /// <exception cref="ArgumentNullException">if connection is null</exception>
        public static bool Exists(Bentley.ECSystem.Repository.RepositoryConnection connection)
        {
                string path = LookupWorkingDirectory(connection);
                return (path != null);
            }

        public static void SetAsNotRooted(RepositoryConnection connection)
        {
            // Storing an empty WorkDir makes later lookups treat it as relative, so it resolves to
            // the shared root itself when one is defined.
            SetWithoutEnforcingPath(connection, String.Empty);
        }

        /// <summary>
        /// Sets the working directory for specified <see cref="RepositoryConnection"/> to the specified value.
        /// If the same <see cref="RepositoryConnection"/> is passed in with a different working directory,
        /// then the passed in working directory will replace the original working directory.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="path">the path to the working directory for the connection</param>
        /// <exception cref="ArgumentNullException">if connection is null of path is null</exception>
        /// <exception cref="ProgrammerException"><paramref name="path"/> is not an absolute path.</exception>
        /// <exception cref="DirectoryNotFoundException">the specified path directory does not exist</exception>
        public static void Set(RepositoryConnection connection, string path)
            {
            // In per-connection mode the path is stored only on the connection and the config file
            // is not touched. None of the null, rooted or exists checks apply to path in that
            // mode.
            if (UseTransientWorkingDirectoryPerConnection)
                {
                if (connection == null)
                    throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

                NamedValueAccessor<WorkingDirectory, WorkingDirectory>.SetIn(
                    connection.ExtendedDataValueSetter,
                    new WorkingDirectory(path));
                return;
                }

                // These checks apply only to the persisted path. SetWithoutEnforcingPath accepts
                // any string, which is how SetAsNotRooted stores an empty value.
                if (path == null)
                    throw ThrowingPolicy.Apply(new ArgumentNullException("path"));
                if (!Path.IsPathRooted(path))
                    throw ThrowingPolicy.Apply(new ProgrammerException(path + " is not an absolute path"));
                if (!Directory.Exists(path))
                    throw ThrowingPolicy.Apply(new DirectoryNotFoundException(path));


                SetWithoutEnforcingPath(connection, path);
            }

            /// <summary>
            /// Sets the working directory without the enforcement of an existing path.
            /// </summary>
            /// <param name="connection"></param>
            /// <param name="path"></param>
            internal static void SetWithoutEnforcingPath(RepositoryConnection connection, string path)
            {
                if (connection == null)
                    throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

                string providerID = connection.RepositoryIdentifier.ECPluginID;
                string contextID = connection.RepositoryIdentifier.Location;
                string userID = connection.UserLabel;

                try
                {
                    WorkingDirectoryDocument.Lock();

                    XmlDocument workDirDoc = WorkingDirectoryDocument.GetDocument();
                    XmlNode root = workDirDoc.DocumentElement;
                    XmlNode providerNode;
                    XmlNode contextNode;
                    XmlNode userNode;
                    XmlNode workingDirectoryNode;

                    // Each missing level of Provider, Context, User and WorkDir is created beneath
                    // the deepest existing one, so no duplicate Provider, Context or User entry is
                    // added for an ID that already matches.
                    if ((providerNode = GetProviderNode(root, providerID)) == null)
                    {
                        // Create everything
                        CreateAndAddNode(workDirDoc, root, out providerNode, PROVIDER, providerID);
                        CreateAndAddNode(workDirDoc, providerNode, out contextNode, CONTEXT, contextID);
                        CreateAndAddNode(workDirDoc, contextNode, out userNode, USER, userID);
                        CreateAndAddWorkDirNode(workDirDoc, userNode, out workingDirectoryNode, path);
                    }
                    else if ((contextNode = GetContextNode(providerNode, contextID)) == null)
                    {
                        // Create Context, User, and WorkingDir
                        CreateAndAddNode(workDirDoc, providerNode, out contextNode, CONTEXT, contextID);
                        CreateAndAddNode(workDirDoc, contextNode, out userNode, USER, userID);
                        CreateAndAddWorkDirNode(workDirDoc, userNode, out workingDirectoryNode, path);
                    }
                    else if ((userNode = GetUserNode(contextNode, userID)) == null)
                    {
                        // Create User and WorkingDir
                        CreateAndAddNode(workDirDoc, contextNode, out userNode, USER, userID);
                        CreateAndAddWorkDirNode(workDirDoc, userNode, out workingDirectoryNode, path);
                    }
                    else if ((workingDirectoryNode = userNode.SelectSingleNode(WORKDIR)) == null)
                    {
                        // Create just WorkingDir
                        CreateAndAddWorkDirNode(workDirDoc, userNode, out workingDirectoryNode, path);
                    }
                    else
                    {
                        // Replace WorkingDirNode value with path
                        workingDirectoryNode.InnerText = path;
                    }

                    WorkingDirectoryDocument.UnlockAndSave();
                }
                catch (Exception e)
                {
                    Logger.Instance.error("Caught an exception when trying to set the working directory to the path '{0}' for the connection '{1}'",
                        path, connection.DisplayLabel);
                    Logger.Instance.error(e.ToString());

                    // Revert whatever changes have been made to the document in memory
                    WorkingDirectoryDocument.UnlockAndRevert();

                    // Apply handling policy for the caught exception
                    HandlingPolicy.Apply(e);

                    throw ThrowingPolicy.Apply(new ProgrammerException(
                        string.Format(CultureInfo.CurrentCulture, "Failed to add the path '{0}' to the WorkingDir.config for the connection '{1}'",
                        path, connection.DisplayLabel),
                        e));
                }
            }

            // Creates a XmlNode with an ID attribute and prepends it as a child to the parentNode.
#pragma warning disable SA1300
            private static void CreateAndAddNode(
                XmlDocument configDoc,
                XmlNode parentNode,
                out XmlNode childNode,
                string nodeName,
                string nodeID)
            {
                XmlElement el = configDoc.CreateElement(nodeName);

                //Adds ID and value to IDTag
                el.SetAttributeNode(ID, "");
                el.SetAttribute(ID, nodeID);

                childNode = el;
                parentNode.PrependChild(childNode);
            }

            private static void CreateAndAddWorkDirNode(XmlDocument configDoc, XmlNode userNode, out XmlNode workDirNode, string path)
            {
                XmlElement el = configDoc.CreateElement(WORKDIR);
                workDirNode = el;
                workDirNode.InnerText = path;
                userNode.PrependChild(workDirNode);
            }

            private static XmlNode GetProviderNode(XmlNode parentNode, string providerID)
            {
                return GetNode(parentNode, PROVIDER, providerID);
            }

            private static XmlNode GetContextNode(XmlNode parentNode, string contextID)
            {
                return GetNode(parentNode, CONTEXT, contextID);
            }

            private static XmlNode GetUserNode(XmlNode parentNode, string userID)
            {
                return GetNode(parentNode, USER, userID);
            }

            private static XmlNode GetNode(XmlNode parentNode, string nodeName, string nodeID)
            {
                // Element names and ID attributes are compared ignoring case, and the first match
                // wins. Children that are not elements, such as comments or text, are skipped.
                foreach (XmlNode node in parentNode.ChildNodes)
                {
                    XmlElement element = node as XmlElement;
                    if (element == null)
                        continue;
                    string id = element.GetAttribute(ID);
                    if (string.Equals(nodeName, node.Name, StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(id, nodeID, StringComparison.OrdinalIgnoreCase))
                    {
                        return node;
                    }
                }
                return null;
            }
            #endregion

            #region Working Dir config operations

            /// <summary>
            /// Sets the location where the Working directory config file will be written to.
            /// </summary>
            /// <param name="configLocation">The config location.</param>
            public static void SetConfigurationLocation(String configLocation)
            {
                if (configLocation == null)
                    throw ThrowingPolicy.Apply(new ArgumentNullException("configLocation"));

                if (!Directory.Exists(configLocation))
                    Directory.CreateDirectory(configLocation);

                if (configLocation.LastIndexOf("\\", StringComparison.Ordinal) != configLocation.Length - 1)
                    configLocation += "\\";

                String pathToWorkingConfigXml = Path.Combine(configLocation, "WorkingDir.config");
                // This only replaces the document for the calling thread, because
                // s_workDirDocument is ThreadStatic. Other threads keep whatever document they
                // already built.
                s_workDirDocument = new WorkingDirectoryXmlDocument(pathToWorkingConfigXml);
            }

            /// <summary>
            /// Describes a working directory
            /// </summary>
            public class WorkingDirectoryDescriptor
            {
                private string m_pluginID;
                private string m_location;
                private string m_user;
                private string m_path;

                internal WorkingDirectoryDescriptor(string pluginID, string location, string user, string path)
                {
                    m_pluginID = pluginID;
                    m_location = location;
                    m_user = user;
                    m_path = path;
                }

                /// <summary>
                /// Gets the PluginID value
                /// </summary>
                public string PluginID
                {
                    get { return m_pluginID; }
                }

                /// <summary>
                /// Gets the repository location
                /// </summary>
                public string RepositoryLocation
                {
                    get { return m_location; }
                }

                /// <summary>
                /// Gets the user id associated with the working directory
                /// </summary>
                public string User
                {
                    get { return m_user; }
                }

                /// <summary>
                /// Gets the path of the working directory
                /// </summary>
                public string Path
                {
                    get { return m_path; }
                }
            }

            /// <summary>
            /// Returns information about each working directory
            /// </summary>
            public static IEnumerable<WorkingDirectoryDescriptor> AllWorkingDirectories
            {
                get
                {
                    List<WorkingDirectoryDescriptor> allWorkingDirectories = new List<WorkingDirectoryDescriptor>();
                    XmlDocument workDirDoc = WorkingDirectoryDocument.GetDocument();

                    // Only Provider elements directly under the document element are walked. The
                    // RootDirectory section is a separate node and is not listed here.
                    XmlNodeList providerNodes = workDirDoc.DocumentElement.SelectNodes(PROVIDER);
                    if (providerNodes == null)
                        return allWorkingDirectories;

                    foreach (XmlNode providerNode in providerNodes)
                    {
                        if (providerNode.Attributes[ID].Value == null)
                            continue;
                        XmlNodeList contextNodes = providerNode.ChildNodes;
                        if (contextNodes == null)
                            continue;

                        foreach (XmlNode contextNode in contextNodes)
                        {
                            if (contextNode.Attributes[ID].Value == null)
                                continue;
                            XmlNodeList userNodes = contextNode.ChildNodes;
                            if (userNodes == null)
                                continue;

                            foreach (XmlNode userNode in userNodes)
                            {
                                if (userNode.Attributes[ID].Value == null)
                                    continue;

                                XmlNode workDirNode = userNode.SelectSingleNode(WORKDIR);
                                if (workDirNode == null)
                                    continue;

                                //resolve the working dir path against the shared root
                                string user = userNode.Attributes[ID].Value;
                                string path = workDirNode.InnerText;
                                // Relative WorkDir values are resolved against the user's shared
                                // root, falling back to System_All_Users, in the same way
                                // LookupWorkingDirectory resolves them.
                                if (!Path.IsPathRooted(path))
                                {
                                    string sharedRoot = ResolveSharedRoot(workDirDoc, user);
                                    if (!string.IsNullOrEmpty(sharedRoot))
                                        path = Path.Combine(sharedRoot, path);
                                }

                                allWorkingDirectories.Add(
                                    new WorkingDirectoryDescriptor(providerNode.Attributes[ID].Value,
                                        contextNode.Attributes[ID].Value,
                                        user,
                                        path));
                            }
                        }
                    }

                    return allWorkingDirectories;
                }
            }

            /// <summary>
            /// Try gets the working directory descriptor from the path.
            /// </summary>
            /// <param name="fullPath">The full path.</param>
            /// <param name="workingDirectoryDescriptor">The working directory descriptor.</param>
            /// <returns></returns>
            /// <exception cref="ArgumentNullException">Thrown if path is null.</exception>
            public static bool TryGetDescriptorFromPath(string fullPath, out WorkingDirectoryDescriptor workingDirectoryDescriptor)
            {
                if (fullPath == null)
                    throw ThrowingPolicy.Apply(new ArgumentNullException("fullPath"));

                workingDirectoryDescriptor = null;

                int maxMatchingLength = 0;
                foreach (WorkingDirectoryDescriptor wd in AllWorkingDirectories)
                {
                    // The longest registered path that prefixes fullPath wins, so a nested working
                    // directory beats its parent. For example, C:\W\A\B matches C:\W\A rather than
                    // C:\W. The match is on raw string prefix, so entries with an empty path are
                    // skipped.
                    if (!String.IsNullOrEmpty(wd.Path)
                        && fullPath.ToUpperInvariant().StartsWith(wd.Path.ToUpperInvariant(), StringComparison.OrdinalIgnoreCase)
                        && wd.Path.Length > maxMatchingLength)
                    {
                        workingDirectoryDescriptor = wd;
                        maxMatchingLength = wd.Path.Length;
                    }
                }

                return workingDirectoryDescriptor != null;
            }

            /// <summary>
            /// Finds a unique subdirectory when creating working directories
            /// </summary>
            /// <param name="rootDir">the root directory</param>
            /// <param name="friendlyName">displayname</param>
            /// <returns>A directory which can be used to create a working directory</returns>
            /// <remarks>
            /// If no directory named friendlyName exists yet, friendlyName is returned;
            /// otherwise a unique name of the form friendlyName(n) is returned.
            /// </remarks>
            private static string GetUniqueSubDirectory(string rootDir, string friendlyName)
            {
                String path = Path.Combine(rootDir, friendlyName);
                int indx = 1;
                string retVal = friendlyName;
                // Probing starts at friendlyName, then friendlyName(1), friendlyName(2) and so on
                // until a name has no existing folder. For example, if "Proj" and "Proj(1)" both
                // exist, the result is "Proj(2)". Only the name is returned; the caller combines
                // it with the root.
                while (Directory.Exists(path))
                    {
                    retVal = friendlyName + "(" + Convert.ToString(indx, CultureInfo.InvariantCulture) + ")";
                    path = Path.Combine(rootDir, retVal);
                    ++indx;
                    }

                return retVal;
            }
            #endregion

            #region configuration options

        /// <summary>
        /// Gets or sets a value indicating whether to use the transient working directory per connection.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use transient working directory per connection]; otherwise, <c>false</c>.
        /// </value>
        public static bool UseTransientWorkingDirectoryPerConnection
            {
            get
                {
                // The app setting is read once and cached in a static shared by all threads. A
                // missing or unparsable value caches false, and the setter overrides the cache.
                if (!s_useWorkingDirectoryPerConnection.HasValue)
                    {
                    bool useWorkingDir = false;
                    string appSetting =
                        ConfigurationRoot.GetAppSetting("UseTransientWorkingDirectoryPerConnection");
                    if (!bool.TryParse(appSetting, out useWorkingDir))
                        {
                        s_useWorkingDirectoryPerConnection = false;
                        }
                    else
                        {
                        s_useWorkingDirectoryPerConnection = useWorkingDir;
                        }
                    }

                return s_useWorkingDirectoryPerConnection.Value;
                }
            set { s_useWorkingDirectoryPerConnection = value; }
            }

            /// <summary>
            /// Gets or sets a value indicating whether to use common working directory document
            /// for all working directory documents per thread.
            /// </summary>
            /// <value>
            ///   <c>true</c> if use common working directory document; otherwise, <c>false</c>.
            /// </value>
            public static bool UseCommonWorkingDirectoryDocument
            {
                get
                {
                    return s_useCommonWorkingDirectoryDocument;
                }
                set
                {
                    s_useCommonWorkingDirectoryDocument = value;
                }
            }

            // Gets the working directory document for this thread.
            // If document does not exist, it is created.
            private static WorkingDirectoryXmlDocument WorkingDirectoryDocument
            {
                get
                {
                    // The field is ThreadStatic, so each thread builds its own document on first
                    // use. The common-document choice is read only at that moment; changing
                    // UseCommonWorkingDirectoryDocument later has no effect on a thread that
                    // already has one.
                    if (s_workDirDocument == null)
                    {
                        bool useCommon = UseCommonWorkingDirectoryDocument;
                        // An explicit true from the property wins. Only when it is false are the
                        // app setting and then the environment variable consulted.
                        if (useCommon == false)
                            useCommon = EnvironmentalSettingForUseWorkingDirectoryDocument();
                        s_workDirDocument = new WorkingDirectoryXmlDocument(useCommon);
                    }
                    return s_workDirDocument;
                }
            }

            /// <summary>
            /// Used to set the working directory document to null.
            /// </summary>
            internal static void SetWorkingDirectoryDocumentToNull()
            {
                s_workDirDocument = null;
            }

            private static bool EnvironmentalSettingForUseWorkingDirectoryDocument()
            {
                bool useCommonDoc = false;
                string appSetting = ConfigurationRoot.GetAppSetting("UseCommonWorkingDirConfig");
                // The app setting is tried first and the environment variable only if the app
                // setting is missing or not a valid boolean. If neither parses, the result is
                // false.
                if (!bool.TryParse(appSetting, out useCommonDoc))
                {
                    appSetting = Environment.GetEnvironmentVariable(USECOMMON_WORKINGDIR_CONFIG);
                    if (!bool.TryParse(appSetting, out useCommonDoc))
                        useCommonDoc = false;
                }

                return useCommonDoc;

            }


            /// <summary>
            /// Accessor for a connection value that overrides the name of the working directory
            /// created in the shared root.
            /// </summary>
            public class WorkingDirectoryNameOverrideAccessor : NamedValueAccessor<WorkingDirectoryNameOverrideAccessor, string>
            { }
#pragma warning restore SA1300

            #endregion
    }
}

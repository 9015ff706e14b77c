/*
 * Implements the EC connection provider for file system repositories, where a repository is a
 * directory containing an FSR subfolder. Known repositories and open connections are kept per
 * session in an FSRRepositoryManagerContext, which Create or RegisterRepository creates the first
 * time it is needed. Open resolves a path or permanent moniker through GetIdentifier, which walks
 * up to the nearest FSR directory and registers it if it is new. Open then reuses an existing
 * connection or creates one and loads unit customization schemas. Every policy query, whether for
 * a connection, class or instance, reduces to the repository check.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Globalization;
using System.IO;
using System.Resources;

using Bentley.Collections;
using Bentley.EC.Plugin;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.FileSystemResource;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Logging;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECObjects.Units;

using Bentley.Exceptions;
using Bentley.Logging;



namespace Bentley.FsrECPlugin
{
    [ECExtension]
    public class FSRepositoryProvider : RepositoryConnectionProvider
    {
        /// <summary>
        /// Shared logger for this provider. Messages go through LoggerManager.LogSessionMessage so
        /// they are tied to the calling session.
        /// </summary>
        static Bentley.Logging.ILogger s_log = LoggerManager.CreateLogger("Bentley.FsrECPlugin.FSRepositoryProvider");

        /// <summary>
        /// These are resource keys looked up in Resources.LocalizedStrings in the session's
        /// culture, and each is then formatted with the offending location.
        /// </summary>
        private const string LSID_ALREADYAUTHENTICATEDERROR = "AlreadyAuthenticatedError";
        private const string LSID_INVALIDPATHERROR = "InvalidPathError";
        private const string LSID_ISNOTANFSRERROR = "IsNotAnFSRError";
        private const string LSID_REPOSITORYALREADYEXISTSERROR = "RepositoryAlreadyExistsError";

        #region implement ECProvider's abstract methods

        public override ECPluginIdentifier GetECPluginIdentifier(ECSession session)
            {
            // A null session is allowed here, in which case the display name is localized for the
            // thread's current UI culture.
            CultureInfo ultureInfo = (session == null) ? CultureInfo.CurrentUICulture : session.UICulture;

            ECPluginIdentifier id = new ECPluginIdentifier("Bentley.FsrECPlugin", Resources.LocalizedStrings.GetString("ProviderDisplayName", ultureInfo));
            // Every repository of this plugin uses the same default image.
            id.ImageMoniker = FSImageProvider.IMAGE_REPOSITORYDEFAULT.ToString();
            return id;
            }

        #endregion

        public override ICollection<RepositoryIdentifier> GetKnownRepositories(ECSession session, IExtendedParameters extendedParameters)
            {
            if (session == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
                }
            FSRRepositoryManagerContext context = null;
            // A session without a context has neither created nor registered a repository, and
            // null is returned in that case rather than an empty collection.
            FSRRepositoryManagerContext.TryGetFrom(session, out context);
            if (context == null) return null;

            // This is the live list rather than a copy, so later registrations in the session show
            // up through it.
            return context.RepositoryList;
            }

        public override ICollection<RepositoryConnection> GetOpenConnections(ECSession session, IExtendedParameters extendedParameters)
            {
            if (session == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
                }
            FSRRepositoryManagerContext context  = null;
            FSRRepositoryManagerContext.TryGetFrom(session, out context);
            if (context == null) return null;

            // This is also the live list, so Open and Close change what a caller already holds.
            return context.ConnectionList;
            }

        public override ICollection<RepositoryConnection> GetOpenConnections(ECSession session, RepositoryIdentifier repository, IExtendedParameters extendedParameters)
            {
            if (session == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
                }
            FSRRepositoryManagerContext context  = null;
            FSRRepositoryManagerContext.TryGetFrom(session, out context);
            if (null == context) return null;

            // Collects only the connections whose identifier equals the requested one. If none
            // match, null is returned instead of an empty list.
            List<RepositoryConnection> openConnectionList = new System.Collections.Generic.List<RepositoryConnection>();
            foreach (RepositoryConnection rp in context.ConnectionList)
                {
                if (rp.RepositoryIdentifier.Equals(repository))
                    {
                    openConnectionList.Add(rp);
                    }
                }
            if (openConnectionList.Count == 0) return null;

            return openConnectionList;
            }

        /// <summary>
        /// Indicate if the given location is an FSR.
        /// It will also add the given locaiton to downlevel, if the path is existed on the dilk and the FSR object is still exist.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="location"></param>
        /// <returns></returns>
        public override RepositoryIdentifier GetIdentifier(ECSession session, string location, IExtendedParameters extendedParameters)
            {
            // IsInExistingFSRLocation normalises the input to the FSR root directory, so a file
            // deep inside a repository resolves to the repository itself.
            string  validatedLocation = null;
            if (IsInExistingFSRLocation(location, out validatedLocation)) 
                {
                ICollection<RepositoryIdentifier> repositoryIdentifierAll = GetKnownRepositories(session, extendedParameters);
                // A null list means the session has no context yet, so RegisterRepository creates
                // the context along with the first identifier.
                if (null == repositoryIdentifierAll)
                    return RegisterRepository(session, validatedLocation);

                foreach (RepositoryIdentifier identifier in repositoryIdentifierAll)
                    {
                    // Locations are compared case-insensitively, so "C:\Data" and "c:\data" return
                    // the same registered identifier instead of adding a second one.
                    if (identifier.Location.ToLower(CultureInfo.InvariantCulture) == validatedLocation.ToLower(CultureInfo.InvariantCulture))
                        {
                        return identifier;
                        }
                    }
                // No registered identifier has this location, so a new one is added to the session
                // list.
                return RegisterRepository(session, validatedLocation);
                }
            else return null;
            }

        public override ConnectionFormatInfo GetConnectionFormat(ECSession session, bool includeValues, IExtendedParameters extendedParameters)
            {
            ConnectionFormatInfo connectionFormatInfo = new ConnectionFormatInfo();
            // Users are offered folder browsing because a repository location is always a
            // directory.
            connectionFormatInfo.LocationBrowsing = ConnectionFormatInfo.LocationBrowsingType.BrowseFolders;
            return connectionFormatInfo;
            }

        /// <summary>
        /// Determines the connection state of the repository (connected/disconnected/available)
        /// Not necessarily the state of the connection, which can be queried from ECConnection.ConnectionState
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public override ConnectionState GetState(RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            if (connection == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }

            string validatedLocation = null;

            FSRRepositoryManagerContext context = null;
            FSRRepositoryManagerContext.TryGetFrom(connection.Session, out context);
            // A connection found in this session's list is reported as open without touching the
            // disk.
            if (context != null && context.ConnectionList.Contains(connection)) // check if we already have a connection object
                { 
                return ConnectionState.Open;
                }
            else if (IsInExistingFSRLocation(connection.RepositoryIdentifier.Location, out validatedLocation)) // otherwise try to open a one
                {
                // The connection is not in the list, but its location still resolves to an FSR, so
                // it could be opened again.
                return ConnectionState.Closed;
                }
            else
                return ConnectionState.NonAccessible;
            }    
            
        public override RepositoryConnection Open(ECSession session, string location, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters)
            {
            if (session == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
                }

            if (location == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("location"));
                }

            // An FSR is opened by location alone. Any non-empty set of connection info fields is
            // rejected, while null or empty fields are accepted.
            if (connectionInfo != null && null != connectionInfo.Fields && connectionInfo.Fields.Length > 0)
                {
                throw ThrowingPolicy.Apply(new InvalidConnectionInfoException("Bentley.FsrECPlugin", "FSR does not support connection info fields"));
                }

             // This call may register the location as a new repository in the session as a side
             // effect.
             RepositoryIdentifier identifier = GetIdentifier(session, location, extendedParameters);

            if (null == identifier)
                {
                // The error depends on the cause. A path that exists but has no FSR ancestor gets
                // the "is not an FSR" message. A path that does not exist at all gets the
                // invalid-path message and the location.
                if (Directory.Exists(location)||File.Exists(location))
                    {
                    throw ThrowingPolicy.Apply(new LocationNotFoundException(string.Format(Resources.LocalizedStrings.GetString(LSID_ISNOTANFSRERROR, session.Culture), location)));
                    }
                else
                    {
                    throw ThrowingPolicy.Apply(new LocationNotFoundException(
                        "Bentley.FsrECPlugin",
                        location,
                        string.Format(Resources.LocalizedStrings.GetString(LSID_INVALIDPATHERROR, session.Culture), location)));
                    }
                }

            FSRRepositoryManagerContext context = null;
            FSRRepositoryManagerContext.TryGetFrom(session, out context);
            // If a connection already holds the identifier that GetIdentifier returned, that
            // connection is returned, so repeated Open calls for the same repository share one
            // connection.
            foreach (RepositoryConnection oldConnection in context.ConnectionList)
                {
                if (oldConnection.RepositoryIdentifier == identifier)
                    {
                    LoggerManager.LogSessionMessage(s_log, session, SEVERITY.LOG_DEBUG, "File System Repository is already open " + identifier.Location);
                    return oldConnection;
                    }
                }

            LoggerManager.LogSessionMessage(s_log, session, SEVERITY.LOG_DEBUG, "Opening File System Repository at path " + identifier.Location);

            // The connection is tagged with the operating system user name of the process.
            RepositoryConnection connection = new RepositoryConnection(session, identifier, connectionInfo, Environment.UserName);
            // Adding the connection to the list makes GetState report it as open and lets later
            // Open calls find it.
            context.ConnectionList.Add(connection);
            //Tells computer EC the directory path to set related cache to it.
            WorkingDirectoryManager.Set(connection, connection.RepositoryIdentifier.Location);


            // A fresh persistence provider reads the repository's local schema names.
            // UnitInitialization picks the unit customization schemas from them, and those schemas
            // are loaded into the units framework before the connection is returned.
            FSPersistenceProvider persistenceProvider = new FSPersistenceProvider();
            IList<string> unitCustomizationSchemaNames = UnitInitialization.CreateListOfUnitCustomizationSchemaNames(persistenceProvider.GetLocalSchemaNames(connection));
            List<IECSchema> initialSchemas = new List<IECSchema>();
            foreach (string schemaName in unitCustomizationSchemaNames)
                {
                initialSchemas.Add(persistenceProvider.GetSchema(connection, schemaName));
                LoggerManager.LogSessionMessage(s_log, session, SEVERITY.LOG_DEBUG, "Loading unit customizations from schema: " + schemaName);
                }
            UnitInitialization.LoadUnitsFrameworkCustomizations(initialSchemas.ToArray());
            return connection;
            }

        /// <summary>
        /// Creates a new FSR at the location given in the properties instance and returns its RepositoryIdentifier.
        /// Fails if an FSR already exists at that location.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="propertiesInstance"></param>
        /// <returns></returns>
        public override RepositoryIdentifier Create(ECSession session, Bentley.ECObjects.Instance.IECInstance propertiesInstance, IExtendedParameters extendedParameters)
            {
            if (session == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
                }

            if (null == propertiesInstance)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("propertiesInstance"));
                }

            IECPropertyValue propertyValue = propertiesInstance.GetPropertyValue("Location");
            if (propertyValue == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("propertiesInstance.Location"));
                }

            string location = propertyValue.StringValue;

            // Trailing separators are stripped, so "D:\Data\" becomes "D:\Data". A value made only
            // of separators, such as "\", trims to empty and is rejected like a missing value.
            string validatedLocation = (null == location) ? null : location.TrimEnd('\\', '/');
            if (string.IsNullOrEmpty(validatedLocation))
                {
                throw ThrowingPolicy.Apply(new FailedToCreateException("Bentley.FsrECPlugin", string.Format(Resources.LocalizedStrings.GetString(LSID_INVALIDPATHERROR, session.Culture), validatedLocation), 0));
                }

            //Create path;
            string FSRPath = Path.Combine(validatedLocation, "FSR");
            // Creation fails if the FSR folder already exists, so an existing repository is never
            // overwritten.
            if (Directory.Exists(FSRPath))
                {
                throw ThrowingPolicy.Apply(new FailedToCreateException("Bentley.FsrECPlugin", string.Format(Resources.LocalizedStrings.GetString(LSID_REPOSITORYALREADYEXISTSERROR, session.Culture), validatedLocation), 0));
                }

            Directory.CreateDirectory(FSRPath);
            DirectoryInfo DirInfo = new DirectoryInfo(FSRPath);
            // The Hidden flag is OR-ed into the existing attributes, so any flags the new folder
            // already has are kept.
            DirInfo.Attributes = DirInfo.Attributes | FileAttributes.Hidden;

            LoggerManager.LogSessionMessage(s_log, session, SEVERITY.LOG_DEBUG, "Creating File System Repository at path " + validatedLocation);

            FSRRepositoryManagerContext context = null;
            FSRRepositoryManagerContext.TryGetFrom(session, out context);
            // The label is the last path segment, so "D:\Data" is labelled "Data".
            RepositoryIdentifier res = new RepositoryIdentifier("Bentley.FsrECPlugin", validatedLocation, GetRepositoryLabel(session, validatedLocation), null, GetRepositoryImage(session, validatedLocation));
            // The session context is created on first use, because Create may run before anything
            // else has touched this session.
            if (null == context )
                {
                context = new FSRRepositoryManagerContext();
                FSRRepositoryManagerContext.SetIn(session, context);
                }

            context.RepositoryList.Add(res);
            return res;
            }

        public override ICollection<IECClass> GetCreationProperties(ECSession session, IExtendedParameters extendedParameters)
            {
            if (session == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
                }

            ICollection<IECClass> creationProperties = new List<IECClass>();
            // This builds a single class with one string property, Location, which is the property
            // Create reads from its properties instance.
            IECClass ecClass = new ECClass("FSRCreationProperties", true);
            IECProperty ecProperty = new ECProperty("Location", Bentley.ECObjects.ECObjects.StringType);
            ecClass.Add(ecProperty);
            creationProperties.Add(ecClass);

            return creationProperties;
            }

        public override void Close(RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            if (connection == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }
            FSRRepositoryManagerContext context = null;
            FSRRepositoryManagerContext.TryGetFrom(connection.Session, out context);
            // Closing without a session context does nothing. Removing a connection that is not in
            // the list also leaves the list unchanged.
            if (context != null)
                {
                context.ConnectionList.Remove(connection);
                }
            }

        /// <summary>
        /// Builds an identifier for an already validated FSR root and appends it to the session's
        /// list, creating the context if the session has none. It does not check for duplicates, so
        /// callers search the list first, as GetIdentifier does.
        /// </summary>
        RepositoryIdentifier RegisterRepository(ECSession session, string validatedLocation)
            {
            RepositoryIdentifier res = new RepositoryIdentifier("Bentley.FsrECPlugin", validatedLocation, GetRepositoryLabel(session, validatedLocation), null, GetRepositoryImage(session, validatedLocation));
            FSRRepositoryManagerContext context = null;
            FSRRepositoryManagerContext.TryGetFrom(session, out context);
            if (null == context)
                {
                context = new FSRRepositoryManagerContext();
                FSRRepositoryManagerContext.SetIn(session, context);
                }

            context.RepositoryList.Add(res);
            return res;
            }

        /// <summary>
        /// The repository's metadata lives in the FSR subfolder of its location. For example,
        /// "D:\Data" gives "D:\Data\FSR".
        /// </summary>
        internal string GetRepositoryMetaDataPath(RepositoryIdentifier identifier)
            {
            if (null == identifier)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("identifier"));
                }
            if (string.IsNullOrEmpty(identifier.Location))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("identifier.Location"));
                }

            return Path.Combine(identifier.Location, "FSR");
            }

        internal bool SupportsConnection(RepositoryConnection connection)
            {
            // The check is an exact, case-sensitive match on the plugin ID that this provider
            // stamps into every identifier it creates.
            return connection.RepositoryIdentifier.ECPluginID == "Bentley.FsrECPlugin";
            }

        internal bool IsExistingFSRLocation(string location)
            {
            // A location counts as an FSR only if both the directory and its FSR child exist.
            string FSRpath = Path.Combine(location, "FSR");
            return Directory.Exists(location) && Directory.Exists(FSRpath);
            }

        internal bool IsInExistingFSRLocation(string monikerOrPath, out string fsrLocation)
            {
            Match monikerMatch = null;

            // Existing files and folders are handled by searching upward. Anything else is tried
            // as a permanent moniker.
            if (Directory.Exists(monikerOrPath) || File.Exists(monikerOrPath))
                {
                // The loop starts at the given path and climbs through each parent up to the root,
                // stopping at the first directory that has an FSR child. For example,
                // "D:\Data\Sub\a.txt" checks "D:\Data\Sub\a.txt", then "D:\Data\Sub", then
                // "D:\Data", and so on.
                for (DirectoryInfo dir = new DirectoryInfo(monikerOrPath); null != dir; dir = dir.Parent)
                    {
                    fsrLocation = dir.FullName;
                    // A single trailing backslash, as on a root such as "D:\", is removed so that
                    // locations are stored without a trailing separator.
                    if (fsrLocation.Substring(fsrLocation.Length - 1) == "\\")
                        {
                        fsrLocation = fsrLocation.Remove(fsrLocation.Length - 1);
                        }
                    if (IsExistingFSRLocation(fsrLocation))
                        {
                        return true;
                        }
                    }
                }
            else if (MonikerSupport.IsPermanentMoniker(monikerOrPath, out monikerMatch))
                {
                // The repository location is taken from the moniker's named capture group, and it
                // must still point at an existing FSR.
                fsrLocation = monikerMatch.Groups[MonikerSupport.RepositoryLocationKey].ToString();
                if (IsExistingFSRLocation(fsrLocation))
                    {
                    return true;
                    }
                }
            // The out value is null whenever the result is false, including when the upward search
            // reaches the root without finding an FSR.
            fsrLocation = null;
            return false;
            }
        
        internal string GetRepositoryLabel(ECSession session, string path)
            {
            // The label is the last segment of the path, so "D:\Projects\Site" is labelled "Site".
            return Path.GetFileName(path);
            }

        internal string GetRepositoryImage(ECSession session, string path)
            {
            // Every repository gets the same default image, whatever its path.
            return FSImageProvider.IMAGE_REPOSITORYDEFAULT.ToString();
            }

        #region Implements FSRepository's abstract methods

        public override void GetProviderPolicy(RepositoryConnectionServicePolicy policy, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // Only the Openable and Creatable assertions are set, and both are granted. Any other
            // assertion leaves the policy unchanged.
            foreach (string assertion in policyAssertions)
                {
                if (assertion == Bentley.ECSystem.Repository.RepositoryConnectionServicePolicy.PolicyAssertionNames.Openable)
                    {
                    policy.Openable = new OpenablePolicyAssertion (true);
                    }
                else if (assertion == Bentley.ECSystem.Repository.RepositoryConnectionServicePolicy.PolicyAssertionNames.Creatable)
                    {
                    policy.Creatable = new CreatablePolicyAssertion (true);
                    }
                }
            }

        public override void GetRepositoryPolicy(RepositoryConnectionServicePolicy policy, RepositoryIdentifier repositoryIdentifier, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // Repositories of another plugin, or whose FSR folder no longer exists, return without
            // setting anything, so the policy keeps whatever values it already had.
            if ((repositoryIdentifier.ECPluginID != "Bentley.FsrECPlugin") || !(IsExistingFSRLocation(repositoryIdentifier.Location)))
                {
                return;
                }

            foreach (string assertion in policyAssertions)
                {
                if (assertion == RepositoryConnectionServicePolicy.PolicyAssertionNames.Openable)
                    {
                    policy.Openable = new OpenablePolicyAssertion (true);
                    }
                }
            }

        public override void GetRepositoryConnectionPolicy(RepositoryConnectionServicePolicy policy, RepositoryConnection repositoryConnection, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // Connection policy is the repository policy of the connection's identifier.
            GetRepositoryPolicy(policy, repositoryConnection.RepositoryIdentifier, policyAssertions, extendedParameters);
            }

        public override void GetClassPolicy(RepositoryConnectionServicePolicy policy, RepositoryConnection repositoryConnection, IECClass ecClass, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // Class policy ignores the class and answers for the whole repository.
            GetRepositoryPolicy(policy, repositoryConnection.RepositoryIdentifier, policyAssertions, extendedParameters);
            }

        public override void GetInstancePolicy(RepositoryConnectionServicePolicy policy, RepositoryConnection repositoryConnection, IECInstance instance, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // Instance policy ignores the instance and answers for the whole repository.
            GetRepositoryPolicy(policy, repositoryConnection.RepositoryIdentifier, policyAssertions, extendedParameters);
            }

        public override void GetInstancePolicy(RepositoryConnectionServicePolicy policy, RepositoryConnection repositoryConnection, ECTypedKey typedKey, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // The typed-key overload likewise ignores the key and uses the repository policy.
            GetRepositoryPolicy(policy, repositoryConnection.RepositoryIdentifier, policyAssertions, extendedParameters);
            }

        #endregion
        }
    }

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Logging;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Persistence.FileSystemResource;
using Bentley.EC.Plugin;
using Bentley.Exceptions;
using Bentley.Logging;
using Bentley.Collections;


namespace Bentley.MyComputerECPlugin
    {
    /// <summary>
    /// RepositoryConnectionProvider For MyComputer Plugin
    /// </summary>
    [ECExtension]
    public class MyCompRepositoryProvider : RepositoryConnectionProvider
        {

        #region Members
        private static ILogger s_log = LoggerManager.CreateLogger ("Bentley.ECOM.MyComputerPlugin.MyComputerRepositoryProvider");
        private const string m_lsidInvalidFunctionCall = "InvalidCallOnOpen";
        private const string m_myComputerLocation = "";
        #endregion

        #region Methods

        /// <summary>
        /// Close the specified repository connection (UNSUPPORTED)
        /// </summary>
        /// <param name="connection"><see cref="RepositoryConnection"/> to be closed.</param>
        /// <param name="extendedParameters">Extended Parameters</param>
        public override void Close (RepositoryConnection connection, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            // Connections are implicit and tied to the session, so callers may not close them.
            throw ThrowingPolicy.Apply (new NotSupportedException ("The Close method is not supported in MyComputer Plugin"));
            }

        /// <summary>
        /// GetConnectionFormat returns an empty ConnectionFormatInfo object
        /// </summary>
        /// <param name="session">The <see cref="ECSession"/> for the ConnectionFormat.</param>
        /// <param name="isIncludeValues">Indicates whether to return default values</param>
        /// <param name="extendedParameters">Extended Parameters</param>
        public override ConnectionFormatInfo GetConnectionFormat (ECSession session, bool isIncludeValues, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            // There are no connection parameters to describe, so the format is empty whatever
            // isIncludeValues says.
            var connectionFormatInfo = new ConnectionFormatInfo ();
            return connectionFormatInfo;
            }

        /// <summary>Gets a <see cref="RepositoryIdentifier"/> that identifies a repository from the repository location.</summary>
        /// <param name="session">The <see cref="ECSession"/> for the ConnectionFormat.</param>
        /// <param name="location">The location of the repository to get a <see cref="RepositoryIdentifier"/> for.</param>
        /// <param name="extendedParameters">Extended Parameters</param>
        /// <returns>A <see cref="RepositoryIdentifier"/> or null if a matching repository could not be found.</returns>
        /// <exception cref="Exception">thrown when session is null</exception>
        public override RepositoryIdentifier GetIdentifier (ECSession session, string location, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            if (session == null)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
                }

            // A null location resolves to no repository rather than being treated as an error.
            if (location == null)
                {
                return null;
                }

            // The empty location names the repository itself and skips the file system check. Any
            // other location must exist on this machine, and in both cases the same per-session
            // identifier is returned, whatever the location.
            if (!((location.ToLower ().Equals (m_myComputerLocation.ToLower ()))) && (checkForValidInstance (location) == false))
                {
                return null;
                }

            RepositoryIdentifier identifier = getRepositoryIdentifier (session);

            return identifier;
            }

        /// <summary>Gets the known repositories.</summary>
        /// <param name="session">The <see cref="ECSession"/> for the ConnectionFormat.</param>
        /// <param name="extendedParameters">Extended Parameters</param>
        /// <returns>A collection of <see cref="RepositoryIdentifier"/> objects.</returns>
        public override ICollection<RepositoryIdentifier> GetKnownRepositories (ECSession session, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            if (session == null)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
                }
            // There is always exactly one known repository per session.
            var repositoryIdentifier = getRepositoryIdentifier (session);
            var repositoryIdentifiers = new List<RepositoryIdentifier> ();
            repositoryIdentifiers.Add (repositoryIdentifier);

            return repositoryIdentifiers;
            }

        /// <summary>Gets all open connections to repositories for the session. 
        ///          Only a single connection for MyComputer is permitted per given session.</summary>
        /// <param name="session">User session that is used to scope open connections.</param>
        /// <param name="extendedParameters">Extended Parameters</param>
        /// <returns>An collection of <see cref="RepositoryConnection"/> objects for the given user session if there is an open connection for the given session.
        ///          Otherwise, the value is null.</returns>
        public override ICollection<RepositoryConnection> GetOpenConnections (ECSession session, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            if (session == null)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
                }
            // No extended parameters are passed on, because the overload below does not read them.
            return GetOpenConnections (session, getRepositoryIdentifier (session), null);
            }

        /// <summary>Gets all open connections to repositories for the session. 
        ///          Only a single connection for MyComputer is permitted per given session.</summary>
        /// <param name="session">User session that is used to scope open connections.</param>
        /// <param name="repositoryIdentifier">The repository identifier.</param>
        /// <param name="extendedParameters">Extended Parameters</param>
        /// <returns>An collection of <see cref="RepositoryConnection"/> objects for the given user session and repository identifier.
        ///          Otherwise, the value is null.</returns>
        public override ICollection<RepositoryConnection> GetOpenConnections (ECSession session, RepositoryIdentifier repositoryIdentifier, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            if (session == null)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
                }

            // Identifiers from other plugins, or with any location other than the repository
            // location, get null rather than an empty collection, and callers must handle that. A
            // null repositoryIdentifier is not checked here and fails when it is dereferenced.
            if (!repositoryIdentifier.ECPluginID.Equals ("Bentley.MyComputerECPlugin"))
                {
                return null;
                }

            if (!repositoryIdentifier.Location.ToLower ().Equals (m_myComputerLocation.ToLower ()))
                {
                return null;
                }

            // The connection is cached in the session under this key, so every call for the same
            // session gets the same connection object. Open and Close both throw, so this is the
            // only way a connection is created, and it lives as long as the session.
            String implicitKey = "MyComputer.ECPlugin:ImplicitConnection";
            RepositoryConnection repositoryConnection = null;
            if (session.Contains (implicitKey))
                {
                repositoryConnection = (RepositoryConnection) session[implicitKey];
                }
            else
                {
                LoggerManager.LogSessionMessage (s_log, session, SEVERITY.LOG_TRACE, "Creating New connection to MyComputer Repository");
                // The connection is made with no connection info and the current process user
                // name, because there is nothing to log on to. It is marked not rooted so that
                // working directories are not resolved against a repository root.
                repositoryConnection = new RepositoryConnection (session, getRepositoryIdentifier (session), null, Environment.UserName);
                WorkingDirectoryManager.SetAsNotRooted (repositoryConnection);
                session[implicitKey] = repositoryConnection;
                }
            var connections = new List<RepositoryConnection> ();
            connections.Add(repositoryConnection);
            return connections;
            }

        /// <summary>Determines the connection state.</summary>
        /// <param name="connection">Connection to determine state of.</param>
        /// <param name="extendedParameters">Extended Parameters</param>
        /// <exception cref="ArgumentNullException"> when <paramref name="connection"/> is null.</exception>
        /// <exception cref="Exception"> when the connection is invalid, it raises Exception to indicate Programmer Error.</exception>
        /// <returns>
        /// Returns the connection state.
        /// </returns>
        public override ConnectionState GetState (RepositoryConnection connection, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            if (connection == null)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
                }

            if (connection.Session == null)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
                }

            // A connection is valid only if its plugin ID and location match this session's
            // identifier. The location comparison here is case sensitive, unlike the lowercase
            // comparisons in GetOpenConnections.
            RepositoryIdentifier repositoryWithoutIdentityPlugin = getRepositoryIdentifier (connection.Session);

            if (connection.RepositoryIdentifier.ECPluginID.Equals (repositoryWithoutIdentityPlugin.ECPluginID) == false ||
                connection.RepositoryIdentifier.Location.Equals (repositoryWithoutIdentityPlugin.Location) == false)
                {
                throw ThrowingPolicy.Apply (new ProgrammerException ("Invalid connection"));
                }

            // Every valid connection reports the same fixed state, because the local computer
            // needs no logon and never goes offline.
            return ConnectionState.Open;
            }

        /// <summary>Open a repository connection (UNSUPPORTED)</summary>
        /// <param name="session">The <see cref="ECSession"/> for the ConnectionFormat.</param>
        /// <param name="location">The location of the repository.</param>
        /// <param name="connectionInfo">The <see cref="ConnectionInfo"/>.</param>
        /// <param name="extendedParameters">Extended Parameters</param>
        public override RepositoryConnection Open (ECSession session, String location, ConnectionInfo connectionInfo, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            // Callers must get the session's connection through GetOpenConnections instead.
            throw ThrowingPolicy.Apply (new NotSupportedException ("The Open method is not supported in MyComputer Plugin"));
            }

        /// <summary>Gets the plugin id which is a weak reference of the actual plugins.</summary>
        /// <param name="session">The user session</param>
        /// <returns>The plugin identifier.</returns>
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session)
            {
            CultureInfo cultureInfo = null;
            if (session == null)
                {
                // With no session, the identifier is still built, localized to the thread's UI
                // culture.
                cultureInfo = CultureInfo.CurrentUICulture;
                }
            else
                {
                cultureInfo = session.UICulture;
                }
            ECPluginIdentifier ecPluginId = new ECPluginIdentifier ("Bentley.MyComputerECPlugin", Resources.LocalizedStrings.GetString ("ProviderDisplayName", cultureInfo));
            ecPluginId.ImageMoniker = MyCompImageProvider.IMAGE_MYCOMPUTER.ToString ();
            return ecPluginId;
            }

        /// <summary>Gets the repository policy.</summary>
        /// <param name="policy">The repository connection service policy.</param>
        /// <param name="repositoryIdentifier">The repository identifier.</param>
        /// <param name="policyAssertions">The policy assertions.</param>
        /// <param name="extendedParameters">Extended Parameters</param>
        public override void GetRepositoryPolicy (RepositoryConnectionServicePolicy policy, RepositoryIdentifier repositoryIdentifier, ICollection<String> policyAssertions, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            }

        /// <summary>Determines whether the connection belongs to this plugin.</summary>
        /// <param name="connection">The connection.</param>
        internal bool supportsConnection (RepositoryConnection connection)
            {
                // Only the plugin ID is compared, so a connection with any location is accepted
                // here, unlike in GetState.
                return "Bentley.MyComputerECPlugin" == connection.RepositoryIdentifier.ECPluginID;
            }


        /// <summary>
        /// Gets the Repository Identifier
        /// </summary>
        private RepositoryIdentifier getRepositoryIdentifier (ECSession session)
            {
            if (session == null)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
                }

            // The identifier is cached per session, so later calls return the same instance. The
            // display name is therefore localized with the culture that was current on first use.
            // That name uses session.Culture, while GetECPluginIdentifier uses UICulture.
            String repositoryKey = "MyComputer.Plugin.RepositoryIdentifier";
            RepositoryIdentifier repositoryIdentifier = null;
            
            if (session.Contains (repositoryKey))
            {
            repositoryIdentifier = (RepositoryIdentifier) session[repositoryKey];
            }
            else
            {
            LoggerManager.LogSessionMessage (s_log, session, SEVERITY.LOG_TRACE, "MyComputer Repository will be opened");
            repositoryIdentifier = new RepositoryIdentifier ("Bentley.MyComputerECPlugin", m_myComputerLocation, Resources.LocalizedStrings.GetString ("ProviderDisplayName", session.Culture), null, MyCompImageProvider.IMAGE_MYCOMPUTER.ToString ());
            session[repositoryKey] = repositoryIdentifier;
            }
            return repositoryIdentifier;
            }

        /// <summary>
        /// Returns true only when location names something that exists on the local machine. For a
        /// ready drive the path itself must be an existing folder or file. For a drive that is not
        /// ready, only a bare drive name is accepted, so "E:\" passes but "E:\data" fails because
        /// its existence cannot be checked.
        /// </summary>
        private bool checkForValidInstance (String location)
            {
            bool bValid = true;
            try
                {
                var drive = new DriveInfo (location);
                if (drive.IsReady)
                    {
                    // Both folders and files count as valid locations, so a path to a single file
                    // on a ready drive also resolves to the repository.
                    if (!(Directory.Exists (location.ToLower ())) && !(File.Exists (location.ToLower ())))
                        {
                        bValid = false;
                        }
                    return bValid;
                    }
                else
                    {
                    // TrimStart removes any leading characters that appear in the drive name, not
                    // the name as a prefix. With drive name "E:\", the location "E:\data" leaves
                    // "data" and is rejected, while "E:" or "E:\" leaves nothing and is accepted.
                    string temp = location.TrimStart (drive.Name.ToCharArray ());
                    if (temp.Length > 0)
                        {
                        bValid = false;
                        }
                    }
                }
            catch (System.ArgumentNullException) //driveName is null
                {
                return false;
                }
            catch (System.ArgumentException) // Bad drive name
                {
                return false;
                }
            return bValid;
            }

        #endregion Methods
        }
    }

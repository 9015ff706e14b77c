using System.Collections.Generic;
using System.Linq;
using Bentley.Collections;
using Bentley.EC.Plugin;
using Bentley.EC.PluginBuilder.Modules;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;
namespace Bentley.EC.PluginBuilder.ECProviders
{
    /// <summary>
    /// Provides a module based implementation of <see cref="RepositoryConnectionProvider"/>.
    /// </summary>
    internal sealed class ModuleBasedRepositoryConnectionProvider : RepositoryConnectionProvider, IModuleBasedECProvider
    {
        /// <summary>
        /// Set only by Initialize; every provider member reads it through ModuleBasedECPlugin, so
        /// calls made before Initialize fail on a null plugin.
        /// </summary>
        ECPlugin m_moduleBasedECPlugin;

        private ECPlugin ModuleBasedECPlugin { get { return m_moduleBasedECPlugin; } }
        #region Construction

        internal ModuleBasedRepositoryConnectionProvider()
        {
            // This constructor is internal to ensure PluginBuilder generated classes
            // are the only ones to create instances of this class
        }

        #endregion

        #region IModuleBasedECProvider

        /// <summary>
        /// Must run before any other member is used. It fails fast when the composition lacks a
        /// RepositoryModule or a ConnectionModule, so later GetModule(true) calls for these two
        /// cannot throw KeyNotFoundException.
        /// </summary>
        public void Initialize(ECPlugin parentECPlugin)
        {
            ArgumentChecker.ThrowIfNull(parentECPlugin, "parentECPlugin");

            m_moduleBasedECPlugin = parentECPlugin;

            // Only these two modules are verified here; the identifier and policy members still
            // depend on GetModule(true) and throw at call time if ECPluginIdentifierModule or
            // PolicyModule is absent.
            parentECPlugin.VerifyModuleExists<RepositoryModule>();
            parentECPlugin.VerifyModuleExists<ConnectionModule>();
        }

        #endregion

        #region RepositoryConnectionProvider

        /// <summary>
        /// Gets the <see cref="RepositoryIdentifier"/> objects for all of the repositories the provider knows about.
        /// May return <c>null</c> or an empty collection if there are no known repositories.
        /// </summary>
        /// <remarks>Known repositories are those that the provider already explicitly understands to be rooted 
        /// at the specified locations. For example, a provider for an ODBC database can rely on the set of databases 
        /// and schemas it enumerates from the operating system data sources because they are already known to the underlying repository. 
        /// The provider can construct a corresponding connection string for each known database by using a fixed template
        /// and simply fill in the appropriate values.</remarks>
        public override ICollection<RepositoryIdentifier> GetKnownRepositories(ECSession session, IExtendedParameters extendedParameters)
        {
            ArgumentChecker.ThrowIfNull(session, "session");

            return ModuleBasedECPlugin.GetModule<RepositoryModule>(true).GetKnownRepositories(session, extendedParameters);
        }

        /// <summary>
        /// Gets an <see cref="IECClass"/> describing the given <paramref name="forLocation"/> properties for a repository
        /// that could be created in the repository being linked. May return <c>null</c> 
        /// or a class with no properties if the provider does not support creation of new repositories for the site or if
        /// no additional properties are required to describe a repository.
        /// </summary>
        /// <remarks>The <see cref="ECPresentation.EditorFormatInfo"/> property describes how to 
        /// enter and validate the properties. The resulting instance is passed to <see cref="Create"/> to create a new 
        /// repository and return the <see cref="RepositoryIdentifier"/> that can be used to link the repository. 
        /// <para>This operation is equivalent to the “Create New” function found in many file open dialogs, including 
        /// the Windows file open dialog. The user clicks on the “Create New” button and is presented with a list of 
        /// templates to choose from along with a name of the new location to create. The context-dependent template 
        /// property values form separate browsing hierarchies used to organize the template names by software version, 
        /// data format, and other content categories. The provider could also require the user to enter a password or 
        /// other property required by the destination repository in order to create it.</para></remarks>
        public override ICollection<IECClass> GetCreationProperties(ECSession session, IExtendedParameters extendedParameters)
        {
            ArgumentChecker.ThrowIfNull(session, "session");

            return ModuleBasedECPlugin.GetModule<RepositoryModule>(true).GetCreationProperties(session, extendedParameters);
        }

        /// <summary>
        /// Creates a new repository and returns a <see cref="RepositoryIdentifier"/> that identifies it.
        /// </summary>
        /// <remarks>If the repository cannot be created because the provider does not support it or because the parameters 
        /// are invalid then an exception is thrown.</remarks>
        public override RepositoryIdentifier Create(ECSession session, IECInstance propertiesInstance, IExtendedParameters extendedParameters)
        {
            ArgumentChecker.ThrowIfNull(session, "session");
            ArgumentChecker.ThrowIfNull(propertiesInstance, "propertiesInstance");

            return ModuleBasedECPlugin.GetModule<RepositoryModule>(true).Create(session, propertiesInstance, extendedParameters);
        }

        /// <summary>
        /// Returns a <see cref="RepositoryIdentifier"/> given a <paramref name="location"/>.
        /// Returns <c>null</c> if no there is no repository at the location that this provider understands.
        /// </summary>
        /// <remarks> Normally the locations supported by an provider will be those enumerated by 
        /// <see cref="ECPlugin.GetKnownRepositories"/>.  Locations specified by users are usually 
        /// <see cref="RepositoryConnection"/> objects enumerated by the <see cref="RepositoryConnectionProvider"/> 
        /// but it is also possible to select registered location from the list of <see cref="GetKnownRepositories"/>.</remarks>
        public override RepositoryIdentifier GetIdentifier(ECSession session, string location, IExtendedParameters extendedParameters)
        {
            // Unlike the other members, there is no null check on session or location here;
            // whatever the repository module does with null decides the outcome.
            return ModuleBasedECPlugin.GetModule<RepositoryModule>(true).GetRepositoryIdentifier(session, location, extendedParameters);
        }

        /// <summary>
        /// Gets the <see cref="ConnectionFormatInfo"/> that describes the connection capabilities of the receiver.
        /// </summary>
        /// <remarks>Implementors of subclasses must provide their overridden method a <seealso cref="ECSession"/> to getting connection info. 
        /// <para>This information includes whether the receiving provider supports certain locations through registration of 
        /// known repositories, arbitrary browsing, or entering information on a single sheet, 
        /// the default location for the user to link, whether it is possible to create new locations (for example, when linking a formula you can supply a 
        /// new name and location) through the “Create New” button.</para></remarks>
        public override ConnectionFormatInfo GetConnectionFormat(ECSession session, bool includeValues, IExtendedParameters extendedParameters)
        {
            // A null location format leaves the location settings of ConnectionFormatInfo at their
            // defaults. Each nullable part is copied only when set, so a partial format overrides
            // only the values it supplies.
            var locationFormatInfo = ModuleBasedECPlugin.GetModule<RepositoryModule>(true).GetLocationFormat(session);
            var connectionFormatFieldInfos = ModuleBasedECPlugin.GetModule<ConnectionModule>(true).GetConnectionFormatFieldInfos(session, includeValues, extendedParameters);
            var connectionFormatInfo = new ConnectionFormatInfo();

            if (null != locationFormatInfo)
            {
                if (null != locationFormatInfo.BrowsingType)
                    connectionFormatInfo.LocationBrowsing = locationFormatInfo.BrowsingType.Value;
                if (null != locationFormatInfo.DefaultLocation)
                    connectionFormatInfo.Location = locationFormatInfo.DefaultLocation;
                if (null != locationFormatInfo.IsReadOnly)
                    connectionFormatInfo.LocationIsReadOnly = locationFormatInfo.IsReadOnly.Value;
                if (null != locationFormatInfo.FileFilter)
                    connectionFormatInfo.FileFilter = locationFormatInfo.FileFilter;
            }

            // An empty field array is treated like null and leaves Fields unset, so callers never
            // see a zero-length Fields list.
            if (null != connectionFormatFieldInfos && connectionFormatFieldInfos.Length > 0)
                connectionFormatInfo.Fields = connectionFormatFieldInfos;

            return connectionFormatInfo;
        }

        /// <summary>
        /// Opens a connection to a repository and returns a <see cref="RepositoryConnection"/> object to represent it.
        /// </summary>
        /// <remarks>Of the three parameters to this method, <paramref name="location"/> is the most likely to be specified.  
        /// <paramref name="connectionInfo"/> would only be specified if the <paramref name="location"/> does not represent a 
        /// complete and unambiguous location or if <see cref="ConnectionFormatInfo.Fields"/> were not <c>null</c>.
        /// Note that <paramref name="extendedParameters"/> are not exposed when opening a location through the UI.
        /// </remarks> 
        public override RepositoryConnection Open(ECSession session, string location, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters)
        {
            ArgumentChecker.ThrowIfNull(session, "session");
            ArgumentChecker.ThrowIfNull(location, "location");

            // The location must resolve to a known identifier before anything else happens; a null
            // identifier becomes LocationNotFoundException before the connection module is called.
            var repositoryIdentifier = ModuleBasedECPlugin.GetModule<RepositoryModule>(true).GetRepositoryIdentifier(session, location, extendedParameters);
            if (null == repositoryIdentifier)
                throw ThrowingPolicy.Apply(new LocationNotFoundException(ModuleBasedECPlugin.ECPluginId, location));

            //Regenerate connectionFormat to validate against the connectionInfo, since IECExtendedConnection.OpenConnection() can cause this to run from another object
            var fieldInfos = ModuleBasedECPlugin.GetModule<ConnectionModule>(true).GetConnectionFormatFieldInfos(session, true, extendedParameters);
            // Validation happens before Open, so a connection with missing required fields is
            // never added to the connection module's open connections.
            ValidateConnectionInfo(connectionInfo, fieldInfos);

            try
            {
                // RepositoryVerified runs only after Open returns. A failed open therefore never
                // marks the repository as verified.
                var repositoryConnection = ModuleBasedECPlugin.GetModule<ConnectionModule>(true).Open(session, repositoryIdentifier, connectionInfo, extendedParameters);
                ModuleBasedECPlugin.GetModule<RepositoryModule>(true).RepositoryVerified(session, repositoryIdentifier);

                return repositoryConnection;
            }
            catch (LocationNotFoundException)
            {
                // Only LocationNotFoundException invalidates the repository; every other exception
                // from Open propagates without touching the repository module's state.
                ModuleBasedECPlugin.GetModule<RepositoryModule>(true).RepositoryInvalidated(session, repositoryIdentifier);
                throw;
            }
        }

        /// <summary>
        /// The rules are as follows. No fields supplied is accepted only if no format field is
        /// required. Fields supplied against an empty format are always rejected. Otherwise
        /// ConnectionFormatInfo.Validate does the field-by-field check. A ConnectionInfo whose
        /// Fields array is empty counts as no fields.
        /// </summary>
        private void ValidateConnectionInfo(ConnectionInfo connectionInfo, ConnectionFormatFieldInfo[] connectionFormatFieldInfos)
        {
            bool connectionInfoFieldsExists = connectionInfo != null && connectionInfo.Fields != null && connectionInfo.Fields.Length > 0;
            bool connectionFormatFieldInfosExists = connectionFormatFieldInfos != null && connectionFormatFieldInfos.Length > 0;

            if (!connectionInfoFieldsExists) // Case where there is no connection info passed in.
            {
                if (connectionFormatFieldInfosExists)
                {
                    if (connectionFormatFieldInfos.Any(formatFieldInfo => formatFieldInfo.IsRequired))
                    {
                        throw ThrowingPolicy.Apply(new InvalidConnectionInfoException("A least one required connection format field info is missing."));
                    }
                }

                return;
            }

            if (!connectionFormatFieldInfosExists) //Case where there are connection info passed in, but there are no connection format fields.
            {
                throw ThrowingPolicy.Apply(new InvalidConnectionInfoException("This provider does not expect any ConnectionInfo."));
            }

            // This is a throwaway ConnectionFormatInfo that carries only Fields, so Validate
            // checks against the fields and not against any location settings.
            var connectionFormatInfo = new ConnectionFormatInfo { Fields = connectionFormatFieldInfos };
            connectionFormatInfo.Validate(connectionInfo, ModuleBasedECPlugin.ECPluginId);
        }

        /// <summary>
        /// Gets all connections currently open that were originally opened by the <see cref="RepositoryConnectionProvider"/>.
        /// </summary>
        /// <remarks> As an example, if Analytical successfully opens an .STR file with the repository connection provider 
        /// for STAAD, this method returns an enumeration that would include the provider and the connection object. 
        /// If the user were to then explode the STAAD design into native Analytical, the provider and connection would no longer be returned.</remarks>
        public override ICollection<RepositoryConnection> GetOpenConnections(ECSession session, IExtendedParameters extendedParameters)
        {
            ArgumentChecker.ThrowIfNull(session, "session");
            return ModuleBasedECPlugin.GetModule<ConnectionModule>(true).GetOpenConnections(session, extendedParameters);
        }

        /// <summary>
        /// Gets all connections currently open that were originally opened by the 
        /// <see cref="RepositoryConnectionProvider"/> and are to the specified <paramref name="repository"/>.
        /// </summary>
        public override ICollection<RepositoryConnection> GetOpenConnections(ECSession session, RepositoryIdentifier repository, IExtendedParameters extendedParameters)
        {
            ArgumentChecker.ThrowIfNull(session, "session");
            ArgumentChecker.ThrowIfNull(repository, "repository");

            return ModuleBasedECPlugin.GetModule<ConnectionModule>(true).GetOpenConnections(session, extendedParameters, repository);
        }

        /// <summary>
        /// Gets the <see cref="ConnectionState"/> of a specified <paramref name="connection"/>.
        /// If the <paramref name="connection"/> is not open, this function returns <see cref="ConnectionState.Closed"/>.
        /// </summary>
        public override ConnectionState GetState(RepositoryConnection connection, IExtendedParameters extendedParameters)
        {
            ArgumentChecker.ThrowIfNull(connection, "connection");
            // A connection opened by another plugin is reported as ExternalConnection without
            // asking the connection module.
            if (!ModuleBasedECPlugin.IsMatchingPluginId(connection))
                return ConnectionState.NonAccessible;

            return ModuleBasedECPlugin.GetModule<ConnectionModule>(true).GetState(connection, extendedParameters);
        }

        /// <summary>
        /// Closes the specified <paramref name="connection"/>.
        /// </summary>
        /// <remarks>Calling this method signals that no further calls to this provider need to be made using this connection. 
        /// This permits the provider to close and discard the connection, 
        /// or release any other resources associated with this connection.</remarks>
        public override void Close(RepositoryConnection connection, IExtendedParameters extendedParameters)
        {
            // Connections of other plugins are silently ignored, so Close is a no-op for them
            // rather than an error.
            if (!ModuleBasedECPlugin.IsMatchingPluginId(connection))
                return;

            ModuleBasedECPlugin.GetModule<ConnectionModule>(true).Close(connection, extendedParameters);
        }

        public override ECPluginIdentifier GetECPluginIdentifier(ECSession session)
        {
            return ModuleBasedECPlugin.GetModule<ECPluginIdentifierModule>(true).GetECPluginIdentifier(session);
        }

        public override void GetProviderPolicy(RepositoryConnectionServicePolicy policy, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
        {
            ModuleBasedECPlugin.GetModule<PolicyModule>(true).GetProviderPolicy(policy, policyAssertions, extendedParameters);
        }

        public override void GetRepositoryPolicy(RepositoryConnectionServicePolicy policy, RepositoryIdentifier repositoryIdentifier, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
        {
            ModuleBasedECPlugin.GetModule<PolicyModule>(true).GetRepositoryPolicy(policy, repositoryIdentifier, policyAssertions, extendedParameters);
        }

        public override void GetRepositoryConnectionPolicy(RepositoryConnectionServicePolicy policy, RepositoryConnection repositoryConnection, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
        {
            ModuleBasedECPlugin.GetModule<PolicyModule>(true).GetRepositoryConnectionPolicy(policy, repositoryConnection, policyAssertions, extendedParameters); 
        }
      
        public override void GetClassPolicy(RepositoryConnectionServicePolicy policy, RepositoryConnection repositoryConnection, IECClass ecClass, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
        {
            ModuleBasedECPlugin.GetModule<PolicyModule>(true).GetClassPolicy(policy, repositoryConnection, ecClass, policyAssertions, extendedParameters); 
        }
        
        public override void GetInstancePolicy(RepositoryConnectionServicePolicy policy, RepositoryConnection repositoryConnection, IECInstance instance, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
        {
            ModuleBasedECPlugin.GetModule<PolicyModule>(true).GetInstancePolicy(policy, repositoryConnection, instance, policyAssertions, extendedParameters);
        }

        public override void GetInstancePolicy(RepositoryConnectionServicePolicy policy, RepositoryConnection repositoryConnection, ECTypedKey typedKey, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
        {
            ModuleBasedECPlugin.GetModule<PolicyModule>(true).GetInstancePolicy(policy, repositoryConnection, typedKey, policyAssertions, extendedParameters);
        }
        #endregion
    }
}

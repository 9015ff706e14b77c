/*
 * Defines the repository-connection service: it fixes the base service's policy and provider
 * types, inherits provider registration, ordering and policy lookup from ECService, and leaves
 * finding, opening, closing and creating repositories to subclasses. Both constructors only
 * forward to the base, which keys each provider by the ECPlugin ID it reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Extensibility;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;
using Bentley.EC.Plugin;

namespace Bentley.ECSystem.Repository
{
    public abstract class RepositoryConnectionService : ECService<RepositoryConnectionServicePolicy, RepositoryConnectionProvider>
    {
        /// <summary>
        /// Registers each shared implementation found in the extension directory. If none is found,
        /// the base returns early and skips the default-policy check, so a service with no
        /// providers still constructs.
        /// </summary>
        public RepositoryConnectionService() : base()
        { 
        }

        /// <summary>
        /// A null list throws ArgumentNullException. Two different providers that report the same
        /// ECPlugin ID make AddProvider throw ArgumentException. A default policy lacking a value
        /// for any assertion throws ProgrammerException.
        /// </summary>
        public RepositoryConnectionService(IList<RepositoryConnectionProvider> providers) : base(providers)
        {
        }

        public abstract ICollection<RepositoryIdentifier> GetKnownRepositories(ECSession session, IExtendedParameters extendedParameters);

        public abstract ICollection<RepositoryIdentifier> GetKnownRepositories(ECSession session, String pluginID, IExtendedParameters extendedParameters);

        public abstract ICollection<RepositoryConnection> GetOpenConnections(ECSession session, IExtendedParameters extendedParameters);

        public abstract ICollection<RepositoryConnection> GetOpenConnections(ECSession session, String pluginID, IExtendedParameters extendedParameters);

        public abstract ICollection<RepositoryConnection> GetOpenConnections(ECSession session, RepositoryIdentifier repository, IExtendedParameters extendedParameters);

        public abstract RepositoryIdentifier GetIdentifier(ECSession session, String pluginID, String location, IExtendedParameters extendedParameters);

        public abstract ConnectionFormatInfo GetConnectionFormat(ECSession session, String pluginID, bool includeValues, IExtendedParameters extendedParameters);

        public abstract ConnectionState GetState(RepositoryConnection connection, IExtendedParameters extendedParameters);

        public abstract RepositoryConnection Open(ECSession session, String pluginID, String location, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters);

        public abstract RepositoryConnection Open(ECSession session, RepositoryIdentifier repository, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters);

        public abstract void Close(RepositoryConnection connection, IExtendedParameters extendedParameters);

        public abstract ICollection<IECClass> GetCreationProperties(ECSession session, String pluginID, IExtendedParameters extendedParameters);

        public abstract RepositoryIdentifier Create(ECSession session, String pluginID, IECInstance propertiesInstance, IExtendedParameters extendedParameters);
    }
}

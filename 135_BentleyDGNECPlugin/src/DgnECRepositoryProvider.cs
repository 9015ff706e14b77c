using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Collections;
using Bentley.EC.Plugin;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.DGNECPlugin
{
    /// <summary>
    /// The repository side of the DGN EC plug-in: opens connections to a model of a design file (its location
    /// as ECRepositoryConnectionHelper writes it) and closes them.
    /// </summary>
    [ECExtension]
    public class DgnECRepositoryProvider : RepositoryConnectionProvider
    {
        private static readonly List<RepositoryConnection> s_connections = new List<RepositoryConnection>();

        public override ECPluginIdentifier GetECPluginIdentifier(ECSession session)
        {
            return new ECPluginIdentifier(DgnECPersistence.PluginID, "DGN");
        }

        public override ICollection<RepositoryIdentifier> GetKnownRepositories(ECSession session, IExtendedParameters extendedParameters)
        {
            lock (s_connections)
                return s_connections.Where(c => c.Session == session).Select(c => c.RepositoryIdentifier).Distinct().ToList();
        }

        public override ICollection<RepositoryConnection> GetOpenConnections(ECSession session, IExtendedParameters extendedParameters)
        {
            lock (s_connections)
                return s_connections.Where(c => c.Session == session).ToList();
        }

        public override ICollection<RepositoryConnection> GetOpenConnections(ECSession session, RepositoryIdentifier repository, IExtendedParameters extendedParameters)
        {
            lock (s_connections)
                return s_connections.Where(c => c.Session == session && c.RepositoryIdentifier.Equals(repository)).ToList();
        }

        public override RepositoryIdentifier GetIdentifier(ECSession session, string location, IExtendedParameters extendedParameters)
        {
            return new RepositoryIdentifier(DgnECPersistence.PluginID, location, location, null, null);
        }

        public override ConnectionFormatInfo GetConnectionFormat(ECSession session, bool includeValues, IExtendedParameters extendedParameters)
        {
            return new ConnectionFormatInfo();
        }

        public override ConnectionState GetState(RepositoryConnection connection, IExtendedParameters extendedParameters)
        {
            lock (s_connections)
                return s_connections.Contains(connection) ? ConnectionState.Open : ConnectionState.Closed;
        }

        public override RepositoryConnection Open(ECSession session, string location, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters)
        {
            // The model must exist: a location naming a missing file or model fails here.
            bool cacheHandedIn = DgnECPersistence.ConnectionLocation_DgnCacheP_as_IntPtr == location;
            if (DgnECPersistence.ConnectionLocation_DgnModelRefP_as_IntPtr == location || cacheHandedIn)
                ECRepositoryConnectionHelper.GetModel(extendedParameters);
            else
                ECRepositoryConnectionHelper.GetModel(location);
            RepositoryConnection connection = new RepositoryConnection(session, GetIdentifier(session, location, extendedParameters), connectionInfo, location);
            if (null != extendedParameters)
                foreach (string key in extendedParameters.Keys)
                    connection.ExtendedDataValueSetter[key] = extendedParameters[key];
            // the connection is rooted at the model of the cache handed in
            if (cacheHandedIn)
                connection.ExtendedDataValueSetter[DgnECPersistence.ConnectionExtendedParameterKey_DgnModelRefP_as_IntPtr] = ECRepositoryConnectionHelper.ModelRefOf(ECRepositoryConnectionHelper.GetModel(extendedParameters));
            lock (s_connections)
                s_connections.Add(connection);
            return connection;
        }

        public override void Close(RepositoryConnection connection, IExtendedParameters extendedParameters)
        {
            lock (s_connections)
                s_connections.Remove(connection);
            Utils.CloseDgnRepositoryConnection(connection);
        }
    }
}

/*
 * Declares the duplex WCF operations a client uses to list known repositories and open
 * connections, resolve an identifier or connection format, open, query and close a connection, and
 * create a repository from a properties instance. It inherits the policy contract with
 * RepositoryConnectionServicePolicy as the policy type, so one endpoint serves both sets of
 * operations. Every operation declares ExceptionSerializationInfo as its fault detail, so a
 * service error carried in that type reaches the client as
 * FaultException<ExceptionSerializationInfo>.
 */
using System.Collections.Generic;
using System.ServiceModel;

using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Session;

namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// Service contract through which clients discover, open, create and close repository connections.
    /// </summary>
    [ServiceContract (Namespace="http://Bentley.ECSystem.Repository", Name="RepositoryConnectionService", CallbackContract=typeof(IECServiceContractCallback))]
    [ServiceKnownType (typeof(Bentley.Serialization.DynamicType))]
    internal interface IRepositoryConnectionServiceContract : IECServiceContract<RepositoryConnectionServicePolicy>
        {
        /// <summary>
        /// WCF needs a unique name for each operation. This overload keeps the method name, and the
        /// plugin-filtered overload below is published as GetKnownRepositoriesByPluginID, so
        /// renaming either changes what existing clients call.
        /// </summary>
        [OperationContract]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        ICollection<RepositoryIdentifier> GetKnownRepositories (ECSession session, IExtendedParameters extendedParameters);

        [OperationContract (Name="GetKnownRepositoriesByPluginID")]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        ICollection<RepositoryIdentifier> GetKnownRepositories (ECSession session, string pluginID, IExtendedParameters extendedParameters);

        /// <summary>
        /// Three overloads share this method name. On the wire they are told apart as
        /// GetOpenConnections, GetOpenConnectionsByPluginID and GetOpenConnectionsByRepository.
        /// </summary>
        [OperationContract]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        ICollection<RepositoryConnection> GetOpenConnections (ECSession session, IExtendedParameters extendedParameters);

        [OperationContract (Name="GetOpenConnectionsByPluginID")]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        ICollection<RepositoryConnection> GetOpenConnections (ECSession session, string pluginID, IExtendedParameters extendedParameters);

        [OperationContract (Name="GetOpenConnectionsByRepository")]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        ICollection<RepositoryConnection> GetOpenConnections (ECSession session, RepositoryIdentifier repository, IExtendedParameters extendedParameters);

        [OperationContract]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        RepositoryIdentifier GetIdentifier (ECSession session, string pluginID, string location, IExtendedParameters extendedParameters);

        [OperationContract]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        ConnectionFormatInfo GetConnectionFormat (ECSession session, string pluginID, bool includeValues, IExtendedParameters extendedParameters);

        /// <summary>
        /// Only GetState and Close carry the client parameter inspector attribute. Both take an
        /// existing RepositoryConnection as their first argument instead of a session.
        /// </summary>
        [OperationContract]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        ConnectionState GetState (RepositoryConnection connection, IExtendedParameters extendedParameters);

        /// <summary>
        /// Open is the only operation here that produces a RepositoryConnection. The connection it
        /// returns is what GetState and Close later receive.
        /// </summary>
        [OperationContract]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        RepositoryConnection Open (ECSession session, string pluginID, string location, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters);

        [OperationContract]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        void Close (RepositoryConnection connection, IExtendedParameters extendedParameters);

        [OperationContract]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        ICollection<IECClass> GetCreationProperties (ECSession session, string pluginID, IExtendedParameters extendedParameters);

        /// <summary>
        /// Create returns a RepositoryIdentifier, not a RepositoryConnection, so getting a
        /// connection to the new repository takes a separate Open call.
        /// </summary>
        [OperationContract]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        RepositoryIdentifier Create (ECSession session, string pluginID, IECInstance propertiesInstance, IExtendedParameters extendedParameters);
        }
    }

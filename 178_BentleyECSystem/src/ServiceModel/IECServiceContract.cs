/*
 * Defines the generic duplex WCF contract shared by EC services: provider discovery plus policy
 * lookups at provider, repository, connection, class and instance level, each returning the policy
 * type T. Every lookup that returns T comes in a plain form and a form taking params policy
 * assertions. The assertion form is published under its own operation name because WCF refuses two
 * operations with the same name. Callbacks go through IECServiceContractCallback, whose one
 * one-way operation reports that the host has closed. A contract such as the repository connection
 * service fixes T by inheriting this interface.
 */
using System.Collections.Generic;
using System.ServiceModel;

using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.ECSystem.ServiceModel
    {
    /// <summary>
    /// Callback through which the service notifies its clients.
    /// </summary>
    public interface IECServiceContractCallback
        {
        /// <summary>
        /// Called when the service host has closed.
        /// </summary>
        [OperationContract (IsOneWay=true)]
        void ServiceHostHasClosed ();
        }

    /// <summary>
    /// Base service contract exposing provider discovery and policy queries.
    /// </summary>
    /// <typeparam name="T">The policy type returned by the service.</typeparam>
    [ServiceContract (Namespace="http://Bentley.ECSystem", Name="ECService", CallbackContract=typeof(IECServiceContractCallback))]
    public interface IECServiceContract<T> where T : ECPolicy
        {
        /// <summary>
        /// Discovery operations. The collection form and the single-ID form take the session, while
        /// IsProviderRegistered takes only the plugin ID.
        /// </summary>
        [OperationContract]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        ICollection<ECPluginIdentifier> GetECPluginIdentifierCollection (ECSession session);

        [OperationContract]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        bool IsProviderRegistered (string pluginID);

        [OperationContract]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        ECPluginIdentifier GetECPluginIdentifier (ECSession session, string pluginID);

        /// <summary>
        /// The provider-level lookup needs only the plugin ID, with no session or repository. Its
        /// assertion overload is published as GetProviderPolicyByNamedAssertions.
        /// </summary>
        [OperationContract]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        T GetProviderPolicy (string pluginID, IExtendedParameters extendedParameters);

        /// <summary>
        /// params only affects C# callers. The message carries an ordinary string array, so a C#
        /// caller passing no assertions sends an empty one.
        /// </summary>
        [OperationContract (Name="GetProviderPolicyByNamedAssertions")]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        T GetProviderPolicy (string pluginID, IExtendedParameters extendedParameters, params string[] policyAssertions);

        /// <summary>
        /// The repository-level pair is keyed by a RepositoryIdentifier, so it needs no open
        /// connection; the assertion form is GetRepositoryPolicyByNamedAssertions.
        /// </summary>
        [OperationContract]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        T GetRepositoryPolicy (RepositoryIdentifier repositoryIdentifier, IExtendedParameters extendedParameters);

        [OperationContract (Name="GetRepositoryPolicyByNamedAssertions")]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        T GetRepositoryPolicy (RepositoryIdentifier repositoryIdentifier, IExtendedParameters extendedParameters, params string[] policyAssertions);

        /// <summary>
        /// From connection level down, every operation carries the client inspector attribute, and
        /// each one takes a RepositoryConnection as its first argument.
        /// </summary>
        [OperationContract]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        T GetRepositoryConnectionPolicy (RepositoryConnection repositoryConnection, IExtendedParameters extendedParameters);

        [OperationContract (Name="GetRepositoryConnectionPolicyByNamedAssertions")]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        T GetRepositoryConnectionPolicy (RepositoryConnection repositoryConnection, IExtendedParameters extendedParameters, params string[] policyAssertions);

        /// <summary>
        /// The class-level lookups list two client inspectors by type name in one
        /// semicolon-separated string and add a server inspector for the class argument. Because
        /// these are strings rather than typeof, a renamed inspector type is not caught at compile
        /// time.
        /// </summary>
        [OperationContract]
        [AddClientParameterInspectorBehavior ("Bentley.ECSystem.ServiceModel.CreateProxyRepositoryConnectionParameterInspector;Bentley.ECSystem.ServiceModel.CreateProxyClassParameterInspector")]
        [AddServerParameterInspectorBehavior (typeof(RecreateClassParameterInspector))]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        T GetClassPolicy (RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters extendedParameters);

        [OperationContract (Name="GetClassPolicyByNamedAssertions")]
        [AddClientParameterInspectorBehavior ("Bentley.ECSystem.ServiceModel.CreateProxyRepositoryConnectionParameterInspector;Bentley.ECSystem.ServiceModel.CreateProxyClassParameterInspector")]
        [AddServerParameterInspectorBehavior (typeof(RecreateClassParameterInspector))]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        T GetClassPolicy (RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters extendedParameters, params string[] policyAssertions);

        /// <summary>
        /// The batch form returns one policy per class, keyed by IECClass. It uses the same
        /// inspectors as the single-class lookup, and its assertion form is
        /// GetClassesPolicyByNamedAssertions.
        /// </summary>
        [OperationContract]
        [AddClientParameterInspectorBehavior ("Bentley.ECSystem.ServiceModel.CreateProxyRepositoryConnectionParameterInspector;Bentley.ECSystem.ServiceModel.CreateProxyClassParameterInspector")]
        [AddServerParameterInspectorBehavior (typeof(RecreateClassParameterInspector))]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        IDictionary<IECClass, T> GetClassesPolicy (RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters);

        [OperationContract (Name="GetClassesPolicyByNamedAssertions")]
        [AddClientParameterInspectorBehavior ("Bentley.ECSystem.ServiceModel.CreateProxyRepositoryConnectionParameterInspector;Bentley.ECSystem.ServiceModel.CreateProxyClassParameterInspector")]
        [AddServerParameterInspectorBehavior (typeof(RecreateClassParameterInspector))]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        IDictionary<IECClass, T> GetClassesPolicy (RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters, params string[] policyAssertions);

        /// <summary>
        /// GetInstancePolicy has four overloads. This keyed form keeps the method name, and the
        /// others are GetInstancePolicyByNamedAssertions, GetInstancePolicyByInstance and
        /// GetInstancePolicyByInstanceAndNamedAssertions. The instance lookups carry no server
        /// inspector.
        /// </summary>
        [OperationContract]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        T GetInstancePolicy (RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters extendedParameters);

        [OperationContract (Name="GetInstancePolicyByNamedAssertions")]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        T GetInstancePolicy (RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters extendedParameters, params string[] policyAssertions);

        /// <summary>
        /// The batch form by ECTypedKey returns a dictionary keyed by ECTypedKey. Its assertion
        /// form is GetInstancesPolicyByNamedAssertions.
        /// </summary>
        [OperationContract]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        IDictionary<ECTypedKey, T> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters);

        [OperationContract (Name="GetInstancesPolicyByNamedAssertions")]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        IDictionary<ECTypedKey, T> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters, params string[] policyAssertions);

        /// <summary>
        /// Takes the instance itself instead of its ECTypedKey, and like the keyed form carries
        /// only the connection inspector.
        /// </summary>
        [OperationContract (Name="GetInstancePolicyByInstance")]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        T GetInstancePolicy (RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters extendedParameters);

        [OperationContract (Name="GetInstancePolicyByInstanceAndNamedAssertions")]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        T GetInstancePolicy (RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters extendedParameters, params string[] policyAssertions);

        /// <summary>
        /// The batch form by instance returns a dictionary keyed by IECInstance. It is published as
        /// GetInstancesPolicyByInstance, with the assertion form as
        /// GetInstancesPolicyByInstanceAndNamedAssertions.
        /// </summary>
        [OperationContract (Name="GetInstancesPolicyByInstance")]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        IDictionary<IECInstance, T> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters);

        [OperationContract (Name="GetInstancesPolicyByInstanceAndNamedAssertions")]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        IDictionary<IECInstance, T> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters, params string[] policyAssertions);

        /// <summary>
        /// Unlike the other operations, this returns classes, not policies. It takes schemas plus
        /// assertions and has no plain form. The client pairs the connection inspector with a
        /// schema inspector, and the server adds a schema inspector in place of the class one.
        /// </summary>
        [OperationContract]
        [AddClientParameterInspectorBehavior ("Bentley.ECSystem.ServiceModel.CreateProxyRepositoryConnectionParameterInspector;Bentley.ECSystem.ServiceModel.CreateProxySchemaParameterInspector")]
        [AddServerParameterInspectorBehavior (typeof(RecreateSchemaParameterInspector))]
        [FaultContract (typeof(ExceptionSerializationInfo))]
        IEnumerable<IECClass> GetClassesSupportingPolicyAssertions (RepositoryConnection repositoryConnection, ICollection<IECSchema> schemas, IExtendedParameters extendedParameters, params string[] policyAssertions);
        }
    }

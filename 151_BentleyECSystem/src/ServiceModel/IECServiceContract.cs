using System.Collections;
using System.Collections.Generic;
using Bentley.Serialization;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.Exceptions;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Extensibility;
using Schema = Bentley.ECObjects.Schema;
using ECInstance = Bentley.ECObjects.Instance;

namespace Bentley.ECSystem.ServiceModel
	{
	using ServiceModel = System.ServiceModel;

	// Service Callback Contract
	public interface IECServiceContractCallback
		{
		/// <summary>
		/// One-way notice that the service host has closed, so the client can drop its channel
		/// instead of waiting for faults.
		/// </summary>
		[ServiceModel.OperationContract (IsOneWay = true)]
		void ServiceHostHasClosed();
		}

	// Service contract.
	[ServiceModel.ServiceContract (Namespace = "http://Bentley.ECSystem",
								   Name = "ECService",
								   CallbackContract = typeof (IECServiceContractCallback))]
	public interface IECServiceContract<T> where T : ECPolicy
		{
		#region GetECPluginIdentifierCollection Operations

		/// <summary>
		/// Gets a collection of <see cref="ECPluginIdentifier"/>s.
		/// Which ECPlugins are installed.
		/// </summary>
		/// <param name="session">An open <see cref="Bentley.ECSystem.Session.ECSession"/>.</param>
		/// <returns>A collection of open <see cref="ECPluginIdentifier"/>s.</returns>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		ICollection<ECPluginIdentifier> GetECPluginIdentifierCollection (Bentley.ECSystem.Session.ECSession session);

		#endregion GetECPluginIdentifierCollection Operations

		// Other ECSystem related methods...

		/// <summary>
		/// Determine whether a provider with the specified id exists.
		/// </summary>
		/// <param name="pluginID">An <see cref="ECPluginIdentifier.ID"/>.</param>
		/// <returns>True if the specified id is known; otherwise, false.</returns>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		bool IsProviderRegistered (string pluginID);

		/// <summary>
		/// Returns the <see cref="ECPluginIdentifier"/> for the open session handled by the passed ECPlugin ID.
		/// </summary>
		/// <param name="pluginID">An <see cref="ECPluginIdentifier.ID"/>.</param>
		/// <param name="session">An open <see cref="Bentley.ECSystem.Session.ECSession"/>.</param>
		/// <returns>An open <see cref="ECPluginIdentifier"/>.</returns>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		ECPluginIdentifier GetECPluginIdentifier (Bentley.ECSystem.Session.ECSession session, string pluginID);

        /// <summary>
		/// Gets the <see cref="ECPolicy"/> for the given
		/// configuration owned by the ECPlugin of the given ID.
		/// </summary>
		/// <param name="pluginID">An <see cref="ECPluginIdentifier.ID"/>.</param>
		/// <param name="extendedParameters">Should be null or an empty collection.</param>
		/// <returns>The ECPolicy for the given ECPlugin.</returns>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		T GetProviderPolicy (string pluginID, IExtendedParameters extendedParameters);

		/// <summary>
		/// Gets the <see cref="ECPolicy"/> for the given provider ID handling the given configuration names.
		/// </summary>
		/// <param name="pluginID">An <see cref="ECPluginIdentifier.ID"/>.</param>
		/// <param name="extendedParameters">Should be null or an empty collection.</param>
		/// <param name="policyAssertions">The policy assertions to combine into an ECPolicy.</param>
		/// <returns>An ECPolicy for the given configuration names.</returns>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract (Name = "GetProviderPolicyByNamedAssertions")]
		T GetProviderPolicy (string pluginID, IExtendedParameters extendedParameters,
			params string[] policyAssertions);

		/// <summary>
		/// Gets the <see cref="ECPolicy"/> for the given <see cref="RepositoryConnection"/>.
		/// </summary>
		/// <param name="repositoryIdentifier">A <see cref="RepositoryIdentifier"/> from a RepositoryConnection.</param>
		/// <param name="extendedParameters">Should be null or an empty collection.</param>
		/// <returns>The ECPolicy with default proxies for the given RepositoryConnection.</returns>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		T GetRepositoryPolicy (RepositoryIdentifier repositoryIdentifier, IExtendedParameters extendedParameters);

		/// <summary>
		/// Gets the <see cref="ECPolicy"/> for the given
		/// <see cref="RepositoryIdentifier">RepositoryIdentifier</see> and configuration.
		/// </summary>
		/// <param name="repositoryIdentifier">
		/// A <see cref="RepositoryIdentifier"/> from a RepositoryConnection.
		/// </param>
		/// <param name="extendedParameters">Should be null or an empty collection.</param>
		/// <param name="policyAssertions">The policy assertions to combine into an ECPolicy.</param>
		/// <returns>The ECPolicy for the given RepositoryConnection.</returns>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract (Name = "GetRepositoryPolicyByNamedAssertions")]
		T GetRepositoryPolicy (RepositoryIdentifier repositoryIdentifier,
			IExtendedParameters extendedParameters, params string[] policyAssertions);

		/// <summary>
		/// Gets the <see cref="ECPolicy"/> for the given <see cref="RepositoryConnection"/>.
		/// </summary>
		/// <param name="repositoryConnection">An open <see cref="RepositoryConnection"/>.</param>
		/// <param name="extendedParameters">Should be null or an empty collection.</param>
		/// <returns>The ECPolicy with default proxies for the given RepositoryConnection.</returns>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		T GetRepositoryConnectionPolicy (RepositoryConnection repositoryConnection,
			IExtendedParameters extendedParameters);

		/// <summary>
		/// Gets the <see cref="ECPolicy"/> for the given
		/// <see cref="RepositoryIdentifier">RepositoryIdentifier</see> and configuration.
		/// </summary>
		/// <param name="repositoryConnection">An open <see cref="RepositoryConnection"/>.</param>
		/// <param name="extendedParameters">Should be null or an empty collection.</param>
		/// <param name="policyAssertions">The policy assertions to combine into an ECPolicy.</param>
		/// <returns>The ECPolicy for the given RepositoryConnection.</returns>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract (Name = "GetRepositoryConnectionPolicyByNamedAssertions")]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		T GetRepositoryConnectionPolicy (RepositoryConnection repositoryConnection,
			IExtendedParameters extendedParameters, params string[] policyAssertions);

		/// <summary>
		/// Gets the <see cref="ECPolicy"/> for the given Session and <see cref="ECObjects.Schema.IECClass"/>.
		/// </summary>
		/// <param name="repositoryConnection">An open <see cref="RepositoryConnection"/>.</param>
		/// <param name="ecClass">An <see cref="ECObjects.Schema.IECClass"/>.</param>
		/// <param name="extendedParameters">Should be null or an empty collection.</param>
		/// <returns>The ECPolicy for the given Session and IECClass.</returns>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		[AddClientParameterInspectorBehavior ("Bentley.ECSystem.ServiceModel.CreateProxyRepositoryConnectionParameterInspector;Bentley.ECSystem.ServiceModel.CreateProxyClassParameterInspector")]
		[AddServerParameterInspectorBehavior (typeof (RecreateClassParameterInspector))]
		T GetClassPolicy (RepositoryConnection repositoryConnection, ECObjects.Schema.IECClass ecClass,
			IExtendedParameters extendedParameters);

		/// <summary>
		/// Gets the <see cref="ECPolicy"/> for the given provider, configuration, and IECClass.
		/// </summary>
		/// <param name="repositoryConnection">An open <see cref="RepositoryConnection"/>.</param>
		/// <param name="ecClass">An <see cref="ECObjects.Schema.IECClass"/>.</param>
		/// <param name="extendedParameters">Should be null or an empty collection.</param>
		/// <param name="policyAssertions">The policy assertions to combine into an ECPolicy.</param>
		/// <returns>An ECPolicy for the given IECClass</returns>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract (Name = "GetClassPolicyByNamedAssertions")]
		[AddClientParameterInspectorBehavior ("Bentley.ECSystem.ServiceModel.CreateProxyRepositoryConnectionParameterInspector;Bentley.ECSystem.ServiceModel.CreateProxyClassParameterInspector")]
		[AddServerParameterInspectorBehavior (typeof (RecreateClassParameterInspector))]
		T GetClassPolicy (RepositoryConnection repositoryConnection, ECObjects.Schema.IECClass ecClass,
			IExtendedParameters extendedParameters, params string[] policyAssertions);

		/// <summary>
		/// Gets a mapping from each of the passed IECClass to its combined configuration policy,
		/// given an open connection to an <see cref="RepositoryConnection"/>.
		/// </summary>
		/// <param name="repositoryConnection">An open <see cref="RepositoryConnection"/>.</param>
		/// <param name="ecClasses">
		/// A collection of <see cref="Schema.IECClass"/>s.
		/// </param>
		/// <param name="extendedParameters">
		/// Should be null or an empty collection.
		/// </param>
		/// <returns>
		/// An <see cref="IDictionary"/> of <see cref="T"/>s.
		/// </returns>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		[AddClientParameterInspectorBehavior ("Bentley.ECSystem.ServiceModel.CreateProxyRepositoryConnectionParameterInspector;Bentley.ECSystem.ServiceModel.CreateProxyClassParameterInspector")]
		[AddServerParameterInspectorBehavior (typeof (RecreateClassParameterInspector))]
		IDictionary<Schema.IECClass, T> GetClassesPolicy (RepositoryConnection repositoryConnection,
			ICollection<Schema.IECClass> ecClasses, IExtendedParameters extendedParameters);

		/// <summary>
		/// Gets a mapping for each passed IECClass to its combined policy across the given policy assertions.
		/// </summary>
		/// <param name="repositoryConnection">An open <see cref="RepositoryConnection"/>.</param>
		/// <param name="ecClasses">
		/// A collection of <see cref="Schema.IECClass"/>s.
		/// </param>
		/// <param name="extendedParameters">
		/// Should be null or an empty collection.
		/// </param>
		/// <param name="policyAssertions">The policy assertions to combine into an ECPolicy.</param>
		/// <returns>
		/// A collection of the IECClass's from <paramref name="ecClasses"/> which
		/// contain at least 1 of the given policy assertions.
		/// </returns>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract (Name = "GetClassesPolicyByNamedAssertions")]
		[AddClientParameterInspectorBehavior ("Bentley.ECSystem.ServiceModel.CreateProxyRepositoryConnectionParameterInspector;Bentley.ECSystem.ServiceModel.CreateProxyClassParameterInspector")]
		[AddServerParameterInspectorBehavior (typeof (RecreateClassParameterInspector))]
		IDictionary<Schema.IECClass, T> GetClassesPolicy (RepositoryConnection repositoryConnection,
			ICollection<Schema.IECClass> ecClasses,
			IExtendedParameters extendedParameters, params string[] policyAssertions);

		/// <summary>
		/// Gets the <see cref="ECPolicy"/> for the given Repository and <see cref="ECTypedKey"/>.
		/// </summary>
		/// <param name="repositoryConnection">An open <see cref="RepositoryConnection"/>.</param>
		/// <param name="typedKey">An <see cref="ECTypedKey"/>.</param>
		/// <param name="extendedParameters">Should be null or an empty collection.</param>
		/// <returns>The ECPolicy for the given Repository and ECTypedKey.</returns>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		T GetInstancePolicy (RepositoryConnection repositoryConnection,
			ECTypedKey typedKey, IExtendedParameters extendedParameters);

		/// <summary>
		/// Gets the <see cref="ECPolicy"/> for the given Repository, configuration, and <see cref="ECTypedKey"/>.
		/// </summary>
		/// <param name="repositoryConnection">An open <see cref="RepositoryConnection"/>.</param>
		/// <param name="typedKey">An <see cref="ECTypedKey"/>.</param>
		/// <param name="extendedParameters">Should be null or an empty collection.</param>
		/// <param name="policyAssertions">The policy assertions to combine into an ECPolicy.</param>
		/// <returns>An ECPolicy for the given ECTypedKey.</returns>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract (Name = "GetInstancePolicyByNamedAssertions")]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		T GetInstancePolicy (RepositoryConnection repositoryConnection,
			ECTypedKey typedKey, IExtendedParameters extendedParameters, params string[] policyAssertions);

		/// <summary>
		/// Gets a mapping from each of the passed <see cref="ECTypedKey"/> to its
		/// combined configuration policy, given an open connection to an <see cref="RepositoryConnection"/>.
		/// </summary>
		/// <param name="repositoryConnection">An open <see cref="RepositoryConnection"/>.</param>
		/// <param name="typedKeys">
		/// A collection of <see cref="ECTypedKey"/>s from <paramref name="repositoryConnection"/>.
		/// </param>
		/// <param name="extendedParameters">
		/// Should be null or an empty collection.
		/// </param>
		/// <returns>
		/// An <see cref="IDictionary"/> of <see cref="T"/>s.
		/// </returns>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		IDictionary<ECTypedKey, T> GetInstancesPolicy (RepositoryConnection repositoryConnection,
			ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters);

		/// <summary>
		/// Gets a mapping for each passed <see cref="ECTypedKey"/> to its combined policy
		/// across the given policy assertions.
		/// </summary>
		/// <param name="repositoryConnection">An open <see cref="RepositoryConnection"/>.</param>
		/// <param name="typedKeys">
		/// A collection of <see cref="ECTypedKey"/>s from <paramref name="repositoryConnection"/>.
		/// </param>
		/// <param name="extendedParameters">
		/// Should be null or an empty collection.
		/// </param>
		/// <param name="policyAssertions">The policy assertions to combine into an ECPolicy.</param>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract (Name = "GetInstancesPolicyByNamedAssertions")]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		IDictionary<ECTypedKey, T> GetInstancesPolicy (RepositoryConnection repositoryConnection,
			ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters,
			params string[] policyAssertions);

		/// <summary>
		/// Has a distinct operation name because WCF needs a unique name for each overload; the
		/// parameter inspector turns the connection into a proxy before it is sent.
		/// </summary>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract (Name = "GetInstancePolicyByInstance")]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		T GetInstancePolicy (RepositoryConnection repositoryConnection,
			ECInstance.IECInstance instance, IExtendedParameters extendedParameters);

		/// <summary>
		/// Named assertions are combined into one policy, as in the key-based overloads; this
		/// overload needs its own operation name.
		/// </summary>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract (Name = "GetInstancePolicyByInstanceAndNamedAssertions")]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		T GetInstancePolicy (RepositoryConnection repositoryConnection,
			ECInstance.IECInstance instance, IExtendedParameters extendedParameters,
			params string[] policyAssertions);

		/// <summary>
		/// Returns one policy for each instance passed; a dictionary keyed by instances depends on
		/// how instances compare for equality.
		/// </summary>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract (Name = "GetInstancesPolicyByInstance")]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		IDictionary<ECInstance.IECInstance, T> GetInstancesPolicy (RepositoryConnection repositoryConnection,
			ICollection<ECInstance.IECInstance> instances, IExtendedParameters extendedParameters);

		/// <summary>
		/// Batch form with named assertions; its operation name must stay unique among the
		/// GetInstancesPolicy overloads.
		/// </summary>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract (Name = "GetInstancesPolicyByInstanceAndNamedAssertions")]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		IDictionary<ECInstance.IECInstance, T> GetInstancesPolicy (RepositoryConnection repositoryConnection,
			ICollection<ECInstance.IECInstance> instances, IExtendedParameters extendedParameters,
			params string[] policyAssertions);

		/// <summary>
		/// The client inspector turns the connection and schemas into proxies before sending, and
		/// the server inspector rebuilds the schemas; the two must be kept in step.
		/// </summary>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		[AddClientParameterInspectorBehavior ("Bentley.ECSystem.ServiceModel.CreateProxyRepositoryConnectionParameterInspector;Bentley.ECSystem.ServiceModel.CreateProxySchemaParameterInspector")]
		[AddServerParameterInspectorBehavior (typeof (RecreateSchemaParameterInspector))]
		IEnumerable<Schema.IECClass> GetClassesSupportingPolicyAssertions (RepositoryConnection repositoryConnection,
			ICollection<Schema.IECSchema> schemas, IExtendedParameters extendedParameters,
			params string[] policyAssertions);
		}
	}

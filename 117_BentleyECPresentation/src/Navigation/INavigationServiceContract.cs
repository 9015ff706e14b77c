using System.Collections.Generic;
using System.Collections;
using System.ServiceModel;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.ServiceModel;
using Bentley.Collections;
using Bentley.Serialization;

namespace Bentley.EC.Presentation.Navigation
{
	/// <summary>
	/// Presentation navigation service contract.
	/// </summary>
	[ServiceContract (Namespace = "http://Bentley.EC.Presentation", Name = "NavigationService", CallbackContract = typeof (IECServiceContractCallback))]
	[ServiceKnownType (typeof (DynamicType))]
	internal interface INavigationServiceContract : IECServiceContract<NavigationServicePolicy>
	{
		/// <summary>
		/// Retrieves the root nodes.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="pageSize">Number of nodes to send to optimize loading on client side.</param>
		/// <param name="extendedParameters">The extended parameters.</param>
		/// <returns>List of root nodes.</returns>
		[OperationContract]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		NavigationResults GetRootNodes (ECSession session, int pageSize, IExtendedParameters extendedParameters);

		/// <summary>
		/// Get node's children.
		/// </summary>
		/// <param name="connection">Connection to the repository.</param>
		/// <param name="ecNavNode">Parent node.</param>
		/// <param name="pageSize">Number of nodes to send to optimize loading on client side.</param>
		/// <returns>Child items of the given node.</returns>
		[OperationContract]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		NavigationResults GetChildren (RepositoryConnection connection, NavNode ecNavNode, int pageSize);

		/// <summary>
		/// Get node's children.
		/// </summary>
		/// <param name="connection">Connection to the repository.</param>
		/// <param name="ecNavNode">Parent node.</param>
		/// <param name="pageSize">Number of nodes to send to optimize loading on client side.</param>
		/// <param name="extendedParameters">Extended parameters.</param>
		/// <returns>Child items of the given node.</returns>
		[OperationContract (Name = "GetChildrenEx")]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		NavigationResults GetChildren (RepositoryConnection connection, NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters);

		/// <summary>
		/// Get node parent.
		/// </summary>
		/// <param name="connection">Connection to the repository.</param>
		/// <param name="ecNavNode">Node for which parent should be retrieved.</param>
		/// <param name="extendedParameters">Extended parameters.</param>
		/// <returns>Parent node.</returns>
		[OperationContract]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		NavNode GetParent (RepositoryConnection connection, NavNode ecNavNode, IExtendedParameters extendedParameters);

		/// <summary>
		/// Gets the node from key.
		/// </summary>
		/// <param name="connection">Connection to the repository.</param>
		/// <param name="key">The key of the node.</param>
		/// <returns>Node corresponding to the given key.</returns>
		[OperationContract]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		NavNode GetNodeFromKey (RepositoryConnection connection, ECTypedKey key);

		/// <summary>
		/// Gets the node from key.
		/// </summary>
		/// <param name="connection">Connection to the repository.</param>
		/// <param name="key">The key.</param>
		/// <param name="extendedParameters">The extended parameters.</param>
		/// <returns>Node corresponding to the given key.</returns>
		[OperationContract (Name = "GetNodeFromKeyEx")]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		NavNode GetNodeFromKey (RepositoryConnection connection, ECTypedKey key, IExtendedParameters extendedParameters);

		/// <summary>
		/// Retrieves node from key relative to given parent.
		/// If parent is null then the node will be searched on all levels.
		/// </summary>
		/// <param name="connection">Connection to the repository.</param>
		/// <param name="parent">Parent node.</param>
		/// <param name="key">The key of the node that should be found.</param>
		/// <param name="extendedParameters">Extended parameters.</param>
		/// <returns>Node corresponding to the given key.</returns>
		[OperationContract (Name = "GetNodeFromKeyByParentEx")]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		NavNode GetNodeFromKey (RepositoryConnection connection, NavNode parent, ECTypedKey key, IExtendedParameters extendedParameters);

		/// <summary>
		/// Gets the node by its moniker.
		/// </summary>
		/// <param name="connection">Connection to the repository.</param>
		/// <param name="moniker">The moniker.</param>
		/// <returns>Node corresponding to the given node.</returns>
		[OperationContract]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		NavNode GetNodeByMoniker (RepositoryConnection connection, string moniker);

		/// <summary>
		/// Gets the node by its moniker.
		/// </summary>
		/// <param name="connection">Connection to the repository.</param>
		/// <param name="moniker">The moniker.</param>
		/// <param name="extendedParameters">The extended parameters.</param>
		/// <returns>Node corresponding to the given moniker.</returns>
		[OperationContract (Name = "GetNodeByMonikerEx")]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		NavNode GetNodeByMoniker (RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters);

		/// <summary>
		/// Gets the moniker by node.
		/// </summary>
		/// <param name="connection">Connection to the repository.</param>
		/// <param name="navNode">The node to get the moniker for.</param>
		/// <returns>Moniker for the given node.</returns>
		[OperationContract]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		string GetMonikerByNode (RepositoryConnection connection, NavNode navNode);

		/// <summary>
		/// Gets the moniker by node.
		/// </summary>
		/// <param name="connection">Connection to the repository.</param>
		/// <param name="navNode">The node to get the moniker for.</param>
		/// <param name="extendedParameters">The extended parameters.</param>
		/// <returns>Moniker for the given node.</returns>
		[OperationContract (Name = "GetMonikerByNodeEx")]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		string GetMonikerByNode (RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters);

		/// <summary>
		/// Gets the display path of a navigation node
		/// </summary>
		/// <param name="connection">Connection to the repository.</param>
		/// <param name="navNode">The navigation node that the display path will be computed for.</param>
		/// <returns></returns>
		[OperationContract]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		string GetDisplayPath (RepositoryConnection connection, NavNode navNode);

		/// <summary>
		/// Gets the display path of a navigation node
		/// </summary>
		/// <param name="connection">Connection to the repository.</param>
		/// <param name="navNode">The navigation node that the display path will be computed for.</param>
		/// <param name="extendedParameters">The extended parameters.</param>
		/// <returns></returns>
		[OperationContract (Name = "GetDisplayPathEx")]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		string GetDisplayPath (RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters);

		/// <summary>
		/// Returns ECClass objects describing Tree Presentation Options in the repository.
		/// </summary>
		/// <param name="connection">Repository connection.</param>
		/// <returns>A collection of ECClass objects describing Presentation Options</returns>
		[OperationContract]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		ICollection<ECObjects.Schema.IECClass> GetTreePresentationOptionsInfo (RepositoryConnection connection);

		/// <summary>
		/// Returns ECClass objects describing Tree Presentation Options in the repository.
		/// </summary>
		/// <param name="connection">Repository connection.</param>
		/// <param name="extendedParameters">The extended parameters.</param>
		/// <returns>A collection of ECClass objects describing Presentation Options</returns>
		[OperationContract (Name = "GetTreePresentationOptionsInfoEx")]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		ICollection<ECObjects.Schema.IECClass> GetTreePresentationOptionsInfo (RepositoryConnection connection, IExtendedParameters extendedParameters);
	}
}

/*
 * Declares the internal duplex WCF contract for browsing a tree of NavNode objects. Root nodes
 * come from an ECSession, and every other operation works over a RepositoryConnection: stepping to
 * children or parent, resolving a node from a typed key or a moniker, turning a node back into a
 * moniker or a display path, and fetching tree presentation option info as IECClass collections.
 * Overloads share a C# name, but each Ex variant is given its own wire Name, since WCF needs
 * unique operation names. Every operation declares ExceptionSerializationInfo as its fault detail
 * type.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Bentley.ECSystem.ServiceModel;
using Bentley.Serialization;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.Element;
using Bentley.EC.Persistence.ServiceModel;


#pragma warning disable 1591 //disable warnings for no XML comment
namespace Bentley.EC.Presentation.Navigation
{
    /// <summary>
    /// Navigation service contract
    /// </summary>
    [ServiceContract (Namespace = "http://Bentley.EC.Presentation", Name = "NavigationService", CallbackContract = typeof(IECServiceContractCallback))]
    [ServiceKnownType (typeof(DynamicType))]
    internal interface INavigationServiceContract : IECServiceContract < NavigationServicePolicy >
        {
        /// <summary>
        /// This is the only operation in the contract that starts from an ECSession instead of a
        /// RepositoryConnection, and the only one without the client parameter inspector. It
        /// returns nodes in a PageableContainer and passes pageSize along.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute (typeof(ExceptionSerializationInfo))]
        PageableContainer < NavNode > GetRootNodes (ECSession session, int pageSize, IExtendedParameters extendedParameters);

        /// <summary>
        /// Takes the parent node itself, so a client walks the tree by passing each returned
        /// NavNode back in. pageSize travels with the request as it does for root nodes.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute (typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        PageableContainer < NavNode > GetChildren (RepositoryConnection connection, NavNode ecNavNode, int pageSize);

        /// <summary>
        /// Extended-parameter variant, published as GetChildrenEx to keep wire names unique.
        /// </summary>
        [OperationContract (Name = "GetChildrenEx")]
        [FaultContractAttribute (typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        PageableContainer < NavNode > GetChildren (RepositoryConnection connection, NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters);

        /// <summary>
        /// Reverse step of GetChildren. It exists only in the extended form, so it keeps its
        /// default wire name.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute (typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        NavNode GetParent (RepositoryConnection connection, NavNode ecNavNode, IExtendedParameters extendedParameters);

        /// <summary>
        /// Starts from an ECTypedKey instead of a NavNode.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute (typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        NavNode GetNodeFromKey (RepositoryConnection connection, ECTypedKey key);

        /// <summary>
        /// Same lookup with extended parameters, published as GetNodeFromKeyEx.
        /// </summary>
        [OperationContract (Name = "GetNodeFromKeyEx")]
        [FaultContractAttribute (typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        NavNode GetNodeFromKey (RepositoryConnection connection, ECTypedKey key, IExtendedParameters extendedParameters);

        /// <summary>
        /// Third GetNodeFromKey overload, which also takes the parent NavNode. It needs its own
        /// wire name, GetNodeFromKeyByParentEx, distinct from both other overloads.
        /// </summary>
        [OperationContract (Name = "GetNodeFromKeyByParentEx")]
        [FaultContractAttribute (typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        NavNode GetNodeFromKey (RepositoryConnection connection, NavNode parent, ECTypedKey key, IExtendedParameters extendedParameters);

        /// <summary>
        /// Resolves a node from a moniker string. GetMonikerByNode goes the opposite direction.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute (typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        NavNode GetNodeByMoniker (RepositoryConnection connection, string moniker);

        /// <summary>
        /// Extended variant, published as GetNodeByMonikerEx.
        /// </summary>
        [OperationContract (Name = "GetNodeByMonikerEx")]
        [FaultContractAttribute (typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        NavNode GetNodeByMoniker(RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters);

        /// <summary>
        /// Produces the moniker string for a node, which GetNodeByMoniker accepts back.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        string GetMonikerByNode(RepositoryConnection connection, NavNode navNode);

        /// <summary>
        /// Extended variant, wire name GetMonikerByNodeEx.
        /// </summary>
        [OperationContract (Name = "GetMonikerByNodeEx")]
        [FaultContractAttribute (typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        string GetMonikerByNode(RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns a display path string for the node, a separate result from its moniker.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        string GetDisplayPath (RepositoryConnection connection, NavNode navNode);

        /// <summary>
        /// Extended variant, published as GetDisplayPathEx.
        /// </summary>
        [OperationContract(Name = "GetDisplayPathEx")]
        [FaultContractAttribute(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        string GetDisplayPath (RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters);

        /// <summary>
        /// Takes only a connection and no node, and returns a collection of IECClass.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        ICollection < IECClass > GetTreePresentationOptionsInfo (RepositoryConnection connection);

        /// <summary>
        /// Published as GetTreePresentationOptionsInfoEx, following the same plain/Ex pairing as
        /// the other overloads.
        /// </summary>
        [OperationContract (Name = "GetTreePresentationOptionsInfoEx")]
        [FaultContractAttribute(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        ICollection < IECClass > GetTreePresentationOptionsInfo (RepositoryConnection connection, IExtendedParameters extendedParameters);
        }

    #pragma warning restore 1591 //restore warnings for no XML comment
}

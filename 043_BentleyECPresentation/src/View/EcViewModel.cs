/*
 * Declares the duplex WCF view contract, which returns ECView results either for the root from an
 * ECSession or for a navigation node over a RepositoryConnection. The file also declares the
 * ECAlign enum for cell text alignment, whose members take the default values Left 0, Right 1 and
 * Center 2.
 */
using System.ServiceModel;
using Bentley.ECSystem.ServiceModel;
using Bentley.Serialization;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.ServiceModel;

#pragma warning disable 1591 //disable warnings for no XML comment
namespace Bentley.EC.Presentation.View
{
    /// <summary>
    /// View service contract
    /// </summary>
    [ServiceContract (Namespace = "http://Bentley.EC.Presentation", Name = "ViewService", CallbackContract = typeof(IECServiceContractCallback))]
    [ServiceKnownType (typeof(DynamicType))]
    interface IViewServiceContract : IECServiceContract < ViewServicePolicy >
        {
        /// <summary>
        /// Starts from a session and, unlike GetView, attaches no client parameter inspector.
        /// requiredFields is sent as a string array.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(ExceptionSerializationInfo))]
        ECView GetRootView (ECSession session, string[] requiredFields, IExtendedParameters extendedParameters);

        /// <summary>
        /// Takes the NavNode type from the navigation contract, so a node returned by GetChildren
        /// or GetNodeFromKey can be passed here to get its view.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        ECView GetView (RepositoryConnection connection, EC.Presentation.Navigation.NavNode navNode, string [] requiredFields, IExtendedParameters extendedParameters);    
        }

    /// <summary>
    /// Cell text align.
    /// </summary>
    public enum ECAlign
        {
        /// <summary>
        /// Left align.
        /// </summary>
        Left,
        /// <summary>
        /// Right align.
        /// </summary>
        Right,
        /// <summary>
        /// Center align.
        /// </summary>
        Center,
        }
#pragma warning restore 1591 //restore warnings for no XML comment
}

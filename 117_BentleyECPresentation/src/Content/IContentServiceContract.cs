using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.ServiceModel;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Bentley.EC.Presentation.Content
{
    /// <summary>
    /// Content ListSource connection based service
    /// </summary>
    /// <intf_ver>N/A</intf_ver>
    [ServiceKnownType(typeof(Bentley.Serialization.DynamicType))]
    [ServiceContract(Namespace = "http://Bentley.EC.Presentation", Name = "ContentService", CallbackContract = typeof(IECServiceContractCallback))]
    internal interface IContentServiceContract : IECServiceContract<ContentServicePolicy>
    {
        /// <summary>
        /// Gets the root contents
        /// </summary>
        /// <param name="session">The ECUserID session token</param>
        /// <param name="contentGroup">Content group specifying the content group for the requested content</param>
        /// <param name="pageSize">The size of a logical block for the requesting client</param>
        /// <param name="extendedParameters">(Optional) extendedParameters container to pass any parameters the provider might have.
        /// Recommended for utilizing IECProviderFilters or similar filtering scenarios.
        /// Implementing providers must always attempt to access extended parameters, yet be able to handle
        /// the free-parameter scenario where extendedParameters is null or doesn't contain the values they are looking for.
        /// Calling applications can pass data by concatenating generic IDictionary with IExtendedParameters.</param>
        /// <returns>Returns the requested content page</returns>
        [OperationContract, FaultContract(typeof(ExceptionSerializationInfo))]
        ContentServicePageableContainer GetRootContents(ECSession session, Bentley.EC.Presentation.View.ContentGroup contentGroup, int pageSize, IExtendedParameters extendedParameters);
        
        /// <summary>
        /// Gets the contents
        /// </summary>
        /// <param name="connection">The http connection</param>
        /// <param name="contentGroup">Content group specifying the content group for the requested content</param>
        /// <param name="selectionControl">The selection using which the contents are calculated - 
        /// usually dependent content is filtered using the content returned from the selection control</param>
        /// <param name="pageSize">The size of a logical block for the requesting client</param>
        /// <returns>Returns the requested content page</returns>
        [OperationContract, FaultContract(typeof(ExceptionSerializationInfo)), AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        ContentServicePageableContainer GetContents(RepositoryConnection connection, Bentley.EC.Presentation.View.ContentGroup contentGroup, IAUISelectionControl selectionControl, int pageSize);
        
        /// <summary>
        /// Gets the contents
        /// </summary>
        /// <param name="connection">The http connection</param>
        /// <param name="contentGroup">Content group specifying the content group for the requested content</param>
        /// <param name="selectionControl">The selection using which the contents are calculated - 
        /// usually dependent content is filtered using the content returned from the selection control</param>
        /// <param name="pageSize">The size of a logical block for the requesting client</param>
        /// <param name="extendedParameters">(Optional) extendedParameters container to pass any parameters the provider might have.
        /// Recommended for utilizing IECProviderFilters or similar filtering scenarios.
        /// Implementing providers must always attempt to access extended parameters, yet be able to handle
        /// the free-parameter scenario where extendedParameters is null or doesn't contain the values they are looking for.
        /// Calling applications can pass data by concatenating generic IDictionary with IExtendedParameters.</param>
        /// <returns>Returns the requested content page</returns>
        [OperationContract(Name = "GetContentsEx"), FaultContract(typeof(ExceptionSerializationInfo)), AddClientParameterInspectorBehavior(typeof(CreateProxyRepositoryConnectionParameterInspector))]
        ContentServicePageableContainer GetContents(RepositoryConnection connection, Bentley.EC.Presentation.View.ContentGroup contentGroup, IAUISelectionControl selectionControl, int pageSize, IExtendedParameters extendedParameters);
        
        /// <summary>
        /// Commits the changes to the Client through the server
        /// </summary>
        /// <param name="container">The ContentContainer - cannot be null</param>
        /// <param name="comments">Comments describing the changes</param>
        /// <param name="writeModifiers">The modifiers for the write operation.</param>
        /// <param name="batchExecutionController">Optional BatchExecutionController instance that allows
        /// the caller to abort the batch execution. When not null, the commit operation will break
        /// into several batches. Default batch size is 100.</param>
        /// <param name="extendedParameters">(Optional) extendedParameters container to pass any parameters the provider might have.
        /// Recommended for utilizing IECProviderFilters or similar filtering scenarios.
        /// Implementing providers must always attempt to access extended parameters, yet be able to handle
        /// the free-parameter scenario where extendedParameters is null or doesn't contain the values they are looking for.
        /// Calling applications can pass data by concatenating generic IDictionary with IExtendedParameters.</param>
        [OperationContract, FaultContract(typeof(ExceptionSerializationInfo))]
        void CommitChanges(ContentServicePageableContainer container, string comments, WriteModifiers writeModifiers,
           IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters);
    }
}

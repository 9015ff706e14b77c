using System.Collections.Generic;
using System.ServiceModel;
using Bentley.Collections;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Queries;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Schemas;
using Bentley.ECSystem.Operations;

namespace Bentley.EC.Presentation.Content
	{
	/// <summary>
	/// Defines the service contract for Presentation's calls with a ContentService.
 	/// </summary>
	[ServiceContract (Namespace = "http://Bentley.EC.Presentation", Name = "ContentService", CallbackContract = typeof (IECServiceContractCallback))]
    [ServiceKnownType (typeof (Serialization.DynamicType))]
	internal interface IContentServiceContract : IECServiceContract<ContentServicePolicy>
        {

        #region  IContentServiceContract methods

		/// <summary>
		/// Used to create a new ContainerProperty by given specs in the content group.
		/// </summary>
		/// <param name="session">The specified session to pass.</param>
		/// <param name="contentGroup">The specified content group to pass.</param>
		/// <param name="pageSize">The specified pageSize to pass.</param>
		/// <param name="extendedParameters">Parameters of IExtendedParameters to pass.</param>
		[OperationContract]
		[FaultContract (typeof (Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
		ContentServicePageableContainer GetRootContents (ECSession session, ContentGroup contentGroup, int pageSize, IExtendedParameters extendedParameters);

		/// <summary>
		/// Used to create a new ContainerProperty by given specs in the content group.
		///</summary>
		/// <param name="connection">The current <see cref="Bentley.ECSystem.Repository.RepositoryConnection">RepositoryConnection</see> .</param>
		///<param name="contentGroup">The specified content group to pass.</param>
		/// <param name="navNode">The specified navnode to pass.</param>
		/// <param name="pageSize">The specified pageSize to pass.</param>
		[OperationContract]
		[AddClientParameterInspectorBehavior (typeof (Bentley.ECSystem.ServiceModel.CreateProxyRepositoryConnectionParameterInspector))]
		[FaultContract (typeof (Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
		ContentServicePageableContainer GetContents (RepositoryConnection connection, ContentGroup contentGroup, NavNode navNode, int pageSize);
		/// <summary>
		/// Used to create a new ContainerProperty by given specs in the content group.
		///</summary>
		/// <param name="connection">The current <see cref="Bentley.ECSystem.Repository.RepositoryConnection">RepositoryConnection</see></param>
		/// <param name="contentGroup">The specified content group to pass.</param>
		/// <param name="navNode">The specified navnode to pass.</param>
		/// <param name="pageSize">The specified pageSize to pass.</param>
		/// <param name="extendedParameters">Parameters of IExtendedParameters to pass.</param>
		[OperationContract (Name = "GetContentsEx")]
		[AddClientParameterInspectorBehavior (typeof (Bentley.ECSystem.ServiceModel.CreateProxyRepositoryConnectionParameterInspector))]
		[FaultContract (typeof (Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
		ContentServicePageableContainer GetContents (RepositoryConnection connection, ContentGroup contentGroup, NavNode navNode, int pageSize, IExtendedParameters extendedParameters);
		/// <summary>
		/// Commit the data set changes in this service.
		///</summary>
		///<param name="container">The collection Container that holds an arraylist of ECInstances to publish as the data bound source of a window.</param>
		///<param name="comments">The comments added to the message log or changeset.</param>
		///<param name="writeModifiers">The writeModifiers.</param>
		///<param name="preCommitSequence">the flag used for preCommit.</param>
		///<param name="postCommitSequence">the flag used for postCommit.</param>
		///<param name="batchExecutionController">Used to define the how exceptions are handled.</param>
		///<param name="extendedParameters">Parameters of IExtendedParameters to pass.</param>
		[OperationContract]
		[FaultContract (typeof (Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
		void CommitChanges (ContentServicePageableContainer container, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters);



        #endregion  IContentServiceContract methods


        }
    }

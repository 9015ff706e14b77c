using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using Bentley.Collections;
using Bentley.EC.Persistence.History;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Instances;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Session;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Xml;
using Bentley.ECSystem.Operations;
using Bentley.EC.Persistence.Operations;
using Bentley.ECObjects.Utility;
using Bentley.EC.Presentation.Navigation.ECInstanceNodeBehavior;
using Bentley.EC.Presentation.Navigation.ECInstanceNodes;
using Bentley.ECObjects.Xml.Serialization;

namespace Bentley.EC.Presentation.Content
	{
	/// <summary>
	/// Defines a content service in Presentation.
	/// A "content service" is a place where Instances are presented in data binding ready "Summary Set" arrays.
	/// Data is bound to the output of IElementToDatasetMapper embedded or supplied by a most finely derived ECPlugin;
	/// This service should  "explode" a DataSet  with the Renderer's ImageService Connection to ready the dataset for data binding.</summary>
	public abstract class ContentService : ECService<ContentServicePolicy>, IContentServiceContract
        {
		#region  IContentServiceContract methods

		/// <summary>
		/// Used to create dataset of root node of the given content group.
		/// </summary>
		/// <param name="session">The specified session to pass.</param>
		/// <param name="container">A data container to resolve the dataset.</param>
		abstract public void ResolveDataSet (ECSession session, ContentServicePageableContainer container);
		/// <summary>
		/// Used to create a new ContainerProperty by given specs in the content group.
		/// </summary>
		/// <param name="session">The specified session to pass.</param>
		/// <param name="contentGroup">The specified contentGroup to pass.</param>
		/// <param name="pageSize">The specified pageSize to pass.</param>
		/// <param name="extendedParameters">Parameters of IExtendedParameters to pass.</param>
		abstract public ContentServicePageableContainer GetRootContents (ECSession session, ContentGroup contentGroup, int pageSize, IExtendedParameters extendedParameters);

		/// <summary>
		/// Used to create a new ContainerProperty by given specs in the content group.
		/// </summary>
		/// <param name="connection">The specified connection to pass.</param>
		/// <param name="contentGroup">The specified content group to pass.</param>
		/// <param name="navNode">The specified navnode to pass.</param>
		/// <param name="pageSize">The specified pageSize to pass.</param>
		abstract public ContentServicePageableContainer GetContents (RepositoryConnection connection, ContentGroup contentGroup, NavNode navNode, int pageSize);
		/// <summary>
		/// Used to create a new ContainerProperty by given specs in the content group.
		///</summary>
		/// <param name="connection">The current <see cref="Bentley.ECSystem.Repository.RepositoryConnection">RepositoryConnection</see>.</param>
		/// <param name="contentGroup">The specified content group to pass.</param>
		/// <param name="navNode">The specified navnode to pass.</param>
		/// <param name="pageSize">The specified pageSize to pass.</param>
		/// <param name="extendedParameters">Parameters of IExtendedParameters to pass.</param>
		abstract public ContentServicePageableContainer GetContents (RepositoryConnection connection, ContentGroup contentGroup, NavNode navNode, int pageSize, IExtendedParameters extendedParameters);

		/// <summary>
		/// Commit the data set changes in this service
		/// </summary>
		public abstract void CommitSummaryChanges (ECSession session, ContentSummarySet set, WriteModifiers writeMidifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters);
		/// <summary>
		/// Commit the data set changes in this service.
		///</summary>
		///<param name="session">The current <see cref="Bentley.ECSystem.Session.ECSession">Session</see></param>
		///<param name="container">The collection Container that holds an arraylist of ECInstances to publish as the data bound source of a window.</param>
		///<param name="comments">The comments added to the message log or changeset.</param>
		///<param name="writeModifiers">The writeModifiers.</param>
		///<param name="preCommitSequence">the flag used for preCommit.</param>
		///<param name="postCommitSequence">the flag used for postCommit.</param>
		///<param name="batchExecutionController">Used to define the how exceptions are handled.</param>
		///<param name="extendedParameters">Parameters of IExtendedParameters to pass.</param>
		public abstract void CommitChanges (ECSession session, ContentServicePageableContainer container, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters);

		#endregion  IContentServiceContract methods
		}
	}

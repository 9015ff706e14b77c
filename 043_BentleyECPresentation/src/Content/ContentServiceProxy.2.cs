using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.Persistence;
using Bentley.EC.Presentation.Navigation;

namespace Bentley.EC.Presentation.Content
	{
	/// <summary>
	/// Implementation of the content service
	/// </summary>
	[ECExtension]
	[CallbackBaseAddressBehavior (CallbackPort = 0)]
	[LocalizationBehavior]
	internal class ContentServiceProxy : ContentService, IECServiceContractCallback, IDisposable
		{
		#region Privates

		/// <summary>
		/// Null after CloseChannel; every remote call must go through CheckChannelState first.
		/// </summary>
		private ContentServiceWcfClient m_wcfClient;
		#endregion Privates


		#region public members

		/// <summary>
		/// A map for converting ECObjects to DataSets
		/// </summary>
		public IElementToDatasetMapper m_elementToDataset;

		#endregion
		#region construction

		/// <summary>
		/// Default constructor for the ContentService Proxy.
		/// </summary>
		public ContentServiceProxy()
			{
			// The callback context lets the host call ServiceHostHasClosed on this proxy over the
			// duplex channel.
			InstanceContext context = new InstanceContext (this);
			m_wcfClient = new ContentServiceWcfClient (context);
			}
		#endregion construction

		#region private methods

		/// <summary>
		/// Checks the state of the current channel, and if necessary (probably closed) creates a channel hold.
		/// </summary>
		private void CheckChannelState()
			{
			// May swap in a new client; the cast holds because the type passed is
			// ContentServiceWcfClient.
			m_wcfClient = (ContentServiceWcfClient) ECServiceClient<IContentServiceContract, ContentServicePolicy>.CheckChannelState (m_wcfClient, typeof (ContentServiceWcfClient), this);
			}
		#endregion private methods

		#region Remote calls to the ContentService Tier 2 Classes


		/// <summary>
		/// Used to create dataset of root node of the given content group.
		/// </summary>
		/// <param name="session">The specified session to pass.</param>
		/// <param name="container">A data container to resolve the dataset.</param>
		public override void ResolveDataSet (ECSession session, ContentServicePageableContainer container)
			{
			// this function only calls client side elemtToDataset mapper
			ContentElementToDatasetMapper elemtToDataset = ContentFactory.CreateElementToDataset (session, container.ContentGroup);

			// Row indexes continue from the page start, so page two of size 50 writes rows 50 to
			// 99, not 0 to 49.
			int index = container.PageStartIndex;
			// Runs locally with no remote call, so no channel check is needed.
			foreach (var instance in container.Elements)
				{
				elemtToDataset.AddElementToDataset (container.RepositoryConnection, container.ContentGroup, instance, container.Dataset, index);
				index ++;
				}
			}

		// GetRootContents gets the root contents of the given content group by reorganizing the data 
		public override ContentServicePageableContainer GetRootContents (ECSession session, Bentley.EC.Presentation.View.ContentGroup contentGroup, int pageSize, IExtendedParameters extendedParameters)
			{
			// Channel check comes first, as in every forwarding method.
			CheckChannelState();
			return m_wcfClient.GetRootContents(session, contentGroup, pageSize, extendedParameters);
			}
		// GetContents gets the page of dataset of nodes passed by navigation service
		public override ContentServicePageableContainer GetContents (RepositoryConnection connection, Bentley.EC.Presentation.View.ContentGroup contentGroup, NavNode navNode, int pageSize)
			{
			CheckChannelState();
			return m_wcfClient.GetContents(connection, contentGroup, navNode, pageSize);
			}
		// GetContents gets the page of dataset of nodes passed by navigation service
		public override ContentServicePageableContainer GetContents (RepositoryConnection connection, Bentley.EC.Presentation.View.ContentGroup contentGroup, NavNode navNode, int pageSize, IExtendedParameters extendedParameters)
			{
			CheckChannelState();
			return m_wcfClient.GetContents(connection, contentGroup, navNode, pageSize, extendedParameters);
			}
		/// <summary>
		/// Always throws; summary commits cannot go through this proxy.
		/// </summary>
		public override void CommitSummaryChanges (ECSession session, ContentSummarySet set, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
			{
			throw new NotSupportedException ("Committing summary changes is not supported by the content service proxy.");
			}
		/// <summary>
		/// The session is not sent; the contract's CommitChanges takes only the container and
		/// commit options.
		/// </summary>
		public override void CommitChanges (ECSession session, ContentServicePageableContainer container, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
			{
			CheckChannelState();
			m_wcfClient.CommitChanges(container, comments, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);
			}

        #endregion

        #region IECServiceContractCallback Members

        /// <summary>
        /// Informs proxy that the host has called closed and shut down.
        /// </summary>
        public void ServiceHostHasClosed()
            {
            // Return the method similar to how the channel abort exception is handled on a client webservice of a browser
            CloseChannel();
            }
        #endregion


		#region IESCoreService Members
		/// <summary>
		/// Return the default policy for the complete IServiceContract. Abstract.
		/// An implementation Tier 1 service would normally keep its own policies as an attribute on itself to be returned here.
		/// A Tier 1 service could also form its own policy composition by altering the policy that may have been provided on the Tier 2.
		/// </summary>
		public override ContentServicePolicy DefaultPolicy
			{
			// A new policy is built on each read, so changes to the returned object are not kept.
			get { return  new ContentServicePolicy (false); }
			}
        #endregion

        #region IECService Members

        /// <summary>
        /// Closes the channel and JITs a new channel when needed by the next request.
        /// </summary>
        public override void CloseChannel()
            {
            // Repeated calls do nothing once the field is null; the next remote call rebuilds the
            // client.
            if (null != m_wcfClient)
                {
                m_wcfClient.CloseChannel();
                m_wcfClient = null;
                }
            }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose implementation that closes the channel if it has an open entry.
        /// </summary>
        public void Dispose()
            {
            Dispose (true);
            System.GC.SuppressFinalize (this);
			}

        protected void Dispose (bool disposing)
            {
            // Only an explicit Dispose releases the client, and the field stays set afterwards.
            if (disposing && null != m_wcfClient)
                {
                ((IDisposable) m_wcfClient).Dispose();
                }
            }

        #endregion

        #region The ShutDown hook

        /// <summary>
        /// Closes the factory's shared content service channel when the extension directory raises
        /// hook code 1.
        /// </summary>
        [ECExtension]
        private class ShutdownHandler : IEventHookHandler
            {
            private static string[] s_applicationTypes = { ExtensionDirectoryEvent.APPLICATION };

            public bool EventCallback (string application, int hookCode, object args, ref int returnCode)
                {
                // Only this application and hook code are treated as handled; all others return
                // false.
                if (application == ExtensionDirectoryEvent.APPLICATION && 1 == hookCode)
                    {
                    ContentServiceFactory.GetService().CloseChannel();
                    return true;
                    }
                return false;
                }

            public string[] ApplicationTypes
                {
                get { return s_applicationTypes; }
                }
            }

        #endregion
		/// <summary>
		/// Typed duplex client that turns CommunicationException into EnvironmentalException,
		/// keeping the original as inner exception.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private class ContentServiceWcfClient : ECServiceClient<IContentServiceContract, ContentServicePolicy>, IContentServiceContract {
			public ContentServiceWcfClient(InstanceContext callbackInstance) : base(callbackInstance) { }
			public ContentServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName): base(callbackInstance, endpointConfigurationName) { }
			public ContentServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress): base(callbackInstance, endpointConfigurationName, remoteAddress) { }
			public ContentServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress): base(callbackInstance, endpointConfigurationName, remoteAddress) { }
			public ContentServiceWcfClient(InstanceContext callbackInstance, Binding binding, System.ServiceModel.EndpointAddress remoteAddress): base(callbackInstance, binding, remoteAddress) { }

			public ContentServicePageableContainer GetRootContents (ECSession session, Bentley.EC.Presentation.View.ContentGroup contentGroup, int pageSize, IExtendedParameters extendedParameters)
				{
				try {
					return Channel.GetRootContents(session, contentGroup, pageSize, extendedParameters);
					}
				catch (System.ServiceModel.CommunicationException communicationException)
					{
					// Throw a new Bentley.Exceptions.EnvironmentalException with our inner exception, which will preserve the call stack of the inner exception.
					throw new Bentley.Exceptions.EnvironmentalException(
						 communicationException.Message, communicationException).Apply();
					}

				}

			public ContentServicePageableContainer GetContents (RepositoryConnection connection, Bentley.EC.Presentation.View.ContentGroup contentGroup, Bentley.EC.Presentation.Navigation.NavNode navNode, int pageSize)
				{
				try {
					return Channel.GetContents(connection, contentGroup, navNode, pageSize);
					}
				catch (System.ServiceModel.CommunicationException communicationException)
					{
					// Throw a new Bentley.Exceptions.EnvironmentalException with our inner exception, which will preserve the call stack of the inner exception.
					throw new Bentley.Exceptions.EnvironmentalException(
						 communicationException.Message, communicationException).Apply();
					}

				}

			public ContentServicePageableContainer GetContents (RepositoryConnection connection, Bentley.EC.Presentation.View.ContentGroup contentGroup, Bentley.EC.Presentation.Navigation.NavNode navNode, int pageSize, IExtendedParameters extendedParameters)
				{
				try {
					return Channel.GetContents(connection, contentGroup, navNode, pageSize, extendedParameters);
					}
				catch (System.ServiceModel.CommunicationException communicationException)
					{
					// Throw a new Bentley.Exceptions.EnvironmentalException with our inner exception, which will preserve the call stack of the inner exception.
					throw new Bentley.Exceptions.EnvironmentalException(
						 communicationException.Message, communicationException).Apply();
					}

				}

			/// <summary>
			/// A transport failure during commit surfaces as EnvironmentalException, and the commit
			/// may or may not have been applied on the host.
			/// </summary>
			public void CommitChanges (ContentServicePageableContainer container, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
				{
				try {
					Channel.CommitChanges(container, comments, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);
					}
				catch (System.ServiceModel.CommunicationException communicationException)
					{
					// Throw a new Bentley.Exceptions.EnvironmentalException with our inner exception, which will preserve the call stack of the inner exception.
					throw new Bentley.Exceptions.EnvironmentalException(
						 communicationException.Message, communicationException).Apply();
					}
				}
			}
		}
	}

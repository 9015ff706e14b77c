/*
 * Presents a content service to local callers while the work itself is done by a remote WCF
 * service. ContentServiceProxy overrides each ContentService query the same way: it calls
 * CheckChannelState, which may replace the shared m_wcfClient field, and then forwards the
 * unchanged arguments to that client. The nested ContentServiceWcfClient sends content requests
 * over its Channel, attaches returned containers to the remote service, and turns WCF
 * CommunicationException into EnvironmentalException through ThrowingPolicy. Teardown runs through
 * CloseChannel, which the host-closed callback calls. The nested ShutdownHandler calls
 * CloseChannel on the service returned by ContentServiceFactory when the extension directory shuts
 * down, and Dispose disposes the client separately.
 */
namespace Bentley.EC.Presentation.Content
{

	using System;
	using System.Collections.Generic;
	using System.ServiceModel;
	using Bentley.EC.Persistence;
	using Bentley.EC.Presentation.View;
	using Bentley.ECObjects.Instance;
	using Bentley.ECObjects.Schema;
	using Bentley.ECSystem;
	using Bentley.ECSystem.ServiceModel;
	using Bentley.ECSystem.Operations;
	using Bentley.Exceptions;
	using Bentley.Collections;
	using Bentley.EC.AbstractUI;
	using Bentley.ECSystem.Session;
	using Bentley.ECSystem.Repository;
	using Bentley.ECSystem.Extensibility;
	using ECSystemServiceModel = Bentley.ECSystem.ServiceModel;
    

    /// <summary>
    /// The proxy hands itself to its WCF client as the callback object, which is why it implements
    /// IECServiceContractCallback; callbacks from the service, such as ServiceHostHasClosed, arrive
    /// on this instance.
    /// </summary>
    [ECSystemServiceModel.CallbackBaseAddressBehaviorAttribute(CallbackPort = 0)]
    [LocalizationBehavior]
    [ECExtension]
    class ContentServiceProxy : ContentService, ECSystemServiceModel.IECServiceContractCallback, IDisposable
    {

		#region private members

		/// <summary>
		/// Reacts to one event only, the extension directory shutting down, and then closes the
		/// channel of the service handed out by ContentServiceFactory.
		/// </summary>
		[ECExtension]
		private class ShutdownHandler : IEventHookHandler
		{

			/// <summary>
			/// Single-entry array returned by ApplicationTypes, naming the one application this
			/// handler reports interest in.
			/// </summary>
			private static string[] s_applicationTypes = new string[] { ExtensionDirectoryEvent.APPLICATION };

			/// <summary>
			/// Returns true only when both the application name and the hook code match the
			/// shutdown event, and returnCode is left untouched on every path. For example, a
			/// different hook code from the same application falls through to false.
			/// </summary>
			public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
			{
				if (application == ExtensionDirectoryEvent.APPLICATION)
				{
					if (ExtensionDirectoryShuttingDownEvent.EVENTCODE == hookCode)
					{
						// Closes the channel on whatever service ContentServiceFactory currently
						// hands out, which is not necessarily the instance that contains this
						// handler.
						ContentServiceFactory.GetService().CloseChannel();
						return true;
					}
				}
				return false;
			}

			public string[] ApplicationTypes { get { return s_applicationTypes; } }
		}

        /// <summary>
        /// Client through which every remote call goes. CheckChannelState may swap in a different
        /// instance and CloseChannel sets it to null, so methods read the field again on each call
        /// instead of keeping a copy.
        /// </summary>
        private ContentServiceWcfClient m_wcfClient;

        #endregion

        public ContentServiceProxy()
		{
            // The InstanceContext wraps this proxy so the client's duplex callbacks reach it; it
            // has to exist first because the client constructor takes it.
            InstanceContext context = new InstanceContext(this);
            m_wcfClient = new ContentServiceWcfClient(context);
        }

		#region public members

		/// <summary>
		/// Like every forwarding member below, refreshes m_wcfClient through CheckChannelState and
		/// then returns the client's result as is.
		/// </summary>
		public override ContentServicePageableContainer GetRootContents(ECSession session, ContentGroup contentGroup, int pageSize, IExtendedParameters extendedParameters)
		{
			CheckChannelState();
			return m_wcfClient.GetRootContents(session, contentGroup, pageSize, extendedParameters);
		}

		public override ContentServicePageableContainer GetContents(RepositoryConnection connection, ContentGroup contentGroup, IAUISelectionControl selectionControl, int pageSize)
		{
			CheckChannelState();
			return m_wcfClient.GetContents(connection, contentGroup, selectionControl, pageSize);
		}

		public override ContentServicePageableContainer GetContents(RepositoryConnection connection, ContentGroup contentGroup, IAUISelectionControl selectionControl, int pageSize, IExtendedParameters extendedParameters)
		{
			CheckChannelState();
			return m_wcfClient.GetContents(connection, contentGroup, selectionControl, pageSize, extendedParameters);
		}

		/// <summary>
		/// Unlike the query methods, this passes all seven arguments to the inherited
		/// CommitPersistenceChangeSet and does not call CheckChannelState or m_wcfClient itself.
		/// </summary>
		public override void CommitChanges(ContentServicePageableContainer container, string comments, WriteModifiers writeModifiers,
															IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence,
															BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
		{
			CommitPersistenceChangeSet(container, comments, writeModifiers,
										preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);
		}

		/// <summary>
		/// Answered locally from the static ContentServicePolicy.DefaultPolicy, so no channel check
		/// and no remote call take place.
		/// </summary>
		public override ContentServicePolicy DefaultPolicy
		{
			get
			{
				return ContentServicePolicy.DefaultPolicy;
			}
		}

        public override ICollection<ECPluginIdentifier> GetECPluginIdentifierCollection(ECSession session)
		{
			CheckChannelState();
            return m_wcfClient.GetECPluginIdentifierCollection(session);
        }

		public override bool IsProviderRegistered(string pluginID)
		{
			CheckChannelState();
			return m_wcfClient.IsProviderRegistered(pluginID);
		}

		public override ECPluginIdentifier GetECPluginIdentifier(ECSession session, string pluginID)
		{
			CheckChannelState();
			return m_wcfClient.GetECPluginIdentifier(session, pluginID);
		}

		public override ContentServicePolicy GetProviderPolicy(string pluginID, IExtendedParameters contextData)
		{
			CheckChannelState();
			return m_wcfClient.GetProviderPolicy(pluginID, contextData);
		}

		/// <summary>
		/// The params overloads pass the policyAssertions array on unchanged, so a call with no
		/// assertions forwards an empty array rather than switching to the overload without them.
		/// </summary>
		public override ContentServicePolicy GetProviderPolicy(string pluginID, IExtendedParameters contextData, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetProviderPolicy(pluginID, contextData, policyAssertions);
		}

		public override ContentServicePolicy GetRepositoryPolicy(RepositoryIdentifier repositoryIdentifier, IExtendedParameters contextData)
		{
			CheckChannelState();
			return m_wcfClient.GetRepositoryPolicy(repositoryIdentifier, contextData);
		}

		public override ContentServicePolicy GetRepositoryPolicy(RepositoryIdentifier repositoryIdentifier, IExtendedParameters contextData, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetRepositoryPolicy(repositoryIdentifier, contextData, policyAssertions);
		}

		public override ContentServicePolicy GetRepositoryConnectionPolicy(RepositoryConnection repositoryConnection, IExtendedParameters contextData)
		{
			CheckChannelState();
			return m_wcfClient.GetRepositoryConnectionPolicy(repositoryConnection, contextData);
		}

		public override ContentServicePolicy GetRepositoryConnectionPolicy(RepositoryConnection repositoryConnection, IExtendedParameters contextData, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetRepositoryConnectionPolicy(repositoryConnection, contextData, policyAssertions);
		}


		public override ContentServicePolicy GetClassPolicy(RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters contextData)
		{
			CheckChannelState();
			return m_wcfClient.GetClassPolicy(repositoryConnection, ecClass, contextData);
		}

		public override ContentServicePolicy GetClassPolicy(RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters contextData, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetClassPolicy(repositoryConnection, ecClass, contextData, policyAssertions);
		}


		/// <summary>
		/// The GetInstancePolicy and GetInstancesPolicy overloads differ only in whether instances
		/// are identified by ECTypedKey or by IECInstance; each forwards to the client overload of
		/// the same shape.
		/// </summary>
		public override ContentServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData)
		{
			CheckChannelState();
			return m_wcfClient.GetInstancePolicy(repositoryConnection, typedKey, contextData);
		}

		public override IDictionary<IECClass, ContentServicePolicy> GetClassesPolicy(RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters)
		{
			CheckChannelState();
			return m_wcfClient.GetClassesPolicy(repositoryConnection, ecClasses, extendedParameters);
		}

		public override IDictionary<IECClass, ContentServicePolicy> GetClassesPolicy(RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetClassesPolicy(repositoryConnection, ecClasses, extendedParameters, policyAssertions);
		}

		public override ContentServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetInstancePolicy(repositoryConnection, typedKey, contextData, policyAssertions);
		}

		public override IDictionary<ECTypedKey, ContentServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters)
		{
			CheckChannelState();
			return m_wcfClient.GetInstancesPolicy(repositoryConnection, typedKeys, extendedParameters);
		}

		public override IDictionary<ECTypedKey, ContentServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetInstancesPolicy(repositoryConnection, typedKeys, extendedParameters, policyAssertions);
		}

		public override ContentServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters contextData)
		{
			CheckChannelState();
			return m_wcfClient.GetInstancePolicy(repositoryConnection, instance, contextData);
		}

		public override ContentServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters contextData, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetInstancePolicy(repositoryConnection, instance, contextData, policyAssertions);
		}

		public override IDictionary<IECInstance, ContentServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters)
		{
			CheckChannelState();
			return m_wcfClient.GetInstancesPolicy(repositoryConnection, instances, extendedParameters);
		}

		public override IDictionary<IECInstance, ContentServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetInstancesPolicy(repositoryConnection, instances, extendedParameters, policyAssertions);
		}

		public override IEnumerable<IECClass> GetClassesSupportingPolicyAssertions(RepositoryConnection repositoryConnection, ICollection<IECSchema> schemas, IExtendedParameters extendedParameters, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetClassesSupportingPolicyAssertions(repositoryConnection, schemas, extendedParameters, policyAssertions);
		}

		#endregion

		#region Implementation for IECServiceContractCallback<PresentationServicePolicy>

		/// <summary>
		/// Runs as a callback once the service host has closed; after this, m_wcfClient is null
		/// until the next CheckChannelState call stores a client again.
		/// </summary>
		public void ServiceHostHasClosed()
		{
			CloseChannel();
		}

		#endregion

		#region Implementation of private members

		/// <summary>
		/// Passes the current client (null after CloseChannel), the concrete client type and this
		/// proxy as callback target, and stores whatever comes back, so the calling method forwards
		/// to the returned client.
		/// </summary>
		private void CheckChannelState()
		{
			// calls through to the generic method inside ECServiceClient
			m_wcfClient = (ContentServiceWcfClient)ECServiceClient<IContentServiceContract, ContentServicePolicy>.CheckChannelState(m_wcfClient, typeof(ContentServiceWcfClient), this);
		}

		/// <summary>
		/// Setting the field to null after closing turns a second call into a no-op and makes
		/// Dispose skip the closed client.
		/// </summary>
		public override void CloseChannel()
		{
            if (null != m_wcfClient)
            {
                m_wcfClient.CloseChannel();
                m_wcfClient = null;
            }
        }

		#endregion

		#region IDisposable implementation

		// Implement IDisposable.
		// Do not make this method virtual.
		// A derived class should not be able to override this method.
		public void Dispose()
		{
			// This class declares no finalizer, so only the disposing branch matters here, and it
			// disposes the WCF client.
			Dispose(true);
			// This object will be cleaned up by the Dispose method.
			// Therefore, you should call GC.SupressFinalize to
			// take this object off the finalization queue
			// and prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
		}

		// Dispose(bool disposing) executes in two distinct scenarios.
		// If disposing equals true, the method has been called directly
		// or indirectly by a user's code. Managed and unmanaged resources
		// can be disposed.
		// If disposing equals false, the method has been called by the
		// runtime from inside the finalizer and you should not reference
		// other objects. Only unmanaged resources can be disposed.
		protected void Dispose(bool disposing)
		{
			{
				// If disposing equals true, dispose all managed
				// and unmanaged resources.
				if (disposing)
				{
					// After CloseChannel the field is null and this step is skipped; the field
					// itself is not cleared here.
					if (null != m_wcfClient)
					{
						((IDisposable)m_wcfClient).Dispose();
					}
				}
			}
		}

		#endregion

		#region private class

		/// <summary>
		/// Typed WCF client for IContentServiceContract, and DebuggerStepThrough keeps the debugger
		/// from stepping into its members. All constructors take the callback InstanceContext and
		/// differ only in how the endpoint is chosen.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
        private class ContentServiceWcfClient : ECServiceClient<IContentServiceContract, ContentServicePolicy>, IContentServiceContract
        {
            /// <summary>
            /// Each constructor passes its arguments unchanged to the ECServiceClient constructor
            /// with the same parameters.
            /// </summary>
            public ContentServiceWcfClient(InstanceContext callbackInstance) : base(callbackInstance) { }
            public ContentServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName) : base(callbackInstance, endpointConfigurationName) { }
            public ContentServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : base(callbackInstance, endpointConfigurationName, remoteAddress) { }
            public ContentServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : base(callbackInstance, endpointConfigurationName, remoteAddress) { }
            public ContentServiceWcfClient(InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : base(callbackInstance, binding, remoteAddress) { }

            public ContentServicePageableContainer GetRootContents(ECSession session, ContentGroup contentGroup, int pageSize, IExtendedParameters extendedParameters)
			{
				try
				{
					// The service is reached through the base class Channel, and its result is
					// returned to ContentServiceProxy, which returns it to its own caller.
					ContentServicePageableContainer pageableContainer = this.Channel.GetRootContents(session, contentGroup, pageSize, extendedParameters);
					// AttachToRemoteService is called on each returned container before the caller
					// receives it.
					pageableContainer.AttachToRemoteService();
					return pageableContainer;
				}
				catch (CommunicationException ce)
				{
					// Only CommunicationException is converted, so any other exception from the
					// channel propagates unchanged. The new EnvironmentalException keeps the
					// original message and carries the original as inner exception, and whatever
					// ThrowingPolicy.Apply returns is what gets thrown.
					throw ThrowingPolicy.Apply(new EnvironmentalException(ce.Message, ce));
				}
			}

			public ContentServicePageableContainer GetContents(RepositoryConnection connection, ContentGroup contentGroup, IAUISelectionControl selectionControl, int pageSize)
			{
				try
				{
					// The RepositoryConnectionContext is built from the connection and disposed
					// when the using block exits, after the container has been attached but before
					// the caller receives it, and also when the call throws.
					using (RepositoryConnectionContext context = new RepositoryConnectionContext(connection))
					{
						ContentServicePageableContainer pageableContainer = this.Channel.GetContents(connection, contentGroup, selectionControl, pageSize);
						pageableContainer.AttachToRemoteService();
						return pageableContainer;
					}
				}
				catch (CommunicationException ce)
				{
					throw ThrowingPolicy.Apply(new EnvironmentalException(ce.Message, ce));
				}
			}

			public ContentServicePageableContainer GetContents(RepositoryConnection connection, ContentGroup contentGroup, IAUISelectionControl selectionControl, int pageSize, IExtendedParameters extendedParameters)
			{
				try
				{
					using (RepositoryConnectionContext context = new RepositoryConnectionContext(connection))
					{
						ContentServicePageableContainer pageableContainer = this.Channel.GetContents(connection, contentGroup, selectionControl, pageSize, extendedParameters);
						pageableContainer.AttachToRemoteService();
						return pageableContainer;
					}
				}
				catch (CommunicationException ce)
				{
					throw ThrowingPolicy.Apply(new EnvironmentalException(ce.Message, ce));
				}
			}

			/// <summary>
			/// Adds only the communication-failure translation around the remote commit, because
			/// this operation returns nothing and has no container to attach.
			/// </summary>
			public void CommitChanges(ContentServicePageableContainer container, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionsController, IExtendedParameters extendedParameters)
			{
				try
				{
					this.Channel.CommitChanges(container, comments, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionsController, extendedParameters);
				}
				catch( CommunicationException ce )
				{
					throw ThrowingPolicy.Apply( new EnvironmentalException( ce.Message, ce ) );
				}
			}
		}
		#endregion

	}
}

using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;

using Bentley.Collections;
using Bentley.EC.Plugin;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Presentation.View
{
	/// <summary>
	/// This is the ViewService's proxy that is used when out of process.
	/// </summary>
	[ECExtension]
	[CallbackBaseAddressBehavior(CallbackPort = 0)]
	[LocalizationBehavior]
	internal class ViewServiceProxy : ViewService, IECServiceContractCallback, IDisposable
	{
		/// <summary>
		/// The proxy itself is the callback object, so the remote host can tell it when it shuts
		/// down.
		/// </summary>
		public ViewServiceProxy()
			:
			base()
		{
			InstanceContext instanceContext = new InstanceContext(this);
			m_wcfClient = new ViewServiceWcfClient(instanceContext);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		/// <param name="session">the session</param>
        /// <param name="requiredFields">the required field property names</param>
        /// <param name="preferredDisplayType">preferred display type</param>
        /// <param name="extendedParameters">extended parameters</param>
		public override ECView GetRootView(ECSession session, string[] requiredFields, string preferredDisplayType, Bentley.Collections.IExtendedParameters extendedParameters)
		{
			// Every remote call first checks the channel, which may replace the client.
			CheckChannelState();
			return m_wcfClient.GetRootView(session, requiredFields, preferredDisplayType, extendedParameters);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		/// <param name="connection"> repositoryConnection</param>
		/// <param name="selectionControl"> selection state of display item</param>
        /// <param name="requiredFields">the required field property names</param>
        /// <param name="preferredDisplayType">preferred display type</param>
		/// <param name="extendedParameters">extended parameters</param>
		public override ECView GetView(RepositoryConnection connection, IAUISelectionControl selectionControl, string[] requiredFields, string preferredDisplayType, IExtendedParameters extendedParameters)
		{
			CheckChannelState();
			return m_wcfClient.GetView(connection, selectionControl, requiredFields, preferredDisplayType, extendedParameters);
		}

		/// <summary>
		/// This is used to obtain the default ECPolicy for this service. This default policy
		/// is used to determine whether or not to create a new proxy/plugin when one is not supplied.
		/// </summary>
		public override ViewServicePolicy DefaultPolicy
		{
			get
			{
				return ViewServicePolicy.DefaultPolicy;
			}
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override ICollection<ECPluginIdentifier> GetECPluginIdentifierCollection(ECSession session)
		{
			CheckChannelState();
			return m_wcfClient.GetECPluginIdentifierCollection(session);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override bool IsProviderRegistered(string pluginID)
		{
			CheckChannelState();
			return m_wcfClient.IsProviderRegistered(pluginID);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override ECPluginIdentifier GetECPluginIdentifier(ECSession session, string pluginID)
		{
			CheckChannelState();
			return  m_wcfClient.GetECPluginIdentifier(session, pluginID);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override ViewServicePolicy GetProviderPolicy(string pluginID, IExtendedParameters contextData)
		{
			CheckChannelState();
			return m_wcfClient.GetProviderPolicy(pluginID, contextData);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override ViewServicePolicy GetProviderPolicy(string pluginID, IExtendedParameters contextData, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetProviderPolicy(pluginID, contextData, policyAssertions);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override ViewServicePolicy GetRepositoryPolicy(RepositoryIdentifier repositoryIdentifier, IExtendedParameters contextData)
		{
			CheckChannelState();
			return m_wcfClient.GetRepositoryPolicy(repositoryIdentifier, contextData);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override ViewServicePolicy GetRepositoryPolicy(RepositoryIdentifier repositoryIdentifier, Bentley.Collections.IExtendedParameters contextData, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetRepositoryPolicy(repositoryIdentifier, contextData, policyAssertions);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override ViewServicePolicy GetRepositoryConnectionPolicy(RepositoryConnection repositoryConnection, IExtendedParameters contextData)
		{
			CheckChannelState();
			return m_wcfClient.GetRepositoryConnectionPolicy(repositoryConnection, contextData);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override ViewServicePolicy GetRepositoryConnectionPolicy(RepositoryConnection repositoryConnection, IExtendedParameters contextData, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetRepositoryConnectionPolicy(repositoryConnection, contextData, policyAssertions);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override ViewServicePolicy GetClassPolicy(RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters contextData)
		{
			CheckChannelState();
			return m_wcfClient.GetClassPolicy(repositoryConnection, ecClass, contextData);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override ViewServicePolicy GetClassPolicy(RepositoryConnection repositoryConnection, IECClass ecClass, Bentley.Collections.IExtendedParameters contextData, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetClassPolicy(repositoryConnection, ecClass, contextData, policyAssertions);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override IDictionary<IECClass, ViewServicePolicy> GetClassesPolicy(RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, Bentley.Collections.IExtendedParameters extendedParameters)
		{
			CheckChannelState();
			return m_wcfClient.GetClassesPolicy(repositoryConnection, ecClasses, extendedParameters);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override IDictionary<IECClass, ViewServicePolicy> GetClassesPolicy(RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, Bentley.Collections.IExtendedParameters extendedParameters, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetClassesPolicy(repositoryConnection, ecClasses, extendedParameters, policyAssertions);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override ViewServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData)
		{
			CheckChannelState();
			return m_wcfClient.GetInstancePolicy(repositoryConnection, typedKey, contextData);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override ViewServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetInstancePolicy(repositoryConnection, typedKey, contextData, policyAssertions);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override IDictionary<ECTypedKey, ViewServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters)
		{
			CheckChannelState();
			return m_wcfClient.GetInstancesPolicy(repositoryConnection, typedKeys, extendedParameters);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override IDictionary<ECTypedKey, ViewServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetInstancesPolicy(repositoryConnection, typedKeys, extendedParameters, policyAssertions);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override ViewServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters contextData)
		{
			CheckChannelState();
			return m_wcfClient.GetInstancePolicy(repositoryConnection, instance, contextData);
		}
		
		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override ViewServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters contextData, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetInstancePolicy(repositoryConnection, instance, contextData, policyAssertions);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override IDictionary<IECInstance, ViewServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters)
		{
			CheckChannelState();
			return m_wcfClient.GetInstancesPolicy(repositoryConnection, instances, extendedParameters);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override IDictionary<IECInstance, ViewServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetInstancesPolicy(repositoryConnection, instances, extendedParameters, policyAssertions);
		}

		/// <summary>
		/// This method calls the same named method on the remote view service.
		/// </summary>
		public override IEnumerable<IECClass> GetClassesSupportingPolicyAssertions(RepositoryConnection repositoryConnection, ICollection<IECSchema> schemas, Bentley.Collections.IExtendedParameters extendedParameters, params string[] policyAssertions)
		{
			CheckChannelState();
			return m_wcfClient.GetClassesSupportingPolicyAssertions(repositoryConnection, schemas, extendedParameters, policyAssertions);
		}

		/*
		 * Callback contract
		 */
		/// <summary>
		/// This is the implementation of IECServiceContractCallback.ServiceHostHasClosed. It closes the WCF channel.
		/// </summary>
		public void ServiceHostHasClosed()
		{
			CloseChannel();
		}

		/*
		 * Private methods 
		 */
		private void CheckChannelState()
		{
			// The checker may return a new client when the old channel is faulted or closed, so
			// the field is reassigned each time.
			m_wcfClient = (ViewServiceWcfClient)ECServiceClient<IViewServiceContract, ViewServicePolicy>.CheckChannelState(m_wcfClient, typeof(ViewServiceWcfClient), this);
		}
		
		/// <summary>
		/// This method closes the WCF channel.
		/// </summary>
		public override void CloseChannel()
		{
			// Close channel for provider
			if (m_wcfClient != null)
			{
				// The field is cleared after closing so the next channel check builds a new
				// client.
				m_wcfClient.CloseChannel();
				m_wcfClient = null;
			}
		}

		#region IDisposable

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The WCF client is disposed only on explicit disposal and not from a finalizer.
		/// </summary>
		protected void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_wcfClient != null)
				{
					((IDisposable)m_wcfClient).Dispose();
				}
			}
		}

		#endregion

		#region ShutdownHandler

		[ECExtension]
		private class ShutdownHandler : IEventHookHandler
		{
			public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
			{
				// If this is an ExtensionDirectoryService shutdown event, shut ourselves down as well.
				if (application == ExtensionDirectoryEvent.APPLICATION)
				{
					// Hook code 1 is the shutdown code for the extension directory service; any
					// other code is ignored and reports not handled.
					if (1 == hookCode)
					{
						// Closes the channel of whichever service the factory currently hands out.
						ViewServiceFactory.GetService().CloseChannel();
						return true;
					}
				}
				return false;
			}
			public string[] ApplicationTypes
			{
				get { return s_applicationTypes; }
			}
			private static string[] s_applicationTypes = new string[1] { ExtensionDirectoryEvent.APPLICATION };
		}

		#endregion

		#region WCF Client
		private ViewServiceWcfClient m_wcfClient;

		[System.Diagnostics.DebuggerStepThrough]
		private class ViewServiceWcfClient : ECServiceClient<IViewServiceContract, ViewServicePolicy>, IViewServiceContract, IECServiceContract<ViewServicePolicy>
		{
			public ViewServiceWcfClient(InstanceContext callbackInstance)
				: base(callbackInstance)
			{
			}

			public ViewServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName)
				: base(callbackInstance, endpointConfigurationName)
			{
			}

			public ViewServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress)
				: base(callbackInstance, endpointConfigurationName, remoteAddress)
			{
			}

			public ViewServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName, EndpointAddress remoteAddress)
				: base(callbackInstance, endpointConfigurationName, remoteAddress)
			{
			}

			public ViewServiceWcfClient(InstanceContext callbackInstance, Binding binding, EndpointAddress remoteAddress)
				: base(callbackInstance, binding, remoteAddress)
			{
			}

			public ECView GetRootView(ECSession session, string[] requiredFields, string preferredDisplayType, Bentley.Collections.IExtendedParameters extendedParameters)
			{
				try
				{
					// Communication failures are rethrown as environmental exceptions, so callers
					// see one exception type for remote faults.
					return Channel.GetRootView(session, requiredFields, preferredDisplayType, extendedParameters);
				}
				catch (CommunicationException ex)
				{
					throw ThrowingPolicy.Apply(new EnvironmentalException(ex.Message, ex));
				}
			}

			public ECView GetView(RepositoryConnection connection, IAUISelectionControl selectionControl, string[] requiredFields, string preferredDisplayType, IExtendedParameters extendedParameters)
			{
				try
				{
					// The connection context is active only for the duration of the remote call.
					using (new RepositoryConnectionContext(connection))
					{
						return Channel.GetView(connection, selectionControl, requiredFields, preferredDisplayType, extendedParameters);
					}
				}
				catch (CommunicationException ex)
				{
					throw ThrowingPolicy.Apply(new EnvironmentalException(ex.Message, ex));
				}
			}
		}
		#endregion
	}
}

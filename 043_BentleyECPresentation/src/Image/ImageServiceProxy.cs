using System;
using System.Drawing;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Session;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Presentation.Image
    {
    /// <summary>
    /// Registered as an extension, this proxy stands in for the remote image service; every
    /// forwarding method refreshes the channel first, so a proxy whose channel was closed rebuilds
    /// it on the next call instead of failing.
    /// </summary>
    [ECExtension]
    [CallbackBaseAddressBehavior(CallbackPort = 0)]
    [LocalizationBehavior]
    internal class ImageServiceProxy : ImageService, IECServiceContractCallback, System.IDisposable
        {

        #region protected state

        /// <summary>
        /// Null after CloseChannel; CheckChannelState replaces it with a live client before each
        /// remote call, so code must not use this field without calling CheckChannelState first.
        /// </summary>
        private ImageServiceWcfClient m_wcfClient;

        #endregion protected state

        #region construction
        /// <summary>
        /// Default constructor for the ImageService Proxy.
        /// </summary>
        public ImageServiceProxy()
            {
            // The callback context wraps this proxy so the host can reach ServiceHostHasClosed
            // over the duplex channel; the client cannot be built without it.
            InstanceContext context = new InstanceContext (this);
            m_wcfClient = new ImageServiceWcfClient (context); 
            }
        #endregion


        #region Indirect remote calls to the ImageService Tier 1 Class

        /// <summary>
        /// Gets the ECImage.  Usually caches locally.
        /// </summary>
        /// <param name="connection">The current <see cref="Bentley.ECSystem.Repository.RepositoryConnection">RepositoryConnection</see>. If this service method is not being invoked over a Repository or specific instance(s),
        /// then the RepositoryConnection could be set to null<. Images specific to a RepositoryConnection might be found here. </param>
        /// <param name="imageKey"> The Classification key to look up an image.</param>
        /// <returns></returns>
        public override ECImage GetImage(RepositoryConnection connection, ImageKey imageKey)
            {
            // Must come before the call: the field may be null or hold a faulted client, and this
            // reassigns it to a usable one.
            CheckChannelState();
            return m_wcfClient.GetImage(connection, imageKey);
            }
        /// <summary>
		/// Gets the ECImage.  Usually caches locally.
		/// </summary>
		/// <param name="connection">The current <see cref="Bentley.ECSystem.Repository.RepositoryConnection">RepositoryConnection</see>. If this service method is not being invoked over a Repository or specific instance(s),
		/// then the RepositoryConnection could be set to null<. Images specific to a RepositoryConnection might be found here. </param>
		/// <param name="imageKey"> The Classification key to look up an image.</param>
		/// <param name="extendedParameters">The definition <see cref="ImageProvider.GetImage(Bentley.ECSystem.Repository.RepositoryConnection,Bentley.EC.Presentation.ImageKey,Bentley.Collections.IExtendedParameters)"/>.</param>
		/// <returns></returns>
    	
		public override ECImage GetImage(RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters) {
			// Same order as the other overload: refresh the channel, then forward.
			CheckChannelState();
    		return m_wcfClient.GetImage(connection, imageKey, extendedParameters);
    	}

    	/// <summary>
    	/// The class travels as schema full name plus class name rather than as the IECClass, so a
    	/// null ecClass throws here before any remote call is made.
    	/// </summary>
    	public override ImageKey GetKeyFromClass(RepositoryConnection connection, IECClass ecClass, System.Drawing.Size size, IExtendedParameters extendedParameters) {
			CheckChannelState();
    		// Reads ecClass.Schema.FullName only after the channel check, so a failed reconnect
    		// surfaces before the class is touched.
    		return m_wcfClient.GetKeyFromClass(connection, ecClass.Schema.FullName, ecClass.Name, size, extendedParameters);
    	}

    	#endregion Indirect remote calls to the ImageService Tier 1 Class

        /// <summary>
        /// Gets default ImageServicePolicy that reflects this proxy's caching behavior.
        /// Calling SetToDefault() or new ImageServicePolicy uses this property.
        /// </summary>
        public override ImageServicePolicy DefaultPolicy {
            // Returns the shared ImageServicePolicy default rather than building one here.
            get { return ImageServicePolicy.DefaultPolicy; }
        }


        #region Remote calls to the ImageService Tier 2 Classes for Plugin and Policy Related Methods

        /// <summary>
        /// Returns a collection of ECPluginIdentifiers of all the ImageProvider plug-ins (registered or not-registered)
        /// that are available to the <see cref="Bentley.ECSystem.Session.ECSession">session</see> passed as a parameter.
        /// Note: The plugin identifiers returned by this method are not filtered by any policies (PassTheReadPolicy, PassTheWritePolicy)
        /// that the client has in this ECSession or this service.
        /// </summary>
        /// <param name="session">The current ECSession.</param>
        /// <returns>Collection of ECPluginIdentifiers of the available ImageProvider plug-ins.</returns>
        public override System.Collections.Generic.ICollection<ECPluginIdentifier> GetECPluginIdentifierCollection (ECSession session)
            {
            // Every policy and plug-in query below repeats this check-then-forward order; dropping
            // the check leaves a call on a null or closed client after CloseChannel.
            CheckChannelState();
            return m_wcfClient.GetECPluginIdentifierCollection(session);
            }

        /// <summary>
        /// Returns true if the implementation has a provider registered for the specified pluginID.
        /// </summary>
        /// <param name="pluginID"></param>
        /// <returns>True if a provider is registered, false otherwise</returns>
        public override bool IsProviderRegistered(string pluginID)
            {
            CheckChannelState();
            return m_wcfClient.IsProviderRegistered (pluginID);
            }

        /// <summary>
        /// No summary of its own; it forwards the session and plug-in id unchanged after the
        /// channel check.
        /// </summary>
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session, string pluginID)
            {
            CheckChannelState();
            return m_wcfClient.GetECPluginIdentifier(session, pluginID);
            }
        /// <summary>
        /// Returns the provider's ECPluginPolicy in an ImageServicePolicy that is a mirror image of this class with only ECPluginPolicy properties typed.
        /// </summary>
        /// <param name="pluginID">The specified provider's unique identifier callable in "policy-speak".</param>
        /// <param name="contextData">IExtendedParameters object can be passed to indicate the context where this method is called. Passsing 
        /// specific arbitrary values in named key value pairs to a plugin serving pickable images will help to identify the context
        ///  in which the image will be used. Examples include usage of the image on clipboards or on items moving between Scroll Canvases . </param>
        /// <returns></returns>
        public override ImageServicePolicy GetProviderPolicy (string pluginID, IExtendedParameters contextData)
            {
            CheckChannelState();
            return m_wcfClient.GetProviderPolicy(pluginID, contextData);
            }

        /// <summary>
        /// Gets a combination of policies where this client's policy for the provider is more restrictive (enable, see, read, write) 
        /// than the policy defined by the provider.  This behavior respects the preemption of 'disabled' and 'notPermitted' policies.
        /// </summary>
        /// <param name="pluginID">The specified provider's unique identifier callable in "policy-speak".</param>
        /// <param name="contextData">IExtendedParameters object can be passed to indicate the context where this method is called. Passsing 
        /// specific arbitrary values in named key value pairs to a plugin serving pickable images will help to identify the context
        ///  in which the image will be used. Examples include usage of the image on clipboards or on items moving between Scroll Canvases . </param>
        /// <param name="policyAssertions">A string representing the policy Assertions. Passing multiple assertions in one call, versus several assertions in several calls is more efficient in many cases. </param>
        /// <returns></returns>
        public override ImageServicePolicy GetProviderPolicy (string pluginID, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetProviderPolicy(pluginID, contextData, policyAssertions);
            }

        /// <summary>
        /// Returns a policy that represents that which has been visisbility and repositoryConnection matters are provided. 
        /// A repository's policy overrules all other policies.
        /// </summary>
        /// <param name="repositoryIdentifier"></param>
        /// <param name="contextData">A IExtendedParameters specifying a context of the needed visibility policy.</param>
        /// <returns></returns>
        public override ImageServicePolicy GetRepositoryPolicy (RepositoryIdentifier repositoryIdentifier, IExtendedParameters contextData)
            {
            CheckChannelState();
            return m_wcfClient.GetRepositoryPolicy(repositoryIdentifier, contextData);
            }
        /// <summary>
        /// Returns a combination of the policies provided (on the repository and providers), then overridden by the parameters of this service.
        /// </summary>
        /// <param name="repositoryIdentifier"></param>
        /// <param name="contextData">A IExtendedParameters specifying a context of the needed visibility policy.</param>
        /// <param name="policyAssertions"></param>
        /// <returns></returns>
        public override ImageServicePolicy GetRepositoryPolicy (RepositoryIdentifier repositoryIdentifier, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetRepositoryPolicy(repositoryIdentifier, contextData, policyAssertions);
            }

        /// <summary>
        /// Returns a policy that represents that which has been provided via the connection friendly methods in this tier 2 service. 
        /// Intersections of policy and connectionmatters are provided.
        /// </summary>
        /// <param name="repositoryConnection">A valid repositoryConnection to find the policy of.</param>
        /// <param name="contextData">A IExtendedParameters specifying a context of the needed visibility policy.</param>
        public override ImageServicePolicy GetRepositoryConnectionPolicy (RepositoryConnection repositoryConnection, IExtendedParameters contextData)
            {
            CheckChannelState();
            return m_wcfClient.GetRepositoryConnectionPolicy(repositoryConnection, contextData);
            }

        /// <summary>
        /// Returns a combination of the policies provided (on the repository and providers), then overridden by the parameters of this service.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="contextData">A IExtendedParameters specifying a context of the needed visibility policy.</param>
        /// <param name="policyAssertions"></param>
        public override ImageServicePolicy GetRepositoryConnectionPolicy (RepositoryConnection repositoryConnection, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetRepositoryConnectionPolicy(repositoryConnection, contextData, policyAssertions);
            }

        /// <summary>
        /// Returns a policy that represents that which has been visisbility and repositoryConnection matters are provided. 
        /// A repository's policy overrules all other policies.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="ecClass"></param>
        /// <param name="contextData"></param>
        public override ImageServicePolicy GetClassPolicy (RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters contextData)
            {
            CheckChannelState();
            return m_wcfClient.GetClassPolicy(repositoryConnection, ecClass, contextData);
            }

        /// <summary>
        /// Returns a combination of the policies provided (on the repository and providers), then overridden by the parameters of this service.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="ecClass"></param>
        /// <param name="contextData"></param>
        /// <param name="policyAssertions"></param>
        public override ImageServicePolicy GetClassPolicy (RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetClassPolicy(repositoryConnection, ecClass, contextData, policyAssertions);
            }

        /// <summary>
        /// Batch mode version of GetClassPolicy
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="ecClasses">List of IECClass</param>
        /// <param name="extendedParameters"></param>
        public override System.Collections.Generic.IDictionary<IECClass,ImageServicePolicy> GetClassesPolicy (RepositoryConnection repositoryConnection, System.Collections.Generic.ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            return m_wcfClient.GetClassesPolicy(repositoryConnection, ecClasses, extendedParameters);
            }

        /// <summary>
        /// Batch mode version of GetClassPolicy
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="ecClasses">List of IECClass</param>
        /// <param name="extendedParameters"></param>
        /// <param name="policyAssertions"></param>
        public override System.Collections.Generic.IDictionary<IECClass,ImageServicePolicy> GetClassesPolicy (RepositoryConnection repositoryConnection, System.Collections.Generic.ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetClassesPolicy(repositoryConnection, ecClasses, extendedParameters, policyAssertions);
            }

        /// <summary>
        /// GetInstancePolicy with a typedKey is available to determine the appropriate image.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="typedKey"></param>
        /// <param name="contextData"></param>
        public override ImageServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancePolicy(repositoryConnection, typedKey, contextData);
            }

        /// <summary>
        /// Returns the policy of for a typedKey with an array of policyAssertions to be compared with the client's policy providing for the sameassertions.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="typedKey">An instance's typed key</param>
        /// <param name="contextData">An IExtendedParameters specifying a context</param>
        /// <param name="policyAssertions">An array of string assertions</param>
        public override ImageServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancePolicy(repositoryConnection, typedKey, contextData, policyAssertions);
            }

        /// <summary>
        /// Batch mode version of GetInstancePolicy
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="typedKeys"></param>
        /// <param name="extendedParameters"></param>
        public override System.Collections.Generic.IDictionary<ECTypedKey,ImageServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, System.Collections.Generic.ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancesPolicy(repositoryConnection, typedKeys, extendedParameters);
            }

        /// <summary>
        /// Batch mode version of GetInstancePolicy
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="typedKeys"></param>
        /// <param name="extendedParameters"></param>
        /// <param name="policyAssertions"></param>
        public override System.Collections.Generic.IDictionary<ECTypedKey,ImageServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, System.Collections.Generic.ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancesPolicy(repositoryConnection, typedKeys, extendedParameters, policyAssertions);
            }

        /// <summary>
        /// Convenience method for providing policies directly Instances.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="instance">An ECInstance for determining the policy.</param>
        /// <param name="contextData">An IExtendedParameters specifying a context.</param>
        public override ImageServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, Bentley.ECObjects.Instance.IECInstance instance, IExtendedParameters contextData)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancePolicy(repositoryConnection, instance, contextData);
            }

        /// <summary>
        /// Returns the policy of for a typedKey with an array of policyAssertions to be compared with the client's policy providing for the sameassertions.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="instance">An ECInstance for determining the policy.</param>
        /// <param name="contextData">An IExtendedParameters specifying a context</param>
        /// <param name="policyAssertions">An array of string assertions</param>
        public override ImageServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, Bentley.ECObjects.Instance.IECInstance instance, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancePolicy(repositoryConnection, instance, contextData, policyAssertions);
            }

        /// <summary>
        /// Batch mode version that handles a list of List of IECInstance
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="instances">List of ECInstances</param>
        /// <param name="extendedParameters"></param>
        public override System.Collections.Generic.IDictionary<Bentley.ECObjects.Instance.IECInstance,ImageServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, System.Collections.Generic.ICollection<Bentley.ECObjects.Instance.IECInstance> instances, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancesPolicy(repositoryConnection, instances, extendedParameters);
            }

        /// <summary>
        /// Batch mode version that handles a list of List of IECInstance with a policyAssertion
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="instances">List of ECInstances</param>
        /// <param name="extendedParameters"></param>
        /// <param name="policyAssertions"></param>
        public override System.Collections.Generic.IDictionary<Bentley.ECObjects.Instance.IECInstance,ImageServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, System.Collections.Generic.ICollection<Bentley.ECObjects.Instance.IECInstance> instances, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancesPolicy(repositoryConnection, instances, extendedParameters, policyAssertions);
            }

        /// <summary>
        /// Returns a collection of ECClasses which when instantiated are able to participate in the functionality of the policyAssertions.
        /// A GetClass policy is inline with GetClassClassifications, allows for multiple schemas to be passed for size efficiencies.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="schemas">Schemas to search within.</param>
        /// <param name="extendedParameters"></param>
        /// <param name="policyAssertions">Policy assertions desired from friends of this interface such as renderers.</param>
        public override System.Collections.Generic.IEnumerable<IECClass> GetClassesSupportingPolicyAssertions (RepositoryConnection repositoryConnection, System.Collections.Generic.ICollection<IECSchema> schemas, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetClassesSupportingPolicyAssertions(repositoryConnection, schemas, extendedParameters, policyAssertions);
            }

        #endregion Remote calls to the ImageService Tier 2 Classes for Plugin and Policy Related Methods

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

        #region private methods

        /// <summary>
        /// Checks the state of the current channel, and if necessary (probably closed) creates a channel hold.
        /// </summary>
        private void CheckChannelState()
            {
            // The shared helper may hand back the same client or a new one built from the type and
            // this callback instance; the cast holds because the type passed is
            // ImageServiceWcfClient.
            m_wcfClient = (ImageServiceWcfClient) ECServiceClient<IImageServiceContract, ImageServicePolicy>.CheckChannelState (m_wcfClient, typeof (ImageServiceWcfClient), this);
            }
        #endregion private methods

        #region IECService Members

        /// <summary>
        /// Closes the channel and JITs a new channel when needed by the next request.
        /// </summary>
        public override void CloseChannel()
            {
            // Safe to call twice: the second call sees null and does nothing, and the next remote
            // call rebuilds the channel.
            if (null != m_wcfClient)
                {
                m_wcfClient.CloseChannel();
                // Clearing the field is what tells CheckChannelState to build a new client later.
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
            // Suppresses finalization although the class has no finalizer; all release work
            // happens in Dispose(bool).
            Dispose (true);
            System.GC.SuppressFinalize (this);
            }

        protected void Dispose (bool disposing)
            {
            // Only the managed client is released, and only on an explicit Dispose; the field is
            // left set, unlike CloseChannel.
            if (disposing && null != m_wcfClient)
                {
                ((IDisposable) m_wcfClient).Dispose();
                }
            }

        #endregion

        #region The ShutDown hook
        /// <summary>
        /// Extension hook that closes the factory's shared image service channel when the extension
        /// directory raises hook code 1.
        /// </summary>
        [ECExtension]
        private class ShutdownHandler : IEventHookHandler
            {
            private static string[] s_applicationTypes = { ExtensionDirectoryEvent.APPLICATION };

            public bool EventCallback (string application, int hookCode, object args, ref int returnCode)
                {
                // Returns true only for that application and code, which tells the caller the
                // event was handled; any other event is passed over with false.
                if (application == ExtensionDirectoryEvent.APPLICATION && 1 == hookCode)
                    {
                    // Closes through the factory's service, which need not be the instance that
                    // registered this handler.
                    ImageServiceFactory.GetService().CloseChannel();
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
        /// Typed WCF client; each call converts CommunicationException into an
        /// EnvironmentalException carrying the original as inner exception, so callers see one
        /// failure type for transport errors.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private class ImageServiceWcfClient : ECServiceClient<IImageServiceContract, ImageServicePolicy>, IImageServiceContract
        {
            /// <summary>
            /// The constructors only pass their arguments to the base; every one needs a callback
            /// context because the contract is duplex.
            /// </summary>
            public ImageServiceWcfClient(InstanceContext callbackInstance) : base(callbackInstance) { }
            public ImageServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName): base(callbackInstance, endpointConfigurationName) { }
            public ImageServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress): base(callbackInstance, endpointConfigurationName, remoteAddress) { }
            public ImageServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress): base(callbackInstance, endpointConfigurationName, remoteAddress) { }
            public ImageServiceWcfClient(InstanceContext callbackInstance, Binding binding, System.ServiceModel.EndpointAddress remoteAddress): base(callbackInstance, binding, remoteAddress) { }

            /// <summary>
            /// Only CommunicationException is converted; fault and other exceptions pass through
            /// unchanged.
            /// </summary>
            public ECImage GetImage (RepositoryConnection connection, ImageKey imageKey)
                {
                try
                    {
                    return Channel.GetImage(connection, imageKey);
                    }
                catch (System.ServiceModel.CommunicationException communicationException)
                    {
                    // Throw a new Bentley.Exceptions.EnvironmentalException with our inner exception, which will preserve the call stack of the inner exception.
                    throw new Bentley.Exceptions.EnvironmentalException(
                         communicationException.Message, communicationException).Apply();
                    }
                }

            public ECImage GetImage (RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters)
            {
                try {
                	return Channel.GetImage(connection, imageKey, extendedParameters);
                    }
                catch (System.ServiceModel.CommunicationException communicationException)
                    {
                    // Throw a new Bentley.Exceptions.EnvironmentalException with our inner exception, which will preserve the call stack of the inner exception.
                    throw new Bentley.Exceptions.EnvironmentalException(
                         communicationException.Message, communicationException).Apply();
                    }

            }

            /// <summary>
            /// Takes names instead of an IECClass so the request carries only strings across the
            /// wire.
            /// </summary>
            public ImageKey GetKeyFromClass (RepositoryConnection connection, string schemaName, string className, Size size, IExtendedParameters extendedParameters)
            {
                try {
                	return Channel.GetKeyFromClass(connection, schemaName, className, size, extendedParameters);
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

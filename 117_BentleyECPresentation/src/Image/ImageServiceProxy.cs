/*
 * Client-side image service that forwards each image and policy request to a remote service over a
 * duplex WCF channel. ImageServiceProxy holds one ImageServiceWcfClient in m_wcfClient. Every
 * forwarding method first calls CheckChannelState, which may replace that field with the client it
 * returns, and only then uses it. The proxy is also the callback object for the channel.
 * CloseChannel, ServiceHostHasClosed and the nested ShutdownHandler all lead to releasing the
 * client and clearing the field. The nested client turns transport failures into
 * EnvironmentalException through ThrowingPolicy before they reach callers.
 */
namespace Bentley.EC.Presentation.Image
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using Bentley.Exceptions;
    using Bentley.Logging;
    using Bentley.EC.Persistence;
    using Bentley.EC.Persistence.Operations;
    using Bentley.EC.Persistence.Query;
    using Bentley.ECSystem;
    using Bentley.ECSystem.ServiceModel;
    using Bentley.ECSystem.Repository;
    using Bentley.ECSystem.Session;
    using Bentley.Collections;
    using Bentley.ECSystem.Extensibility;
    using Bentley.ECObjects;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;



    /// <summary>
    /// Every override except DefaultPolicy follows the same two steps: check the channel, then
    /// delegate to m_wcfClient. A new member should keep that order. After CloseChannel the field
    /// is null, so delegating without the check would throw NullReferenceException.
    /// </summary>
    [ECExtension]
    [CallbackBaseAddressBehavior(CallbackPort = 0)]
    [LocalizationBehavior]
    internal class ImageServiceProxy : ImageService, IECServiceContractCallback, IDisposable
    {
        #region Construction

        public ImageServiceProxy()
        {
            // Wrapping this proxy in an InstanceContext makes it the callback target for the
            // duplex contract, whose callback type is IECServiceContractCallback. The same proxy
            // instance is later handed to CheckChannelState as well.
            var instanceContext = new InstanceContext(this);
            // The first client is built eagerly, so m_wcfClient stays non-null from construction
            // until CloseChannel clears it.
            m_wcfClient = new ImageServiceWcfClient(instanceContext);
        }

        #endregion

        #region IImageServiceContract

        public override ECImage GetImage(RepositoryConnection connection, ImageKey imageKey)
        {
            // CheckChannelState must run before the field is read, because it may assign a
            // different client to m_wcfClient.
            CheckChannelState();
            return m_wcfClient.GetImage(connection, imageKey);
        }
        
        public override ECImage GetImage(RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters)
        {
            CheckChannelState();
            return m_wcfClient.GetImage(connection, imageKey, extendedParameters);
        }

        /// <summary>
        /// The IECClass object itself is not sent over the wire. The call is rewritten to the
        /// contract's string-based form.
        /// </summary>
        public override ImageKey GetKeyFromClass(RepositoryConnection connection, IECClass ecClass, Size size, IExtendedParameters extendedParameters)
        {
            CheckChannelState();
            // Only the schema full name and class name cross the channel. A null ecClass, or one
            // whose Schema is null, throws NullReferenceException here before any remote call is
            // made.
            return m_wcfClient.GetKeyFromClass(connection, ecClass.Schema.FullName, ecClass.Name, size, extendedParameters);
        }

        #endregion IImageServiceContract

        #region IECServiceContract<ImageSevicePolicy> Members

        public override ImageServicePolicy DefaultPolicy
        {
            // Answered locally from ImageServicePolicy.DefaultPolicy, with no channel check and no
            // remote call, so it still works after the channel has been closed.
            get { return ImageServicePolicy.DefaultPolicy; }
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

        public override ImageServicePolicy GetProviderPolicy(string pluginID, IExtendedParameters contextData)
        {
            CheckChannelState();
            return m_wcfClient.GetProviderPolicy(pluginID, contextData);
        }

        /// <summary>
        /// The params overloads pass policyAssertions through unchanged. An empty array is
        /// forwarded as it is, not converted to the overload without assertions.
        /// </summary>
        public override ImageServicePolicy GetProviderPolicy(string pluginID, IExtendedParameters contextData, params string[] policyAssertions)
        {
            CheckChannelState();
            return m_wcfClient.GetProviderPolicy(pluginID, contextData, policyAssertions);
        }

        public override ImageServicePolicy GetRepositoryPolicy(RepositoryIdentifier repositoryIdentifier, IExtendedParameters contextData)
        {
            CheckChannelState();
            return m_wcfClient.GetRepositoryPolicy(repositoryIdentifier, contextData);
        }

        public override ImageServicePolicy GetRepositoryPolicy(RepositoryIdentifier repositoryIdentifier, IExtendedParameters contextData, params string[] policyAssertions)
        {
            CheckChannelState();
            return m_wcfClient.GetRepositoryPolicy(repositoryIdentifier, contextData, policyAssertions);
        }

        public override ImageServicePolicy GetRepositoryConnectionPolicy(RepositoryConnection repositoryConnection, IExtendedParameters contextData)
        {
            CheckChannelState();
            return m_wcfClient.GetRepositoryConnectionPolicy(repositoryConnection, contextData);
        }

        public override ImageServicePolicy GetRepositoryConnectionPolicy(RepositoryConnection repositoryConnection, IExtendedParameters contextData, params string[] policyAssertions)
        {
            CheckChannelState();
            return m_wcfClient.GetRepositoryConnectionPolicy(repositoryConnection, contextData, policyAssertions);
        }

        public override ImageServicePolicy GetClassPolicy(RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters contextData)
        {
            CheckChannelState();
            return m_wcfClient.GetClassPolicy(repositoryConnection, ecClass, contextData);
        }

        public override ImageServicePolicy GetClassPolicy(RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters contextData, params string[] policyAssertions)
        {
            CheckChannelState();
            return m_wcfClient.GetClassPolicy(repositoryConnection, ecClass, contextData, policyAssertions);
        }

        /// <summary>
        /// The returned dictionary comes from the remote call as is. Which classes appear in it is
        /// decided by the service, not filtered here.
        /// </summary>
        public override IDictionary<IECClass, ImageServicePolicy> GetClassesPolicy(RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters)
        {
            CheckChannelState();
            return m_wcfClient.GetClassesPolicy(repositoryConnection, ecClasses, extendedParameters);
        }

        public override IDictionary<IECClass, ImageServicePolicy> GetClassesPolicy(RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters, params string[] policyAssertions)
        {
            CheckChannelState();
            return m_wcfClient.GetClassesPolicy(repositoryConnection, ecClasses, extendedParameters, policyAssertions);
        }

        public override ImageServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData)
        {
            CheckChannelState();
            return m_wcfClient.GetInstancePolicy(repositoryConnection, typedKey, contextData);
        }

        public override ImageServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData, params string[] policyAssertions)
        {
            CheckChannelState();
            return m_wcfClient.GetInstancePolicy(repositoryConnection, typedKey, contextData, policyAssertions);
        }

        public override IDictionary<ECTypedKey, ImageServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters)
        {
            CheckChannelState();
            return m_wcfClient.GetInstancesPolicy(repositoryConnection, typedKeys, extendedParameters);
        }

        public override IDictionary<ECTypedKey, ImageServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters, params string[] policyAssertions)
        {
            CheckChannelState();
            return m_wcfClient.GetInstancesPolicy(repositoryConnection, typedKeys, extendedParameters, policyAssertions);
        }

        public override ImageServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters contextData)
        {
            CheckChannelState();
            return m_wcfClient.GetInstancePolicy(repositoryConnection, instance, contextData);
        }

        public override ImageServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters contextData, params string[] policyAssertions)
        {
            CheckChannelState();
            return m_wcfClient.GetInstancePolicy(repositoryConnection, instance, contextData, policyAssertions);
        }

        public override IDictionary<IECInstance, ImageServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters)
        {
            CheckChannelState();
            return m_wcfClient.GetInstancesPolicy(repositoryConnection, instances, extendedParameters);
        }

        public override IDictionary<IECInstance, ImageServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters, params string[] policyAssertions)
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

        #region ServiceHost Maintenance

        /// <summary>
        /// The host notifies us of host closure so that we can close the connection.
        /// </summary>
        public void ServiceHostHasClosed()
        {
            // Closing here leaves m_wcfClient null. The next forwarding call goes through
            // CheckChannelState, which then receives that null field together with the client
            // type.
            CloseChannel();
        }

        #endregion ServiceHost Maintenance

        #region ECSession maintenance

        private void CheckChannelState()
        {
            // The helper receives the current client, possibly null, along with the concrete
            // client type and this proxy as callback owner. Its result is cast back and stored, so
            // the field always holds whatever client the helper last approved. Code should read
            // m_wcfClient after this call rather than keep an earlier reference.
            m_wcfClient = (ImageServiceWcfClient)ECServiceClient<IImageServiceContract, ImageServicePolicy>.CheckChannelState(m_wcfClient, typeof(ImageServiceWcfClient), this);
        }

        #endregion ECSession maintenance

        #region Class ShutdownHandler

        /// <summary>
        /// Extension to simplify cleanup
        /// </summary>
        [ECExtension]
        class ShutdownHandler: IEventHookHandler
        {
            #region IEventHookHandler Members

            /// <summary>
            /// Holds the single application type this handler subscribes to. ApplicationTypes
            /// returns this same static array on every call.
            /// </summary>
            private static string[] s_applicationTypes = { ExtensionDirectoryEvent.APPLICATION }; 
            public string[] ApplicationTypes    // Match default value
            {
                get { return s_applicationTypes; }
            }

            public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
            {
                // Only hook code 1 from the extension-directory application is handled. Any other
                // application or code returns false and leaves the channel open. The handler has
                // no reference to a proxy, so it reaches the service through
                // ImageServiceFactory.GetService().
                if (application == ExtensionDirectoryEvent.APPLICATION && 1 == hookCode)
                {
                    // Close channel on graceful termination:
                	ImageServiceFactory.GetService().CloseChannel();
                    // Returning true reports the event as handled; returnCode is never assigned.
                    return true;
                }

                return false;
            }

            #endregion IEventHookHandler Members
        }

        #endregion Class ShutdownHandler

        /// <summary>
        /// The one live WCF client for this proxy. It is replaced by CheckChannelState and set to
        /// null by CloseChannel.
        /// </summary>
        ImageServiceWcfClient m_wcfClient = null;

        public override void CloseChannel()
        {
            if (null != m_wcfClient)
            {
                // The client's own CloseChannel runs first, and only then is the field cleared.
                m_wcfClient.CloseChannel();
                // With the field cleared, a second CloseChannel call does nothing. A later
                // forwarding call depends on CheckChannelState to supply a client again.
                m_wcfClient = null;
            }
        }

        /// <summary>
        /// Dispose of managed and unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) releases the client. GC.SuppressFinalize then follows the standard
            // dispose pattern.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            // The client is disposed only on the Dispose(true) path and only when one is present.
            // After CloseChannel the field is null, so disposal then does nothing.
            if (disposing && null != m_wcfClient)
            {
                ((IDisposable)m_wcfClient).Dispose();
            }
        }

        #region Class ImageServiceWcfClient

        /// <summary>
        /// DebuggerStepThrough makes the debugger step over these thin wrapper methods instead of
        /// into them.
        /// </summary>
        [DebuggerStepThrough]
        private class ImageServiceWcfClient : ECServiceClient<IImageServiceContract, ImageServicePolicy>, IImageServiceContract
        {
            #region Construction

            /// <summary>
            /// The constructor overloads only pass the callback context plus an optional endpoint
            /// configuration name, address or binding to the ECServiceClient base. The proxy itself
            /// uses only this callback-only form.
            /// </summary>
            public ImageServiceWcfClient(InstanceContext callbackInstance)
                : base(callbackInstance)
            {
            }

            public ImageServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName)
                : base(callbackInstance, endpointConfigurationName)
            {
            }

            public ImageServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress)
                : base(callbackInstance, endpointConfigurationName, remoteAddress)
            {
            }

            public ImageServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress)
                : base(callbackInstance, endpointConfigurationName, remoteAddress)
            {
            }

            public ImageServiceWcfClient(InstanceContext callbackInstance, Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
                : base(callbackInstance, binding, remoteAddress)
            {
            }

            #endregion Construction

            #region IImageServiceContract

            public ECImage GetImage(RepositoryConnection connection, ImageKey imageKey)
            {
                try
                {
                    // Channel is the typed WCF channel from the base class. The call is made
                    // synchronously and its result is returned unchanged.
                    return Channel.GetImage(connection, imageKey);
                }
                catch (CommunicationException ce)
                {
                    // Only CommunicationException is translated. It becomes an
                    // EnvironmentalException that keeps the original message and holds the caught
                    // exception as its inner exception. ThrowingPolicy.Apply decides what is
                    // actually thrown. Exceptions of any other type pass through this method
                    // unchanged.
                    throw ThrowingPolicy.Apply(new EnvironmentalException(ce.Message, ce));
                }
            }
            
            public ECImage GetImage(RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters)
            {
                try
                {
                    // Same translation as the two-argument overload. The extended parameters
                    // travel to the service without inspection here.
                    return Channel.GetImage(connection, imageKey, extendedParameters);
                    
                }
                catch (CommunicationException ce)
                {
                    throw ThrowingPolicy.Apply(new EnvironmentalException(ce.Message, ce));
                }
            }

            /// <summary>
            /// Takes plain schema and class names instead of an IECClass, matching what the proxy's
            /// GetKeyFromClass pulls from the class before calling.
            /// </summary>
            public ImageKey GetKeyFromClass(RepositoryConnection connection, string schemaName, string className, Size size, IExtendedParameters extendedParameters)
            {
                try
                {
                    return Channel.GetKeyFromClass(connection, schemaName, className, size, extendedParameters);
                }
                catch (CommunicationException ce)
                {
                    throw ThrowingPolicy.Apply(new EnvironmentalException(ce.Message, ce));
                }
            }
            #endregion IImageServiceContract
        }

        #endregion Class ImageServiceWcfClient
    }
}

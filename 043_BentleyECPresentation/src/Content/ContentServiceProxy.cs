/*
 * Forwards ContentService calls over a duplex WCF channel to a remote content service. Each public
 * operation except CommitChanges and DefaultPolicy first runs CheckChannelState, which may replace
 * m_wcfClient, and then delegates to the nested ContentServiceWcfClient. That client calls the
 * channel, calls AttachToRemoteService on every returned pageable container, and converts
 * CommunicationException into an EnvironmentalException passed through ThrowingPolicy. The proxy
 * is also the callback target of the channel, so a host-closed notification or an extension
 * shutdown hook closes the channel and clears m_wcfClient. DefaultPolicy is answered locally from
 * the static read-only default policy.
 */
using System;
using System.Collections.Generic;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Operations;
using System.ServiceModel;
using Bentley.EC.Persistence;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.Presentation.View;
using Bentley.EC.Presentation.Navigation;

namespace Bentley.EC.Presentation.Content
    {
    /// <summary>
    /// The InstanceContext built from this object in the constructor makes the proxy the receiver
    /// of the service's callbacks through IECServiceContractCallback, and Dispose releases the WCF
    /// client it holds.
    /// </summary>
    [LocalizationBehavior]
    [ECExtension]
    [CallbackBaseAddressBehavior(CallbackPort = 0)]
    internal class ContentServiceProxy : ContentService, IECServiceContractCallback, IDisposable
        {
        /// <summary>
        /// Current WCF client, or null after CloseChannel. Every remote call first reassigns it
        /// through CheckChannelState and then uses whatever that leaves here.
        /// </summary>
        private ContentServiceWcfClient m_wcfClient;

        /// <summary>
        /// Extension hook that closes the channel when the extension directory application raises
        /// hook code 1; all other events are left unhandled.
        /// </summary>
        [ECExtension]
        private class ShutdownHandler : IEventHookHandler
            {
            /// <summary>
            /// Returns true only for the matching application name and hook code; any other
            /// combination returns false and leaves returnCode unchanged.
            /// </summary>
            public bool EventCallback (string application, int hookCode, object args, ref int returnCode)
                {
                if ((application == ExtensionDirectoryEvent.APPLICATION) && (1 == hookCode))
                    {
                    // Acts on the service returned by the factory, not on a specific proxy
                    // instance, so whichever service the factory hands out has its channel closed.
                    ContentServiceFactory.GetService().CloseChannel();
                    return true;
                    }
                return false;
                }

            /// <summary>
            /// A single static array shared by every handler instance; ApplicationTypes returns
            /// this same array on each call.
            /// </summary>
            static String[] s_applicationTypes = { ExtensionDirectoryEvent.APPLICATION };
            public string[] ApplicationTypes
                {
                get { return s_applicationTypes; }
                }
            }

        /// <summary>
        /// Wrapping this proxy in an InstanceContext before creating the client is what routes the
        /// host's callbacks, such as ServiceHostHasClosed, back to this object.
        /// </summary>
        public ContentServiceProxy()
            {
            InstanceContext instanceContext = new InstanceContext(this);
            m_wcfClient = new ContentServiceWcfClient(instanceContext);
            }

#region IECPluginContract Implementation

        /// <summary>
        /// Checks the channel and then forwards unchanged; the container returned by the inner
        /// client has already had AttachToRemoteService called on it.
        /// </summary>
        public override ContentServicePageableContainer GetRootContents(ECSession session, ContentGroup contentGroup, int pageSize, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            return m_wcfClient.GetRootContents(session, contentGroup, pageSize, extendedParameters);
            }

        /// <summary>
        /// Overload without extended parameters; the inner client opens a
        /// RepositoryConnectionContext for the connection around the remote call.
        /// </summary>
        public override ContentServicePageableContainer GetContents(RepositoryConnection connection, ContentGroup contentGroup, NavNode navNode, int pageSize)
            {
            CheckChannelState ();
            return m_wcfClient.GetContents (connection, contentGroup, navNode, pageSize);
            }

        /// <summary>
        /// Same as the previous overload, but also forwards extendedParameters to the remote
        /// GetContents.
        /// </summary>
        public override ContentServicePageableContainer GetContents(RepositoryConnection connection, ContentGroup contentGroup, NavNode navNode, int pageSize, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();
            return m_wcfClient.GetContents (connection, contentGroup, navNode, pageSize, extendedParameters);
            }

        /// <summary>
        /// Does not check the channel or call m_wcfClient here; all seven arguments are handed
        /// unchanged to CommitPersistenceChangeSet.
        /// </summary>
        public override void CommitChanges(ContentServicePageableContainer container, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
            {
            CommitPersistenceChangeSet (container, comments, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);
            }

        /// <summary>
        /// Needs no channel: it returns the shared default created in ContentServicePolicy, which
        /// is read-only, has enforcement None and has SupportsUpdate set to false.
        /// </summary>
        public override ContentServicePolicy DefaultPolicy
            {
            get
                {
                return ContentServicePolicy.DefaultPolicy;
                }
            }

#endregion

#region IECServiceContract Implementation

        /// <summary>
        /// The plugin registry queries from here on follow one pattern: check the channel, then
        /// return the remote answer as is.
        /// </summary>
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

        /// <summary>
        /// The policy queries below come in pairs, one of which also forwards the params array of
        /// assertion names. With no assertion names that array is empty rather than null, and it is
        /// passed on to the remote call unchanged.
        /// </summary>
        public override ContentServicePolicy GetProviderPolicy(string pluginID, IExtendedParameters contextData)
            {
            CheckChannelState();
            ContentServicePolicy policy = m_wcfClient.GetProviderPolicy(pluginID, contextData);
            return policy;
            }

        /// <summary>
        /// Passes the requested assertion names straight to the remote GetProviderPolicy; no
        /// filtering happens locally.
        /// </summary>
        public override ContentServicePolicy GetProviderPolicy(string pluginID, IExtendedParameters contextData, params string[] policyAssertions)
            {
                CheckChannelState ();
                ContentServicePolicy policy = m_wcfClient.GetProviderPolicy (pluginID, contextData, policyAssertions);
                return policy;
            }

        /// <summary>
        /// Repository-level policy, looked up remotely by the repository identifier.
        /// </summary>
        public override ContentServicePolicy GetRepositoryPolicy(RepositoryIdentifier repositoryIdentifier, IExtendedParameters contextData)
            {
                CheckChannelState ();
                ContentServicePolicy policy = m_wcfClient.GetRepositoryPolicy (repositoryIdentifier, contextData);
                return policy;
            }

        public override ContentServicePolicy GetRepositoryPolicy(RepositoryIdentifier repositoryIdentifier, IExtendedParameters contextData, params string[] policyAssertions)
            {
                CheckChannelState ();
                ContentServicePolicy policy = m_wcfClient.GetRepositoryPolicy (repositoryIdentifier, contextData, policyAssertions);
                return policy;
            }

        /// <summary>
        /// Policy for an open connection; unlike GetContents, no RepositoryConnectionContext is
        /// opened around this call.
        /// </summary>
        public override ContentServicePolicy GetRepositoryConnectionPolicy(RepositoryConnection repositoryConnection, IExtendedParameters contextData)
            {
                CheckChannelState ();
                ContentServicePolicy policy = m_wcfClient.GetRepositoryConnectionPolicy (repositoryConnection, contextData);
                return policy;
            }

        public override ContentServicePolicy GetRepositoryConnectionPolicy(RepositoryConnection repositoryConnection, IExtendedParameters contextData, params string[] policyAssertions)
            {
                CheckChannelState ();
                ContentServicePolicy policy = m_wcfClient.GetRepositoryConnectionPolicy (repositoryConnection, contextData, policyAssertions);
                return policy;
            }

        /// <summary>
        /// Class policy for a single class; the multi-class form is GetClassesPolicy.
        /// </summary>
        public override ContentServicePolicy GetClassPolicy(RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters contextData)
            {
            CheckChannelState();
            ContentServicePolicy policy = m_wcfClient.GetClassPolicy(repositoryConnection, ecClass, contextData);
            return policy;
            }

        public override ContentServicePolicy GetClassPolicy(RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState();
            ContentServicePolicy policy = m_wcfClient.GetClassPolicy(repositoryConnection, ecClass, contextData, policyAssertions);
            return policy;
            }

        /// <summary>
        /// Instance policy identified by typed key; further overloads below take a full IECInstance
        /// or collections of either.
        /// </summary>
        public override ContentServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData)
            {
            CheckChannelState ();
            ContentServicePolicy policy = m_wcfClient.GetInstancePolicy (repositoryConnection, typedKey, contextData);
            return policy;
            }

        /// <summary>
        /// Returns the dictionary produced by the remote service, keyed by class; which classes
        /// appear is decided remotely.
        /// </summary>
        public override IDictionary<IECClass, ContentServicePolicy> GetClassesPolicy(RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            IDictionary<IECClass, ContentServicePolicy> policies = m_wcfClient.GetClassesPolicy(repositoryConnection, ecClasses, extendedParameters);
            return policies;
            }

        public override IDictionary<IECClass, ContentServicePolicy> GetClassesPolicy(RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState();
            IDictionary<IECClass, ContentServicePolicy> policies = m_wcfClient.GetClassesPolicy(repositoryConnection, ecClasses, extendedParameters, policyAssertions);
            return policies;
            }

        public override ContentServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData, params string[] policyAssertions)
            {
                CheckChannelState ();
                ContentServicePolicy policy = m_wcfClient.GetInstancePolicy (repositoryConnection, typedKey, contextData, policyAssertions);
                return policy;
            }

        /// <summary>
        /// Batch form of the typed-key lookup; the mapping from keys to policies comes back from
        /// the remote call unchanged.
        /// </summary>
        public override IDictionary<ECTypedKey, ContentServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters)
            {
                CheckChannelState ();
                IDictionary<ECTypedKey, ContentServicePolicy> policies = m_wcfClient.GetInstancesPolicy (repositoryConnection, typedKeys, extendedParameters);
                return policies;
            }

        public override IDictionary<ECTypedKey, ContentServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
                CheckChannelState ();
                IDictionary<ECTypedKey, ContentServicePolicy> policies = m_wcfClient.GetInstancesPolicy (repositoryConnection, typedKeys, extendedParameters, policyAssertions);
                return policies;
            }

        /// <summary>
        /// Instance policy for a full IECInstance rather than a typed key; the instance is sent to
        /// the remote service.
        /// </summary>
        public override ContentServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters contextData)
            {
                CheckChannelState ();
                ContentServicePolicy policy = m_wcfClient.GetInstancePolicy (repositoryConnection, instance, contextData);
                return policy;
            }

        public override ContentServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters contextData, params string[] policyAssertions)
            {
                CheckChannelState ();
                ContentServicePolicy policy = m_wcfClient.GetInstancePolicy (repositoryConnection, instance, contextData, policyAssertions);
                return policy;
            }

        public override IDictionary<IECInstance, ContentServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters)
            {
                CheckChannelState ();
                IDictionary<IECInstance, ContentServicePolicy> policies = m_wcfClient.GetInstancesPolicy (repositoryConnection, instances, extendedParameters);
                return policies;
            }

        public override IDictionary<IECInstance, ContentServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
                CheckChannelState ();
                IDictionary<IECInstance, ContentServicePolicy> policies = m_wcfClient.GetInstancesPolicy (repositoryConnection, instances, extendedParameters, policyAssertions);
                return policies;
            }

        /// <summary>
        /// Returns the remote enumeration of classes from the given schemas that support the named
        /// assertions.
        /// </summary>
        public override IEnumerable<IECClass> GetClassesSupportingPolicyAssertions(RepositoryConnection repositoryConnection, ICollection<IECSchema> schemas, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
                CheckChannelState ();
                IEnumerable<IECClass> classes = m_wcfClient.GetClassesSupportingPolicyAssertions (repositoryConnection, schemas, extendedParameters, policyAssertions);
                return classes;
            }

        #endregion

        #region IECServiceContractCallback Implementation

        /// <summary>
        /// Called by the host through the callback channel when it closes; dropping the client here
        /// means a later call goes through CheckChannelState with a null client.
        /// </summary>
        public void ServiceHostHasClosed()
            {
            CloseChannel();
            }

        #endregion

        /// <summary>
        /// Passes the current client, which may be null, together with its concrete type and this
        /// proxy as callback owner, to the shared ECServiceClient helper, and stores whatever
        /// client it returns.
        /// </summary>
        private void CheckChannelState ()
            {
            m_wcfClient = (ContentServiceWcfClient)ECServiceClient<IContentServiceContract, ContentServicePolicy>.CheckChannelState(m_wcfClient, typeof(ContentServiceWcfClient), this);
            }

        /// <summary>
        /// Safe to call repeatedly: after the first call the field is null, so later calls do
        /// nothing. The client's channel is closed before the reference is dropped.
        /// </summary>
        public override void CloseChannel ()
            {
            if (m_wcfClient != null)
                {
                m_wcfClient.CloseChannel();
                m_wcfClient = null;
                }
            }

        #region IDisposable Implementation

        /// <summary>
        /// Standard dispose pattern; finalization is suppressed because the class defines no
        /// finalizer work beyond the managed client.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        /// <summary>
        /// Only the managed WCF client is released, and only when disposing is true; the field is
        /// left set after disposal.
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

        /// <summary>
        /// WCF client for IContentServiceContract. DebuggerStepThrough makes the debugger step over
        /// its methods. Each method adds container attachment and exception translation around the
        /// raw Channel call.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private class ContentServiceWcfClient : ECServiceClient<IContentServiceContract, ContentServicePolicy>, IContentServiceContract
            {
            /// <summary>
            /// The only constructor the proxy uses; the other overloads forward an endpoint
            /// configuration name, a remote address or a binding to the base client.
            /// </summary>
            public ContentServiceWcfClient(InstanceContext callbackInstance)
                    : base(callbackInstance)
                {
                }

            public ContentServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName)
                    : base(callbackInstance, endpointConfigurationName)
                {
                }

            public ContentServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress)
                    : base(callbackInstance, endpointConfigurationName, remoteAddress)
                {
                }

            public ContentServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress)
                    : base(callbackInstance, endpointConfigurationName, remoteAddress)
                {
                }

            public ContentServiceWcfClient(InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
                    : base(callbackInstance, binding, remoteAddress)
                {
                }

#region IContentServiceContract Implementation

            /// <summary>
            /// Pattern shared by the contract methods: call the channel, call AttachToRemoteService
            /// on the returned container, and return it.
            /// </summary>
            public ContentServicePageableContainer GetRootContents(ECSession session, ContentGroup contentGroup, int pageSize, IExtendedParameters extendedParameters)
                {
                try
                    {
                    ContentServicePageableContainer result = Channel.GetRootContents(session, contentGroup, pageSize, extendedParameters);
                    result.AttachToRemoteService();
                    return result;
                    }
                catch (CommunicationException exception)
                    {
                    // Only CommunicationException is translated here. The message and the original
                    // exception are kept as the inner exception, and whatever ThrowingPolicy.Apply
                    // returns is thrown; other exception types propagate unchanged.
                    throw ThrowingPolicy.Apply(new EnvironmentalException(exception.Message, exception));
                    }
                }

            public ContentServicePageableContainer GetContents(RepositoryConnection connection, ContentGroup contentGroup, NavNode navNode, int pageSize)
                {
                try
                    {
                    // The RepositoryConnectionContext stays open across both the remote call and
                    // AttachToRemoteService, and it is disposed on return or when an exception
                    // leaves the block.
                    using (new RepositoryConnectionContext (connection))
                        {
                        ContentServicePageableContainer result = Channel.GetContents (connection, contentGroup, navNode, pageSize);
                        result.AttachToRemoteService ();
                        return result;
                        }
                    }
                catch (CommunicationException exception)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (exception.Message, exception));
                    }
                }

            /// <summary>
            /// Identical to the four-argument overload, except that extendedParameters is also sent
            /// to the service.
            /// </summary>
            public ContentServicePageableContainer GetContents(RepositoryConnection connection, ContentGroup contentGroup, NavNode navNode, int pageSize, IExtendedParameters extendedParameters)
                {
                try
                    {
                    using (new RepositoryConnectionContext (connection))
                        {
                        ContentServicePageableContainer result = Channel.GetContents(connection, contentGroup, navNode, pageSize, extendedParameters);
                        result.AttachToRemoteService ();
                        return result;
                        }
                    }
                catch (CommunicationException exception)
                    {
                    throw ThrowingPolicy.Apply(new EnvironmentalException(exception.Message, exception));
                    }
                }

            /// <summary>
            /// Returns nothing and opens no connection context; its only local work is translating
            /// communication failures.
            /// </summary>
            public void CommitChanges(ContentServicePageableContainer container, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionsController, IExtendedParameters extendedParameters)
                {
                try
                    {
                    // The container and the operation sequences are sent to the remote
                    // CommitChanges as they are; no result comes back to attach.
                    Channel.CommitChanges(container, comments, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionsController, extendedParameters);
                    }
                catch (CommunicationException exception)
                    {
                    throw ThrowingPolicy.Apply(new EnvironmentalException(exception.Message, exception));
                    }
                }

#endregion
            }
        }
    }

/*
 * Runs every NavigationService call over a WCF duplex channel instead of in process. Each
 * forwarding override first calls CheckChannelState, which reassigns the one shared field
 * m_wcfClient, and then passes its arguments unchanged to that client. DefaultPolicy is the only
 * member that answers locally. The nested NavigationServiceWcfClient turns WCF
 * CommunicationException into EnvironmentalException and rebuilds pageable node lists around the
 * remote container's ID. CloseChannel and ServiceHostHasClosed close and drop the client, Dispose
 * releases it, and the nested ShutdownHandler closes the channel of whatever
 * NavigationServiceFactory.GetService returns.
 */
using System.ServiceModel;

using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.EC.Plugin;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using System.Collections.Generic;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// WCF proxy class for the navigation service
    /// </summary>
    [ECExtension]
    [CallbackBaseAddressBehavior (CallbackPort = 0)]
    [LocalizationBehavior]
    class NavigationServiceProxy : NavigationService, IECServiceContractCallback, System.IDisposable
        {
        /// <summary>
        /// Creates the client up front. Only the callback context is given, so the endpoint is left
        /// to the single-argument ECServiceClient base constructor.
        /// </summary>
        public NavigationServiceProxy ()
            {
            // Wrapping this proxy in an InstanceContext makes it the receiver of callbacks from
            // the service, which is why the class implements IECServiceContractCallback. The same
            // object both makes calls and receives callbacks.
            InstanceContext instanceContext = new InstanceContext (this);

            // Uses the first of the nested client's five constructors. The other overloads take an
            // endpoint configuration name, an address or a binding, and nothing in this file calls
            // them.
            m_wcfClient = new NavigationServiceWcfClient (instanceContext);
            }

        /// <summary>
        /// <see cref="NavigationService.GetRootNodes"/>
        /// </summary>
        public override PageableContainer<NavNode> GetRootNodes (ECSession session, int pageSize, IExtendedParameters extendedParameters)
            {
            // Every forwarding method runs this first because CloseChannel and
            // ServiceHostHasClosed set m_wcfClient to null. The check reassigns the field before
            // the next line dereferences it, so the order must stay check, then forward.
            CheckChannelState ();
            // The session, page size and extended parameters pass through untouched. The container
            // returned is the one rebuilt locally in NavigationServiceWcfClient.GetRootNodes, not
            // the object that came over the wire.
            return m_wcfClient.GetRootNodes (session, pageSize, extendedParameters);
            }

        /// <summary>
        /// <see cref="NavigationService.GetChildren(RepositoryConnection, NavNode, int)"/>
        /// </summary>
        public override PageableContainer<NavNode> GetChildren (RepositoryConnection connection, NavNode ecNavNode, int pageSize)
            {
            CheckChannelState ();
            // This overload and the next reach the nested client's GetChildren, where the returned
            // container takes its session from connection.Session instead of from a separate
            // argument.
            return m_wcfClient.GetChildren (connection, ecNavNode, pageSize);
            }

        /// <summary>
        /// <see cref="NavigationService.GetChildren(RepositoryConnection, NavNode, int, IExtendedParameters)"/>
        /// </summary>
        public override PageableContainer<NavNode> GetChildren (RepositoryConnection connection, NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();
            // Forwards the same way as the three-argument overload, but also sends
            // extendedParameters across the channel.
            return m_wcfClient.GetChildren (connection, ecNavNode, pageSize, extendedParameters);
            }

        /// <summary>
        /// <see cref="NavigationService.GetParent(RepositoryConnection, NavNode, IExtendedParameters)"/>
        /// </summary>
        public override NavNode GetParent (RepositoryConnection connection, NavNode ecNavNode, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();
            // Single nodes come back exactly as the channel returns them. Only list results are
            // rebuilt around a remote cursor.
            return m_wcfClient.GetParent (connection, ecNavNode, extendedParameters);
            }

        /// <summary>
        /// <see cref="NavigationService.GetNodeFromKey(RepositoryConnection, ECTypedKey)"/>
        /// </summary>
        public override NavNode GetNodeFromKey (RepositoryConnection connection, ECTypedKey key)
            {
            CheckChannelState ();
            return m_wcfClient.GetNodeFromKey (connection, key);
            }

        /// <summary>
        /// <see cref="NavigationService.GetNodeFromKey(RepositoryConnection, ECTypedKey, IExtendedParameters)"/>
        /// </summary>
        public override NavNode GetNodeFromKey (RepositoryConnection connection, ECTypedKey key, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();
            return m_wcfClient.GetNodeFromKey (connection, key, extendedParameters);
            }

        /// <summary>
        /// <see cref="NavigationService.GetNodeFromKey(RepositoryConnection, NavNode, ECTypedKey, IExtendedParameters)"/>
        /// </summary>
        public override NavNode GetNodeFromKey (RepositoryConnection connection, NavNode parent, ECTypedKey key, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();
            return m_wcfClient.GetNodeFromKey (connection, parent, key, extendedParameters);
            }

        /// <summary>
        /// <see cref="NavigationService.GetNodeByMoniker(RepositoryConnection, string)"/>
        /// </summary>
        public override NavNode GetNodeByMoniker (RepositoryConnection connection, string moniker)
            {
            CheckChannelState ();
            // The moniker string is sent as given. A null or empty moniker is not rejected here
            // and is left to the remote service.
            return m_wcfClient.GetNodeByMoniker (connection, moniker);
            }

        /// <summary>
        /// <see cref="NavigationService.GetNodeByMoniker(RepositoryConnection, string, IExtendedParameters)"/>
        /// </summary>
        public override NavNode GetNodeByMoniker (RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();
            return m_wcfClient.GetNodeByMoniker (connection, moniker, extendedParameters);
            }

        /// <summary>
        /// <see cref="NavigationService.GetMonikerByNode(RepositoryConnection, NavNode)"/>
        /// </summary>
        public override string GetMonikerByNode (RepositoryConnection connection, NavNode navNode)
            {
            CheckChannelState ();
            return m_wcfClient.GetMonikerByNode (connection, navNode);
            }

        /// <summary>
        /// <see cref="NavigationService.GetMonikerByNode(RepositoryConnection, NavNode, IExtendedParameters)"/>
        /// </summary>
        public override string GetMonikerByNode (RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();
            return m_wcfClient.GetMonikerByNode (connection, navNode, extendedParameters);
            }

        /// <summary>
        /// <see cref="NavigationService.GetDisplayPath(RepositoryConnection, NavNode)"/>
        /// </summary>
        public override string GetDisplayPath (RepositoryConnection connection, NavNode navNode)
            {
            CheckChannelState ();
            // A CommunicationException raised during this call reaches the caller as an
            // EnvironmentalException, through the catch in the nested client.
            return m_wcfClient.GetDisplayPath (connection, navNode);
            }

        /// <summary>
        /// <see cref="NavigationService.GetDisplayPath(RepositoryConnection, NavNode, IExtendedParameters)"/>
        /// </summary>
        public override string GetDisplayPath (RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();
            return m_wcfClient.GetDisplayPath (connection, navNode, extendedParameters);
            }


        /// <summary>
        /// <see cref="NavigationService.GetTreePresentationOptionsInfo(RepositoryConnection)"/>
        /// </summary>
        public override ICollection<IECClass> GetTreePresentationOptionsInfo (RepositoryConnection repositoryConnection)
            {
            CheckChannelState ();
            // The collection is whatever the channel returns. The proxy keeps no cache, so each
            // call goes through Channel again.
            return m_wcfClient.GetTreePresentationOptionsInfo (repositoryConnection);
            }

        /// <summary>
        /// <see cref="NavigationService.GetTreePresentationOptionsInfo(RepositoryConnection, IExtendedParameters)"/>
        /// </summary>
        public override ICollection<IECClass> GetTreePresentationOptionsInfo (RepositoryConnection repositoryConnection, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();
            return m_wcfClient.GetTreePresentationOptionsInfo (repositoryConnection, extendedParameters);
            }

        /// <summary>
        /// <see cref="IECServicePolicy.DefaultPolicy"/>
        /// </summary>
        public override NavigationServicePolicy DefaultPolicy
            {
            // Answers without CheckChannelState or any remote call. It returns the read-only
            // instance that NavigationServicePolicy builds once in its static initializer, so it
            // still works after the channel has been closed.
            get { return NavigationServicePolicy.DefaultPolicy; }
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetECPluginIdentifierCollection"/>
        /// </summary>
        public override ICollection<ECPluginIdentifier> GetECPluginIdentifierCollection (ECSession session)
            {
            // From here on, the calls reach methods that NavigationServiceWcfClient below does not
            // declare. The try/catch that maps CommunicationException in that class therefore does
            // not wrap these calls.
            CheckChannelState ();

            return m_wcfClient.GetECPluginIdentifierCollection (session);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.IsProviderRegistered"/>
        /// </summary>
        public override bool IsProviderRegistered (string pluginID)
            {
            CheckChannelState ();

            // pluginID is forwarded without a null or empty check. The answer comes from the
            // client, not from any provider list kept by this proxy.
            return m_wcfClient.IsProviderRegistered (pluginID);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetECPluginIdentifier"/>
        /// </summary>
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session, string pluginID)
            {
            CheckChannelState ();

            return m_wcfClient.GetECPluginIdentifier (session, pluginID);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetProviderPolicy(String, IExtendedParameters)"/>
        /// </summary>
        public override NavigationServicePolicy GetProviderPolicy (string pluginID, IExtendedParameters contextData)
            {
            CheckChannelState ();

            // The params overloads below pass policyAssertions on. Calling one of them with no
            // assertions passes an empty array, not null, because C# builds an empty params array
            // when no arguments are given.
            return m_wcfClient.GetProviderPolicy (pluginID, contextData);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetProviderPolicy(String, IExtendedParameters, params String[])"/>
        /// </summary>
        public override NavigationServicePolicy GetProviderPolicy (string pluginID, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState ();

            return m_wcfClient.GetProviderPolicy (pluginID, contextData, policyAssertions);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetRepositoryPolicy(RepositoryIdentifier, IExtendedParameters)"/>
        /// </summary>
        public override NavigationServicePolicy GetRepositoryPolicy (RepositoryIdentifier repositoryIdentifier, IExtendedParameters contextData)
            {
            CheckChannelState ();

            return m_wcfClient.GetRepositoryPolicy (repositoryIdentifier, contextData);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetRepositoryPolicy(RepositoryIdentifier, IExtendedParameters, params String[])"/>
        /// </summary>
        public override NavigationServicePolicy GetRepositoryPolicy (RepositoryIdentifier repositoryIdentifier, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState ();

            return m_wcfClient.GetRepositoryPolicy (repositoryIdentifier, contextData, policyAssertions);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetRepositoryConnectionPolicy(RepositoryConnection, IExtendedParameters)"/>
        /// </summary>
        public override NavigationServicePolicy GetRepositoryConnectionPolicy (RepositoryConnection repositoryConnection, IExtendedParameters contextData)
            {
            CheckChannelState ();

            return m_wcfClient.GetRepositoryConnectionPolicy (repositoryConnection, contextData);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetRepositoryConnectionPolicy(RepositoryConnection, IExtendedParameters, params String[])"/>
        /// </summary>
        public override NavigationServicePolicy GetRepositoryConnectionPolicy (RepositoryConnection repositoryConnection, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState ();

            return m_wcfClient.GetRepositoryConnectionPolicy (repositoryConnection, contextData, policyAssertions);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetClassPolicy(RepositoryConnection, IECClass, IExtendedParameters)"/>
        /// </summary>
        public override NavigationServicePolicy GetClassPolicy (RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters contextData)
            {
            CheckChannelState ();

            // The single-class and multi-class forms are separate client calls. Looping
            // GetClassPolicy over n classes makes n calls on m_wcfClient, while GetClassesPolicy
            // sends the whole collection in one call.
            return m_wcfClient.GetClassPolicy (repositoryConnection, ecClass, contextData);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetClassPolicy(RepositoryConnection, IECClass, IExtendedParameters, params String[])"/>
        /// </summary>
        public override NavigationServicePolicy GetClassPolicy (RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState ();

            return m_wcfClient.GetClassPolicy (repositoryConnection, ecClass, contextData, policyAssertions);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetClassesPolicy(RepositoryConnection, ICollection{IECClass}, IExtendedParameters)"/>
        /// </summary>
        public override IDictionary<IECClass, NavigationServicePolicy> GetClassesPolicy (RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();

            return m_wcfClient.GetClassesPolicy (repositoryConnection, ecClasses, extendedParameters);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetClassesPolicy(RepositoryConnection, ICollection{IECClass}, IExtendedParameters, params String[])"/>
        /// </summary>
        public override IDictionary<IECClass, NavigationServicePolicy> GetClassesPolicy (RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState ();

            return m_wcfClient.GetClassesPolicy (repositoryConnection, ecClasses, extendedParameters, policyAssertions);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetInstancePolicy(RepositoryConnection, ECTypedKey, IExtendedParameters)"/>
        /// </summary>
        public override NavigationServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData)
            {
            CheckChannelState ();

            return m_wcfClient.GetInstancePolicy (repositoryConnection, typedKey, contextData);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetInstancePolicy(RepositoryConnection, ECTypedKey, IExtendedParameters, params String[])"/>
        /// </summary>
        public override NavigationServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState ();

            return m_wcfClient.GetInstancePolicy (repositoryConnection, typedKey, contextData, policyAssertions);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetInstancesPolicy(RepositoryConnection, ICollection{ECTypedKey}, IExtendedParameters)"/>
        /// </summary>
        public override IDictionary<ECTypedKey, NavigationServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();

            return m_wcfClient.GetInstancesPolicy (repositoryConnection, typedKeys, extendedParameters);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetInstancesPolicy(RepositoryConnection, ICollection{ECTypedKey}, IExtendedParameters, params String[])"/>
        /// </summary>
        public override IDictionary<ECTypedKey, NavigationServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState ();

            return m_wcfClient.GetInstancesPolicy (repositoryConnection, typedKeys, extendedParameters, policyAssertions);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetInstancePolicy(RepositoryConnection, IECInstance, IExtendedParameters)"/>
        /// </summary>
        public override NavigationServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, Bentley.ECObjects.Instance.IECInstance instance, IExtendedParameters contextData)
            {
            CheckChannelState ();

            // This overload takes a full IECInstance instead of an ECTypedKey. Both forms go to
            // the client method of the same name, and C# overload resolution picks one by the
            // argument type.
            return m_wcfClient.GetInstancePolicy (repositoryConnection, instance, contextData);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetInstancePolicy(RepositoryConnection, IECInstance, IExtendedParameters, params String[])"/>
        /// </summary>
        public override NavigationServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, Bentley.ECObjects.Instance.IECInstance instance, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState ();

            return m_wcfClient.GetInstancePolicy (repositoryConnection, instance, contextData, policyAssertions);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetInstancesPolicy(RepositoryConnection, ICollection{IECInstance}, IExtendedParameters)"/>
        /// </summary>
        public override IDictionary<Bentley.ECObjects.Instance.IECInstance, NavigationServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<Bentley.ECObjects.Instance.IECInstance> instances, IExtendedParameters extendedParameters)
            {
            CheckChannelState ();

            return m_wcfClient.GetInstancesPolicy (repositoryConnection, instances, extendedParameters);
            }

        /// <summary>
        /// <see cref="INavigationServiceSession.GetInstancesPolicy(RepositoryConnection, ICollection{IECInstance}, IExtendedParameters, params String[])"/>
        /// </summary>
        public override IDictionary<Bentley.ECObjects.Instance.IECInstance, NavigationServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<Bentley.ECObjects.Instance.IECInstance> instances, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState ();

            return m_wcfClient.GetInstancesPolicy (repositoryConnection, instances, extendedParameters, policyAssertions);
            }


        /// <summary>
        /// <see cref="INavigationServiceSession.GetClassesSupportingPolicyAssertions"/>
        /// </summary>
        public override IEnumerable<IECClass> GetClassesSupportingPolicyAssertions (RepositoryConnection repositoryConnection, ICollection<IECSchema> schemas, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState ();

            // Unlike the other policy calls, this one has only a params form. With no assertions,
            // an empty array is sent.
            return m_wcfClient.GetClassesSupportingPolicyAssertions (repositoryConnection, schemas, extendedParameters, policyAssertions);
            }

        /// <summary>
        /// This method is invoked by the hosting code to indicate that the hosting service has closed its channel.
        /// </summary>
        public void ServiceHostHasClosed ()
            {
            // Delegates to CloseChannel. Afterwards m_wcfClient is null until the next forwarding
            // call runs CheckChannelState.
            CloseChannel ();
            }

        /// <summary>
        /// Passes the current client to the generic ECServiceClient helper, along with the concrete
        /// client type and this proxy as the callback object.
        /// </summary>
        void CheckChannelState ()
            {
            // The helper's return value overwrites the field, including when the field was null
            // after CloseChannel. The cast accepts a NavigationServiceWcfClient or null; any other
            // type throws InvalidCastException.
            m_wcfClient = (NavigationServiceWcfClient)ECServiceClient<INavigationServiceContract, NavigationServicePolicy>.CheckChannelState (m_wcfClient, typeof (NavigationServiceWcfClient), this);
            }

        /// <summary>
        /// Closes the proxy's communications channel.
        /// </summary>
        public override void CloseChannel ()
            {
            // The null check makes repeated closes a no-op. A second call, or a call after
            // ServiceHostHasClosed, finds the field null and does nothing.
            if (null != m_wcfClient)
                {
                // Closes through the client's own CloseChannel before the reference is dropped. If
                // that call throws, the assignment below is skipped and the field stays set.
                m_wcfClient.CloseChannel ();
                // Clearing the field is what CheckChannelState sees on the next forwarding call,
                // and it makes Dispose skip the client afterwards.
                m_wcfClient = null;
                }
            }

        /// <summary>
        /// Disposes any unmanaged resources, closes the channel to the hosting
        /// service, and releases any other managed resources.
        /// </summary>
        public void Dispose ()
            {
            // Follows the usual dispose pattern: the managed cleanup runs through Dispose(bool),
            // and SuppressFinalize tells the runtime not to run a finalizer for this object.
            Dispose (true);
            System.GC.SuppressFinalize (this);
            }

        /// <summary>
        /// Closes the channel to the hosting service and releases any other
        /// managed resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected void Dispose (bool disposing)
            {
            // Work is done only on the managed path and only when a client is still held. After
            // CloseChannel the field is null and nothing is disposed here.
            if (disposing && null != m_wcfClient)
                {
                ((System.IDisposable)m_wcfClient).Dispose ();
                }
            }

        #region MicrostationShutdownHandler
        /// <summary>
        /// Carries the same ECExtension attribute as the proxy. Nothing in this file creates or
        /// registers it directly.
        /// </summary>
        [ECSystem.Extensibility.ECExtension]
        class ShutdownHandler : IEventHookHandler
            {
            /// <summary>
            /// Matches only when the application name equals ExtensionDirectoryEvent.APPLICATION
            /// and hookCode equals the FINALIZATION value of ExtensionDirectoryEvents. Any other
            /// event returns false. The channel closed belongs to the shared service from
            /// NavigationServiceFactory.GetService, which need not be this proxy instance.
            /// </summary>
            public bool EventCallback (string application, int hookCode, object args, ref int returnCode)
                {
                // Check if this is the HANDLER for exit message in ExtensionDirectory application
                if ((application == ExtensionDirectoryEvent.APPLICATION)
                    && ((int) ExtensionDirectoryEvents.FINALIZATION == hookCode))
                    {
                    // close the connection proxy
                    Bentley.EC.Presentation.Navigation.NavigationServiceFactory.GetService ().CloseChannel ();
                    // returnCode is never written on either path. Only the bool result tells a
                    // matched FINALIZATION event apart from every other event.
                    return true;
                    }
                else
                    return false;
                }
            /// <summary>
            /// A static array shared by every handler instance. It holds the one application name
            /// that EventCallback also compares against.
            /// </summary>
            private static string[] s_applicationTypes = { ExtensionDirectoryEvent.APPLICATION };
            public string[] ApplicationTypes
                {
                // Returns the static array itself, not a copy.
                get { return s_applicationTypes; }
                }
            }
        #endregion
        #region NavigationServiceWcfClient

        /// <summary>
        /// WCF client wrapper. Extends ECServiceClient to define strongly typed methods for any service methods to which calls should be passed through.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        class NavigationServiceWcfClient
            :
            ECServiceClient<INavigationServiceContract, NavigationServicePolicy>, INavigationServiceContract
            {
            /// <summary>
            /// DebuggerStepThrough on this class makes the debugger step over its members. Each
            /// constructor passes the callback InstanceContext to the matching ECServiceClient base
            /// constructor, and the proxy uses only this one.
            /// </summary>
            public NavigationServiceWcfClient (InstanceContext callbackInstance)
                :
                base (callbackInstance)
                {
                }

            public NavigationServiceWcfClient (InstanceContext callbackInstance, string endpointConfigurationName)
                :
                base (callbackInstance, endpointConfigurationName)
                {
                }

            /// <summary>
            /// Here the address arrives as a string, and in the next overload as an
            /// EndpointAddress. Both are passed to the base unchanged.
            /// </summary>
            public NavigationServiceWcfClient (InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress)
                :
                base (callbackInstance, endpointConfigurationName, remoteAddress)
                {
                }

            public NavigationServiceWcfClient (InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress)
                :
                base (callbackInstance, endpointConfigurationName, remoteAddress)
                {
                }

            /// <summary>
            /// Supplies a WCF Binding object instead of an endpoint configuration name.
            /// </summary>
            public NavigationServiceWcfClient (InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
                :
                base (callbackInstance, binding, remoteAddress)
                {
                }

            /// <summary>
            /// Channel is the typed WCF channel from the ECServiceClient base. The proxy's
            /// GetRootNodes reaches this method.
            /// </summary>
            public PageableContainer<NavNode> GetRootNodes (ECSession session, int pageSize, IExtendedParameters extendedParameters)
                {
                try
                    {
                    // The container from the channel is used only for its Count and ID. The using
                    // block disposes it once the local container is built, and also when the
                    // constructor below throws.
                    using (PageableContainer<NavNode> tempPageableContainer = Channel.GetRootNodes (session, pageSize, extendedParameters))
                        {
                        // Builds a new container for the caller from the session, the remote total
                        // count, the caller's pageSize, and a forward-cursor supplier keyed by the
                        // remote container's ID, with the session set and no connection. Example:
                        // a remote count of 250 and a pageSize of 50 give a container built with
                        // 250 and 50 that fetches its items through the supplier by that ID.
                        PageableContainer<NavNode> returningPageableContainer = new PageableContainer<NavNode>
                            (session, tempPageableContainer.Count, pageSize, new ForwardCursorRemoteServiceDataSupplier<NavNode> (session, null, tempPageableContainer.ID));

                        // The return value is computed before the using block disposes the
                        // temporary container. The returned container keeps only the temporary
                        // container's ID, not the disposed object.
                        return returningPageableContainer;
                        }
                    }
                catch (CommunicationException exception)
                    {
                    // Only CommunicationException is translated. Its message is kept, the original
                    // becomes the inner exception, and ThrowingPolicy.Apply supplies the exception
                    // that is thrown. Any other exception type passes through unchanged.
                    throw ThrowingPolicy.Apply (new EnvironmentalException (exception.Message, exception));
                    }
                }

            /// <summary>
            /// Rebuilds the list the same way as GetRootNodes, but the container's session comes
            /// from connection.Session and the supplier gets the connection with a null session,
            /// the reverse of the root-node case. If the remote call returns, a null connection
            /// then throws NullReferenceException at connection.Session.
            /// </summary>
            public PageableContainer<NavNode> GetChildren (RepositoryConnection connection, NavNode ecNavNode, int pageSize)
                {
                try
                    {
                    using (PageableContainer<NavNode> tempPageableContainer = Channel.GetChildren (connection, ecNavNode, pageSize))
                        {
                        PageableContainer<NavNode> returningPageableContainer = new PageableContainer<NavNode>
                            (connection.Session, tempPageableContainer.Count, pageSize, new ForwardCursorRemoteServiceDataSupplier<NavNode> (null, connection, tempPageableContainer.ID));

                        return returningPageableContainer;
                        }
                    }
                catch (CommunicationException exception)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (exception.Message, exception));
                    }
                }

            /// <summary>
            /// Identical to the three-argument form except that extendedParameters are also sent on
            /// the channel. The local container is built the same way.
            /// </summary>
            public PageableContainer<NavNode> GetChildren (RepositoryConnection connection, NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters)
                {
                try
                    {
                    using (PageableContainer<NavNode> tempPageableContainer = Channel.GetChildren (connection, ecNavNode, pageSize, extendedParameters))
                        {
                        PageableContainer<NavNode> returningPageableContainer = new PageableContainer<NavNode>
                            (connection.Session, tempPageableContainer.Count, pageSize, new ForwardCursorRemoteServiceDataSupplier<NavNode> (null, connection, tempPageableContainer.ID));

                        return returningPageableContainer;
                        }
                    }
                catch (CommunicationException exception)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (exception.Message, exception));
                    }
                }

            /// <summary>
            /// Single-node results come straight from the channel without rebuilding. The try/catch
            /// is the only thing this wrapper and the ones after it add.
            /// </summary>
            public NavNode GetParent (RepositoryConnection connection, NavNode ecNavNode, IExtendedParameters extendedParameters)
                {
                try
                    {
                    return Channel.GetParent (connection, ecNavNode, extendedParameters);
                    }
                catch (CommunicationException exception)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (exception.Message, exception));
                    }
                }

            public NavNode GetNodeFromKey (RepositoryConnection connection, ECTypedKey key)
                {
                try
                    {
                    return Channel.GetNodeFromKey (connection, key);
                    }
                catch (CommunicationException exception)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (exception.Message, exception));
                    }
                }

            public NavNode GetNodeFromKey (RepositoryConnection connection, ECTypedKey key, IExtendedParameters extendedParameters)
                {
                try
                    {
                    return Channel.GetNodeFromKey (connection, key, extendedParameters);
                    }
                catch (CommunicationException exception)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (exception.Message, exception));
                    }
                }

            public NavNode GetNodeFromKey (RepositoryConnection connection, NavNode parent, ECTypedKey key, IExtendedParameters extendedParameters)
                {
                try
                    {
                    return Channel.GetNodeFromKey (connection, parent, key, extendedParameters);
                    }
                catch (CommunicationException exception)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (exception.Message, exception));
                    }
                }

            public NavNode GetNodeByMoniker (RepositoryConnection connection, string moniker)
                {
                try
                    {
                    return Channel.GetNodeByMoniker (connection, moniker);
                    }
                catch (CommunicationException exception)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (exception.Message, exception));
                    }
                }

            public NavNode GetNodeByMoniker (RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters)
                {
                try
                    {
                    return Channel.GetNodeByMoniker (connection, moniker, extendedParameters);
                    }
                catch (CommunicationException exception)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (exception.Message, exception));
                    }
                }

            public string GetMonikerByNode (RepositoryConnection connection, NavNode navNode)
                {
                try
                    {
                    return Channel.GetMonikerByNode (connection, navNode);
                    }
                catch (CommunicationException exception)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (exception.Message, exception));
                    }
                }

            public string GetMonikerByNode (RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters)
                {
                try
                    {
                    return Channel.GetMonikerByNode (connection, navNode, extendedParameters);

                    }
                catch (CommunicationException exception)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (exception.Message, exception));
                    }
                }

            public string GetDisplayPath (RepositoryConnection connection, NavNode navNode)
                {
                try
                    {
                    return Channel.GetDisplayPath (connection, navNode);
                    }
                catch (CommunicationException exception)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (exception.Message, exception));
                    }
                }

            public string GetDisplayPath (RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters)
            {
                try
                {
                    return Channel.GetDisplayPath (connection, navNode, extendedParameters);
                }
                catch (CommunicationException exception)
                {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (exception.Message, exception));
                }
            }

            /// <summary>
            /// The last two wrappers return the IECClass collection from the channel as it arrives.
            /// </summary>
            public ICollection<IECClass> GetTreePresentationOptionsInfo (RepositoryConnection connection)
                {
                try
                    {
                    return Channel.GetTreePresentationOptionsInfo (connection);
                    }
                catch (CommunicationException exception)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (exception.Message, exception));
                    }
                }

            public ICollection<IECClass> GetTreePresentationOptionsInfo (RepositoryConnection connection, IExtendedParameters extendedParameters)
                {
                try
                    {
                    return Channel.GetTreePresentationOptionsInfo (connection, extendedParameters);
                    }
                catch (CommunicationException exception)
                    {
                    throw ThrowingPolicy.Apply (new EnvironmentalException (exception.Message, exception));
                    }

                }
            }

        #endregion

        /// <summary>
        /// The one piece of mutable state in the proxy. It is set in the constructor, reassigned by
        /// every CheckChannelState, set to null by CloseChannel, and disposed but not cleared by
        /// Dispose(bool).
        /// </summary>
        private NavigationServiceWcfClient m_wcfClient;
        }
    }

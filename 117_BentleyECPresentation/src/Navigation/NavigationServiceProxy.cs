using System;
using System.Collections.Generic;
using System.ServiceModel;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem;
using Bentley.Collections;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Extensibility;
using Bentley.Exceptions;
using Bentley.ECSystem.Repository;
using System.Runtime.CompilerServices;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
namespace Bentley.EC.Presentation.Navigation
{
    /// <summary>
    /// Client proxy of the NavigationService that forwards all requests to the remote service.
    /// </summary>
    [ECExtension]
    [CallbackBaseAddressBehaviorAttribute (CallbackPort = 0)]
    [LocalizationBehaviorAttribute]
    internal class NavigationServiceProxy : NavigationService, IECServiceContractCallback, IDisposable
    {
        #region Private Members
        private NavigationServiceWcfClient m_wcfClient;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public NavigationServiceProxy ()
        {
            // The callback context wraps this proxy, so callbacks from the host such as
            // ServiceHostHasClosed arrive on this instance rather than on a separate object.
            var callback = new InstanceContext (this);
            // The client starts with the default endpoint configuration. Later calls may replace
            // it with a new client through CheckChannelState.
            m_wcfClient = new NavigationServiceWcfClient (callback);
        }
        #endregion

        #region IAdapter Members

        #region Methods

        #region GetRootNodes

        /// <summary>
        /// GetRootNodes
        /// </summary>
        /// <param name="session"></param>
        /// <param name="pageSize"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        public override NavigationResults GetRootNodes (ECSession session, int pageSize, IExtendedParameters extendedParameters)
        {
            // This must run before m_wcfClient is read. It can swap in a new client instance, and
            // the field is null after CloseChannel. Every forwarding method below follows the same
            // two-step pattern.
            CheckChannelState ();
            // The client, not this proxy, turns CommunicationException into
            // EnvironmentalException. Other exceptions from the channel reach the caller
            // unchanged.
            return this.m_wcfClient.GetRootNodes (session, pageSize, extendedParameters);
        }

        #endregion

        #region GetChildren

        /// <summary>
        /// GetChildren
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="ecNavNode"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public override NavigationResults GetChildren (RepositoryConnection connection, NavNode ecNavNode, int pageSize)
        {
            CheckChannelState ();
            // The result is a pageable NavigationResults. The nodes themselves are fetched later
            // through the remote data supplier, not returned in this call.
            return this.m_wcfClient.GetChildren (connection, ecNavNode, pageSize);
        }

        /// <summary>
        /// GetChildren
        /// </summary>
        public override NavigationResults GetChildren (RepositoryConnection connection, NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters)
        {
            CheckChannelState ();
            return this.m_wcfClient.GetChildren (connection, ecNavNode, pageSize, extendedParameters);
        }

        #endregion

        #region GetParent

        /// <summary>
        /// GetParent
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="ecNavNode"></param>
        /// <returns></returns>
        public override NavNode GetParent (RepositoryConnection connection, NavNode ecNavNode, IExtendedParameters extendedParameters)
        {
            CheckChannelState ();
            // Single-node lookups like this one return whatever the channel returns. No caching or
            // null check happens on this side.
            return this.m_wcfClient.GetParent (connection, ecNavNode, extendedParameters);
        }

        #endregion

        #region GetNodeFromKey

        /// <summary>
        /// GetNodeFromKey
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public override NavNode GetNodeFromKey (RepositoryConnection connection, ECTypedKey key)
        {
            CheckChannelState ();
            return this.m_wcfClient.GetNodeFromKey (connection, key);
        }

        /// <summary>
        /// GetNodeFromKey
        /// </summary>
        public override NavNode GetNodeFromKey (RepositoryConnection connection, ECTypedKey key, IExtendedParameters extendedParameters)
        {
            CheckChannelState ();
            return this.m_wcfClient.GetNodeFromKey (connection, key, extendedParameters);
        }

        /// <summary>
        /// GetNodeFromKey
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public override NavNode GetNodeFromKey (RepositoryConnection connection, NavNode parent, ECTypedKey key, IExtendedParameters extendedParameters)
        {
            CheckChannelState ();
            return this.m_wcfClient.GetNodeFromKey (connection, parent, key, extendedParameters);
        }

        #endregion

        #region GetNodeByMoniker

        /// <summary>
        /// GetNodeByMoniker
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="moniker"></param>
        /// <returns></returns>
        public override NavNode GetNodeByMoniker (RepositoryConnection connection, string moniker)
        {
            CheckChannelState ();
            return this.m_wcfClient.GetNodeByMoniker (connection, moniker);
        }

        /// <summary>
        /// GetNodeByMoniker
        /// </summary>
        public override NavNode GetNodeByMoniker (RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters)
        {
            CheckChannelState ();
            return this.m_wcfClient.GetNodeByMoniker (connection, moniker, extendedParameters);
        }

        #endregion

        #region GetMonikerByNode

        /// <summary>
        /// GetMonikerByNode
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="navNode"></param>
        /// <returns></returns>
        public override string GetMonikerByNode (RepositoryConnection connection, NavNode navNode)
        {
            CheckChannelState ();
            return this.m_wcfClient.GetMonikerByNode (connection, navNode);
        }

        /// <summary>
        /// GetMonikerByNode
        /// </summary>
        public override string GetMonikerByNode (RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters)
        {
            CheckChannelState ();
            return this.m_wcfClient.GetMonikerByNode (connection, navNode, extendedParameters);
        }

        #endregion

        #region GetDisplayPath

        /// <summary>
        /// Gets the display path for a given node
        /// </summary>
        /// <param name="navNode">the node for which to get the display path</param>
        /// <returns>display path</returns>
        public override string GetDisplayPath (RepositoryConnection connection, NavNode navNode)
        {
            CheckChannelState ();
            return this.m_wcfClient.GetDisplayPath (connection, navNode);
        }

        /// <summary>
        /// Gets the display path for a given node
        /// </summary>
        /// <param name="connection">Connection to the repository</param>
        /// <param name="navNode">the node for which to get the display path</param>
        /// <param name="extendedParameters">implementation specific parameters</param>
        /// <returns>display path</returns>
        public override string GetDisplayPath (RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters)
        {
            CheckChannelState ();
            return this.m_wcfClient.GetDisplayPath (connection, navNode, extendedParameters);
        }
        #endregion

        #region GetTreePresentationOptionsInfo

        /// <summary>
        /// Gets the Tree Presentation Options Information
        /// </summary>
        /// <param name="repositoryConnection">Connection to the repository</param>
        /// <returns>The list of IECClass for options</returns>
        public override ICollection<IECClass> GetTreePresentationOptionsInfo ( RepositoryConnection repositoryConnection )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetTreePresentationOptionsInfo ( repositoryConnection );
        }

        /// <summary>
        /// Gets the Tree Presentation Options Information
        /// </summary>
        /// <param name="repositoryConnection">Connection to the repository</param>
        /// <param name="extendedParameters">Extended parameters</param>
        /// <returns>The list of IECClass for options</returns>
        public override ICollection<IECClass> GetTreePresentationOptionsInfo ( RepositoryConnection repositoryConnection, IExtendedParameters extendedParameters )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetTreePresentationOptionsInfo ( repositoryConnection, extendedParameters );
        }
        #endregion

        #region DefaultPolicy

        /// <summary>
        /// Default implementation of the NavigationServicePolicy that will always return the default policy
        /// </summary>
        public override NavigationServicePolicy DefaultPolicy
        {
            // This property makes no remote call, so it skips CheckChannelState and works even
            // while the channel is closed.
            get
            {
                // The static default is always returned, whatever the remote service's own default
                // policy is.
                return NavigationServicePolicy.DefaultPolicy ;
            }
        }

        #endregion

        #region GetECPluginIdentifierCollection

        /// <summary>
        /// Gets a list of all available plugins types and capabilties.
        /// </summary>
        /// <param name="session">ECSession containing user credentials.</param>
        /// <returns></returns>
        public override ICollection<ECPluginIdentifier> GetECPluginIdentifierCollection ( ECSession session )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetECPluginIdentifierCollection ( session );
        }

        #endregion

        #region IsProviderRegistered

        /// <summary>
        /// Determines if an presentation data provider is registered using the plugin identifier.
        /// </summary>
        /// <param name="pluginID">A plugin identifer to query for.</param>
        /// <returns></returns>
        public override bool IsProviderRegistered(string pluginID)
        {
            // Unlike the other methods, this one reads the field without "this.", but it is the
            // same field. It still has to follow CheckChannelState.
            CheckChannelState();
            return m_wcfClient.IsProviderRegistered(pluginID);
        }

        #endregion

        #region GetECPluginIdentifier

        /// <summary>
        /// Gets the plugin identifier using the ID.
        /// </summary>
        /// <param name="session">ECSession containing the user credentials.</param>
        /// <param name="pluginID">Plugin ID to query for a plugin identifier.</param>
        /// <returns></returns>
        public override ECPluginIdentifier GetECPluginIdentifier ( ECSession session, string pluginID )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetECPluginIdentifier ( session, pluginID ) ;
        }

        #endregion

        #region GetProviderPolicy

        /// <summary>
        /// Get all policy assertions for a given data provider.
        /// </summary>
        /// <param name="pluginID">plugin ID of the query</param>
        /// <param name="contextData"></param>
        /// <returns>the policy</returns>
        public override NavigationServicePolicy GetProviderPolicy ( string pluginID, IExtendedParameters contextData )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetProviderPolicy ( pluginID, contextData ) ;
        }

        /// <summary>
        /// Get the given policy assertions for a data provider.
        /// </summary>
        /// <param name="pluginID"></param>
        /// <param name="contextData"></param>
        /// <param name="policyAssertions"></param>
        /// <returns></returns>
        public override NavigationServicePolicy GetProviderPolicy ( string pluginID, IExtendedParameters contextData, params string[] policyAssertions )
        {
            CheckChannelState ();
            // The params array is passed through unchanged. Calling with no assertions gives an
            // empty array, which is different from calling the overload without policyAssertions.
            return this.m_wcfClient.GetProviderPolicy ( pluginID, contextData, policyAssertions ) ;
        }

        #endregion

        #region GetRepositoryPolicy

        /// <summary>
        /// Get all standard policy assertions for a repository 
        /// </summary>
        /// <param name="repositoryIdentifier">the repository to perform the query</param>
        /// <param name="contextData"></param>
        /// <returns>the policy</returns>
        public override NavigationServicePolicy GetRepositoryPolicy ( Bentley.ECSystem.Repository.RepositoryIdentifier repositoryIdentifier, IExtendedParameters contextData )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetRepositoryPolicy ( repositoryIdentifier, contextData ) ;
        }

        /// <summary>
        /// Get the given policy assertions for a repository
        /// </summary>
        public override NavigationServicePolicy GetRepositoryPolicy ( Bentley.ECSystem.Repository.RepositoryIdentifier repositoryIdentifier, IExtendedParameters contextData, params string[] policyAssertions )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetRepositoryPolicy ( repositoryIdentifier, contextData, policyAssertions ) ;
        }

        #endregion

        #region GetRepositoryConnectionPolicy

        /// <summary>
        /// Get all policy assertions for a repository 
        /// </summary>
        /// <param name="repositoryConnection">the repository to perform the query</param>
        /// <param name="contextData"></param>
        /// <returns>the policy</returns>
        public override NavigationServicePolicy GetRepositoryConnectionPolicy ( Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, IExtendedParameters contextData )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetRepositoryConnectionPolicy ( repositoryConnection, contextData ) ;
        }

        /// <summary>
        /// Get all policy assertions for a repository 
        /// </summary>
        public override NavigationServicePolicy GetRepositoryConnectionPolicy ( Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, IExtendedParameters contextData, params string[] policyAssertions )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetRepositoryConnectionPolicy ( repositoryConnection, contextData, policyAssertions ) ;
        }

        #endregion

        #region GetClassPolicy

        /// <summary>
        /// Get all policy assertions for a class
        /// </summary>
        /// <param name="repositoryConnection">the repository to perform the query</param>
        /// <param name="ecClass">The class to query on</param>
        /// <param name="contextData"></param>
        /// <returns>the policy</returns>
        public override NavigationServicePolicy GetClassPolicy ( Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters contextData )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetClassPolicy ( repositoryConnection, ecClass, contextData ) ;
        }

        /// <summary>
        /// Get all policy assertions for a class
        /// </summary>
        public override NavigationServicePolicy GetClassPolicy ( Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters contextData, params string[] policyAssertions )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetClassPolicy ( repositoryConnection, ecClass, contextData, policyAssertions ) ;
        }

        /// <summary>
        /// Get all policy assertions for  collection of objects.
        /// </summary>
        public override IDictionary<IECClass, NavigationServicePolicy> GetClassesPolicy ( Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetClassesPolicy ( repositoryConnection, ecClasses, extendedParameters ) ;
        }

        /// <summary>
        /// Gets a dictionary of classes/policies for the given collections of classes. In this case rather than returning a sinlge policy for the 
        /// combined data, a dictionary is returned. The Key is the IECClass which has is defined in Bentley.ECObjects.Schema.IECClass. The value is
        /// NavigationServicePolicy object see <see cref="NavigationServicePolicy"/>
        /// </summary>
        public override IDictionary<IECClass, NavigationServicePolicy> GetClassesPolicy ( Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters, params string[] policyAssertions )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetClassesPolicy ( repositoryConnection, ecClasses, extendedParameters, policyAssertions ) ;
        }
        #endregion

        #region GetInstancePolicy

        /// <summary>
        /// Get all policy assertions for an instance
        /// </summary>
        /// <param name="repositoryConnection">the repository to perform the query</param>
        /// <param name="typedKey">The key to the instance on to query on</param>
        /// <param name="contextData"></param>
        /// <returns>the policy</returns>
        public override NavigationServicePolicy GetInstancePolicy ( Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetInstancePolicy ( repositoryConnection, typedKey, contextData ) ;
        }

        /// <summary>
        /// Get all policy assertions for an instance
        /// </summary>
        public override NavigationServicePolicy GetInstancePolicy ( Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData, params string[] policyAssertions )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetInstancePolicy ( repositoryConnection, typedKey, contextData, policyAssertions ) ;
        }

        /// <summary>
        /// Gets a dictionary of instances/policies for the given collections of instances. In this case rather than returning a sinlge policy for the 
        /// combined data, a dictionary is returned. The Key is the ECTypedKey which has been defined from Bentley.ECSystem.ECTypedKey. The value is
        /// NavigationServicePolicy object see <see cref="NavigationServicePolicy"/>
        /// </summary>
        public override IDictionary<ECTypedKey, NavigationServicePolicy> GetInstancesPolicy ( Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetInstancesPolicy ( repositoryConnection, typedKeys, extendedParameters ) ;
        }

        /// <summary>
        /// Gets a dictionary of instances/policies for the given collections of instances. In this case rather than returning a sinlge policy for the 
        /// combined data, a dictionary is returned. The Key is the ECTypedKey which has been defined from Bentley.ECSystem.ECTypedKey. The value is
        /// NavigationServicePolicy object see <see cref="NavigationServicePolicy"/>
        /// </summary>
        public override IDictionary<ECTypedKey, NavigationServicePolicy> GetInstancesPolicy ( Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters, params string[] policyAssertions )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetInstancesPolicy ( repositoryConnection, typedKeys, extendedParameters, policyAssertions ) ;
        }

        /// <summary>
        /// Get all policy assertions for an instance
        /// </summary>
        /// <param name="repositoryConnection">the repository to perform the query</param>
        /// <param name="instance">instance of the class we are quering on</param>
        /// <param name="contextData"></param>
        /// <returns>the policy</returns>
        public override NavigationServicePolicy GetInstancePolicy ( Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters contextData )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetInstancePolicy ( repositoryConnection, instance, contextData ) ;
        }

        /// <summary>
        /// Get all policy assertions for an instance
        /// </summary>
        public override NavigationServicePolicy GetInstancePolicy ( Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters contextData, params string[] policyAssertions )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetInstancePolicy ( repositoryConnection, instance, contextData, policyAssertions ) ;
        }

        /// <summary>
        /// Get all policy assertions for  collection of objects.
        /// </summary>
        public override IDictionary<IECInstance, NavigationServicePolicy> GetInstancesPolicy ( Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetInstancesPolicy ( repositoryConnection, instances, extendedParameters ) ;
        }

        /// <summary>
        /// Gets a dictionary of instances/policies for the given collections of instances. In this case rather than returning a sinlge policy for the 
        /// combined data, a dictionary is returned. The Key is the IECInstance which has is defined in Bentley.ECObjects.Instance.IECInstance. The value is
        /// NavigationServicePolicy object see <see cref="NavigationServicePolicy"/>
        /// </summary>
        public override IDictionary<IECInstance, NavigationServicePolicy> GetInstancesPolicy ( Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters, params string[] policyAssertions )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetInstancesPolicy ( repositoryConnection, instances, extendedParameters, policyAssertions ) ;
        }
        #endregion

        #region GetClassesSupportingPolicyAssertions

        /// <summary>
        /// Returns an enumerator of classes that support the specified policy assertions in the parameters for a given Schema or
        /// array of schemas.
        /// </summary>
        public override IEnumerable<IECClass> GetClassesSupportingPolicyAssertions ( Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, ICollection<IECSchema> schemas, IExtendedParameters extendedParameters, params string[] policyAssertions )
        {
            CheckChannelState ();
            return this.m_wcfClient.GetClassesSupportingPolicyAssertions ( repositoryConnection, schemas, extendedParameters, policyAssertions ) ;
        }
        #endregion
        #endregion

        #region ServiceHostHasClosed implemented from IECServiceContractCallback
        /// <summary>
        /// Call back from the host when the service is closed. This will occur on process or device shutdown.  This function
        /// will close the connection.
        /// </summary>
        public void ServiceHostHasClosed ( )
        {
            // The host calls this when the service closes. After it returns the field is null, and
            // the next request relies on CheckChannelState to build a client again.
            CloseChannel ();
        }
        #endregion

        #region CheckChannelState To be called by all methods request a service, this method
        /// <summary>
        /// To be called by all methods request a service, this method will check if the underlying client is open, and if not, will re-open it.
        /// </summary>
        private void CheckChannelState ( )
        {
            // The static helper receives the current client, possibly null or faulted, together
            // with the concrete client type and this proxy for the callback. It returns the client
            // to use from now on. The cast back to NavigationServiceWcfClient assumes the helper
            // builds the type passed in.
            m_wcfClient = ( NavigationServiceWcfClient ) ECServiceClient<INavigationServiceContract, NavigationServicePolicy>.CheckChannelState ( ( ECServiceClient<INavigationServiceContract, NavigationServicePolicy> ) m_wcfClient, typeof ( NavigationServiceWcfClient ), this ) ;
        }
        #endregion

        #region CloseChannel
        /// <summary>
        /// Closes the connection
        /// </summary>
        public override void CloseChannel ( )
        {
            // The null check makes repeated closes a no-op. For example, shutdown and a host
            // callback may both close the channel.
            if ( m_wcfClient != null )
            {
                m_wcfClient.CloseChannel ();
                // Clearing the field is what makes the next request reopen the channel. It also
                // makes Dispose skip a client that is already closed.
                m_wcfClient = null;
            }
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Standard dispose implementation, embedded WCF client is also disposed.
        /// </summary>
        public void Dispose ( )
        {
            // Dispose disposes the current client but does not clear the field. A later request
            // may still reach CheckChannelState with the disposed instance.
            Dispose ( true ) ;
            // No finalizer is declared in this class. The call only matters for finalizers in the
            // base types.
            GC.SuppressFinalize ( this ) ;
        }

        /// <summary>
        /// Standard dispose implementation, embedded WCF client is also disposed.
        /// </summary>
        protected void Dispose ( bool disposing )
        {
            // When the channel has been closed, m_wcfClient is null and nothing is disposed here.
            if ( disposing && null != m_wcfClient )
            {
                ( ( IDisposable ) m_wcfClient ).Dispose ( ) ;
            }
        }
        #endregion

        #endregion

        #region Shutdown Event Handler for closing out the connection
        /// <summary>
        /// The extension framework discovers this handler through the attribute. It is never
        /// instantiated directly in this file.
        /// </summary>
        [ECExtension]
        private class ShutdownHandler : IEventHookHandler
        {
            /// <summary>
            /// Callback provided by the extension framework
            /// </summary>
            /// <returns>true to allow other plugins to participate</returns>
            public bool EventCallback ( string application, int hookCode, object args, ref int returnCode )
            {
                // Only the before-shutdown event of the extension directory application is
                // handled. Any other application or hook code returns false without side effects.
                if ( application == ExtensionDirectoryEvent.APPLICATION && ExtensionDirectoryShuttingDownEvent.EVENTCODE == hookCode )
                {
                    // This closes the service returned by the factory, which need not be this
                    // proxy instance. Each proxy's own channel is closed only when that proxy is
                    // reached through the factory, a host callback or Dispose.
                    NavigationServiceFactory.GetService ().CloseChannel () ;
                    // Returning true lets other plugins also take part in the shutdown event.
                    return true ;
                }
                return false ;
            }

            /// <summary>
            /// Gets an array of the application type names that this plugin knows how to handle.
            /// </summary>
            public string[] ApplicationTypes { get { return s_applicationTypes ; } }

            /// <summary>
            /// The same array instance is returned to every caller of ApplicationTypes, so writing
            /// into it would change it for all of them.
            /// </summary>
            private static string[] s_applicationTypes = new string[] { ExtensionDirectoryEvent.APPLICATION };
        }
        #endregion

        /// <summary>
        /// Because of this attribute, the debugger steps over these thin forwarding wrappers.
        /// Breakpoints must be placed in the calling code or the service.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private class NavigationServiceWcfClient : ECServiceClient <INavigationServiceContract, NavigationServicePolicy>, INavigationServiceContract
        {
            /// <summary>
            /// The overloads match the base class constructors. Only the callback-only form is used
            /// in this file.
            /// </summary>
            public NavigationServiceWcfClient (
            InstanceContext callbackInstance
            ) : 
                base (callbackInstance)
            {
            }
    
            public NavigationServiceWcfClient (
                InstanceContext callbackInstance, 
                string endpointConfigurationName) : 
                    base (callbackInstance, endpointConfigurationName)
            {
            }
    
            public NavigationServiceWcfClient (
                InstanceContext callbackInstance, 
                string endpointConfigurationName, 
                string remoteAddress) : 
                    base (callbackInstance, endpointConfigurationName, remoteAddress)
            {
            }
    
            public NavigationServiceWcfClient (
                InstanceContext callbackInstance, 
                string endpointConfigurationName, 
                System.ServiceModel.EndpointAddress remoteAddress) : 
                    base (callbackInstance, endpointConfigurationName, remoteAddress)
            {
            }
    
            public NavigationServiceWcfClient (
                InstanceContext callbackInstance, 
                System.ServiceModel.Channels.Binding binding, 
                System.ServiceModel.EndpointAddress remoteAddress) : 
                    base (callbackInstance, binding, remoteAddress)
            {
            }

            #region INavigationServiceContract Members

            /// <summary>
            /// Gets the root nodes for the given session.
            /// </summary>
            public NavigationResults GetRootNodes (ECSession session, int pageSize, IExtendedParameters extendedParameters)
            {
                // Only CommunicationException is caught. Faults raised by the service as other
                // exception types, and errors from building the results, pass through untouched.
                try
                {
                    // The container is disposed as soon as the results are built. The results keep
                    // only its Count and ID, never the container itself, so nothing here reads the
                    // container after disposal.
                    using ( PageableContainer<NavNode> ecNodeContainer = Channel.GetRootNodes ( session, pageSize, extendedParameters ) )
                    {
                        // Root nodes pass the session and a null connection to the supplier.
                        // GetChildren does the reverse. The supplier uses the container ID to pull
                        // further pages remotely.
                        NavigationResults results = new NavigationResults ( session, ecNodeContainer.Count, pageSize, new ForwardCursorRemoteServiceDataSupplier<NavNode> ( session, null, ecNodeContainer.ID ) ) ;
                        return results;
                    }
                }
                catch ( CommunicationException e )
                {
                    // The original exception is kept as the inner exception. ThrowingPolicy.Apply
                    // returns the exception to throw, and the throw here makes the method exit.
                    throw ThrowingPolicy.Apply (new EnvironmentalException ( e.Message, e ) ) ;
                }
            }

            /// <summary>
            /// Gets the child nodes for the given parent node
            /// </summary>
            public NavigationResults GetChildren (RepositoryConnection connection, NavNode ecNavNode, int pageSize)
            {
                try
                {
                    using (PageableContainer<NavNode> ecNodeContainer = Channel.GetChildren(connection, ecNavNode, pageSize))
                    {
                        // connection must not be null, because connection.Session is read before
                        // any remote data is used. The channel call above would already have run
                        // with it.
                        NavigationResults results = new NavigationResults(connection.Session, ecNodeContainer.Count, pageSize, new ForwardCursorRemoteServiceDataSupplier<NavNode>(null, connection, ecNodeContainer.ID));
                        return results;
                    }
                }
                catch ( CommunicationException e )
                {
                    throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
                }
            }

            /// <summary>
            /// Gets the child nodes for the given parent node
            /// </summary>
            public NavigationResults GetChildren ( RepositoryConnection connection, NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters )
            {
                try
                {
                    using ( PageableContainer<NavNode> ecNodeContainer = Channel.GetChildren ( connection, ecNavNode, pageSize, extendedParameters ) )
                    {
                        // This matches the overload without extended parameters. The extended
                        // parameters are not handed to the supplier, so later pages are fetched
                        // only by connection and container ID.
                        NavigationResults results = new NavigationResults ( connection.Session, ecNodeContainer.Count, pageSize, new ForwardCursorRemoteServiceDataSupplier<NavNode> ( null, connection, ecNodeContainer.ID ) ) ;
                        return results ;
                    }
                }
                catch ( CommunicationException e )
                {
                    throw ThrowingPolicy.Apply ( new EnvironmentalException ( e.Message, e ) ) ;
                }
            }

            /// <summary>
            /// Gets the parent node of the node passed in
            /// </summary>
            /// <param name="connection">database connection requested</param>
            /// <param name="ecNavNode">node for which to find the parent</param>
            /// <param name="extendedParameters">extended parameters</param>
            /// <returns>parent node</returns>
            public NavNode GetParent ( RepositoryConnection connection, NavNode ecNavNode, IExtendedParameters extendedParameters )
            {
                try
                {
                    // Unlike the paging methods, node lookups return the channel result directly,
                    // with no container to dispose.
                    return Channel.GetParent ( connection, ecNavNode, extendedParameters ) ;
                }
                catch ( CommunicationException e )
                {
                    throw ThrowingPolicy.Apply ( new EnvironmentalException ( e.Message, e ) ) ;
                }
            }

            /// <summary>
            /// Gets a node by the key
            /// </summary>
            public NavNode GetNodeFromKey ( RepositoryConnection connection, ECTypedKey key )
            {
                try
                {
                    return Channel.GetNodeFromKey ( connection, key ) ;
                }
                catch ( CommunicationException e )
                {
                    throw ThrowingPolicy.Apply ( new EnvironmentalException ( e.Message, e ) ) ;
                }
            }

            /// <summary>
            /// Gets a node based on a key and extendedparameters.
            /// </summary>
            public NavNode GetNodeFromKey ( RepositoryConnection connection, ECTypedKey key, IExtendedParameters extendedParameters )
            {
                try
                {
                    return Channel.GetNodeFromKey ( connection, key, extendedParameters ) ;
                }
                catch ( CommunicationException e )
                {
                    throw ThrowingPolicy.Apply ( new EnvironmentalException ( e.Message, e ) ) ;
                }
            }

            /// <summary>
            /// Gets a node based on a key, parent, and extendedparameters.
            /// </summary>
            public NavNode GetNodeFromKey ( RepositoryConnection connection, NavNode parent, ECTypedKey key, IExtendedParameters extendedParameters )
            {
                try
                {
                    return Channel.GetNodeFromKey ( connection, parent, key, extendedParameters ) ;
                }
                catch ( CommunicationException e )
                {
                    throw ThrowingPolicy.Apply ( new EnvironmentalException ( e.Message, e ) ) ;
                }
            }

            /// <summary>
            /// Gets a node based on its moniker.
            /// </summary>
            public NavNode GetNodeByMoniker ( RepositoryConnection connection, string moniker )
            {
                try
                {
                    return Channel.GetNodeByMoniker ( connection, moniker ) ;
                }
                catch ( CommunicationException e )
                {
                    throw ThrowingPolicy.Apply ( new EnvironmentalException ( e.Message, e ) ) ;
                }
            }

            /// <summary>
            /// Gets the node based on its moniker.
            /// </summary>
            public NavNode GetNodeByMoniker ( RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters )
            {
                try
                {
                    return Channel.GetNodeByMoniker ( connection, moniker, extendedParameters ) ;
                }
                catch ( CommunicationException e )
                {
                    throw ThrowingPolicy.Apply ( new EnvironmentalException ( e.Message, e ) ) ;
                }
            }

            /// <summary>
            /// Gets the moniker for a node.
            /// </summary>
            public string GetMonikerByNode ( RepositoryConnection connection, NavNode navNode )
            {
                try
                {
                    return Channel.GetMonikerByNode ( connection, navNode ) ;
                }
                catch ( CommunicationException e )
                {
                    throw ThrowingPolicy.Apply ( new EnvironmentalException ( e.Message, e ) ) ;
                }
            }

            /// <summary>
            /// Gets the moniker for a node.
            /// </summary>
            public string GetMonikerByNode ( RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters )
            {
                try
                {
                    return Channel.GetMonikerByNode ( connection, navNode, extendedParameters ) ;
                }
                catch ( CommunicationException e )
                {
                    throw ThrowingPolicy.Apply ( new EnvironmentalException ( e.Message, e ) ) ;
                }
            }

            /// <summary>
            /// Gets the display path for a given node
            /// </summary>
            /// <param name="navNode">the node for which to get the display path</param>
            /// <returns>display path</returns>
            public string GetDisplayPath ( RepositoryConnection connection, NavNode navNode )
            {
                try
                {
                    // The display path string is returned as the service produced it, including
                    // null or empty.
                    return Channel.GetDisplayPath ( connection, navNode ) ;
                }
                catch ( CommunicationException e )
                {
                    throw ThrowingPolicy.Apply ( new EnvironmentalException ( e.Message, e ) ) ;
                }
            }

            /// <summary>
            /// Gets the display path for a given node
            /// </summary>
            /// <param name="connection">Connection to the repository</param>
            /// <param name="navNode">the node for which to get the display path</param>
            /// <param name="extendedParameters">implementation specific parameters</param>
            /// <returns>display path</returns>
            public string GetDisplayPath ( RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters )
            {
                try
                {
                    return Channel.GetDisplayPath ( connection, navNode, extendedParameters ) ;
                }
                catch ( CommunicationException e )
                {
                    throw ThrowingPolicy.Apply ( new EnvironmentalException ( e.Message, e ) ) ;
                }
            }

            /// <summary>
            /// Gets the Tree Presentation Options Information
            /// </summary>
            /// <param name="connection">Connection to the repository</param>
            /// <returns>The list of IECClass for options</returns>
            public ICollection<IECClass> GetTreePresentationOptionsInfo( RepositoryConnection connection )
            {
                try
                {
                    // The returned collection comes straight from the channel, and this side does
                    // not copy it.
                    return Channel.GetTreePresentationOptionsInfo( connection );
                }
                catch ( CommunicationException e )
                {
                	throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
                }
            }

            /// <summary>
            /// Gets the Tree Presentation Options Information
            /// </summary>
            /// <param name="connection">Connection to the repository</param>
            /// <param name="extendedParameters">Extended parameters</param>
            /// <returns>The list of IECClass for options</returns>
            public ICollection<IECClass> GetTreePresentationOptionsInfo( RepositoryConnection connection, IExtendedParameters extendedParameters )
            {
                try
                {
                    return Channel.GetTreePresentationOptionsInfo( connection, extendedParameters );
                }
                catch ( CommunicationException e )
                {
                    throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
                }
            }
            #endregion
        }
    }
}

/*
 * Client-side proxy that carries repository connection service calls to a remote host over a
 * duplex WCF channel, with this object serving as the callback target. Nearly every public method
 * first calls CheckChannelState, which may replace the inner client, and then forwards its
 * arguments unchanged to the inner RepositoryConnectionServiceWCFClient. Open and Close also fire
 * pre and post events around the remote call, and a pre-open result of zero stops the open. The
 * inner client turns WCF CommunicationException into EnvironmentalException through
 * ThrowingPolicy. CloseChannel, reached directly, through ServiceHostHasClosed or through
 * ShutdownHandler, drops the client so that the next call builds a new one.
 */
using System;
using System.ServiceModel;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Repository
{
    /// <summary>
    /// Proxy that stands in for a RepositoryConnectionService and passes its work to a remote host;
    /// it also implements the WCF callback contract, so the host can tell it when the service host
    /// closes.
    /// </summary>
    [CallbackBaseAddressBehavior(CallbackPort=0)]
    [LocalizationBehavior]
    [ECExtension]
    internal class RepositoryConnectionRemoteServiceProxy : RepositoryConnectionService,
        IECServiceContractCallback, IDisposable
    {

        /// <summary>
        /// Event hook that closes the channel of the service returned by
        /// RepositoryConnectionServiceFactory. That service is not necessarily this instance, so
        /// the handler needs no reference to a proxy.
        /// </summary>
        [ECExtension]
        class ShutdownHandler : IEventHookHandler
        {
            /// <summary>
            /// Shared by all handler instances and returned as is by ApplicationTypes; it holds
            /// only the extension directory application.
            /// </summary>
            static string[]          s_applicationTypes = new string[] {ExtensionDirectoryEvent.APPLICATION};

            /// <summary>
            /// Acts only when both the application and hook code 1 match, and returns true in that
            /// case alone. In every other case it returns false and does nothing. It never writes
            /// returnCode.
            /// </summary>
            public bool EventCallback ( string application, int hookCode, object args, ref int returnCode)
                {
                if (application == ExtensionDirectoryEvent.APPLICATION  &&  1 == hookCode)
                    {
                    RepositoryConnectionServiceFactory.GetService().CloseChannel();
                    return true;
                    }
                return false;
                }

            /// <summary>
            /// Lists the one application type this handler answers to, matching the check in
            /// EventCallback.
            /// </summary>
            public string[]  ApplicationTypes
                {
                get { return s_applicationTypes;}
                }
        };

        /// <summary>
        /// This field is null after CloseChannel. Every call runs CheckChannelState first and so
        /// gets a fresh or repaired client.
        /// </summary>
        private RepositoryConnectionServiceWCFClient m_wcfClient;

        /// <summary>
        /// Wrapping this object in an InstanceContext makes it the target of duplex callbacks, so
        /// ServiceHostHasClosed runs on this proxy. The same context is handed to the first client.
        /// </summary>
        public RepositoryConnectionRemoteServiceProxy ()
            : base ()
            {
            var callback = new InstanceContext (this);
            m_wcfClient = new RepositoryConnectionServiceWCFClient (callback);
            }

        #region RepositoryConnectionService Implementations
        public override ICollection<RepositoryIdentifier> GetKnownRepositories (ECSession session, IExtendedParameters contextData)
            {
            // Must run before m_wcfClient is read, because it can replace the field, for example
            // after CloseChannel has set it to null.
            CheckChannelState ();

            return m_wcfClient.GetKnownRepositories (session, contextData);
            }  // GetKnownRepositories


        public override ICollection<RepositoryIdentifier> GetKnownRepositories (ECSession session, string pluginID, IExtendedParameters contextData)
            {
            CheckChannelState ();

            return m_wcfClient.GetKnownRepositories (session, pluginID, contextData);
            }  // GetKnownRepositories

        public override ICollection<RepositoryConnection> GetOpenConnections (ECSession session, IExtendedParameters contextData)
            {
            CheckChannelState ();

            return m_wcfClient.GetOpenConnections (session, contextData);
            }  // GetOpenConnections

        public override ICollection<RepositoryConnection> GetOpenConnections(ECSession session, string pluginID, IExtendedParameters contextData)
            {
            CheckChannelState();

            return m_wcfClient.GetOpenConnections(session, pluginID, contextData);
            }  // GetOpenConnections

        public override ICollection<RepositoryConnection> GetOpenConnections (ECSession session, RepositoryIdentifier repository, IExtendedParameters contextData)
            {
            CheckChannelState ();

            return m_wcfClient.GetOpenConnections (session, repository, contextData);
            }  // GetOpenConnections


        public override RepositoryIdentifier GetIdentifier (ECSession session, string pluginID, string location, IExtendedParameters contextData)
            {
            CheckChannelState ();
            
            return m_wcfClient.GetIdentifier (session, pluginID, location, contextData);
            }  // GetIdentifier


        public override ConnectionFormatInfo GetConnectionFormat (ECSession session, string pluginID, bool includeValues, IExtendedParameters contextData)
            {
            CheckChannelState ();

            return m_wcfClient.GetConnectionFormat (session, pluginID, includeValues, contextData);
            }  // GetConnectionFormat


        public override ConnectionState GetState (RepositoryConnection connection, IExtendedParameters contextData)
            {
            CheckChannelState ();

            return m_wcfClient.GetState (connection, contextData);
            }  // GetState


        public override RepositoryConnection Open (ECSession session, RepositoryIdentifier repository, ConnectionInfo connectionInfo, IExtendedParameters contextData)
            {
            // Only the plugin ID and location of the identifier are passed on; its other fields do
            // not reach the remote Open. A null repository throws here, before any channel check
            // or event.
            return Open(session, repository.ECPluginID, repository.Location, connectionInfo, contextData);
            }

        public override RepositoryConnection Open(ECSession session, string pluginID, string location, ConnectionInfo connectionInfo, IExtendedParameters contextData)
            {
            // These defaults decide which post event the finally block builds. A null connection
            // means the failure form, which carries the message and code gathered below.
            RepositoryConnection openedConnection = null;
            string failureMessage = null;
            int failureCode = 0;

            // Runs outside the try, so a failure here fires neither the pre event nor the post
            // event.
            CheckChannelState();

            try
                {
                OpenConnectionPreEvent preEvent = new OpenConnectionPreEvent(session, location);

                // A result of zero is treated as a veto. The open is refused without contacting
                // the remote service, and the post event still fires in its failure form.
                int result = preEvent.Trigger(false, EventHookManager.TriggerEventFlags.AggragateZero);
                if (result == 0)
                    throw ThrowingPolicy.Apply(new FailedToOpenException(new RepositoryIdentifier(pluginID, location, null, null, null), preEvent.FailureMessage == null ? "" : preEvent.FailureMessage, 0));

                // Any CommunicationException raised here has already been turned into
                // EnvironmentalException by the inner client, so it lands in the general catch
                // below with code 0.
                openedConnection = m_wcfClient.Open(session, pluginID, location, connectionInfo, contextData);
                }
            catch (FailedToOpenException e) 
                {
                // Also catches the veto thrown above, which records code 0. The bare throw
                // rethrows the original exception and keeps its stack trace.
                failureMessage = e.Message;
                failureCode = e.ErrorCode;
                throw;
                }
            catch (Exception e)
                {
                // Every other failure has no error code, so 0 is recorded for it.
                failureMessage = e.Message;
                failureCode = 0;
                throw;
                }
            finally
                {
                // Fires on success and on failure alike. If the remote Open returns null without
                // throwing, the failure form is used with a null message and code 0.
                OpenConnectionPostEvent postEvent;
                if (null != openedConnection)
                    postEvent = new OpenConnectionPostEvent(session, openedConnection);
                else
                    postEvent = new OpenConnectionPostEvent(session, failureMessage, failureCode);

                // The result of the post event is ignored; it cannot change what Open returns or
                // throws.
                postEvent.Trigger(false);
                }

            return openedConnection;
            }  // Open

        /// <summary>
        /// Pre and post close events bracket the remote close. The channel state is checked
        /// before any event. If the remote close throws, the post event is not fired. A null connection throws
        /// before any event.
        /// </summary>
        public override void Close (RepositoryConnection connection, IExtendedParameters contextData)
            {
            CheckChannelState ();

            // The session for both events is taken from the connection itself, because Close has
            // no session parameter.
            CloseConnectionPreEvent preEvent = new CloseConnectionPreEvent(connection.Session, connection);
            preEvent.Trigger(false);

            // If this throws, the exception leaves Close at once, so listeners see a pre event
            // with no matching post event.
            m_wcfClient.Close (connection, contextData);

            CloseConnectionPostEvent postEvent = new CloseConnectionPostEvent(connection.Session, connection);
            postEvent.Trigger(false);
            }  // Close

        #endregion

        #region RepositoryConnectionProvider Implementation
        // Repository Creation
        public override ICollection<IECClass> GetCreationProperties (ECSession session, string pluginID, IExtendedParameters contextData)
            {
            // Like the other forwarding methods, this returns whatever the remote service gives
            // back, without checking or copying it.
            CheckChannelState();
            return m_wcfClient.GetCreationProperties(session, pluginID, contextData);
            }

        public override RepositoryIdentifier Create (ECSession session, string pluginID, IECInstance propertiesInstance, IExtendedParameters contextData)
            {
            CheckChannelState();
            // The new repository is created remotely, and only its identifier comes back; no
            // connection is opened, and no open events fire.
            return m_wcfClient.Create (session, pluginID, propertiesInstance, contextData);
            }

        /// <summary>
        /// Returns the shared default policy without contacting the remote service, so it does not
        /// call CheckChannelState and still works after CloseChannel.
        /// </summary>
        public override RepositoryConnectionServicePolicy DefaultPolicy
            {
            get
                {
                return RepositoryConnectionServicePolicy.DefaultPolicy;
                }
            }
        #endregion
        #region ECPlugin Implementation

        public override ICollection<ECPluginIdentifier> GetECPluginIdentifierCollection (ECSession session)
            {
            CheckChannelState();
            // The plugin list reported here is the remote host's list, not one built from local
            // plugins.
            return m_wcfClient.GetECPluginIdentifierCollection(session);
            }

        public override bool IsProviderRegistered (string pluginID)
            {
            CheckChannelState();
            // The answer is for the remote host's registrations; a provider present only in this
            // process does not count.
            return m_wcfClient.IsProviderRegistered(pluginID);
            }

        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session, string pluginID)
            {
            CheckChannelState();
            return m_wcfClient.GetECPluginIdentifier (session, pluginID);
            }

        public override RepositoryConnectionServicePolicy GetProviderPolicy (string pluginID, IExtendedParameters contextData)
            {
            CheckChannelState();
            return m_wcfClient.GetProviderPolicy (pluginID, contextData);
            }

        public override RepositoryConnectionServicePolicy GetProviderPolicy(string pluginID, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState();
            // The params overloads pass the assertion array through as is; an empty array is sent
            // as empty, not turned into the call without assertions.
            return m_wcfClient.GetProviderPolicy(pluginID, contextData, policyAssertions);
            }

        public override RepositoryConnectionServicePolicy GetRepositoryPolicy (RepositoryIdentifier repositoryIdentifier, IExtendedParameters contextData)
            {
            CheckChannelState();
            return m_wcfClient.GetRepositoryPolicy (repositoryIdentifier, contextData);
            }

        public override RepositoryConnectionServicePolicy GetRepositoryPolicy(RepositoryIdentifier repositoryIdentifier, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState();
            // Same forwarding pattern as the provider policy overloads, keyed by a repository
            // identifier instead of a plugin ID.
            return m_wcfClient.GetRepositoryPolicy(repositoryIdentifier, contextData, policyAssertions);
            }

        public override RepositoryConnectionServicePolicy GetRepositoryConnectionPolicy (RepositoryConnection repositoryConnection, IExtendedParameters contextData)
            {
            CheckChannelState();
            return m_wcfClient.GetRepositoryConnectionPolicy (repositoryConnection, contextData);
            }

        public override RepositoryConnectionServicePolicy GetRepositoryConnectionPolicy(RepositoryConnection repositoryConnection, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState();
            // Takes an open connection instead of an identifier; the connection object is passed
            // through to the remote side unchanged.
            return m_wcfClient.GetRepositoryConnectionPolicy(repositoryConnection, contextData, policyAssertions);
            }


        public override RepositoryConnectionServicePolicy GetClassPolicy (RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters contextData)
            {
            CheckChannelState();
            return m_wcfClient.GetClassPolicy (repositoryConnection, ecClass, contextData);
            }

        public override RepositoryConnectionServicePolicy GetClassPolicy(RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetClassPolicy(repositoryConnection, ecClass, contextData, policyAssertions);
            }
        public override IDictionary<IECClass, RepositoryConnectionServicePolicy> GetClassesPolicy (RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            // The returned dictionary comes from the remote side, keyed by class, so any lookup on
            // it uses that dictionary's key comparison.
            return m_wcfClient.GetClassesPolicy (repositoryConnection, ecClasses, extendedParameters);
            }

        public override IDictionary<IECClass, RepositoryConnectionServicePolicy> GetClassesPolicy(RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetClassesPolicy(repositoryConnection, ecClasses, extendedParameters, policyAssertions);
            }

        public override RepositoryConnectionServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData)
            {
            CheckChannelState();
            // There are two sets of instance policy overloads, one keyed by ECTypedKey and one by
            // IECInstance. Both forward the same way and differ only in what identifies the
            // instance.
            return m_wcfClient.GetInstancePolicy (repositoryConnection, typedKey, contextData);
            }

        public override RepositoryConnectionServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancePolicy(repositoryConnection, typedKey, contextData, policyAssertions);
            }

        public override IDictionary<ECTypedKey, RepositoryConnectionServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancesPolicy (repositoryConnection, typedKeys, extendedParameters);
            }

        public override IDictionary<ECTypedKey, RepositoryConnectionServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancesPolicy(repositoryConnection, typedKeys, extendedParameters, policyAssertions);
            }


        public override RepositoryConnectionServicePolicy GetInstancePolicy (RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters contextData)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancePolicy (repositoryConnection, instance, contextData);
            }

        public override RepositoryConnectionServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters contextData, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancePolicy(repositoryConnection, instance, contextData, policyAssertions);
            }

        public override IDictionary<IECInstance, RepositoryConnectionServicePolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancesPolicy (repositoryConnection, instances, extendedParameters);
            }

        public override IDictionary<IECInstance, RepositoryConnectionServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState();
            return m_wcfClient.GetInstancesPolicy(repositoryConnection, instances, extendedParameters, policyAssertions);
            }

        public override IEnumerable<IECClass> GetClassesSupportingPolicyAssertions (RepositoryConnection repositoryConnection, ICollection<IECSchema> schemas, IExtendedParameters extendedParameters, params string[] policyAssertions)
            {
            CheckChannelState();
            // The only provider method with no overload lacking assertions; the params array is
            // always passed on.
            return m_wcfClient.GetClassesSupportingPolicyAssertions (repositoryConnection, schemas, extendedParameters, policyAssertions);
            }
        #endregion

        private void CheckChannelState ()
            {
            // Hands the current client, which may be null, its concrete type and this proxy to the
            // shared base helper, and stores whatever client the helper returns. The cast requires
            // the helper to return a RepositoryConnectionServiceWCFClient.
            m_wcfClient = (RepositoryConnectionServiceWCFClient)ECServiceClient<IRepositoryConnectionServiceContract, RepositoryConnectionServicePolicy>.CheckChannelState (m_wcfClient, typeof (RepositoryConnectionServiceWCFClient), this);
            }  // CheckChannelState

        public override void CloseChannel ()
            {
            // The null check makes repeated calls harmless. Setting the field to null afterwards
            // leaves the next CheckChannelState to supply a new client, and it makes a later
            // Dispose skip the closed client.
            if (null != m_wcfClient)
                {
                m_wcfClient.CloseChannel ();
                m_wcfClient = null;
                }
            }  // CloseChannel
        #region IECServiceContractCallback Implementation

        /// <summary>
        /// Called from the remote side through the duplex callback context. Dropping the local
        /// channel here means the next call does not reuse a client whose host has gone.
        /// </summary>
        public void ServiceHostHasClosed ()
            {
            CloseChannel ();
            }  // ServiceHostHasClosed

        #endregion


        #region IDisposable Implementation
        public void Dispose()
            {
            // Standard dispose pattern: SuppressFinalize goes with a Dispose(bool) that subclasses
            // may override.
            Dispose( true );
            GC.SuppressFinalize( this );
            }

        protected virtual void Dispose( bool disposing )
            {
            // Releases the client only on an explicit Dispose and only while one is held; the
            // disposing false path does nothing.
            if (disposing && null != m_wcfClient)
                {
                ((IDisposable)m_wcfClient).Dispose ();
                }
            }
        #endregion IDisposable Implementation
        /// <summary>
        /// Marks the inner WCF client so the debugger steps over its one-line forwarding methods.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private class RepositoryConnectionServiceWCFClient : ECServiceClient<IRepositoryConnectionServiceContract, RepositoryConnectionServicePolicy>, IRepositoryConnectionServiceContract, IECServiceContract<RepositoryConnectionServicePolicy> {
            
            /// <summary>
            /// The constructors mirror the base client constructors, so a caller can choose the
            /// endpoint by configuration name, address or binding. Every one needs the callback
            /// context for duplex calls.
            /// </summary>
            public RepositoryConnectionServiceWCFClient (InstanceContext callbackInstance) : 
                    base (callbackInstance) {
            }
            
            public RepositoryConnectionServiceWCFClient (InstanceContext callbackInstance, string endpointConfigurationName) : 
                    base (callbackInstance, endpointConfigurationName) {
            }
            
            public RepositoryConnectionServiceWCFClient (InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                    base (callbackInstance, endpointConfigurationName, remoteAddress) {
            }
            
            public RepositoryConnectionServiceWCFClient (InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                    base (callbackInstance, endpointConfigurationName, remoteAddress) {
            }
            
            public RepositoryConnectionServiceWCFClient (InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                    base (callbackInstance, binding, remoteAddress) {
            }
		/// <summary>
		/// Each method of this client follows the same pattern. A CommunicationException, which
		/// includes server faults because FaultException derives from it, becomes an
		/// EnvironmentalException that keeps the message and the original exception as its inner
		/// exception. Other exceptions, such as TimeoutException, pass through unchanged.
		/// </summary>
		public System.Collections.Generic.ICollection<Bentley.ECSystem.Repository.RepositoryIdentifier> GetKnownRepositories(Bentley.ECSystem.Session.ECSession session, Bentley.Collections.IExtendedParameters extendedParameters) {
			try {
				return base.Channel.GetKnownRepositories(session, extendedParameters);
			}
			catch (System.ServiceModel.CommunicationException e) {
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException(e.Message, e));
			}
		}
		
		/// <summary>
		/// Overload that limits the known repositories to one plugin ID; failures are translated
		/// exactly as above.
		/// </summary>
		public System.Collections.Generic.ICollection<Bentley.ECSystem.Repository.RepositoryIdentifier> GetKnownRepositories(Bentley.ECSystem.Session.ECSession session, string pluginID, Bentley.Collections.IExtendedParameters extendedParameters) {
			try {
				return base.Channel.GetKnownRepositories(session, pluginID, extendedParameters);
			}
			catch (System.ServiceModel.CommunicationException e) {
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException(e.Message, e));
			}
		}
		
		/// <summary>
		/// Returns the open connections that the remote side reports for this session.
		/// </summary>
		public System.Collections.Generic.ICollection<Bentley.ECSystem.Repository.RepositoryConnection> GetOpenConnections(Bentley.ECSystem.Session.ECSession session, Bentley.Collections.IExtendedParameters extendedParameters) {
			try {
				return base.Channel.GetOpenConnections(session, extendedParameters);
			}
			catch (System.ServiceModel.CommunicationException e) {
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException(e.Message, e));
			}
		}
		
		public System.Collections.Generic.ICollection<Bentley.ECSystem.Repository.RepositoryConnection> GetOpenConnections(Bentley.ECSystem.Session.ECSession session, string pluginID, Bentley.Collections.IExtendedParameters extendedParameters) {
			try {
				return base.Channel.GetOpenConnections(session, pluginID, extendedParameters);
			}
			catch (System.ServiceModel.CommunicationException e) {
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException(e.Message, e));
			}
		}
		
		/// <summary>
		/// Overload that narrows the open connections to those for one repository identifier.
		/// </summary>
		public System.Collections.Generic.ICollection<Bentley.ECSystem.Repository.RepositoryConnection> GetOpenConnections(Bentley.ECSystem.Session.ECSession session, Bentley.ECSystem.Repository.RepositoryIdentifier repository, Bentley.Collections.IExtendedParameters extendedParameters) {
			try {
				return base.Channel.GetOpenConnections(session, repository, extendedParameters);
			}
			catch (System.ServiceModel.CommunicationException e) {
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException(e.Message, e));
			}
		}
		
		/// <summary>
		/// Asks the remote side for the identifier that matches a plugin ID and location; the proxy
		/// does no local lookup.
		/// </summary>
		public Bentley.ECSystem.Repository.RepositoryIdentifier GetIdentifier(Bentley.ECSystem.Session.ECSession session, string pluginID, string location, Bentley.Collections.IExtendedParameters extendedParameters) {
			try {
				return base.Channel.GetIdentifier(session, pluginID, location, extendedParameters);
			}
			catch (System.ServiceModel.CommunicationException e) {
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException(e.Message, e));
			}
		}
		
		/// <summary>
		/// Passes includeValues through unchanged; the proxy leaves its meaning to the remote side.
		/// </summary>
		public Bentley.ECSystem.Repository.ConnectionFormatInfo GetConnectionFormat(Bentley.ECSystem.Session.ECSession session, string pluginID, bool includeValues, Bentley.Collections.IExtendedParameters extendedParameters) {
			try {
				return base.Channel.GetConnectionFormat(session, pluginID, includeValues, extendedParameters);
			}
			catch (System.ServiceModel.CommunicationException e) {
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException(e.Message, e));
			}
		}
		
		/// <summary>
		/// The connection state comes from the remote side, so it is never served from local data.
		/// </summary>
		public Bentley.ECSystem.Repository.ConnectionState GetState(Bentley.ECSystem.Repository.RepositoryConnection connection, Bentley.Collections.IExtendedParameters extendedParameters) {
			try {
				return base.Channel.GetState(connection, extendedParameters);
			}
			catch (System.ServiceModel.CommunicationException e) {
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException(e.Message, e));
			}
		}
		
		/// <summary>
		/// The outer Open fires the open events around this call; this method itself only forwards
		/// and translates failures.
		/// </summary>
		public Bentley.ECSystem.Repository.RepositoryConnection Open(Bentley.ECSystem.Session.ECSession session, string pluginID, string location, Bentley.ECSystem.Repository.ConnectionInfo connectionInfo, Bentley.Collections.IExtendedParameters extendedParameters) {
			try {
				return base.Channel.Open(session, pluginID, location, connectionInfo, extendedParameters);
			}
			catch (System.ServiceModel.CommunicationException e) {
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException(e.Message, e));
			}
		}
		
		/// <summary>
		/// There is no return value. A translated failure here stops the outer Close before its
		/// post event fires.
		/// </summary>
		public void Close(Bentley.ECSystem.Repository.RepositoryConnection connection, Bentley.Collections.IExtendedParameters extendedParameters) {
			try {
				base.Channel.Close(connection, extendedParameters);
			}
			catch (System.ServiceModel.CommunicationException e) {
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException(e.Message, e));
			}
		}
		
		/// <summary>
		/// Returns the classes that the remote side reports for creating repositories with the
		/// given plugin ID.
		/// </summary>
		public System.Collections.Generic.ICollection<Bentley.ECObjects.Schema.IECClass> GetCreationProperties(Bentley.ECSystem.Session.ECSession session, string pluginID, Bentley.Collections.IExtendedParameters extendedParameters) {
			try {
				return base.Channel.GetCreationProperties(session, pluginID, extendedParameters);
			}
			catch (System.ServiceModel.CommunicationException e) {
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException(e.Message, e));
			}
		}
		
		/// <summary>
		/// The properties instance is passed through unchanged for the remote create, and the
		/// identifier the remote side returns is handed back as is.
		/// </summary>
		public Bentley.ECSystem.Repository.RepositoryIdentifier Create(Bentley.ECSystem.Session.ECSession session, string pluginID, Bentley.ECObjects.Instance.IECInstance propertiesInstance, Bentley.Collections.IExtendedParameters extendedParameters) {
			try {
				return base.Channel.Create(session, pluginID, propertiesInstance, extendedParameters);
			}
			catch (System.ServiceModel.CommunicationException e) {
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException(e.Message, e));
			}
		}
        }
    }

}

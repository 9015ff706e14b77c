/*
 * Implements the view service as a client of a remote host. Every view and policy call first
 * refreshes the WCF client through CheckChannelState and then forwards to it. The proxy passes
 * itself as the callback instance, so the host's ServiceHostHasClosed notice closes and drops the
 * client; CloseChannel and Dispose release it too. The nested ViewServiceWcfClient turns
 * CommunicationException into EnvironmentalException. The nested ShutdownHandler closes the shared
 * factory service's channel when the extension directory raises hook code 1.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.ServiceModel;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.Exceptions;
using Bentley.EC.Presentation.Navigation;
using System.ServiceModel;

namespace Bentley.EC.Presentation.View
    {
[ECExtension, CallbackBaseAddressBehavior(CallbackPort=0), LocalizationBehavior]
internal class ViewServiceProxy : ViewService, IECServiceContractCallback, IDisposable
    {
    #region IECServiceContractCallback
    /// <summary>
    /// Called through the callback contract when the host closes. It closes the client and sets it
    /// to null, leaving the next call's CheckChannelState to handle a null client.
    /// </summary>
    public void ServiceHostHasClosed()
        {
        CloseChannel();
        }
    #endregion

    #region ViewServiceWcfClient

    /// <summary>
    /// A typed channel client whose constructors only pass endpoint settings through to the base.
    /// Every constructor requires the callback context.
    /// </summary>
    [DebuggerStepThrough]
    private class ViewServiceWcfClient : ECServiceClient<IViewServiceContract,ViewServicePolicy>, IViewServiceContract
        {
        public ViewServiceWcfClient(InstanceContext callbackInstance) : base(callbackInstance) {}
        public ViewServiceWcfClient(InstanceContext callbackInstance, string endpointConfigurationName) : base(callbackInstance, endpointConfigurationName) {}
        public ViewServiceWcfClient(InstanceContext callbackInstance, String endpointConfigurationName, string remoteAddress) : base(callbackInstance, endpointConfigurationName, remoteAddress) {}
        public ViewServiceWcfClient(InstanceContext callbackInstance, String endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : base(callbackInstance, endpointConfigurationName, remoteAddress) {}
        public ViewServiceWcfClient(InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : base(callbackInstance, binding, remoteAddress) {}

        /// <summary>
        /// Only CommunicationException is rewrapped, keeping its message and the original as the
        /// inner exception. Any other exception from the channel passes through unchanged.
        /// </summary>
        public ECView GetRootView(ECSession session, string[] requiredFields, IExtendedParameters extendedParameters)
            {
            try
                {
                return Channel.GetRootView(session, requiredFields, extendedParameters);
                }
            catch (CommunicationException e)
                {
                // The wrapped exception goes through ThrowingPolicy.Apply, and whatever that
                // returns is what gets thrown.
                throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
                }
            }

        public ECView GetView(RepositoryConnection connection, NavNode navNode, string[] requiredFields, IExtendedParameters extendedParameters)
            {
            try
                {
                // The connection context is opened before the remote call and disposed when the
                // call returns or throws. The connection is also passed explicitly as an argument.
                using (RepositoryConnectionContext repositoryConnectionContext = new RepositoryConnectionContext(connection))
                    {
                    // Returning from inside the using block still disposes the context before the
                    // value reaches the caller.
                    return Channel.GetView(connection, navNode, requiredFields, extendedParameters);
                    }
                }
            catch (CommunicationException e)
                {
                throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
                }
            }
        }

    #endregion ViewServiceWcfClient

    /// <summary>
    /// Replaced by every CheckChannelState call and set to null by CloseChannel, so no caller
    /// should keep its own copy.
    /// </summary>
    private ViewServiceWcfClient m_wcfClient;

    /// <summary>
    /// Wraps this proxy in an InstanceContext so that callbacks from the host, such as
    /// ServiceHostHasClosed, arrive here. The client is created at construction, before any call.
    /// </summary>
    public ViewServiceProxy() : base()
        {
        InstanceContext instanceContext = new InstanceContext(this);
        m_wcfClient = new ViewServiceWcfClient(instanceContext);
        }

    #region ViewService Implementation

    /// <summary>
    /// Both view operations, like every query below, take the same two steps: refresh the client,
    /// then delegate. Arguments and results pass through with no local processing.
    /// </summary>
    public override ECView GetRootView(ECSession session, string[] requiredFields, IExtendedParameters extendedParameters)
        {
        CheckChannelState();
        return m_wcfClient.GetRootView(session, requiredFields, extendedParameters);
        }

    public override ECView GetView(RepositoryConnection connection, NavNode navNode, string[] requiredFields, IExtendedParameters extendedParameters)
        {
        CheckChannelState();
        return m_wcfClient.GetView(connection, navNode, requiredFields, extendedParameters);
        }

    #endregion ViewService Implementation

    //workaround for duplicative method definition accessibility issue in VS2005/FW2.0 when superclass has protected def, whereas we have already definitively determined the right answer to be public
    public override ViewServicePolicy DefaultPolicy
        {
        // Answered locally from the shared static policy without using the channel, unlike the
        // plugin and policy queries below.
        get { return ViewServicePolicy.DefaultPolicy; }
        }

    //workaround for duplicative method definition accessibility issue in VS2005/FW2.0
    public override ICollection<ECPluginIdentifier> GetECPluginIdentifierCollection(ECSession session)
        {
        // Plugin identification is asked of the remote service, so the results describe what is
        // registered there.
        CheckChannelState();
        return m_wcfClient.GetECPluginIdentifierCollection(session);
        }
    
    //workaround for duplicative method definition accessibility issue in VS2005/FW2.0
    public override Boolean IsProviderRegistered(String pluginID)
        {
        // Even this yes-or-no check costs a remote round trip, since it refreshes the client and
        // forwards like any other call.
        CheckChannelState();
        return m_wcfClient.IsProviderRegistered(pluginID);
        }
    
    //workaround for duplicative method definition accessibility issue in VS2005/FW2.0
    public override ECPluginIdentifier GetECPluginIdentifier(ECSession session, String pluginID)
        {
        CheckChannelState();
        return m_wcfClient.GetECPluginIdentifier(session, pluginID);
        }
    
    //workaround for duplicative method definition accessibility issue in VS2005/FW2.0, primary overloads
    public override ViewServicePolicy GetProviderPolicy(String pluginID, IExtendedParameters contextData)
        {
        // Each policy overload forwards its arguments unchanged, including any params list of
        // assertion names.
        CheckChannelState();
        return m_wcfClient.GetProviderPolicy(pluginID, contextData);
        }

    public override ViewServicePolicy GetProviderPolicy(String pluginID, IExtendedParameters contextData, params string[] policyAssertions)
        {
        CheckChannelState();
        return m_wcfClient.GetProviderPolicy(pluginID, contextData, policyAssertions);
        }

    //workaround for duplicative method definition accessibility issue in VS2005/FW2.0, primary overloads
    public override ViewServicePolicy GetRepositoryPolicy(RepositoryIdentifier repositoryIdentifier, IExtendedParameters contextData)
        {
        CheckChannelState();
        return m_wcfClient.GetRepositoryPolicy(repositoryIdentifier, contextData);
        }

    public override ViewServicePolicy GetRepositoryPolicy(RepositoryIdentifier repositoryIdentifier, IExtendedParameters contextData, params string[] policyAssertions)
        {
        CheckChannelState();
        return m_wcfClient.GetRepositoryPolicy(repositoryIdentifier, contextData, policyAssertions);
        }

    //workaround for duplicative method definition accessibility issue in VS2005/FW2.0, primary overloads
    public override ViewServicePolicy GetRepositoryConnectionPolicy(RepositoryConnection repositoryConnection, IExtendedParameters contextData)
        {
        CheckChannelState();
        return m_wcfClient.GetRepositoryConnectionPolicy(repositoryConnection, contextData);
        }
    
    public override ViewServicePolicy GetRepositoryConnectionPolicy(RepositoryConnection repositoryConnection, IExtendedParameters contextData, params string[] policyAssertions)
        {
        CheckChannelState();
        return m_wcfClient.GetRepositoryConnectionPolicy(repositoryConnection, contextData, policyAssertions);
        }
    
    //workaround for duplicative method definition accessibility issue in VS2005/FW2.0, primary overloads
    public override ViewServicePolicy GetClassPolicy(RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters contextData)
        {
        CheckChannelState();
        return m_wcfClient.GetClassPolicy(repositoryConnection, ecClass, contextData);
        }

    public override ViewServicePolicy GetClassPolicy(RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters contextData, params string[] policyAssertions)
        {
        CheckChannelState();
        return m_wcfClient.GetClassPolicy(repositoryConnection, ecClass, contextData, policyAssertions);
        }

    //workaround for duplicative method definition accessibility issue in VS2005/FW2.0, primary overloads
    public override IDictionary<IECClass, ViewServicePolicy> GetClassesPolicy(RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters)
        {
        // The batch overloads send the whole collection in one forwarded call rather than querying
        // item by item.
        CheckChannelState();
        return m_wcfClient.GetClassesPolicy(repositoryConnection, ecClasses, extendedParameters);
        }

    public override IDictionary<IECClass, ViewServicePolicy> GetClassesPolicy(RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters, params string[] policyAssertions)
        {
        CheckChannelState();
        return m_wcfClient.GetClassesPolicy(repositoryConnection, ecClasses, extendedParameters, policyAssertions);
        }

    //workaround for duplicative method definition accessibility issue in VS2005/FW2.0, primary overloads
    public override ViewServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData)
        {
        CheckChannelState();
        return m_wcfClient.GetInstancePolicy(repositoryConnection, typedKey, contextData);
        }
    
    public override ViewServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters contextData, params string[] policyAssertions)
        {
        CheckChannelState();
        return m_wcfClient.GetInstancePolicy(repositoryConnection, typedKey, contextData, policyAssertions);
        }
        
    //workaround for duplicative method definition accessibility issue in VS2005/FW2.0, primary overloads
    public override IDictionary<ECTypedKey, ViewServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters)
        {
        CheckChannelState();
        return m_wcfClient.GetInstancesPolicy(repositoryConnection, typedKeys, extendedParameters);
        }

    public override IDictionary<ECTypedKey, ViewServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters, params string[] policyAssertions)
        {
        CheckChannelState();
        return m_wcfClient.GetInstancesPolicy(repositoryConnection, typedKeys, extendedParameters, policyAssertions);
        }

    //workaround for duplicative method definition accessibility issue in VS2005/FW2.0, primary overloads
    public override ViewServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, Bentley.ECObjects.Instance.IECInstance instance, IExtendedParameters contextData)
        {
        CheckChannelState();
        return m_wcfClient.GetInstancePolicy(repositoryConnection, instance, contextData);
        }

    public override ViewServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, Bentley.ECObjects.Instance.IECInstance instance, IExtendedParameters contextData, params string[] policyAssertions)
        {
        CheckChannelState();
        return m_wcfClient.GetInstancePolicy(repositoryConnection, instance, contextData, policyAssertions);
        }

    //workaround for duplicative method definition accessibility issue in VS2005/FW2.0, primary overloads
    public override IDictionary<Bentley.ECObjects.Instance.IECInstance, ViewServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<Bentley.ECObjects.Instance.IECInstance> instances, IExtendedParameters extendedParameters)
        {
        CheckChannelState();
        return m_wcfClient.GetInstancesPolicy(repositoryConnection, instances, extendedParameters);
        }
    
    public override IDictionary<Bentley.ECObjects.Instance.IECInstance, ViewServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<Bentley.ECObjects.Instance.IECInstance> instances, IExtendedParameters extendedParameters, params string[] policyAssertions)
        {
        CheckChannelState();
        return m_wcfClient.GetInstancesPolicy(repositoryConnection, instances, extendedParameters, policyAssertions);
        }
    
    //workaround for duplicative method definition accessibility issue in VS2005/FW2.0, primary overloads
    public override IEnumerable<IECClass> GetClassesSupportingPolicyAssertions(RepositoryConnection repositoryConnection, ICollection<IECSchema> schemas, IExtendedParameters extendedParameters, params string[] policyAssertions)
        {
        // Forwards the schema collection and assertion names in a single call; the proxy does no
        // filtering of the returned classes.
        CheckChannelState();
        return m_wcfClient.GetClassesSupportingPolicyAssertions(repositoryConnection, schemas, extendedParameters, policyAssertions);
        }

    /// <summary>
    /// Passes the current client, its type and this proxy to the shared helper and keeps whatever
    /// client it returns. The cast throws if the helper returns any other client type.
    /// </summary>
    private void CheckChannelState()
        {
        m_wcfClient = (ViewServiceWcfClient)ECServiceClient<IViewServiceContract, ViewServicePolicy>.CheckChannelState(m_wcfClient, typeof(ViewServiceWcfClient), this);
        }

    //workaround for duplicative method definition accessibility issue in VS2005/FW2.0, explicit accesssibility definition
    public override void CloseChannel()
        {
        // The null check turns repeated closes, such as a host notice followed by shutdown, into
        // no-ops.
        if (null != m_wcfClient)
            {
            m_wcfClient.CloseChannel();
            m_wcfClient = null;
            }
        }

    #region IDisposable

    /// <summary>
    /// Disposes the client if one is still held; GC.SuppressFinalize skips any finalization for
    /// this object.
    /// </summary>
    public void Dispose()
        {
        Dispose(true);
        GC.SuppressFinalize(this);
        }

    /// <summary>
    /// Only the disposing path releases the client, and unlike CloseChannel it leaves the field
    /// set.
    /// </summary>
    protected void Dispose(bool disposing)
        {
        if (disposing)
            {
            if (null != m_wcfClient)
                ((IDisposable)m_wcfClient).Dispose();
            }
        }
    #endregion IDisposable

    /// <summary>
    /// Marked with ECExtension and listening only to the extension directory application. On hook
    /// code 1 it closes the channel of the factory's shared service and returns true to report the
    /// event as handled. Every other event returns false.
    /// </summary>
    [ECExtension]
    private class ShutdownHandler : IEventHookHandler
        {
        bool IEventHookHandler.EventCallback(String application, int hookCode, Object args, ref int returnCode)
            {
            // Both the application string and the hook code must match; string equality here
            // compares by value.
            if (application == ExtensionDirectoryEvent.APPLICATION && 1 == hookCode)
                {
                // GetService returns the factory's shared instance, so this closes that instance's
                // channel and not the channels of proxies created separately.
                ViewServiceFactory.GetService().CloseChannel();
                return true;
                }
            return false;
            }

        /// <summary>
        /// The only application this handler subscribes to; EventCallback still checks the
        /// application string itself.
        /// </summary>
        private static String[] s_applicationTypes = new String[] { ExtensionDirectoryEvent.APPLICATION };

        String[] IEventHookHandler.ApplicationTypes
            {
            get { return s_applicationTypes; }
            }
        }
    }
}

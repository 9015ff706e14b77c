/*
 * Wraps the duplex WCF channel of an EC service contract so that its typed clients can keep,
 * replace and close one channel over time. CheckChannelState decides whether a client's channel
 * can still be used, and otherwise aborts it and builds a new client through reflection.
 * CloseChannel ends a channel without throwing the usual close failures. Each shared contract
 * operation passes through Call, which runs the operation on Channel and turns a
 * CommunicationException into an EnvironmentalException given to ThrowingPolicy.Apply. The calls
 * share no state beyond the channel that DuplexClientBase holds.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;

namespace Bentley.ECSystem.ServiceModel
    {
    /// <summary>
    /// Duplex WCF client of an EC service contract: the typed clients of the service proxies derive from it and add
    /// their own contract's operations; the operations every EC service shares (plug-in identifiers, policies) are
    /// passed to the channel here. Communication failures become environmental exceptions.
    /// </summary>
    public class ECServiceClient<TContract, TPolicy> : DuplexClientBase<TContract>, IECServiceContract<TPolicy>
        where TContract : class, IECServiceContract<TPolicy>
        where TPolicy : ECPolicy
        {
        /// <summary>
        /// Each constructor only forwards to DuplexClientBase; callbackInstance wraps the object
        /// that receives the service's callbacks, and the other arguments choose the endpoint from
        /// configuration or from an explicit binding and address.
        /// </summary>
        public ECServiceClient (InstanceContext callbackInstance) : base (callbackInstance) { }
        public ECServiceClient (InstanceContext callbackInstance, string endpointConfigurationName) : base (callbackInstance, endpointConfigurationName) { }
        public ECServiceClient (InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : base (callbackInstance, endpointConfigurationName, remoteAddress) { }
        public ECServiceClient (InstanceContext callbackInstance, string endpointConfigurationName, EndpointAddress remoteAddress) : base (callbackInstance, endpointConfigurationName, remoteAddress) { }
        public ECServiceClient (InstanceContext callbackInstance, Binding binding, EndpointAddress remoteAddress) : base (callbackInstance, binding, remoteAddress) { }

        /// <summary>
        /// Returns the given client when its channel is usable; otherwise aborts it and returns a new client of
        /// clientType whose callbacks go to callbackInstance.
        /// </summary>
        public static ECServiceClient<TContract, TPolicy> CheckChannelState (ECServiceClient<TContract, TPolicy> client, Type clientType, object callbackInstance)
            {
            // Created and Opening count as usable along with Opened, because a new channel opens
            // on its first call; Closing, Closed and Faulted lead to replacement.
            if (null != client && (client.State == CommunicationState.Created || client.State == CommunicationState.Opening || client.State == CommunicationState.Opened))
                return client;
            // The old client is aborted rather than closed, because Close on a faulted channel
            // throws, while Abort releases it at once.
            if (null != client)
                client.Abort ();
            // clientType must have a public constructor taking one InstanceContext and must derive
            // from this ECServiceClient<TContract, TPolicy>, or creation or the cast throws; each
            // replacement gets a new InstanceContext around the same callback object.
            return (ECServiceClient<TContract, TPolicy>)Activator.CreateInstance (clientType, new InstanceContext (callbackInstance));
            }

        /// <summary>
        /// Closes the channel; a faulted channel is aborted.
        /// </summary>
        public void CloseChannel ()
            {
            // Only CommunicationException and TimeoutException from Close are handled here; any
            // other exception reaches the caller.
            try
                {
                // A faulted channel goes straight to Abort, since Close would throw; an already
                // closed channel is left alone, so calling this twice is harmless.
                if (State == CommunicationState.Faulted)
                    Abort ();
                else if (State != CommunicationState.Closed)
                    Close ();
                }
            catch (CommunicationException)
                {
                // When a graceful close fails, Abort still tears the channel down, so the client
                // never stays half-closed.
                Abort ();
                }
            catch (TimeoutException)
                {
                // A close that runs past the binding's close timeout is aborted the same way.
                Abort ();
                }
            }

        /// <summary>
        /// Channel is the typed proxy of TContract that DuplexClientBase provides, so every
        /// contract operation below runs through this one helper.
        /// </summary>
        private T Call<T> (Func<TContract, T> operation)
            {
            try
                {
                // Timeouts and other non-communication exceptions thrown here are not caught and
                // reach the caller unchanged.
                return operation (Channel);
                }
            catch (CommunicationException e)
                {
                // FaultException derives from CommunicationException, so service faults that reach
                // this point are wrapped too; the original exception stays as the inner exception
                // and its message is kept.
                throw ThrowingPolicy.Apply (new EnvironmentalException (e.Message, e));
                }
            }

        /// <summary>
        /// From here on each member forwards its arguments unchanged to the contract operation of
        /// the same name and signature, through Call.
        /// </summary>
        public ICollection<ECPluginIdentifier> GetECPluginIdentifierCollection (ECSession session) { return Call (c => c.GetECPluginIdentifierCollection (session)); }
        public bool IsProviderRegistered (string pluginID) { return Call (c => c.IsProviderRegistered (pluginID)); }
        public ECPluginIdentifier GetECPluginIdentifier (ECSession session, string pluginID) { return Call (c => c.GetECPluginIdentifier (session, pluginID)); }
        /// <summary>
        /// Each overload without policyAssertions calls the contract overload that also lacks them,
        /// rather than passing an empty array.
        /// </summary>
        public TPolicy GetProviderPolicy (string pluginID, IExtendedParameters extendedParameters) { return Call (c => c.GetProviderPolicy (pluginID, extendedParameters)); }
        /// <summary>
        /// The params array is handed on as it is, so a caller may list assertions inline or pass
        /// an array.
        /// </summary>
        public TPolicy GetProviderPolicy (string pluginID, IExtendedParameters extendedParameters, params string[] policyAssertions) { return Call (c => c.GetProviderPolicy (pluginID, extendedParameters, policyAssertions)); }
        public TPolicy GetRepositoryPolicy (RepositoryIdentifier repositoryIdentifier, IExtendedParameters extendedParameters) { return Call (c => c.GetRepositoryPolicy (repositoryIdentifier, extendedParameters)); }
        public TPolicy GetRepositoryPolicy (RepositoryIdentifier repositoryIdentifier, IExtendedParameters extendedParameters, params string[] policyAssertions) { return Call (c => c.GetRepositoryPolicy (repositoryIdentifier, extendedParameters, policyAssertions)); }
        public TPolicy GetRepositoryConnectionPolicy (RepositoryConnection repositoryConnection, IExtendedParameters extendedParameters) { return Call (c => c.GetRepositoryConnectionPolicy (repositoryConnection, extendedParameters)); }
        public TPolicy GetRepositoryConnectionPolicy (RepositoryConnection repositoryConnection, IExtendedParameters extendedParameters, params string[] policyAssertions) { return Call (c => c.GetRepositoryConnectionPolicy (repositoryConnection, extendedParameters, policyAssertions)); }
        /// <summary>
        /// Class policies take the connection so that the provider behind it can answer for that
        /// repository.
        /// </summary>
        public TPolicy GetClassPolicy (RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters extendedParameters) { return Call (c => c.GetClassPolicy (repositoryConnection, ecClass, extendedParameters)); }
        public TPolicy GetClassPolicy (RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters extendedParameters, params string[] policyAssertions) { return Call (c => c.GetClassPolicy (repositoryConnection, ecClass, extendedParameters, policyAssertions)); }
        /// <summary>
        /// The plural forms return one policy per requested class or key in a dictionary, in one
        /// service call instead of one call per item.
        /// </summary>
        public IDictionary<IECClass, TPolicy> GetClassesPolicy (RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters) { return Call (c => c.GetClassesPolicy (repositoryConnection, ecClasses, extendedParameters)); }
        public IDictionary<IECClass, TPolicy> GetClassesPolicy (RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters, params string[] policyAssertions) { return Call (c => c.GetClassesPolicy (repositoryConnection, ecClasses, extendedParameters, policyAssertions)); }
        public TPolicy GetInstancePolicy (RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters extendedParameters) { return Call (c => c.GetInstancePolicy (repositoryConnection, typedKey, extendedParameters)); }
        public TPolicy GetInstancePolicy (RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters extendedParameters, params string[] policyAssertions) { return Call (c => c.GetInstancePolicy (repositoryConnection, typedKey, extendedParameters, policyAssertions)); }
        public IDictionary<ECTypedKey, TPolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters) { return Call (c => c.GetInstancesPolicy (repositoryConnection, typedKeys, extendedParameters)); }
        public IDictionary<ECTypedKey, TPolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters, params string[] policyAssertions) { return Call (c => c.GetInstancesPolicy (repositoryConnection, typedKeys, extendedParameters, policyAssertions)); }
        /// <summary>
        /// Instance policy can be asked for by ECTypedKey or by a loaded IECInstance; both forms
        /// exist for single and plural calls.
        /// </summary>
        public TPolicy GetInstancePolicy (RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters extendedParameters) { return Call (c => c.GetInstancePolicy (repositoryConnection, instance, extendedParameters)); }
        public TPolicy GetInstancePolicy (RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters extendedParameters, params string[] policyAssertions) { return Call (c => c.GetInstancePolicy (repositoryConnection, instance, extendedParameters, policyAssertions)); }
        public IDictionary<IECInstance, TPolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters) { return Call (c => c.GetInstancesPolicy (repositoryConnection, instances, extendedParameters)); }
        public IDictionary<IECInstance, TPolicy> GetInstancesPolicy (RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters, params string[] policyAssertions) { return Call (c => c.GetInstancesPolicy (repositoryConnection, instances, extendedParameters, policyAssertions)); }
        /// <summary>
        /// This operation has only the form with assertions; it returns the classes of the given
        /// schemas that support them.
        /// </summary>
        public IEnumerable<IECClass> GetClassesSupportingPolicyAssertions (RepositoryConnection repositoryConnection, ICollection<IECSchema> schemas, IExtendedParameters extendedParameters, params string[] policyAssertions) { return Call (c => c.GetClassesSupportingPolicyAssertions (repositoryConnection, schemas, extendedParameters, policyAssertions)); }
        }
    }

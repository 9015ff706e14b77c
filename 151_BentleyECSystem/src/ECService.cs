using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Plugin;

namespace Bentley.ECSystem
{
    /// <summary>
    /// Base class for all ECOM ECServices.
    /// </summary>
    public abstract class ECService<TServicePolicy, TProvider> : IRefreshOnExtensionRegistration
        where TServicePolicy : ECPolicy, new()
        where TProvider : ECProvider<TServicePolicy>
    {
        #region Public Instance Members

        /// <summary>
        /// The default policy for this ECOM service. 
        /// </summary>
        public abstract TServicePolicy DefaultPolicy { get; }
        #endregion

        #region Private And Protected Instance Members

        /// <summary>
        /// Keyed by plugin ID; at most one provider per ID. The two lists below hold the iteration
        /// order and must always stay the same length and aligned index by index.
        /// </summary>
        private Dictionary<string, TProvider> m_providerMap = new Dictionary<string, TProvider>();
        /// <summary>
        /// Policy lookups and GetECPluginIdentifierCollection walk providers in this order, so the
        /// order decides which provider sees the shared policy object first.
        /// </summary>
        private List<TProvider> m_providersInOrder = new List<TProvider>();
        /// <summary>
        /// Parallel to m_providersInOrder; this list is what FilterProviderCollection hands out, so
        /// its order is the order providers are consulted.
        /// </summary>
        private List<string> m_providerIDsInOrder = new List<string>();

        /// <summary>Constructs the service</summary>
        public ECService()
        {
            //Find all the implementations of the ECProvider that are share
            TProvider[] implementations = (TProvider[])ExtensionDirectory.GetSharedImplementationsOf(typeof(TProvider));

            //Add all the ECProvider implementations to this
            if (implementations == null || implementations.Length == 0)
                return;

            // Adds in the order the extension directory returned them. When no implementations are
            // found the constructor returns early and ValidateDefaultPolicy is not run.
            foreach (TProvider p in implementations)
            {
                AddProvider(p);
            }

            // Runs after the providers are registered, so a service whose default policy lacks an
            // assertion fails at construction instead of on the first lookup.
            ValidateDefaultPolicy();
        }

        /// <summary>
        /// Constructs the service
        /// </summary>
        /// <param name="providers">list of providers</param>
        public ECService(IList<TProvider> providers)
        {
            // A null list is rejected, but an empty list is accepted and still gets the default
            // policy check.
            if (providers == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("providers"));

            // A duplicate plugin ID with a different provider object makes AddProvider throw,
            // which aborts construction.
            foreach (TProvider p in providers)
            {
                AddProvider(p);
            }

            ValidateDefaultPolicy();
        }

        /// <summary>
        /// Adds an ECProvider to this ECService.
        /// </summary>
        /// <param name="provider">The ECProvider to add.</param>
        /// <exception cref="ArgumentNullException">If provider is null</exception>
        /// <exception cref="ArgumentException">If another provider is already registered for the pluginID</exception>
        public void AddProvider(TProvider provider)
        {
            // The identifier is requested with a null session, so providers must be able to report
            // their plugin ID without one.
            if (provider == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("provider"));

            // Get the ECSessionPlugin identifier for this ECOM service
            string ecPluginID = provider.GetECPluginIdentifier(null).ECPluginID;

            //State is corrupt if this condition is broken
            if (m_providerMap.ContainsKey(ecPluginID) && !Object.ReferenceEquals(m_providerMap[ecPluginID], provider))
            {
                // Re-adding the same provider object is not rejected here; only a different object
                // under an existing ID is.
                throw ThrowingPolicy.Apply(new ArgumentException(typeof(TProvider).Name + " ECService can not add the specified provider because another provider is already registered for the ECPlugin " + ecPluginID));
            }

            // When the same object is added again, the map entry is overwritten with itself, but
            // both lists gain another entry, so that provider is consulted again for each policy
            // lookup.
            m_providerMap[ecPluginID] = provider;
            // Keep these two Adds together. Every reader assumes index i of both lists refers to
            // the same provider.
            m_providersInOrder.Add(provider);
            m_providerIDsInOrder.Add(ecPluginID);
        }

        /// <summary>
        /// Adds the providers that extension assemblies loaded after this service was created bring.
        /// </summary>
        public void OnExtensionRegistered()
        {
            TProvider[] implementations = (TProvider[])ExtensionDirectory.GetSharedImplementationsOf(typeof(TProvider));
            if (implementations == null)
                return;
            foreach (TProvider p in implementations)
            {
                if (!m_providersInOrder.Contains(p))
                    AddProvider(p);
            }
        }

        /// <summary>
        /// Reorders the list of ECPluginIDs for this ECOM Service.
        /// </summary>
        /// <param name="providersInNewOrder">A collection of ECPluginIdentifiers where each element corrisponds to a provider in this ECService.</param>
        /// <exception cref="ArgumentNullException">If providersInNewOrder is null.</exception>
        /// <exception cref="ProgrammerException">If providersInNewOrder does not contain one and only one element for each provider in this ECService.</exception>
        public void ReorderProviders(ICollection<ECPluginIdentifier> providersInNewOrder)
        {
            // The count, membership and coverage of every registered ID are checked, so no
            // provider is left out of the order.
            if (providersInNewOrder == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("providersInNewOrder"));

            // The check compares against the current list length, which counts repeated
            // registrations of the same object.
            if (providersInNewOrder.Count != m_providersInOrder.Count)
                throw ThrowingPolicy.Apply(new ProgrammerException("The reordered list of providers must have the same number of elements as the original list.  Orignal: {0}, Reordered: {1}", m_providersInOrder.Count, providersInNewOrder.Count));

            List<string> newOrderIDs = new List<string>(providersInNewOrder.Count);
            foreach (var pi in providersInNewOrder)
                newOrderIDs.Add(pi.ECPluginID);
            foreach (string registeredID in m_providerMap.Keys)
            {
                if (!newOrderIDs.Contains(registeredID))
                    throw ThrowingPolicy.Apply(new ProgrammerException("The reordered list must contain every provider in the original list.  \nProvider missing from reordered list: {0}", registeredID));
            }

            // The old lists are replaced before the loop is validated. If an unknown ID throws
            // partway through, the service is left holding a partial order.
            m_providersInOrder = new List<TProvider>(providersInNewOrder.Count);
            m_providerIDsInOrder = new List<string>(providersInNewOrder.Count);

            // Takes the order of the collection's enumerator. For an unordered collection, that
            // order is whatever it yields.
            foreach (var pi in providersInNewOrder)
            {
                // An unknown ID throws here, after the lists have already been cleared.
                if (!m_providerMap.ContainsKey(pi.ECPluginID))
                    throw ThrowingPolicy.Apply(new ProgrammerException("The reordered list must not contain providers not in the original list.  \nProvider not in original list: {0}", pi.ECPluginID));

                // The provider comes from the map, so the new order refers to the same registered
                // objects and creates none.
                m_providersInOrder.Add(m_providerMap[pi.ECPluginID]);
                m_providerIDsInOrder.Add(pi.ECPluginID);
            }
        }
        #endregion

        #region Internal Helper Methods
        /// <summary>
        /// Gets the ECProvider implementation that corrisponds to a given pluginID.
        /// </summary>
        /// <param name="pluginID">The ECSessionPlugin identifier for the desired ECProvider implementation.</param>
        /// <returns>An ECProvider implementation, or null if none is registered for the pluginID.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if pluginID is null.</exception>
        protected internal TProvider GetProviderInstance(string pluginID)
        {
            // An unknown ID gives null rather than an exception. Callers in the policy loops
            // dereference the result without a null check.
            if (pluginID == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("pluginID"));

            TProvider provider;
            m_providerMap.TryGetValue(pluginID, out provider);
            return provider;
        }

        /// <summary>
        /// Parses an IExtendedParameters object for ProviderFilter, and then filters the Provider List.
        /// </summary>
        /// <returns>Filtered Provider List</returns>
        protected internal ICollection<String> FilterProviderCollection(IExtendedParameters extendedParameters)
        {
            // A filter is applied only when the extended parameters actually carry one. Otherwise
            // every registered ID is used in registration order.
            ProviderFilter provFilter = null;

            if ((extendedParameters != null) && (NamedValueAccessor<ProviderFilter, ProviderFilter>.IsContainedIn(extendedParameters)))
            {
                provFilter = NamedValueAccessor<ProviderFilter, ProviderFilter>.GetFrom(extendedParameters);
            }

            if (provFilter == null)
            {
                // Returns the live internal list, not a copy. Callers must not modify it, and a
                // later ReorderProviders replaces the list rather than changing this one.
                return m_providerIDsInOrder;
            }

            // Every policy lookup passes each returned ID to GetProviderInstance and calls the
            // result, so an ID the filter returns that is not registered causes a null dereference
            // in the loops.
            return provFilter.Filter(m_providerIDsInOrder);
        }

        /// <summary>
        /// Fills the requested default values after the providers fail to populate the policy.
        /// </summary>
        /// <remarks>
        /// Mutates the policy.
        /// Sets policy.PolicyEnforcement to be equal to ECPolicyEnforcement.None
        /// </remarks>
        private void FillDefaultAssertionValues(ECPolicy policy, ICollection<string> assertions)
        {
            // Read on each call rather than cached, so DefaultPolicy may return a different object
            // each time.
            var defaultPolicy = (ECPolicy)DefaultPolicy;
            if (defaultPolicy == null)
                throw ThrowingPolicy.Apply(new ProgrammerException("ECOM Service default policy can not be null."));

            // This runs even when the providers supplied every value, so a returned policy always
            // reports enforcement None.
            policy.PolicyEnforcement = ECPolicyEnforcement.None;

            PolicyAssertion assertionValue;
            foreach (string assertionName in assertions)
            {
                // Values the providers set are kept; the default only fills gaps. If the default
                // also lacks a value, the assertion stays unset.
                if (!policy.ContainsAssertionValue(assertionName) && defaultPolicy.TryGetAssertionValue(assertionName, out assertionValue))
                {
                    policy.SetAssertionValue(assertionName, assertionValue);
                }
            }
        }

        /// <summary>
        /// Ensures the policy assertions have values assigned.
        /// </summary>
        private void ValidateDefaultPolicy()
        {
            // Only assertions declared on TServicePolicy are checked; the default policy may carry
            // extra ones.
            var policy = (ECPolicy)DefaultPolicy;
            if (policy == null)
                throw ThrowingPolicy.Apply(new ProgrammerException("An ECService's default policy can not be null."));

            // Every assertion must have a value so that FillDefaultAssertionValues can always
            // complete a requested full policy.
            ICollection<string> requestedPolicyNames = ECPolicy.GetAllPolicyAssertionNames<TServicePolicy>();
            foreach (var policyName in requestedPolicyNames)
            {
                if (!policy.ContainsAssertionValue(policyName))
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("The default policy for the service '" +
                                                                       GetType()
                                                                       + "' does not contain a value for assertion '" +
                                                                       policyName + "'"));
                }
            }
        }
        #endregion
        #region Public Methods (Matches Interface)

        /// <summary>
        /// Returns a collection of <see cref="ECPluginIdentifier"/> that contains the ECPluginId and ECPluginURI for the ECPlugins associated with the different ECConnections supporting this ECService
        /// </summary>
        /// <param name="session">The <see cref="ECSession"/> for the current user.</param>
        public virtual ICollection<ECPluginIdentifier> GetECPluginIdentifierCollection(ECSession session)
        {
            // One entry per position in the order, so a provider added twice appears twice. A
            // session is passed through here, unlike the null session used in AddProvider.
            List<ECPluginIdentifier> packageIdentifierList = new List<ECPluginIdentifier>();

            foreach (TProvider instance in m_providersInOrder)
            {
                packageIdentifierList.Add(instance.GetECPluginIdentifier(session));
            }

            return packageIdentifierList;
        }

        /// <summary>
        /// Throws on a null ID rather than returning false.
        /// </summary>
        public virtual bool IsProviderRegistered(String pluginID)
        {
            if (pluginID == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("pluginID"));

            return m_providerMap.ContainsKey(pluginID);
        }

        /// <summary>
        /// Returns the ECPluginIdentifier for this ECOM service.
        /// </summary>
        /// <param name="session">The <see cref="ECSession"/> for the current user.</param>
        public virtual ECPluginIdentifier GetECPluginIdentifier(ECSession session, String pluginID)
        {
            if (pluginID == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("pluginID"));

            // An unknown ID returns null, while GetProviderPolicy throws in the same situation.
            TProvider provider = GetProviderInstance(pluginID);
            if (provider == null)
                return null;

            return provider.GetECPluginIdentifier(session);
        }

        /// <summary>
        /// Returns the service policy for an ECPlugin and all assertions
        /// </summary>
        /// <param name="pluginID">The id of the ECPlugin to retrieve the policy for.</param>
        /// <param name="extendedParameters">Additional custom parameters</param>
        /// <exception cref="ArgumentNullException">If argument pluginID is null.</exception> 
        public virtual TServicePolicy GetProviderPolicy(String pluginID, IExtendedParameters extendedParameters)
        {
            // The null array is cast to String[] so the params overload receives null, which means
            // "all assertions". Passing nothing at all would give an empty array, and so an empty
            // set of assertions.
            return GetProviderPolicy(pluginID, extendedParameters, (String[])null);
        }

        /// <summary>
        /// Returns the service policy for an ECPlugin and the specified assertions
        /// </summary>
        /// <param name="pluginID">The id of the ECPlugin to retrieve the policy for.</param>
        /// <param name="extendedParameters">Additional custom parameters</param>
        /// <param name="policyAssertions">The policy assertion names.</param>
        public virtual TServicePolicy GetProviderPolicy(String pluginID, IExtendedParameters extendedParameters, params String[] policyAssertions)
        {
            // This overload ignores the provider filter and asks only the named provider.
            if (pluginID == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("pluginID"));                

            TProvider provider = GetProviderInstance(pluginID);
            if (provider == null)
                throw ThrowingPolicy.Apply(new ProviderNotFoundException(pluginID, "GetProviderPolicy failed because the specified pluginID is not registered with the service for " + typeof(TServicePolicy).Name));
            TServicePolicy policy = new TServicePolicy();

            ICollection<String> assertionNames;
            // An empty array is not treated like null. It requests no assertions, so no defaults
            // are filled in.
            if (policyAssertions == null)
                assertionNames = ECPolicy.GetAllPolicyAssertionNames<TServicePolicy>();
            else
                assertionNames = policyAssertions;

            // The provider fills what it can first; defaults only go into what it left unset.
            provider.GetProviderPolicy(policy, assertionNames, extendedParameters);
            FillDefaultAssertionValues(policy, assertionNames);

            return policy;
        }

        /// <summary>
        /// Returns the service policy for a repository and all assertions
        /// </summary>
        /// <param name="repositoryIdentifier">The <see cref="RepositoryIdentifier"/> of the repository to retrieve the policy for.</param>
        /// <param name="extendedParameters">Additional parameters</param>
        /// <exception cref="ArgumentNullException">If argument repositoryIdentifier is null.</exception> 
        public virtual TServicePolicy GetRepositoryPolicy(RepositoryIdentifier repositoryIdentifier, IExtendedParameters extendedParameters)
        {
            // The null cast picks the params overload with a null array, which means all assertion
            // names.
            return GetRepositoryPolicy(repositoryIdentifier, extendedParameters, (String[])null);
        }

        /// <summary>
        /// Returns the service policy for a repository and the specified assertions
        /// </summary>
        /// <param name="repositoryIdentifier">The <see cref="RepositoryIdentifier"/> of the repository to retrieve the policy for.</param>
        /// <param name="extendedParameters">Additional custom parameters</param>
        /// <param name="policyAssertions">The policy assertion names.</param>
        public virtual TServicePolicy GetRepositoryPolicy(RepositoryIdentifier repositoryIdentifier, IExtendedParameters extendedParameters, params String[] policyAssertions)
        {
            if (repositoryIdentifier == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryIdentifier"));

            // Providers run in the filtered order and all write into the same policy object, so
            // the order decides precedence between providers that set the same assertion.
            ICollection<String> filteredList = FilterProviderCollection(extendedParameters);
            TServicePolicy policy = new TServicePolicy();

            ICollection<String> assertionNames;
            if (policyAssertions == null)
                assertionNames = ECPolicy.GetAllPolicyAssertionNames<TServicePolicy>();
            else
                assertionNames = policyAssertions;

            // If the filter yields no IDs, the policy is made up of defaults only.
            foreach (var pluginID in filteredList)
            {
                TProvider provider = GetProviderInstance(pluginID);
                                                 
                // No null check. This relies on every filtered ID being registered.
                provider.GetRepositoryPolicy(policy, repositoryIdentifier, assertionNames, extendedParameters);
            }

            // Defaults are applied once, after every provider has had its turn.
            FillDefaultAssertionValues(policy, assertionNames);

            return policy;
        }

        /// <summary>
        /// Returns the service policy for a repositoryConnection, with no extended parameters.
        /// </summary>
        public TServicePolicy GetRepositoryConnectionPolicy(RepositoryConnection repositoryConnection)
        {
            return GetRepositoryConnectionPolicy(repositoryConnection, (IExtendedParameters)null);
        }

        /// <summary>
        /// Returns the service policy for a repositoryConnection
        /// </summary>
        /// <param name="repositoryConnection">The <see cref="RepositoryConnection"/> to retrieve the policy for.</param>
        public virtual TServicePolicy GetRepositoryConnectionPolicy(RepositoryConnection repositoryConnection, IExtendedParameters extendedParameters)
        {
            // Null assertions here mean every assertion that TServicePolicy declares.
            return GetRepositoryConnectionPolicy(repositoryConnection, extendedParameters, (String[])null);
        }

        /// <summary>
        /// Returns the service policy for a repositoryConnection
        /// </summary>
        /// <param name="repositoryConnection">The <see cref="RepositoryConnection"/> to retrieve the policy for.</param>
        /// <param name="extendedParameters">Additional custom parameters</param>
        /// <param name="policyAssertions">The policy assertion names.</param>
        public virtual TServicePolicy GetRepositoryConnectionPolicy(RepositoryConnection repositoryConnection, IExtendedParameters extendedParameters, params String[] policyAssertions)
        {
            if (repositoryConnection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));

            // The same merge rules apply as for GetRepositoryPolicy: one shared policy and
            // filtered order.
            ICollection<String> filteredList = FilterProviderCollection(extendedParameters);
            TServicePolicy policy = new TServicePolicy();

            ICollection<String> assertionNames;
            if (policyAssertions == null)
                assertionNames = ECPolicy.GetAllPolicyAssertionNames<TServicePolicy>();
            else
                assertionNames = policyAssertions;

            // Each provider receives the policy as earlier providers left it.
            foreach (String pluginID in filteredList)
            {
                TProvider provider = GetProviderInstance(pluginID);
                                                 
                // Throws NullReferenceException if the filter returns an unregistered ID.
                provider.GetRepositoryConnectionPolicy(policy, repositoryConnection, assertionNames, extendedParameters);
            }

            FillDefaultAssertionValues(policy, assertionNames);

            return policy;
        }

        /// <summary>
        /// Returns the service policy for a specific ECClass.
        /// </summary>
        /// <param name="repositoryConnection">The repository that contains the class.</param>
        /// <param name="ecClass">The ECClass to retrieve the policy for.</param> 
        public virtual TServicePolicy GetClassPolicy(RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters extendedParameters)
        {
            // The null cast selects the params overload, meaning all assertions.
            return GetClassPolicy(repositoryConnection, ecClass, extendedParameters, (string[])null);
        }

        /// <summary>
        /// Returns the service policy for a specific ECClass.
        /// </summary>
        /// <param name="repositoryConnection">The repository that contains the class.</param>
        /// <param name="ecClass">The ECClass to retrieve the policy for.</param>
        /// <param name="policyAssertions">The policy assertion names.</param> 
        /// <param name="extendedParameters">Additional custom parameters</param>
        public virtual TServicePolicy GetClassPolicy(RepositoryConnection repositoryConnection, IECClass ecClass, IExtendedParameters extendedParameters, params string[] policyAssertions)
        {
            if (repositoryConnection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));

            if (ecClass == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecClass"));

            // The filter is resolved once per call.
            ICollection<String> filteredList = FilterProviderCollection(extendedParameters);
            TServicePolicy policy = new TServicePolicy();

            ICollection<String> assertionNames;
            if (policyAssertions == null)
                assertionNames = ECPolicy.GetAllPolicyAssertionNames<TServicePolicy>();
            else
                assertionNames = policyAssertions;

            // Providers are consulted in filtered order against one policy object.
            foreach (String pluginID in filteredList)
            {
                TProvider provider = GetProviderInstance(pluginID);
                
                // A null provider, from a filtered ID that is not registered, fails here.
                provider.GetClassPolicy(policy, repositoryConnection, ecClass, assertionNames, extendedParameters);
            }

            FillDefaultAssertionValues(policy, assertionNames);

            return policy;
        }

        /// <summary>
        /// Returns a dictionary that maps a collection of ECClasses to their associated ECService policy.
        /// </summary>
        /// <exception cref="ArgumentNullException">If repositoryConnection or argument ecClasses is null.</exception>
        /// <param name="repositoryConnection">The repository that contains the classes.</param>
        /// <param name="ecClasses">The ECClasses to get the policies for.</param>
        /// <returns></returns>
        public virtual IDictionary<IECClass, TServicePolicy> GetClassesPolicy(RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters)
        {
            // The null cast means all assertions are requested for each class.
            return GetClassesPolicy(repositoryConnection, ecClasses, extendedParameters, (String[])null);
        }
        
        /// <summary>
        /// Returns a dictionary that maps a collection of ECClasses to their associated ECService policy.
        /// </summary>
        /// <exception cref="ArgumentNullException">If repositoryConnection or argument ecClasses is null.</exception>
        /// <param name="repositoryConnection">The repository that contains the classes.</param>
        /// <param name="ecClasses">The ECClasses to get the policies for.</param>
        /// <param name="policyAssertions">The policy assertion names.</param>
        /// <param name="extendedParameters">Additional custom parameters</param>
        /// <returns></returns>
        public virtual IDictionary<IECClass, TServicePolicy> GetClassesPolicy(RepositoryConnection repositoryConnection, ICollection<IECClass> ecClasses, IExtendedParameters extendedParameters, params string[] policyAssertions)
        {
            if (repositoryConnection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));

            if (ecClasses == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecClasses"));

            // The filter and the assertion list are computed once and shared by every class.
            ICollection<String> filteredList = FilterProviderCollection(extendedParameters);
            IDictionary<IECClass, TServicePolicy> policies = new Dictionary<IECClass, TServicePolicy>();

            ICollection<String> assertionNames;
            if (policyAssertions == null)
                assertionNames = ECPolicy.GetAllPolicyAssertionNames<TServicePolicy>();
            else
                assertionNames = policyAssertions;

            TServicePolicy policy;
            // Each class gets a fresh policy, so values never carry over from one class to the
            // next.
            foreach (IECClass ecClass in ecClasses)
            {
                policy = new TServicePolicy();

                foreach (String pluginID in filteredList)
                {
                    TProvider provider = GetProviderInstance(pluginID);
                    
                    provider.GetClassPolicy(policy, repositoryConnection, ecClass, assertionNames, extendedParameters);
                }

                FillDefaultAssertionValues(policy, assertionNames);

                // Add throws on a duplicate class in ecClasses, after its policy has already been
                // built.
                policies.Add(ecClass, policy);
            }

            return policies;
        }

        /// <summary>
        /// Returns the service policy for a specific type.
        /// </summary>
        /// <param name="repositoryConnection">The repository that contains the instances.</param>
        /// <param name="typedKey">The typed key to retrieve the policy for.</param> 
        public virtual TServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters extendedParameters)
        {
            // The null cast selects the params overload with all assertions.
            return GetInstancePolicy(repositoryConnection, typedKey, extendedParameters, (string[])null);
        }

        /// <summary>
        /// Returns the service policy for a specific type.
        /// </summary>
        /// <param name="repositoryConnection">The repository that contains the instances.</param>
        /// <param name="typedKey">The typed key to retrieve the policy for.</param>
        /// <param name="policyAssertions">The policy assertion names.</param>
        /// <param name="extendedParameters">Additional custom parameters</param>
        /// <exception cref="ArgumentNullException">If repositoryConnection or <paramref name="typedKey"/> is null.</exception>
        public virtual TServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, ECTypedKey typedKey, IExtendedParameters extendedParameters, params string[] policyAssertions)
        {
            if (repositoryConnection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));

            if (typedKey == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("typedKey"));

            // Same merge as the class policy, keyed by the typed key.
            ICollection<String> filteredList = FilterProviderCollection(extendedParameters);

            TServicePolicy policy = new TServicePolicy();

            ICollection<String> assertionNames;
            if (policyAssertions == null)
                assertionNames = ECPolicy.GetAllPolicyAssertionNames<TServicePolicy>();
            else
                assertionNames = policyAssertions;

            foreach (String pluginID in filteredList)
            {
                TProvider provider = GetProviderInstance(pluginID);
                
                // Providers write in filtered order into one policy.
                provider.GetInstancePolicy(policy, repositoryConnection, typedKey, assertionNames, extendedParameters);
            }

            FillDefaultAssertionValues(policy, assertionNames);

            return policy;
        }

        /// <summary>
        /// Returns a dictionary that maps a collection of typed keys to their associated ECService policy.
        /// </summary>
        /// <exception cref="ArgumentNullException">If repositoryConnection or argument typedKeys is null.</exception>
        /// <param name="repositoryConnection">The repository that contains the instances.</param>
        /// <param name="typedKeys">The instances to get the policies for.</param>
        public virtual IDictionary<ECTypedKey, TServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters)
        {
            // The null cast means all assertions are requested per key.
            return GetInstancesPolicy(repositoryConnection, typedKeys, extendedParameters, (string[])null);
        }

        /// <summary>
        /// Returns a dictionary that maps a collection of typed keys to their associated ECService policy.
        /// </summary>
        /// <exception cref="ArgumentNullException">If repositoryConnection or argument typedKeys is null.</exception>
        /// <param name="repositoryConnection">The repository that contains the instances.</param>
        /// <param name="typedKeys">The instances to get the policies for.</param>
        /// <param name="policyAssertions">The policy assertion names.</param>
        /// <param name="extendedParameters">Additional custom parameters</param>
        public virtual IDictionary<ECTypedKey, TServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<ECTypedKey> typedKeys, IExtendedParameters extendedParameters, params string[] policyAssertions)
        {
            if (repositoryConnection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));

            if (typedKeys == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("typedKeys"));

            ICollection<String> filteredList = FilterProviderCollection(extendedParameters);
            IDictionary<ECTypedKey, TServicePolicy> policies = new Dictionary<ECTypedKey, TServicePolicy>();

            ICollection<string> assertionNames;
            if (policyAssertions == null)
                assertionNames = ECPolicy.GetAllPolicyAssertionNames<TServicePolicy>();
            else
                assertionNames = policyAssertions;

            TServicePolicy policy;
            // Each key gets its own fresh policy object.
            foreach (ECTypedKey key in typedKeys)
            {
                policy = new TServicePolicy();

                foreach (String pluginID in filteredList)
                {
                    TProvider provider = GetProviderInstance(pluginID);

                    provider.GetInstancePolicy(policy, repositoryConnection, key, assertionNames, extendedParameters);
                }

                FillDefaultAssertionValues(policy, assertionNames);

                // Add throws if typedKeys holds the same key twice, by the key's equality.
                policies.Add(key, policy);
            }

            return policies;
        }

        /// <summary>
        /// Returns the service policy for a specific instance, with no extended parameters.
        /// </summary>
        public TServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, IECInstance instance)
        {
            return GetInstancePolicy(repositoryConnection, instance, (IExtendedParameters)null);
        }

        /// <summary>
        /// Returns the service policy for a specific instance.
        /// </summary>
        /// <param name="repositoryConnection">The repository that contains the instance.</param>
        /// <param name="instance">The instance to retrieve the policy for.</param> 
        public virtual TServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters extendedParameters)
        {
            // The null cast selects the params overload, meaning all assertions.
            return GetInstancePolicy(repositoryConnection, instance, extendedParameters, (string[])null);
        }

        /// <summary>
        /// Returns the service policy for a specific instance.
        /// </summary>
        /// <param name="repositoryConnection">The repository that contains the class.</param>
        /// <param name="instance">The instance to retrieve the policy for.</param>
        /// <param name="policyAssertions">The policy assertion names.</param>
        /// <param name="extendedParameters">Additional custom parameters</param> 
        public virtual TServicePolicy GetInstancePolicy(RepositoryConnection repositoryConnection, IECInstance instance, IExtendedParameters extendedParameters, params string[] policyAssertions)
        {
            if (repositoryConnection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));

            if (instance == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));

            // The providers are filtered once for this single instance.
            ICollection<String> filteredList = FilterProviderCollection(extendedParameters);

            TServicePolicy policy = new TServicePolicy();

            ICollection<String> assertionNames;
            if (policyAssertions == null)
                assertionNames = ECPolicy.GetAllPolicyAssertionNames<TServicePolicy>();
            else
                assertionNames = policyAssertions;

            foreach (String pluginID in filteredList)
            {
                TProvider provider = GetProviderInstance(pluginID);
                
                // Each provider adds its values to the shared policy in filtered order.
                provider.GetInstancePolicy(policy, repositoryConnection, instance, assertionNames, extendedParameters);
            }

            FillDefaultAssertionValues(policy, assertionNames);

            return policy;
        }

        /// <summary>
        /// Returns a dictionary that maps a collection of ECInstances to their associated ECService policy.
        /// </summary>
        /// <exception cref="ArgumentNullException">If repositoryConnection or argument instances is null.</exception>
        /// <param name="repositoryConnection">The repository that contains the instances.</param>
        /// <param name="instances">The instances to get the policies for.</param>
        /// <param name="extendedParameters">Additional custom parameters</param>
        public virtual IDictionary<IECInstance, TServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters)
        {
            // The null cast means all assertions are requested for each instance.
            return GetInstancesPolicy(repositoryConnection, instances, extendedParameters, (string[])null);
        }

        /// <summary>
        /// Returns a dictionary that maps a collection of ECInstances to their associated ECService policy.
        /// </summary>
        /// <exception cref="ArgumentNullException">If repositoryConnection or argument instances is null.</exception>
        /// <param name="repositoryConnection">The repository that contains the instances.</param>
        /// <param name="instances">The instances to get the policies for.</param>
        /// <param name="policyAssertions">The policy assertion names.</param>
        /// <param name="extendedParameters">Additional custom parameters</param>
        public virtual IDictionary<IECInstance, TServicePolicy> GetInstancesPolicy(RepositoryConnection repositoryConnection, ICollection<IECInstance> instances, IExtendedParameters extendedParameters, params string[] policyAssertions)
        {
            if (repositoryConnection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));

            if (instances == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instances"));

            ICollection<String> filteredList = FilterProviderCollection(extendedParameters);
            IDictionary<IECInstance, TServicePolicy> policies = new Dictionary<IECInstance, TServicePolicy>();

            ICollection<string> assertionNames;
            if (policyAssertions == null)
                assertionNames = ECPolicy.GetAllPolicyAssertionNames<TServicePolicy>();
            else
                assertionNames = policyAssertions;

            TServicePolicy policy;
            // Each instance gets its own policy; providers are consulted per instance.
            foreach (IECInstance instance in instances)
            {
                policy = new TServicePolicy();

                foreach (String pluginID in filteredList)
                {
                    TProvider provider = GetProviderInstance(pluginID);

                    provider.GetInstancePolicy(policy, repositoryConnection, instance, assertionNames, extendedParameters);
                }

                FillDefaultAssertionValues(policy, assertionNames);

                // Add throws if the same instance appears twice in the collection.
                policies.Add(instance, policy);
            }

            return policies;
        }

        /// <summary>
        /// Returns the classes from a set of schemas that support a specific set of policySettings.
        /// </summary>
        /// <remarks>
        /// NOTE: For ECSerices which do not necessarily implement this feature, returns an empty enumerator.
        /// </remarks>
        /// <param name="repositoryConnection">The repository containing schemas.</param>
        /// <param name="schemas">The schemas to query for conformance.</param>
        /// <param name="extendedParameters">Additional custom parameters</param>
        /// <param name="policyAssertions">The policy assertion names.</param>
        /// <exception cref="ArgumentNullException">If repositoryConnection, argument schemas or argument policyAssertions is null.</exception>
        public virtual System.Collections.Generic.IEnumerable<IECClass> GetClassesSupportingPolicyAssertions(RepositoryConnection repositoryConnection, ICollection<IECSchema> schemas, IExtendedParameters extendedParameters, params string[] policyAssertions)
        {
            if (repositoryConnection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));

            if (schemas == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemas"));

            // Unlike the policy methods, a null assertion list is rejected here instead of meaning
            // "all".
            if (policyAssertions == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("policyAssertions"));

            ICollection<String> filteredList = FilterProviderCollection(extendedParameters);
            // Every provider appends to this one list, so a class reported by two providers
            // appears twice. With no providers, the list is empty.
            List<IECClass> ecClassesFound = new List<IECClass>();

            foreach (String pluginID in filteredList)
            {
                TProvider provider = GetProviderInstance(pluginID);

                provider.GetClassesSupportingPolicyAssertions(ecClassesFound, repositoryConnection, schemas, policyAssertions, extendedParameters);
            }

            return ecClassesFound;
        }

        /// <summary>
        /// Closes out the underlying channel
        /// </summary>
        public virtual void CloseChannel()
        {
        }
        #endregion
    }
}

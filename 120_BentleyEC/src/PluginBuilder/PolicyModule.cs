using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bentley.Collections;
using Bentley.EC.PluginBuilder.Modules;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;

namespace Bentley.EC.PluginBuilder
  {
  /// <summary>
  ///   Base class for an ECPolicyModule.
  /// </summary>
  public abstract class PolicyModule : ECModule
    {
    /// <summary>
    ///   Overridden to construct a policy object based on the specified policy assertions.
    /// </summary>
    /// <typeparam name="TPolicy">ECPolicy derived type expected by <paramref name="policy" />.</typeparam>
    /// <param name="policy">[out] Constructed ECPolicy object. This will never return <c>null</c>.</param>
    /// <param name="policyAssertions">Collection of policy assertion names.</param>
    /// <param name="extendedParameters">Collection of optional IExtendedParameters.</param>
    protected internal abstract void GetProviderPolicy<TPolicy> (TPolicy policy, ICollection<string> policyAssertions, IExtendedParameters extendedParameters) where TPolicy : ECPolicy;
    /// <summary>Overridden to construct a repository policy object from the specified <paramref name="policyAssertions" /> .
    /// 
    /// If the specified <paramref name="repositoryIdentifier" /> is null the GetRepositoryPolicy method will return with no effect.</summary>
    /// <param name="policy">[out, not null] The repository policy.</param>
    /// <param name="repositoryIdentifier">The repository unique ID and location.</param>
    /// <param name="policyAssertions">The policies to apply to the repository.</param>
    /// <param name="extendedParameters">Additional parameters.</param>
    protected internal abstract void GetRepositoryPolicy<TPolicy> (TPolicy policy, RepositoryIdentifier repositoryIdentifier, ICollection<string> policyAssertions, IExtendedParameters extendedParameters) where TPolicy : ECPolicy;

    /// <summary>
    ///   Overridden to construct a policy object based on the open <see cref="repositoryConnection" /> and the specified
    ///   <paramref
    ///     name="policyAssertions" />
    ///   .
    /// </summary>
    /// <typeparam name="TPolicy">ECPolicy derived type expected by <paramref name="policy" />.</typeparam>
    /// <param name="policy">[out] Constructed ECPolicy object. This will never return <c>null</c>.</param>
    /// <param name="repositoryConnection">Open RepositoryConnection.</param>
    /// <param name="policyAssertions">Collection of policy assertion names.</param>
    /// <param name="extendedParameters">Collection of optional IExtendedParameters.</param>
    protected internal abstract void GetRepositoryConnectionPolicy<TPolicy> (TPolicy policy, RepositoryConnection repositoryConnection, ICollection<string> policyAssertions, IExtendedParameters extendedParameters) where TPolicy : ECPolicy;
    /// <summary>
    ///   Overridden to construct a policy object based on the open <see cref="repositoryConnection" /> and the specified
    ///   <see
    ///     cref="ecClass" />
    ///   and <paramref name="policyAssertions" />.
    /// </summary>
    /// <typeparam name="TPolicy">ECPolicy derived type expected by <paramref name="policy" />.</typeparam>
    /// <param name="policy">[out] Constructed ECPolicy object. This will never return <c>null</c>.</param>
    /// <param name="repositoryConnection">Open RepositoryConnection.</param>
    /// <param name="ecClass">The class to get a policy for.</param>
    /// <param name="policyAssertions">Collection of policy assertion names.</param>
    /// <param name="extendedParameters">Collection of optional IExtendedParameters.</param>
    protected internal abstract void GetClassPolicy<TPolicy> (TPolicy policy, RepositoryConnection repositoryConnection, IECClass ecClass, ICollection<string> policyAssertions, IExtendedParameters extendedParameters) where TPolicy : ECPolicy;
    /// <summary>
    ///   Overridden to construct a policy object based on the open <see cref="repositoryConnection" />, the
    ///   specified <paramref name="instance" /> and <paramref name="policyAssertions" />.
    /// </summary>
    /// <typeparam name="TPolicy">ECPolicy derived type expected by <paramref name="policy" />.</typeparam>
    /// <param name="policy">[out] Constructed ECPolicy object. This will never return <c>null</c>.</param>
    /// <param name="repositoryConnection">Open RepositoryConnection.</param>
    /// <param name="instance">The instance to get a policy for.</param>
    /// <param name="policyAssertions">Collection of policy assertion names.</param>
    /// <param name="extendedParameters">Collection of optional IExtendedParameters.</param>
    protected internal abstract void GetInstancePolicy<TPolicy> (TPolicy policy, RepositoryConnection repositoryConnection, IECInstance instance, ICollection<string> policyAssertions, IExtendedParameters extendedParameters) where TPolicy : ECPolicy;
    /// <summary>
    ///   Overridden to construct a policy object based on the open <see cref="repositoryConnection" /> and the specified
    ///   <see
    ///     cref="typedKey" />
    ///   and <paramref name="policyAssertions" />.
    /// </summary>
    /// <typeparam name="TPolicy">ECPolicy derived type expected by <paramref name="policy" />.</typeparam>
    /// <param name="policy">[out] Constructed ECPolicy object. This will never return <c>null</c>.</param>
    /// <param name="repositoryConnection">Open RepositoryConnection.</param>
    /// <param name="typedKey">The typedKey to get a policy for.</param>
    /// <param name="policyAssertions">Collection of policy assertion names.</param>
    /// <param name="extendedParameters">Collection of optional IExtendedParameters.</param>
    protected internal abstract void GetInstancePolicy<TPolicy> (TPolicy policy, RepositoryConnection repositoryConnection, ECTypedKey typedKey, ICollection<string> policyAssertions, IExtendedParameters extendedParameters) where TPolicy : ECPolicy;
    }

  /// <summary>
  /// Default PolicyModule implementation. Provides the ability to define ECPolicy behavior for ECAwarePlugins.
  /// </summary>
  public sealed class DefaultPolicyModule : PolicyModule
    {
    /// <summary>
    /// ECPolicyAssertionHandler base (non-templated) class.
    /// </summary>
    private abstract class ECPolicyAssertionHandler
      {
      /// <summary>
      /// Non-generic base so that handlers for different policy types can share one dictionary.
      /// </summary>
      protected ECPolicyAssertionHandler()
        {
        }
      }

    /// <summary>
    /// Typed ECPolicyAssertionHandler class.
    /// </summary>
    /// <typeparam name="TPolicy"></typeparam>
    private sealed class ECPolicyAssertionHandler<TPolicy> : ECPolicyAssertionHandler where TPolicy : ECPolicy
      {
      /// <summary>
      /// Strongly typed delegate; the handler's type must match the TPolicy used at lookup, or the
      /// lookup filters it out.
      /// </summary>
      private readonly PolicyAssertionHandler<TPolicy> m_handlerAction;

      /// <summary>
      /// ECPolicyAssertionHandler constructor.
      /// </summary>
      /// <param name="handlerAction">PolicyAssertionHandler to invoke during process policy assertion.</param>
      internal ECPolicyAssertionHandler (PolicyAssertionHandler<TPolicy> handlerAction)
        {
        ArgumentChecker.ThrowIfNull (handlerAction, "handlerAction");
        m_handlerAction = handlerAction;
        }

      /// <summary>
      /// Invokes a PolicyAssertionHandler within the specified DefaultPolicyModule.
      /// </summary>
      /// <param name="module">DefaultPolicyModule to use as this object for the PolicyAssertionHandler.</param>
      /// <param name="policy">ECPolicy to process.</param>
      /// <param name="context">ECPolicyContext to process.</param>
      internal void ApplyPolicyAssertion (DefaultPolicyModule module, TPolicy policy, ECPolicyContext context)
        {
        m_handlerAction (module, policy, context);
        }
      }

    /// <summary>
    /// Keyed by the policy type's full name plus the assertion name, so the same assertion name can
    /// have separate handlers per policy type.
    /// </summary>
    private readonly IDictionary<string, ECPolicyAssertionHandler> m_handlers = new Dictionary<string, ECPolicyAssertionHandler>();

    private IDictionary<string, ECPolicyAssertionHandler> Handlers { get { return m_handlers; } }

    /// <summary>
    /// Overridden to construct a policy object for the provider using the specified <paramref name="policyAssertions" />.
    /// </summary>
    /// <typeparam name="TPolicy">ECPolicy derived type expected by <paramref name="policy" />.</typeparam>
    /// <param name="policy">[out] Constructed ECPolicy object. This will never return <c>null</c>.</param>
    /// <param name="policyAssertions">Collection of policy assertion names.</param>
    /// <param name="extendedParameters">Collection of optional IExtendedParameters.</param>
    protected internal override void GetProviderPolicy<TPolicy> (TPolicy policy, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
      {
      var context = new ECPolicyContext
        {
        ExtendedParameters = extendedParameters
        };

      ApplyPolicyAssertions (policy, policyAssertions, context);
      }

    /// <summary>
    /// Overridden to construct a repository policy object from the specified <paramref name="policyAssertions" /> .
    /// 
    /// If the specified <paramref name="repositoryIdentifier" /> is null the GetRepositoryPolicy method will return with no effect.
    /// </summary>
    /// <param name="policy">[out]The provider policy</param>
    /// <param name="repositoryIdentifier">The repository unique ID and location</param>
    /// <param name="policyAssertions">The policies to apply to the repository</param>
    /// <param name="extendedParameters">Additional parameters</param>
    protected internal override void GetRepositoryPolicy<TPolicy> (TPolicy policy, RepositoryIdentifier repositoryIdentifier, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
      {
      // A null identifier, or one that belongs to another plugin, leaves the policy untouched.
      if (repositoryIdentifier == null || !ParentECPlugin.IsMatchingPluginId (repositoryIdentifier.ECPluginID))
        {
        return;
        }

      var context = new ECPolicyContext
        {
        RepositoryIdentifier = repositoryIdentifier,
        ExtendedParameters = extendedParameters
        };

      ApplyPolicyAssertions (policy, policyAssertions, context);
      }

    /// <summary>
    /// Overridden to construct a policy object based on the open <see cref="repositoryConnection" /> and the specified
    /// <paramref
    ///   name="policyAssertions" />
    /// .
    /// </summary>
    /// <typeparam name="TPolicy">ECPolicy derived type expected by <paramref name="policy" />.</typeparam>
    /// <param name="policy">[out] Constructed ECPolicy object. This will never return <c>null</c>.</param>
    /// <param name="repositoryConnection">Open RepositoryConnection.</param>
    /// <param name="policyAssertions">Collection of policy assertion names.</param>
    /// <param name="extendedParameters">Collection of optional IExtendedParameters.</param>
    protected internal override void GetRepositoryConnectionPolicy<TPolicy> (TPolicy policy, RepositoryConnection repositoryConnection, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
      {
      // Connections owned by another plugin are ignored silently rather than rejected.
      if (!ParentECPlugin.IsMatchingPluginId (repositoryConnection))
        {
        return;
        }
      // This throws when the connection is not open; it runs only after the plugin-ownership
      // check, so foreign connections never throw.
      ParentECPlugin.GetModule<ConnectionModule>(true).VerifyConnectionIsOpen (repositoryConnection);

      var context = new ECPolicyContext
        {
        RepositoryIdentifier = repositoryConnection.RepositoryIdentifier,
        RepositoryConnection = repositoryConnection,
        ExtendedParameters = extendedParameters
        };

      ApplyPolicyAssertions (policy, policyAssertions, context);
      }

    /// <summary>
    /// Overridden to construct a policy object based on the open <see cref="repositoryConnection" /> and the specified
    /// <see
    ///   cref="ecClass" />
    /// and <paramref name="policyAssertions" />.
    /// </summary>
    /// <typeparam name="TPolicy">ECPolicy derived type expected by <paramref name="policy" />.</typeparam>
    /// <param name="policy">[out] Constructed ECPolicy object. This will never return <c>null</c>.</param>
    /// <param name="repositoryConnection">Open RepositoryConnection.</param>
    /// <param name="ecClass">The class to get a policy for.</param>
    /// <param name="policyAssertions">Collection of policy assertion names.</param>
    /// <param name="extendedParameters">Collection of optional IExtendedParameters.</param>
    protected internal override void GetClassPolicy<TPolicy> (TPolicy policy, RepositoryConnection repositoryConnection, IECClass ecClass, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
      {
      if (!ParentECPlugin.IsMatchingPluginId (repositoryConnection))
        {
        return;
        }
      // A null class is a no-op, and it is checked before the open-connection check.
      if (ecClass == null)
        {
        return;
        }
      ParentECPlugin.GetModule<ConnectionModule>(true).VerifyConnectionIsOpen (repositoryConnection);

      var context = new ECPolicyContext
        {
        RepositoryIdentifier = repositoryConnection.RepositoryIdentifier,
        RepositoryConnection = repositoryConnection,
        ECClass = ecClass,
        ExtendedParameters = extendedParameters
        };

      ApplyPolicyAssertions (policy, policyAssertions, context);
      }

    /// <summary>
    /// Overridden to construct a policy object based on the open <see cref="repositoryConnection" />, the
    /// specified <paramref name="instance" /> and <paramref name="policyAssertions" />.
    /// </summary>
    /// <typeparam name="TPolicy">ECPolicy derived type expected by <paramref name="policy" />.</typeparam>
    /// <param name="policy">[out] Constructed ECPolicy object. This will never return <c>null</c>.</param>
    /// <param name="repositoryConnection">Open RepositoryConnection.</param>
    /// <param name="instance">The instance to get a policy for.</param>
    /// <param name="policyAssertions">Collection of policy assertion names.</param>
    /// <param name="extendedParameters">Collection of optional IExtendedParameters.</param>
    protected internal override void GetInstancePolicy<TPolicy> (TPolicy policy, RepositoryConnection repositoryConnection, IECInstance instance, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
      {
      if (!ParentECPlugin.IsMatchingPluginId (repositoryConnection))
        {
        return;
        }
      if (instance == null)
        {
        return;
        }
      ParentECPlugin.GetModule<ConnectionModule>(true).VerifyConnectionIsOpen (repositoryConnection);

      // The instance's class definition fills ECClass, so class-level handlers also see instance
      // requests.
      var context = new ECPolicyContext
        {
        RepositoryIdentifier = repositoryConnection.RepositoryIdentifier,
        RepositoryConnection = repositoryConnection,
        ECClass = instance.ClassDefinition,
        ECInstance = instance,
        ExtendedParameters = extendedParameters
        };

      ApplyPolicyAssertions (policy, policyAssertions, context);
      }

    /// <summary>
    /// Overridden to construct a policy object based on the open <see cref="repositoryConnection" /> and the specified <see
    ///   cref="typedKey" /> and <paramref name="policyAssertions" />.
    /// </summary>
    /// <typeparam name="TPolicy">ECPolicy derived type expected by <paramref name="policy" />.</typeparam>
    /// <param name="policy">[out] Constructed ECPolicy object. This will never return <c>null</c>.</param>
    /// <param name="repositoryConnection">Open RepositoryConnection.</param>
    /// <param name="typedKey">The typedKey to get a policy for.</param>
    /// <param name="policyAssertions">Collection of policy assertion names.</param>
    /// <param name="extendedParameters">Collection of optional IExtendedParameters.</param>
    protected internal override void GetInstancePolicy<TPolicy> (TPolicy policy, RepositoryConnection repositoryConnection, ECTypedKey typedKey, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
      {
      if (!ParentECPlugin.IsMatchingPluginId (repositoryConnection))
        {
        return;
        }
      if (typedKey == null)
        {
        return;
        }
      ParentECPlugin.GetModule<ConnectionModule>(true).VerifyConnectionIsOpen (repositoryConnection);

      // ECClass is left unset here; handlers must resolve the class from the key, as
      // PerformECTypedKeyChecks does.
      var context = new ECPolicyContext
        {
        RepositoryIdentifier = repositoryConnection.RepositoryIdentifier,
        RepositoryConnection = repositoryConnection,
        ECTypedKey = typedKey,
        ExtendedParameters = extendedParameters
        };

      ApplyPolicyAssertions (policy, policyAssertions, context);
      }

    /// <summary>
    /// Adds a handler to process a specific policy assertion.
    /// </summary>
    /// <typeparam name="TPolicy">The type of the policy.</typeparam>
    /// <param name="policyAssertionName">The name of the policy assertion.</param>
    /// <param name="handlerHandler">The handler method to add.</param>
    public void SetPolicyAssertionHandler<TPolicy> (string policyAssertionName, PolicyAssertionHandler<TPolicy> handlerHandler) where TPolicy: ECPolicy
      {
      ArgumentChecker.ThrowIfNullOrWhiteSpace (policyAssertionName, "policyAssertionName");
      ArgumentChecker.ThrowIfNull (handlerHandler, "handlerHandler");

      string key = GetPolicyAssertionHandlerKey<TPolicy> (policyAssertionName);

      var handler = new ECPolicyAssertionHandler<TPolicy> (handlerHandler);
      // Indexer assignment replaces any existing handler for the same type and name, so the last
      // registration wins.
      Handlers[key] = handler;
      }

    /// <summary>
    /// Checks if a Policy Assertion Handler is defined.
    /// </summary>
    /// <typeparam name="TPolicy">The type of the policy.</typeparam>
    /// <param name="policyAssertionName">The name of the policy assertion.</param>
    /// <returns>True if the handler exists, false otherwise.</returns>
    public bool PolicyAssertionHandlerExists<TPolicy> (string policyAssertionName) where TPolicy: ECPolicy
      {
      ArgumentChecker.ThrowIfNullOrWhiteSpace (policyAssertionName, "policyAssertionName");

      string key = GetPolicyAssertionHandlerKey<TPolicy> (policyAssertionName);
      return (Handlers.ContainsKey (key));
      }

    /// <summary>
    /// Adds a handler to process a specific policy assertion.
    /// </summary>
    /// <typeparam name="TPolicy">The type of the policy.</typeparam>
    /// <param name="policyAssertionName">The name of the policy assertion.</param>
    /// <param name="handlerHandler">The handler method to add.</param>
    public void SetPolicyAssertionHandlerIfNotExists<TPolicy> (string policyAssertionName, PolicyAssertionHandler<TPolicy> handlerHandler) where TPolicy: ECPolicy
      {
      ArgumentChecker.ThrowIfNullOrWhiteSpace (policyAssertionName, "policyAssertionName");
      ArgumentChecker.ThrowIfNull (handlerHandler, "handlerHandler");

      string key = GetPolicyAssertionHandlerKey<TPolicy> (policyAssertionName);

      // An existing registration is kept, which lets module defaults yield to handlers a plugin
      // set earlier.
      if (Handlers.ContainsKey (key))
        {
        return;
        }
      var handler = new ECPolicyAssertionHandler<TPolicy> (handlerHandler);
      Handlers[key] = handler;
      }

    private static string GetPolicyAssertionHandlerKey<TPolicy> (string policyAssertionName) where TPolicy: ECPolicy
      {
      string policyType = typeof (TPolicy).FullName;
      // The invariant culture keeps keys stable whatever the thread culture; for example, type
      // "A.B" with assertion "X" gives "A.B_X".
      return string.Format (CultureInfo.InvariantCulture, "{0}_{1}", policyType, policyAssertionName);
      }

    /// <summary>
    /// Applies a collection of policy assertions within the specified context.
    /// </summary>
    /// <typeparam name="TPolicy">The type of the ECPolicy.</typeparam>
    /// <param name="policy">The ECPolicy to apply assertions to.</param>
    /// <param name="policyAssertions">The collection of policy assertions.</param>
    /// <param name="context">The ECPolicyContext in which to apply the policy assertions.</param>
    private void ApplyPolicyAssertions<TPolicy> (TPolicy policy, ICollection<string> policyAssertions, ECPolicyContext context) where TPolicy: ECPolicy
      {
      IEnumerable<ECPolicyAssertionHandler<TPolicy>> handlers = GetAssertionHandlers<TPolicy> (policyAssertions);
      if (handlers == null)
        {
        return;
        }
      foreach (ECPolicyAssertionHandler<TPolicy> handler in handlers)
        {
        // Handlers run in the order of policyAssertions, and each one can see the changes made by
        // earlier handlers to the same policy.
        handler.ApplyPolicyAssertion (this, policy, context);
        }
      }

    private IEnumerable<ECPolicyAssertionHandler<TPolicy>> GetAssertionHandlers<TPolicy> (ICollection<string> policyAssertions) where TPolicy : ECPolicy
      {
      // A null or empty assertion list means no handlers run.
      if (policyAssertions == null || policyAssertions.Count == 0)
        {
        return null;
        }

      // The query is lazy; the dictionary is read during the foreach, so handlers registered
      // before enumeration are found.
      IEnumerable<ECPolicyAssertionHandler<TPolicy>> handlers = policyAssertions.
        Select (assertionName => GetPolicyAssertionHandlerKey<TPolicy>(assertionName))
        .Select (handlerKey =>
          {
          ECPolicyAssertionHandler handler;
          // Names without a registered handler are skipped silently.
          if (!Handlers.TryGetValue (handlerKey, out handler))
            {
            return null;
            }
          // A handler registered under a matching key but for another generic type becomes null
          // and is filtered out.
          return handler as ECPolicyAssertionHandler<TPolicy>;
          }).Where (handler => null != handler);
      return handlers;
      }

    protected override void OnInitialized()
      {
      // Every module in the plugin gets to register its automatic policy handlers once this module
      // has been initialized.
      base.OnInitialized();
      foreach (ECModule module in ParentECPlugin.Modules)
        {
          IAutomaticPolicySupportingModule policyModule = module as IAutomaticPolicySupportingModule;
          if (policyModule != null)
            {
            policyModule.ApplyPolicyHandlers(this);
            }
        }
      }

    /// <summary>
    /// Returns true when there is no connection or no class to check; a typed key takes precedence
    /// over ECClass.
    /// </summary>
    public bool PerformECPolicyContextChecks(ECPolicyContext context, bool checkIsDomainClass = true, bool checkNonStruct = true, bool checkNonCustomAttribute = true)
      {
        ArgumentChecker.ThrowIfNull(context, "context"); // Sanity Check
        var connection = context.RepositoryConnection;
        if (connection == null)
          {
          // No ECSchemas, always support.
          return true;
          }

        var key = context.ECTypedKey;
        if(key != null)
          {
          return PerformECTypedKeyChecks(connection, key, checkIsDomainClass, checkNonStruct, checkNonCustomAttribute);
          }

        var ecClass = context.ECClass;
        if(ecClass == null)
          {
          return true;
          }
        // Classes taken from the context also require that the schema module supports the class's
        // schema.
        return PerformECClassChecks(connection, ecClass, true, checkIsDomainClass, checkNonStruct, checkNonCustomAttribute);
      } 

      /// <summary>
      /// Each flag rejects one kind of class; checkSchemaIsManaged additionally requires a schema
      /// module, and without one the check fails.
      /// </summary>
      public bool PerformECClassChecks(RepositoryConnection connection, IECClass ecClass, bool checkSchemaIsManaged, bool checkIsDomainClass = true, bool checkNonStruct = true, bool checkNonCustomAttribute = true)
      {
        ArgumentChecker.ThrowIfNull(connection, "connection");
        ArgumentChecker.ThrowIfNull(ecClass, "ecClass");
        if(checkIsDomainClass && !ecClass.IsDomainClass)
          {
          return false;
          }
        if(checkNonStruct && ecClass.IsStruct)
          {
          return false;
          }
        if(checkNonCustomAttribute && ecClass.IsCustomAttribute)
          {
          return false;
          }
        if(checkSchemaIsManaged)
          {
          var schemaModule = ParentECPlugin.GetModule<SchemaModule>(false);
          if(schemaModule == null)
            {
            return false;
            }
          return schemaModule.SupportsSchema(connection, ecClass.Schema);  
          }
        return true;
      }

    public bool PerformECTypedKeyChecks(RepositoryConnection connection, ECKey key, bool checkIsDomainClass = true, bool checkNonStruct = true, bool checkNonCustomAttribute = true)
      {
      ArgumentChecker.ThrowIfNull(connection, "connection");
      ArgumentChecker.ThrowIfNull(key, "typedKey");
      // The schema module is required here; a class that cannot be resolved fails the check.
      var ecClass = ParentECPlugin.GetModule<SchemaModule>(true).FindECClass(connection, key.SchemaName, key.ClassName);
      if(ecClass == null)
        {
        return false;
        }
      // The schema check is skipped because the class was just found through the schema module for
      // this connection.
      return PerformECClassChecks(connection, ecClass, false, checkIsDomainClass, checkNonStruct, checkNonCustomAttribute);
      }
    }
  }

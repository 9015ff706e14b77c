using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bentley.EC.PluginBuilder.ECProviders;
using Bentley.EC.PluginBuilder.Modules;
using Bentley.EC.PluginBuilder.SchemaManagement;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.Exceptions;
using Bentley.ECSystem;

namespace Bentley.EC.PluginBuilder
{
	/// <summary>
	/// Each Set call records one module, keeping one module for each kind of ability, and returns
	/// this builder so calls can be chained. A later call for the same ability replaces the earlier
	/// module. Build fills in the required defaults and creates the plugin.
	/// </summary>
	public sealed class ECPluginBuilder
	{
		// Field structure
		private ModuleSet m_modules;
		private ICollection<IModuleBasedECProvider> m_customECProviders;

		// Initialization
		internal ECPluginBuilder ()
		{
			m_modules = new ModuleSet ();
		}

		internal ModuleSet Modules
		{
			get { return m_modules; }
		}

		private ICollection<IModuleBasedECProvider> CustomECProviders
		{
			get { return m_customECProviders; }
			set { m_customECProviders = value; }
		}


		// Public behavior - policy
		/// <summary>
		/// Indicates that the plugin supports policy.
		/// </summary>
		public ECPluginBuilder SetPolicySupport (PolicyModule module)
		{
			SetModule (module);
			return this;
		}

		/// <summary>
		/// Attempts to add a custom policy assertion to the plugin.
		/// If the plugin's policy module is not a DefaultPolicyModule, adds a DefaultPolicyModule to the plugin.
		/// </summary>
		public ECPluginBuilder SetPolicyAssertionSupport<TPolicy> (string policyAssertionName, PolicyAssertionHandler<TPolicy> policyAssertionHandler) where TPolicy : ECPolicy
		{
			ArgumentChecker.ThrowIfNullOrWhiteSpace (policyAssertionName, "policyAssertionName");
			ArgumentChecker.ThrowIfNull (policyAssertionHandler, "getPolicyAssertionHandler");

			// Reuses the current policy module only when it is a DefaultPolicyModule, so handlers
			// for several assertions add up on one module. Any other policy module set earlier is
			// replaced here, and its settings are dropped.
			DefaultPolicyModule policyModule = Modules.GetModule<PolicyModule> (false) as DefaultPolicyModule;
			if (policyModule == null)
			{
				policyModule = new DefaultPolicyModule ();
				SetModule (policyModule);
			}
			// Assertions are keyed by name. Registering the same name again goes to the same
			// module, so what happens on a duplicate depends on SetPolicyAssertionHandler.
			policyModule.SetPolicyAssertionHandler (policyAssertionName, policyAssertionHandler);
			return this;
		}

		/// <summary>
		/// Adds support for a common policy assertion type. See <see cref="CommonPolicyAssertion"/> for a complete list.
		/// </summary>
		public ECPluginBuilder SetPolicyAssertionSupport (CommonPolicyAssertion assertionToSupport)
		{
			// Each common assertion maps to a named policy assertion and a handler that sets the
			// matching value to true. Both go through the generic overload, so the
			// DefaultPolicyModule rule applies here as well.
			switch (assertionToSupport)
			{
				case CommonPolicyAssertion.Hidden:
					return SetPolicyAssertionSupport<RepositoryConnectionServicePolicy> (RepositoryConnectionServicePolicy.PolicyAssertionNames.Hidden,
						(sender, policy, context) => policy.Hidden = new HiddenPolicyAssertion (true));
				case CommonPolicyAssertion.SupportsWindowsIntegratedAuthentication:
					return SetPolicyAssertionSupport<RepositoryConnectionServicePolicy> (RepositoryConnectionServicePolicy.PolicyAssertionNames.SupportsWindowsIntegratedAuthentication,
						(sender, policy, context) => policy.SupportsWindowsIntegratedAuthentication = new SupportsWindowsIntegratedAuthenticationPolicyAssertion (true));
				case CommonPolicyAssertion.SortableQueries:
					return SetPolicyAssertionSupport<PersistenceServicePolicy> (PersistenceServicePolicy.PolicyAssertionNames.SortableQueries,
						(sender, policy, context) => policy.SortableQueries = new SortableQueriesPolicyAssertion (true));
				case CommonPolicyAssertion.AssignsIdsOnInsert:
					return SetPolicyAssertionSupport<PersistenceServicePolicy> (PersistenceServicePolicy.PolicyAssertionNames.AssignsIDsOnInsert,
						(sender, policy, context) => policy.AssignsIDsOnInsert = new AssignsIdOnInsertPolicyAssertion (true));
				case CommonPolicyAssertion.SupportsFilterQueries:
					return SetPolicyAssertionSupport<PersistenceServicePolicy> (PersistenceServicePolicy.PolicyAssertionNames.SupportsFilterQueries,
						(sender, policy, context) => policy.SupportsFilterQueries = new SupportsFilterQueriesPolicyAssertion (true));
				case CommonPolicyAssertion.SupportsFilterExpressions:
					return SetPolicyAssertionSupport<PersistenceServicePolicy> (PersistenceServicePolicy.PolicyAssertionNames.SupportsFilterExpressions,
						(sender, policy, context) => policy.SupportsFilterExpressions = new SupportsFilterExpressionsPolicyAssertion (true));
				case CommonPolicyAssertion.SupportsMaxResults:
					return SetPolicyAssertionSupport<PersistenceServicePolicy> (PersistenceServicePolicy.PolicyAssertionNames.SupportsMaxResults,
						(sender, policy, context) => policy.SupportsMaxResults = new SupportsMaxResultsPolicyAssertion (true));
				case CommonPolicyAssertion.SupportsResultRangeOffset:
					return SetPolicyAssertionSupport<PersistenceServicePolicy> (PersistenceServicePolicy.PolicyAssertionNames.SupportsResultRangeOffset,
						(sender, policy, context) => policy.SupportsResultRangeOffset = new SupportsResultRangeOffsetPolicyAssertion (true));
				case CommonPolicyAssertion.DistinctValueQueries:
					return SetPolicyAssertionSupport<PersistenceServicePolicy> (PersistenceServicePolicy.PolicyAssertionNames.DistinctValueQueries,
						(sender, policy, context) => policy.DistinctValueQueries = new DistinctValueQueriesPolicyAssertion (true));
				default:
					// Reached for a value cast from an integer that is not a member of
					// CommonPolicyAssertion. The message uses the invariant culture so it reads
					// the same on every machine.
					throw ThrowingPolicy.Apply (new ArgumentException (string.Format (CultureInfo.InvariantCulture, "The provided common policy support value is not known by this method: {0}", assertionToSupport)));
			}
		}

		public enum CommonPolicyAssertion
		{
			Hidden,
			SupportsWindowsIntegratedAuthentication,
			SortableQueries,
			AssignsIdsOnInsert,
			SupportsFilterQueries,
			SupportsFilterExpressions,
			SupportsMaxResults,
			SupportsResultRangeOffset,
			DistinctValueQueries,
		}


		// Public behavior - identifier
		/// <summary>
		/// Indicates the plugin's display name, which is used by the client.
		/// </summary>
		public ECPluginBuilder SetDisplayLabel (Func<ECSession, string> pluginDisplayLabelFactory)
		{
			SetModule (new ECPluginIdentifierModule (pluginDisplayLabelFactory));
			return this;
		}

		/// <summary>
		/// Convenience method for SetDisplayLabel.
		/// </summary>
		public ECPluginBuilder SetDisplayLabel (string pluginDisplayLabel)
		{
			// The closure captures the label, so every session gets the same string whatever the
			// session is.
			SetDisplayLabel (session => pluginDisplayLabel);
			return this;
		}


		// Public behavior - repository
		/// <summary>
		/// Indicates that the plugin supports repository functionality.
		/// </summary>
		public ECPluginBuilder SetRepositorySupport (RepositoryModule module)
		{
			SetModule (module);
			return this;
		}

		/// <summary>
		/// Attempts to add RepositoryModule support.
		/// </summary>
		public ECPluginBuilder SetRepositorySupport (GetLocationFormatHandler locationFormatFactory, KnownRepositoryCaching repositoryCachingMode = KnownRepositoryCaching.Global, GetRepositoryIdentifierHandler getRepositoryIdentifierHandler = null,
			DiscoverRepositoriesHandler repositoryDiscoveryHandler = null, GetCreationPropertiesHandler creationPropertiesHandler = null, CreateRepositoryHandler createHandler = null)
		{
			SetModule (new HandlerBasedRepositoryModule (locationFormatFactory, repositoryCachingMode, getRepositoryIdentifierHandler, repositoryDiscoveryHandler, creationPropertiesHandler, createHandler));
			return this;
		}

		public ECPluginBuilder SetRepositorySupport (LocationFormatInfo locationFormatInfo, GetRepositoryIdentifierHandler getRepositoryIdentifierHandler = null, DiscoverRepositoriesHandler repositoryDiscoveryHandler = null,
			KnownRepositoryCaching repositoryCachingMode = KnownRepositoryCaching.Global, ICollection<IECClass> creationProperties = null, CreateRepositoryHandler createHandler = null)
		{
			SetModule (new HandlerBasedRepositoryModule (locationFormatInfo, repositoryCachingMode, getRepositoryIdentifierHandler, repositoryDiscoveryHandler, creationProperties, createHandler));
			return this;
		}

		// Public behavior - connection
		public ECPluginBuilder SetConnectionSupport (ConnectionModule connectionModule)
		{
			SetModule (connectionModule);
			return this;
		}

		/// <summary>
		/// Only the format handler is required. The opening and closed handlers are optional.
		/// </summary>
		public ECPluginBuilder SetConnectionSupport (GetConnectionFormatHandler getConnectionFormatHandler, ConnectionHandler openingConnectionHandler = null, ConnectionHandler closedConnectionHandler = null)
		{
			SetModule (new HandlerBasedConnectionModule (getConnectionFormatHandler, openingConnectionHandler, closedConnectionHandler));
			return this;
		}

		// Public behavior - schema
		/// <summary>
		/// Attempts to add a specific schema module to the plugin.
		/// </summary>
		public ECPluginBuilder SetSchemaSupport (SchemaModule module)
		{
			SetModule (module);
			return this;
		}

		/// <summary>
		/// Attempts to add schema module support with only a populate schema action.
		/// </summary>
		public ECPluginBuilder SetSchemaSupport (Action<SchemaModule, ECPluginSchemaManager> populateSchemasAction)
		{
			SetModule (new HandlerBasedSchemaModule (populateSchemasAction, null, null));
			return this;
		}

		/// <summary>
		/// Import and update handlers are optional. Passing null for both gives the same module as
		/// the populate-only overload.
		/// </summary>
		public ECPluginBuilder SetSchemaSupport (Action<SchemaModule, ECPluginSchemaManager> populateSchemasAction, ImportSchemaHandler importSchemaHandler = null, UpdateSchemaHandler updateSchemaHandler = null)
		{
			SetModule (new HandlerBasedSchemaModule (populateSchemasAction, importSchemaHandler, updateSchemaHandler));
			return this;
		}

		/// <summary>
		/// Wraps one fixed schema. Use the handler-based overloads when schemas are produced or
		/// changed at run time.
		/// </summary>
		public ECPluginBuilder SetSchemaSupport (IECSchema singleSchema)
		{
			SetModule (new SimpleSchemaModule (singleSchema));
			return this;
		}


		// Public behavior - query and operation
		/// <summary>
		/// Attempts to add query support given an existing <see cref="QueryModule"/>.
		/// </summary>
		public ECPluginBuilder SetQuerySupport (QueryModule queryModule)
		{
			SetModule (queryModule);
			return this;
		}

		/// <summary>
		/// Attempts to add query support to the plugin by using an <see cref="EnumerableBasedQueryHandler"/>.
		/// </summary>
		public ECPluginBuilder SetQuerySupport (EnumerableBasedQueryHandler executeQueryHandler, bool supportsSorting = false)
		{
			SetModule (new EnumerableHandlerBasedQueryModule (executeQueryHandler, supportsSorting));
			return this;
		}

		/// <summary>
		/// Attempts to add query support to the plugin by using an <see cref="EnumerableCountBasedQueryHandler"/>.
		/// </summary>
		public ECPluginBuilder SetQuerySupport (EnumerableCountBasedQueryHandler executeQueryHandler, bool supportsSorting = false)
		{
			SetModule (new EnumerableWithCountHandlerBasedQueryModule (executeQueryHandler, supportsSorting));
			return this;
		}

		/// <summary>
		/// Attempts to add query support to the plugin by using an <see cref="ListBasedQueryHandler"/>.
		/// </summary>
		public ECPluginBuilder SetQuerySupport (ListBasedQueryHandler executeQueryHandler, bool supportsSorting = false)
		{
			SetModule (new ListHandlerBasedQueryModule (executeQueryHandler, supportsSorting));
			return this;
		}

		/// <summary>
		/// Attempts to add query support to the plugin by using an <see cref="QueryHandler"/>.
		/// </summary>
		public ECPluginBuilder SetQuerySupport (QueryHandler executeQueryHandler, bool supportsSorting = false)
		{
			SetModule (new HandlerBasedQueryModule (executeQueryHandler, supportsSorting));
			return this;
		}

		/// <summary>
		/// Attempts to add query support to the plugin by using 'random access' handlers.
		/// </summary>
		public ECPluginBuilder SetQuerySupport (
			PrepareQueryForExecutionHandler prepareQueryForExecutionHandler, GetItemsInRangeHandler getItemsInRangeHandler, QueryContextHandler queryDisposingHandler = null)
		{
			SetModule (new RandomAccessHandlerBasedQueryModule (prepareQueryForExecutionHandler, getItemsInRangeHandler, queryDisposingHandler));
			return this;
		}

		// Public behavior - operations
		/// <summary>
		/// Attempts to add operation support to the plugin with a given <see cref="OperationModule"/>.
		/// </summary>
		public ECPluginBuilder SetOperationSupport (OperationModule module)
		{
			SetModule (module);
			return this;
		}

		/// <summary>
		/// Adds support for an operation type to the plugin's operation module.
		/// If the current operation module is not a DefaultOperationModule, it is
		/// replaced by a new DefaultOperationModule.
		/// </summary>
		public ECPluginBuilder SetOperationSupport<TOperation> (ExecuteOperationHandler<TOperation> executeOperationHandler) where TOperation : ECOperation
		{
			ArgumentChecker.ThrowIfNull (executeOperationHandler, "executeOperationHandler");

			// Same rule as for policy: handlers for several operation types gather on one
			// DefaultOperationModule. A custom OperationModule set earlier is replaced by the
			// first generic call.
			DefaultOperationModule operationModule = Modules.GetModule<OperationModule> (false) as DefaultOperationModule;
			if (operationModule == null)
			{
				operationModule = new DefaultOperationModule ();
				SetModule (operationModule);
			}
			// Handlers are told apart by their operation type. A second handler for the same type
			// goes to the same module, so the outcome depends on SetOperationHandler.
			operationModule.SetOperationHandler (executeOperationHandler);
			return this;
		}

		public ECPluginBuilder SetOperationSupport (ExecuteOperationHandler<InsertOperation> executeInsertOperationHandler)
		{
			return SetOperationSupport<InsertOperation> (executeInsertOperationHandler);
		}

		public ECPluginBuilder SetOperationSupport (ExecuteOperationHandler<UpdateOperation> executeUpdateOperationHandler)
		{
			return SetOperationSupport<UpdateOperation> (executeUpdateOperationHandler);
		}

		public ECPluginBuilder SetOperationSupport (ExecuteOperationHandler<DeleteOperation> executeOperationHandler)
		{
			return SetOperationSupport<DeleteOperation> (executeOperationHandler);
		}

		public ECPluginBuilder SetOperationSupport (ExecuteOperationHandler<InsertOrUpdateOperation> executeOperationHandler)
		{
			return SetOperationSupport<InsertOrUpdateOperation> (executeOperationHandler);
		}

		// Public behavior - content, image, navigation
		/// <summary>
		/// Attempts to add content support.
		/// </summary>
		public ECPluginBuilder SetContentSupport (ContentModule module)
		{
			SetModule (module);
			return this;
		}

		/// <summary>
		/// Attempts to add image support.
		/// </summary>
		public ECPluginBuilder SetImageSupport (ImageModule module)
		{
			SetModule (module);
			return this;
		}

		/// <summary>
		/// Indicates that the plugin supports navigation functionality.
		/// </summary>
		public ECPluginBuilder SetNavigationSupport (NavigationModule module)
		{
			SetModule (module);
			return this;
		}

		// Public behavior - miscellaneous
		public ECPluginBuilder SetCustomModule (ECModule module)
		{
			SetModule (module);
			return this;
		}

		/// <summary>
		/// Providers gather rather than replace one another. Passing the same provider twice adds
		/// it twice.
		/// </summary>
		public ECPluginBuilder SetCustomECProvider (IModuleBasedECProvider ecProvider)
		{
			ArgumentChecker.ThrowIfNull (ecProvider, "ecProvider");

			// The list is created only when the first provider is added. Build treats a null list
			// as having no custom providers.
			if (CustomECProviders == null)
			{
				CustomECProviders = new List<IModuleBasedECProvider> ();
			}

			CustomECProviders.Add (ecProvider);
			return this;
		}


		// Internal behavior
		internal void SetModule (ECModule module)
		{
			ArgumentChecker.ThrowIfNull (module, "module");
			Modules.SetModule (module);
		}

		/// <summary>
		/// Modules are completed before any provider is chosen, so provider selection sees the
		/// defaults too. Custom providers go into the list before the built-in ones, keeping their
		/// order of registration. The module set is passed on as is, not copied, so calls on this
		/// builder after Build still reach the plugin's modules.
		/// </summary>
		internal ECPlugin Build (string ecPluginId)
		{
			AddMandatoryModules ();

			// Create the E-C provider set to use for the plugin
			List<IModuleBasedECProvider> ecProviders = new List<IModuleBasedECProvider> ();

			// Add the custom providers, if any, directly
			if (CustomECProviders != null)
			{
				ecProviders.AddRange (CustomECProviders);
			}

			// Add the mandatory providers
			AddNecessaryECProviders (ecProviders);

			// Return the plugin object
			return new ECPlugin (ecPluginId, Modules, ecProviders);
		}

		/// <summary>
		/// Every plugin ends up with an identifier, policy, repository and connection module. A
		/// module the caller has already set is kept. Only an absent kind gets its default.
		/// </summary>
		private void AddMandatoryModules ()
		{
			AddModuleIfNecessary<ECPluginIdentifierModule, ECPluginIdentifierModule> ();
			AddModuleIfNecessary<PolicyModule, DefaultPolicyModule> ();
			AddModuleIfNecessary<RepositoryModule, DefaultRepositoryModule> ();
			AddModuleIfNecessary<ConnectionModule, DefaultConnectionModule> ();
		}

		/// <summary>
		/// TModule is the kind looked up and TModuleToAdd is the default created when that kind is
		/// absent. A caller's own subclass of TModule therefore stops the default from being added.
		/// </summary>
		private void AddModuleIfNecessary<TModule, TModuleToAdd> ()
			where TModule : ECModule
			where TModuleToAdd : ECModule, new()
		{
			if (Modules.Contains<TModule> ())
			{
				return;
			}

			Modules.SetModule (new TModuleToAdd ());
		}

		/// <summary>
		/// The repository connection provider is added on every build. Each other provider is added
		/// only when a module it serves is present. One schema, query or operation module is enough
		/// to add the single persistence provider.
		/// </summary>
		private void AddNecessaryECProviders (List<IModuleBasedECProvider> ecProviders)
		{
			// Always add repository connection, too
			ecProviders.Add (new ModuleBasedRepositoryConnectionProvider ());

			// First, add a persistence provider if necessary
			if (Modules.Contains<SchemaModule> () || Modules.Contains<QueryModule> () || Modules.Contains<OperationModule> ())
			{
				ecProviders.Add (new ModuleBasedPersistenceProvider ());
			}

			// Then, add the rest
			if (Modules.Contains<ImageModule> ())
			{
				ecProviders.Add (new ModuleBasedImageProvider ());
			}

			if (Modules.Contains<NavigationModule> ())
			{
				ecProviders.Add (new ModuleBasedNavigationProvider ());
			}

			if (Modules.Contains<ContentModule> ())
			{
				ecProviders.Add (new ModuleBasedContentProvider ());
			}
		}
	}
}

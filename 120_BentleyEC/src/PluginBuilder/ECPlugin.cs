using System;
using System.Collections.Generic;

using Bentley.Exceptions;

using Bentley.EC.PluginBuilder.Modules;
using Bentley.EC.PluginBuilder.ECProviders;

using Bentley.EC.Plugin;
using Bentley.EC.Persistence;

using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.EC.Presentation;

namespace Bentley.EC.PluginBuilder
    {
    /// <summary>
    /// A complete ECPlugin instance, which encapsulates and coordinates learning modules, ECProviders, and the corresponding ECPluginId.
    /// </summary>
    public class ECPlugin
        {
        private readonly ModuleSet m_moduleSet;
        private readonly string m_ecPluginId;
        private readonly IEnumerable<IModuleBasedECProvider> m_ecProviders;

        /// <summary>
        /// The ECPluginId.
        /// </summary>
        public string ECPluginId
            {
            get { return m_ecPluginId; }
            }

        /// <summary>
        /// The ECProviders.
        /// </summary>
        public IEnumerable<IModuleBasedECProvider> ECProviders
            {
            get { return m_ecProviders; }
            }

        /// <summary>
        /// The collection of modules.
        /// </summary>
        public IEnumerable<ECModule> Modules
            {
            get { return m_moduleSet; }
            }

        /// <summary>
        /// Internal because instances come from ECPluginBuilder.Build via Register or CreateDummy.
        /// The id must be non-blank, and both collections non-null though they may be empty.
        /// </summary>
        internal ECPlugin(string ecPluginId, ModuleSet modules, IEnumerable<IModuleBasedECProvider> ecProviders)
            {
            ArgumentChecker.ThrowIfNullOrWhiteSpace(ecPluginId, "ecPluginId");
            ArgumentChecker.ThrowIfNull(modules, "modules");
            ArgumentChecker.ThrowIfNull(ecProviders, "ecProviders");

            m_ecPluginId = ecPluginId;
            m_moduleSet = modules;
            m_ecProviders = ecProviders;

            // Modules are initialized before providers, so a provider's Initialize can already
            // rely on every module having seen this plugin. Both loops run inside the constructor,
            // so Initialize receives an object whose fields are set but which is not yet returned
            // to the builder.
            foreach (ECModule ecModule in modules)
                ecModule.Initialize(this);
            foreach (IModuleBasedECProvider ecProvider in ecProviders)
                ecProvider.Initialize(this);
            }

        /// <summary>
        /// Gets a module of the specified type.
        /// </summary>
        /// <typeparam name="TModule">The type of module to get.</typeparam>
        /// <param name="throwExceptionIfNotFound">If <c>true</c> and <c>null</c> was specified, an <see cref="ProgrammerException"/> is thrown.</param>
        /// <returns>The module associated with the specified type or <c>null</c>.</returns>
        public TModule GetModule<TModule>(bool throwExceptionIfNotFound = false) where TModule : ECModule
            {
            return m_moduleSet.GetModule<TModule>(throwExceptionIfNotFound);
            }

        /// <summary>
        /// Checks whether a module of the specified type exists.
        /// </summary>
        /// <typeparam name="TModule">The type of the module to check.</typeparam>
        /// <returns><c>True</c> if the module exists, <c>false</c> otherwise.</returns>
        public bool Contains<TModule>() where TModule : ECModule
            {
            return m_moduleSet.Contains<TModule>();
            }

        /// <summary>
        /// Ensures the module of the specified type exists.
        /// </summary>
        /// <typeparam name="TModule">The type of the module to check.</typeparam>
        public void VerifyModuleExists<TModule>() where TModule : ECModule
            {
            m_moduleSet.VerifyModuleExists<TModule>();
            }

        /// <summary>
        /// Gets the ECPluginIdentifier module.
        /// </summary>
        public ECPluginIdentifierModule ECPluginIdentifierModule
            {
            // Passes false, so each of these module properties returns null when the plugin was
            // built without that module rather than throwing. Callers must check for null or use
            // VerifyModuleExists first.
            get { return GetModule<ECPluginIdentifierModule>(false); }
            }

        /// <summary>
        /// Gets the RepositoryModule.
        /// </summary>
        public RepositoryModule RepositoryModule
            {
            get { return GetModule<RepositoryModule>(false); }
            }

        /// <summary>
        /// Gets the ConnectionModule.
        /// </summary>
        public ConnectionModule ConnectionModule
            {
            get { return GetModule<ConnectionModule>(false); }
            }

        /// <summary>
        /// Gets the SchemaModule.
        /// </summary>
        public SchemaModule SchemaModule
            {
            get { return GetModule<SchemaModule>(false); }
            }

        /// <summary>
        /// Gets the QueryModule.
        /// </summary>
        public QueryModule QueryModule
            {
            get { return GetModule<QueryModule>(false); }
            }

        /// <summary>
        /// Gets the OperationModule.
        /// </summary>
        public OperationModule OperationModule
            {
            get { return GetModule<OperationModule>(false); }
            }

        /// <summary>
        /// Gets the ImageModule.
        /// </summary>
        public ImageModule ImageModule
            {
            get { return GetModule<ImageModule>(false); }
            }

        /// <summary>
        /// Gets the ContentModule.
        /// </summary>
        public ContentModule ContentModule
            {
            get { return GetModule<ContentModule>(false); }
            }

        /// <summary>
        /// Gets the NavigationModule.
        /// </summary>
        public NavigationModule NavigationModule
            {
            get { return GetModule<NavigationModule>(false); }
            }

        /// <summary>
        /// Gets the <see cref="PolicyModule"/>.
        /// </summary>
        public PolicyModule PolicyModule
            {
            get { return GetModule<PolicyModule>(false); }
            }

        /// <summary>
        /// Returns whether or not the <paramref name="pluginId"/> matches the one used by this <see cref="ECPlugin"/> instance.
        /// </summary>
        /// <param name="pluginId">The ECPluginId.</param>
        /// <returns>Whether or not the <paramref name="pluginId"/> matches the one used by this <see cref="ECPlugin"/> instance.</returns>
        public bool IsMatchingPluginId(string pluginId)
            {
            // Comparison is ordinal and case-sensitive, so "MyPlugin" and "myplugin" do not match.
            // A null argument yields false, because the id is never null after construction.
            return string.Equals(ECPluginId, pluginId, StringComparison.Ordinal);
            }

        /// <summary>
        /// Returns whether or not the <paramref name="pluginIdentifier"/> matches the one used by this <see cref="ECPlugin"/> instance.
        /// </summary>
        /// <param name="pluginIdentifier">The ECPluginIdentifier to match.</param>
        /// <returns>Whether or not the <paramref name="pluginIdentifier"/> matches the one used by this <see cref="ECPlugin"/> instance.</returns>
        public bool IsMatchingPluginId(ECPluginIdentifier pluginIdentifier)
            {
            // Unlike the RepositoryConnection overload, this one does not check its argument, so a
            // null pluginIdentifier throws NullReferenceException instead of returning false.
            return string.Equals(ECPluginId, pluginIdentifier.ECPluginID, StringComparison.Ordinal);
            }

        /// <summary>
        /// Returns whether or not the <paramref name="repositoryConnection"/> is handled by this <see cref="ECPlugin"/>.
        /// </summary>
        /// <param name="repositoryConnection">The <see cref="RepositoryConnection"/> to match.</param>
        /// <returns>Whether or not the <paramref name="repositoryConnection"/> matches the one used by this <see cref="ECPlugin"/> instance.</returns>
        public bool IsMatchingPluginId(RepositoryConnection repositoryConnection)
            {
            ArgumentChecker.ThrowIfNull(repositoryConnection, "repositoryConnection");

            // A connection without a RepositoryIdentifier is treated as not belonging to this
            // plugin instead of raising an error.
            return IsMatchingPluginId(repositoryConnection.RepositoryIdentifier);
            }

        /// <summary>
        /// Private so the public surface keeps only the string, identifier and connection
        /// overloads. A null identifier means no match.
        /// </summary>
        private bool IsMatchingPluginId(RepositoryIdentifier repositoryIdentifier)
            {
            if (null == repositoryIdentifier)
                return false;

            return IsMatchingPluginId(repositoryIdentifier.ECPluginID);
            }

        /// <summary>
        /// Registers an ECPlugin.  Should only be done once per ECPlugin.
        /// </summary>
        /// <param name="ecPluginId">String ECPluginId.</param>
        /// <param name="buildECPluginAction">Callback action which is given a <see cref="ECPluginBuilder"/> which can be used to register the required ECProviders.</param>
        /// <param name="registrationVisitor">Optional.  Defaults to using the public registry. Specifying another means for registering ECProviders
        /// can be indicated.</param>
        /// <returns>The <see cref="ECPlugin"/> instance.</returns>
        public static ECPlugin Register(string ecPluginId, Action<ECPluginBuilder> buildECPluginAction, IECPresentationProviderVisitor registrationVisitor = null)
            {
            ArgumentChecker.ThrowIfNullOrWhiteSpace(ecPluginId, "ecPluginId");
            ECPluginBuilder builder = new ECPluginBuilder();
            // A null build action is allowed and builds a plugin with no modules or providers
            // added by the caller.
            if (null != buildECPluginAction)
                buildECPluginAction(builder);

            // Build runs the constructor, so every module and provider is initialized before any
            // provider becomes visible to the registration visitor.
            ECPlugin ecPlugin = builder.Build(ecPluginId);
            // Each call registers the providers again. Calling Register twice with one id
            // therefore visits the providers twice.
            ecPlugin.Register(registrationVisitor);
            return ecPlugin;
            }

        /// <summary>
        /// Creates a dummy ECPlugin and does not register it to the public ECService providers.
        /// </summary>
        /// <param name="ecPluginId">String ECPluginId.</param>
        /// <param name="buildECPluginAction">Callback action which is given a <see cref="ECPluginBuilder"/> which can be used to register the required ECProviders.</param>
        /// <returns>The <see cref="ECPlugin"/> instance.</returns>
        public static ECPlugin CreateDummy(string ecPluginId, Action<ECPluginBuilder> buildECPluginAction)
            {
            ArgumentChecker.ThrowIfNullOrWhiteSpace(ecPluginId, "ecPluginId");
            ECPluginBuilder builder = new ECPluginBuilder();
            if (null != buildECPluginAction)
                buildECPluginAction(builder);

            // Same build path as Register but stops before the visitor step, so nothing is
            // published to the ECService providers.
            return builder.Build(ecPluginId);
            }

        private void Register(IECPresentationProviderVisitor registrationVisitor)
            {
            // With no visitor given, providers go to the shared public-service singleton.
            if (null == registrationVisitor)
                registrationVisitor = RegisterECProviderOnPublicServiceVisitor.Singleton;

            foreach (IModuleBasedECProvider provider in ECProviders)
                {
                // Visiting order follows the enumeration order of the providers collection passed
                // in at construction.
                provider.AcceptVisitor(registrationVisitor);
                }
            }
        }
    }

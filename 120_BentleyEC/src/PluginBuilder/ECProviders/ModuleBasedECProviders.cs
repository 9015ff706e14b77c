/*
 * Three providers (navigation, content and image) fit the EC presentation provider base classes
 * onto a module-based plugin by keeping a reference to a parent ECPlugin and forwarding each call
 * to a module fetched from it with GetModule. Initialize has to run before any other member,
 * because every forwarding method reads that stored reference, which stays null until then. Most
 * data calls first test the connection with IsMatchingPluginId and return a neutral value (null, 0
 * or a base-class result) when it belongs elsewhere, then have the ConnectionModule verify it is
 * open, and only then delegate. Identifier and policy calls skip both checks and go straight to
 * ECPluginIdentifierModule and PolicyModule.
 */
using System.Collections.Generic;
using System.Drawing;

using Bentley.Collections;
using Bentley.EC.Persistence;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.Image;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;
using Bentley.EC.Plugin;
using Bentley.EC.PluginBuilder.Modules;


namespace Bentley.EC.PluginBuilder.ECProviders
{
    /// <summary>
    /// Navigation provider that keeps no navigation logic of its own: tree, moniker, node and
    /// policy requests all go to modules of the parent plugin, with the connection guarded first
    /// wherever one is passed in.
    /// </summary>
    internal sealed class ModuleBasedNavigationProvider : NavigationProvider, IModuleBasedECProvider
    {
        #region Attributes
        /// <summary>
        /// Parent plugin set by Initialize; null until then, so calling any other member first
        /// dereferences null.
        /// </summary>
        private ECPlugin m_moduleBasedECPlugin;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// Read-only access to the parent plugin; there is no setter, so Initialize is the only
        /// place the reference changes.
        /// </summary>
        private ECPlugin ModuleBasedECPlugin
            {
            get
                {
                return m_moduleBasedECPlugin;
                }
            }
        #endregion Properties

        #region Public
        /// <summary>
        /// Leaves the provider unusable until Initialize supplies the parent plugin.
        /// </summary>
        internal ModuleBasedNavigationProvider ()
            {
            }
        #endregion Public

        #region IModuleBasedECProvider Members
        /// <summary>
        /// Rejects a null plugin, stores it, then checks the plugin for a NavigationModule. The
        /// reference is assigned before that check, so it stays stored even if the check throws.
        /// Only NavigationModule is checked here; ConnectionModule is fetched fresh on each call
        /// that needs it.
        /// </summary>
        public void Initialize (ECPlugin parentECPlugin)
            {
            ArgumentChecker.ThrowIfNull (parentECPlugin, "parentECPlugin");
            m_moduleBasedECPlugin = parentECPlugin;
            parentECPlugin.VerifyModuleExists<NavigationModule> ();
            }
        #endregion IModuleBasedECProvider Members

        #region Inherited methods

        #region INavigationProvider - Children Management
        /// <summary>
        /// For a connection whose plugin id does not match, returns null without touching the
        /// connection module. For a matching one, the open check comes before delegation, so the
        /// NavigationModule only sees open connections of this plugin; pageSize and
        /// extendedParameters are passed through unchanged.
        /// </summary>
        public override PageableContainer<NavNode> GetChildren (RepositoryConnection connection, NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters)
            {
            if (!ModuleBasedECPlugin.IsMatchingPluginId (connection))
                {
                return null;
                }
            ModuleBasedECPlugin.GetModule<ConnectionModule>().VerifyConnectionIsOpen (connection);
            return ModuleBasedECPlugin.GetModule<NavigationModule> ().GetChildren (connection, ecNavNode, pageSize, extendedParameters);
            }
        #endregion INavigationProvider - Children Management

        #region INavigationProvider - Moniker Management
        /// <summary>
        /// Same guard order as GetChildren: a connection of another plugin gives null, an open
        /// matching one gets the moniker computed by the NavigationModule for navNode.
        /// </summary>
        public override string GetMonikerByNode (RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters)
            {
            if (!ModuleBasedECPlugin.IsMatchingPluginId (connection))
                {
                return null;
                }
            ModuleBasedECPlugin.GetModule<ConnectionModule>().VerifyConnectionIsOpen (connection);
            return ModuleBasedECPlugin.GetModule<NavigationModule> ().GetMonikerByNode (connection, navNode, extendedParameters);
            }

        /// <summary>
        /// Inverse of GetMonikerByNode: after the same plugin-id and open-connection checks, the
        /// NavigationModule turns the moniker string back into a node; a foreign connection yields
        /// null.
        /// </summary>
        public override NavNode GetNodeByMoniker (RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters)
            {
            if (!ModuleBasedECPlugin.IsMatchingPluginId (connection))
                {
                return null;
                }
            ModuleBasedECPlugin.GetModule<ConnectionModule>().VerifyConnectionIsOpen (connection);
            return ModuleBasedECPlugin.GetModule<NavigationModule> ().GetNodeByMoniker (connection, moniker, extendedParameters);
            }
        #endregion INavigationProvider - Moniker Management

        #region INavigationProvider - Node Management
        /// <summary>
        /// Looks up a node from a typed key through the NavigationModule after the usual guards;
        /// null for a connection of another plugin.
        /// </summary>
        public override NavNode GetNodeFromKey (RepositoryConnection connection, ECTypedKey key, IExtendedParameters extendedParameters)
            {
            if (!ModuleBasedECPlugin.IsMatchingPluginId (connection))
                {
                return null;
                }
            ModuleBasedECPlugin.GetModule<ConnectionModule>().VerifyConnectionIsOpen (connection);
            return ModuleBasedECPlugin.GetModule<NavigationModule> ().GetNodeFromKey (connection, key, extendedParameters);
            }

        /// <summary>
        /// Parent lookup for ecNavNode, guarded like the other node methods; the result comes from
        /// the NavigationModule, and null is returned early for a non-matching connection.
        /// </summary>
        public override NavNode GetParent (RepositoryConnection connection, NavNode ecNavNode, IExtendedParameters extendedParameters)
            {
            if (!ModuleBasedECPlugin.IsMatchingPluginId (connection))
                {
                return null;
                }
            ModuleBasedECPlugin.GetModule<ConnectionModule>().VerifyConnectionIsOpen (connection);
            return ModuleBasedECPlugin.GetModule<NavigationModule> ().GetParent (connection, ecNavNode, extendedParameters);
            }

        /// <summary>
        /// Entry point for building the tree: root nodes come from the NavigationModule once the
        /// connection is confirmed to belong to this plugin and be open; a foreign connection gives
        /// null rather than an empty container.
        /// </summary>
        public override PageableContainer<NavNode> GetRootNodes (RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            if (!ModuleBasedECPlugin.IsMatchingPluginId (connection))
                {
                return null;
                }
            ModuleBasedECPlugin.GetModule<ConnectionModule>().VerifyConnectionIsOpen (connection);
            return ModuleBasedECPlugin.GetModule<NavigationModule> ().GetRootNodes (connection, extendedParameters);
            }
        #endregion INavigationProvider - Node Management

        #region INavigationProvider - Optimization
        /// <summary>
        /// Overload of GetNodeFromKey that also passes the parent node, so the NavigationModule can
        /// resolve the key relative to it; guards and null result match the key-only overload.
        /// </summary>
        public override NavNode GetNodeFromKey (RepositoryConnection connection, NavNode parentNode, ECTypedKey key, IExtendedParameters extendedParameters)
            {
            if (!ModuleBasedECPlugin.IsMatchingPluginId (connection))
                {
                return null;
                }
            ModuleBasedECPlugin.GetModule<ConnectionModule>().VerifyConnectionIsOpen (connection);
            return ModuleBasedECPlugin.GetModule<NavigationModule> ().GetNodeFromKey (connection, parentNode, key, extendedParameters);
            }
        #endregion INavigationProvider - Optimization

        #region INavigationProvider - TreePresentationOptions
        /// <summary>
        /// Returns the classes offered for tree presentation options, as computed by the
        /// NavigationModule, after the standard connection checks; null for a connection of another
        /// plugin.
        /// </summary>
        public override ICollection<IECClass> GetTreePresentationOptionsInfo (RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            if (!ModuleBasedECPlugin.IsMatchingPluginId (connection))
                {
                return null;
                }
            ModuleBasedECPlugin.GetModule<ConnectionModule>().VerifyConnectionIsOpen (connection);
            return ModuleBasedECPlugin.GetModule<NavigationModule> ().GetTreePresentationOptionsInfo (connection, extendedParameters);
            }
        #endregion INavigationProvider - TreePresentationOptions

        #region INavigationProvider - UpdateNodes
        /// <summary>
        /// Takes no connection, so neither the plugin-id test nor the open check can run; the call
        /// goes straight to the NavigationModule. The ref container and out mapIndexes are handed
        /// on as is, so whatever the module assigns to them is what the caller receives.
        /// </summary>
        public override HierarchyUpdateStatus UpdateNodes (NavNode parentNode, ref PageableContainer<NavNode> childNodeContainer, out IList<int> mapIndexes, IDictionary<IECKey, InstanceChangeRecord> instanceChangeRecords, IDictionary<IECKey, RelationshipChangeRecord> relationshipChangeRecords, IExtendedParameters extendedParameters)
            {
            return ModuleBasedECPlugin.GetModule<NavigationModule> ().UpdateNodes (parentNode, ref childNodeContainer, out mapIndexes, instanceChangeRecords, relationshipChangeRecords, extendedParameters);
            }
        #endregion INavigationProvider - UpdateNodes
        #endregion Inherited methods

        #region IECProvider Members
        /// <summary>
        /// No connection guard: the identifier is resolved from the session alone by the
        /// ECPluginIdentifierModule.
        /// </summary>
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session)
            {
            return ModuleBasedECPlugin.GetModule<ECPluginIdentifierModule> ().GetECPluginIdentifier (session);
            }
        #region Policy
            
        /// <summary>
        /// Provider-wide policy; the NavigationModule is not involved. PolicyModule receives the
        /// navigation-specific policy object along with the caller's assertions collection and
        /// extended parameters.
        /// </summary>
        public override void GetProviderPolicy (NavigationServicePolicy policy, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ModuleBasedECPlugin.GetModule<PolicyModule>().GetProviderPolicy (policy, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Repository-level policy, keyed by repository identifier rather than a connection,
        /// forwarded to PolicyModule with no checks.
        /// </summary>
        public override void GetRepositoryPolicy (NavigationServicePolicy policy, RepositoryIdentifier repositoryIdentifier, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
             {
             ModuleBasedECPlugin.GetModule<PolicyModule>().GetRepositoryPolicy (policy, repositoryIdentifier, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Connection-level policy; unlike the data methods, the connection is neither matched
        /// against this plugin nor checked for being open before PolicyModule sees it.
        /// </summary>
        public override void GetRepositoryConnectionPolicy (NavigationServicePolicy policy, RepositoryConnection repositoryConnection, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ModuleBasedECPlugin.GetModule<PolicyModule>().GetRepositoryConnectionPolicy (policy, repositoryConnection, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Class-level policy for ecClass on the given connection, forwarded unchanged to
        /// PolicyModule.
        /// </summary>
        public override void GetClassPolicy (NavigationServicePolicy policy, RepositoryConnection repositoryConnection, IECClass ecClass, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ModuleBasedECPlugin.GetModule<PolicyModule>().GetClassPolicy (policy, repositoryConnection, ecClass, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Instance-level policy for a loaded instance, forwarded to PolicyModule.
        /// </summary>
        public override void GetInstancePolicy (NavigationServicePolicy policy, RepositoryConnection repositoryConnection, IECInstance instance, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ModuleBasedECPlugin.GetModule<PolicyModule>().GetInstancePolicy (policy, repositoryConnection, instance, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Key-based variant of instance policy, for when only the typed key is at hand; forwarded
        /// to the matching PolicyModule overload.
        /// </summary>
        public override void GetInstancePolicy (NavigationServicePolicy policy, RepositoryConnection repositoryConnection, ECTypedKey typedKey, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ModuleBasedECPlugin.GetModule<PolicyModule>().GetInstancePolicy (policy, repositoryConnection, typedKey, policyAssertions, extendedParameters);
            }
            #endregion Policy
        #endregion IECProvider Members
        }


    /// <summary>
    /// Content provider built the same way as the navigation provider, with one content call
    /// guarded by connection checks and the policy calls forwarded to PolicyModule.
    /// </summary>
    internal sealed class ModuleBasedContentProvider : ContentProvider, IModuleBasedECProvider
        {
        #region Attributes
        /// <summary>
        /// Parent plugin set by Initialize and read by every member below; null until Initialize
        /// has run.
        /// </summary>
        private ECPlugin m_moduleBasedECPlugin;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// Read-only access to the stored parent plugin.
        /// </summary>
        private ECPlugin ModuleBasedECPlugin
            {
            get
                {
                return m_moduleBasedECPlugin;
                }
            }
        #endregion Properties

        #region Public
        /// <summary>
        /// Leaves the provider unusable until Initialize runs.
        /// </summary>
        internal ModuleBasedContentProvider ()
            {
            }
        #endregion Public

        #region IModuleBasedECProvider Members
        /// <summary>
        /// Checks for both ContentModule and ConnectionModule, since GetContents depends on the
        /// two; the plugin reference is stored before either check.
        /// </summary>
        public void Initialize (ECPlugin parentECPlugin)
            {
            ArgumentChecker.ThrowIfNull (parentECPlugin, "parentECPlugin");
            m_moduleBasedECPlugin = parentECPlugin;
            parentECPlugin.VerifyModuleExists<ContentModule> ();
            parentECPlugin.VerifyModuleExists<ConnectionModule> ();
            }
        #endregion IModuleBasedECProvider Members

        #region Inherited methods
        /// <summary>
        /// Returns 0, not null, when the connection belongs to another plugin, as the return type
        /// is int. For a matching connection, the open check runs first, then the ContentModule
        /// fills the caller's containers, with contentGroup, selectionControl and pageSize passed
        /// on untouched.
        /// </summary>
        public override int GetContents (RepositoryConnection connection, IList<ContentProviderPageableContainer> contentProviderPageableContainers, Bentley.EC.Presentation.View.ContentGroup contentGroup, AbstractUI.IAUISelectionControl selectionControl, int pageSize, IExtendedParameters extendedParameters)
            {
            if (!ModuleBasedECPlugin.IsMatchingPluginId (connection))
                {
                return 0;
                }
            ModuleBasedECPlugin.GetModule<ConnectionModule>().VerifyConnectionIsOpen (connection);
            return ModuleBasedECPlugin.GetModule<ContentModule> ().GetContents (connection, contentProviderPageableContainers, contentGroup, selectionControl, pageSize, extendedParameters);
            }
        #endregion Inherited methods

        #region IECProvider Members
        /// <summary>
        /// Identifier comes from the session alone through the ECPluginIdentifierModule, with no
        /// connection checks.
        /// </summary>
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session)
            {
            return ModuleBasedECPlugin.GetModule<ECPluginIdentifierModule> ().GetECPluginIdentifier (session);
            }
        #region Policy
        /// <summary>
        /// Provider-wide content policy forwarded to PolicyModule with the content-specific policy
        /// object.
        /// </summary>
        public override void GetProviderPolicy (ContentServicePolicy policy, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ModuleBasedECPlugin.GetModule<PolicyModule>().GetProviderPolicy (policy, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Repository-level content policy; no connection is involved, so nothing is checked before
        /// forwarding.
        /// </summary>
        public override void GetRepositoryPolicy (ContentServicePolicy policy, RepositoryIdentifier repositoryIdentifier, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ModuleBasedECPlugin.GetModule<PolicyModule>().GetRepositoryPolicy (policy, repositoryIdentifier, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Connection-level policy; the connection goes to PolicyModule without the plugin-id or
        /// open checks that GetContents applies.
        /// </summary>
        public override void GetRepositoryConnectionPolicy (ContentServicePolicy policy, RepositoryConnection repositoryConnection, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ModuleBasedECPlugin.GetModule<PolicyModule>().GetRepositoryConnectionPolicy (policy, repositoryConnection, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Class-level content policy forwarded unchanged to PolicyModule.
        /// </summary>
        public override void GetClassPolicy (ContentServicePolicy policy, RepositoryConnection repositoryConnection, IECClass ecClass, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ModuleBasedECPlugin.GetModule<PolicyModule>().GetClassPolicy (policy, repositoryConnection, ecClass, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Instance-level content policy for a loaded instance, forwarded to PolicyModule.
        /// </summary>
        public override void GetInstancePolicy (ContentServicePolicy policy, RepositoryConnection repositoryConnection, IECInstance instance, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ModuleBasedECPlugin.GetModule<PolicyModule>().GetInstancePolicy (policy, repositoryConnection, instance, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Key-based instance policy variant, forwarded to PolicyModule.
        /// </summary>
        public override void GetInstancePolicy (ContentServicePolicy policy, RepositoryConnection repositoryConnection, ECTypedKey typedKey, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ModuleBasedECPlugin.GetModule<PolicyModule>().GetInstancePolicy (policy, repositoryConnection, typedKey, policyAssertions, extendedParameters);
            }
        #endregion Policy
        #endregion IECProvider Members
        }


    /// <summary>
    /// Image provider that, unlike the other two, accepts a null connection: connection checks run
    /// only when one is supplied, and the image calls reach the ImageModule either way.
    /// </summary>
    internal sealed class ModuleBasedImageProvider : ImageProvider, IModuleBasedECProvider
        {
        #region Attributes
        /// <summary>
        /// Parent plugin set by Initialize; null until then.
        /// </summary>
        private ECPlugin m_moduleBasedECPlugin;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// Read-only access to the stored parent plugin.
        /// </summary>
        private ECPlugin ModuleBasedECPlugin
            {
            get
                {
                return m_moduleBasedECPlugin;
                }
            }
        #endregion Properties

        #region Public
        /// <summary>
        /// Leaves the provider unusable until Initialize runs.
        /// </summary>
        internal ModuleBasedImageProvider ()
            {
            }
        #endregion Public

        #region IModuleBasedECProvider Members
        /// <summary>
        /// Checks only for ImageModule. ConnectionModule is fetched per call and only when a
        /// connection is supplied, so with null connections it is never requested.
        /// </summary>
        public void Initialize (ECPlugin parentECPlugin)
            {
            ArgumentChecker.ThrowIfNull (parentECPlugin, "parentECPlugin");
            m_moduleBasedECPlugin = parentECPlugin;
            parentECPlugin.VerifyModuleExists<ImageModule> ();
            }
        #endregion IModuleBasedECProvider Members

        #region Inherited methods
        /// <summary>
        /// A null connection skips both checks and goes to the ImageModule as null. With a
        /// connection, a foreign plugin id returns null before imageKey is checked, so a null key
        /// with a foreign connection gives null rather than an exception. Example: connection of
        /// this plugin, open, imageKey null gives the null-argument exception for imageKey.
        /// </summary>
        public override ECImage GetImage (RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters)
            {
            if (null != connection)
                {
                if (!ModuleBasedECPlugin.IsMatchingPluginId (connection))
                    {
                    return null;
                    }
                ModuleBasedECPlugin.GetModule<ConnectionModule>().VerifyConnectionIsOpen (connection);
                }

            ArgumentChecker.ThrowIfNull (imageKey, "imageKey");
            return ModuleBasedECPlugin.GetModule<ImageModule> ().GetImage (connection, imageKey, extendedParameters);
            }

        /// <summary>
        /// Same flow as GetImage: the connection is checked only when present, a foreign connection
        /// yields null, then ecClass must be non-null before the ImageModule builds a key for it at
        /// the given size.
        /// </summary>
        public override ImageKey GetKeyFromClass (RepositoryConnection connection, IECClass ecClass, Size size, IExtendedParameters extendedParameters)
            {
            if (null != connection)
                {
                if (!ModuleBasedECPlugin.IsMatchingPluginId (connection))
                    {
                    return null;
                    }
                ModuleBasedECPlugin.GetModule<ConnectionModule>().VerifyConnectionIsOpen (connection);
                }

            ArgumentChecker.ThrowIfNull (ecClass, "ecClass");
            return ModuleBasedECPlugin.GetModule<ImageModule> ().GetKeyFromClass (connection, ecClass, size, extendedParameters);
            }

        /// <summary>
        /// Unlike the other image methods, a connection of another plugin falls back to the base
        /// class overlay image instead of null. No null check is made on item before it reaches the
        /// ImageModule.
        /// </summary>
        public override ECImage GetOverlayImage (RepositoryConnection connection, AbstractUI.AUIDisplayItem item, IExtendedParameters extendedParameters)
            {
            if (null != connection)
                {
                if (!ModuleBasedECPlugin.IsMatchingPluginId (connection))
                    {
                    return base.GetOverlayImage (connection, item, extendedParameters);
                    }
                ModuleBasedECPlugin.GetModule<ConnectionModule>().VerifyConnectionIsOpen (connection);
                }
            return ModuleBasedECPlugin.GetModule<ImageModule> ().GetOverlayImage (connection, item, extendedParameters);
            }
        #endregion Inherited methods

        #region IECProvider Members
        /// <summary>
        /// Identifier resolved from the session alone through the ECPluginIdentifierModule.
        /// </summary>
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session)
            {
            return ModuleBasedECPlugin.GetModule<ECPluginIdentifierModule> ().GetECPluginIdentifier (session);
            }
        #region Policy
        /// <summary>
        /// Provider-wide image policy forwarded to PolicyModule with the image-specific policy
        /// object.
        /// </summary>
        public override void GetProviderPolicy (ImageServicePolicy policy, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ModuleBasedECPlugin.GetModule<PolicyModule>().GetProviderPolicy (policy, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Repository-level image policy forwarded to PolicyModule without checks.
        /// </summary>
        public override void GetRepositoryPolicy (ImageServicePolicy policy, RepositoryIdentifier repositoryIdentifier, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ModuleBasedECPlugin.GetModule<PolicyModule>().GetRepositoryPolicy (policy, repositoryIdentifier, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Connection-level image policy; the connection is forwarded without the plugin-id or open
        /// checks used by the image calls.
        /// </summary>
        public override void GetRepositoryConnectionPolicy (ImageServicePolicy policy, RepositoryConnection repositoryConnection, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ModuleBasedECPlugin.GetModule<PolicyModule>().GetRepositoryConnectionPolicy (policy, repositoryConnection, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Class-level image policy forwarded unchanged to PolicyModule.
        /// </summary>
        public override void GetClassPolicy (ImageServicePolicy policy, RepositoryConnection repositoryConnection, IECClass ecClass, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ModuleBasedECPlugin.GetModule<PolicyModule>().GetClassPolicy (policy, repositoryConnection, ecClass, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Instance-level image policy for a loaded instance, forwarded to PolicyModule.
        /// </summary>
        public override void GetInstancePolicy (ImageServicePolicy policy, RepositoryConnection repositoryConnection, IECInstance instance, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ModuleBasedECPlugin.GetModule<PolicyModule>().GetInstancePolicy (policy, repositoryConnection, instance, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Key-based instance policy variant, forwarded to PolicyModule.
        /// </summary>
        public override void GetInstancePolicy (ImageServicePolicy policy, RepositoryConnection repositoryConnection, ECTypedKey typedKey, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            ModuleBasedECPlugin.GetModule<PolicyModule>().GetInstancePolicy (policy, repositoryConnection, typedKey, policyAssertions, extendedParameters);
            }
            #endregion Policy
        #endregion IECProvider Members
        }

    }

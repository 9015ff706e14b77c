using System.Collections.Generic;
using Bentley.Exceptions;
using System.Reflection;

namespace Bentley.ExtensionDiscovery
{
    /// <summary>
    /// This class searches the registry entry for a list of extension paths for a particular
    /// category.
    /// </summary>
    public class RegistrySearch : SearchProvider
    {
        ///<summary>
        /// Looks up the extension paths for a particular category.</summary>
        public override IList<ExtensionDescriptor> FindExtensions(string category, 
            string compatibility)
        {
            return RegistryIndex.FindExtensions(category, compatibility);
        }

        /// <summary>
        /// Convenience method to help set this up as a search provider.
        /// </summary>
        static public void Register()
        {
            // The id must match the full name of this class, or registration throws because the
            // type cannot be found.
            SearchManager.RegisterSearchProvider("Bentley.ExtensionDiscovery.RegistrySearch",
                System.Reflection.Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Convenience method to help stop this from being a search provider.
        /// </summary>
        static public void Unregister()
        {
            // Uses the same id as Register, so an instance registered from the config file under
            // that id is removed as well.
            SearchManager.UnregisterSearchProvider("Bentley.ExtensionDiscovery.RegistrySearch");
        }
    }
}

using Bentley.ECSystem.Session;
using Bentley.Collections;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Provides a list of AUICommandItems of menu items that can apply to one display item.
    /// For an IECDisplayItem or IECInstance, the first node in the DisplayNodePath is that item.
    /// </summary>
    public interface IAUICommandManagerExtension
        {
        /// <summary> 
        /// Obtains the list of commands for the IAUIDisplayItems 
        /// Applies Security before the extensions
        /// </summary>
        /// <param name="session">The ECSession</param>
        /// <param name="displayItem">displayItemPath is an empty path</param>
        /// <param name="context">Contextual information supplied by the parent or caller</param>
        AUICommandItemList GetCommandItems (ECSession session, AUIDisplayItem displayItem, IExtendedParameters context);
        }
    }

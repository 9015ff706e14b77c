using Bentley.ECSystem.Session;
using Bentley.Collections;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Provides a list of AUICommandItems of menu items that can apply to zero, 
    /// one or more display items. Basically all operations that the Controller
    /// does not know about the client.
    /// </summary>
    public interface IAUIMultiItemCommandManagerExtension
        {
        /// <summary>
        /// Obtains the list of commands for the provided display items.
        /// </summary>
        /// <param name="session">The ECSession</param>
        /// <param name="selectionControl">The selectionControl from the controller. Use this when the selectionControl is not necessary for the client to produce the command item list.</param>
        /// <param name="context">Contextual information supplied by the parent or caller.</param>
        AUICommandItemList GetCommandItems (ECSession session, IAUISelectionControl selectionControl, IExtendedParameters context);
        }
    }

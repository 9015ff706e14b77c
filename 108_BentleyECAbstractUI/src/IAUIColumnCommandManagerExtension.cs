using Bentley.ECSystem.Session;
using Bentley.Collections;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Not supported. Used internally.
    /// </summary>
    public interface IAUIColumnCommandManagerExtension
        {
        /// <summary>
        /// Obtain a list of menu items for a column
        /// </summary>
        /// <param name="session">The current ECSession</param>
        /// <param name="column">The associated column</param>
        /// <param name="context">Contains the parameters passed</param>
        /// <returns>A menu item list</returns>
        AUICommandItemList GetCommandItems (ECSession session, AUIColumn column, IExtendedParameters context);
        }
    }

using Bentley.ECSystem.Session;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Not supported. Used internally.
    /// </summary>
    public interface IECMenuProvider
        {
        /// <summary>
        /// Obtain a list of menus
        /// </summary>
        /// <param name="session">The current ECSession</param>
        /// <returns>A list of menu items</returns>
        AUICommandItemList[] GetMenus (ECSession session);
        }
    }

using Bentley.ECSystem.Session;
using Bentley.Collections;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Not supported. Used internally.
    /// </summary>
    public interface IECToolBarProvider
        {
        /// <summary>
        /// Obtain a list of toolbars
        /// </summary>
        /// <param name="session">The current ECSession</param>
        /// <param name="extendedParameters">Extended parameters</param>
        /// <returns>A list of toolbar items</returns>
        AUICommandItemList[] GetToolBars (ECSession session, IExtendedParameters extendedParameters);
        }
    }

using Bentley.Collections;
using Bentley.EC.Persistence;
using Bentley.EC.Controls.WPF;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Represents the user settings for Selection tree persistence.
    /// </summary>
    public enum ECPropertyPanelComponentsVisibility
        {
        /// <summary>
        /// Shows both the selection tree and property pane
        /// </summary>
        ShowAll,

        /// <summary>
        /// Shows the selection tree only
        /// </summary>
        ShowPropertyTreeOnly,

        /// <summary>
        /// Shows the properties pane only
        /// </summary>
        ShowPropertyPaneOnly,
        }
    }

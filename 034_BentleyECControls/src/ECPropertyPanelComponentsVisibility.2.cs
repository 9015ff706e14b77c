/*
 * ShowAll is an alias of ShowBoth, so both names compare equal as value 0.
 */
namespace Bentley.EC.Controls {
    public enum ECPropertyPanelComponentsVisibility {
        ShowBoth = 0,
        ShowAll = ShowBoth,
        ShowPropertyPaneOnly = 1,
        ShowPropertyTreeOnly = 2,
    }
}

using System.Windows.Forms;
using Bentley.ECSystem.Session; 
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;
using Bentley.UI.Controls.WinForms;
using Bentley.EC.Presentation.Controls;
using Bentley.Collections;

namespace Bentley.EC.Controls {
  //The renderer that implements IContentGroupRenderer and render the selected content node into main dockable content panel 
  //It displays a Label on the content panel
  internal class NoActiveTreeAvailableRenderer : IContentGroupRenderer {

    public const string DISPLAY_TYPE_NO_ACTIVE_TREE_AVAILABLE = "DISPLAY_TYPE_NO_ACTIVE_TREE_AVAILABLE";

    //All display types that will implement by this renderer 
    private string[] m_displayTypes = new string[]{DISPLAY_TYPE_NO_ACTIVE_TREE_AVAILABLE};

    //Display the content on mainControl's ContentPanel
    public void DisplayContentGroup(ECSession session, NavNode navNode, ContentGroup group, ContentControl mainControl, Panel contentPanel, IExtendedParameters extendedParameters) {
      //Make sure the display type is supported by this renderer
      if (group == null || group.DisplayType == null || (group.DisplayType != DISPLAY_TYPE_NO_ACTIVE_TREE_AVAILABLE)) {
        return;
      }

      if (mainControl == null) {
        return;
      }

      // The label fills the whole panel and centres its text, so the hint shows at any panel size.
      Label label = new Label();
      label.Dock = DockStyle.Fill;
      label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      label.Text = LocalizedStrings.ExpandPanelToDisplayItems;

      // contentPanel is not checked for null, so callers must pass a panel even when mainControl
      // is set.
      contentPanel.Controls.Add(label);
    }

    public string[] DisplayTypes {
      get {
        // This returns the shared array itself, so a caller that changes it changes what this
        // renderer reports.
        return m_displayTypes;
      }
    }
  }
}

/*
 * A combo box swallows Backspace in its tunnelling PreviewKeyDown handler, so the key is marked
 * handled before the combo itself processes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Bentley.RibbonView.ViewModels;

using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Telerik.Windows.Controls.RibbonView;

using Bentley.UI.Threading;

using Telerik.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Bentley.RibbonView.Views
{
    /// <summary>
    /// Sub-class of Telerik's RadComboBox that ignores the Backspace key
    /// </summary>
    public partial class WorkflowCombo : RadComboBox
    {
        public WorkflowCombo()
        {
            this.InitializeComponent();
            this.PreviewKeyDown += WorkflowCombo_PreviewKeyDown;
        }

        private void WorkflowCombo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Backspace is blocked; every other key passes through unchanged.
            if (e.Key == Key.Back)
                e.Handled = true;
        }

        
    }
}

using System.Windows.Controls;
using System.Windows.Data;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.RibbonView.ViewModels;
using Telerik.Windows.Controls;

namespace Bentley.RibbonView.Views
    {
    /// <summary>
    /// The color picker: a drop-down button over the ribbon's color picker view model, whose drop-down lists the
    /// model's index colors, telling the ribbon manager as it opens and closes.
    /// </summary>
    public class ColorRadRibbonDropDownButton : RadRibbonDropDownButton
        {
        public ColorRadRibbonDropDownButton (RibbonColorPickerViewModel viewModel)
            {
            ViewModel = viewModel;
            DropDownContent = new ListBox ();
            ((ListBox)DropDownContent).SetBinding (ItemsControl.ItemsSourceProperty, new Binding ("IndexColors") { Source = viewModel });
            DropDownOpened += RibbonManager.Manager.RibbonDropDownOpened;
            DropDownClosed += RibbonManager.Manager.RibbonDropDownClosed;
            }

        public RibbonColorPickerViewModel ViewModel { get; private set; }
        }
    }

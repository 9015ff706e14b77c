using System.Windows.Controls;
using System.Windows.Data;
using Bentley.MstnPlatformNET.Ribbon;
using Telerik.Windows.Controls;

namespace Bentley.RibbonView.Views
    {
    /// <summary>
    /// The level picker: a drop-down button whose drop-down lists the levels of its view model
    /// (the ribbon's level picker data), telling the ribbon manager as it opens and closes.
    /// </summary>
    public class LevelRadRibbonDropDownButton : RadRibbonDropDownButton
        {
        public LevelRadRibbonDropDownButton ()
            {
            DropDownContent = new ListBox { DisplayMemberPath = "Name" };
            ((ListBox)DropDownContent).SetBinding (ItemsControl.ItemsSourceProperty, new Binding ("DgnLevelsCollection"));
            DropDownOpened += RibbonManager.Manager.RibbonDropDownOpened;
            DropDownClosed += RibbonManager.Manager.RibbonDropDownClosed;
            }
        }
    }

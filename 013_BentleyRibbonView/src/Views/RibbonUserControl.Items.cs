using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;

namespace Bentley.RibbonView.Views
    {
    public partial class RibbonUserControl
        {
        /// <summary>
        /// Makes the ribbon control of an item view model, by the item's type: a group, a group panel, a radio, toggle,
        /// drop-down or split button, a combo box, a button group or a gallery; any other item is a button. The button
        /// size override applies to the buttons and panels made; a parent split button control is handed on to the
        /// buttons that sit in its drop-down.
        /// </summary>
        internal static object CreateRibbonItemFromData (IRibbonItemViewModel itemVm, object parentSplitButtonControl = null, RibbonButtonSize overrideBtnSize = RibbonButtonSize.UnSpecified)
            {
            if (null == itemVm)
                return null;

            switch (itemVm.ItemType)
                {
                case RibbonItemType.Group:
                    return GetOrCreateGroupFromData (itemVm, Bentley.MstnPlatformNET.Session.AutoGenerateRibbonKeyTips);
                case RibbonItemType.GroupPanel:
                case RibbonItemType.Panel:
                    return PopulateGroupPanelFromData (itemVm as RibbonGroupPanelViewModel, parentSplitButtonControl, overrideBtnSize);
                case RibbonItemType.RadioButton:
                    return GetOrCreateRadioButtonFromData (itemVm, parentSplitButtonControl, overrideBtnSize);
                case RibbonItemType.ToggleButton:
                case RibbonItemType.CheckBox:
                    return GetOrCreateToggleButtonFromData (itemVm, parentSplitButtonControl, overrideBtnSize);
                case RibbonItemType.DropDownButton:
                case RibbonItemType.PulldownButton:
                    return GetOrCreateDropDownButtonFromData (itemVm, parentSplitButtonControl, overrideBtnSize);
                case RibbonItemType.SplitButton:
                    return RibbonManager.Manager.CreateApplicationProvidedSplitButton (itemVm);
                case RibbonItemType.ComboBox:
                case RibbonItemType.ComboBoxWithUnLockedEditField:
                    return CreateComboBoxFromData (itemVm);
                case RibbonItemType.ButtonGroup:
                    return RibbonManager.Manager.CreateApplicationProvidedButtonGroup (itemVm);
                case RibbonItemType.Gallery:
                    return RibbonManager.Manager.CreateApplicationProvidedGallery (itemVm);
                default:
                    return GetOrCreateButtonFromData (itemVm, parentSplitButtonControl, overrideBtnSize);
                }
            }
        }
    }

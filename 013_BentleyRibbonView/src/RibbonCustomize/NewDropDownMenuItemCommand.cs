using System;
using System.Collections.Generic;
using System.Windows.Input;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Commands;
using Bentley.MstnPlatformNET.WPF;
using Bentley.UI.Threading;
using RibbonItemType = Bentley.MstnPlatformNET.Ribbon.RibbonItemType;

namespace Bentley.RibbonView.RibbonCustomize
    {
    //**********************************************************************
    //This command is for creating a new MenuItem under the context menu of a drop-down button (flyout, toggle button) and its submenus.
    class NewDropDownMenuItemCommand : ICommand
        {
        #region Properties
        public OptionsWindowViewModel ParentDialogVm
            {
            get;
            set;
            }
        #endregion

        #region Methods
        //*********************************************************************
        private RibbonComponentSpec GetParentButton(RibbonComponentSpec parentItem)
            {
            // Returns the nearest spec up the tree that has a RibbonItem, or null if there is
            // none.
            if (parentItem == null)
                return null;

            if (parentItem.RibbonItem != null)
                return parentItem;

            return GetParentButton(parentItem.Parent);
            }
        //**********************************************************************
        private string GenerateUniqueDefinitionName(IList<RibbonComponentSpec> siblingComponents, bool forCopy = false)
            {
            return AddCommand.GenerateUniqueName(siblingComponents, Properties.Resources.RibbonCustomize_NewDropDownMenuItem, forCopy);
            }
        //**********************************************************************
        private RibbonComponentSpec CreateMenuItem(RibbonComponentSpec parentItem)
            {
            //Generate Unique Label
            string label = GenerateUniqueDefinitionName(parentItem.Items);

            RibbonMenuItemDefinition newMenuItemDef = new RibbonMenuItemDefinition(label);
            // The new entry gets a placeholder key-in command, so it is never created without a
            // command.
            newMenuItemDef.Command = new MstnRelayCommand(UserKeyinCommand.Create("null"));

            // determine if parent button is large; a large button should have a large icon
            RibbonComponentSpec parentButton = GetParentButton(parentItem);
            if (parentButton == null)
                {
                // Without an owning button the icon size cannot be chosen, so null is returned.
                // Execute then dereferences the result straight away.
                return null;
                }

            // a null icon for a large menu item is inconsistent with the ribbon, use Blank instead
            if (parentButton.RibbonItem.ItemType == RibbonItemType.LargeButton)
                {
                // Items under a large button get the "Blank" icon and all others get "Tool", so no
                // menu entry is left without an icon.
                newMenuItemDef.Command.Command.IconName = "Blank";
                }
            else
                {
                newMenuItemDef.Command.Command.IconName = "Tool";
                }

            newMenuItemDef.Label = label;

            //Create RibbonComponentSpec for the newButtonDef
            RibbonComponentSpec newRCSpec = RibbonComponentSpec.CreateMenuItemFromDefiniton(newMenuItemDef,
                                                                                      label,
                                                                                      this.ParentDialogVm.DefinitionsCache);
            newRCSpec.IsDirty = true;

            return newRCSpec;
            }
        #endregion

        //**********************************************************************
        public NewDropDownMenuItemCommand(OptionsWindowViewModel parentVm)
            {
            this.ParentDialogVm = parentVm;
            }
        //**********************************************************************
        public bool CanExecute(object parameter)
            {
            RibbonComponentSpec selectedItem = (parameter as RibbonComponentSpec);

            // Only custom items can receive new entries.
            if (selectedItem == null || !selectedItem.IsCustom)
                return false;

            // Entries inside a menu are allowed only when their enclosing tab or group is not
            // locked.
            if (selectedItem.RibbonComponentType == RibbonComponentType.MenuItem ||
               selectedItem.RibbonComponentType == RibbonComponentType.SubMenuItem)
            {
                //Check if the selected item belongs to a CategoryRibbonTabSpec or a RibbonGroupSpec that is a baseObject/Locked.
                return AddCommand.IsTargetMenuContainersLocked(selectedItem) == false;
            }

            // !! Warning !!
            // MenuItems must only be allowed to be added when the selected RibbonComponentType is
            // RibbonComponentType.Component and the selected element is NOT Locked or BaseObject
            //Check if selectedItem is the correct type and the Component is not Locked.
            return (selectedItem.RibbonComponentType == RibbonComponentType.Component &&
                                (selectedItem.Source is ISupportsDropDownContainerDefinition) &&
                               !RibbonHelper.CustomizationFlagSet(selectedItem.CustomizationFlags, CustomizationProcessingFlags.Locked));
            }
        //**********************************************************************
        public event EventHandler CanExecuteChanged
            {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
            }
        //**********************************************************************
        private void SetParentRibbonItemDirty(RibbonComponentSpec item)
            {
            RibbonComponentSpec parent = item.Parent;
            if (parent == null)
                return;

            if (parent.RibbonItem == null)
                {
                // not a RibbonItem parent, must check upwards
                SetParentRibbonItemDirty(parent);
                return;
                }
            parent.IsDirty = true;
            }
        //**********************************************************************
        public void Execute(object parameter)
            {
            if (parameter == null || !(parameter is RibbonComponentSpec))
                return;

            RibbonComponentSpec selectedItem = parameter as RibbonComponentSpec;

            //Create the Item
            RibbonComponentSpec newItem = null;

            // drop-down button or toggle button, insert and append to the end
            if (selectedItem.RibbonComponentType == RibbonComponentType.Component)
                {
                //Note: RibbonItem Name and Label must be unique within a dropDown menu

                if (!(selectedItem.Source is ISupportsDropDownContainerDefinition))
                    {
                    return;
                    }

                newItem = CreateMenuItem(selectedItem);
                newItem.IsCustom = true;
                selectedItem.Items.Add(newItem);

                newItem.IsSelected = true;
                selectedItem.IsExpanded = true;
                }
            else if (selectedItem.RibbonComponentType == RibbonComponentType.MenuItem ||
                     selectedItem.RibbonComponentType == RibbonComponentType.SubMenuItem)
                {
                if (selectedItem.RibbonComponentType == RibbonComponentType.MenuItem)
                    {
                    RibbonComponentSpec originalSelectedItem = selectedItem;

                    // The new entry becomes a sibling placed right after the selected entry.
                    selectedItem = originalSelectedItem.Parent;

                    if (selectedItem == null)
                        {
                        return;
                        }

                    // If the entry is not found, IndexOf gives -1 and the insert goes to position
                    // 0.
                    int selectedIndex = selectedItem.Items.IndexOf(originalSelectedItem);

                    newItem = CreateMenuItem(selectedItem);                      // only allow menuItem to be added as siblings
                    newItem.IsCustom = true;
                    selectedItem.Items.Insert(selectedIndex + 1, newItem);
                    }
                else
                    {
                    //A MenuItem can only be added to SubMenu, If selectedType is SubMenu then the parent
                    // will either be the root div button or a SubMenu
                    if (selectedItem == null)
                        {
                        return;
                        }

                    newItem = CreateMenuItem(selectedItem);                      // only allow menuItem to be added as siblings
                    newItem.IsCustom = true;
                    selectedItem.Items.Add(newItem);

                    }

                // The dirty flag goes to the nearest ancestor that owns a RibbonItem, so the
                // change is saved with the owning button.
                SetParentRibbonItemDirty(parameter as RibbonComponentSpec);

                newItem.IsSelected = true;
                }
            else
                {
                return;
                }

            // The definition is added to the parent container's model as well as to the tree.
            AddCommand.AddMenuItemDefToParent(selectedItem, newItem.Source as IMenuItemDefinition, false);

            this.ParentDialogVm.IsDirty = true;

            // Lets the UI create the new node before edit mode is switched on.
            DispatcherHelper.DoEvents();
            newItem.IsInEditMode = true;
            }
        }
    }
